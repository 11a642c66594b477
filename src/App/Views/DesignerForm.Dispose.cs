/*
 * Colors each trade row by its trade type before it is painted, and on disposal releases the
 * form's components and detaches it from the user-changed event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BtcJL.MarketEngines.Model;

namespace App.Views
{
    partial class DesignerForm : Form
    {
        private void PrePaintTradeRow(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Indexes not below the current row count are skipped without styling.
            if (e.RowIndex >= tradesGrid.Rows.Count)
            {
                return;
            }
            DataGridViewRow row = tradesGrid.Rows[e.RowIndex];
            // Rows not bound to a MarketTradeUnit keep their existing style.
            MarketTradeUnit trade = row.DataBoundItem as MarketTradeUnit;
            if (trade != null)
            {
                // Buy rows turn red and Sell rows green; any other type keeps its color.
                if (trade.Type == MarketTradeUnit.MarketTradeUnitType.Buy)
                {
                    row.DefaultCellStyle.ForeColor = Color.Red;
                }
                if (trade.Type == MarketTradeUnit.MarketTradeUnitType.Sell)
                {
                    row.DefaultCellStyle.ForeColor = Color.Green;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The event is reached through the type, so removing the handler stops it from
                // keeping the disposed form referenced.
                BtcJL.Common.BtcJLContext.UserChanged -= new EventHandler(OnUserChanged);
            }
            base.Dispose(disposing);
        }
    }
}
