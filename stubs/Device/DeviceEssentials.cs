// Stand-in for the Android phone's platform services behind MAUI Essentials (Preferences, DeviceInfo, DeviceDisplay,
// Launcher, PhoneDialer, Clipboard, Connectivity, Geolocation, MainThread). MAUI's hooks to set them are internal,
// so they are reached by reflection.
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace CYBERIO.Invoice.Device
{
	public static class DeviceEssentials
	{
		public static void Install(DeviceSettings settings, LoopDispatcher loop, Action<string> print)
		{
			Hook(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(settings.DataFolder, "preferences.json")));
			Hook(typeof(DeviceInfo), "SetCurrent", new AndroidDeviceInfo());
			Hook(typeof(DeviceDisplay), "SetCurrent", new PhoneDisplay());
			Hook(typeof(Launcher), "SetDefault", new PrintingLauncher(print));
			Hook(typeof(PhoneDialer), "SetDefault", new PrintingDialer(print));
			Hook(typeof(Clipboard), "SetDefault", new MemoryClipboard());
			Hook(typeof(Connectivity), "SetCurrent", new FixedConnectivity(settings.Online));
			Hook(typeof(Geolocation), "SetDefault", new FixedGeolocation(settings.Location));
			typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new object[] { (Func<bool>)(() => !loop.IsDispatchRequired), (Action<Action>)(a => loop.Dispatch(a)) });
		}

		static void Hook(Type type, string method, object implementation) =>
			type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { implementation });
	}

	/// <summary>SharedPreferences: a JSON file per phone.</summary>
	sealed class FilePreferences : IPreferences
	{
		readonly string _file;
		readonly object _gate = new object();
		Dictionary<string, Dictionary<string, JsonElement>> _stores;

		public FilePreferences(string file)
		{
			_file = file;
			_stores = File.Exists(file)
				? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(file))
				: new Dictionary<string, Dictionary<string, JsonElement>>();
		}

		Dictionary<string, JsonElement> Store(string sharedName)
		{
			var name = sharedName ?? "";
			if (!_stores.TryGetValue(name, out var store)) _stores[name] = store = new Dictionary<string, JsonElement>();
			return store;
		}

		void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_file));
			File.WriteAllText(_file, JsonSerializer.Serialize(_stores, new JsonSerializerOptions { WriteIndented = true }));
		}

		public bool ContainsKey(string key, string sharedName = null) { lock (_gate) return Store(sharedName).ContainsKey(key); }
		public void Remove(string key, string sharedName = null) { lock (_gate) { Store(sharedName).Remove(key); Save(); } }
		public void Clear(string sharedName = null) { lock (_gate) { Store(sharedName).Clear(); Save(); } }

		public void Set<T>(string key, T value, string sharedName = null)
		{
			lock (_gate)
			{
				if (value == null) Store(sharedName).Remove(key);
				else Store(sharedName)[key] = JsonSerializer.SerializeToElement(value);
				Save();
			}
		}

		public T Get<T>(string key, T defaultValue, string sharedName = null)
		{
			lock (_gate)
			{
				if (!Store(sharedName).TryGetValue(key, out var value)) return defaultValue;
				try { return value.Deserialize<T>(); }
				catch (JsonException) { return defaultValue; }
			}
		}
	}

	sealed class AndroidDeviceInfo : IDeviceInfo
	{
		/// <summary>
		/// Fixed values report the same Android 14 virtual phone on every run, unlike MAUI's
		/// DeviceInfo on a phone, which reads the real device.
		/// </summary>
		public string Model => "Device stand-in";
		public string Manufacturer => "CYBERIO";
		public string Name => "device";
		public string VersionString => "14";
		public Version Version => new Version(14, 0);
		public DevicePlatform Platform => DevicePlatform.Android;
		public DeviceIdiom Idiom => DeviceIdiom.Phone;
		public DeviceType DeviceType => DeviceType.Virtual;
	}

	sealed class PhoneDisplay : IDeviceDisplay
	{
		public bool KeepScreenOn { get; set; }
		public DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
		/// <summary>
		/// This event drops its handlers and never fires, unlike MAUI on a phone, where display
		/// changes raise it.
		/// </summary>
		public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
	}

	sealed class PrintingLauncher : ILauncher
	{
		readonly Action<string> _print;
		public PrintingLauncher(Action<string> print) { _print = print; }
		public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
		public Task<bool> OpenAsync(Uri uri) { _print("[launcher] " + uri); return Task.FromResult(true); }
		public Task<bool> OpenAsync(OpenFileRequest request) { _print("[launcher] " + request.File?.FullPath); return Task.FromResult(true); }
		public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
	}

	sealed class PrintingDialer : IPhoneDialer
	{
		readonly Action<string> _print;
		public PrintingDialer(Action<string> print) { _print = print; }
		public bool IsSupported => true;
		public void Open(string number) => _print("[dialer] " + number);
	}

	sealed class MemoryClipboard : IClipboard
	{
		string _text;
		public bool HasText => _text != null;
		public Task SetTextAsync(string text) { _text = text; ClipboardContentChanged?.Invoke(this, EventArgs.Empty); return Task.CompletedTask; }
		public Task<string> GetTextAsync() => Task.FromResult(_text);
		public event EventHandler<EventArgs> ClipboardContentChanged;
	}

	sealed class FixedConnectivity : IConnectivity
	{
		readonly bool _online;
		public FixedConnectivity(bool online) { _online = online; }
		/// <summary>
		/// Network state is fixed at construction and ConnectivityChanged never fires, whereas MAUI
		/// on a phone reports live changes.
		/// </summary>
		public IEnumerable<ConnectionProfile> ConnectionProfiles => _online ? new[] { ConnectionProfile.WiFi } : Array.Empty<ConnectionProfile>();
		public NetworkAccess NetworkAccess => _online ? NetworkAccess.Internet : NetworkAccess.None;
		public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
	}

	sealed class FixedGeolocation : IGeolocation
	{
		readonly Location _location;
		public FixedGeolocation(string location)
		{
			var parts = location.Split(',');
			_location = new Location(double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture),
				double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)) { Timestamp = DateTimeOffset.UtcNow };
		}
		public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(_location);
		/// <summary>
		/// The request and token are ignored and the fixed location is returned, where MAUI on a
		/// phone reads a real position.
		/// </summary>
		public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(_location);
		public bool IsListeningForeground => false;
		public bool IsEnabled => true;
		public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
		public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
		public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => Task.FromResult(true);
		public void StopListeningForeground() { }
	}
}
