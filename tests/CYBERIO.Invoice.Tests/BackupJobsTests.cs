/*
 * Signs in, adds one invoice of a period four months back straight through the app's invoice
 * service, then works the system-data page. The steps depend on their order: restore fails with no
 * backup, backup succeeds, deleting all data empties the prize-claim list, and restore brings that
 * invoice's period back.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>Settings → system data: backup to Google Drive (the stand-in's folder), delete and restore.</summary>
    public class BackupJobsTests
    {
        [Fact]
        public void BackUpDeleteAndRestoreBringTheInvoiceBack()
        {
            // Each run gets a fresh temporary folder, so the first restore has no backup to find.
            Environment.SetEnvironmentVariable("GOOGLE_DRIVE_ROOT", Directory.CreateTempSubdirectory("drive").FullName);
            using var s = new AppSession();
            s.SignIn();
            s.Send("answer 1");
            // set-up: a typed-in invoice of a period already drawn (typing it in is the invoice jobs' test)
            var then = DateTime.Today.AddMonths(-4);
            // Rounds the month up to the even month that closes its two-month period: April gives
            // (4+1)/2*2 = 4 and May gives (5+1)/2*2 = 6. The period code is the ROC year (year −
            // 1911) followed by that month.
            var end = (then.Month + 1) / 2 * 2;
            ServiceContext.InvoiceService.AddInvoiceData(new InvoiceItem { InvNum = "AB12345678", InvPeriod = $"{then.Year - 1911}{end:00}", InvDate = then, CarrierStatus = CarrierStatus.Excluded },
                UnityContext.UserInfoService.GetCurrentUser()).Wait();
            s.Send("menu");
            s.Send("item 1 9");
            s.Send("tap " + (s.Device.Find("系統資料") + 1));
            string Press(string text) => s.Send("tap " + s.Device.Current.Items.First(i => i.Text == text).Number);

            Assert.Contains("還原失敗", Press("資料還原"));
            s.Send("answer 1");
            Assert.Contains("備份成功", Press("資料備份"));
            s.Send("answer 1");
            Press("刪除全部資料");
            Assert.Contains("刪除成功", s.Send("answer 1"));
            s.Send("answer 1");
            Assert.Contains("0 rows", Press("刪除兌獎資料"));
            s.Send("back");
            Assert.Contains("還原成功", Press("資料還原"));
            s.Send("answer 1");
            Assert.Contains($"row 1: {then.Year - 1911}年{end - 1:00}月-{end:00}月", Press("刪除兌獎資料"));
        }
    }
}
