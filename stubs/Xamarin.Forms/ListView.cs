// Stand-in for Xamarin.Forms: ListView with materialized cells, cells (ViewCell, TextCell) and data templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
	public class ElementTemplate : Internals.IDataTemplate
	{
		internal ElementTemplate() { }
		internal ElementTemplate(Type type) : this(() => Activator.CreateInstance(type)) { if (type == null) throw new ArgumentNullException(nameof(type)); }
		internal ElementTemplate(Func<object> loadTemplate) { LoadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate)); }

		internal Func<object> LoadTemplate { get; set; }
		Func<object> Internals.IDataTemplate.LoadTemplate { get => LoadTemplate; set => LoadTemplate = value; }

		public object CreateContent()
		{
			if (LoadTemplate == null) throw new InvalidOperationException("LoadTemplate should not be null");
			if (this is DataTemplateSelector) throw new InvalidOperationException("Cannot call CreateContent directly on a DataTemplateSelector");
			var content = LoadTemplate();
			if (content is BindableObject b && this is DataTemplate dt)
			{
				foreach (var kv in dt.Values) b.SetValue(kv.Key, kv.Value);
				foreach (var kv in dt.Bindings) b.SetBinding(kv.Key, kv.Value);
			}
			return content;
		}
	}

	public class DataTemplate : ElementTemplate
	{
		public DataTemplate() { }
		public DataTemplate(Type type) : base(type) { }
		public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

		public IDictionary<BindableProperty, BindingBase> Bindings { get; } = new Dictionary<BindableProperty, BindingBase>();
		public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();

		public void SetBinding(BindableProperty property, BindingBase binding) { Values.Remove(property); Bindings[property] = binding; }
		public void SetValue(BindableProperty property, object value) { Bindings.Remove(property); Values[property] = value; }
	}

	public abstract class DataTemplateSelector : DataTemplate
	{
		protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);

		public DataTemplate SelectTemplate(object item, BindableObject container)
		{
			var template = OnSelectTemplate(item, container);
			if (template is DataTemplateSelector) throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
			return template;
		}
	}

	public abstract class Cell : Element
	{
		public const int DefaultCellHeight = 40;
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

		public double Height { get; set; } = -1;
		public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
		internal double RenderHeight => Height > 0 ? Height : (Parent as ListView)?.RowHeight > 0 ? ((ListView)Parent).RowHeight : DefaultCellHeight;

		public event EventHandler Tapped;
		public event EventHandler Appearing;

		protected virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
		protected virtual void OnAppearing() => Appearing?.Invoke(this, EventArgs.Empty);
		internal void SendTapped() => OnTapped();
		public void ForceUpdateSize() => UpdateSize();
		internal virtual void UpdateSize() { }
		internal void SendAppearing() => OnAppearing();
	}

	[ContentProperty("View")]
	public class ViewCell : Cell
	{
		View _view;
		public View View
		{
			get => _view;
			set
			{
				if (_view == value) return;
				OnPropertyChanging();
				RemoveLogicalChild(_view);
				_view = value;
				AddLogicalChild(value);
				UpdateSize();
				OnPropertyChanged();
			}
		}

		internal override void UpdateSize() => _view?.Layout(new Rectangle(0, 0, Page.PhoneSize.Width, _view.HeightRequest >= 0 ? _view.HeightRequest : RenderHeight));
	}

	public class TextCell : Cell
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell), null);
		public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(TextCell), null);
		public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TextCell), Color.Default);
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TextCell), null);
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TextCell), null);

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
		public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

		protected override void OnTapped()
		{
			base.OnTapped();
			var cmd = Command;
			if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
		}
	}

	public class ItemTappedEventArgs : EventArgs
	{
		public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
		public object Group { get; }
		public object Item { get; }
		public int ItemIndex { get; }
	}

	public class SelectedItemChangedEventArgs : EventArgs
	{
		public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
		public object SelectedItem { get; }
		public int SelectedItemIndex { get; }
	}

	public sealed class ItemVisibilityEventArgs : EventArgs
	{
		public ItemVisibilityEventArgs(object item, int itemIndex) { Item = item; ItemIndex = itemIndex; }
		public object Item { get; }
		public int ItemIndex { get; }
	}

	public class ListView : View
	{
		/// <summary>
		/// ItemAppearing and each cell's Appearing event fire for the first ten rows as soon as the
		/// list is built. Later rows get them only when NotifyRowTapped reaches their index. In
		/// Xamarin.Forms the platform raises these events as rows scroll into view.
		/// </summary>
		const int VisibleRows = 10;
		readonly List<object> _items = new List<object>();
		readonly List<Cell> _cells = new List<Cell>();
		INotifyCollectionChanged _watched;
		int _appearedUpTo = -1;

		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView), null,
			propertyChanged: (b, o, n) => ((ListView)b).OnItemsSourceChanged());
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView), null,
			propertyChanged: (b, o, n) => ((ListView)b).Materialize());
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => { var lv = (ListView)b; lv.ItemSelected?.Invoke(lv, new SelectedItemChangedEventArgs(n, n == null ? -1 : lv._items.IndexOf(n))); });
		public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);
		public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);
		public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
		public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
		public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);
		public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);
		public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
		public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null);
		public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);

		public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
		public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
		public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
		public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
		public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
		public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
		public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
		public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
		public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
		public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
		public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
		public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }

		public event EventHandler<ItemTappedEventArgs> ItemTapped;
		public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
		public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;
		public event EventHandler Refreshing;

		void OnItemsSourceChanged()
		{
			if (_watched != null) _watched.CollectionChanged -= OnCollectionChanged;
			_watched = ItemsSource as INotifyCollectionChanged;
			if (_watched != null) _watched.CollectionChanged += OnCollectionChanged;
			_appearedUpTo = -1;
			Materialize();
		}

		void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => StandIn.MainLoop.OnMainThread(Materialize);

		/// <summary>
		/// Any change to ItemsSource, ItemTemplate or the watched collection discards every cell
		/// and builds a new one for each item. Xamarin.Forms instead creates cells as rows are
		/// needed and applies collection changes item by item.
		/// </summary>
		void Materialize()
		{
			foreach (var cell in _cells) RemoveLogicalChild(cell);
			_cells.Clear();
			_items.Clear();
			if (ItemsSource != null) _items.AddRange(ItemsSource.Cast<object>());
			foreach (var item in _items)
			{
				var cell = CreateCell(item);
				_cells.Add(cell);
				AddLogicalChild(cell);
			}
			AppearUpTo(Math.Min(_items.Count, VisibleRows) - 1);
		}

		Cell CreateCell(object item)
		{
			var template = ItemTemplate;
			if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, this);
			Cell cell;
			if (template == null) cell = new TextCell { Text = item?.ToString() };
			else
			{
				var content = template.CreateContent();
				// A template that returns a View is wrapped in a ViewCell here. A Xamarin.Forms
				// ListView expects its template to produce a Cell and fails on a bare View.
				cell = content as Cell ?? (content is View v ? new ViewCell { View = v } : throw new InvalidOperationException("DataTemplate must return a Cell"));
			}
			cell.BindingContext = item;
			return cell;
		}

		void AppearUpTo(int index)
		{
			while (_appearedUpTo < index && _appearedUpTo + 1 < _items.Count)
			{
				_appearedUpTo++;
				_cells[_appearedUpTo].SendAppearing();
				ItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(_items[_appearedUpTo], _appearedUpTo));
			}
		}

		/// <summary>
		/// Takes one flat row index and always reports a null group. The internal tap path in
		/// Xamarin.Forms takes a group index and an index within that group.
		/// </summary>
		public void NotifyRowTapped(int index)
		{
			if (index < 0 || index >= _items.Count) throw new ArgumentOutOfRangeException(nameof(index), $"The list has {_items.Count} rows");
			AppearUpTo(index);
			var item = _items[index];
			var cell = _cells[index];
			if (!cell.IsEnabled) return;
			if (SelectionMode != ListViewSelectionMode.None) SelectedItem = item;
			cell.SendTapped();
			ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
		}

		public void SendRefreshing()
		{
			var cmd = RefreshCommand;
			if (!IsPullToRefreshEnabled || (cmd != null && !cmd.CanExecute(null))) return;
			IsRefreshing = true;
			cmd?.Execute(null);
			Refreshing?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace Xamarin.Forms.Internals
{
	public interface IDataTemplate
	{
		Func<object> LoadTemplate { get; set; }
	}
}
