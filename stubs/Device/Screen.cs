// Stand-in for the Android phone's screen: draws the current page as text and finds what a finger would touch.
using System.Collections;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.Device
{
	/// <summary>One numbered thing on the screen.</summary>
	public class ScreenItem
	{
		public int Number { get; set; }
		public Element Element { get; set; }
		public string Kind { get; set; }
		public string Text { get; set; }
		/// <summary>For lists: the rows' items and (for templates) their realized views.</summary>
		public IList Rows { get; set; }
		public List<View> RowViews { get; set; }
	}

	public class Screen
	{
		public List<ScreenItem> Items { get; } = new List<ScreenItem>();
		/// <summary>Tab names of the page's TabbedPage, in order.</summary>
		public TabbedPage Tabs { get; private set; }
		public Page Page { get; private set; }
		public FlyoutPage Flyout { get; private set; }
		public string Text { get; private set; }
		readonly StringBuilder _out = new StringBuilder();

		/// <summary>The page a user sees: modal stack first, flyout (when shown), the navigation stack's top, the tab.</summary>
		public static Page Visible(Page page, out FlyoutPage flyout, out TabbedPage tabs)
		{
			flyout = null;
			tabs = null;
			var modal = page?.Navigation?.ModalStack;
			if (modal != null && modal.Count > 0) page = modal[modal.Count - 1];
			while (true)
			{
				switch (page)
				{
					case FlyoutPage f:
						flyout = f;
						page = f.IsPresented ? f.Flyout : f.Detail;
						continue;
					case NavigationPage n when n.CurrentPage != null:
						page = n.CurrentPage;
						continue;
					case TabbedPage t when t.CurrentPage != null:
						tabs = t;
						page = t.CurrentPage;
						continue;
				}
				return page;
			}
		}

		public static Screen Draw(Page root, IReadOnlyList<Dialog> dialogs)
		{
			var screen = new Screen();
			screen.Page = Visible(root, out var flyout, out var tabs);
			screen.Flyout = flyout;
			screen.Tabs = tabs;
			var page = screen.Page;
			screen._out.AppendLine("==== " + (page == null ? "(no page)" : Title(page) + "  [" + page.GetType().Name + "]") + (flyout?.IsPresented == true ? "  (menu)" : ""));
			if (tabs != null)
				screen._out.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select((p, i) => (i + 1) + " " + p.Title + (p == tabs.CurrentPage ? "*" : ""))));
			if (page is ContentPage content && content.Content != null) screen.Walk(content.Content);
			else if (page != null) foreach (var child in ((IVisualTreeElement)page).GetVisualChildren().OfType<Element>()) screen.Walk(child);
			// The page's toolbar (its own items, else its tab host's).
			foreach (var tool in page?.ToolbarItems.Count > 0 ? page.ToolbarItems : tabs?.ToolbarItems ?? new List<ToolbarItem>()) screen.Add(tool, "toolbar", tool.Text, 0);
			foreach (var dialog in dialogs)
			{
				screen._out.AppendLine("---- dialog: " + dialog.Title);
				if (!string.IsNullOrEmpty(dialog.Message)) screen._out.AppendLine("  " + dialog.Message.Replace("\n", "\n  "));
				if (dialog.HasInput) screen._out.AppendLine("  [input] " + dialog.Input + "  (type 0 TEXT)");
				screen._out.AppendLine("  " + string.Join("  ", dialog.Buttons.Select((b, i) => "(" + (i + 1) + ") " + b)));
			}
			screen.Text = screen._out.ToString();
			return screen;
		}

		static string Title(Page page) => string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title;

		ScreenItem Add(Element element, string kind, string text, int depth)
		{
			var item = new ScreenItem { Number = Items.Count + 1, Element = element, Kind = kind, Text = text };
			Items.Add(item);
			_out.Append(new string(' ', Math.Min(depth, 6) * 2)).Append(item.Number).Append(". [").Append(kind).Append("] ").AppendLine(text);
			return item;
		}

		static object Property(object target, string name) => target.GetType().GetProperty(name)?.GetValue(target);

		public static bool HasTap(Element element) => element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

		/// <summary>Opens a picker the way its platform renderer's Click does (set by the device).</summary>
		public static Action<Picker> OpenPicker;

		void Walk(Element element, int depth = 0)
		{
			if (element is Picker opened && opened.GetType().GetField("Click") is FieldInfo click && click.GetValue(opened) == null)
				click.SetValue(opened, (Action)(() => OpenPicker?.Invoke(opened)));
			if (element is VisualElement visual && !visual.IsVisible) return;
			switch (element)
			{
				case Label label:
					var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
					if (!string.IsNullOrWhiteSpace(text) || HasTap(label)) Add(label, HasTap(label) ? "label tap" : "label", text?.Replace("\n", " "), depth);
					return;
				case Entry entry:
					Add(entry, entry.IsPassword ? "password" : "entry", entry.Text + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : ""), depth);
					return;
				case Editor editor:
					Add(editor, "editor", editor.Text + (string.IsNullOrEmpty(editor.Text) ? "(" + editor.Placeholder + ")" : ""), depth);
					return;
				case Button button:
					Add(button, "button", button.Text ?? (button.ImageSource as FileImageSource)?.File ?? SemanticProperties.GetDescription(button), depth);
					return;
				case ImageButton imageButton:
					Add(imageButton, "button", (imageButton.Source as FileImageSource)?.File, depth);
					return;
				case Switch toggle:
					Add(toggle, "switch", toggle.IsToggled ? "on" : "off", depth);
					return;
				case CheckBox check:
					Add(check, "check", check.IsChecked ? "x" : " ", depth);
					return;
				case Picker picker:
					var options = picker.ItemsSource != null ? picker.ItemsSource.Cast<object>().Select(o => picker.ItemDisplayBinding == null ? o?.ToString() : Display(picker, o)).ToList() : picker.Items.ToList();
					Add(picker, "picker", (picker.SelectedIndex >= 0 && picker.SelectedIndex < options.Count ? options[picker.SelectedIndex] : "(" + picker.Title + ")")
						+ "  {" + string.Join(" | ", options.Select((o, i) => (i + 1) + " " + o)) + "}", depth);
					return;
				case DatePicker date:
					Add(date, "date", date.Date?.ToString("yyyy-MM-dd"), depth);
					return;
				case WebView web:
					// The page is not loaded: a URL source shows as its URL, HTML as its text, and
					// any other source as "(html) " alone.
					Add(web, "web", (web.Source as UrlWebViewSource)?.Url ?? "(html) " + HtmlText((web.Source as HtmlWebViewSource)?.Html), depth);
					return;
				case CarouselView carousel:
					WalkCarousel(carousel, depth);
					return;
				case ItemsView items:
					WalkRows(items, items.ItemsSource, items.ItemTemplate, depth);
					return;
				case ListView list:
					WalkRows(list, list.ItemsSource, list.ItemTemplate, depth);
					return;
				case TableView table:
					foreach (var section in table.Root)
						foreach (var cell in section.OfType<ViewCell>()) Walk(cell.View, depth);
					return;
				case Image image when HasTap(image):
					Add(image, "image tap", (image.Source as FileImageSource)?.File, depth);
					return;
			}
			var type = element.GetType();
			if (type.GetProperty("ScanResultArrayCommand") != null)
			{
				Add(element, "scanner", "camera on (scan TEXT)", depth);
				return;
			}
			if (type.GetProperty("Format") != null && type.GetProperty("Value") is PropertyInfo value && element is View)
			{
				Add(element, "barcode", value.GetValue(element)?.ToString(), depth);
				return;
			}
			if (type.GetProperty("Checked")?.PropertyType == typeof(bool))
			{
				Add(element, "check", (bool)Property(element, "Checked") ? "x" : " ", depth);
				return;
			}
			var pressable = HasTap(element) || (type.GetMethod("FireClick") != null && Property(element, "Command") != null);
			if (pressable) Add(element, "tap", string.Join(" ", Texts(element)), depth);
			foreach (var child in Children(element)) Walk(child, pressable ? depth + 1 : depth);
		}

		/// <summary>An HTML page as a line of text: its head dropped, tags and runs of white space made one space.</summary>
		static string HtmlText(string html) => html == null ? "" :
			Regex.Replace(Regex.Replace(Regex.Replace(html, "<head.*?</head>", "", RegexOptions.Singleline), "<[^>]*>", " "), @"\s+", " ").Trim();

		static string Display(Picker picker, object item)
		{
			var probe = new Label { BindingContext = item };
			// A binding serves one target: each probe gets its own copy.
			probe.SetBinding(Label.TextProperty, picker.ItemDisplayBinding is Binding b ? new Binding(b.Path, b.Mode, b.Converter, b.ConverterParameter, b.StringFormat) : picker.ItemDisplayBinding);
			return probe.Text;
		}

		public static IEnumerable<Element> Children(Element element)
		{
			if (element is ContentView contentView && contentView.ControlTemplate == null) return contentView.Content == null ? Array.Empty<Element>() : new Element[] { contentView.Content };
			return ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>();
		}

		/// <summary>The labels' texts inside an element (for a row or a pressable layout).</summary>
		public static IEnumerable<string> Texts(Element element)
		{
			if (element is VisualElement visual && !visual.IsVisible) yield break;
			if (element is Label label && !string.IsNullOrWhiteSpace(label.Text)) yield return label.Text.Replace("\n", " ");
			if (element is Label formatted && formatted.FormattedText != null) yield return string.Concat(formatted.FormattedText.Spans.Select(s => s.Text));
			if (element is Button button && !string.IsNullOrWhiteSpace(button.Text)) yield return button.Text;
			if (element is Entry entry && !string.IsNullOrWhiteSpace(entry.Text)) yield return entry.Text;
			foreach (var child in Children(element))
				foreach (var text in Texts(child)) yield return text;
		}

		/// <summary>A row's view as the list would make it: the item's template, bound to the item, inside the list.</summary>
		public static View Realize(Element list, DataTemplate template, object item)
		{
			if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, list);
			if (template == null) return null;
			var content = template.CreateContent();
			var view = content is ViewCell cell ? cell.View : content as View;
			// A TextCell becomes one Label of its Text and Detail joined by a space, where MAUI
			// shows them as two lines of a native cell.
			if (content is TextCell textCell) view = new Label { Text = textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " " + textCell.Detail) };
			if (view == null) return null;
			if (content is Cell c) { c.BindingContext = item; c.Parent = list; }
			else { view.BindingContext = item; view.Parent = list; }
			return view;
		}

		void WalkRows(Element list, IEnumerable source, DataTemplate template, int depth)
		{
			// A grouped ListView is flattened into the groups' items, without the group headers
			// MAUI shows; a grouped CollectionView is not, so each of its groups is one row.
			var rows = source?.Cast<object>().SelectMany(r => list is ListView { IsGroupingEnabled: true } && r is IEnumerable g && r is not string ? g.Cast<object>() : new[] { r }).ToList() ?? new List<object>();
			var item = Add(list, "list", rows.Count + " rows (item " + (Items.Count + 1) + " I)", depth);
			item.Rows = rows;
			item.RowViews = new List<View>();
			// The list's header and footer (a view, or its template bound to Header/Footer), as MAUI makes them.
			if (list is ListView { HeaderElement: Element header }) Walk(header, depth + 1);
			for (var i = 0; i < rows.Count; i++)
			{
				// Every row is realized, however long the list, where MAUI's lists create views
				// only for the rows in view.
				var view = Realize(list, template, rows[i]);
				item.RowViews.Add(view);
				var text = view == null ? rows[i]?.ToString() : string.Join(" ", Texts(view)) + string.Concat(Switches(view).Select(t => t.IsToggled ? " [on]" : " [off]"));
				_out.Append(new string(' ', Math.Min(depth + 1, 7) * 2)).Append("row ").Append(i + 1).Append(": ").AppendLine(text);
				// A row's long-press menu (ViewCell.ContextActions), one numbered item an action.
				if (view?.Parent is Cell { ContextActions.Count: > 0 } cell)
					foreach (var action in cell.ContextActions) Add(action, "row " + (i + 1) + " menu", action.Text, depth + 2);
			}
			// Only a ListView's header and footer are drawn; a CollectionView's Header, Footer and
			// EmptyView, which MAUI shows, are left out.
			if (list is ListView { FooterElement: Element footer }) Walk(footer, depth + 1);
		}

		/// <summary>The switches inside a row (shown after its texts).</summary>
		static IEnumerable<Switch> Switches(Element element) =>
			(element is Switch toggle ? new[] { toggle } : Enumerable.Empty<Switch>()).Concat(Children(element).SelectMany(Switches));

		void WalkCarousel(CarouselView carousel, int depth)
		{
			var rows = carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
			var item = Add(carousel, "carousel", "page " + (carousel.Position + 1) + " of " + rows.Count + " (item " + (Items.Count + 1) + " I)", depth);
			item.Rows = rows;
			item.RowViews = new List<View>();
			if (carousel.Position < 0 || carousel.Position >= rows.Count) return;
			// Only the current item is drawn; MAUI's CarouselView also shows parts of its
			// neighbors when PeekAreaInsets is set.
			var view = Realize(carousel, carousel.ItemTemplate, rows[carousel.Position]);
			item.RowViews.Add(view);
			if (view != null) Walk(view, depth + 1);
		}
	}
}
