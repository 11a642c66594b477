// The grids' string ids meet: the balance and market grids' columns bind to their tables' columns,
// the merge lists come from the .resx files, and the names match the model properties.
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BtcJL.MarketEngines.Model;
using Localization;
using Xunit;

/// <summary>
/// Each test builds a view control with null arguments on an STA thread and reads its private grid
/// and table through TestSupport.Get. The quoted field names must therefore follow any rename in
/// the controls.
/// </summary>
public class StringsBTests
{
    [Fact]
    public void BalanceGridColumnsBindToTheTable()
    {
        TestSupport.RunSta(() =>
        {
            using (var control = new BalanceViews.MarketBalanceControl(null, null))
            {
                var grid = TestSupport.Get<CellMerge.MarketGridModel>(control, "balanceGrid");
                var table = TestSupport.Get<DataTable>(control, "balanceTable");
                // Every grid column must name a table column in DataPropertyName, and the assert
                // message is that name, so a failure shows which column is unbound.
                foreach (DataGridViewColumn column in grid.Columns) Assert.True(table.Columns.Contains(column.DataPropertyName), column.DataPropertyName);
                Assert.Contains(grid.Columns[0].Name, grid.MergeColumns);
                // Resource ids serve here as column and property names, so these asserts fail as
                // soon as a resource string and a model property drift apart.
                Assert.Equal(typeof(decimal), table.Columns[StringLookup.cpi(250)].DataType);
                Assert.NotNull(typeof(FinanceDataUnit).GetProperty(StringLookup.cpi(166)));
                Assert.NotNull(typeof(FinanceDataUnit).GetProperty(StringLookup.cpi(222)));
            }
        });
    }

    [Fact]
    public void MarketGridColumnsBindToTheTable()
    {
        TestSupport.RunSta(() =>
        {
            using (var control = new MarketViews.MarketGridControl(null))
            {
                var grid = TestSupport.Get<CellMerge.MarketGridModel>(control, "dgvMarketAreaExchangeRate");
                // The table is read only after loadMarketTable runs, so the columns checked below
                // include whatever that method adds.
                TestSupport.Call(control, "loadMarketTable");
                var table = TestSupport.Get<DataTable>(control, "marketTable");
                foreach (DataGridViewColumn column in grid.Columns) Assert.True(table.Columns.Contains(column.DataPropertyName), column.DataPropertyName);
                Assert.NotEmpty(grid.MergeColumns);
                // For each of the five ids, MarketTicker must have a property with that name. The
                // table must also hold two columns whose names are that name followed by the
                // strings of ids 8438 and 8472.
                foreach (int id in new[] { 8000, 8056, 8106, 8162, 8218 })
                {
                    Assert.NotNull(typeof(MarketTicker).GetProperty(StringLookup.cpi(id)));
                    Assert.True(table.Columns.Contains(StringLookup.cpi(id) + StringLookup.cpi(8438)));
                    Assert.True(table.Columns.Contains(StringLookup.cpi(id) + StringLookup.cpi(8472)));
                }
            }
        });
        // These property checks need no control, so they run outside the STA block.
        Assert.NotNull(typeof(MarketOrder).GetProperty(StringLookup.cpi(1706)));
        Assert.NotNull(typeof(MarketOrder).GetProperty(StringLookup.cpi(1766)));
    }
}
