/*
 * Static helpers for the DesignerForm partial class that each cast their object arguments to one
 * Windows Forms type and then set one property, attach one event handler, call one method, or
 * return one value. Because the parameters are typed as object, type checking happens only at run
 * time: an argument of the wrong type makes the cast throw InvalidCastException, and a null target
 * throws NullReferenceException when the member is used. Handler arguments must be instances of
 * the exact delegate type named in the cast, and each attach call adds a subscription without
 * removing any earlier one. Getters such as GetTableLayoutColumnStyles and GetControlControls
 * return collections that feed the matching Add helpers.
 */
namespace App.Views {
    
    
    internal partial class DesignerForm : System.Windows.Forms.Form {

        /// <summary>
        /// TabIndex orders focus movement among siblings in the same parent; Windows Forms rejects
        /// a negative value with ArgumentOutOfRangeException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlTabIndex(object control, int value) {
            ((global::System.Windows.Forms.Control)(control)).TabIndex = value;
        }

        /// <summary>
        /// The target must be a GroupBox or a subclass of it; for any other control, use the
        /// Control-typed helpers instead.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetGroupBoxTabStop(object groupBox, bool value) {
            ((global::System.Windows.Forms.GroupBox)(groupBox)).TabStop = value;
        }

        /// <summary>
        /// ButtonBase is the base of Button, CheckBox and RadioButton, so this one helper serves
        /// all three.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetButtonBaseUseVisualStyleBackColor(object button, bool value) {
            ((global::System.Windows.Forms.ButtonBase)(button)).UseVisualStyleBackColor = value;
        }

        /// <summary>
        /// The handler must already be a System.EventHandler, since a delegate of another type
        /// fails the cast even when its signature matches. Attaching the same handler twice makes
        /// it run twice per click.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControlClickHandler(object control, object handler) {
            ((global::System.Windows.Forms.Control)(control)).Click += ((global::System.EventHandler)(handler));
        }

        /// <summary>
        /// With span 2, a control placed in column 0 covers columns 0 and 1. The control should
        /// belong to this panel's Controls, and a span below 1 is rejected by Windows Forms.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTableLayoutColumnSpan(object panel, object control, int span) {
            ((global::System.Windows.Forms.TableLayoutPanel)(panel)).SetColumnSpan(((global::System.Windows.Forms.Control)(control)), span);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlAutoSize(object control, bool value) {
            ((global::System.Windows.Forms.Control)(control)).AutoSize = value;
        }

        /// <summary>
        /// The shared Cursors.Hand instance is returned as object, matching the cursor parameter
        /// type of SetControlCursor.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHandCursor() {
            return global::System.Windows.Forms.Cursors.Hand;
        }

        /// <summary>
        /// The cursor argument must be a System.Windows.Forms.Cursor, such as the value returned by
        /// GetHandCursor.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlCursor(object control, object cursor) {
            ((global::System.Windows.Forms.Control)(control)).Cursor = ((global::System.Windows.Forms.Cursor)(cursor));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlFont(object control, object font) {
            ((global::System.Windows.Forms.Control)(control)).Font = ((global::System.Drawing.Font)(font));
        }

        /// <summary>
        /// SystemColors values follow the user's current Windows colour scheme rather than fixed
        /// RGB values.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Drawing.Color GetControlTextColor() {
            return global::System.Drawing.SystemColors.ControlText;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Drawing.Color GetControlBackColor() {
            return global::System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// Fires on every change to the Text property, including changes made in code rather than
        /// by typing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControlTextChangedHandler(object control, object handler) {
            ((global::System.Windows.Forms.Control)(control)).TextChanged += ((global::System.EventHandler)(handler));
        }

        /// <summary>
        /// Separate from SetGroupBoxTabStop because the cast is to RadioButton; passing a GroupBox
        /// here fails.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRadioButtonTabStop(object radioButton, bool value) {
            ((global::System.Windows.Forms.RadioButton)(radioButton)).TabStop = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Drawing.Color GetDesktopColor() {
            return global::System.Drawing.SystemColors.Desktop;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewAllowUserToResizeRows(object grid, bool value) {
            ((global::System.Windows.Forms.DataGridView)(grid)).AllowUserToResizeRows = value;
        }

        /// <summary>
        /// BackgroundColor fills only the part of the grid not covered by cells or headers.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewBackgroundColor(object grid, global::System.Drawing.Color value) {
            ((global::System.Windows.Forms.DataGridView)(grid)).BackgroundColor = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewColumnHeadersHeightSizeMode(object grid, global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode value) {
            ((global::System.Windows.Forms.DataGridView)(grid)).ColumnHeadersHeightSizeMode = value;
        }

        /// <summary>
        /// The range must be a DataGridViewColumn array; thanks to array covariance, an array
        /// created with a derived element type such as TemplateButtonColumn also passes the cast.
        /// All columns are added in one AddRange call, in array order.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDataGridViewColumns(object columns, object range) {
            ((global::System.Windows.Forms.DataGridViewColumnCollection)(columns)).AddRange(((global::System.Windows.Forms.DataGridViewColumn[])(range)));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewRowHeadersVisible(object grid, bool value) {
            ((global::System.Windows.Forms.DataGridView)(grid)).RowHeadersVisible = value;
        }

        /// <summary>
        /// Returns the grid's RowTemplate, the row that rows created later are based on; setting
        /// its height through SetDataGridViewRowHeight affects only rows added afterwards.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDataGridViewRowTemplate(object grid) {
            return ((global::System.Windows.Forms.DataGridView)(grid)).RowTemplate;
        }

        /// <summary>
        /// The row argument must be a DataGridViewRow, typically the object returned by
        /// GetDataGridViewRowTemplate.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewRowHeight(object row, int value) {
            ((global::System.Windows.Forms.DataGridViewRow)(row)).Height = value;
        }

        /// <summary>
        /// CellContentClick is the event the grid raises when a button cell's content is clicked,
        /// so button-column presses arrive here with the row and column indexes.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDataGridViewCellContentClickHandler(object grid, object handler) {
            ((global::System.Windows.Forms.DataGridView)(grid)).CellContentClick += ((global::System.Windows.Forms.DataGridViewCellEventHandler)(handler));
        }

        /// <summary>
        /// CellPainting handlers run before each cell is drawn and can take over the drawing by
        /// setting Handled on the event arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDataGridViewCellPaintingHandler(object grid, object handler) {
            ((global::System.Windows.Forms.DataGridView)(grid)).CellPainting += ((global::System.Windows.Forms.DataGridViewCellPaintingEventHandler)(handler));
        }

        /// <summary>
        /// The value is cast to string, and the column then shows that named property of each bound
        /// item; any other type fails the cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewColumnDataPropertyName(object column, object value) {
            ((global::System.Windows.Forms.DataGridViewColumn)(column)).DataPropertyName = ((string)(value));
        }

        /// <summary>
        /// DataGridViewBand is the common base of DataGridViewRow and DataGridViewColumn, so this
        /// helper and the next accept either kind.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewBandReadOnly(object band, bool value) {
            ((global::System.Windows.Forms.DataGridViewBand)(band)).ReadOnly = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewBandVisible(object band, bool value) {
            ((global::System.Windows.Forms.DataGridViewBand)(band)).Visible = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewScrollBars(object grid, global::System.Windows.Forms.ScrollBars value) {
            ((global::System.Windows.Forms.DataGridView)(grid)).ScrollBars = value;
        }

        /// <summary>
        /// RowPrePaint runs once per row before its cells are painted, ahead of the per-cell
        /// CellPainting events.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDataGridViewRowPrePaintHandler(object grid, object handler) {
            ((global::System.Windows.Forms.DataGridView)(grid)).RowPrePaint += ((global::System.Windows.Forms.DataGridViewRowPrePaintEventHandler)(handler));
        }

        /// <summary>
        /// Attaches to the grid's own Scroll event, which needs a ScrollEventHandler rather than an
        /// EventHandler.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDataGridViewScrollHandler(object grid, object handler) {
            ((global::System.Windows.Forms.DataGridView)(grid)).Scroll += ((global::System.Windows.Forms.ScrollEventHandler)(handler));
        }

        /// <summary>
        /// ItemSize sets the size of the tab headers, not of the pages below them.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabControlItemSize(object tabControl, global::System.Drawing.Size value) {
            ((global::System.Windows.Forms.TabControl)(tabControl)).ItemSize = value;
        }

        /// <summary>
        /// When the new index differs from the current one, SelectedIndexChanged is raised, so any
        /// handler attached earlier runs during setup.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabControlSelectedIndex(object tabControl, int value) {
            ((global::System.Windows.Forms.TabControl)(tabControl)).SelectedIndex = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTabControlSelectedIndexChangedHandler(object tabControl, object handler) {
            ((global::System.Windows.Forms.TabControl)(tabControl)).SelectedIndexChanged += ((global::System.EventHandler)(handler));
        }

        /// <summary>
        /// Location here is relative to the TabControl, which normally positions its pages itself.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabPageLocation(object tabPage, global::System.Drawing.Point value) {
            ((global::System.Windows.Forms.TabPage)(tabPage)).Location = value;
        }

        /// <summary>
        /// Padding is the space inside the control between its edges and its contents, for any
        /// Control.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlPadding(object control, global::System.Windows.Forms.Padding value) {
            ((global::System.Windows.Forms.Control)(control)).Padding = value;
        }

        /// <summary>
        /// Sets the same TabIndex property as SetControlTabIndex, but the cast requires a TabPage.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabPageTabIndex(object tabPage, int value) {
            ((global::System.Windows.Forms.TabPage)(tabPage)).TabIndex = value;
        }

        /// <summary>
        /// Setting Checked to true also sets CheckState to Checked, and false sets it to Unchecked.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCheckBoxChecked(object checkBox, bool value) {
            ((global::System.Windows.Forms.CheckBox)(checkBox)).Checked = value;
        }

        /// <summary>
        /// CheckState.Indeterminate still makes Checked read as true, so the two helpers are not
        /// interchangeable for three-state boxes.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCheckBoxCheckState(object checkBox, global::System.Windows.Forms.CheckState value) {
            ((global::System.Windows.Forms.CheckBox)(checkBox)).CheckState = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabPageUseVisualStyleBackColor(object tabPage, bool value) {
            ((global::System.Windows.Forms.TabPage)(tabPage)).UseVisualStyleBackColor = value;
        }

        /// <summary>
        /// With AutoScroll true, scroll bars appear once child controls extend past the visible
        /// client area.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetScrollableControlAutoScroll(object control, bool value) {
            ((global::System.Windows.Forms.ScrollableControl)(control)).AutoScroll = value;
        }

        /// <summary>
        /// Attaches to ScrollableControl.Scroll, which is separate from the DataGridView Scroll
        /// event used by AddDataGridViewScrollHandler.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddScrollableControlScrollHandler(object control, object handler) {
            ((global::System.Windows.Forms.ScrollableControl)(control)).Scroll += ((global::System.Windows.Forms.ScrollEventHandler)(handler));
        }

        /// <summary>
        /// Usually paired with AddControlMouseLeaveHandler so hover effects can be switched on and
        /// off.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControlMouseEnterHandler(object control, object handler) {
            ((global::System.Windows.Forms.Control)(control)).MouseEnter += ((global::System.EventHandler)(handler));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControlMouseLeaveHandler(object control, object handler) {
            ((global::System.Windows.Forms.Control)(control)).MouseLeave += ((global::System.EventHandler)(handler));
        }

        /// <summary>
        /// Column widths come from ColumnStyles; columns without a matching style fall back to the
        /// panel's default sizing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTableLayoutColumnCount(object panel, int value) {
            ((global::System.Windows.Forms.TableLayoutPanel)(panel)).ColumnCount = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableLayoutColumnStyles(object panel) {
            return ((global::System.Windows.Forms.TableLayoutPanel)(panel)).ColumnStyles;
        }

        /// <summary>
        /// Returns the zero-based index of the added style, so the first call returns 0; styles
        /// apply to columns in the order they are added.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddTableLayoutColumnStyle(object styles, object style) {
            return ((global::System.Windows.Forms.TableLayoutColumnStyleCollection)(styles)).Add(((global::System.Windows.Forms.ColumnStyle)(style)));
        }

        /// <summary>
        /// The returned collection is a TableLayoutControlCollection, which is the type
        /// AddTableLayoutControl expects.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableLayoutControls(object panel) {
            return ((global::System.Windows.Forms.TableLayoutPanel)(panel)).Controls;
        }

        /// <summary>
        /// Places the control at the given cell; for example, column 1 and row 0 put it in the
        /// second column of the first row.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTableLayoutControl(object controls, object control, int column, int row) {
            ((global::System.Windows.Forms.TableLayoutControlCollection)(controls)).Add(((global::System.Windows.Forms.Control)(control)), column, row);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTableLayoutRowCount(object panel, int value) {
            ((global::System.Windows.Forms.TableLayoutPanel)(panel)).RowCount = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableLayoutRowStyles(object panel) {
            return ((global::System.Windows.Forms.TableLayoutPanel)(panel)).RowStyles;
        }

        /// <summary>
        /// Returns the new style's zero-based index, in the same way as AddTableLayoutColumnStyle.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddTableLayoutRowStyle(object styles, object style) {
            return ((global::System.Windows.Forms.TableLayoutRowStyleCollection)(styles))
                        .Add(((global::System.Windows.Forms.RowStyle)(style)));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDataGridViewCellDoubleClickHandler(object grid, object handler) {
            ((global::System.Windows.Forms.DataGridView)(grid)).CellDoubleClick += ((global::System.Windows.Forms.DataGridViewCellEventHandler)(handler));
        }

        /// <summary>
        /// CellFormatting runs each time a cell value is formatted for display, so handlers can
        /// change the shown text or style per cell.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDataGridViewCellFormattingHandler(object grid, object handler) {
            ((global::System.Windows.Forms.DataGridView)(grid)).CellFormatting += ((global::System.Windows.Forms.DataGridViewCellFormattingEventHandler)(handler));
        }

        /// <summary>
        /// The style argument must be a DataGridViewCellStyle and applies to every cell in the row
        /// or column unless a cell sets its own style.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewBandDefaultCellStyle(object band, object style) {
            ((global::System.Windows.Forms.DataGridViewBand)(band)).DefaultCellStyle = ((global::System.Windows.Forms.DataGridViewCellStyle)(style));
        }

        /// <summary>
        /// NullValue is what the grid shows for cells whose value is null or DBNull.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataGridViewCellStyleNullValue(object style, object value) {
            ((global::System.Windows.Forms.DataGridViewCellStyle)(style)).NullValue = value;
        }

        /// <summary>
        /// AutoScaleDimensions is the reference size that the form compares with the current font
        /// or DPI size when AutoScaleMode is not None.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetContainerControlAutoScaleDimensions(object control, global::System.Drawing.SizeF value) {
            ((global::System.Windows.Forms.ContainerControl)(control)).AutoScaleDimensions = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetContainerControlAutoScaleMode(object control, global::System.Windows.Forms.AutoScaleMode value) {
            ((global::System.Windows.Forms.ContainerControl)(control)).AutoScaleMode = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormClientSize(object form, global::System.Drawing.Size value) {
            ((global::System.Windows.Forms.Form)(form)).ClientSize = value;
        }

        /// <summary>
        /// For a TableLayoutPanel the returned collection is a TableLayoutControlCollection, so it
        /// can be passed to AddTableLayoutControl.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControlControls(object control) {
            return ((global::System.Windows.Forms.Control)(control)).Controls;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlName(object control, object value) {
            ((global::System.Windows.Forms.Control)(control)).Name = ((string)(value));
        }

        /// <summary>
        /// FormClosing handlers can set Cancel on the event arguments to keep the form open.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddFormClosingHandler(object form, object handler) {
            ((global::System.Windows.Forms.Form)(form)).FormClosing += ((global::System.Windows.Forms.FormClosingEventHandler)(handler));
        }

        /// <summary>
        /// Load runs before the form is first displayed, while Shown, attached by the next helper,
        /// runs after the first display.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddFormLoadHandler(object form, object handler) {
            ((global::System.Windows.Forms.Form)(form)).Load += ((global::System.EventHandler)(handler));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddFormShownHandler(object form, object handler) {
            ((global::System.Windows.Forms.Form)(form)).Shown += ((global::System.EventHandler)(handler));
        }

        /// <summary>
        /// Ends a SuspendLayout block; passing true applies any layout requests that built up while
        /// layout was suspended.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object control, bool performLayout) {
            ((global::System.Windows.Forms.Control)(control)).ResumeLayout(performLayout);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void PerformControlLayout(object control) {
            ((global::System.Windows.Forms.Control)(control)).PerformLayout();
        }

        /// <summary>
        /// The component must implement ISupportInitialize, as DataGridView does, and this call
        /// closes a matching BeginInit.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EndInitComponent(object component) {
            ((global::System.ComponentModel.ISupportInitialize)(component)).EndInit();
        }

        /// <summary>
        /// Makes the same ResumeLayout call as ResumeControlLayout, with the same argument.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayoutDeferred(object control, bool performLayout) {
            ((global::System.Windows.Forms.Control)(control)).ResumeLayout(performLayout);
        }

        /// <summary>
        /// A delegate type for methods that take a single status text.
        /// </summary>
        private delegate void StatusMessageHandler(string msg);

        /// <summary>
        /// A delegate type for methods that take a list of MarketOrder values.
        /// </summary>
        private delegate void
        MarketOrdersHandler(
        global::System.Collections.Generic.IList<global::BtcJL.MarketEngines.Model.MarketOrder> orderList);
    }
}
