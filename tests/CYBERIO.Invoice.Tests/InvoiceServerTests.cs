/*
 * Each test gets its own server on a loopback port, seeded from a temporary data file that the
 * constructor writes and Dispose deletes. Tests talk to it through the app's own repositories and
 * services. Every repository reads the user field through a callback, so logging in once sets the
 * account for all later calls in that test. The prize numbers belong to the period of an invoice
 * date three months back, so the period moves with today.
 */
using System.Text.RegularExpressions;
using CYBERIO.Invoice.Gzip;
using CYBERIO.Invoice.InvoiceServer;
using CYBERIO.Invoice.RemoteAccess;
using Newtonsoft.Json;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>
    /// The server stand-in on a loopback port, called through 005's repositories and 001's services.
    /// Its data file holds one user (0911111111, code "1234", barcode "/TEST123") with two invoices in a period
    /// whose numbers it gives: AB12345678 wins 六獎 (last 3 of a 頭獎 number), CD00000001 wins nothing.
    /// </summary>
    public sealed class InvoiceServerTests : IDisposable
    {
        /// <summary>
        /// Gives the repositories a fixed app version and OS.
        /// </summary>
        class AppService : IAppService
        {
            public string GetVersionNumber() => "1.0.1";
            public string GetOS() => "Android";
        }

        static readonly DateTime InvDate = DateTime.Today.AddMonths(-3);
        /// <summary>
        /// Worked out with the server's own helper, so the data file's prize numbers and every
        /// query name the same period.
        /// </summary>
        static readonly string Period = ServerState.PeriodOf(InvDate);
        readonly string dataPath = Path.GetTempFileName();
        readonly InvoiceServerHost server;
        /// <summary>
        /// Set by LogIn or by the register test. The callbacks read it on each call, so later
        /// changes to it, such as a stale token, take effect.
        /// </summary>
        UserInfo user;

        public InvoiceServerTests()
        {
            // Both invoices share one date and the barcode /TEST123, so a one-day query returns
            // both.
            File.WriteAllText(dataPath, JsonConvert.SerializeObject(new
            {
                Users = new[] { new { User = new UserInfo { Mobile = "0911111111", MobileBarcode = "/TEST123" }, VerifyCode = "1234" } },
                Invoices = new[]
                {
                    new InvoiceItem { MobileBarcode = "/TEST123", InvNum = "AB12345678", InvDate = InvDate, Amount = 100, InvDonatable = true, RandomNumber = "1111" },
                    new InvoiceItem { MobileBarcode = "/TEST123", InvNum = "CD00000001", InvDate = InvDate, Amount = 50, InvDonatable = true, RandomNumber = "2222" },
                },
                Prizes = new[] { new PrizeNumbers { InvoiceYM = Period, Super = "11111111", Special = "22222222", Top = new List<string> { "99999678", "33333333", "44444444" } } },
                Charities = new[] { new SocialWelfareItem { LoveCode = "919", SocialWelfareName = "創世基金會" } },
                QA = new[] { new QAItem { QuestionName = "什麼是手機條碼？" } },
            }));
            server = Program.Start(0, dataPath);
        }

        public void Dispose()
        {
            server.Dispose();
            File.Delete(dataPath);
        }

        UserRepository Users() => new UserRepository(server.Url, 10000, () => user, new AppService());
        InvoiceService Invoices() => new InvoiceService(new InvoiceRepository(server.Url, 10000, () => user, new AppService()), null, null, null);

        /// <summary>
        /// Waits for the login result and keeps its user for later calls.
        /// </summary>
        void LogIn(string mobile, string code) => user = Users().Login(new LoginInfo { Id = mobile, VerifyCode = code }).Result.User;

        [Fact]
        public void RegisterWithTheSmsCodeThenLogIn()
        {
            var reg = new AppCarRegOTPInfo { PhoneNo = "0922222222", Email = "a@b.tw", Verify = "5678", CheckVerify = "5678" };
            // Registration takes two calls: the first makes the server record an SMS code, and the
            // second repeats the request with that code read from SentCodes.
            Assert.Equal("0000", Users().AppCarRegOTP(reg).ReturnCode);
            reg.OneTimeVerify = server.State.SentCodes["0922222222"];
            Assert.Equal("0000", Users().AppCarRegOTP(reg).ReturnCode);

            // A wrong verify code comes back as 6601, not as an exception.
            Assert.Equal("6601", Users().Login(new LoginInfo { Id = "0922222222", VerifyCode = "0000" }).ReturnCode);
            var login = Users().Login(new LoginInfo { Id = "0922222222", VerifyCode = "5678" });
            Assert.Equal("0000", login.ReturnCode);
            // A new mobile barcode is a slash followed by seven digits, capitals, dots, plus or
            // minus signs.
            Assert.Matches(new Regex("^/[0-9A-Z.+-]{7}$"), login.Result.User.MobileBarcode);
            Assert.Contains(login.Result.PrizeInfoList, p => p.InvoiceYM == Period);

            user = login.Result.User;
            Assert.Equal("0000", Users().ChkVerificationCode(new ChkVerificationCodeReq { VerificationCode = "5678" }).ReturnCode);
            // Any other token makes the next call come back as CODE_DIFFACCOUNT.
            user.UserToken = "stale";
            Assert.Equal(ReturnCodes.CODE_DIFFACCOUNT, Users().ChkVerificationCode(new ChkVerificationCodeReq { VerificationCode = "5678" }).ReturnCode);
        }

        [Fact]
        public async Task CarrierInvoicesPrizeNumbersAndAClaim()
        {
            LogIn("0911111111", "1234");
            var repo = new InvoiceRepository(server.Url, 10000, () => user, new AppService());
            // The range from the day before to the invoice date picks up both invoices.
            var invoices = repo.GetInvoiceData(new CarrierInvoiceReq { StartDate = InvDate.AddDays(-1).ToString("yyyy/MM/dd"), EndDate = InvDate.ToString("yyyy/MM/dd") }).Result;
            Assert.Equal(2, invoices.Count);
            Assert.Equal(PrizeTypes.Sixth, invoices.Single(i => i.InvNum == "AB12345678").PrizeData.PrizeType);

            // the packed numbers, read as the app reads them, give the same result under the app's own prize rule
            var token = repo.GetPrizeTime().Message;
            // The prize-time message is the token for the packed prize data, which is unzipped
            // into the same prize lists the app uses.
            var prizes = Gzip<List<PrizeInfo>>.UnZip(repo.GetPrizeDataCloud(token).Message);
            var pair = await Invoices().CheckPrizeWithPrizeData(prizes.Single(p => p.InvoiceYM == Period).PrizeData, "AB12345678", Period, CarrierStatus.Carrier);
            Assert.Equal(200, pair.Result.PrizeData.PrizeAmount);

            // The results come back in request order: the winner, then the loser.
            var check = (await Invoices().ChkInvPrize(new List<ChkInvPrizeReq> { new() { InvNum = "AB12345678", InvPeriod = Period }, new() { InvNum = "CD00000001", InvPeriod = Period } })).Result;
            Assert.Equal(new[] { InvoiceStatus.Win, InvoiceStatus.Lose }, check.Select(c => c.InvStatus));

            var claim = new SendAwardDataReq { InvNum = "AB12345678", InvPeriod = Period, InvDate = InvDate, Amount = 100 };
            // A first claim returns award status 9 and is logged with the 200 prize. The same
            // claim made again fails.
            Assert.Equal("9", (await Invoices().SendAwardData(claim)).Result.InvAwardStatus);
            Assert.Equal(200, (await Invoices().GetAwardLog()).Result.Single().PrizeAmount);
            Assert.Equal(ReturnCodes.CODE_FAILURE, (await Invoices().SendAwardData(claim)).ReturnCode);
        }

        [Fact]
        public async Task DonatedInvoiceShowsDonated()
        {
            LogIn("0911111111", "1234");
            // Donating CD00000001 to love code 919 counts one success, and the invoice's
            // DonateMark then reads 1.
            var donation = await Invoices().InvoiceDonation(new InvoiceDonationReq { NpoBan = "919", DonateInvoices = new List<DonateInv> { new() { InvNum = "CD00000001", InvDate = InvDate } } });
            Assert.Equal(1, donation.Result.Success);

            var repo = new InvoiceRepository(server.Url, 10000, () => user, new AppService());
            var day = InvDate.ToString("yyyy/MM/dd");
            Assert.Equal("1", repo.GetInvoiceData(new CarrierInvoiceReq { StartDate = day, EndDate = day }).Result.Single(i => i.InvNum == "CD00000001").DonateMark);
        }

        [Fact]
        public async Task QAComesFromTheDataFile()
        {
            // The QA service needs no user, so its callback returns null.
            var qa = await new GOVService(new GOVRepository(server.Url, 10000, () => null, new AppService())).GetQA();
            Assert.Equal("什麼是手機條碼？", qa.Result.Single().QuestionName);
        }
    }
}
