/*
 * A button column whose template is TemplateButtonCell, so its cells come from that template and
 * keep the highlighted-or-disabled drawing.
 */
namespace App.Templates {
    
    
    internal class TemplateButtonColumn : System.Windows.Forms.DataGridViewButtonColumn {
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TemplateButtonColumn() {
            global::Services.Startup.EnsureStringsLoaded();
            this.CellTemplate = new global::App.Cells.TemplateButtonCell();
        }
    }
}
