/*
 * Drives the app's account flows through an AppSession: text commands go to the device, and the
 * tests check the screen text each command returns, the device log, and the server's state.
 * Helpers bring a session to the login page, sign in and clear the dialogs that follow, or open a
 * settings row from the menu. Values the code generates, such as sent one-time codes and stored
 * users, are read back from s.Server.State, so the tests hard-code none of them. Each test makes
 * its own session and disposes it.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>The account jobs, as a user runs them on the stand-in device against the server stand-in.</summary>
    public class AccountJobsTests
    {
        /// <summary>
        /// Taps the first button or check on the current screen whose text matches and returns
        /// Send's reply; First throws when no such control is shown, which fails the test.
        /// </summary>
        static string Press(AppSession s, string text) => s.Send("tap " + s.Device.Current.Items.First(i => i.Text == text && i.Kind is "button" or "check").Number);

        static void ToLogin(AppSession s)
        {
            // Starts the device, then opens menu item "1 4" and taps the start text, which leaves
            // the session on the login page for the callers' steps.
            s.Device.Start();
            s.Send("item 1 4");
            s.Tap("開始使用");
        }

        static void SignIn(AppSession s)
        {
            s.SignIn();
            while (s.Device.Dialogs.Count > 0) s.Send("answer 1");
        }

        static void Settings(AppSession s, string row)
        {
            // Opens the menu and item "1 9", then presses the wanted row by its text.
            s.Send("menu");
            s.Send("item 1 9");
            Press(s, row);
        }

        [Fact]
        public void RegisterTakesTheOneTimeCodeAndComesBackToLogin()
        {
            using var s = new AppSession();
            ToLogin(s);
            s.Tap("註冊新帳號");
            s.Tap("我已閱讀");
            // The reply to the agree press must not show the barcode toolbar item.
            Assert.DoesNotContain("[toolbar] barcode", Press(s, "同意"));
            s.Type("(手機號碼)", "0987654321");
            s.Type("(Email)", "a@b.tw");
            s.Type("(驗證碼)", "Pass1234");
            // The confirm code differs from the code in its last character, so asking for the
            // one-time code must raise the mismatch alert.
            s.Type("(確認驗證碼)", "Pass1235");
            Assert.Contains("驗證碼與確認驗證碼不一致", s.Tap("取得一次性驗證碼"));
            s.Send("answer 1");
            // Type finds an entry by the text it now shows (a placeholder or a typed value), so
            // this overwrites the confirm entry with the matching code.
            s.Type("Pass1235", "Pass1234");
            s.Tap("取得一次性驗證碼");
            // The one-time code is read from the server's SentCodes, keyed by the mobile number.
            s.Type("(一次性驗證碼)", s.Server.State.SentCodes["0987654321"]);
            Assert.Contains("註冊成功", Press(s, "確認"));
            Assert.Contains("[LoginPage]", s.Send("answer 1"));
            Assert.Equal("Pass1234", s.Server.State.Users.Single(u => u.User.Mobile == "0987654321").VerifyCode);
        }

        [Fact]
        public void LoginChecksTheMobileAndTheCodeThenShowsTheBarcode()
        {
            using var s = new AppSession();
            // Registers the user directly on the server: the first call sends a code, and the
            // second completes registration with that code.
            s.Server.State.AppCarRegOTP(new AppCarRegOTPInfo { PhoneNo = "0912345678", Verify = "Abc12345", CheckVerify = "Abc12345" });
            s.Server.State.AppCarRegOTP(new AppCarRegOTPInfo { PhoneNo = "0912345678", Verify = "Abc12345", CheckVerify = "Abc12345", OneTimeVerify = s.Server.State.SentCodes["0912345678"] });
            ToLogin(s);
            Assert.Contains("請輸入手機號碼", s.Tap("登入"));
            s.Send("answer 1");
            // Entries() indexes the page's entries: 0 for the mobile, 1 for the code.
            s.Send($"type {s.Entries()[0]} 0912345678");
            s.Send($"type {s.Entries()[1]} Abc99999");
            Assert.Contains("手機號碼或驗證碼錯誤", s.Tap("登入"));
            s.Send("answer 1");
            s.Send($"type {s.Entries()[1]} Abc12345");
            // Users[0] is the user registered above, and the home screen must show its
            // MobileBarcode.
            Assert.Contains("手機條碼：" + s.Server.State.Users[0].User.MobileBarcode, s.Tap("登入"));
        }

        [Fact]
        public void ForgottenCodeOpensTheServersLink()
        {
            using var s = new AppSession();
            ToLogin(s);
            s.Tap("忘記驗證碼");
            Assert.Contains("[launcher] " + s.Server.State.Data.ForgetUrl, s.Device.Log);
        }

        [Fact]
        public void UserInfoSavesTheNicknameAndAvatarAndTheMenuShowsIt()
        {
            using var s = new AppSession();
            SignIn(s);
            Settings(s, "基本資料與領獎帳戶");
            // Typing a wrong code into entry 0 and answering 1 must bring the code error; the row
            // is then reopened with the right code.
            s.Send("type 0 Abc99999");
            Assert.Contains("驗證碼錯誤", s.Send("answer 1"));
            s.Send("answer 1");
            Press(s, "基本資料與領獎帳戶");
            s.Send("type 0 Abc12345");
            s.Send("answer 1");
            s.Send("tap 1");
            s.Type("0912345678", "小明");
            Press(s, "確認");
            s.Send("answer 1");
            Assert.Equal("小明", s.Server.State.Users[0].User.UserName);
            // The avatar is checked on the app's own current user, not on the server's record.
            Assert.NotNull(UnityContext.UserInfoService.GetCurrentUser().UserImage);
            Assert.Contains("[label] 小明", s.Send("menu"));
            // The menu's footer: the service line dials, the service's name opens its link.
            s.Tap("客服專線：" + s.Server.State.Data.About.ServicePhone);
            s.Tap(s.Server.State.Data.About.AppText);
            Assert.Contains("[dialer] " + s.Server.State.Data.About.ServicePhone, s.Device.Log);
            Assert.Contains("[launcher] " + s.Server.State.Data.About.UrlLink, s.Device.Log);
        }

        [Fact]
        public void PasswordChangeMakesTheNewCodeTheLogin()
        {
            using var s = new AppSession();
            SignIn(s);
            Settings(s, "變更驗證碼");
            s.Send($"type {s.Entries()[0]} Abc12345");
            s.Send($"type {s.Entries()[1]} New98765");
            // Entries 0 to 2 hold the old, new and confirm codes; the confirm code is one
            // character off, so the first confirm must fail.
            s.Send($"type {s.Entries()[2]} New98764");
            Assert.Contains("新驗證碼與確認驗證碼不一致", Press(s, "確認"));
            s.Send("answer 1");
            s.Send($"type {s.Entries()[2]} New98765");
            Assert.Contains("驗證碼變更成功", Press(s, "確認"));
            s.Send("answer 1");
            s.Send("menu");
            // Item "1 11" is the logout item, and answer 2 picks its second choice before the
            // login attempts.
            s.Send("item 1 11");
            s.Send("answer 2");
            s.Send($"type {s.Entries()[0]} 0912345678");
            s.Send($"type {s.Entries()[1]} Abc12345");
            // After the change, the old code must be refused and only the new one opens HomePage.
            Assert.Contains("手機號碼或驗證碼錯誤", s.Tap("登入"));
            s.Send("answer 1");
            s.Send($"type {s.Entries()[1]} New98765");
            Assert.Contains("[HomePage]", s.Tap("登入"));
        }

        [Fact]
        public void LogoutAsksKeepOrNotAndShowsTheLoginPage()
        {
            using var s = new AppSession();
            SignIn(s);
            s.Send("menu");
            // Logout offers three choices; answer 1 returns to MenuPage, and answer 3 leads to
            // LoginPage.
            Assert.Contains("(1) 取消  (2) 保留  (3) 不保留", s.Send("item 1 11"));
            Assert.Contains("[MenuPage]", s.Send("answer 1"));
            s.Send("item 1 11");
            Assert.Contains("[LoginPage]", s.Send("answer 3"));
            // After logging out with the third choice, GetFirstInvoiceListRead must return true.
            Assert.True(UnityContext.UserInfoService.GetFirstInvoiceListRead());
        }
    }
}
