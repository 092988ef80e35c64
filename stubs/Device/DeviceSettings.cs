// Settings of the stand-in phone (what a real phone has of its own: storage, version, camera roll, GPS, network).
namespace CYBERIO.Invoice.Device
{
	public class DeviceSettings
	{
		/// <summary>Folder of the phone's storage (Preferences file). CYBERIO_DEVICE_DIR.</summary>
		public string DataFolder { get; set; } = Env("CYBERIO_DEVICE_DIR", Path.Combine(Environment.CurrentDirectory, ".device"));
		/// <summary>The installed app's version (the newest that the server stand-in's data.json names, as a fresh install has). CYBERIO_DEVICE_APP_VERSION.</summary>
		public string AppVersion { get; set; } = Env("CYBERIO_DEVICE_APP_VERSION", "1.0.1");
		/// <summary>A picture file the picker hands over (else a small generated PNG). CYBERIO_DEVICE_PICTURE.</summary>
		public string PictureFile { get; set; } = Env("CYBERIO_DEVICE_PICTURE", null);
		/// <summary>"latitude,longitude" the GPS reports. CYBERIO_DEVICE_LOCATION.</summary>
		public string Location { get; set; } = Env("CYBERIO_DEVICE_LOCATION", "25.0478,121.5170");
		/// <summary>Whether the phone has internet access. CYBERIO_DEVICE_ONLINE (true/false).</summary>
		public bool Online { get; set; } = Env("CYBERIO_DEVICE_ONLINE", "true") != "false";
		/// <summary>Longest wait for the app to become idle after a line, ms. CYBERIO_DEVICE_TIMEOUT_MS.</summary>
		public int IdleTimeoutMs { get; set; } = int.Parse(Env("CYBERIO_DEVICE_TIMEOUT_MS", "20000"));

		static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) is { Length: > 0 } v ? v : fallback;
	}
}
