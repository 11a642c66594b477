// Sign-in, the test account and registration against the stand-in account service,
// then the rules they rest on. Known user of the stand-in: demo / demo123.
using System;
using System.Linq;
using System.Windows.Forms;
using BtcJL.Common;
using Localization;
using Login2;
using MarketTrading;
using Xunit;

/// <summary>
/// Each test runs its forms through TestSupport.RunSta and reads outcomes from the static
/// TestSupport.LastMessage and BtcJLContext.CurUser, so state left by one test is visible to the
/// next; the helpers clear the message list before every action for that reason.
/// </summary>
public class LoginTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so TestSupport.StartServer runs before each
    /// test, not once per class.
    /// </summary>
    public LoginTests()
    {
        TestSupport.StartServer();
    }

    /// <summary>Types into ConfirmDialog and presses sign-in; answers the message shown, or null.</summary>
    private static string SignIn(ConfirmDialog dlg, string user, string pwd)
    {
        // Clearing first makes LastMessage reflect only this sign-in, so a null result means the
        // click showed no message, which is how a successful sign-in is recognised.
        lock (TestSupport.MessageTexts) TestSupport.MessageTexts.Clear();
        TestSupport.Get<TextBox>(dlg, "textBox用户名").Text = user;
        TestSupport.Get<TextBox>(dlg, "textBoxPassword").Text = pwd;
        // The handler is invoked by name with a null sender and empty arguments, and LastMessage
        // is read as soon as it returns.
        TestSupport.Call(dlg, "button登录_Click", null, EventArgs.Empty);
        return TestSupport.LastMessage;
    }

    /// <summary>Fills Login3's form (confirm fields repeat the first ones unless given) and presses register.</summary>
    private static string Register(Login3.LoginForm form, string user, string pwd, string email,
        string user2 = null, string pwd2 = null, string email2 = null)
    {
        lock (TestSupport.MessageTexts) TestSupport.MessageTexts.Clear();
        TestSupport.Get<TextBox>(form, "userIdTextBox").Text = user;
        // A null confirm argument copies the first field, so only an explicit value, an empty
        // string included, makes a pair differ; the theory rows use null for a matching pair.
        TestSupport.Get<TextBox>(form, "confirmUserIdTextBox").Text = user2 ?? user;
        TestSupport.Get<TextBox>(form, "passwordTextBox").Text = pwd;
        TestSupport.Get<TextBox>(form, "confirmPasswordTextBox").Text = pwd2 ?? pwd;
        TestSupport.Get<TextBox>(form, "emailTextBox").Text = email;
        TestSupport.Get<TextBox>(form, "confirmEmailTextBox").Text = email2 ?? email;
        TestSupport.Call(form, "RegisterBtn_Click", null, EventArgs.Empty);
        return TestSupport.LastMessage;
    }

    /// <summary>
    /// The N format gives 32 hex digits without hyphens; keeping 8 makes a 9-character name
    /// unlikely to be registered already, so registration tests do not collide across runs.
    /// </summary>
    private static string NewName()
    {
        return "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
    }

    /// <summary>Stops what a main window started (its agents and rate thread) without ending the program.</summary>
    private static void CloseMain(MarketForm main)
    {
        // The field is read by name and may be null, so the area is stopped only when the window
        // created one; the rate flag is set before Stop.
        var area = TestSupport.Get<BtcJL.MarketEngines.TradeMgmt.MarketArea>(main, "tradeArea");
        if (area != null)
        {
            area.RefreshRateStopFlag = true;
            area.Stop(false);
        }
        main.Dispose();
    }

    private static MarketForm[] MainForms()
    {
        // Only forms still open are listed, so tests snapshot this before acting and use Except to
        // find the one window a sign-in opened.
        return Application.OpenForms.OfType<MarketForm>().ToArray();
    }

    /// <summary>
    /// An empty user name is reported before an empty password, a wrong password opens no window,
    /// and the correct one shows no message and opens exactly one new main window.
    /// </summary>
    [Fact]
    public void Job2_SignIn_ChecksInput_RefusesWrongPassword_OpensMainWindowWithUser()
    {
        TestSupport.RunSta(() =>
        {
            var before = MainForms();
            var dlg = new ConfirmDialog();
            dlg.Show();
            Assert.Equal("请填写用户名！", SignIn(dlg, "", "demo123"));
            Assert.Equal("请填写密码！", SignIn(dlg, "demo", ""));
            Assert.Equal("密码错误", SignIn(dlg, "demo", "wrong"));
            Assert.Empty(MainForms().Except(before));

            Assert.Null(SignIn(dlg, "demo", "demo123"));
            MarketForm main = MainForms().Except(before).Single();
            // The window's btnLogin field is polled until set; after sign-in it shows the user
            // name and is disabled, and the client key returned for demo is stored on the current
            // user.
            Assert.True(TestSupport.WaitFor(() => TestSupport.Get<Button>(main, "btnLogin") != null));
            Button top = TestSupport.Get<Button>(main, "btnLogin");
            Assert.Equal("demo", top.Text);
            Assert.False(top.Enabled);
            Assert.Equal("demo-client-key", BtcJLContext.CurUser.ClientKey);
            CloseMain(main);
        });
    }

    /// <summary>
    /// A freshly registered user signs in through the dialog that the main window's login button
    /// opens; that dialog hides the test-account button, and the existing main window is updated
    /// instead of a second one opening.
    /// </summary>
    [Fact]
    public void Job2_MainWindowButton_OpensDialogWithoutTestAccount_RegisteredUserSignsIn()
    {
        string name = NewName();
        TestSupport.RunSta(() =>
        {
            var reg = new Login3.LoginForm();
            reg.Show();
            Register(reg, name, "pw1", name + "@example.com");
            reg.Dispose();

            var main = new MarketForm();
            main.Show();
            // Starts true so the first assertion fails if the handler never reaches the dialog.
            bool testButtonShown = true;
            // Returning false for any form that is not a visible ConfirmDialog keeps the handler
            // installed until the dialog appears.
            TestSupport.DialogHandler = f =>
            {
                var cd = f as ConfirmDialog;
                if (cd == null || !cd.Visible) return false;
                // Removed before signing in so that forms shown during the sign-in, such as a
                // message, are not handled again.
                TestSupport.DialogHandler = null;
                testButtonShown = TestSupport.Get<Button>(cd, "button添加葵花宝典账号").Visible;
                SignIn(cd, name, "pw1");
                return true;
            };
            TestSupport.Call(main, "btnLogin_Click", null, EventArgs.Empty);

            Assert.False(testButtonShown);
            Assert.Equal(name, BtcJLContext.CurUser.UserId);
            Assert.Equal(name, TestSupport.Get<Button>(main, "btnLogin").Text);
            Assert.Single(MainForms(), main);
            CloseMain(main);
        });
    }

    /// <summary>
    /// The test-account button needs no typed credentials: it signs in as test3 and opens a main
    /// window whose login button shows that name.
    /// </summary>
    [Fact]
    public void Job3_TestAccount_OpensMainWindowAsTestUser()
    {
        TestSupport.RunSta(() =>
        {
            var before = MainForms();
            var dlg = new ConfirmDialog();
            dlg.Show();
            TestSupport.Call(dlg, "button添加葵花宝典账号_Click", null, EventArgs.Empty);
            MarketForm main = MainForms().Except(before).Single();
            Assert.Equal("test3", BtcJLContext.CurUser.UserId);
            Assert.True(TestSupport.WaitFor(() => TestSupport.Get<Button>(main, "btnLogin") != null));
            Assert.Equal("test3", TestSupport.Get<Button>(main, "btnLogin").Text);
            CloseMain(main);
        });
    }

    /// <summary>
    /// A failed field check leaves the register button enabled; a successful registration returns
    /// the reply naming the new user and leaves the button disabled.
    /// </summary>
    [Fact]
    public void Job4_Register_ChecksFields_SendsForm_ShowsReply_DisablesButton()
    {
        string name = NewName();
        TestSupport.RunSta(() =>
        {
            var reg = new Login3.LoginForm();
            reg.Show();
            Button button = TestSupport.Get<Button>(reg, "registerButton");
            Assert.Equal(StringLookup.cpi(5130), Register(reg, "", "pw", "a@b.cn"));
            Assert.True(button.Enabled);
            Assert.Equal("注册成功，请用 " + name + " 登录", Register(reg, name, "pw", name + "@b.cn"));
            Assert.False(button.Enabled);
            reg.Dispose();
        });
    }

    /// <summary>
    /// Rows follow the form's check order: user, password and e-mail are each tried empty, then
    /// their confirmation empty and then different, and the e-mail and its confirmation also in a
    /// bad format (a@b, ab.cn), with every earlier field valid; the last column is the StringLookup
    /// key of the expected message.
    /// </summary>
    [Theory]
    [InlineData("", null, "p", null, "a@b.cn", null, 5130)]
    [InlineData("u", "", "p", null, "a@b.cn", null, 14060)]
    [InlineData("u", "v", "p", null, "a@b.cn", null, 9402)]
    [InlineData("u", null, "", null, "a@b.cn", null, 5146)]
    [InlineData("u", null, "p", "", "a@b.cn", null, 14076)]
    [InlineData("u", null, "p", "q", "a@b.cn", null, 14090)]
    [InlineData("u", null, "p", null, "", null, 14126)]
    [InlineData("u", null, "p", null, "a@b", null, 14146)]
    [InlineData("u", null, "p", null, "a@b.cn", "", 14180)]
    [InlineData("u", null, "p", null, "a@b.cn", "ab.cn", 14200)]
    [InlineData("u", null, "p", null, "a@b.cn", "c@b.cn", 14238)]
    public void Register_FirstFailingFieldGivesItsMessage_AndNothingIsSent(string user, string user2, string pwd, string pwd2, string email, string email2, int messageId)
    {
        TestSupport.RunSta(() =>
        {
            var reg = new Login3.LoginForm();
            reg.Show();
            // The service would answer; a message other than the field's own means a request went out.
            Assert.Equal(StringLookup.cpi(messageId), Register(reg, user, pwd, email, user2, pwd2, email2));
            // A single entry means no second message followed the field's own.
            Assert.Single(TestSupport.MessageTexts);
            Assert.True(TestSupport.Get<Button>(reg, "registerButton").Enabled);
            reg.Dispose();
        });
    }

    /// <summary>
    /// Server refusals for a taken name or a taken e-mail show the server's text, and an
    /// unreachable server shows a looked-up message; in every case the button stays enabled.
    /// </summary>
    [Fact]
    public void Register_RefusedOrUnreachable_ShowsMessage_KeepsButton()
    {
        string name = NewName();
        TestSupport.RunSta(() =>
        {
            var reg = new Login3.LoginForm();
            reg.Show();
            Button button = TestSupport.Get<Button>(reg, "registerButton");
            Assert.Equal("用户名 demo 已被注册", Register(reg, "demo", "pw", name + "@b.cn"));
            Assert.True(button.Enabled);
            // The e-mail travels with the data: a second user with the demo user's address is refused.
            Assert.Equal("该邮箱已被注册", Register(reg, name, "pw", "demo@example.com"));
            Assert.True(button.Enabled);

            // WebBaseUrl is static and shared with later tests, so it is pointed at port 1 on
            // localhost, where a connection is expected to fail, and restored in finally even if
            // the assertion throws.
            string baseUrl = MarketForm.WebBaseUrl;
            MarketForm.WebBaseUrl = "http://localhost:1/";
            try { Assert.Equal(StringLookup.cpi(14040), Register(reg, name, "pw", name + "@b.cn")); }
            finally { MarketForm.WebBaseUrl = baseUrl; }
            Assert.True(button.Enabled);
            reg.Dispose();
        });
    }

    /// <summary>
    /// The name is typed with surrounding spaces and the reply names nobody without them, so it is
    /// trimmed before the check; the current user stays the same instance and the dialog stays
    /// open.
    /// </summary>
    [Fact]
    public void SignIn_UnknownUser_IsRefused_AndUserStays()
    {
        TestSupport.RunSta(() =>
        {
            UserInfo before = BtcJLContext.CurUser;
            var dlg = new ConfirmDialog();
            dlg.Show();
            Assert.Equal("用户 nobody 不存在", SignIn(dlg, " nobody ", "x"));
            Assert.Same(before, BtcJLContext.CurUser);
            Assert.True(dlg.Visible);
            dlg.Dispose();
        });
    }
}
