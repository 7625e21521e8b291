// Stand-in for Xamarin.Forms: controls (Label, Entry, Editor, SearchBar, Button, ImageButton, Image, Picker, DatePicker, TimePicker, Switch, CheckBox, BoxView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
	static class FontProps
	{
		public static BindableProperty Size<T>() => BindableProperty.Create("FontSize", typeof(double), typeof(T), -1d,
			defaultValueCreator: b => Device.GetNamedSize(NamedSize.Default, b.GetType()));
		public static BindableProperty Attributes<T>() => BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(T), FontAttributes.None);
		public static BindableProperty Family<T>() => BindableProperty.Create("FontFamily", typeof(string), typeof(T), null);
		public static BindableProperty TextColor<T>() => BindableProperty.Create("TextColor", typeof(Color), typeof(T), Color.Default);
	}

	[ContentProperty("Text")]
	public class Label : View
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label), null);
		public static readonly BindableProperty FormattedTextProperty = BindableProperty.Create(nameof(FormattedText), typeof(FormattedString), typeof(Label), null,
			propertyChanged: (b, o, n) => { if (o is FormattedString fo) fo.Parent = null; if (n is FormattedString fn) fn.Parent = (Label)b; });
		public static readonly BindableProperty TextColorProperty = FontProps.TextColor<Label>();
		public static readonly BindableProperty FontSizeProperty = FontProps.Size<Label>();
		public static readonly BindableProperty FontAttributesProperty = FontProps.Attributes<Label>();
		public static readonly BindableProperty FontFamilyProperty = FontProps.Family<Label>();
		public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
		public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
		public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(Label), -1);
		public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(Label), TextDecorations.None);
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Label), default(Thickness));

		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
		public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
		public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
		public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
		public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
		public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
		public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }

		internal override IEnumerable<Element> ContextChildren => FormattedText == null ? base.ContextChildren : base.ContextChildren.Append(FormattedText);
	}

	[ContentProperty("Spans")]
	public class FormattedString : Element
	{
		readonly ElementList<Span> _spans;
		public FormattedString() { _spans = new ElementList<Span>(this); }
		public IList<Span> Spans => _spans;
		public static implicit operator FormattedString(string text) => new FormattedString { Spans = { new Span { Text = text } } };
		public static explicit operator string(FormattedString formatted) => formatted.ToString();
		public override string ToString() => string.Concat(Spans.Select(s => s.Text));
	}

	[ContentProperty("Text")]
	public class Span : Element
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Span), "");
		public static readonly BindableProperty TextColorProperty = FontProps.TextColor<Span>();
		public static readonly BindableProperty ForegroundColorProperty = TextColorProperty;
		public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(Span), Color.Default);
		public static readonly BindableProperty FontSizeProperty = FontProps.Size<Span>();
		public static readonly BindableProperty FontAttributesProperty = FontProps.Attributes<Span>();
		public static readonly BindableProperty FontFamilyProperty = FontProps.Family<Span>();
		public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(Span), TextDecorations.None);

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
		public Color ForegroundColor { get => TextColor; set => TextColor = value; }
		public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
		public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
		public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
		public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
		public string NewTextValue { get; }
		public string OldTextValue { get; }
	}

	public sealed class Keyboard
	{
		readonly string _name;
		Keyboard(string name) { _name = name; }
		public static Keyboard Default { get; } = new Keyboard("Default");
		public static Keyboard Email { get; } = new Keyboard("Email");
		public static Keyboard Numeric { get; } = new Keyboard("Numeric");
		public static Keyboard Telephone { get; } = new Keyboard("Telephone");
		public static Keyboard Text { get; } = new Keyboard("Text");
		public override string ToString() => _name;
	}

	public class InputView : View
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((InputView)b).TextChanged?.Invoke(b, new TextChangedEventArgs((string)o, (string)n)));
		public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(InputView), Keyboard.Default);
		public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(InputView), int.MaxValue);
		public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InputView), null);
		public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(InputView), Color.Default);
		public static readonly BindableProperty TextColorProperty = FontProps.TextColor<InputView>();

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
		public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
		public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
		public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

		public event EventHandler<TextChangedEventArgs> TextChanged;
	}

	public class Entry : InputView
	{
		public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(Entry), false);
		public static readonly BindableProperty FontSizeProperty = FontProps.Size<Entry>();
		public static readonly BindableProperty FontAttributesProperty = FontProps.Attributes<Entry>();
		public static readonly BindableProperty FontFamilyProperty = FontProps.Family<Entry>();
		public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Entry), TextAlignment.Start);
		public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Entry), TextAlignment.Center);

		public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
		public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
		public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
		public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
		public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }

		public event EventHandler Completed;

		public void SendCompleted()
		{
			if (IsEnabled) Completed?.Invoke(this, EventArgs.Empty);
		}
	}


	public class Editor : InputView
	{
		public static readonly BindableProperty FontSizeProperty = FontProps.Size<Editor>();
		public static readonly BindableProperty FontAttributesProperty = FontProps.Attributes<Editor>();
		public static readonly BindableProperty FontFamilyProperty = FontProps.Family<Editor>();

		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
		public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
		public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }

		public event EventHandler Completed;
		public void SendCompleted() { if (IsEnabled) Completed?.Invoke(this, EventArgs.Empty); }
	}

	public class SearchBar : InputView
	{
		public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchBar), null);
		public static readonly BindableProperty SearchCommandParameterProperty = BindableProperty.Create(nameof(SearchCommandParameter), typeof(object), typeof(SearchBar), null);

		public ICommand SearchCommand { get => (ICommand)GetValue(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }
		public object SearchCommandParameter { get => GetValue(SearchCommandParameterProperty); set => SetValue(SearchCommandParameterProperty, value); }

		public event EventHandler SearchButtonPressed;

		public void OnSearchButtonPressed()
		{
			var cmd = SearchCommand;
			if (!IsEnabled || (cmd != null && !cmd.CanExecute(SearchCommandParameter))) return;
			cmd?.Execute(SearchCommandParameter);
			SearchButtonPressed?.Invoke(this, EventArgs.Empty);
		}
	}

	sealed class CommandWatcher
	{
		readonly VisualElement _owner;
		ICommand _command;
		public CommandWatcher(VisualElement owner) { _owner = owner; }
		public bool CanExecute(object parameter) => _command == null || _command.CanExecute(parameter);

		public void Set(ICommand command)
		{
			if (_command != null) _command.CanExecuteChanged -= Changed;
			_command = command;
			if (_command != null) _command.CanExecuteChanged += Changed;
			_owner.RefreshIsEnabled();
		}

		void Changed(object sender, EventArgs e) => StandIn.MainLoop.OnMainThread(_owner.RefreshIsEnabled);
	}

	public class Button : View
	{
		readonly CommandWatcher _watcher;
		public Button() { _watcher = new CommandWatcher(this); }

		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button), null);
		public static readonly BindableProperty TextColorProperty = FontProps.TextColor<Button>();
		public static readonly BindableProperty FontSizeProperty = FontProps.Size<Button>();
		public static readonly BindableProperty FontAttributesProperty = FontProps.Attributes<Button>();
		public static readonly BindableProperty FontFamilyProperty = FontProps.Family<Button>();
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button), null,
			propertyChanged: (b, o, n) => ((Button)b)._watcher.Set((ICommand)n));
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button), null,
			propertyChanged: (b, o, n) => ((Button)b).RefreshIsEnabled());
		public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Button), Color.Default);
		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Button), -1);
		public static readonly BindableProperty BorderRadiusProperty = CornerRadiusProperty;
		public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(Button), null);
		public static readonly BindableProperty ImageProperty = ImageSourceProperty;
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Button), default(Thickness));

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
		public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
		public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
		public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
		public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
		public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
		public int BorderRadius { get => CornerRadius; set => CornerRadius = value; }
		public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
		public FileImageSource Image { get => ImageSource as FileImageSource; set => ImageSource = value; }
		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

		protected override bool IsEnabledCore => _watcher == null || _watcher.CanExecute(CommandParameter);

		public event EventHandler Clicked;

		public void SendClicked()
		{
			if (!IsEnabled) return;
			Command?.Execute(CommandParameter);
			Clicked?.Invoke(this, EventArgs.Empty);
		}

	}

	public class ImageButton : View
	{
		readonly CommandWatcher _watcher;
		public ImageButton() { _watcher = new CommandWatcher(this); }

		public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageButton), null);
		public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(ImageButton), Aspect.AspectFit);
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton), null,
			propertyChanged: (b, o, n) => ((ImageButton)b)._watcher.Set((ICommand)n));
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImageButton), null,
			propertyChanged: (b, o, n) => ((ImageButton)b).RefreshIsEnabled());

		public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
		public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
		public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

		protected override bool IsEnabledCore => _watcher == null || _watcher.CanExecute(CommandParameter);

		public event EventHandler Clicked;

		public void SendClicked()
		{
			if (!IsEnabled) return;
			Command?.Execute(CommandParameter);
			Clicked?.Invoke(this, EventArgs.Empty);
		}
	}

	public class Image : View
	{
		public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image), null,
			propertyChanged: (b, o, n) => { if (o is Element eo) eo.Parent = null; if (n is Element en) en.Parent = (Image)b; if (n is StreamImageSource s) Load(s); });
		public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(Image), Aspect.AspectFit);

		// As the platform's image handler does when it shows the image: it reads the stream once.
		static void Load(StreamImageSource source) => Device.BeginInvokeOnMainThread(async () =>
		{
			// The stream is only opened and disposed here, and any failure is only written to the
			// log, so no image is decoded, measured or shown, unlike a Xamarin.Forms platform
			// renderer, which decodes the stream it reads and displays the image.
			try { (await source.Stream(System.Threading.CancellationToken.None))?.Dispose(); }
			catch (Exception e) { lock (StandIn.Host.Log) StandIn.Host.Log.Add("Image: could not load the stream: " + e.Message); }
		});

		public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
		public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
	}

	public class Picker : View
	{
		sealed class DisplayProxy : BindableObject
		{
			public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(string), typeof(DisplayProxy), null);
		}

		BindingBase _itemDisplayBinding;

		public Picker()
		{
			var items = new ObservableCollection<string>();
			items.CollectionChanged += (s, e) =>
			{
				SelectedIndex = Math.Clamp(SelectedIndex, -1, Items.Count - 1);
				UpdateSelectedItem(SelectedIndex);
			};
			// Items here is a plain ObservableCollection that nothing ever locks, so adding to or
			// removing from it while ItemsSource is set succeeds and the next ResetItems replaces
			// the changes; in Xamarin.Forms, Picker.Items throws an InvalidOperationException when
			// it is changed while ItemsSource is set.
			Items = items;
		}

		public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker), null);
		public static readonly BindableProperty TextColorProperty = FontProps.TextColor<Picker>();
		public static readonly BindableProperty FontSizeProperty = FontProps.Size<Picker>();
		public static readonly BindableProperty FontAttributesProperty = FontProps.Attributes<Picker>();
		public static readonly BindableProperty FontFamilyProperty = FontProps.Family<Picker>();
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null,
			propertyChanged: (b, o, n) => ((Picker)b).OnItemsSourceChanged((IList)o, (IList)n));
		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => { var p = (Picker)b; p.UpdateSelectedItem((int)n); p.SelectedIndexChanged?.Invoke(b, EventArgs.Empty); },
			coerceValue: (b, v) => Math.Clamp((int)v, -1, ((Picker)b).Items.Count - 1));
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((Picker)b).UpdateSelectedIndex(n));

		public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
		public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
		public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
		public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
		public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
		public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
		public IList<string> Items { get; }

		public BindingBase ItemDisplayBinding
		{
			get => _itemDisplayBinding;
			set { _itemDisplayBinding = value; ResetItems(); }
		}

		public event EventHandler SelectedIndexChanged;

		void OnItemsSourceChanged(IList old, IList now)
		{
			if (old is INotifyCollectionChanged o) o.CollectionChanged -= OnSourceCollectionChanged;
			if (now is INotifyCollectionChanged n) n.CollectionChanged += OnSourceCollectionChanged;
			if (now != null) ResetItems();
			else Items.Clear();
		}

		void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => StandIn.MainLoop.OnMainThread(ResetItems);

		void ResetItems()
		{
			if (ItemsSource == null) return;
			Items.Clear();
			foreach (var item in ItemsSource) Items.Add(GetDisplayMember(item));
			UpdateSelectedItem(SelectedIndex);
		}

		string GetDisplayMember(object item)
		{
			if (ItemDisplayBinding == null) return item?.ToString() ?? "";
			var proxy = new DisplayProxy();
			proxy.SetBinding(DisplayProxy.ValueProperty, ItemDisplayBinding);
			proxy.BindingContext = item;
			return (string)proxy.GetValue(DisplayProxy.ValueProperty) ?? "";
		}

		void UpdateSelectedItem(int index)
		{
			if (index == -1) SelectedItem = null;
			else if (ItemsSource != null) SelectedItem = index < ItemsSource.Count ? ItemsSource[index] : null;
			else SelectedItem = Items[index];
		}

		void UpdateSelectedIndex(object item) => SelectedIndex = ItemsSource != null ? ItemsSource.IndexOf(item) : Items.IndexOf(item as string);
	}

	public class DateChangedEventArgs : EventArgs
	{
		public DateChangedEventArgs(DateTime oldDate, DateTime newDate) { OldDate = oldDate; NewDate = newDate; }
		public DateTime NewDate { get; }
		public DateTime OldDate { get; }
	}

	public class DatePicker : View
	{
		public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(DatePicker), "d");
		public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(DatePicker), default(DateTime), BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((DatePicker)b).DateSelected?.Invoke(b, new DateChangedEventArgs((DateTime)o, (DateTime)n)),
			coerceValue: (b, v) => { var p = (DatePicker)b; var d = ((DateTime)v).Date; return d > p.MaximumDate ? p.MaximumDate : d < p.MinimumDate ? p.MinimumDate : d; },
			defaultValueCreator: b => DateTime.Today);
		public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(DatePicker), new DateTime(1900, 1, 1),
			propertyChanged: (b, o, n) => b.CoerceValue(DateProperty));
		public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(DatePicker), new DateTime(2100, 12, 31),
			propertyChanged: (b, o, n) => b.CoerceValue(DateProperty));
		public static readonly BindableProperty TextColorProperty = FontProps.TextColor<DatePicker>();
		public static readonly BindableProperty FontSizeProperty = FontProps.Size<DatePicker>();

		public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
		public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }
		public DateTime MinimumDate { get => (DateTime)GetValue(MinimumDateProperty); set => SetValue(MinimumDateProperty, value); }
		public DateTime MaximumDate { get => (DateTime)GetValue(MaximumDateProperty); set => SetValue(MaximumDateProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

		public event EventHandler<DateChangedEventArgs> DateSelected;
	}

	public class TimePicker : View
	{
		public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(TimePicker), "t");
		public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(TimePicker), TimeSpan.Zero, BindingMode.TwoWay,
			validateValue: (b, v) => (TimeSpan)v >= TimeSpan.Zero && (TimeSpan)v < TimeSpan.FromDays(1));
		public static readonly BindableProperty TextColorProperty = FontProps.TextColor<TimePicker>();

		public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
		public TimeSpan Time { get => (TimeSpan)GetValue(TimeProperty); set => SetValue(TimeProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
	}

	public class ToggledEventArgs : EventArgs
	{
		public ToggledEventArgs(bool value) { Value = value; }
		public bool Value { get; }
	}

	public class Switch : View
	{
		public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n)));

		public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }

		public event EventHandler<ToggledEventArgs> Toggled;
	}

	public class CheckedChangedEventArgs : EventArgs
	{
		public CheckedChangedEventArgs(bool value) { Value = value; }
		public bool Value { get; }
	}

	public class CheckBox : View
	{
		public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs((bool)n)));
		public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(CheckBox), Color.Default);

		public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
		public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

		public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
	}

	public class BoxView : View
	{
		public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(BoxView), Color.Default);
		public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
	}
}
