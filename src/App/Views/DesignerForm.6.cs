using System.Windows.Forms;

namespace App.Views
{
	internal partial class DesignerForm : Form
	{
	}
}
