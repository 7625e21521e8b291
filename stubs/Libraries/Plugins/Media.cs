// Stand-in for Xam.Plugin.Media: camera and gallery hand over the next file of Host.Photos (none queued = the user cancelled),
// scaled and re-encoded as the plugin does.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using SkiaSharp;
using Xamarin.Forms.StandIn;

namespace Plugin.Media
{
	public static class CrossMedia
	{
		public static IMedia Current { get; } = new MediaImplementation();
	}

	class MediaImplementation : IMedia
	{
		public Task<bool> Initialize() => Task.FromResult(true);
		/// <summary>
		/// Initialize and these flags give fixed true values here; in the plugin they depend on the
		/// device's camera and gallery.
		/// </summary>
		public bool IsCameraAvailable => true;
		public bool IsTakePhotoSupported => true;
		public bool IsPickPhotoSupported => true;

		public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) =>
			Task.FromResult(Photo(options.Directory, options.Name, options.PhotoSize, options.CustomPhotoSize, options.CompressionQuality));

		public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
		{
			options = options ?? new PickMediaOptions();
			return Task.FromResult(Photo(null, null, options.PhotoSize, options.CustomPhotoSize, options.CompressionQuality));
		}

		static MediaFile Photo(string directory, string name, PhotoSize size, int customPercent, int quality)
		{
			int percent = size == PhotoSize.Small ? 25 : size == PhotoSize.Medium ? 50 : size == PhotoSize.Large ? 75 : size == PhotoSize.Custom ? customPercent : 100;
			var path = MediaStore.Next(directory, name, percent, null, quality);
			return path == null ? null : new MediaFile(path);
		}
	}

	// Shared with the XLabs media picker: takes the next photo, saves it (scaled by percent / to maxSide, JPEG quality) in app storage.
	static class MediaStore
	{
		internal static string Next(string directory, string name, int percent, int? maxSide, int quality)
		{
			if (Host.Photos.Count == 0) return null;
			var source = Host.Photos.Dequeue();
			// Photos are saved under the system temp folder rather than in the device storage the
			// plugin uses, and no permission is checked first.
			var folder = Path.Combine(Path.GetTempPath(), "CRMApp.Media", directory ?? "");
			Directory.CreateDirectory(folder);
			name = name ?? Path.GetFileName(source);
			var target = Path.Combine(folder, name);
			for (int i = 1; File.Exists(target); i++)
				target = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + "_" + i + Path.GetExtension(name));
			using (var bitmap = SKBitmap.Decode(source))
			{
				if (bitmap == null || percent >= 100 && maxSide == null && quality >= 100) { File.Copy(source, target); return target; }
				float scale = percent / 100f, side = Math.Max(bitmap.Width, bitmap.Height) * scale;
				if (maxSide < side) scale *= maxSide.Value / side;
				var info = new SKImageInfo(Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale)));
				using (var scaled = bitmap.Resize(info, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)))
				using (var data = scaled.Encode(SKEncodedImageFormat.Jpeg, quality))
					File.WriteAllBytes(target, data.ToArray());
			}
			return target;
		}
	}
}

namespace Plugin.Media.Abstractions
{
	public interface IMedia
	{
		Task<bool> Initialize();
		bool IsCameraAvailable { get; }
		bool IsTakePhotoSupported { get; }
		bool IsPickPhotoSupported { get; }
		Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
		Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
	}

	public enum PhotoSize { Small, Medium, Large, Full, Custom }

	public class PickMediaOptions
	{
		public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
		public int CustomPhotoSize { get; set; } = 100;
		public int CompressionQuality { get; set; } = 100;
	}

	public class StoreCameraMediaOptions : PickMediaOptions
	{
		public string Directory { get; set; }
		public string Name { get; set; }
		public bool AllowCropping { get; set; } // no crop screen on the stand-in device
	}

	public class MediaFile : IDisposable
	{
		bool _disposed;

		public MediaFile(string path) { Path = path; }

		public string Path { get; }

		public Stream GetStream() => _disposed ? throw new ObjectDisposedException(nameof(MediaFile)) : File.OpenRead(Path);

		public void Dispose() => _disposed = true;
	}
}
