// Stand-in for Xamarin.Forms: VisualElement, View, gesture recognizers and view animations.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
	public class VisualElement : Element, IResourcesProvider
	{
		ResourceDictionary _resources;
		AttachedCollection<Behavior> _behaviors;
		Style _appliedStyle;
		bool _isEnabledExplicit = true;

		public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null,
			propertyChanged: (b, o, n) => ((VisualElement)b).ApplyStyle());
		public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true,
			coerceValue: (b, v) => { var ve = (VisualElement)b; ve._isEnabledExplicit = (bool)v; return (bool)v && ve.IsEnabledCore; });
		public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
		public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
		public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
		public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);
		public static readonly BindableProperty XProperty = BindableProperty.Create(nameof(X), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty YProperty = BindableProperty.Create(nameof(Y), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(double), typeof(VisualElement), -1d);

		public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
		public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
		public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
		public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
		public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
		public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
		public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
		public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }
		public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
		public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
		public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
		public bool IsFocused => (bool)GetValue(IsFocusedProperty);
		public double X => (double)GetValue(XProperty);
		public double Y => (double)GetValue(YProperty);
		public double Width => (double)GetValue(WidthProperty);
		public double Height => (double)GetValue(HeightProperty);
		public Rectangle Bounds => new Rectangle(X, Y, Width, Height);

		public IList<Behavior> Behaviors => _behaviors ??= new AttachedCollection<Behavior>(this);

		public bool IsResourcesCreated => _resources != null;
		public ResourceDictionary Resources
		{
			get
			{
				if (_resources == null) { _resources = new ResourceDictionary(); _resources.ValuesChanged += (s, e) => RefreshResources(); }
				return _resources;
			}
			set
			{
				_resources = value;
				if (value != null) value.ValuesChanged += (s, e) => RefreshResources();
				RefreshResources();
			}
		}

		public INavigation Navigation
		{
			get
			{
				for (Element e = this; e != null; e = e.Parent)
					if (e is NavigationPage np) return np.NavigationImpl;
				return Application.Current?.ModalNavigation ?? new ModalNavigation(null);
			}
		}

		public event EventHandler<FocusEventArgs> Focused;
		public event EventHandler<FocusEventArgs> Unfocused;

		protected virtual bool IsEnabledCore => true;
		internal void RefreshIsEnabled() => SetValueCore(IsEnabledProperty, _isEnabledExplicit, ValueOrigin.Binding);

		internal void ApplyStyle()
		{
			var style = Style ?? (TryGetResource(GetType().FullName, out var v) ? v as Style : null);
			if (_appliedStyle == style && style?.BaseResourceKey == null) return;
			_appliedStyle?.Unapply(this);
			_appliedStyle = style;
			style?.Apply(this);
		}

		/// <summary>
		/// Sets IsFocused itself and raises Focused, whereas Xamarin.Forms passes the request to
		/// the platform renderer and returns false while no renderer is attached.
		/// </summary>
		public bool Focus()
		{
			if (IsFocused || !IsEnabled || !IsVisible) return IsFocused;
			SetValueCore(IsFocusedProperty, true, ValueOrigin.Binding);
			Focused?.Invoke(this, new FocusEventArgs(this, true));
			return true;
		}

		public void Unfocus()
		{
			if (!IsFocused) return;
			SetValueCore(IsFocusedProperty, false, ValueOrigin.Binding);
			Unfocused?.Invoke(this, new FocusEventArgs(this, false));
		}

		public void Layout(Rectangle bounds)
		{
			bool resized = bounds.Width != Width || bounds.Height != Height;
			SetValueCore(XProperty, bounds.X, ValueOrigin.Binding);
			SetValueCore(YProperty, bounds.Y, ValueOrigin.Binding);
			SetValueCore(WidthProperty, bounds.Width, ValueOrigin.Binding);
			SetValueCore(HeightProperty, bounds.Height, ValueOrigin.Binding);
			if (resized) OnSizeAllocated(bounds.Width, bounds.Height);
		}

		protected virtual void OnSizeAllocated(double width, double height) => ArrangeChildren();

		internal virtual void ArrangeChildren() { }

		internal double RequestedHeight(double available)
		{
			if (HeightRequest >= 0) return HeightRequest;
			return Math.Min(available, 40);
		}

	}


	public class FocusEventArgs : EventArgs
	{
		public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
		public bool IsFocused { get; }
		public VisualElement VisualElement { get; }
	}

	public class View : VisualElement
	{
		ObservableCollection<IGestureRecognizer> _gestures;

		public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));
		public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
		public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

		public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
		public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
		public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }

		public IList<IGestureRecognizer> GestureRecognizers
		{
			get
			{
				if (_gestures == null)
				{
					_gestures = new ObservableCollection<IGestureRecognizer>();
					_gestures.CollectionChanged += (s, e) =>
					{
						foreach (var g in e.OldItems?.OfType<Element>() ?? Enumerable.Empty<Element>()) g.Parent = null;
						foreach (var g in e.NewItems?.OfType<Element>() ?? Enumerable.Empty<Element>()) g.Parent = this;
					};
				}
				return _gestures;
			}
		}

		internal override IEnumerable<Element> ContextChildren
			=> _gestures == null ? base.ContextChildren : base.ContextChildren.Concat(_gestures.OfType<Element>());
	}

	public interface IGestureRecognizer { }

	public class GestureRecognizer : Element, IGestureRecognizer { }

	public sealed class TapGestureRecognizer : GestureRecognizer
	{
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);
		public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

		public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
		public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }

		public event EventHandler Tapped;

		public void SendTapped(View sender)
		{
			var cmd = Command;
			if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
			Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
		}
	}

	public class TappedEventArgs : EventArgs
	{
		public TappedEventArgs(object parameter) { Parameter = parameter; }
		public object Parameter { get; }
	}


	public class Easing
	{
		public static readonly Easing Linear = new Easing();
	}

	public static class ViewExtensions
	{
		public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
		{
			// Sets Scale at once and ignores length and easing, whereas Xamarin.Forms animates
			// over length milliseconds; the task is already complete with true, the result
			// Xamarin.Forms gives for an animation that was cancelled.
			view.Scale = scale;
			return Task.FromResult(true);
		}
	}
}
