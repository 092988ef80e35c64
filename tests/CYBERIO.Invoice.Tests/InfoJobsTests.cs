using System.Globalization;
using CYBERIO.Invoice.Device;
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>Information and settings: announcements, QA, claim locations, about/terms/introduction, notices, system data.</summary>
    public class InfoJobsTests
    {
        /// <summary>
        /// Builds a fresh session and opens the given menu row; each test disposes it through its
        /// using statement.
        /// </summary>
        static AppSession Open(int menuRow) => new AppSession().OpenMenu(menuRow);

        [Fact]
        public void AnnouncementsAreSearchedOpenedAndTheirAttachmentLaunched()
        {
            // Search starts from a term that matches nothing, so the next steps can show the empty
            // result and then the full list of 2 rows after clearing.
            using var s = Open(8);
            s.Send("type 1 xyz");
            Assert.Contains("0 rows", s.Tap("搜尋"));
            Assert.Contains("2 rows", s.Tap("✕"));
            s.Send("type 1 辦法");
            Assert.Contains("row 1: 統一發票給獎辦法修正", s.Tap("搜尋"));
            // Opening the found row shows the announcement's full title; the next item then
            // launches its attachment link, which the device log records.
            Assert.Contains("統一發票給獎辦法修正條文", s.Send("item 4 1"));
            s.Send("item 2 1");
            Assert.Contains("[launcher] http://127.0.0.1/files/award.pdf", s.Device.Log);
        }

        [Fact]
        public void QAClassesLeadToQuestionsAndAnswersAndSearchFindsAnswers()
        {
            using var s = Open(10);
            // Opening the first QA class lists its questions; the question is row 2.
            Assert.Contains("row 2: Q： 手機條碼遺失怎麼辦？", s.Send("item 4 1"));
            Assert.Contains("以手機號碼重設驗證碼", s.Send("item 4 2"));
            s.Send("back");
            // Two backs return from the answer and the question list to where the search box can
            // be used.
            s.Send("back");
            s.Send("type 1 載具");
            var found = s.Tap("搜尋");
            Assert.Contains("1 rows", found);
            Assert.Contains("什麼是手機條碼？", found);
        }

        [Fact]
        public void ClaimLocationsByCityAndAreaAndNearbyOnTheMap()
        {
            // Claim locations sit on the third tab of the same menu row the announcements test
            // opens.
            using var s = Open(8);
            s.Send("tab 3");
            Assert.Contains("row 2: 新北市", s.Tap("北北基"));
            Assert.Contains("row 2: 大安區", s.Send("item 4 1"));
            var places = s.Send("item 4 1");
            Assert.Contains("臺灣銀行 館前分行", places);
            // The area list for 大安區 is filtered, so a branch of another area must not appear.
            Assert.DoesNotContain("大安分行", places);
            s.Send("item 3 1 1");
            s.Send("item 3 2 2");
            // The two item commands on the list launch a phone number and a map address, both
            // logged by the device.
            Assert.Contains("[launcher] tel:02-23493456", s.Device.Log);
            Assert.Contains("[launcher] map: 臺北市中正區忠孝西路一段114號", s.Device.Log);
            // Three backs leave the place, area and city lists before the nearby-locations button
            // is tapped.
            s.Send("back"); s.Send("back"); s.Send("back");
            s.Tap("附近領獎地點");
            // A phone in a language that writes a decimal comma still gets the map's coordinates with a point.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            // The culture changes only around the map answer, and finally resets it even when an
            // assertion fails.
            try
            {
                // The map page appears only after the first answer to the prompt raised by the
                // nearby button.
                var map = s.Send("answer 1");
                Assert.Contains("[LeafletMapPage]", map);
                Assert.Contains("setView([25.0478,121.517], 16)", map);
                // The current position is listed first, then the nearby places with their
                // coordinates, all written with a decimal point despite de-DE.
                Assert.Contains("['現在位置',25.0478,121.517],[' 臺灣銀行 館前分行 臺北市中正區館前路49號',25.0445,121.5154],[' 臺北北門郵局", map);
                Assert.DoesNotContain("大安分行", map);
            }
            finally
            {
                // The default culture is process-wide, and tests run one class at a time, so
                // leaving de-DE would change later tests.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        [Fact]
        public void AboutTermsAndIntroductionShowTheServersTexts()
        {
            using var s = Open(9);
            // Find locates the label; the control to tap is the item numbered one after it.
            var about = s.Send("tap " + (s.Device.Find("關於本App") + 1));
            Assert.Contains("0800-000-000", about);
            Assert.Contains("Android 8.0 以上", about);
            Assert.Contains("1.0.1", about);
            s.Send("back");
            Assert.Contains("使用本 APP 即表示您同意本服務條款。", s.Send("tap " + (s.Device.Find("服務條款與隱私權政策") + 1)));
            s.Send("back");
            var introduction = s.Send("tap " + (s.Device.Find("App功能介紹") + 1));
            Assert.Contains("3 rows", introduction);
            Assert.Contains("對獎", introduction);
            Assert.Contains("掃描發票 QR Code 或輸入號碼，開獎後自動對獎", introduction);
        }

        [Fact]
        public void NotifySwitchesAreSavedOnTheServerAndReadBackAndTheNoticesListed()
        {
            using var s = Open(9);
            var user = s.Server.State.Users.Single();
            s.Send("toggle " + (s.Device.Find("獎金入帳通知") + 1));
            s.Send("toggle " + (s.Device.Find("活動訊息通知") + 1));
            // Both switches are off on the server straight after the toggles, with no confirmation
            // step.
            Assert.Equal(("N", "N"), (user.Notify.IncomeStatus, user.Notify.InvoiceStatus));
            s.Send("toggle " + (s.Device.Find("活動訊息通知") + 1));
            s.Send("answer 1");
            // Switching the second notice back on asks first; only the first answer saves "Y".
            Assert.Equal("Y", user.Notify.InvoiceStatus);
            s.Send("menu");
            // Reopening the settings row reads the switches back from the server, so the off/on
            // states shown prove the round trip.
            var again = s.Send("item 1 9");
            Assert.Contains($"{s.Device.Find("獎金入帳通知") + 1}. [switch] off", again);
            Assert.Contains($"{s.Device.Find("活動訊息通知") + 1}. [switch] on", again);
            var notices = s.Tap("remind");
            Assert.Contains("115年9-10月統一發票已開獎", notices);
            Assert.Contains("歡迎使用電子發票 APP", notices);
        }

        [Fact]
        public void SystemDataDeletesChosenPeriodsAndAllAndTheResetBringsTheGuideBack()
        {
            using var s = Open(9);
            // The app's own registered services are used, so invoices added here reach the store
            // the delete page reads.
            var user = ServiceContext.UserService.GetCurrentUser().Result;
            // Three manual invoices in three periods; deleting the first and third must leave only
            // 11408.
            foreach (var (number, period) in new[] { ("AA00000001", "11406"), ("AA00000002", "11408"), ("AA00000003", "11410") })
                ServiceContext.InvoiceService.AddInvoiceData(new InvoiceItem { InvNum = number, InvPeriod = period, InvDate = new DateTime(2025, 6, 1), CarrierStatus = CarrierStatus.Manually }, user).Wait();
            s.Send("tap " + (s.Device.Find("系統資料") + 1));
            s.Tap("刪除兌獎資料");
            s.Send("item 1 1");
            s.Send("item 1 3");
            // The delete button is found by its text and leaves 1 row, the remaining period.
            Assert.Contains("1 rows", s.Send("tap " + s.Device.Current.Items.First(i => i.Text == "刪除").Number));
            Assert.Equal(new[] { "11408" }, ServiceContext.InvoiceService.GetInvoicPeriodsWithoutCarrier(user).Result.Result);
            s.Send("back");
            s.Tap("刪除全部資料");
            // The second answer declines, so the single period is still stored.
            s.Send("answer 2");
            Assert.Single(ServiceContext.InvoiceService.GetInvoicPeriodsWithoutCarrier(user).Result.Result);
            s.Tap("刪除全部資料");
            Assert.Contains("刪除成功", s.Send("answer 1"));
            Assert.Empty(ServiceContext.InvoiceService.GetInvoicPeriodsWithoutCarrier(user).Result.Result);
            s.Send("answer 1");
            s.Send("back");
            s.Send("tap " + (s.Device.Find("重置系統設定") + 1));
            s.Send("answer 1");
            // A new device host on the same data folder acts as a restarted phone; the guide
            // showing again means the reset cleared the first-run state.
            var phone = new DeviceHost(new DeviceSettings { DataFolder = s.Device.Settings.DataFolder });
            Assert.Contains("[GuideCarouselPage]", phone.Start());
        }

        [Fact]
        public void AnOlderAppIsAskedToUpdateAndTheStoreOpened()
        {
            // The session must pick up this version while it is built, since the variable is
            // cleared before Start runs; clearing it at once keeps later sessions on the normal
            // version.
            Environment.SetEnvironmentVariable("CYBERIO_DEVICE_APP_VERSION", "1.0.0");
            using var s = new AppSession();
            Environment.SetEnvironmentVariable("CYBERIO_DEVICE_APP_VERSION", null);
            Assert.Contains("有新版本可更新", s.Device.Start());
            Assert.Contains("[LoginPage]", s.Send("answer 1"));
            // The first answer to the update prompt both moves on to the login page and launches
            // the store link.
            Assert.Contains("[launcher] http://127.0.0.1/store", s.Device.Log);
        }
    }
}
