// Stand-in for the Android phone running the app: it does the host's part (main thread, platform services, the window,
// touches, the back key) and shows the screen as text. Tests drive it through Start, Send and Screen.
using System.Reflection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using CYBERIO.Invoice.Interface;
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.Device
{
	public class DeviceHost
	{
		/// <summary>One main thread for the process (MAUI's dispatcher hook is process-wide).</summary>
		public static LoopDispatcher Loop { get; } = new LoopDispatcher();
		public DeviceSettings Settings { get; }
		public List<Dialog> Dialogs { get; } = new List<Dialog>();
		/// <summary>What the phone printed besides the screen (launcher, toasts, errors).</summary>
		public List<string> Log { get; } = new List<string>();
		public Action<string> Output { get; set; }
		public MauiApp MauiApp { get; private set; }
		public Window Window { get; private set; }
		public Screen Current { get; private set; }
		/// <summary>The screen as text after the last line.</summary>
		public string Screen => Current?.Text;
		public bool Quit { get; private set; }
		/// <summary>The app's callback while its NFC reader is on (IDeviceService.StartNFCReader until StopNFCReader).</summary>
		public Action<bool, string> CardReader { get; set; }

		public DeviceHost(DeviceSettings settings = null, Action<string> output = null)
		{
			Settings = settings ?? new DeviceSettings();
			Output = output;
		}

		public void Print(string line)
		{
			lock (Log) Log.Add(line);
			Output?.Invoke(line);
		}

		/// <summary>Starts the app (002's MauiProgram) as the phone does.</summary>
		public string Start() => Start(CYBERIO.Invoice.App.MauiProgram.CreateMauiApp);

		/// <summary>What Droid/ registers on a phone before the app is made.</summary>
		void RegisterServices()
		{
			var appVersion = new DeviceAppVersion(Settings);
			DependencyService.RegisterSingleton<IAlertService>(new DeviceAlertService(this));
			DependencyService.RegisterSingleton<IAppVersion>(appVersion);
			DependencyService.RegisterSingleton<IAppService>(appVersion);
			DependencyService.RegisterSingleton<IDeviceService>(new DeviceService(this));
			DependencyService.RegisterSingleton<IPicturePicker>(new DevicePicturePicker(Settings));
			DependencyService.RegisterSingleton<IPostNotificationPermissionService>(new DeviceNotificationPermission());
			DependencyService.RegisterSingleton<IBackupService>(new BackupService());
			// A hidden picker that the app opens itself (its renderer's Click): its choices as a dialog.
			Device.Screen.OpenPicker = async picker =>
			{
				var dialog = new Dialog { Title = picker.Title, Buttons = picker.Items.ToArray() };
				Dialogs.Add(dialog);
				var answer = await dialog.Answer.Task;
				Dialogs.Remove(dialog);
				if (answer > 0) picker.SelectedIndex = answer - 1;
			};
		}

		/// <summary>The number of the first item on the screen whose text holds text (for scripts and tests).</summary>
		public int Find(string text) =>
			Current?.Items.FirstOrDefault(i => i.Text?.Contains(text) == true)?.Number ?? throw new ArgumentException("not on the screen: " + text);

		/// <summary>Starts the app as the phone does: main thread, platform services, the app, its window; then waits for idle.</summary>
		public string Start(Func<MauiApp> createMauiApp)
		{
			Loop.Error = e => Print("[device] " + e);
			DispatcherProvider.SetCurrent(Loop);
			Loop.Invoke(() =>
			{
				DeviceEssentials.Install(Settings, Loop, Print);
				// The Compatibility layouts (RelativeLayout in GuidePageContentView) ask for UseMauiCompatibility(), which the
				// phone build gets from Microsoft.Maui.Controls.Compatibility (not served here); its internal switch is set instead.
				typeof(Page).Assembly.GetType("Microsoft.Maui.Controls.Hosting.CompatibilityCheck")
					.GetMethod("UseCompatibility", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
				RegisterServices();
				MauiApp = createMauiApp();
				var application = MauiApp.Services.GetRequiredService<IApplication>();
				var context = new MauiContext(MauiApp.Services);
				Window = (Window)application.CreateWindow(new ActivationState(context));
				((IWindow)Window).Created();
				((IWindow)Window).Activated();
				((IWindow)Window).Resumed();
			});
			return Refresh();
		}

		/// <summary>Runs one line of the device's language, waits for the app to be idle, returns the screen.</summary>
		public string Send(string line)
		{
			Print("> " + line);
			try { Loop.Invoke(() => Execute(line.Trim())); }
			catch (Exception e) { Print("[device] " + (e is TargetInvocationException { InnerException: not null } t ? t.InnerException : e).Message); }
			return Refresh();
		}

		public string Refresh()
		{
			WaitIdle();
			try { Current = Loop.Invoke(() => Device.Screen.Draw(Window?.Page, Dialogs)); }
			catch (Exception e) { Print("[device] the screen failed: " + e); }
			return Screen;
		}

		/// <summary>Idle: nothing queued or due on the main thread, a short quiet time, and no async work of the app left open
		/// (unless a dialog waits for the user or nothing has happened for a while).</summary>
		public void WaitIdle()
		{
			var start = DateTime.UtcNow;
			while ((DateTime.UtcNow - start).TotalMilliseconds < Settings.IdleTimeoutMs)
			{
				Thread.Sleep(20);
				if (!Loop.IsEmpty) continue;
				var quiet = (DateTime.UtcNow - Loop.LastWork).TotalMilliseconds;
				if (quiet < 150) continue;
				if (Loop.Operations <= 0 || Dialogs.Count > 0 || quiet > 3000) return;
			}
		}

		ScreenItem Item(string number)
		{
			var n = int.Parse(number);
			if (Current == null || n < 1 || n > Current.Items.Count) throw new ArgumentException("no item " + number + " on the screen");
			return Current.Items[n - 1];
		}

		void Execute(string line)
		{
			var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return;
			switch (parts[0])
			{
				case "tap": Touch.Tap(Item(parts[1]).Element); break;
				case "type":
					if (parts[1] == "0") Dialogs.Last().Input = parts.Length > 2 ? parts[2] : "";
					else Touch.Type(Item(parts[1]).Element, parts.Length > 2 ? parts[2] : "");
					break;
				case "pick": Touch.Pick(Item(parts[1]).Element, parts[2]); break;
				case "toggle": Touch.Toggle(Item(parts[1]).Element); break;
				case "item":
					var list = Item(parts[1]);
					var rowPart = parts[2].Split(' ');
					var row = int.Parse(rowPart[0]) - 1;
					if (list.Rows == null || row < 0 || row >= list.Rows.Count) throw new ArgumentException("no row " + parts[2]);
					if (rowPart.Length > 1) Touch.RowPart(list, row, int.Parse(rowPart[1]) - 1);
					else Touch.Row(list, row);
					break;
				case "move":
					// The drag that reorders a list on the phone (ListViewSortableEffect, Android): row FROM dropped at TO.
					var fromTo = parts[2].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
					var sorted = Item(parts[1]).Element switch { ItemsView v => v.ItemsSource, ListView l => l.ItemsSource, _ => null } as IOrderable ?? throw new ArgumentException("the list can't be reordered");
					sorted.ChangeOrdinal(fromTo[0] - 1, fromTo[1] - 1);
					break;
				case "tab":
					var tabs = Current.Tabs ?? throw new ArgumentException("no tabs");
					tabs.CurrentPage = tabs.Children[int.Parse(parts[1]) - 1];
					break;
				case "scan":
					var scanner = Current.Items.FirstOrDefault(i => i.Kind == "scanner") ?? throw new ArgumentException("no scanner on the screen");
					Touch.Scan(scanner.Element, line.Substring(5).Split(" || "));
					break;
				case "nfc":
					// A card held to the phone: the reader hands its number to the app, as the phone's NFC reader does.
					(CardReader ?? throw new ArgumentException("the NFC reader is off")).Invoke(true, line.Substring(4));
					break;
				case "back":
					if (Current.Flyout is { IsPresented: true } shown) shown.IsPresented = false;
					else if (!((IWindow)Window).BackButtonClicked()) Print("[device] back leaves the app");
					break;
				case "menu":
					(Current.Flyout ?? throw new ArgumentException("no menu")).IsPresented = true;
					break;
				case "answer":
					var dialog = Dialogs.LastOrDefault() ?? throw new ArgumentException("no dialog");
					dialog.Answer.TrySetResult(int.Parse(parts[1]));
					break;
				case "quit": Quit = true; break;
				default: throw new ArgumentException("unknown: " + parts[0] + " (tap N, type N TEXT, pick N I, toggle N, item N I [K], move N FROM TO, tab I, scan TEXT, nfc TEXT, back, menu, answer I, quit)");
			}
		}
	}
}
