// Stand-in for the Android phone's touch screen, keyboard and camera: does to a control what its platform handler does.
using System.Collections;
using System.Reflection;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.Device
{
	public static class Touch
	{
		static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static void Tap(Element element)
		{
			// A finger on a view that a clear button laid later in the same grid cell covers touches that button.
			if (element is View { Parent: Grid grid } under && grid.Children.OfType<View>().SkipWhile(v => v != under).Skip(1)
				.LastOrDefault(v => v is Button { Text: null or "", ImageSource: null } && Grid.GetRow(v) == Grid.GetRow(under) && Grid.GetColumn(v) == Grid.GetColumn(under)) is View over)
				element = over;
			// A list's own taps are its rows' (item N I); a finger on its header or footer stops at the list.
			for (var target = element; target != null && target is not Page && target is not ListView; target = target.Parent)
			{
				switch (target)
				{
					case Button or ImageButton:
						var button = (IButton)target;
						button.Pressed();
						button.Released();
						button.Clicked();
						return;
					case Switch or CheckBox:
						Toggle(target);
						return;
					case InputView input:
						// A touch gives the entry the focus (what the app's Focused handlers wait for); with no platform
						// handler here the app's Unfocus() leaves it set, so it is dropped first.
						((IView)input).IsFocused = false;
						((IView)input).IsFocused = true;
						return;
					case Microsoft.Maui.Controls.MenuItem menuItem:
						((IMenuItemController)menuItem).Activate();
						return;
				}
				if (Screen.HasTap(target))
				{
					foreach (var gesture in ((View)target).GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
						typeof(TapGestureRecognizer).GetMethod("SendTapped", Any).Invoke(gesture, new object[] { target, null });
					return;
				}
				var type = target.GetType();
				if (type.GetMethod("FireClick") is MethodInfo fireClick && type.GetProperty("Command")?.GetValue(target) is ICommand command)
				{
					var parameter = type.GetProperty("CommandParameter")?.GetValue(target);
					if (command.CanExecute(parameter))
					{
						command.Execute(parameter);
						fireClick.Invoke(target, null);
					}
					return;
				}
				if (type.GetProperty("TapCommand")?.GetValue(target) is ICommand tapCommand)
				{
					tapCommand.Execute(null);
					return;
				}
				if (type.GetProperty("Checked")?.PropertyType == typeof(bool))
				{
					Toggle(target);
					return;
				}
			}
			throw new ArgumentException("nothing to tap there");
		}

		public static void Type(Element element, string text)
		{
			switch (element)
			{
				case InputView input: input.Text = text; break;
				default: throw new ArgumentException("not an entry");
			}
		}

		public static void Pick(Element element, string choice)
		{
			switch (element)
			{
				case Picker picker: picker.SelectedIndex = int.Parse(choice) - 1; break;
				case DatePicker date: date.Date = DateTime.Parse(choice, System.Globalization.CultureInfo.InvariantCulture); break;
				default: throw new ArgumentException("not a picker");
			}
		}

		public static void Toggle(Element element)
		{
			switch (element)
			{
				case Switch toggle: toggle.IsToggled = !toggle.IsToggled; break;
				case CheckBox check: check.IsChecked = !check.IsChecked; break;
				default:
					var property = element.GetType().GetProperty("Checked") ?? throw new ArgumentException("not a switch");
					property.SetValue(element, !(bool)property.GetValue(element));
					break;
			}
		}

		/// <summary>A finger on row I of a list: the list selects it and reports the tap, as the platform list does.</summary>
		public static void Row(ScreenItem list, int row)
		{
			var item = list.Rows[row];
			switch (list.Element)
			{
				case CarouselView carousel:
					carousel.Position = row;
					break;
				case ListView listView:
					if (listView.SelectionMode != ListViewSelectionMode.None) listView.SelectedItem = item;
					var tapped = typeof(ListView).GetField("ItemTapped", Any)?.GetValue(listView) as Delegate;
					tapped?.DynamicInvoke(listView, new ItemTappedEventArgs(null, item, row));
					break;
				case SelectableItemsView selectable when selectable.SelectionMode != SelectionMode.None:
					selectable.SelectedItem = item;
					break;
				default:
					var view = list.RowViews[row] ?? throw new ArgumentException("row has no view");
					var tap = Descendants(view).FirstOrDefault(Screen.HasTap) ?? throw new ArgumentException("row is not tappable");
					Tap(tap);
					break;
			}
		}

		/// <summary>The part-th thing to tap inside a row (a row's own links and buttons), in the row's order.</summary>
		public static void RowPart(ScreenItem list, int row, int part)
		{
			var view = list.RowViews?[row] ?? throw new ArgumentException("row has no view");
			var taps = Descendants(view).Where(e => Screen.HasTap(e) || e is Button or ImageButton).ToList();
			if (part < 0 || part >= taps.Count) throw new ArgumentException("the row has " + taps.Count + " things to tap");
			Tap(taps[part]);
		}

		static IEnumerable<Element> Descendants(Element element) =>
			new[] { element }.Concat(Screen.Children(element).SelectMany(Descendants));

		const string FrameMark = "[camera frame]\n";

		public static byte[] Frame(string[] texts) => System.Text.Encoding.UTF8.GetBytes(FrameMark + string.Join("\n", texts));

		/// <summary>The texts in a frame of this camera; null for any other picture.</summary>
		public static List<string> ReadFrame(byte[] image)
		{
			var text = image == null ? "" : System.Text.Encoding.UTF8.GetString(image);
			return text.StartsWith(FrameMark) ? text.Substring(FrameMark.Length).Split('\n').ToList() : null;
		}

		/// <summary>The camera reads the texts: the scanner view gets them as one scan result, as its renderer hands them on.</summary>
		public static void Scan(Element scanner, string[] texts)
		{
			var type = scanner.GetType();
			var raise = type.GetMethods().FirstOrDefault(m => m.Name == "RaiseScanResultArray" && m.GetParameters().Length == 1);
			var resultType = raise?.GetParameters()[0].ParameterType ?? typeof(QRScanData);
			var result = Activator.CreateInstance(resultType);
			var items = resultType.GetProperty("Items");
			items.SetValue(result, items.PropertyType.IsArray ? texts : texts.ToList());
			resultType.GetProperty("TaskCompletionSource")?.SetValue(result, new TaskCompletionSource<bool>());
			// The camera's frame (kept by the app as the invoice's picture and scanned again) holds the texts it read.
			foreach (var frame in new[] { "ImageData", "FastArray" }) resultType.GetProperty(frame)?.SetValue(result, Frame(texts));
			if (resultType.GetProperty("BarcodeFormat") is PropertyInfo format && format.PropertyType.IsEnum)
				format.SetValue(result, Enum.Parse(format.PropertyType, "QR_CODE"));
			if (raise != null) raise.Invoke(scanner, new[] { result });
			else (type.GetProperty("ScanResultArrayCommand").GetValue(scanner) as ICommand)?.Execute(result);
		}
	}
}
