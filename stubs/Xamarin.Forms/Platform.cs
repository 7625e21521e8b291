// Stand-in for Xamarin.Forms: platform-specifics (On<Android>()) and the Xaml attribute/markup-extension interfaces of Xamarin.Forms.Core.
using System;
using Xamarin.Forms.PlatformConfiguration;

namespace Xamarin.Forms
{
	public interface IConfigPlatform { }

	public interface IConfigElement<out T> where T : Element
	{
		T Element { get; }
	}

	public interface IPlatformElementConfiguration<out TPlatform, out TElement> : IConfigElement<TElement> where TPlatform : IConfigPlatform where TElement : Element { }

	public interface IElementConfiguration<out TElement> where TElement : Element
	{
		IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
	}

	sealed class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement> where TPlatform : IConfigPlatform where TElement : Element
	{
		public PlatformElementConfiguration(TElement element) { Element = element; }
		public TElement Element { get; }
	}
}

namespace Xamarin.Forms.PlatformConfiguration
{
	public sealed class Android : IConfigPlatform { }
	public sealed class iOS : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
	using FormsElement = Xamarin.Forms.TabbedPage;

	public enum ToolbarPlacement { Default, Top, Bottom }

	public static class TabbedPage
	{
		public static readonly BindableProperty ToolbarPlacementProperty = BindableProperty.Create("ToolbarPlacement", typeof(ToolbarPlacement), typeof(TabbedPage), ToolbarPlacement.Top);
		public static readonly BindableProperty BarItemColorProperty = BindableProperty.Create("BarItemColor", typeof(Color), typeof(TabbedPage), Color.Default);

		public static ToolbarPlacement GetToolbarPlacement(BindableObject element) => (ToolbarPlacement)element.GetValue(ToolbarPlacementProperty);
		public static void SetToolbarPlacement(BindableObject element, ToolbarPlacement value) => element.SetValue(ToolbarPlacementProperty, value);
		public static IPlatformElementConfiguration<Android, FormsElement> SetToolbarPlacement(this IPlatformElementConfiguration<Android, FormsElement> config, ToolbarPlacement value)
		{
			SetToolbarPlacement(config.Element, value);
			return config;
		}

		public static Color GetBarItemColor(BindableObject element) => (Color)element.GetValue(BarItemColorProperty);
		public static void SetBarItemColor(BindableObject element, Color value) => element.SetValue(BarItemColorProperty, value);
		public static IPlatformElementConfiguration<Android, FormsElement> SetBarItemColor(this IPlatformElementConfiguration<Android, FormsElement> config, Color value)
		{
			SetBarItemColor(config.Element, value);
			return config;
		}
	}
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
	public static class Page
	{
		public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(Page), false);
	}
}

namespace Xamarin.Forms.Xaml
{
	[Flags] public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
	public sealed class XamlCompilationAttribute : Attribute
	{
		public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
		public XamlCompilationOptions XamlCompilationOptions { get; set; }
	}

	public interface IMarkupExtension
	{
		object ProvideValue(IServiceProvider serviceProvider);
	}

	public interface IMarkupExtension<out T> : IMarkupExtension
	{
		new T ProvideValue(IServiceProvider serviceProvider);
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class XamlFilePathAttribute : Attribute
	{
		public XamlFilePathAttribute([System.Runtime.CompilerServices.CallerFilePath] string filePath = "") { FilePath = filePath; }
		public string FilePath { get; }
	}

	public class XamlParseException : Exception
	{
		public XamlParseException(string message) : base(message) { }
		public XamlParseException(string message, Exception innerException) : base(message, innerException) { }
	}
}
