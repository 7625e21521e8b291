/*
 * Lets the user take a photo with the rear camera or pick one from the gallery, and shows the
 * result through the bound ImageSource. Both paths first call Setup, which finds a media picker
 * once and keeps it for later calls. Taking a photo copies the captured stream to bytes, shrinks
 * it through IMediaService and displays the smaller image. Picking shows the chosen file's stream
 * directly. Capture and pick errors are written to Status as text.
 */
using CRMApp.Interfaces;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using XLabs;
using Xamarin.Forms;
using XLabs.Platform.Device;
using System.Windows.Input;
using XLabs.Ioc;
using XLabs.Platform.Services.Media;
using System.IO;
using XLabs.Platform.Mvvm;
namespace CRMApp.ViewModels
{
   public class CameraPOCViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        /// <summary>
        /// Captured at construction, so the view model must be created on a thread that has a
        /// synchronization context, normally the UI thread. TakePicture's continuation runs on this
        /// scheduler, so ImageSource and Status are set on that thread.
        /// </summary>
        private readonly TaskScheduler _scheduler = TaskScheduler.FromCurrentSynchronizationContext();
        private IMediaPicker _mediaPicker;
        private ImageSource _imageSource;
        public ICommand TakePictureCommand
        {
            get;
            set;
        }
        public ICommand SelectPictureCommand { get; set; }
        public ICommand PickPictureCommand { get; set; }
        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set
            {
                SetProperty(ref _imageSource, value);
            }
        }
        public string Status
        {
            get;
            private set;
        }

        public CameraPOCViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            
            Setup();
            
           TakePictureCommand = new Command(async () => await TakePicture(), () => true);

            PickPictureCommand = new Command(async () => await SelectPicture(), () => true);

        }

        private async Task SelectPicture()
        {
            Setup();
            // Clears the old picture before the picker opens.
            ImageSource = null;
            try
            {
                var mediaStorageOption = new CameraMediaStorageOptions
                {
                    DefaultCamera = CameraDevice.Front,
                    MaxPixelDimension = 400
                };
                var file = await _mediaPicker.SelectPhotoAsync(mediaStorageOption);

                MediaFile photo = file;
                // The factory hands back the picker's own stream each time the image is loaded.
                ImageSource = ImageSource.FromStream(() => photo.Source);
               
            }
            catch (Exception ex)
            {
                Status = ex.Message;
            }
        }

        public async Task<MediaFile> TakePicture()
        {

            byte[] barray = null;
            Setup();
            MemoryStream stMemory = new MemoryStream();
            var mediaStorageOption = new CameraMediaStorageOptions
            {
                DefaultCamera = CameraDevice.Rear,
                MaxPixelDimension = 200,
                PercentQuality = 30
            };
            // The continuation turns the picker's task into the result. A fault stores the inner
            // exception text and a cancel stores Canceled, and both return null. On success it
            // shows a resized copy and returns the media file.
            var file = await _mediaPicker.TakePhotoAsync(mediaStorageOption)
                .ContinueWith(t =>
                {
                    if (t.IsFaulted)
                        Status = t.Exception.InnerException.ToString();
                    else if (t.IsCanceled)
                        Status = "Canceled";
                    else
                    {
                        var mediaFile = t.Result;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            Stream st = mediaFile.Source; 
                            Task.Delay(500);
                            st.CopyTo(ms); barray = ms.ToArray();
                        }
                        // Resized to 100 by 100 from the bytes copied above. A new MemoryStream
                        // per load lets the image source be read more than once.
                        var resizedImage = DependencyService.Get<IMediaService>().ResizeImage(barray, 100, 100);
                        ImageSource = ImageSource.FromStream(() => new MemoryStream(resizedImage));

                        return mediaFile;
                    }
                    return null;
                }, _scheduler);
                return file;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        private void Setup()
        {
            try
            {
                // The picker is resolved once, and later calls return immediately.
                if (_mediaPicker != null)
                    return;
                var device = Resolver.Resolve<IDevice>();

                // The DependencyService picker wins, and the XLabs device picker is used only when
                // none is registered. Any failure is swallowed and leaves _mediaPicker null.
                _mediaPicker = DependencyService.Get<IMediaPicker>() ?? device.MediaPicker;
            }
            catch (Exception)
            {
            }
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
        }
    }
}
