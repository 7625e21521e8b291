// Stand-in for Android (Android.Graphics, Android.Graphics.Drawables(.Shapes)): colours, and bitmaps, canvas, paint, paths
// and shaders whose pixel work SkiaSharp does (decode, scale, JPEG/PNG encode, drawing).
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content.Res;
using SkiaSharp;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int _argb;
		public Color(int argb) { _argb = argb; }

		public static Color Argb(int alpha, int red, int green, int blue) => new Color(alpha << 24 | red << 16 | green << 8 | blue);
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));

		// "#RRGGBB" or "#AARRGGBB"
		public static Color ParseColor(string colorString)
		{
			// In this stub, colour names such as "red" make uint.Parse throw a FormatException,
			// whereas Android also accepts a set of named colours.
			var hex = colorString.TrimStart('#');
			var v = uint.Parse(hex, NumberStyles.HexNumber);
			return new Color(unchecked((int)(hex.Length == 6 ? v | 0xFF000000 : v)));
		}

		public int ToArgb() => _argb;
		public static explicit operator int(Color color) => color._argb;
		internal SKColor ToSK() => new SKColor(unchecked((uint)_argb));
	}

	public class PorterDuff : Java.Lang.Object
	{
		/// <summary>
		/// Only one blend mode is defined here, unlike Android's PorterDuff.Mode with its full set
		/// of modes.
		/// </summary>
		public enum Mode { SrcAtop = 9 }
	}

	public class Bitmap : Java.Lang.Object
	{
		internal readonly SKBitmap Pixels;
		internal Bitmap(SKBitmap pixels) { Pixels = pixels; }

		public enum CompressFormat { Jpeg, Png }

		public int Width => Pixels.Width;
		public int Height => Pixels.Height;

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			if (dstWidth <= 0 || dstHeight <= 0) throw new System.ArgumentException("width and height must be > 0");
			var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
			return new Bitmap(src.Pixels.Resize(new SKImageInfo(dstWidth, dstHeight), sampling));
		}

		public bool Compress(CompressFormat format, int quality, Stream stream) =>
			Pixels.Encode(stream, format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, quality);

		public void Recycle() => Pixels.Dispose();
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InPurgeable { get; set; } // ignored since Android 5, as here
		}

		// null when the bytes are not an image, as on Android
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
		{
			using var codec = SKCodec.Create(new MemoryStream(data, offset, length));
			return codec == null ? null : new Bitmap(SKBitmap.Decode(codec));
		}
	}

	public class Canvas : Java.Lang.Object
	{
		readonly SKCanvas _canvas;
		public Canvas(Bitmap bitmap) { _canvas = new SKCanvas(bitmap.Pixels); }

		public int Save() => _canvas.Save();
		public void Restore() => _canvas.Restore();
		public bool ClipPath(Path path) { _canvas.ClipPath(path.Sk, SKClipOperation.Intersect, true); return !_canvas.LocalClipBounds.IsEmpty; }
		public void DrawPath(Path path, Paint paint) => _canvas.DrawPath(path.Sk, paint.Sk);
		public void DrawPaint(Paint paint) => _canvas.DrawPaint(paint.Sk);
		protected override void Dispose(bool disposing) => _canvas.Dispose();
	}

	public class Paint : Java.Lang.Object
	{
		internal readonly SKPaint Sk = new SKPaint();

		public enum Style { Fill, Stroke, FillAndStroke }

		public bool AntiAlias { get => Sk.IsAntialias; set => Sk.IsAntialias = value; }
		public bool Dither { get => Sk.IsDither; set => Sk.IsDither = value; }
		public float StrokeWidth { get => Sk.StrokeWidth; set => Sk.StrokeWidth = value; }
		public Color Color { get => new Color(unchecked((int)(uint)Sk.Color)); set => Sk.Color = value.ToSK(); }
		public void SetStyle(Style style) => Sk.Style = (SKPaintStyle)style;
		public Shader SetShader(Shader shader) { Sk.Shader = shader?.Sk; return shader; }
		protected override void Dispose(bool disposing) => Sk.Dispose();
	}

	public class Path : Java.Lang.Object
	{
		internal readonly SKPath Sk = new SKPath();

		public enum Direction { Cw, Ccw }

		public void AddCircle(float x, float y, float radius, Direction dir) =>
			Sk.AddCircle(x, y, radius, dir == Direction.Cw ? SKPathDirection.Clockwise : SKPathDirection.CounterClockwise);
		protected override void Dispose(bool disposing) => Sk.Dispose();
	}

	public class Shader : Java.Lang.Object
	{
		internal SKShader Sk;
		public enum TileMode { Clamp, Repeat, Mirror }
	}

	public class LinearGradient : Shader
	{
		public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile)
		{
			Sk = SKShader.CreateLinearGradient(new SKPoint(x0, y0), new SKPoint(x1, y1), colors.Select(c => new Color(c).ToSK()).ToArray(), positions, (SKShaderTileMode)tile);
		}
	}
}

namespace Android.Graphics.Drawables
{
	using Android.Graphics.Drawables.Shapes;

	public class Drawable : Java.Lang.Object
	{
		public Color? ColorFilterColor { get; private set; }
		public PorterDuff.Mode ColorFilterMode { get; private set; }
		/// <summary>
		/// This stub only records the colour and mode and tints nothing, whereas Android applies
		/// the filter whenever the drawable is drawn.
		/// </summary>
		public void SetColorFilter(Color color, PorterDuff.Mode mode) { ColorFilterColor = color; ColorFilterMode = mode; }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; }
	}

	public class BitmapDrawable : Drawable
	{
		/// <summary>
		/// The resources argument is ignored here, while Android uses it to set the bitmap's target
		/// density.
		/// </summary>
		public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
	}

	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable(Shape s) { Shape = s; }
		public Shape Shape { get; }
		public Paint Paint { get; } = new Paint();
	}

	public class GradientDrawable : Drawable
	{
		public int Color { get; private set; }
		public float CornerRadius { get; private set; }
		public int StrokeWidth { get; private set; }
		public Color StrokeColor { get; private set; }
		public void SetColor(int argb) => Color = argb;
		public void SetCornerRadius(float radius) => CornerRadius = radius;
		public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = color; }
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public class Shape : Java.Lang.Object { }
	public class RectShape : Shape { }
}
