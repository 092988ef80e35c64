/*
 * Works the home page, the invoice list and both ways of adding an invoice: scanning a QR code and
 * typing it in. Every test except the first opens the list on the shipped invoices redated into
 * today's two periods. The list therefore first shows today's period, and tapping row 1 moves to
 * the period before.
 */
namespace CYBERIO.Invoice.Tests
{
    /// <summary>Home and barcode, the invoice list, scanning and typing in an invoice, on the stand-in device.</summary>
    public class InvoiceJobsTests
    {
        /// <summary>Signed in, the award notice answered, the invoice list (發票存摺) open.</summary>
        static AppSession OpenList()
        {
            var s = AppSession.InTodaysPeriods();
            s.SignIn();
            s.Send("answer 1");
            // Item 7 of the home page opens the invoice list.
            s.Send("tap 7");
            return s;
        }

        [Fact]
        public void HomeShowsTheMobileBarcodeCopiesItAndOpensItFullScreen()
        {
            using var s = new AppSession();
            var user = s.SignIn();
            // The shipped data already holds an unclaimed winning invoice for the new user, so the
            // award notice shows on sign-in.
            Assert.Contains("您有中獎發票尚未領獎", s.Device.Screen);
            s.Send("answer 1");
            Assert.Contains("[barcode] " + user.User.MobileBarcode, s.Device.Screen);
            // Tapping the barcode caption shows a dialog. The number must appear after the dialog
            // marker in the output, not only on the page.
            Assert.Contains(user.User.MobileBarcode, s.Tap("手機條碼：").Split("---- dialog")[1]);
            s.Send("answer 1");
            // Moving the banner carousel to page 2 and tapping it launches the second banner's
            // link from the server data.
            Assert.Contains("13. [carousel] page 2 of 2", s.Send("item 13 2"));
            s.Send("tap 14");
            Assert.Contains("[launcher] " + s.Server.State.Data.Banners[1].UrlLink, s.Device.Log);
            s.Send("tap 7");
            Assert.Contains("[MyBarCodeCarouselPage]", s.Tap("barcode"));
            Assert.Contains("[barcode] " + user.User.MobileBarcode, s.Device.Screen);
        }

        [Fact]
        public void MyInvoicesShowsThePeriodsAndOpensOne()
        {
            using var s = OpenList();
            Assert.Contains("GH33334444", s.Device.Screen);
            s.Send("tap 1");
            Assert.Contains(AppSession.PeriodBefore.AddMonths(1).DateTimeToYYYMM().YYYMMToChPeriod(), s.Device.Screen);
            Assert.Contains($"row 1: 1千 {s.DateOf("CD87654321"):yyyy/MM/dd} CD87654321", s.Device.Screen);
            Assert.Contains($"row 2: 2百 {s.DateOf("AB12345678"):yyyy/MM/dd} AB12345678", s.Device.Screen);
            Assert.Contains("吐司", s.Send("item 6 2"));
            s.Tap("店家地址");
            Assert.Contains("[launcher] map: 台北市中正區重慶南路一段10號", s.Device.Log);
        }

        [Fact]
        public void ScannedInvoiceJoinsTheListOnce()
        {
            using var s = OpenList();
            s.Send("tab 2");
            var date = s.DateOf("EF11112222");
            // The QR text starts with the invoice number and its ROC date, year − 1911 followed by
            // month and day, so it matches the server's date for EF11112222.
            var qr = $"EF11112222{date.Year - 1911}{date:MMdd}90120000021C0000021C0000000080333992ABCDEFGHIJKLMNOPQRSTUVWX:**********:1:1:1:書籍:1:540";
            Assert.Contains("EF11112222", s.Send("scan " + qr));
            s.Send("answer 1");
            // A second scan of the same code is caught as a duplicate, and a web address is caught
            // as not an invoice.
            Assert.Contains("此發票已存在", s.Send("scan " + qr));
            s.Send("answer 2");
            Assert.Contains("此 QR Code 不是電子發票", s.Send("scan https://example.com/"));
            s.Send("answer 1");
            Assert.Contains(AppSession.PeriodBefore.AddMonths(1).DateTimeToYYYMM().YYYMMToChPeriod(), s.Send("tab 1"));
            Assert.Contains("EF11112222 雲端發票 誠品書店 信義店 TWD 540", s.Device.Screen);
        }

        [Fact]
        public void TypedInInvoiceJoinsTheListSortsAndIsDeleted()
        {
            using var s = OpenList();
            s.Send("tab 3");
            s.Type("英文字軌", "ab");
            // The number entry is found as the second entry on the tab. Four digits are refused,
            // and eight are accepted.
            s.Send($"type {s.Entries()[1]} 1234");
            Assert.Contains("發票號碼須為8碼數字", s.Tap("確認"));
            s.Send("answer 1");
            s.Send($"type {s.Entries()[1]} 11223344");
            s.Type("請輸入金額", "150");
            s.Tap("確認");
            Assert.Contains("AB11223344", s.Send("tab 1"));
            // Dated today, the new invoice is listed above GH33334444, which is dated on the
            // period's first day.
            Assert.True(s.Device.Screen.IndexOf("AB11223344") < s.Device.Screen.IndexOf("GH33334444"));
            s.Tap("排序");
            // Sort option 5 puts it in row 2 with status NotYet.
            Assert.Contains("row 2: NotYet " + DateTime.Today.ToString("yyyy/MM/dd") + " AB11223344", s.Send("answer 5"));
            s.Send("tap " + s.Device.Current.Items.Single(i => i.Kind == "row 2 menu").Number);
            Assert.DoesNotContain("AB11223344", s.Send("answer 1"));
        }
    }
}
