// Stand-in for Xamarin.Forms: layouts (Layout<T>, StackLayout, Grid, AbsoluteLayout, RelativeLayout, FlexLayout), ContentView, ScrollView, Frame, BindableLayout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
	public abstract class Layout : View
	{
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness),
			propertyChanged: (b, o, n) => ((Layout)b).ArrangeChildren(), defaultValueCreator: b => b is Frame ? new Thickness(20) : default(Thickness));

		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

		internal abstract IEnumerable<View> ViewChildren { get; }

		internal override void ArrangeChildren()
		{
			if (Width < 0) return;
			var p = Padding;
			LayoutChildren(p.Left, p.Top, Math.Max(0, Width - p.HorizontalThickness), Math.Max(0, Height - p.VerticalThickness));
		}

		protected virtual void LayoutChildren(double x, double y, double width, double height)
		{
			foreach (var child in ViewChildren.Where(c => c.IsVisible))
			{
				var m = child.Margin;
				child.Layout(new Rectangle(x + m.Left, y + m.Top, Math.Max(0, width - m.HorizontalThickness), Math.Max(0, height - m.VerticalThickness)));
			}
		}
	}

	public abstract class Layout<T> : Layout, IViewContainer<T> where T : View
	{
		readonly ElementList<T> _children;

		protected Layout() { _children = new ElementList<T>(this, OnAdded, OnRemoved); }

		public new IList<T> Children => _children;
		internal override IEnumerable<View> ViewChildren => _children;

		protected virtual void OnAdded(T view) { }
		protected virtual void OnRemoved(T view) { }
	}

	public interface IViewContainer<T> where T : VisualElement
	{
		IList<T> Children { get; }
	}

	class ElementList<T> : ObservableCollection<T> where T : Element
	{
		readonly Element _owner;
		readonly Action<T> _added, _removed;

		public ElementList(Element owner, Action<T> added = null, Action<T> removed = null) { _owner = owner; _added = added; _removed = removed; }

		protected override void InsertItem(int index, T item)
		{
			if (item == null) throw new ArgumentNullException(nameof(item));
			var former = _owner is Layout ? (item.Parent as Layout)?.ViewChildren as IList : null;   // a view given to a layout leaves the layout it was in
			if (former == this && IndexOf(item) < index) index--;
			former?.Remove(item);
			base.InsertItem(index, item);
			_owner.AddLogicalChild(item, index);
			_added?.Invoke(item);
			(_owner as VisualElement)?.ArrangeChildren();
		}

		protected override void RemoveItem(int index)
		{
			var item = this[index];
			base.RemoveItem(index);
			_owner.RemoveLogicalChild(item);
			_removed?.Invoke(item);
		}

		protected override void SetItem(int index, T item) { RemoveItem(index); InsertItem(index, item); }

		protected override void ClearItems()
		{
			var items = this.ToList();
			base.ClearItems();
			foreach (var i in items) { _owner.RemoveLogicalChild(i); _removed?.Invoke(i); }
		}
	}

	[ContentProperty("Children")]
	public class StackLayout : Layout<View>
	{
		public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
		public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6d);

		public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
		public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			double pos = Orientation == StackOrientation.Vertical ? y : x;
			foreach (var c in Children.Where(c => c.IsVisible))
			{
				var m = c.Margin;
				if (Orientation == StackOrientation.Vertical)
				{
					var h = c.RequestedHeight(height);
					c.Layout(new Rectangle(x + m.Left, pos + m.Top, Math.Max(0, width - m.HorizontalThickness), h));
					pos += h + m.VerticalThickness + Spacing;
				}
				else
				{
					// A horizontal child without a WidthRequest gets an equal share of the width
					// in this stub, for example 300 across 3 visible children gives 100 each,
					// minus its margin, unlike Xamarin.Forms, which measures the child for its
					// desired width.
					var w = c.WidthRequest >= 0 ? c.WidthRequest : Math.Max(0, width / Math.Max(1, Children.Count(v => v.IsVisible)) - m.HorizontalThickness);
					c.Layout(new Rectangle(pos + m.Left, y + m.Top, w, Math.Max(0, height - m.VerticalThickness)));
					pos += w + m.HorizontalThickness + Spacing;
				}
			}
		}
	}

	public sealed class RowDefinition : BindableObject
	{
		public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);
		public RowDefinition() { }
		public RowDefinition(GridLength height) { Height = height; }
		public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
	}

	public sealed class ColumnDefinition : BindableObject
	{
		public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);
		public ColumnDefinition() { }
		public ColumnDefinition(GridLength width) { Width = width; }
		public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
	}

	public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition> { }
	public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition> { }

	public class DefinitionCollection<T> : ObservableCollection<T> where T : BindableObject { }

	[ContentProperty("Children")]
	public class Grid : Layout<View>
	{
		public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
		public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
		public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
		public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
		public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);
		public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);
		public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
			defaultValueCreator: b => new RowDefinitionCollection());
		public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
			defaultValueCreator: b => new ColumnDefinitionCollection());

		readonly GridChildren _gridChildren;
		public Grid() { _gridChildren = new GridChildren(this); }

		public new IGridList<View> Children => _gridChildren;
		public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
		public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }
		public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
		public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

		public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
		public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
		public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
		public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
		public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
		public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
		public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
		public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

		static double[] Sizes(IList<GridLength> defs, double total, double spacing)
		{
			// A child whose Row or Column lies past the last definition is clamped to the end and
			// gets zero size here, unlike Xamarin.Forms, which adds implicit rows or columns for
			// it.
			if (defs.Count == 0) defs = new[] { GridLength.Star };
			var sizes = new double[defs.Count];
			double rest = total - spacing * (defs.Count - 1);
			for (int i = 0; i < defs.Count; i++)
				if (!defs[i].IsStar) rest -= sizes[i] = defs[i].IsAbsolute ? defs[i].Value : 40;
			double stars = defs.Where(d => d.IsStar).Sum(d => d.Value);
			for (int i = 0; i < defs.Count; i++)
				if (defs[i].IsStar) sizes[i] = stars > 0 ? Math.Max(0, rest) * defs[i].Value / stars : 0;
			return sizes;
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			var cols = Sizes(ColumnDefinitions.Select(c => c.Width).ToList(), width, ColumnSpacing);
			var rows = Sizes(RowDefinitions.Select(r => r.Height).ToList(), height, RowSpacing);
			double Offset(double[] s, double sp, int i) => s.Take(Math.Min(i, s.Length)).Sum() + sp * Math.Min(i, s.Length);
			double Span(double[] s, double sp, int i, int n) => Offset(s, sp, Math.Min(i + n, s.Length)) - Offset(s, sp, i) - sp;
			foreach (var c in Children.Where(c => c.IsVisible))
			{
				int r = GetRow(c), col = GetColumn(c);
				var m = c.Margin;
				c.Layout(new Rectangle(x + Offset(cols, ColumnSpacing, col) + m.Left, y + Offset(rows, RowSpacing, r) + m.Top,
					Math.Max(0, Span(cols, ColumnSpacing, col, GetColumnSpan(c)) - m.HorizontalThickness), Math.Max(0, Span(rows, RowSpacing, r, GetRowSpan(c)) - m.VerticalThickness)));
			}
		}

		public interface IGridList<T> : IList<T> where T : View
		{
			void Add(View view, int left, int top);
			void Add(View view, int left, int right, int top, int bottom);
			void AddHorizontal(View view);
			void AddVertical(View view);
		}

		sealed class GridChildren : IGridList<View>
		{
			readonly Grid _grid;
			public GridChildren(Grid grid) { _grid = grid; }
			IList<View> Inner => ((Layout<View>)_grid).Children;

			public void Add(View view, int left, int top)
			{
				SetRow(view, top); SetColumn(view, left);
				Inner.Add(view);
			}

			public void Add(View view, int left, int right, int top, int bottom)
			{
				if (right <= left || bottom <= top) throw new ArgumentOutOfRangeException();
				SetRow(view, top); SetColumn(view, left); SetRowSpan(view, bottom - top); SetColumnSpan(view, right - left);
				Inner.Add(view);
			}

			public void AddHorizontal(View view) => Add(view, Inner.Count == 0 ? 0 : Inner.Max(v => GetColumn(v) + GetColumnSpan(v)), 0);
			public void AddVertical(View view) => Add(view, 0, Inner.Count == 0 ? 0 : Inner.Max(v => GetRow(v) + GetRowSpan(v)));
			public View this[int index] { get => Inner[index]; set => Inner[index] = value; }
			public int Count => Inner.Count;
			public bool IsReadOnly => false;
			public void Add(View item) => Inner.Add(item);
			public void Clear() => Inner.Clear();
			public bool Contains(View item) => Inner.Contains(item);
			public void CopyTo(View[] array, int arrayIndex) => Inner.CopyTo(array, arrayIndex);
			public IEnumerator<View> GetEnumerator() => Inner.GetEnumerator();
			public int IndexOf(View item) => Inner.IndexOf(item);
			public void Insert(int index, View item) => Inner.Insert(index, item);
			public bool Remove(View item) => Inner.Remove(item);
			public void RemoveAt(int index) => Inner.RemoveAt(index);
			IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		}
	}

	[ContentProperty("Children")]
	public class AbsoluteLayout : Layout<View>
	{
		public const double AutoSize = -1;
		public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);
		public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, AutoSize, AutoSize));

		public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
		public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);
		public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
		public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			foreach (var c in Children.Where(c => c.IsVisible))
			{
				var b = GetLayoutBounds(c);
				var f = GetLayoutFlags(c);
				// An AutoSize width with no WidthRequest fills the whole layout width in this
				// stub, unlike Xamarin.Forms, which uses the child's measured width.
				double w = f.HasFlag(AbsoluteLayoutFlags.WidthProportional) ? b.Width * width : b.Width < 0 ? (c.WidthRequest >= 0 ? c.WidthRequest : width) : b.Width;
				double h = f.HasFlag(AbsoluteLayoutFlags.HeightProportional) ? b.Height * height : b.Height < 0 ? c.RequestedHeight(height) : b.Height;
				double px = f.HasFlag(AbsoluteLayoutFlags.XProportional) ? (width - w) * b.X : b.X;
				double py = f.HasFlag(AbsoluteLayoutFlags.YProportional) ? (height - h) * b.Y : b.Y;
				c.Layout(new Rectangle(x + px, y + py, w, h));
			}
		}
	}

	public sealed class Constraint
	{
		readonly Func<RelativeLayout, double> _measure;
		Constraint(Func<RelativeLayout, double> measure) { _measure = measure; }
		public static Constraint Constant(double size) => new Constraint(p => size);
		public static Constraint RelativeToParent(Func<RelativeLayout, double> measure) => new Constraint(measure);
		public static Constraint RelativeToView(View view, Func<RelativeLayout, View, double> measure) => new Constraint(p => measure(p, view));
		internal double Compute(RelativeLayout parent) => _measure(parent);
	}

	public enum ConstraintType { RelativeToParent, RelativeToView, Constant }

	[ContentProperty("Children")]
	public class RelativeLayout : Layout<View>
	{
		public static readonly BindableProperty XConstraintProperty = BindableProperty.CreateAttached("XConstraint", typeof(Constraint), typeof(RelativeLayout), null);
		public static readonly BindableProperty YConstraintProperty = BindableProperty.CreateAttached("YConstraint", typeof(Constraint), typeof(RelativeLayout), null);
		public static readonly BindableProperty WidthConstraintProperty = BindableProperty.CreateAttached("WidthConstraint", typeof(Constraint), typeof(RelativeLayout), null);
		public static readonly BindableProperty HeightConstraintProperty = BindableProperty.CreateAttached("HeightConstraint", typeof(Constraint), typeof(RelativeLayout), null);

		public static Constraint GetXConstraint(BindableObject b) => (Constraint)b.GetValue(XConstraintProperty);
		public static Constraint GetYConstraint(BindableObject b) => (Constraint)b.GetValue(YConstraintProperty);
		public static Constraint GetWidthConstraint(BindableObject b) => (Constraint)b.GetValue(WidthConstraintProperty);
		public static Constraint GetHeightConstraint(BindableObject b) => (Constraint)b.GetValue(HeightConstraintProperty);
		public static void SetXConstraint(BindableObject b, Constraint value) => b.SetValue(XConstraintProperty, value);
		public static void SetYConstraint(BindableObject b, Constraint value) => b.SetValue(YConstraintProperty, value);
		public static void SetWidthConstraint(BindableObject b, Constraint value) => b.SetValue(WidthConstraintProperty, value);
		public static void SetHeightConstraint(BindableObject b, Constraint value) => b.SetValue(HeightConstraintProperty, value);

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			foreach (var c in Children.Where(c => c.IsVisible))
			{
				// Constraints are computed in child order against whatever bounds the referenced
				// views hold at that moment, and a missing width constraint with no WidthRequest
				// fills the layout; Xamarin.Forms orders children by their view dependencies and
				// falls back to measured sizes.
				double px = GetXConstraint(c)?.Compute(this) ?? 0, py = GetYConstraint(c)?.Compute(this) ?? 0;
				double w = GetWidthConstraint(c)?.Compute(this) ?? (c.WidthRequest >= 0 ? c.WidthRequest : width);
				double h = GetHeightConstraint(c)?.Compute(this) ?? c.RequestedHeight(height);
				c.Layout(new Rectangle(x + px, y + py, w, h));
			}
		}
	}

	[ContentProperty("Children")]
	public class FlexLayout : Layout<View>
	{
		public static readonly BindableProperty WrapProperty = BindableProperty.Create(nameof(Wrap), typeof(FlexWrap), typeof(FlexLayout), FlexWrap.NoWrap);
		public static readonly BindableProperty JustifyContentProperty = BindableProperty.Create(nameof(JustifyContent), typeof(FlexJustify), typeof(FlexLayout), FlexJustify.Start);
		public static readonly BindableProperty AlignItemsProperty = BindableProperty.Create(nameof(AlignItems), typeof(FlexAlignItems), typeof(FlexLayout), FlexAlignItems.Stretch);
		public static readonly BindableProperty AlignContentProperty = BindableProperty.Create(nameof(AlignContent), typeof(FlexAlignContent), typeof(FlexLayout), FlexAlignContent.Stretch);

		public FlexWrap Wrap { get => (FlexWrap)GetValue(WrapProperty); set => SetValue(WrapProperty, value); }
		public FlexJustify JustifyContent { get => (FlexJustify)GetValue(JustifyContentProperty); set => SetValue(JustifyContentProperty, value); }
		public FlexAlignItems AlignItems { get => (FlexAlignItems)GetValue(AlignItemsProperty); set => SetValue(AlignItemsProperty, value); }
		public FlexAlignContent AlignContent { get => (FlexAlignContent)GetValue(AlignContentProperty); set => SetValue(AlignContentProperty, value); }

		/// <summary>
		/// JustifyContent, AlignItems and AlignContent are stored but never read, and a child
		/// without a WidthRequest gets a fixed width of 100, so this stub only places children left
		/// to right and wraps them; Xamarin.Forms applies all of these and measures the children.
		/// </summary>
		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			double px = 0, py = 0, line = 0;
			foreach (var c in Children.Where(c => c.IsVisible))
			{
				double w = c.WidthRequest >= 0 ? c.WidthRequest : 100, h = c.RequestedHeight(height);
				if (Wrap != FlexWrap.NoWrap && px > 0 && px + w > width) { px = 0; py += line; line = 0; }
				c.Layout(new Rectangle(x + px, y + py, w, h));
				px += w + c.Margin.HorizontalThickness;
				line = Math.Max(line, h + c.Margin.VerticalThickness);
			}
		}
	}

	[ContentProperty("Content")]
	public class ContentView : Layout
	{
		public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
			propertyChanged: (b, o, n) => ((ContentView)b).ReplaceChild((View)o, (View)n));

		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
		internal override IEnumerable<View> ViewChildren { get { if (Content != null) yield return Content; } }

		internal void ReplaceChild(View old, View now)
		{
			RemoveLogicalChild(old);
			AddLogicalChild(now);
			ArrangeChildren();
		}
	}

	[ContentProperty("Content")]
	public class ScrollView : Layout
	{
		public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
			propertyChanged: (b, o, n) => { var s = (ScrollView)b; s.RemoveLogicalChild((View)o); s.AddLogicalChild((View)n); s.ArrangeChildren(); });
		public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
		public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
		internal override IEnumerable<View> ViewChildren { get { if (Content != null) yield return Content; } }

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			var c = Content;
			if (c == null) return;
			var m = c.Margin;
			// Content height is its HeightRequest or else the viewport height in this stub, unlike
			// Xamarin.Forms, which measures the content without a height limit so that it can
			// scroll past the viewport.
			c.Layout(new Rectangle(x + m.Left, y + m.Top, Math.Max(0, width - m.HorizontalThickness), c.HeightRequest >= 0 ? c.HeightRequest : Math.Max(0, height - m.VerticalThickness)));
		}
	}

	public class Frame : ContentView
	{
		public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);
		public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);
		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1.0f);

		public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
		public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
		public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
	}

	public static class BindableLayout
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(Layout<View>), null,
			propertyChanged: (b, o, n) => Watch((Layout<View>)b, (IEnumerable)o, (IEnumerable)n));
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
			propertyChanged: (b, o, n) => Rebuild((Layout<View>)b));
		public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.CreateAttached("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(Layout<View>), null,
			propertyChanged: (b, o, n) => Rebuild((Layout<View>)b));
		static readonly BindableProperty HandlerProperty = BindableProperty.CreateAttached("Handler", typeof(NotifyCollectionChangedEventHandler), typeof(Layout<View>), null);

		public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
		public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
		public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
		public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);
		public static DataTemplateSelector GetItemTemplateSelector(BindableObject b) => (DataTemplateSelector)b.GetValue(ItemTemplateSelectorProperty);
		public static void SetItemTemplateSelector(BindableObject b, DataTemplateSelector value) => b.SetValue(ItemTemplateSelectorProperty, value);

		static void Watch(Layout<View> layout, IEnumerable old, IEnumerable now)
		{
			var handler = (NotifyCollectionChangedEventHandler)layout.GetValue(HandlerProperty);
			if (handler == null)
			{
				// Any change to the collection clears and rebuilds every child in this stub,
				// unlike Xamarin.Forms, which adds, removes or replaces only the items that
				// changed.
				handler = (s, e) => StandIn.MainLoop.OnMainThread(() => Rebuild(layout));
				layout.SetValue(HandlerProperty, handler);
			}
			if (old is INotifyCollectionChanged o) o.CollectionChanged -= handler;
			if (now is INotifyCollectionChanged n) n.CollectionChanged += handler;
			Rebuild(layout);
		}

		static void Rebuild(Layout<View> layout)
		{
			var source = GetItemsSource(layout);
			if (source == null && !layout.IsSet(ItemsSourceProperty)) return;
			layout.Children.Clear();
			if (source == null) return;
			foreach (var item in source.Cast<object>().ToList())
			{
				var template = GetItemTemplate(layout) ?? (DataTemplate)GetItemTemplateSelector(layout);
				if (template is DataTemplateSelector sel) template = sel.SelectTemplate(item, layout);
				var view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
				view.BindingContext = item;
				layout.Children.Add(view);
			}
		}
	}
}
