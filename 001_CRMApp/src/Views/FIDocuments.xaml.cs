/*
 * Code-behind for a page that collects document photos and PDFs, shows them as tappable thumbnails
 * and shares the list with its FIDocumentsViewModel. The list starts from the view model's lstDocs
 * when the view model sends a one-time "pdfImages" message. It then grows as the camera, gallery
 * and PDF handlers each add a new PDFImages item. Every change ends in AddDocumentsToGrid, which
 * rebuilds the whole thumbnail grid from lstFIDocImages and writes the list back to the view
 * model's lstImages. Tapping a thumbnail and confirming removes that item and rebuilds again,
 * while the CamAction panel serves as the menu for choosing a source.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using System.Linq;
using CRMApp.Models.FI;
using Prism.Mvvm;
using CRMApp.Interfaces;
using XLabs.Platform.Services.Media;
using CRMApp.ViewModels;
using Prism;
using Newtonsoft.Json;
using CRMApp.ServiceCalls;

using CRMApp.Models.CRM;
using Xamarin.Essentials;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FIDocuments : ContentPage
    {
        ImageSource DocImage;
        private IMediaPicker _mediaPicker;
        Grid gd;
        private readonly TaskScheduler _scheduler = TaskScheduler.FromCurrentSynchronizationContext();
        MemoryStream streamData = new MemoryStream();
        /// <summary>
        /// Working list of document items; the constructor's message handler may replace it with
        /// the view model's lstDocs, and every add or delete goes through it before the grid is
        /// rebuilt.
        /// </summary>
        List<PDFImages> lstFIDocImages = new List<PDFImages>();
        /// <summary>
        /// Item being built by the latest add; each handler assigns a fresh PDFImages before
        /// filling it, so every list entry is a separate object rather than one instance added
        /// repeatedly.
        /// </summary>
        PDFImages fidoc = new PDFImages();
        /// <summary>
        /// Wrapper whose only child is the current grid; it is cleared and refilled on each rebuild
        /// and placed in stkSubLayout.
        /// </summary>
        StackLayout stk = new StackLayout();
        FIDocumentsViewModel objDocumentsVM;
        /// <summary>
        /// Answer of the last delete confirmation; reset to false once the item is removed.
        /// </summary>
        bool res;
        public FIDocuments()
        {
            InitializeComponent();
            // The as cast gives null if the binding context is not an FIDocumentsViewModel, and
            // then the message handler and every grid rebuild would throw NullReferenceException
            // on objDocumentsVM.
            objDocumentsVM = this.BindingContext as FIDocumentsViewModel;
            MessagingCenter.Subscribe<FIDocumentsViewModel>(this, "pdfImages", (s) =>
            {
                // Unsubscribing inside the handler makes the subscription one-shot: only the first
                // "pdfImages" message loads the view model's documents, and later ones are
                // ignored.
                MessagingCenter.Unsubscribe<FIDocumentsViewModel>(this, "pdfImages");
                lstFIDocImages = objDocumentsVM.lstDocs;
                // An empty list leaves the page without a grid and without the upload alert.
                if (lstFIDocImages.Count > 0)
                {
                    AddDocumentsToGrid();
                }
            });
        }
        async void AddDocument_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Shows the CamAction choice panel and returns; picking a source is handled by
                // CameraSelected, GallerySelected, UploadDocumentPdf or CancelSelected, each of
                // which hides the panel again.
                CamAction.IsVisible = true;

                if (CamAction.IsVisible == true)
                {
                    return;
                }
                await CrossMedia.Current.Initialize();
                MemoryStream data = new MemoryStream();
                var isPhoto = await App.Current.MainPage.DisplayAlert("", "Are you picking Photo from the device", "Yes", "No");
                if (!isPhoto)
                {
                    try
                    {

                        await CrossMedia.Current.Initialize();
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await App.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                            return;
                        }

                        var iMedia = CrossMedia.Current;
                        var mediaOptions = new StoreCameraMediaOptions
                        {
                            Directory = "Sample",
                            Name = "doc.jpg",
                            CompressionQuality = 100,
                            CustomPhotoSize = 100,
                            AllowCropping = true,
                        };
                        var file = await iMedia.TakePhotoAsync(mediaOptions);

                        if (file == null)
                            return;
                        DocImage = ImageSource.FromStream(() =>
                        {
                            var stream = file.GetStream();
                            data = new MemoryStream();
                            file.GetStream().CopyTo(data);
                            file.Dispose();
                            data.ToArray();
                            return stream;
                        });
                        streamData = new MemoryStream();
                        file.GetStream().CopyTo(streamData);
                        fidoc = new PDFImages();
                        fidoc.Images = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(streamData.ToArray()));
                        fidoc.msArray = streamData.ToArray();
                        lstFIDocImages.Add(fidoc);

                    }
                    catch (Exception e1)
                    {

                    }
                }
                else
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await App.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                        return;
                    }
                    var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                        CompressionQuality = 100,
                        CustomPhotoSize = 100,
                    });
                    if (file == null)
                        return;

                    DocImage = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        data = new MemoryStream();
                        file.GetStream().CopyTo(data);
                        file.Dispose();
                        data.ToArray();
                        return stream;
                    });
                    streamData = new MemoryStream();
                    file.GetStream().CopyTo(streamData);

                    fidoc = new PDFImages();
                    fidoc.Images = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(streamData.ToArray()));
                    fidoc.msArray = streamData.ToArray();
                    lstFIDocImages.Add(fidoc);
                }
                if (lstFIDocImages.Count > 0)
                {
                    AddDocumentsToGrid();
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void AddDocumentsToGrid()
        {
            try
            {
                // IsLoading brackets the rebuild so the view model can show progress; the catch
                // clears it too, so a failure does not leave it set.
                objDocumentsVM.IsLoading = true;
                // A brand-new grid is built each time rather than updated, so thumbnail positions
                // always follow the list order after adds and deletes.
                gd = new Grid();
                gd.BackgroundColor = Color.White;
                gd.Padding = new Thickness(10, 0, 10, 2);
                gd.ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition{Width=new GridLength(3, GridUnitType.Star)},
                    new ColumnDefinition{Width=new GridLength(3, GridUnitType.Star)},
                    new ColumnDefinition{Width=new GridLength(3, GridUnitType.Star)}
                };
                int rows = 0;
                int cols = 0;
                // Both containers are cleared first so the old grid is dropped before the new one
                // is added.
                stk.Children.Clear();
                stkSubLayout.Children.Clear();
                foreach (var item in lstFIDocImages)
                {
                    Image docImg = new Image();
                    docImg.Aspect = Aspect.AspectFit;
                    docImg.HeightRequest = 150;
                    docImg.WidthRequest = 150;
                    // Thumbnails decode the base64 Images string, which holds the resized copy for
                    // photos and the raw bytes for PDFs; the factory creates a new stream each
                    // time the image loads.
                    docImg.Source = ImageSource.FromStream(() =>
                          new MemoryStream(Convert.FromBase64String(item.Images))
                    );
                    gd.Children.Add(docImg, cols, rows);
                    TapGestureRecognizer singleTap = new TapGestureRecognizer();
                    docImg.GestureRecognizers.Add(singleTap);
                    // The handler captures this loop's item and docImg, so a confirmed tap removes
                    // exactly that entry; the page is then rebuilt from scratch, which discards
                    // this grid and its recognizers.
                    singleTap.Tapped += async (s, e) =>
                    {
                        try
                        {
                            // Dims the thumbnail while the confirmation is open; No restores it,
                            // while Yes rebuilds the grid instead.
                            docImg.Opacity = 0.5;
                            var isDelete = await App.Current.MainPage.DisplayAlert("", "Are you sure.You want to delete the Document", "Yes", "No");
                            res = isDelete;
                            if (res)
                            {
                                lstFIDocImages.Remove(item);
                                res = false;

                                objDocumentsVM.lstImages = lstFIDocImages;
                                AddDocumentsToGrid();
                            }
                            else
                            {
                                docImg.Opacity = 1;
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                    };
                    // Fills three columns per row: with five items the (column, row) positions are
                    // (0,0), (1,0), (2,0), (0,1), (1,1).
                    cols = cols + 1;
                    if (cols == 3)
                    {
                        cols = 0;
                        rows = rows + 1;
                    }
                }
                stk.Children.Add(gd);

                // Publishes the current list to the view model after every rebuild, including the
                // first one triggered by the constructor message.
                objDocumentsVM.lstImages = lstFIDocImages;
                stkSubLayout.Children.Add(stk);
                objDocumentsVM.IsLoading = false;
                if (lstFIDocImages.Count > 0)
                {
                    // Not awaited, and shown on every rebuild that leaves at least one item, so it
                    // also appears after a deletion or when the constructor loads existing
                    // documents.
                    App.Current.MainPage.DisplayAlert("Alert", "Document uploaded sucessfully", "ok");
                }
            }
            catch (Exception ex)
            {
                objDocumentsVM.IsLoading = false;
            }
        }
        void CancelSelected(object sender, System.EventArgs e)
        {
            // Closes the choice panel without adding anything.
            CamAction.IsVisible = false;
        }
        async void CameraSelected(object sender, System.EventArgs e)
        {
            try
            {
                CamAction.IsVisible = false;
                // Setup only resolves _mediaPicker; the capture itself goes through CrossMedia.
                Setup();

                // CrossMedia must be initialized before its capability flags and TakePhotoAsync
                // are used.
                await CrossMedia.Current.Initialize();
                MemoryStream data = new MemoryStream();
                try
                {
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await App.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                        // Returning here, or when the capture below is cancelled, exits the whole
                        // method, so the grid is not rebuilt.
                        return;
                    }

                    var iMedia = CrossMedia.Current;
                    var mediaOptions = new StoreCameraMediaOptions
                    {
                        Directory = "Sample",
                        Name = "doc.jpg",
                        CompressionQuality = 100,
                        CustomPhotoSize = 100,
                        AllowCropping = true,
                    };
                    // Yields null when the user cancels the camera.
                    var file = await iMedia.TakePhotoAsync(mediaOptions);

                    if (file == null)
                        return;
                    DocImage = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        data = new MemoryStream();
                        file.GetStream().CopyTo(data);
                        file.Dispose();
                        data.ToArray();
                        return stream;
                    });
                    // The file's bytes are copied into a fresh MemoryStream so they can be read
                    // twice: once resized by the platform IMediaService for the base64 Images
                    // value, and once unchanged as msArray.
                    streamData = new MemoryStream();
                    file.GetStream().CopyTo(streamData);
                    fidoc = new PDFImages();
                    fidoc.Images = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(streamData.ToArray()));
                    fidoc.msArray = streamData.ToArray();
                    lstFIDocImages.Add(fidoc);

                }
                catch (Exception e1)
                {


                }
            }
            catch (Exception ex)
            {
            }
            // Also reached after a caught exception, so an existing list is redrawn even when this
            // capture failed.
            if (lstFIDocImages.Count > 0)
            {
                AddDocumentsToGrid();
            }
        }
        private void Setup()
        {
            try
            {
                // Resolves the picker once; later calls return immediately.
                if (_mediaPicker != null)
                    return;
                var device = XLabs.Ioc.Resolver.Resolve<XLabs.Platform.Device.IDevice>();
                // Prefers a DependencyService IMediaPicker and falls back to the XLabs device's
                // picker; a resolver failure is swallowed and leaves _mediaPicker null, so the
                // next call tries again.
                _mediaPicker = Xamarin.Forms.DependencyService.Get<IMediaPicker>() ?? device.MediaPicker;
            }
            catch (Exception ex)
            {

            }
        }
        async void GallerySelected(object sender, System.EventArgs e)
        {
            try
            {
                CamAction.IsVisible = false;
                Setup();
                MemoryStream data = new MemoryStream();
                await CrossMedia.Current.Initialize();
                // Checked after Initialize; on an unsupported device the user is told and nothing
                // is added.
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await App.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                    return;
                }
                // Medium asks the plugin for a scaled-down copy of the picked photo before its
                // bytes are copied and resized again below.
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium,
                    CompressionQuality = 100,
                    CustomPhotoSize = 100,
                });
                // A cancelled pick returns null and exits without rebuilding.
                if (file == null)
                    return;

                DocImage = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    data = new MemoryStream();
                    file.GetStream().CopyTo(data);
                    file.Dispose();
                    data.ToArray();
                    return stream;
                });
                streamData = new MemoryStream();
                file.GetStream().CopyTo(streamData);

                fidoc = new PDFImages();
                fidoc.Images = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(streamData.ToArray()));
                fidoc.msArray = streamData.ToArray();
                lstFIDocImages.Add(fidoc);

            }
            catch (Exception ex)
            {
            }
            // Runs when the list is non-empty whether or not this pick added an item, but not
            // after the early returns above.
            if (lstFIDocImages.Count > 0)
            {
                AddDocumentsToGrid();
            }
        }
        async void UploadDocumentPdf(object sender, EventArgs e)
        {
            CamAction.IsVisible = false;
            // The platform IMediaService supplies the chosen file's stream; its bytes are copied
            // whole into array and, unlike photos, are not resized.
            Stream PDFStream = await DependencyService.Get<IMediaService>().GetImageStreamAsync();

            byte[] array;
            using (MemoryStream ms = new MemoryStream())
            {
                PDFStream.CopyTo(ms);
                array = ms.ToArray();
            }

            fidoc = new PDFImages();
            fidoc.Images = Convert.ToBase64String(array);
            fidoc.msArray = array;
            // The upload request carries an empty ContentType, a name built from the view model's
            // DocumentType plus ".pdf" (DocumentType "Invoice" gives "Invoice.pdf") and a new
            // random TempGuid.
            TempUploadDTO uploaddto = new TempUploadDTO() { ContentType = "", FileName = objDocumentsVM.DocumentType + ".pdf", Base64Data = fidoc.Images, TempGuid = Guid.NewGuid() };
            // The temp-upload call takes the DTO as JSON and returns a string that bool.Parse
            // below must read as "True" or "False", ignoring case and surrounding spaces; any
            // other text throws FormatException.
            var isUploaded = await CRMCalls.UploadFilesToS3Temp(JsonConvert.SerializeObject(uploaddto));
            // The guid and file name sent with the upload are kept on the item alongside its
            // bytes.
            fidoc.TempGuid = uploaddto.TempGuid;
            fidoc.FileName = uploaddto.FileName;
            if (bool.Parse(isUploaded))
            {
                // Only an upload that reported success adds the item; on failure the user is
                // alerted and the list is unchanged, though any existing items are still redrawn
                // below.
                lstFIDocImages.Add(fidoc);
            }
            else
            {
                await App.Current.MainPage.DisplayAlert("Alert", "Failed to upload document.", "ok");
            }
            if (lstFIDocImages.Count > 0)
            {
                AddDocumentsToGrid();
            }
        }
    }
}
