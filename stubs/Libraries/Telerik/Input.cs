// Stand-in for Telerik UI for Xamarin (Telerik.XamarinForms.Input): RadAutoCompleteView filtering its ItemsSource, RadEntry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Telerik.XamarinForms.Input.AutoComplete;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
	public class RadAutoCompleteView : View
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadAutoCompleteView), null,
			propertyChanged: (b, o, n) => ((RadAutoCompleteView)b).OnItemsSourceChanged(o, n));

		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RadAutoCompleteView), null, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((RadAutoCompleteView)b).OnTextChanged((string)o, (string)n));

		public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		/// <summary>
		/// Plain properties here, so bindings and styles cannot set them, while in Telerik they are
		/// bindable; only TextSearchPath and CompletionMode affect anything, as the filter reads
		/// them, and the display settings change nothing drawn.
		/// </summary>
		public string TextSearchPath { get; set; }
		public string Watermark { get; set; }
		public CompletionMode CompletionMode { get; set; }
		public DisplayMode DisplayMode { get; set; }
		public double SuggestionViewHeight { get; set; }
		public Color SuggestionItemTextColor { get; set; }

		// The suggestions shown under the text: items whose TextSearchPath value starts with / contains the typed text.
		public List<object> FilteredItems { get; private set; } = new List<object>();

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<SuggestionItemSelectedEventArgs> SuggestionItemSelected;

		// The user taps a suggestion.
		public void SelectSuggestion(object item)
		{
			SuggestionItemSelected?.Invoke(this, new SuggestionItemSelectedEventArgs(item));
			Text = TextOf(item);
		}

		void OnTextChanged(string oldText, string newText)
		{
			Filter();
			TextChanged?.Invoke(this, new TextChangedEventArgs(oldText, newText));
		}

		void OnItemsSourceChanged(object oldItems, object newItems)
		{
			if (oldItems is INotifyCollectionChanged o) o.CollectionChanged -= OnItemsChanged;
			if (newItems is INotifyCollectionChanged n) n.CollectionChanged += OnItemsChanged;
			Filter();
		}

		void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Filter();

		void Filter()
		{
			var text = Text;
			FilteredItems = string.IsNullOrEmpty(text) || ItemsSource == null ? new List<object>() : ItemsSource.Cast<object>()
				.Where(i => CompletionMode == CompletionMode.Contains
					? TextOf(i).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
					: TextOf(i).StartsWith(text, StringComparison.OrdinalIgnoreCase)).ToList();
		}

		string TextOf(object item) =>
			(string.IsNullOrEmpty(TextSearchPath) ? item : item?.GetType().GetProperty(TextSearchPath)?.GetValue(item))?.ToString() ?? "";
	}

	// Only the target of App.xaml's RadEntryStyle.
	public class RadEntry : View
	{
		/// <summary>
		/// Only these three properties exist and nothing is drawn; the Telerik RadEntry also has
		/// Text, Watermark and other members, which here neither a style nor code can set.
		/// </summary>
		public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(RadEntry), Color.Default);
		public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(RadEntry), 14.0);
		public static readonly BindableProperty WatermarkTextColorProperty = BindableProperty.Create("WatermarkTextColor", typeof(Color), typeof(RadEntry), Color.Default);
	}
}

namespace Telerik.XamarinForms.Input.AutoComplete
{
	public enum CompletionMode { StartsWith, Contains }

	public enum DisplayMode { Plain, Tokens, Suggest }

	public class SuggestionItemSelectedEventArgs : EventArgs
	{
		public SuggestionItemSelectedEventArgs(object dataItem) { DataItem = dataItem; }
		public object DataItem { get; }
	}
}
