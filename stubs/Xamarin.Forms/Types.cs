// Stand-in for Xamarin.Forms: value types (Color, Thickness, GridLength, LayoutOptions, Rectangle, Size), type converters and enums.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
	public struct Color : IEquatable<Color>
	{
		readonly bool _isDefault;
		public double R { get; }
		public double G { get; }
		public double B { get; }
		public double A { get; }
		public bool IsDefault => _isDefault;

		Color(bool isDefault) { _isDefault = isDefault; R = G = B = A = -1; }
		public Color(double r, double g, double b, double a)
		{
			_isDefault = false;
			R = Math.Clamp(r, 0, 1); G = Math.Clamp(g, 0, 1); B = Math.Clamp(b, 0, 1); A = Math.Clamp(a, 0, 1);
		}

		public Color(double r, double g, double b) : this(r, g, b, 1) { }

		public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
		public static Color FromRgb(double r, double g, double b) => new Color(r, g, b, 1);
		public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
		public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);

		public static Color FromHex(string hex)
		{
			if (hex == null) return Default;
			hex = hex.Trim().TrimStart('#');
			int v(int i, int len) => int.Parse(len == 1 ? new string(hex[i], 2) : hex.Substring(i, 2), NumberStyles.HexNumber);
			switch (hex.Length)
			{
				case 3: return FromRgb(v(0, 1), v(1, 1), v(2, 1));
				case 4: return FromRgba(v(1, 1), v(2, 1), v(3, 1), v(0, 1));
				case 6: return FromRgb(v(0, 2), v(2, 2), v(4, 2));
				case 8: return FromRgba(v(2, 2), v(4, 2), v(6, 2), v(0, 2));
				default: return Default;
			}
		}

		string ToHex()
		{
			int c(double x) => (int)Math.Round(x * 255);
			return $"#{c(A):X2}{c(R):X2}{c(G):X2}{c(B):X2}";
		}

		public static readonly Color Default = new Color(true);
		public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
		public static readonly Color White = FromRgb(255, 255, 255);
		public static readonly Color Black = FromRgb(0, 0, 0);
		public static readonly Color Gray = FromRgb(128, 128, 128);
		public static readonly Color LightGray = FromRgb(211, 211, 211);
		public static readonly Color Silver = FromRgb(192, 192, 192);
		public static readonly Color WhiteSmoke = FromRgb(245, 245, 245);
		public static readonly Color Red = FromRgb(255, 0, 0);
		public static readonly Color Green = FromRgb(0, 128, 0);
		public static readonly Color Blue = FromRgb(0, 0, 255);

		public bool Equals(Color o) => _isDefault == o._isDefault && R == o.R && G == o.G && B == o.B && A == o.A;
		public override bool Equals(object obj) => obj is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(_isDefault, R, G, B, A);
		public static bool operator ==(Color a, Color b) => a.Equals(b);
		public static bool operator !=(Color a, Color b) => !a.Equals(b);
		/// <summary>
		/// Gives the hex form #AARRGGBB (Red gives #FFFF0000) or the word Default, unlike
		/// Xamarin.Forms, whose Color.ToString lists the A, R, G and B values with hue, saturation
		/// and luminosity.
		/// </summary>
		public override string ToString() => _isDefault ? "Default" : ToHex();
	}

	public struct Thickness : IEquatable<Thickness>
	{
		public double Left { get; set; }
		public double Top { get; set; }
		public double Right { get; set; }
		public double Bottom { get; set; }
		public double HorizontalThickness => Left + Right;
		public double VerticalThickness => Top + Bottom;
		public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
		public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
		public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
		public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
		public override bool Equals(object obj) => obj is Thickness t && Equals(t);
		public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
		public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
		public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);
		public override string ToString() => $"{Left},{Top},{Right},{Bottom}";
	}

	public enum GridUnitType { Absolute, Star, Auto }

	public struct GridLength : IEquatable<GridLength>
	{
		public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
		public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);
		public double Value { get; }
		public GridUnitType GridUnitType { get; }
		public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
		public bool IsAuto => GridUnitType == GridUnitType.Auto;
		public bool IsStar => GridUnitType == GridUnitType.Star;
		public GridLength(double value) : this(value, GridUnitType.Absolute) { }
		public GridLength(double value, GridUnitType type)
		{
			if (value < 0 || double.IsNaN(value)) throw new ArgumentException("value is less than 0 or is not a number", nameof(value));
			Value = value; GridUnitType = type;
		}
		public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
		public bool Equals(GridLength o) => Value == o.Value && GridUnitType == o.GridUnitType;
		public override bool Equals(object obj) => obj is GridLength g && Equals(g);
		public override int GetHashCode() => HashCode.Combine(Value, GridUnitType);
		public override string ToString() => $"{Value}.{GridUnitType}";
	}

	public enum LayoutAlignment { Start, Center, End, Fill }

	public struct LayoutOptions
	{
		public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
		public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
		public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
		public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
		public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
		public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
		public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
		public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
		public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
		public LayoutAlignment Alignment { get; set; }
		public bool Expands { get; set; }
		public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
	}


	public struct Size
	{
		public double Width { get; set; }
		public double Height { get; set; }
		public Size(double width, double height) { Width = width; Height = height; }
		public override string ToString() => $"{Width}x{Height}";
	}

	public struct Rectangle
	{
		public double X { get; set; }
		public double Y { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
		public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
		public double Right => X + Width;
		public double Bottom => Y + Height;
		public override string ToString() => $"{X},{Y},{Width},{Height}";
	}



	public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }
	public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }
	[Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
	[Flags] public enum TextDecorations { None = 0, Underline = 1, Strikethrough = 2 }
	public enum TextAlignment { Start, Center, End }
	public enum Aspect { AspectFit, AspectFill, Fill }
	public enum StackOrientation { Vertical, Horizontal }
	public enum ScrollBarVisibility { Default, Always, Never }
	public enum SeparatorVisibility { Default, None }
	public enum ListViewSelectionMode { None, Single }
	public enum ToolbarItemOrder { Default, Primary, Secondary }
	public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }
	public enum DependencyFetchTarget { GlobalInstance, NewInstance }
	public enum FlexWrap { NoWrap, Wrap, Reverse }
	public enum FlexJustify { Start = 1, Center = 2, End = 3, SpaceBetween = 4, SpaceAround = 5, SpaceEvenly = 6 }
	public enum FlexAlignItems { Stretch = 1, Center = 2, Start = 3, End = 4 }
	public enum FlexAlignContent { Stretch = 1, Center = 2, Start = 3, End = 4, SpaceBetween = 5, SpaceAround = 6, SpaceEvenly = 7 }
	[Flags] public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = -1 }

	public abstract class TypeConverter
	{
		public virtual bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);
		public virtual object ConvertFromInvariantString(string value) => throw new NotImplementedException();
	}

	public class GridLengthTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			value = value?.Trim();
			if (string.IsNullOrEmpty(value)) throw new InvalidOperationException("Cannot convert \"\" into Xamarin.Forms.GridLength");
			if (value.Equals("auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
			if (value == "*") return GridLength.Star;
			if (value.EndsWith("*") && double.TryParse(value.TrimEnd('*'), NumberStyles.Number, CultureInfo.InvariantCulture, out var stars)) return new GridLength(stars, GridUnitType.Star);
			if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var abs)) return new GridLength(abs);
			throw new InvalidOperationException($"Cannot convert \"{value}\" into Xamarin.Forms.GridLength");
		}
	}

	public sealed class ImageSourceConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (value == null) throw new InvalidOperationException("Cannot convert null into Xamarin.Forms.ImageSource");
			return (ImageSource)value;
		}
	}
}
