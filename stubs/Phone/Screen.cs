// Stand-in for the phone: what its screen shows of the app, as text, and the user's touches on it.
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.Bluetooth;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.StandIn;

namespace CRMApp.Phone
{
	public static class Screen
	{
		static readonly Dictionary<string, object> Ids = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public static Page CurrentPage
		{
			get
			{
				var main = Application.Current?.MainPage;
				if (main == null) return null;
				return Shown(main.Navigation.ModalStack.LastOrDefault() ?? main);
			}
		}

		static Page Shown(Page page)
		{
			switch (page)
			{
				case NavigationPage n: return n.CurrentPage == null ? n : Shown(n.CurrentPage);
				case MasterDetailPage m: return Shown(m.IsPresented || m.Detail == null ? m.Master : m.Detail);
				case TabbedPage t: return t.CurrentPage == null ? t : Shown(t.CurrentPage);
				default: return page;
			}
		}

		static IEnumerable<Page> Chain(Page page)
		{
			yield return page;
			var inner = page is NavigationPage n ? n.CurrentPage : page is MasterDetailPage m ? (m.IsPresented ? m.Master : m.Detail)
				: page is TabbedPage t ? t.CurrentPage : null;
			if (inner != null) foreach (var p in Chain(inner)) yield return p;
		}

		public static string Render()
		{
			Ids.Clear();
			var page = CurrentPage;
			var sb = new StringBuilder();
			if (page == null) return "(no page)\n";
			var main = Application.Current.MainPage;
			var stack = main.Navigation.NavigationStack.Concat(main.Navigation.ModalStack).Select(p => p.GetType().Name);
			sb.AppendLine($"== {page.GetType().Name} \"{page.Title}\"   stack: {string.Join(" > ", stack)}");
			foreach (var tabs in Chain(main).OfType<TabbedPage>())
				for (int i = 0; i < tabs.Children.Count; i++)
					sb.AppendLine($"  {Id(null, tabs.Children[i])}  Tab \"{tabs.Children[i].Title}\"{(tabs.Children[i] == tabs.CurrentPage ? " (current)" : "")}");
			foreach (var item in Chain(main).SelectMany(p => p.ToolbarItems).Distinct())
				sb.AppendLine($"  {Id(item.StyleId, item)}  ToolbarItem \"{(string.IsNullOrEmpty(item.Text) ? item.IconImageSource?.ToString() : item.Text)}\"");
			Walk(page, sb, "  ");
			foreach (var md in Chain(main).OfType<MasterDetailPage>().Where(m => !m.IsPresented && m.Master != null))
				sb.AppendLine($"  {Id("menu", md)}  Menu \"{md.Master.Title}\" (side menu)");
			var alert = Host.CurrentAlert;
			if (alert != null)
				sb.AppendLine($"  ALERT \"{alert.Title}\" {alert.Message}  [{string.Join("] [", alert.Buttons)}]");
			return sb.ToString();
		}

		static string Id(string name, object element)
		{
			var id = string.IsNullOrEmpty(name) || Ids.ContainsKey(name) ? (Ids.Count + 1).ToString() : name;
			Ids[id] = element;
			return id;
		}

		static void Walk(Element element, StringBuilder sb, string indent)
		{
			if (element is VisualElement ve && !ve.IsVisible) return;
			if (element is ListView list)
			{
				var id = Id(list.StyleId, list);
				var rows = list.LogicalChildren.OfType<Cell>().ToList();
				sb.AppendLine($"{indent}{id}  List ({rows.Count} rows)");
				for (int i = 0; i < rows.Count; i++)
				{
					sb.AppendLine($"{indent}  {id}#{i}  {Texts(rows[i])}");
					foreach (var child in rows[i].LogicalChildren) WalkInner(child, sb, indent + "      ");
				}
				return;
			}
			var line = Describe(element);
			if (line != null) sb.AppendLine($"{indent}{Id(element.StyleId, element)}  {line}");
			if (element is RadAutoCompleteView || element is Picker) return;
			if (element is View tappable && tappable.GestureRecognizers.Count > 0)
				foreach (var child in element.LogicalChildren) WalkInner(child, sb, indent + "  ");
			else
				foreach (var child in Uncovered(element)) Walk(child, sb, indent);
		}

		// A visible child of an AbsoluteLayout laid over the whole layout and filling it (an overlay: loading, expiry banner, profile card)
		// hides and blocks the children before it, as on the device.
		static IEnumerable<Element> Uncovered(Element element)
		{
			var children = element.LogicalChildren.ToList();
			if (element is AbsoluteLayout)
			{
				int top = children.FindLastIndex(c => c is VisualElement v && v.IsVisible
					&& AbsoluteLayout.GetLayoutFlags(v) == AbsoluteLayoutFlags.All && AbsoluteLayout.GetLayoutBounds(v).Equals(new Rectangle(0, 0, 1, 1))
					&& v is View o && o.VerticalOptions.Alignment == LayoutAlignment.Fill && o.HorizontalOptions.Alignment == LayoutAlignment.Fill);
				if (top > 0) return children.Skip(top);
			}
			return children;
		}

		// Inside a row only what can be touched gets its own line.
		static void WalkInner(Element element, StringBuilder sb, string indent)
		{
			if (element is VisualElement ve && !ve.IsVisible) return;
			if (element is Button || element is ImageButton || element is Entry || element is CheckBox || element is Switch
				|| element is View v && v.GestureRecognizers.Count > 0)
				sb.AppendLine($"{indent}{Id(element.StyleId, element)}  {Describe(element) ?? element.GetType().Name}");
			foreach (var child in element.LogicalChildren) WalkInner(child, sb, indent);
		}

		static string Describe(Element e)
		{
			string Off(VisualElement v) => v.IsEnabled ? "" : " (disabled)";
			switch (e)
			{
				case Label l: return $"Label \"{l.Text ?? l.FormattedText?.ToString()}\"" + Tap(l);
				case Entry en: return $"Entry [{en.Text}] ({en.Placeholder}){Off(en)}";
				case Editor ed: return $"Editor [{ed.Text}] ({ed.Placeholder}){Off(ed)}";
				case SearchBar s: return $"SearchBar [{s.Text}] ({s.Placeholder})";
				case Button b: return $"Button \"{b.Text}\"{Off(b)}";
				case ImageButton ib: return $"ImageButton {ib.Source}{Off(ib)}";
				case Picker p:
					var items = Items(p);
					return $"Picker \"{p.Title}\" = {(p.SelectedIndex >= 0 && p.SelectedIndex < items.Count ? items[p.SelectedIndex] : "-")}  [{string.Join(" | ", items.Take(12))}{(items.Count > 12 ? " | ..." : "")}]{Off(p)}";
				case DatePicker d: return $"Date {d.Date:yyyy-MM-dd}{Off(d)}";
				case TimePicker t: return $"Time {t.Time}";
				case Switch sw: return $"Switch {(sw.IsToggled ? "on" : "off")}";
				case CheckBox c: return $"CheckBox {(c.IsChecked ? "[x]" : "[ ]")}";
				case RadAutoCompleteView a:
					return $"AutoComplete [{a.Text}] ({a.Watermark})  suggestions: {string.Join(" | ", a.FilteredItems.Cast<object>().Take(8).Select(o => Display(o, a.TextSearchPath)))}";
				case Image ti when ti.GestureRecognizers.Count > 0: return $"Tap Image {ti.Source}";
				case View v when v.GestureRecognizers.Count > 0: return $"Tap \"{Texts(v)}\"";
				case Image i: return $"Image {i.Source}";
				case Microcharts.Forms.ChartView cv: return $"Chart {string.Join(" | ", (cv.Chart?.Entries ?? Enumerable.Empty<Microcharts.Entry>()).Select(x => $"{x.Label} {x.ValueLabel}"))}";
				default: return null;
			}
		}

		static string Tap(View v) => v.GestureRecognizers.Count > 0 ? " (tap)" : "";

		static string Texts(Element e)
		{
			var parts = new List<string>();
			void Collect(Element x)
			{
				if (x is VisualElement ve && !ve.IsVisible) return;
				var t = x is Label l ? l.Text : x is Button b ? b.Text : x is Entry en ? en.Text : x is TextCell tc ? tc.Text + " " + tc.Detail : null;
				if (!string.IsNullOrWhiteSpace(t)) parts.Add(t.Trim());
				foreach (var c in x.LogicalChildren) Collect(c);
			}
			Collect(e);
			return string.Join(" | ", parts);
		}

		public static List<string> Items(Picker p)
		{
			if (p.ItemsSource == null) return p.Items.ToList();
			var list = new List<string>();
			foreach (var o in p.ItemsSource) list.Add(p.ItemDisplayBinding is Binding b ? Display(o, b.Path) : o?.ToString());
			return list;
		}

		static string Display(object o, string path)
		{
			if (o == null || string.IsNullOrEmpty(path)) return o?.ToString();
			return o.GetType().GetProperty(path)?.GetValue(o)?.ToString();
		}

		public static object Find(string id)
		{
			Render();
			if (Ids.TryGetValue(id, out var e)) return e;
			throw new ArgumentException($"nothing with id {id} on the screen");
		}

		// A command is input on the main thread: what its handlers await comes back to the main loop, as on the device.
		public static void Do(string line)
		{
			var previous = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(Host.Loop);
			try { Run(line); }
			finally { SynchronizationContext.SetSynchronizationContext(previous); }
		}

		static void Run(string line)
		{
			var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			string Arg(int i) => words.Length > i ? words[i] : throw new ArgumentException($"{words[0]}: missing argument");
			// an open alert is modal: the screen behind it takes no input until it is answered
			if (Host.CurrentAlert != null && words[0].ToLowerInvariant() is not ("alert" or "show"))
				throw new InvalidOperationException($"{words[0]}: an alert is open, answer it first");
			switch (words[0].ToLowerInvariant())
			{
				case "tap": Tap(Arg(1)); break;
				case "type":
					var target = Find(Arg(1));
					var text = words.Length > 2 ? words[2] : "";
					if (target is RadAutoCompleteView ac) { ac.Text = text; break; }
					var input = (InputView)target;
					// Typing on a device changes the text key by key; here the whole text is set
					// at once between Focus and Unfocus, so TextChanged fires once with the full
					// text.
					input.Focus();
					input.Text = text;
					input.Unfocus();
					break;
				case "pick": Pick(Find(Arg(1)), words.Length > 2 ? words[2] : ""); break;
				// The date is set directly rather than through the device's date dialog.
				case "date": ((DatePicker)Find(Arg(1))).Date = DateTime.ParseExact(Arg(2), "yyyy-MM-dd", CultureInfo.InvariantCulture); break;
				case "toggle":
					var t = Find(Arg(1));
					if (t is Switch s) s.IsToggled = !s.IsToggled; else ((CheckBox)t).IsChecked = !((CheckBox)t).IsChecked;
					break;
				case "back": Back(); break;
				case "alert":
					var alert = Host.CurrentAlert ?? throw new ArgumentException("no alert is open");
					var answer = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : null;
					alert.Answer(alert.Buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase)) ?? answer);
					break;
				case "photo": lock (Host.Photos) Host.Photos.Enqueue(line.Trim().Substring(6).Trim()); break;
				case "gps":
					Host.Latitude = double.Parse(Arg(1), CultureInfo.InvariantCulture);
					Host.Longitude = double.Parse(Arg(2), CultureInfo.InvariantCulture);
					break;
				case "finger": lock (Host.Fingerprints) Host.Fingerprints.Enqueue(Arg(1) == "ok"); break;
				case "pair":
					var address = Arg(2).Split(' ').Last();
					// Pairing here only adds the device to the bonded list, without the pairing
					// request and confirmation Android shows.
					BluetoothAdapter.DefaultAdapter.BondedDevices.Add(new BluetoothDevice((words[1] + " " + words[2])[..^address.Length].Trim(), address));
					break;
				case "show": break;
				default: throw new ArgumentException($"unknown command {words[0]}");
			}
		}

		static void Tap(string id)
		{
			var hash = id.LastIndexOf('#');
			if (hash > 0)
			{
				((ListView)Find(id.Substring(0, hash))).NotifyRowTapped(int.Parse(id.Substring(hash + 1)));
				return;
			}
			var target = Find(id);
			switch (target)
			{
				case Button b: b.SendClicked(); return;
				case ImageButton ib: ib.SendClicked(); return;
				case MenuItem m: m.Activate(); return;
				case CheckBox c: c.IsChecked = !c.IsChecked; return;
				case Page tab when tab.Parent is TabbedPage tabs: tabs.CurrentPage = tab; return;
				// Tapping the side-menu line opens the master page directly, where a device user
				// would swipe or press the menu button.
				case MasterDetailPage md: md.IsPresented = true; return;
			}
			for (var e = target as Element; e != null; e = e.Parent)
				if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
				{
					// Every TapGestureRecognizer of the nearest tappable ancestor fires on this
					// one tap, including one that on a device would wait for its
					// NumberOfTapsRequired taps.
					foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(v);
					return;
				}
			throw new ArgumentException($"{id} can't be tapped");
		}

		static void Pick(object target, string choice)
		{
			if (target is RadAutoCompleteView ac)
			{
				ac.Text = choice;
				var item = ac.FilteredItems.Cast<object>().FirstOrDefault() ?? throw new ArgumentException($"no suggestion for {choice}");
				ac.SelectSuggestion(item);
				return;
			}
			var picker = (Picker)target;
			var items = Items(picker);
			// Where a device user taps an entry, the choice here is a row index unless that text
			// is itself an item: with items A and B, "1" picks B; with items "1" and "2", "1"
			// picks the first.
			int index = int.TryParse(choice, out var n) && n >= 0 && n < items.Count && !items.Contains(choice) ? n
				: items.FindIndex(i => string.Equals(i?.Trim(), choice.Trim(), StringComparison.OrdinalIgnoreCase));
			if (index < 0) throw new ArgumentException($"{choice} is not in the list");
			picker.SelectedIndex = index;
		}

		static async void Back()
		{
			var main = Application.Current.MainPage;
			var modal = main.Navigation.ModalStack.LastOrDefault();
			if (modal == null) main.SendBackButtonPressed();
			else if (!modal.SendBackButtonPressed()) await main.Navigation.PopModalAsync();
		}
	}
}
