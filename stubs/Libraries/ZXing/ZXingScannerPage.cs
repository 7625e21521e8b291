// Stand-in for ZXing.Net.Mobile (Forms): the scanner "sees" the next Host.Photos file and decodes it with ZXing.Net over SkiaSharp pixels.
using System.Collections.Generic;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.StandIn;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
	public delegate void ScanResultDelegate(Result result);

	public class ZXingScannerPage : ContentPage
	{
		readonly MobileBarcodeScanningOptions _options;

		public ZXingScannerPage(MobileBarcodeScanningOptions options = null)
		{
			_options = options ?? new MobileBarcodeScanningOptions();
		}

		public event ScanResultDelegate OnScanResult;

		public bool IsScanning { get; set; }

		public void AutoFocus() { } // the stand-in camera is always in focus

		protected override void OnAppearing()
		{
			base.OnAppearing();
			IsScanning = true;
			Device.BeginInvokeOnMainThread(Scan);
		}

		protected override void OnDisappearing()
		{
			IsScanning = false;
			base.OnDisappearing();
		}

		// A frame that holds no readable barcode gives no result, as with a real camera.
		void Scan()
		{
			if (!IsScanning || Host.Photos.Count == 0) return;
			using (var image = SKBitmap.Decode(Host.Photos.Dequeue()))
			using (var pixels = image?.Copy(SKColorType.Rgba8888))
			{
				if (pixels == null) return;
				var reader = new BarcodeReaderGeneric { AutoRotate = _options.AutoRotate ?? false };
				reader.Options.TryHarder = _options.TryHarder ?? false;
				reader.Options.PossibleFormats = _options.PossibleFormats;
				var result = reader.Decode(new RGBLuminanceSource(pixels.Bytes, pixels.Width, pixels.Height, RGBLuminanceSource.BitmapFormat.RGBA32));
				if (result != null) OnScanResult?.Invoke(result);
			}
		}
	}
}

namespace ZXing.Mobile
{
	public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);

	public class MobileBarcodeScanningOptions
	{
		public bool? AutoRotate { get; set; }
		public bool? TryHarder { get; set; }
		public List<BarcodeFormat> PossibleFormats { get; set; }
		public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; } // the stand-in camera has one resolution: the photo's
	}

	public class CameraResolution
	{
		public int Width { get; set; }
		public int Height { get; set; }
	}
}
