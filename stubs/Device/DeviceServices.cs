// Stand-ins for what Droid/ supplies on an Android phone (AlertService, AppVersionService, the device, picture and
// notification-permission services): dialogs go to the text screen, the rest answer as a plain phone would.
using CYBERIO.Invoice.Interface;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Storage;

namespace CYBERIO.Invoice.Device
{
	public class DeviceAlertService : IAlertService
	{
		readonly DeviceHost _host;
		public DeviceAlertService(DeviceHost host) { _host = host; }

		async Task<Dialog> Open(string title, string content, bool input, params string[] buttons)
		{
			var dialog = new Dialog { Title = title, Message = content, HasInput = input, Buttons = buttons.Where(b => !string.IsNullOrEmpty(b)).ToArray() };
			_host.Dialogs.Add(dialog);
			await dialog.Answer.Task;
			_host.Dialogs.Remove(dialog);
			return dialog;
		}

		public Task Alert(string title, string content, string okButton) => Open(title, content, false, okButton);

		public async Task<bool> Alert(string title, string content, string okButton, string cancelButton) =>
			(await Open(title, content, false, okButton, cancelButton)).Answer.Task.Result == 1;

		// Droid's order: the first button cancels, the second keeps the data, the third doesn't.
		public async Task<LogoutAlertResult> LogoutAlert(string title, string content, string cancelButton, string okButton, string notButton)
		{
			var answer = (await Open(title, content, false, cancelButton, okButton, notButton)).Answer.Task.Result;
			return answer == 2 ? new LogoutAlertResult { IsKeep = true } : answer == 3 ? new LogoutAlertResult { IsKeep = false } : new LogoutAlertResult { IsCancel = true };
		}

		public async Task<InputAlertResult> Alert(string title, string content, string okButton, string cancelButton, string EntryPlaceholder, bool IsSecure = true)
		{
			var dialog = await Open(title, content, true, okButton, cancelButton);
			return dialog.Answer.Task.Result == 1 ? new InputAlertResult { Text = dialog.Input } : new InputAlertResult { IsCancel = true };
		}

		public void CloseAlert() { foreach (var dialog in _host.Dialogs.ToList()) dialog.Answer.TrySetResult(0); }

		public bool IsShow() => _host.Dialogs.Count > 0;

		public void ToastMessage(string message) => _host.Print("[toast] " + message);
	}

	public class DeviceAppVersion : IAppVersion
	{
		readonly DeviceSettings _settings;
		public DeviceAppVersion(DeviceSettings settings) { _settings = settings; }
		public string GetOS() => "Android";
		public string GetVersionNumber() => GetVersionInfo().VersionNumber;
		public VersionInfo GetVersionInfo() => new VersionInfo(_settings.AppVersion, "1");
		public Task<bool> RunUpdate() => Task.FromResult(false);
	}

	public class DeviceService : IDeviceService
	{
		readonly DeviceHost _host;
		public DeviceService(DeviceHost host) { _host = host; }

		public Task<string> GetDeviceID(bool isOldKey = false)
		{
			var key = isOldKey ? "device.id.old" : "device.id";
			var id = Preferences.Get(key, (string)null);
			if (id == null) Preferences.Set(key, id = Guid.NewGuid().ToString());
			return Task.FromResult(id);
		}

		public float SetBrightness(float value) => 0.5f;
		public float GetDefaultBrightness() => 0.5f;
		public void OpenGoogleMap(string address) => _host.Print("[launcher] map: " + address);
		public string GetPushId() => "device-push-" + GetDeviceID().Result;
		public void SubscribePush(string topic) { }
		public void UnSubscribePush(string topic) { }
		// The NFC reader stays on for the app's callback until it is stopped; `nfc TEXT` reads a card (DeviceHost).
		public NFCStatus StartNFCReader(CardTypes cardType, Action<bool, string> readerResult)
		{
			_host.CardReader = readerResult;
			return NFCStatus.Sucess;
		}
		public void StopNFCReader() => _host.CardReader = null;
		public string GetOSVersion() => "14";
		public string GetDeviceModel() => "Device stand-in";
		public string GetOS() => "Android";
		public void CloseApp() => _host.Print("[device] app closed");
		public void DisableScreenShot() { }
		public void EnableScreenShot() { }
		public bool IsRootOrJailbreaking() => false;
		public void UpdateWidget(string mobileBarcode) { }
		public void SetiOSGroupData(string value) { }
		public void SetTextToClipboard(string text) => Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard.SetTextAsync(text);
		public string Scan(byte[] image) => Touch.ReadFrame(image)?.FirstOrDefault();
		public List<string> MultiScan(byte[] image, CropRect rectangle) => Touch.ReadFrame(image) ?? new List<string>();
		public void SetMemberShipCardWidget(List<MemberCard> memberCards) => _host.Print("[widget] " + string.Join(" | ", memberCards.Select(c => c.CARD_NAME)));
	}

	public class DevicePicturePicker : IPicturePicker
	{
		readonly DeviceSettings _settings;
		public DevicePicturePicker(DeviceSettings settings) { _settings = settings; }

		// A 1x1 PNG when no picture file is set.
		static readonly byte[] Pixel = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

		public Task<Stream> GetImageStreamAsync() =>
			Task.FromResult<Stream>(new MemoryStream(string.IsNullOrEmpty(_settings.PictureFile) ? Pixel : File.ReadAllBytes(_settings.PictureFile)));
	}

	public class DeviceNotificationPermission : IPostNotificationPermissionService
	{
		public Task<bool> CheckAndRequestPermissions() => Task.FromResult(true);
	}
}
