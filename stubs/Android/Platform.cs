// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init, FormsAppCompatActivity (starts the App), the renderer and effect
// base classes, and the platform that, when a page is shown, creates the renderers exported for its elements
// ([assembly: ExportRenderer]) and attaches their effects ([assembly: ExportEffect] + [assembly: ResolutionGroupName]).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.OS;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : Attribute
	{
		public ExportRendererAttribute(Type handler, Type target) { Handler = handler; Target = target; }
		public Type Handler { get; }
		public Type Target { get; }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportEffectAttribute : Attribute
	{
		public ExportEffectAttribute(Type effectType, string uniqueName) { EffectType = effectType; UniqueName = uniqueName; }
		public Type EffectType { get; }
		public string UniqueName { get; }
	}

	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResolutionGroupNameAttribute : Attribute
	{
		public ResolutionGroupNameAttribute(string shortName) { ShortName = shortName; }
		public string ShortName { get; }
	}

	public static class Forms
	{
		public static Context Context { get; private set; }

		/// <summary>
		/// Only keeps the context and installs the effect resolver; the Xamarin.Forms Init also
		/// sets up device information and the platform services, none of which happens here.
		/// </summary>
		public static void Init(Context activity, Bundle bundle)
		{
			Context = activity;
			Effect.Resolver = Platform.Android.Platform.CreateEffect;
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : Activity
	{
		Application _application;

		/// <summary>
		/// No native content view is set, unlike Xamarin.Forms: showing a page here only creates
		/// renderers and attaches effects through Platform.Show, for the main page and for each
		/// page raised later by PageAppearing.
		/// </summary>
		protected void LoadApplication(Application application)
		{
			Application.Current = application;
			_application = application;
			application.PageAppearing += (s, page) => Platform.Show(page);
			Platform.Show(application.MainPage);
		}

		protected override void OnStart()
		{
			base.OnStart();
			_application?.SendStart();
		}

		protected override void OnStop()
		{
			base.OnStop();
			_application?.SendSleep();
		}
	}

	public class Platform
	{
		static Dictionary<Type, Type> _renderers;
		static Dictionary<string, Type> _effects;
		static readonly ConditionalWeakTable<Element, object> Renderers = new ConditionalWeakTable<Element, object>();
		static readonly ConditionalWeakTable<Effect, object> Attached = new ConditionalWeakTable<Effect, object>();

		/// <summary>
		/// Gives null for any element with no exported renderer and no effects, and for cells,
		/// whose CellRenderer is no IVisualElementRenderer; Xamarin.Forms gives every shown visual
		/// element a renderer, falling back to a default one.
		/// </summary>
		public static IVisualElementRenderer GetRenderer(VisualElement element) =>
			element != null && Renderers.TryGetValue(element, out var r) ? r as IVisualElementRenderer : null;

		static void Scan()
		{
			if (_renderers != null) return;
			_renderers = new Dictionary<Type, Type>();
			_effects = new Dictionary<string, Type>();
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
			{
				foreach (var r in assembly.GetCustomAttributes<ExportRendererAttribute>()) _renderers[r.Handler] = r.Target;
				var group = assembly.GetCustomAttribute<ResolutionGroupNameAttribute>()?.ShortName;
				foreach (var e in assembly.GetCustomAttributes<ExportEffectAttribute>()) _effects[group + "." + e.UniqueName] = e.EffectType;
			}
		}

		// Effect.Resolver: "Group.Name" -> a new instance of the exported effect
		internal static Effect CreateEffect(string id)
		{
			Scan();
			return id != null && _effects.TryGetValue(id, out var type) ? (Effect)Activator.CreateInstance(type) : null;
		}

		// A page is shown: every element of its tree gets its exported renderer, once, and its effects attached, once.
		internal static void Show(Element element)
		{
			if (element == null) return;
			Scan();
			if (!Renderers.TryGetValue(element, out _))
			{
				for (var t = element.GetType(); t != null; t = t.BaseType)
					if (_renderers.TryGetValue(t, out var renderer)) { CreateRenderer(element, renderer); break; }
			}
			foreach (var effect in element.Effects.ToList()) Attach(element, effect);
			foreach (var child in element.LogicalChildren.ToList()) Show(child);
		}

		static object CreateRenderer(Element element, Type type)
		{
			var renderer = type.GetConstructor(new[] { typeof(Context) }) != null ? Activator.CreateInstance(type, Forms.Context) : Activator.CreateInstance(type);
			Renderers.Add(element, renderer);
			if (renderer is IVisualElementRenderer visual) visual.SetElement((VisualElement)element);
			else ((CellRenderer)renderer).GetCell((Cell)element, null, null, Forms.Context);
			return renderer;
		}

		static void Attach(Element element, Effect effect)
		{
			if (Attached.TryGetValue(effect, out _)) return;
			Attached.Add(effect, null);
			var platform = effect as PlatformEffect ?? (effect as RoutingEffect)?.Inner as PlatformEffect;
			if (platform == null) return;
			if (!Renderers.TryGetValue(element, out var renderer) && element is View)
				renderer = CreateRenderer(element, typeof(DefaultRenderer));
			platform.Container = renderer as AViewGroup;
			platform.Control = (renderer as INativeControl)?.Control;
			platform.Element = effect.Element = element;
			effect.SendAttached();
		}

		// the native view of an element that has effects but no exported renderer
		sealed class DefaultRenderer : ViewRenderer<View, AView>
		{
			public DefaultRenderer(Context context) : base(context) { }
			protected override AView CreateNativeControl() =>
				Element is Button || Element is ImageButton ? new global::Android.Widget.Button(Context) : new AView(Context);
		}
	}

	public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView> { }

	public static class ColorExtensions
	{
		public static AColor ToAndroid(this Color self) =>
			self.IsDefault ? AColor.Argb(255, 0, 0, 0) : AColor.Argb(Byte(self.A), Byte(self.R), Byte(self.G), Byte(self.B));

		static int Byte(double c) => (int)Math.Round(Math.Clamp(c, 0, 1) * 255);
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public interface IVisualElementRenderer
	{
		VisualElement Element { get; }
		AView View { get; }
		void SetElement(VisualElement element);
	}

	interface INativeControl
	{
		AView Control { get; }
	}

	public class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
	{
		public VisualElementRenderer(Context context) : base(context) { }

		public TElement Element { get; private set; }
		VisualElement IVisualElementRenderer.Element => Element;
		AView IVisualElementRenderer.View => this;

		public void SetElement(VisualElement element)
		{
			var old = Element;
			Element = (TElement)element;
			Size();
			OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

		void Size() => Layout(0, 0, (int)Math.Max(0, Element.Width), (int)Math.Max(0, Element.Height));
	}

	public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>, INativeControl where TView : View where TNativeView : AView
	{
		public ViewRenderer(Context context) : base(context) { }

		public TNativeView Control { get; private set; }
		AView INativeControl.Control => Control;

		protected virtual TNativeView CreateNativeControl() => (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);

		protected void SetNativeControl(TNativeView control)
		{
			Control = control;
			AddView(control);
		}

		// as on Android: the native control is made once, and takes the focus when the element does
		protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
		{
			base.OnElementChanged(e);
			if (Control != null || e.NewElement == null) return;
			SetNativeControl(CreateNativeControl());
			e.NewElement.Focused += (s, a) => Control.RequestFocus();
			e.NewElement.Unfocused += (s, a) => Control.ClearFocus();
		}
	}

	public class FormsEditText : global::Android.Widget.EditText
	{
		public FormsEditText(Context context) : base(context) { }
	}

	public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
	{
		public EntryRenderer(Context context) : base(context) { }
		public EntryRenderer() : base(Forms.Context) { }
	}

	public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
	{
		public EditorRenderer() : base(Forms.Context) { }
	}

	public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
	{
		public PickerRenderer() : base(Forms.Context) { }
	}

	public class DatePickerRenderer : ViewRenderer<DatePicker, global::Android.Widget.EditText>
	{
		public DatePickerRenderer() : base(Forms.Context) { }
	}

	public class ImageRenderer : ViewRenderer<Image, global::Android.Widget.ImageView>
	{
		public ImageRenderer() : base(Forms.Context) { }
	}

	public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
	{
		public ListViewRenderer(Context context) : base(context) { }
	}

	public class CellRenderer
	{
		public AView GetCell(Cell item, AView convertView, AViewGroup parent, Context context)
		{
			item.PropertyChanged += OnCellPropertyChanged;
			return GetCellCore(item, convertView, parent, context);
		}

		protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, Context context) => convertView ?? new AViewGroup(context);
		protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e) { }
	}

	public class ViewCellRenderer : CellRenderer { }
}
