/*
 * Declares local storage for string system values by key, for backup data with its per-user
 * timestamps, and for a cached app version with its last check time.
 */
using System;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Local system values, backup data and the cached app version.
    /// </summary>
    public interface ILocalCommonRepository
    {
        string GetSystem(string key);
        void SetValue(string key, string value);
        BackupData GetBackupData();
        void RestoreBackup(UserInfo user, BackupData data);
        void UpdateBackupDeleteTime(UserInfo user, DateTime time);
        void UpdateBackupRestoreTime(UserInfo user, DateTime time);
        void UpdateBackupTime(UserInfo user, DateTime time);
        void DeleteUserInvoiceData();
        VersionCheckInfo GetAppVersion();
        void UpdateAppVersion(VersionCheckInfo info);
        /// <summary>
        /// Returns DateTime?, so a missing check time can be reported as null.
        /// </summary>
        DateTime? GetLastCheckTime();
        void ResetAppVersionUpdateTime();
    }
}
