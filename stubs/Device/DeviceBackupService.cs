// Stand-in for Droid/BackupService on an Android phone: the Google sign-in part. The phone's account picker becomes a
// dialog; the sign-in hands a server auth code, which the app trades for an access token as on the phone, and the
// app's own BackupToGoogleDrive does the rest.
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.Device
{
	public class DeviceBackupService : IBackupService
	{
		readonly DeviceHost _host;
		public DeviceBackupService(DeviceHost host) { _host = host; }

		async Task<string> GoogleAuth()
		{
			var dialog = new Dialog { Title = "Google", Message = "選擇帳戶 (device@example.com)", Buttons = new[] { "device@example.com", "取消" } };
			_host.Dialogs.Add(dialog);
			var answer = await dialog.Answer.Task;
			_host.Dialogs.Remove(dialog);
			if (answer != 1) throw new BusinessException(string.Empty);
			var response = await ServiceContext.UserService.GetAccessToken("device-auth-code");
			if (response.ReturnCode != "0000")
			{
				throw new BusinessException(string.Empty);
			}
			return response.Result.AccessToken;
		}

		public async Task Backup(BackupData value, UserInfo user)
		{
			var googleService = new BackupToGoogleDrive();
			var accessToken = await GoogleAuth();
			await googleService.RunOauth(accessToken);
			await googleService.DriveBackup(value);
		}

		public Task DeleteBackupData(UserInfo user) => Task.CompletedTask;

		public async Task<BackupData> Restore(UserInfo user)
		{
			var googleService = new BackupToGoogleDrive();
			var accessToken = await GoogleAuth();
			await googleService.RunOauth(accessToken);
			return await googleService.DriveRestore();
		}

		public void OpenChrome() => _host.Print("[launcher] com.android.chrome");
	}
}
