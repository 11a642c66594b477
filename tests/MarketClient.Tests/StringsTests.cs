// The string data and the forms' resources: every id the program looks up has a value, and the
// resource keys the forms read (ids 7672 and 21418) meet their .resx files.
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Localization;
using Xunit;

public class StringsTests
{
    [Fact]
    public void EveryIdUsedInTheProgramHasAValue()
    {
        var ids = Directory.GetFiles(Path.Combine(TestSupport.RepoRoot, "src"), "*.cs", SearchOption.AllDirectories)
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"(?:cpi|GetString)\((\d+)\)").Cast<Match>())
            .Select(m => int.Parse(m.Groups[1].Value)).Distinct().ToList();
        Assert.True(ids.Count > 400);
        Assert.Empty(ids.Where(id => StringLookup.GetString(id) == ""));
    }

    [Fact]
    public void FormsLoadTheirResources()
    {
        TestSupport.RunSta(() =>
        {
            using (var dialog = new Login2.ConfirmDialog()) Assert.Equal(16, dialog.Icon.Width);
            using (var form = new Login.LoginForm()) Assert.Equal(16, form.Icon.Width);
        });
        var resources = new ComponentResourceManager(typeof(MarketTrading.MarketForm));
        Assert.Contains(StringLookup.cpi(19300), resources.GetString(StringLookup.cpi(21418)));
        Assert.IsType<Icon>(resources.GetObject(StringLookup.cpi(7672)));
    }
}
