// Stand-in for XLabs (Core, Ioc, Platform): the resolver, the Android device and its media picker fed by Host.Photos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using XLabs.Ioc;
using XLabs.Platform.Services.Media;

namespace XLabs
{
	public class EventArgs<T> : EventArgs
	{
		public EventArgs(T value) { Value = value; }
		public T Value { get; }
	}
}

namespace XLabs.Ioc
{
	public interface IResolver
	{
		T Resolve<T>() where T : class;
	}

	public static class Resolver
	{
		static IResolver _resolver;

		public static void SetResolver(IResolver resolver) => _resolver = resolver;

		public static T Resolve<T>() where T : class =>
			(_resolver ?? throw new InvalidOperationException("IResolver instance not set")).Resolve<T>();
	}

	// Unregistered types resolve to null.
	public class SimpleContainer : IResolver
	{
		readonly Dictionary<Type, Func<IResolver, object>> _services = new Dictionary<Type, Func<IResolver, object>>();

		public SimpleContainer Register<T>(Func<IResolver, T> create) where T : class
		{
			_services[typeof(T)] = create;
			return this;
		}

		public IResolver GetResolver() => this;

		public T Resolve<T>() where T : class => _services.TryGetValue(typeof(T), out var create) ? (T)create(this) : null;
	}
}

namespace XLabs.Platform.Device
{
	public interface IDevice
	{
		IMediaPicker MediaPicker { get; }
	}

	public class AndroidDevice : IDevice
	{
		public static IDevice CurrentDevice { get; } = new AndroidDevice();
		public IMediaPicker MediaPicker { get; } = new MediaPicker();
	}
}

namespace XLabs.Platform.Services.Media
{
	public enum CameraDevice { Rear, Front }

	public class CameraMediaStorageOptions
	{
		public CameraDevice DefaultCamera { get; set; }
		public int? MaxPixelDimension { get; set; }
		public int? PercentQuality { get; set; }
	}

	public class MediaFile
	{
		public MediaFile(string path) { Path = path; }
		public string Path { get; }
		public Stream Source => File.OpenRead(Path);
	}

	public interface IMediaPicker
	{
		Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options);
		Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options);
	}

	// Camera and gallery both return the next Host.Photos file; none queued = the user cancelled (the task is cancelled).
	public class MediaPicker : IMediaPicker
	{
		public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options) => Next(options);
		public Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options) => Next(options);

		static Task<MediaFile> Next(CameraMediaStorageOptions options)
		{
			// DefaultCamera is ignored in this stub, while XLabs uses it to open the front or rear
			// camera when taking a photo.
			var path = MediaStore.Next("XLabs", null, 100, options.MaxPixelDimension, options.PercentQuality ?? 100);
			return path == null ? Task.FromCanceled<MediaFile>(new System.Threading.CancellationToken(true)) : Task.FromResult(new MediaFile(path));
		}
	}
}

// Namespaces the app imports without using anything from them.
namespace XLabs.Forms.Controls { class Unused { } }
namespace XLabs.Platform.Services.Geolocation { class Unused { } }
namespace XLabs.Platform.Mvvm { class Unused { } }
