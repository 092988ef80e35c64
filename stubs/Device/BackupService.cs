// Stand-in device: the Google sign-in part of the phone's backup service (Droid/BackupService.cs). The account picker is
// replaced by the account named in the setting GOOGLE_ACCOUNT; its sign-in code is exchanged through the app's own
// service, and the Drive work is handed on to BackupToGoogleDrive as on the phone.
using CYBERIO.Invoice;
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.Device
{
    public class BackupService : IBackupService
    {
        private async Task<string> GoogleAuth()
        {
            var account = Environment.GetEnvironmentVariable("GOOGLE_ACCOUNT") ?? "device-user@example.invalid";
            var response = await ServiceContext.UserService.GetAccessToken("code-" + account);
            if (response.ReturnCode != "0000")
            {
                throw new BusinessException(string.Empty);
            }
            return response.Result.AccessToken;
        }

        public async Task Backup(BackupData value, UserInfo user)
        {
            var googleService = new BackupToGoogleDrive();
            await googleService.RunOauth(await GoogleAuth());
            await googleService.DriveBackup(value);
        }

        public Task DeleteBackupData(UserInfo user)
        {
            return Task.CompletedTask;
        }

        public async Task<BackupData> Restore(UserInfo user)
        {
            var googleService = new BackupToGoogleDrive();
            await googleService.RunOauth(await GoogleAuth());
            return await googleService.DriveRestore();
        }

        public void OpenChrome()
        {
            Console.WriteLine("[launcher] open the browser app");
        }
    }
}
