using CYBERIO.Invoice.LocalAccess;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>A SQLite file in its own temp folder, opened by the three local repositories as the app opens them.</summary>
    public sealed class TempDb : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("cyberio-").FullName;

        public TempDb()
        {
            var path = Path.Combine(folder, "invoice.db3");
            Common = new LocalCommonRepository(path, "key");
            Invoice = new LocalInvoiceRepository(path, "key");
            User = new LocalUserRepository(path, "key");
        }

        public LocalCommonRepository Common { get; }
        public LocalInvoiceRepository Invoice { get; }
        public LocalUserRepository User { get; }
        public UserInfo Member { get; } = new UserInfo { MobileBarcode = "/AB+123", Mobile = "0912345678", UserToken = "tok" };

        public void Dispose() => Directory.Delete(folder, true);
    }
}
