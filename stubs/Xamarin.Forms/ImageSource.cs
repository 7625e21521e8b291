// Stand-in for Xamarin.Forms: ImageSource (file, uri, stream).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
	/// <summary>
	/// Unlike Xamarin.Forms, this ImageSource has no FromResource and no Cancel.
	/// </summary>
	public abstract class ImageSource : Element
	{
		public virtual bool IsEmpty => false;

		public static ImageSource FromFile(string file) => new FileImageSource { File = file };
		public static ImageSource FromUri(Uri uri)
		{
			if (!uri.IsAbsoluteUri) throw new ArgumentException("uri is relative");
			return new UriImageSource { Uri = uri };
		}
		public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = token => Task.Run(stream, token) };

		public static implicit operator ImageSource(string source)
			=> Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? FromUri(uri) : FromFile(source);
		public static implicit operator ImageSource(Uri uri) => uri == null ? null : FromUri(uri);
	}

	public sealed class FileImageSource : ImageSource
	{
		public static readonly BindableProperty FileProperty = BindableProperty.Create(nameof(File), typeof(string), typeof(FileImageSource), null);
		public string File { get => (string)GetValue(FileProperty); set => SetValue(FileProperty, value); }
		public override bool IsEmpty => string.IsNullOrEmpty(File);
		public static implicit operator FileImageSource(string file) => (FileImageSource)FromFile(file);
		public static implicit operator string(FileImageSource file) => file?.File;
		public override string ToString() => $"File: {File}";
	}

	/// <summary>
	/// Unlike Xamarin.Forms, this UriImageSource has no CachingEnabled or CacheValidity, and
	/// nothing here downloads or caches the image.
	/// </summary>
	public sealed class UriImageSource : ImageSource
	{
		public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(UriImageSource), null);
		public Uri Uri { get => (Uri)GetValue(UriProperty); set => SetValue(UriProperty, value); }
		public override bool IsEmpty => Uri == null;
		public override string ToString() => $"Uri: {Uri}";
	}

	public class StreamImageSource : ImageSource
	{
		public static readonly BindableProperty StreamProperty = BindableProperty.Create(nameof(Stream), typeof(Func<CancellationToken, Task<Stream>>), typeof(StreamImageSource), null);
		public virtual Func<CancellationToken, Task<Stream>> Stream { get => (Func<CancellationToken, Task<Stream>>)GetValue(StreamProperty); set => SetValue(StreamProperty, value); }
		public override bool IsEmpty => Stream == null;
		public override string ToString() => "Stream";
	}
}
