/*
 * A button cell for DataGridView that draws normally while its highlighted flag is true and as a
 * greyed, disabled-looking button otherwise. The flag starts true in the constructor, is changed
 * through SetHighlighted, and is carried into copies by Clone. Paint reads the flag on each
 * repaint to choose between the base drawing and its own.
 */
namespace App.Cells {
    
    
    internal class TemplateButtonCell : System.Windows.Forms.DataGridViewButtonCell {
        
        /// <summary>
        /// True selects the base button drawing in Paint; false selects the disabled look.
        /// </summary>
        private bool highlighted;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetHighlighted() {
            return this.highlighted;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetHighlighted(bool value) {
            this.highlighted = value;
        }

        /// <summary>
        /// DataGridView clones the column's CellTemplate to create cells for new rows, so copying
        /// the flag here makes every such cell start with the template's value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object Clone() {
            TemplateButtonCell clone = ((TemplateButtonCell)(base.Clone()));
            clone.SetHighlighted(GetHighlighted());
            return clone;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TemplateButtonCell() {
            global::Services.Startup.EnsureStringsLoaded();
            // Starting at true means a new cell paints exactly like a plain DataGridViewButtonCell
            // until SetHighlighted(false) is called.
            this.highlighted = true;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Paint(global::System.Drawing.Graphics graphics, global::System.Drawing.Rectangle clipBounds, global::System.Drawing.Rectangle cellBounds, int rowIndex, global::System.Windows.Forms.DataGridViewElementStates elementState, object value, object formattedValue, string errorText, global::System.Windows.Forms.DataGridViewCellStyle cellStyle, global::System.Windows.Forms.DataGridViewAdvancedBorderStyle advancedBorderStyle, global::System.Windows.Forms.DataGridViewPaintParts paintParts) {
            if (this.highlighted) {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            // Background and border are drawn only when the caller asks for those parts, matching
            // how the grid requests partial repaints.
            if (((paintParts & global::System.Windows.Forms.DataGridViewPaintParts.Background) 
                        == global::System.Windows.Forms.DataGridViewPaintParts.Background)) {
                global::System.Drawing.SolidBrush cellBackground = new global::System.Drawing.SolidBrush(cellStyle.BackColor);
                graphics.FillRectangle(cellBackground, cellBounds);
                cellBackground.Dispose();
            }
            if (((paintParts & global::System.Windows.Forms.DataGridViewPaintParts.Border) 
                        == global::System.Windows.Forms.DataGridViewPaintParts.Border)) {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
            // BorderWidths returns left, top, right and bottom widths in X, Y, Width and Height;
            // for cell bounds (0,0,100,24) with 0 left, 0 top, 1 right and 1 bottom, the button
            // gets (0,0,99,23).
            global::System.Drawing.Rectangle buttonArea = cellBounds;
            global::System.Drawing.Rectangle buttonAdjustment = BorderWidths(advancedBorderStyle);
            buttonArea.X += buttonAdjustment.X;
            buttonArea.Y += buttonAdjustment.Y;
            buttonArea.Height -= buttonAdjustment.Height;
            buttonArea.Width -= buttonAdjustment.Width;
            // The button and caption are drawn whatever paintParts holds, and the Disabled state
            // is used regardless of mouse or focus.
            System.Windows.Forms.ButtonRenderer.DrawButton(graphics, buttonArea, global::System.Windows.Forms.VisualStyles.PushButtonState.Disabled);
            // Only string values get a caption; any other formatted value leaves the button face
            // blank.
            if ((this.FormattedValue is string)) {
                System.Windows.Forms.TextRenderer.DrawText(graphics, ((string)(this.FormattedValue)), this.DataGridView.Font, buttonArea, System.Drawing.SystemColors.GrayText);
            }
        }
    }
}
