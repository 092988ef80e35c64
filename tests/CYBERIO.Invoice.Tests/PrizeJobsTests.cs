/*
 * Drives the app's prize pages through an AppSession that takes text commands and taps and exposes
 * the device screen, the launcher log and the server state. Each test opens a session whose two
 * invoices are dated in a chosen drawn period, signs in, then works through a prize page and
 * checks the screen text, the log or the server records. Newest is used where only the prize
 * numbers matter, and Claimable is used where a prize must be claimable today.
 */
using CYBERIO.Invoice.InvoiceServer;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>
    /// The prize jobs on the stand-in device: prize numbers, the 3-digit check, award list and claim, user award info.
    /// The shipped data file with its prize numbers moved to the last drawn period and AB12345678 (六獎 there) and
    /// EF11112222 (no prize) dated in it.
    /// </summary>
    public class PrizeJobsTests
    {
        static readonly PeriodItem[] DrawnPeriods = PeriodContext.CreateByAwardDate();
        // The newest drawn period; its prizes are claimed from the 6th of the month after the draw, before that the one before it.
        static readonly DateTime Newest = DrawnPeriods[1].PeriodDateTime;
        /// <summary>
        /// The switch comes three months and five days after Newest's PeriodDateTime; before that
        /// day, the older DrawnPeriods[0] is used.
        /// </summary>
        static readonly DateTime Claimable = DateTime.Today >= Newest.AddMonths(3).AddDays(5) ? Newest : DrawnPeriods[0].PeriodDateTime;

        /// <summary>
        /// Dates both invoices at the given period, signs in and sends "answer 1"; each test
        /// disposes the session through using.
        /// </summary>
        static AppSession Open(DateTime drawn)
        {
            var s = AppSession.WithInvoicesDated(("AB12345678", drawn), ("EF11112222", drawn));
            s.SignIn();
            s.Send("answer 1");
            return s;
        }

        [Fact]
        public void PrizeNumbersOfThePeriodsAndTheirLinks()
        {
            using var s = Open(Newest);
            s.Send("menu");
            s.Send("item 1 3");
            Assert.Contains("91734520", s.Device.Screen);
            s.Tap("雲端發票專屬獎");
            s.Tap("中獎店家查詢");
            // Tapping the two link labels is expected to write both URLs to the device log through
            // the launcher.
            Assert.Contains("[launcher] http://127.0.0.1/cloudprize", s.Device.Log);
            Assert.Contains("[launcher] http://127.0.0.1/luckyshop", s.Device.Log);
            s.Send("tap 1");
            Assert.DoesNotContain("91734520", s.Device.Screen);
        }

        [Fact]
        public void ThreeDigitCheckSaysWhichPrizeOrNone()
        {
            using var s = Open(Newest);
            s.Send("menu");
            s.Send("item 1 3");
            s.Send("tab 2");
            // Types each digit into one of the screen's first three entries in order, so "520"
            // puts 5, 2 and 0 into entries 0, 1 and 2.
            void Check(string digits) { for (var i = 0; i < 3; i++) s.Send($"type {s.Entries()[i]} {digits[i]}"); }
            Check("520");
            Assert.Contains("末三碼與特別獎相同", s.Device.Screen);
            // The prize number is expected to be split into its first five digits and its last
            // three, each on its own numbered label line.
            Assert.Matches(@"\[label\] 91734\n\d+\. \[label\] 520\n", s.Device.Screen);
            Check("111");
            Assert.Contains("很可惜，沒有中獎", s.Device.Screen);
        }

        [Fact]
        public void AwardListClaimShowsInTheHistory()
        {
            using var s = Open(Claimable);
            // The identity and bank fields are set directly on the server user, unlike the award
            // info test, which enters them on screen.
            var user = s.Server.State.Users.Single().User;
            (user.Id, user.IdType, user.BankId, user.BankName, user.BankAccount) = ("A123456789", "1", "2", "中華郵政", "00012345678901");
            s.Send("menu");
            s.Send("item 1 4");
            Assert.Contains("2百 " + Claimable.ToString("yyyy/MM/dd") + " AB12345678 全聯福利中心 中正店 六獎2百", s.Device.Screen);
            // Sends the 1-based position of the AB12345678 row among the lines containing "row ";
            // as the second such line, it gives "item 2 2".
            s.Send("item 2 " + (s.Device.Screen.Split('\n').Where(l => l.Contains("row ")).ToList().FindIndex(l => l.Contains("AB12345678")) + 1));
            s.Send("type 0 Abc12345");
            s.Send("answer 1");
            s.Tap("確認");
            s.Send("answer 1");
            Assert.Contains("[AwardHistoryListPage]", s.Device.Screen);
            Assert.Contains("AB12345678 全聯福利中心 中正店 六獎 入帳中", s.Device.Screen);
            // The server is expected to hold exactly one claim, and it is for this invoice.
            Assert.Equal("AB12345678", s.Server.State.Users.Single().Claims.Single().InvNum);
        }

        [Fact]
        public void UserAwardInfoIsSavedAfterAMalformedIdentityNumber()
        {
            using var s = Open(Claimable);
            s.Send("menu");
            s.Send("item 1 4");
            s.Send("item 2 1");
            s.Send("type 0 Abc12345");
            s.Send("answer 1");
            // A malformed identity number is entered first, so that confirming shows the check
            // message before the corrected value is typed.
            s.Type("請輸入身分證字號", "a12345");
            s.Type("請選擇出生日期", "1990/05/20");
            s.Type("請選擇發證日期", "109/1/2");
            s.Tap("請選擇領獎銀行");
            s.Type("請輸入關鍵字", "郵");
            s.Tap("搜尋");
            s.Send("item 4 1");
            s.Type("請輸入銀行帳號", "00012345678901");
            s.Tap("確認");
            Assert.Contains("請確認身分證字號已正確輸入", s.Device.Screen);
            s.Send("answer 1");
            // The corrected number goes into the same field, which is now found by the malformed
            // text it holds.
            s.Type("a12345", "A123456789");
            s.Tap("確認");
            s.Send("answer 1");
            Assert.Contains("[AwardDetailPage]", s.Device.Screen);
            var user = s.Server.State.Users.Single().User;
            Assert.Equal(("A123456789", "700", "00012345678901"), (user.Id, user.BankCode, user.BankAccount));
        }

        [Fact]
        public void FastAwardScanLeadsToTheClaimOrSaysItLost()
        {
            using var s = Open(Claimable);
            var user = s.Server.State.Users.Single().User;
            (user.Id, user.IdType, user.BankId, user.BankName, user.BankAccount) = ("A123456789", "1", "2", "中華郵政", "00012345678901");
            // The left QR code (number, date, random, amounts, buyer, seller, 24 encryption characters) and the right "**".
            string Scan(string number, string random, int amount, string seller) => s.Send($"scan {number}{Claimable.Year - 1911}{Claimable:MMdd}{random}{amount:X8}{amount:X8}00000000{seller}ABCDEFGHIJKLMNOPQRSTUVWX:**********:1:1:1:品項:1:{amount} || **");
            s.Send("menu");
            s.Send("item 1 4");
            s.Send("tab 2");
            s.Send("answer 1");
            // A URL that is not an invoice code is answered with the prompt to scan the left QR
            // code.
            Assert.Contains("請掃描發票左側 QR Code", s.Send("scan https://example.com/ || **"));
            s.Send("answer 1");
            // The invoice without a prize is turned away, while the winning one below is accepted
            // and, after the password, leads to its AwardDetailPage.
            Assert.Contains("此發票尚未開獎或未中獎", Scan("EF11112222", "9012", 540, "80333992"));
            s.Send("answer 1");
            Assert.Contains("拍攝成功", Scan("AB12345678", "1234", 120, "22555003"));
            s.Send("answer 1");
            s.Send("type 0 Abc12345");
            s.Send("answer 1");
            Assert.Contains("[AwardDetailPage]", s.Device.Screen);
            Assert.Contains("AB12345678", s.Device.Screen);
        }
    }
}
