using System.Threading.Tasks;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Keeps the user's backup in the cloud; the platform signs in.
    /// </summary>
    public interface IBackupService
    {
        Task Backup(BackupData value, UserInfo user);
        Task DeleteBackupData(UserInfo user);
        Task<BackupData> Restore(UserInfo user);
        void OpenChrome();
    }
}
