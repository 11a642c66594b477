/*
 * Shows a grid of old-format accounts in which only the last two columns, where the keys go, can
 * be edited, and writes the edits back into the caller's DataTable. Status becomes "OK" only
 * through the OK button; Esc, Cancel or closing the window leave it "".
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace App.Dialogs
{
    /// <summary>
    /// 迁移旧版账户：表格列出各账户，用户填写调用者加在最后的两列（密钥）。
    /// 确定时 Status 为 "OK"，否则保持 ""。
    /// </summary>
    internal class PasswordDialog : Form
    {
        private readonly DataGridView grid;

        public string Status { get; private set; } = "";

        public PasswordDialog(DataTable table)
        {
            Text = "导入旧版账户";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(560, 300);

            Label caption = new Label { Text = "请填写各市场账户的访问密钥和私密密钥：", Dock = DockStyle.Top, Height = 24 };
            // The grid is bound straight to the caller's table, so accepted edits land in that
            // same DataTable.
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = table
            };
            // 只有最后两列可填写
            grid.DataBindingComplete += (o, e) =>
            {
                // Columns are generated only when binding finishes, so they are locked here and
                // not in the constructor. With 5 columns, 0 to 2 become read-only and 3 and 4 stay
                // editable.
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    column.ReadOnly = column.Index < grid.Columns.Count - 2;
                }
            };

            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            ok.Click += (o, e) =>
            {
                // Commits the cell still being edited, then ends the row edit so the typed key
                // reaches the DataRow before the dialog closes.
                grid.EndEdit();
                ((CurrencyManager)BindingContext[grid.DataSource]).EndCurrentEdit();
                Status = "OK";
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            // Docked controls added later are laid out first, so the caption and buttons take
            // their edges and the grid fills the rest.
            Controls.Add(grid);
            Controls.Add(buttons);
            Controls.Add(caption);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
