/*
 * Builds an InvoiceService with all four dependencies null, and one shared prize list used by the
 * matching test. That list has an eight-digit special number, two three-digit sixth-prize endings,
 * a cloud-only number and one first-prize number. The left QR text is built from fixed-width
 * fields, so substrings of it give the shorter forms.
 */
using CYBERIO.Invoice;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>
    /// The rules of 001 and 003 that need no storage or server: QR parsing, prize pairing,
    /// response checking, ROC dates and periods.
    /// </summary>
    public class InvoiceRulesTests
    {
        // number, ROC date, random, sales and total (hex), buyer, seller, 24-character code
        const string LeftQr = "AB12345678" + "1130105" + "1234" + "000001F4" + "000001F4" + "00000000" + "12345675" + "ABCDEFGHIJKLMNOPQRSTUVWX";

        /// <summary>
        /// The tests here use only the parsing, matching and checking methods, with the four
        /// dependencies left null.
        /// </summary>
        readonly InvoiceService service = new InvoiceService(null, null, null, null);

        [Fact]
        public async Task LeftQrCodeOfAnInvoiceIsRead()
        {
            // The full left code with its item part after the colons is accepted, and a web
            // address is not.
            Assert.True(service.CheckILeftQRCodeIsInvoice(LeftQr + ":**********:2:2:1:Tea:1:30"));
            Assert.False(service.CheckILeftQRCodeIsInvoice("https://example.invalid/not-an-invoice"));

            var qr = (await service.ReadLeftQrCodeHeaderString(LeftQr + ":**********:2:2:1")).Result;
            Assert.Equal("AB12345678", qr.InvoiceNumber);
            // 1130105 is ROC year 113 (2024), month 01, day 05. The hex total 000001F4 is 500, and
            // the period is 11302, the even month that closes January's two-month period.
            Assert.Equal(new DateTime(2024, 1, 5), qr.Date);
            Assert.Equal("1234", qr.Random);
            Assert.Equal(500m, qr.Amout);
            Assert.Equal("12345675", qr.SellerNumber);
            Assert.Equal("11302", qr.Period);
            Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWX", qr.EncryptionCode);

            // The first 21 characters hold only the number (10), the ROC date (7) and the random
            // code (4), which is enough for the weak reader. Text with no invoice gives a null
            // result.
            Assert.True(service.WeakCheckLeftQRCodeIsInvoice(LeftQr.Substring(0, 21)));
            var weak = (await service.WeakReadLeftQrCodeHeaderString(LeftQr.Substring(0, 21))).Result;
            Assert.Equal("1234", weak.Random);
            Assert.Null((await service.WeakReadLeftQrCodeHeaderString("no invoice at all")).Result);
        }

        static PrizeData Prize(PrizeTypes type, string name, int amount, int digits, params string[] numbers)
            => new PrizeData { PrizeType = type, PrizeTypeC = name, PrizeAmount = amount, PrizeDigit = digits, PrizeNum = numbers.ToList() };

        readonly List<PrizeData> prizes = new List<PrizeData>
        {
            Prize(PrizeTypes.Special, "特獎", 2000000, 8, "12345678"),
            Prize(PrizeTypes.Sixth, "六獎", 200, 3, "678", "111"),
            Prize(PrizeTypes.Cloud2K, "雲端發票專屬獎", 2000, 8, "87654321"),
            Prize(PrizeTypes.DrawPosition, "頭獎", 200000, 8, "00000999"),
        };

        [Fact]
        public async Task InvoiceNumbersArePairedWithThePeriodsNumbers()
        {
            // AB12345678 equals the special number in full, so it wins 2,000,000.
            var special = (await service.CheckPrizeWithPrizeData(prizes, "AB12345678", "11302", CarrierStatus.Scan)).Result;
            Assert.Equal(InvoiceStatus.Win, special.InvoiceStatus);
            Assert.Equal(2000000, special.PrizeData.PrizeAmount);

            // CD00000111 ends in 111, one of the sixth prize's two endings. It wins 200, and only
            // the matching ending is kept in the result.
            var sixth = (await service.CheckPrizeWithPrizeData(prizes, "CD00000111", "11302", CarrierStatus.Scan)).Result;
            Assert.Equal(200, sixth.PrizeData.PrizeAmount);
            Assert.Equal("111", sixth.PrizeData.PrizeNum.Single());

            // Cloud prizes count only where the carrier status leaves it open.
            Assert.Equal(InvoiceStatus.Lose, (await service.CheckPrizeWithPrizeData(prizes, "EF87654321", "11302", CarrierStatus.Scan)).Result.InvoiceStatus);
            Assert.Equal(InvoiceStatus.Win, (await service.CheckPrizeWithPrizeData(prizes, "EF87654321", "11302", CarrierStatus.UnKnowHave)).Result.InvoiceStatus);

            // Three typed digits that only end a larger prize's number.
            var last3 = (await service.CheckPrizeWithPrizeData(prizes, "999", "11302", CarrierStatus.Scan)).Result;
            // 999 matches the last three digits of 00000999. The result is a loss with Last3Meets
            // set and that first prize attached.
            Assert.Equal(InvoiceStatus.Lose, last3.InvoiceStatus);
            Assert.True(last3.Last3Meets);
            Assert.Equal("頭獎", last3.PrizeData.PrizeTypeC);

            // For a Main prize, the amount text is 1千萬元 whenever PrizeAmountC is set, whatever it
            // holds, and empty when it is not.
            Assert.Equal("1千萬元", PrizeHelper.GetPrizeAmountC(new PrizeData { PrizeType = PrizeTypes.Main, PrizeAmountC = "x" }));
            Assert.Equal("", PrizeHelper.GetPrizeAmountC(new PrizeData { PrizeType = PrizeTypes.Main }));
        }

        [Fact]
        public void CheckResultPassesSuccessAndTurnsOtherCodesIntoFailuresOrErrors()
        {
            var success = new Response { ReturnCode = ReturnCodes.CODE_SUCCESS };
            // A success gives null, so there is no failure to pass on.
            Assert.Null(service.CheckResult(success));

            // The untyped check turns a refusal into code -2 with the server's message. The typed
            // check keeps the server's own code and its Info.
            var refused = service.CheckResult(new Response { ReturnCode = "6601", Message = "驗證碼錯誤" });
            Assert.Equal("-2", refused.ReturnCode);
            Assert.Equal("驗證碼錯誤", refused.Message);
            var typed = service.CheckResult<UserInfo>(new Response { ReturnCode = "6601", Message = "驗證碼錯誤", Info = "i" });
            Assert.Equal("6601", typed.ReturnCode);
            Assert.Equal("i", typed.Info);

            var broken = new Error("boom", null);
            // A response that carries exception data becomes code -1, with the original error as
            // the inner exception.
            var error = service.CheckResult(new Response { ReturnCode = "6699", ExceptionData = broken });
            Assert.Equal("-1", error.ReturnCode);
            Assert.Same(broken, error.ExceptionData.InnerException);
        }

        [Fact]
        public void PeriodsAreEvenMonthsUpToTheNextPeriod()
        {
            // The invoice periods start at 10002, February of ROC year 100. They end at the period
            // three months past the current odd month (for example, November gives February of the
            // next year), and every code ends in an even month.
            var periods = PeriodContext.CreateByMyInvoiceDate();
            Assert.Equal("10002", periods.First().PeriodValue);
            var month = DateTime.Now.Month % 2 == 1 ? DateTime.Now.Month : DateTime.Now.Month - 1;
            Assert.Equal(new DateTime(DateTime.Now.Year, month, 1).AddMonths(3).DateTimeToYYYMM(), periods.Last().PeriodValue);
            Assert.All(periods, p => Assert.Equal(0, int.Parse(p.PeriodValue.Substring(3)) % 2));

            // There are two award periods, two months apart, and the later one has already begun.
            var drawn = PeriodContext.CreateByAwardDate();
            Assert.Equal(2, drawn.Length);
            Assert.True(drawn[1].PeriodDateTime < DateTime.Now);
            Assert.Equal(2, (drawn[1].PeriodDateTime.Year - drawn[0].PeriodDateTime.Year) * 12 + drawn[1].PeriodDateTime.Month - drawn[0].PeriodDateTime.Month);
        }
    }
}
