/*
 * Lets the user add up to five images to a flex layout, either picked from the device gallery or
 * taken with the camera, and sends them back to the previous page on save. Each image is shown as
 * a 100 by 100 thumbnail in multiFlex, and a base64 string of a resized copy is added to
 * lstMultiDocs at the same index. Tapping a thumbnail asks for confirmation and then removes that
 * image from both collections. The save handler passes the list, the view model's document id and
 * its IsPDD flag back through Prism navigation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CRMApp.CustomControls;
using CRMApp.Interfaces;
using CRMApp.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.DetailViewContact
{
    public partial class MultipleDocsUploadPage : ContentPage
    {
        ImageSource DocImage;

        MemoryStream data = new MemoryStream();
        MemoryStream streamData = new MemoryStream();

        /// <summary>
        /// Base64 payloads, one per thumbnail and in the same order as multiFlex.Children, so a
        /// thumbnail's child index is also its list index.
        /// </summary>
        List<string> lstMultiDocs = new List<string>();

        MultipleDocsUploadPageViewModel objMultiDocViewModel;
        public MultipleDocsUploadPage()
        {
            InitializeComponent();
            // This must come after InitializeComponent, which sets the BindingContext; the as-cast
            // yields null if the context is of another type.
            objMultiDocViewModel = BindingContext as MultipleDocsUploadPageViewModel;
        }

        public async void CaptureImages(object sender, EventArgs e)
        {
            // The null-conditional makes the comparison false when Children is null, so the method
            // goes on.
            if (multiFlex.Children?.Count == 5)
            {
                await App.Current.MainPage.DisplayAlert("", "Max limit reached", "Ok");
                return;
            }
            try
            {
                // Yes picks from the gallery and No takes a new photo with the camera; apart from
                // how the file is obtained, the two branches are the same.
                if (await App.Current.MainPage.DisplayAlert("", "Are you picking file from the device", "Yes", "No"))
                {
                    // The plugin must be initialized before its support flags are read.
                    await CrossMedia.Current.Initialize();
                    MemoryStream data = new MemoryStream();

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

                    // A null file ends the method with nothing added, and returning here also
                    // skips the disposals at the end of the method.
                    if (file == null)
                    {
                        return;
                    }

                    DocImage = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        data = new MemoryStream();
                        file.GetStream().CopyTo(data);
                        file.Dispose();
                        data.Dispose();
                        return stream;
                    });

                    // Copying the whole file into streamData keeps its bytes available after the
                    // file is disposed on the next line.
                    streamData = new MemoryStream();
                    file.GetStream().CopyTo(streamData);
                    file.Dispose();

                    Image UploadedDoc = new Image();
                    UploadedDoc.Margin = new Thickness(7);
                    UploadedDoc.Aspect = Aspect.AspectFit;
                    UploadedDoc.HeightRequest = 100;
                    UploadedDoc.WidthRequest = 100;
                    var tap = new TapGestureRecognizer();
                    UploadedDoc.GestureRecognizers.Add(tap);
                    // The index is looked up when the tap happens, so deleting earlier images does
                    // not leave it stale. The list entry is removed before the child because
                    // IndexOf needs the child still in the layout. Any exception is swallowed.
                    tap.Tapped += async (s, args) =>
                    {
                        if (await App.Current.MainPage.DisplayAlert("Delete", "Are you sure to delete image", "Yes", "No"))

                        {
                            try
                            {
                                lstMultiDocs.RemoveAt(multiFlex.Children.IndexOf(UploadedDoc));
                                multiFlex.Children.Remove(UploadedDoc);
                            }
                            catch (Exception)
                            { }
                        }
                    };
                    // The thumbnail shows a copy resized to 600 by 650 by the platform's
                    // IMediaService, and this source is only read when the image loads.
                    UploadedDoc.Source = ImageSource.FromStream(() => new MemoryStream(DependencyService.Get<IMediaService>().ResizeImage(streamData.ToArray(), 600, 650)));
                    multiFlex.Children.Add(UploadedDoc);

                    // The payload is added after the child, so if resizing or encoding throws, the
                    // catch block finds one more child than list entries.
                    lstMultiDocs.Add(System.Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(streamData.ToArray())));


                }
                else
                {
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await App.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                        return;
                    }

                    // Cropping is allowed, and the photo is stored under the given directory and
                    // file name.
                    var file = await CrossMedia.Current.TakePhotoAsync(
                       new StoreCameraMediaOptions
                       {
                           Directory = "Sample",
                           Name = "test.jpg",
                           CompressionQuality = 100,
                           CustomPhotoSize = 100,
                           AllowCropping = true
                       });

                    if (file == null)
                    {
                        return;
                    }

                    DocImage = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        data = new MemoryStream();
                        file.GetStream().CopyTo(data);
                        file.Dispose();
                        data.Dispose();
                        return stream;
                    });

                    streamData = new MemoryStream();
                    file.GetStream().CopyTo(streamData);
                    file.Dispose();

                    Image UploadedDoc = new Image();
                    UploadedDoc.Aspect = Aspect.AspectFit;
                    UploadedDoc.Margin = new Thickness(7);
                    UploadedDoc.HeightRequest = 100;
                    UploadedDoc.WidthRequest = 100;
                    var tap = new TapGestureRecognizer();
                    UploadedDoc.GestureRecognizers.Add(tap);
                    tap.Tapped += async (s, args) =>
                    {
                        if (await App.Current.MainPage.DisplayAlert("Delete", "Are you sure to delete image", "Yes", "No"))

                        {
                            try
                            {

                                lstMultiDocs.RemoveAt(multiFlex.Children.IndexOf(UploadedDoc));
                                multiFlex.Children.Remove(UploadedDoc);
                            }
                            catch (Exception)
                            { }
                        }
                    };
                    UploadedDoc.Source = ImageSource.FromStream(() => new MemoryStream(DependencyService.Get<IMediaService>().ResizeImage(streamData.ToArray(), 600, 650)));
                    multiFlex.Children.Add(UploadedDoc);

                    lstMultiDocs.Add(System.Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(streamData.ToArray())));
                }

            }
            catch (Exception)
            {
                // For example, with 3 children and 2 list entries, the last thumbnail had no
                // payload added and is removed, which brings the two collections back into step.
                if (multiFlex.Children.Count > lstMultiDocs.Count)
                    multiFlex.Children.RemoveAt(multiFlex.Children.Count - 1);
                await App.Current.MainPage.DisplayAlert("", "Unable to add image", "Ok");
            }
            streamData.Dispose();
            this.data.Dispose();
        }

        /// <summary>
        /// Asks for confirmation and then navigates back with three parameters. The receiving page
        /// reads them under the keys "DocsUpload", "DocumentsID" and "IsPdd".
        /// </summary>
        private async void BtnSave_Clicked(object sender, EventArgs e)
        {
            if (await App.Current.MainPage.DisplayAlert("", "Are you sure to save images", "Yes", "No"))
            {
                // IsLoading stops a second tap from starting another navigation while one is
                // already running.
                if (objMultiDocViewModel.IsLoading == false)
                {
                    objMultiDocViewModel.IsLoading = true;
                    try
                    {
                        NavigationParameters navigationParameters = new NavigationParameters();
                        navigationParameters.Add("DocsUpload", lstMultiDocs);
                        navigationParameters.Add("DocumentsID", objMultiDocViewModel.documentId);
                        navigationParameters.Add("IsPdd", objMultiDocViewModel.IsPDD);
                        await objMultiDocViewModel._navigationService.GoBackAsync(navigationParameters);
                    }
                    catch
                    {

                    }
                    // IsLoading is reset whether or not navigation throws, because exceptions are
                    // swallowed above.
                    objMultiDocViewModel.IsLoading = false;
                }

            }
        }
    }
}
