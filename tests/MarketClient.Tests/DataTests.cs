// Tests of the data model, the local database and the data stores, and the rules they rest on.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BtcJL.Business;
using BtcJL.Common;
using BtcJL.MarketEngines.Model;
using BtcJL.Utility;
using Localization;
using Xunit;

/// <summary>
/// These tests share the database file and the stores' static caches. Each test uses a fresh user
/// id, so its rows never meet those of another test or run.
/// </summary>
public class DataTests
{
    /// <summary>
    /// String-table ids of the ten market codes the created database must hold.
    /// </summary>
    private static readonly int[] MarketIds = { 7336, 15248, 15144, 21510, 15264, 14832, 15510, 14922, 16092, 15074 };

    private static string NewUserId()
    {
        // "t" plus the first ten hex digits of a new GUID, 11 characters in all.
        return "t" + Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    /// <summary>What a restart forgets: the stores' shared instances.</summary>
    private static void ClearStoreCaches()
    {
        // Clears each store's private static field "cache" through IDictionary, so the next lookup
        // reads the database again. If that field is renamed, GetField returns null and this
        // throws NullReferenceException. MarketDS is not cleared.
        foreach (Type t in new[] { typeof(MarketAccountDS), typeof(MarketSettingDS) })
            ((IDictionary)t.GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    private static string DbValue(string sql, params object[] args)
    {
        // Opens a new connection per query and closes it in finally even if the query throws.
        // Values come back as text, so counts compare as "1" or "2".
        var dao = new SqliteDao(false, false, StringLookup.cpi(5424));
        try { return dao.GetValue(sql, args); }
        finally { dao.CloseCon(); }
    }

    /// <summary>Runs UI code and drops the UserChanged handlers its forms attach (they outlive the test).</summary>
    private static void RunUi(Action action)
    {
        // Delegates are immutable, so the saved value is the handler list as it stood. Writing it
        // back drops every handler added while the action ran.
        FieldInfo userChanged = typeof(BtcJLContext).GetField("UserChanged", BindingFlags.NonPublic | BindingFlags.Static);
        object handlers = userChanged.GetValue(null);
        try { TestSupport.RunSta(action); }
        finally { userChanged.SetValue(null, handlers); }
    }

    [Fact]
    public void Job6_TradeTabValidatesStoresAndReloads()
    {
        var user = new UserInfo { UserId = NewUserId(), ClientKey = "key6" };
        string code = StringLookup.cpi(15144);
        RunUi(() =>
        {
            BtcJLContext.Login(user);
            var form = new TradeUi.MarketTradeForm(null);
            form.Show();
            var list = TestSupport.Get<ListBox>(form, "lbxCurrentMarket");
            // All ten seeded markets are listed.
            Assert.Equal(10, list.Items.Count);
            list.SelectedValue = code;
            var panel = TestSupport.Get<MarketSettingsUi.MarketPanel>(form, "marketPanel");
            // box and apply capture the variable panel rather than its value, so once panel is
            // reassigned below they act on the second form's panel.
            Func<string, TextBox> box = name => TestSupport.Get<TextBox>(panel, name);
            // apply runs the Apply click handler and returns the last message shown: the first
            // validation failure, or the success text.
            Func<string> apply = () => { TestSupport.Call(panel, "btnApply_Click", null, EventArgs.Empty); return TestSupport.LastMessage; };
            // The seed gives this market a fixed fee of 0.5.
            Assert.True(TestSupport.Get<RadioButton>(panel, "rdAmountOfBuy").Checked);
            Assert.Equal("0.5", box("txtBuyFeeAmount").Text);

            box("txtUserName").Text = "alice";
            // The two entries differ only in letter case, and Apply refuses them, so the
            // confirmation check is case-sensitive.
            box("txtUserNameConfirm").Text = "alicE";
            Assert.Equal(StringLookup.cpi(9402), apply());
            box("txtUserNameConfirm").Text = "alice";
            box("txtPwd").Text = box("txtPwdConfirm").Text = "pw";
            box("txtTradePwd").Text = box("txtTradePwdConfirm").Text = "tp";
            // Each step clears the previous failure and brings in a new one: an empty fee, a
            // non-numeric fee, a negative safe time, then a refresh interval below the 0.1 to 600
            // range named in the message.
            box("txtBuyFeeAmount").Text = "";
            Assert.Equal(string.Format(StringLookup.cpi(8986), StringLookup.cpi(9520)), apply());
            box("txtBuyFeeAmount").Text = "x";
            Assert.Equal(string.Format(StringLookup.cpi(9926), StringLookup.cpi(9520)), apply());
            box("txtBuyFeeAmount").Text = "0.5";
            box("txtSafeTime").Text = "-1";
            Assert.Equal(StringLookup.cpi(9622), apply());
            box("txtSafeTime").Text = "20";
            box("txtIntervalOfRefreshDepthData").Text = "0.05";
            Assert.Equal(string.Format(StringLookup.cpi(9010), StringLookup.cpi(9850), 0.1, 600), apply());
            box("txtIntervalOfRefreshDepthData").Text = "0.1";
            // Percent mode at 0.3 with every other field valid lets Apply succeed and store the
            // account and the setting.
            TestSupport.Get<RadioButton>(panel, "rdPercentOfBuy").Checked = true;
            box("txtBuyFeeRate").Text = "0.3";
            Assert.Equal(StringLookup.cpi(9976), apply());
            var first = form;
            // The form is hidden, not closed, so it stays alive until both forms are closed at the
            // end.
            first.Hide();

            // Credentials are stored encrypted with the user's key.
            string stored = DbValue("SELECT UserName FROM MarketAccount WHERE JLUserId = @p0 AND MarketCode = @p1", user.UserId, code);
            Assert.NotEqual("alice", stored);
            Assert.Equal("alice", user.DeText(stored));

            // With the caches cleared, the second form can only get its values from the database,
            // so these checks show what was stored.
            ClearStoreCaches();
            form = new TradeUi.MarketTradeForm(null);
            form.Show();
            TestSupport.Get<ListBox>(form, "lbxCurrentMarket").SelectedValue = code;
            panel = TestSupport.Get<MarketSettingsUi.MarketPanel>(form, "marketPanel");
            Assert.Equal("alice", box("txtUserName").Text);
            Assert.Equal("tp", box("txtTradePwdConfirm").Text);
            Assert.True(TestSupport.Get<RadioButton>(panel, "rdPercentOfBuy").Checked);
            Assert.Equal("0.3", box("txtBuyFeeRate").Text);
            // In percent mode the fixed-fee box shows a string-table text, not a number.
            Assert.Equal(StringLookup.cpi(480), box("txtBuyFeeAmount").Text);
            Assert.Equal("20", box("txtSafeTime").Text);
            Assert.Equal("0.1", box("txtIntervalOfRefreshDepthData").Text);

            // Another user sees his own (empty) account and the default settings.
            BtcJLContext.Login(new UserInfo { UserId = NewUserId(), ClientKey = "other" });
            Assert.Equal("", box("txtUserName").Text);
            Assert.Equal("0.5", box("txtBuyFeeAmount").Text);
            form.Close();
            first.Close();
            // Closed, the tab reloads no more on a user change.
            BtcJLContext.Login(user);
            // box still reads the closed form's panel, which stays as the other user left it.
            Assert.Equal("", box("txtUserName").Text);
        });
    }

    [Fact]
    public void Job5_SignInMigratesPreviousVersionAccounts()
    {
        Services.Startup.Initialize();
        var user = new UserInfo { UserId = NewUserId(), ClientKey = "key5" };
        string huobi = StringLookup.cpi(7336), okcoin = StringLookup.cpi(15248);
        File.Delete(AppDomain.CurrentDomain.BaseDirectory + StringLookup.cpi(5332));
        // A separate database gets a three-column MarketAccount table holding two plain-text
        // accounts, one for each market code.
        var old = new SqliteDao(true, false, StringLookup.cpi(5352));
        old.ExecuteSql("CREATE TABLE MarketAccount(MarketCode TEXT, AccessKey TEXT, SecretKey TEXT)");
        old.ExecuteSql("INSERT INTO MarketAccount VALUES(@p0, 'a', 'b'), (@p1, 'c', 'd')", huobi, okcoin);
        old.CloseCon();
        // One account already in the new database: it is updated, the other inserted.
        MarketAccountDS.Instance.Update(new MarketAccount { JLUserId = user.UserId, MarketCode = okcoin, AccessKey = user.EnText("stale") });

        // Only the PasswordDialog is answered. The handler fills each row's two key columns from
        // another column of the same row, then presses Accept; returning false leaves other forms
        // alone. The checks below expect "AK-" plus the market code, so that column carries the
        // code.
        TestSupport.DialogHandler = f =>
        {
            if (!(f is App.Dialogs.PasswordDialog)) return false;
            var table = (DataTable)f.Controls.OfType<DataGridView>().Single().DataSource;
            foreach (DataRow row in table.Rows)
            {
                row[StringLookup.cpi(5918)] = "AK-" + row[StringLookup.cpi(38)];
                row[StringLookup.cpi(5944)] = "SK-" + row[StringLookup.cpi(38)];
            }
            ((Button)f.AcceptButton).PerformClick();
            return true;
        };
        try
        {
            RunUi(() =>
            {
                BtcJLContext.Login(user);
                // InitDb is private and is invoked by reflection after the user's login; the
                // dialog it shows is answered by the handler above.
                using (var dialog = new Login2.ConfirmDialog())
                    TestSupport.Call(dialog, "InitDb");
            });
        }
        finally { TestSupport.DialogHandler = null; }

        foreach (string code in new[] { huobi, okcoin })
        {
            string key = DbValue("SELECT AccessKey FROM MarketAccount WHERE JLUserId = @p0 AND MarketCode = @p1", user.UserId, code);
            // The key is stored encrypted, never as plain text, and DeText with the user's key
            // returns it.
            Assert.NotEqual("AK-" + code, key);
            Assert.Equal("AK-" + code, user.DeText(key));
            Assert.Equal("SK-" + code, user.DeText(DbValue("SELECT SecretKey FROM MarketAccount WHERE JLUserId = @p0 AND MarketCode = @p1", user.UserId, code)));
        }
        // Two rows, not three: the existing row was updated instead of duplicated.
        Assert.Equal("2", DbValue("SELECT COUNT(*) FROM MarketAccount WHERE JLUserId = @p0", user.UserId));
        // The previous version's accounts are not offered again.
        old = new SqliteDao(false, false, StringLookup.cpi(5352));
        // Runs a query from the string table on the separate database.
        Assert.Equal("", old.GetValue(StringLookup.cpi(5498)));
        old.CloseCon();
    }

    [Fact]
    public void Database_IsCreatedWithTenMarketsAndDefaultSettings()
    {
        // Strings are loaded first because the database file name comes from the string table.
        Services.Startup.EnsureStringsLoaded();
        File.Delete(AppDomain.CurrentDomain.BaseDirectory + StringLookup.cpi(5424));
        // After the delete, Initialize has to build the database from nothing.
        Services.Startup.Initialize();
        string defaultUser = StringLookup.cpi(9988);
        foreach (int id in MarketIds)
        {
            string code = StringLookup.cpi(id);
            Market market = MarketDS.Instance.Get(new Market.Key(code));
            // Every market's site is the local exchange server with the market's own code in the
            // path.
            Assert.Equal("http://localhost:18765/market/" + code + "/", market.Site);
            Assert.NotEmpty(market.TradePairs.Split(',').Select(TradePair.FromString));
            // Each market needs either both keys or both user name and password.
            Assert.True((market.NeedAccess == 1 && market.NeedSecret == 1) || (market.NeedUserName == 1 && market.NeedPwd == 1), code);
            Assert.Equal(defaultUser, MarketSettingDS.Instance.Get(new MarketSetting.Key(code, defaultUser)).JLUserId);
            // Both cache accessors return the same instance.
            Assert.Same(MarketDS.GetMarketFromCache(code), MarketDS.CachedMarketList[code]);
        }
        Assert.Contains("huobi", MarketDS.CachedMarketList.Keys);
        Assert.Contains("OKCoinCn", MarketDS.CachedMarketList.Keys);
        // A code that is not listed gives null from CachedMarketList instead of throwing.
        Assert.Null(MarketDS.CachedMarketList["tabDs"]);
        // With false as the first argument, a file that does not exist is not created and
        // construction throws.
        Assert.ThrowsAny<Exception>(() => new SqliteDao(false, false, "missing.db"));
    }

    [Fact]
    public void Settings_NewUserGetsCopyOfDefaults()
    {
        Services.Startup.Initialize();
        string user = NewUserId(), code = StringLookup.cpi(16092);
        var defaults = MarketSettingDS.Instance.Get(new MarketSetting.Key(code, StringLookup.cpi(9988)));
        // No setting exists for this new user, so one is built from the defaults with the user's
        // id.
        MarketSetting mine = MarketSettingDS.GetMarketSettingFromCache(code, user);
        Assert.Equal(user, mine.JLUserId);
        Assert.Equal(defaults.BuyFeeRateType, mine.BuyFeeRateType);
        Assert.Equal(defaults.IntervalOfRefreshTicker, mine.IntervalOfRefreshTicker);
        // A second lookup returns the same cached object.
        Assert.Same(mine, MarketSettingDS.GetMarketSettingFromCache(code, user));
        mine.SafeTime = defaults.SafeTime + 5;
        mine.SellFeeRateType = MarketSetting.FeeRateType.Amount;
        MarketSettingDS.Instance.Update(mine);
        var reread = MarketSettingDS.Instance.Get(new MarketSetting.Key(code, user));
        Assert.Equal(defaults.SafeTime + 5, reread.SafeTime);
        Assert.Equal(MarketSetting.FeeRateType.Amount, reread.SellFeeRateType);
        // The defaults are unchanged, so the user's setting is a copy, not the default object.
        Assert.Equal(defaults.SafeTime, MarketSettingDS.Instance.Get(new MarketSetting.Key(code, StringLookup.cpi(9988))).SafeTime);
    }

    [Fact]
    public void Accounts_InsertOrUpdateOneRowAndShareOneInstance()
    {
        Services.Startup.Initialize();
        var user = new UserInfo { UserId = NewUserId(), ClientKey = "c" };
        string code = StringLookup.cpi(7336);
        MarketAccount account = MarketAccountDS.GetMarketAccountFromCache(code, user.UserId);
        // A new account starts with an empty string, not null.
        Assert.Equal("", account.AccessKey);
        Assert.Same(account, MarketAccountDS.GetMarketAccountFromCache(code, user.UserId));
        account.User = user;
        account.AccessKey = user.EnText("k1");
        MarketAccountDS.Instance.Update(account);
        account.AccessKey = user.EnText("k2");
        MarketAccountDS.Instance.Update(account);
        // Two updates of the same account leave a single row.
        Assert.Equal("1", DbValue("SELECT COUNT(*) FROM MarketAccount WHERE JLUserId = @p0", user.UserId));
        ClearStoreCaches();
        MarketAccount reread = MarketAccountDS.GetMarketAccountFromCache(code, user.UserId);
        // Decryption goes through the owner's key, so User is set before DeAccessKey is read.
        reread.User = user;
        Assert.Equal("k2", reread.DeAccessKey);
        // The secret was never set and reads back as "".
        Assert.Equal("", reread.DeSecretKey);
    }

    [Fact]
    public void Encryption_RoundTripsOnlyWithTheSameKey()
    {
        // Mixes non-ASCII letters, spaces and the characters + / =, all of which must survive
        // encryption.
        string text = "中文 key+/=";
        Assert.Equal(text, CryptTool.DecryptString(CryptTool.EncryptString(text)));
        Assert.Equal(text, CryptTool.DecryptString(CryptTool.EncryptString(text, "alice"), "alice"));
        // An empty ClientKey still gives ciphertext that differs from the text.
        var testUser = new UserInfo { UserId = "test3", ClientKey = "" };
        string cipher = testUser.EnText(text);
        Assert.NotEqual(text, cipher);
        Assert.Equal(text, testUser.DeText(cipher));
        // Another key never gets the text back (it mostly fails the padding and gives "").
        Assert.NotEqual(text, new UserInfo { ClientKey = "other" }.DeText(cipher));
        // Empty text stays empty, and null decrypts to "".
        Assert.Equal("", testUser.EnText(""));
        Assert.Equal("", testUser.DeText(null));
    }

    [Fact]
    public void TradePair_TextFormsParseBackToEqualPairs()
    {
        var pair = new TradePair(CurrencyType.LTC, CurrencyType.CNY);
        // The default text form parses back to an equal pair.
        Assert.Equal(pair, TradePair.FromString(pair.ToString()));
        // An empty separator with true gives the lower-case joined form.
        Assert.Equal("ltccny", pair.ToString("", true));
        Assert.Equal(pair, TradePair.FromString("ltccny", ""));
        Assert.Equal(pair, TradePair.FromString("ltc_cny", "_"));
        // The set finds an equal but separate instance, so Equals and GetHashCode agree.
        Assert.Contains(pair, new System.Collections.Generic.HashSet<TradePair> { new TradePair(CurrencyType.LTC, CurrencyType.CNY) });
        // Currency order matters: the reversed pair is not equal.
        Assert.NotEqual(pair, new TradePair(CurrencyType.CNY, CurrencyType.LTC));
        // Parsing returns the shared CurrencyType.BTC instance, not a copy.
        Assert.Same(CurrencyType.BTC, TradePair.FromString("BTC/USD").FirstCurrency);
    }
}
