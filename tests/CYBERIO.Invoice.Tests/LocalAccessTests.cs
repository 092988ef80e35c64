/*
 * Tests the local invoice, list and common services against one SQLite database that xUnit creates
 * afresh for each test through TempDb, with db.Member as the user throughout. The constructor
 * wires all three services to the same repositories, so rows written by InvoiceService are read
 * back through MyInvoiceListService and CommonService. Backups pass through DriveDouble: its
 * Restore hands back whatever Data a test has stored, and Dispose removes the database folder.
 */
namespace CYBERIO.Invoice.Tests
{
    public class LocalAccessTests : IDisposable
    {
        private readonly TempDb db = new TempDb();
        private readonly DriveDouble backup = new DriveDouble();
        private readonly InvoiceService invoices;
        private readonly MyInvoiceListService lists;
        private readonly CommonService common;

        public LocalAccessTests()
        {
            invoices = new InvoiceService(null, db.Invoice, db.User, db.Common);
            lists = new MyInvoiceListService(null, db.Invoice);
            common = new CommonService(null, db.Common, backup);
        }

        public void Dispose() => db.Dispose();

        /// <summary>
        /// Backup and DeleteBackupData do nothing, and Restore returns Data, which stays null until
        /// a test assigns it.
        /// </summary>
        private class DriveDouble : IBackupService
        {
            public BackupData Data;
            public Task Backup(BackupData value, UserInfo user) => Task.CompletedTask;
            public Task DeleteBackupData(UserInfo user) => Task.CompletedTask;
            public Task<BackupData> Restore(UserInfo user) => Task.FromResult(Data);
            public void OpenChrome() { }
        }

        /// <summary>
        /// Builds an invoice of amount 100 with one detail per description, rows numbered from "1"
        /// at quantity 1 and price 50; for example, "tea" and "rice" give rows "1" and "2", and no
        /// descriptions give an empty Details list.
        /// </summary>
        private static InvoiceItem Inv(string num, string period, CarrierStatus status, params string[] lines) => new InvoiceItem
        {
            InvNum = num, InvPeriod = period, CarrierStatus = status, InvDate = new DateTime(2024, 3, 5), Amount = 100,
            Details = lines.Select((d, i) => new InvoiceDetail { RrowNum = (i + 1).ToString(), Description = d, Quantity = 1, UnitPrice = 50, Amount = 50 }).ToList()
        };

        /// <summary>
        /// Sorts by invoice number so that the assertions can index the invoices in a fixed order.
        /// </summary>
        private async Task<List<InvoiceItem>> Paper(string period) => (await lists.GetSqlitePaperInv(period, db.Member)).Result.OrderBy(i => i.InvNum).ToList();

        [Fact]
        public async Task PaperInvoicesAreReadByPeriodAndDeletedByPeriodAndForTheUser()
        {
            // Stores the member as the user row, which the later BackupDeleteTime check reads
            // back.
            db.User.UpdateUserInfo(db.Member);
            Assert.Equal("0000", (await invoices.AddInvoiceData(Inv("AB00000001", "11304", CarrierStatus.Scan, "tea", "rice"), db.Member)).ReturnCode);
            // This manual invoice has no details, only the note, and it is expected to come back
            // with one detail that holds the note.
            await invoices.AddInvoiceData(Inv("AB00000002", "11304", CarrierStatus.Manually), db.Member, note: "lunch");
            var carrier = Inv("AB00000003", "11304", CarrierStatus.Carrier);
            carrier.RemoteFlag = true;
            await invoices.AddInvoiceData(carrier, db.Member);
            // Period 11306 lies outside the period delete and is cleared only by the per-user
            // delete.
            await invoices.AddInvoiceData(Inv("AB00000004", "11306", CarrierStatus.Scan, "pen"), db.Member);

            var april = await Paper("11304");
            // By number: AB00000001 has tea and rice, AB00000002 has the note, and the carrier
            // invoice has none.
            Assert.Equal(new[] { 2, 1, 0 }, april.Select(i => i.Details.Count));
            Assert.Equal("lunch", april[1].Details.Single().Description);

            // Both deletes keep carrier-status (0) rows.
            var deleted = await invoices.DeleteInvoiceByPeriod("11304", db.Member);
            Assert.Equal(new[] { "AB00000003" }, (await Paper("11304")).Select(i => i.InvNum));
            // The timestamp returned by the period delete is expected to be saved as the user's
            // BackupDeleteTime.
            Assert.Equal(deleted.Result, db.User.GetUserInfo().BackupDeleteTime);
            Assert.Single(await Paper("11306"));
            await invoices.DeleteAllInvoiceDataByUser(db.Member);
            Assert.Empty(await Paper("11306"));
        }

        [Fact]
        public async Task CarrierInvoicesAreCachedMergedAndCleaned()
        {
            var first = Inv("CD00000001", "11304", CarrierStatus.Carrier, "coffee");
            first.SellerName = "kept";
            await lists.SaveCarrierInvToSqlite(new List<InvoiceItem> { first }, db.Member, "11304");
            // This repeats CD00000001 with no details and no seller next to a new invoice that has
            // two details.
            var again = Inv("CD00000001", "11304", CarrierStatus.Carrier);
            var added = await lists.SaveCarrierInvToSqlite(new List<InvoiceItem> { again, Inv("CD00000002", "11304", CarrierStatus.Carrier, "cake", "milk") }, db.Member, "11304");
            Assert.Equal("0000", added.ReturnCode);

            var cached = (await lists.GetSqliteCarrierInv("11304", db.Member)).Result.OrderBy(i => i.InvNum).ToList();
            // The repeated invoice keeps its first seller and its single detail, so saving it
            // again does not overwrite the cached row.
            Assert.Equal(new[] { "kept", null }, cached.Select(i => i.SellerName));
            Assert.Equal(new[] { 1, 2 }, cached.Select(i => i.Details.Count));

            await lists.SaveCarrierInvSearchtTime("11304", db.Member);
            // Right after the search time is saved, a limit of "600" is expected to yield a value
            // from 590 to 600, which leaves slack for time passing between the calls.
            Assert.InRange((await lists.CouldUpDateChkInv("11304", "600", db.Member)).Result, 590, 600);

            Assert.Equal("0000", (await invoices.CleanTempInvoiceData(db.Member, "11304")).ReturnCode);
            Assert.Empty((await lists.GetSqliteCarrierInv("11304", db.Member)).Result);
        }

        [Fact]
        public async Task BackupIsReadAndRestoredForTheSameMember()
        {
            db.User.UpdateUserInfo(db.Member);
            await invoices.AddInvoiceData(Inv("EF00000001", "11302", CarrierStatus.Scan, "book"), db.Member);
            // The local backup holds the user plus one invoice and one detail row.
            var data = (await common.GetLocalBackupData(db.Member)).Result;
            Assert.Equal((db.Member.MobileBarcode, 1, 1), (data.User.MobileBarcode, data.Invoice.Count, data.InvoiceDetails.Count));

            await common.DeleteUserInvoiceData(db.Member);
            Assert.Empty(await Paper("11302"));
            // RestoreBackup reads through DriveDouble, so it gets back exactly the data just read
            // locally.
            backup.Data = data;
            var restored = await common.RestoreBackup(db.Member);
            Assert.Equal("book", (await Paper("11302")).Single().Details.Single().Description);
            Assert.Equal(restored.Result, db.User.GetUserInfo().BackupRestoreTime);
        }

        [Fact]
        public async Task SystemValuesKeepTheLatestAndFallBackToTheDefault()
        {
            await common.SetSystemValue("Interval", 5);
            await common.SetSystemValue("Interval", 7);
            Assert.Equal(7, (await common.GetSystemValue("Interval", 0)).Result);
            Assert.Equal(3, (await common.GetSystemValue("Missing", 3)).Result);
            // Reading the int stored under "Interval" as a DateTime fails with ReturnCode "-1"
            // instead of returning the default.
            Assert.Equal("-1", (await common.GetSystemValue("Interval", DateTime.MinValue)).ReturnCode);
        }
    }
}
