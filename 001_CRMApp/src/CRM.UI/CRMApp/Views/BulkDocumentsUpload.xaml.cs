/*
 * Shows the documents a customer or vehicle needs and uploads them in bulk as JSON. The view model
 * sends either a "docs" or a "pdddocs" message; the page copies the matching list and rebuilds a
 * three-column grid with one row per document. Tapping a row's camera image opens
 * "MultipleDocsUploadPage" with that document's type and an IsPdd flag. The button serializes
 * whichever list is active and calls the matching service, with the view model's IsLoading flag
 * used as a guard against repeated taps.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using CRMApp.ViewModels;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BulkDocumentsUpload : ContentPage
	{
		/// <summary>
		/// Chooses which list the grid and the upload use; the "pdddocs" handler is the only code
		/// that sets it.
		/// </summary>
		bool pdd;
		Button btn;
		Grid gd;
		BulkDocumentsUploadViewModel objDocumentViewModel;
		ImageSource DocImage;
		MemoryStream data = new MemoryStream();
		MemoryStream streamData = new MemoryStream();
		List<TaskDocuments> lstUploadDocs = new List<TaskDocuments>();
		List<PDDTaskDocuments> lstpddUploadDocs = new List<PDDTaskDocuments>();

		public BulkDocumentsUpload()
		{
			InitializeComponent ();
			// Every handler below dereferences objDocumentViewModel, so the XAML must already have
			// set a BindingContext of this type when this line runs.
			objDocumentViewModel = this.BindingContext as BulkDocumentsUploadViewModel;
			btn = new Button { Text = "Upload Documents",TextColor=Color.White, CornerRadius=20, Margin = new Thickness(10, 0, 10, 5) };
			btn.TextColor = Color.White;
			btn.HorizontalOptions = LayoutOptions.FillAndExpand;
			btn.VerticalOptions = LayoutOptions.EndAndExpand;
			btn.Effects.Add(Effect.Resolve("Gradient.GradientButton"));
			// The button is appended after the XAML children, and EndAndExpand pushes it to the
			// bottom of stkMainLayout.
			stkMainLayout.Children.Add(btn);
			btn.Clicked += Btn_Clicked;
			// The list is replaced with a copy of lstTaskDocs on each message. The grid is only
			// rebuilt when that copy has items, so an empty list leaves the earlier grid on
			// screen.
			MessagingCenter.Subscribe<BulkDocumentsUploadViewModel>(this, "docs", (s) => 
			{
				lstUploadDocs.Clear();
				lstUploadDocs = new List<TaskDocuments>(objDocumentViewModel.lstTaskDocs);
				if(lstUploadDocs.Count > 0)
				{
					DocumentsToBeUploaded();
				}
			});
			MessagingCenter.Subscribe<BulkDocumentsUploadViewModel>(this, "pdddocs", (s) =>
			{
				lstpddUploadDocs.Clear();
                lstpddUploadDocs = new List<PDDTaskDocuments>(objDocumentViewModel.documents);
                if (lstpddUploadDocs.Count > 0)
                {
					// This is set before the rebuild so that DocumentsToBeUploaded takes the PDD
					// branch.
					pdd = true;
                    DocumentsToBeUploaded();
                }
			});

		}
		/// <summary>
		/// Clears StkSubLayout and builds a grid with star widths 4:2:4, which splits the width
		/// roughly two fifths, one fifth and two fifths. Column 0 holds the document name, column 1
		/// the camera image and column 2 the number of chosen files. Any exception ends the rebuild
		/// without a message.
		/// </summary>
		void DocumentsToBeUploaded()
		{
			try
			{
				StkSubLayout.Children?.Clear();
				gd = new Grid();
				gd.BackgroundColor = Color.White;
				gd.Padding = new Thickness(10, 0, 10, 10);
				gd.ColumnDefinitions = new ColumnDefinitionCollection();
				gd.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star) });
				gd.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) });
				gd.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star) });
				if (!pdd)
				{
					foreach (var item in lstUploadDocs)
					{
						// Stamps each document with the customer id so that the JSON sent by
						// Btn_Clicked carries it.
						item.MemberId = objDocumentViewModel.CustomerId;
						Label label = new Label();
						label.Text = AppConstants.GetEnumDescription(item.DocumentType);
						label.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
						Image img = new Image();
						Image imgcam = new Image
						{
							VerticalOptions = LayoutOptions.CenterAndExpand,
							HorizontalOptions = LayoutOptions.CenterAndExpand,
						};
						img.HeightRequest = 30;
						img.Source = "camera.png";
						img.Aspect = Aspect.Fill;
						var tapGestureRecognizerimg = new TapGestureRecognizer();
						img.GestureRecognizers.Add(tapGestureRecognizerimg);
						// The lambda captures this row's item, so each image passes its own
						// DocumentType to the upload page.
						tapGestureRecognizerimg.Tapped += async (s, e) =>
						{
							var navigationParameters = new NavigationParameters();
							navigationParameters.Add("DocumentsID", item.DocumentType);
							navigationParameters.Add("IsPdd", false);
							await objDocumentViewModel._navigationService.NavigateAsync("MultipleDocsUploadPage", navigationParameters);
						};
						imgcam.Aspect = Aspect.Fill;
						imgcam.HeightRequest = 60;
						imgcam.WidthRequest = 100;
						// The row index comes from IndexOf, and Grid.Children.Add(view, column,
						// row) creates the rows as they are needed.
						gd.Children.Add(label, 0, lstUploadDocs.IndexOf(item));
						gd.Children.Add(img, 1, lstUploadDocs.IndexOf(item));
						Label lbl = new Label();
						// Shows an empty cell while no file list exists; otherwise it shows the
						// count, for example "2" after two files are attached.
						lbl.Text = item.lstUploadFile == null ? "" : item.lstUploadFile?.Count.ToString();
						lbl.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                        gd.Children.Add(lbl, 2, lstUploadDocs.IndexOf(item));
					}
				}
				else
				{
					foreach(var item in lstpddUploadDocs)
					{
                        // PDD documents are tied to the vehicle id from bulkDocViewModel rather
                        // than to a customer.
                        item.TaskId = objDocumentViewModel.bulkDocViewModel.VehicleId;
                        Label label = new Label();
                        label.Text = AppConstants.GetEnumDescription(item.DocumentType);
                        label.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                        Image img = new Image();
                        Image imgcam = new Image
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        };
                        img.HeightRequest = 30;
                        img.Source = "camera.png";
                        img.Aspect = Aspect.Fill;
                        var tapGestureRecognizerimg = new TapGestureRecognizer();
                        img.GestureRecognizers.Add(tapGestureRecognizerimg);
                        tapGestureRecognizerimg.Tapped += async (s, e) =>
                        {
                            var navigationParameters = new NavigationParameters();
                            navigationParameters.Add("DocumentsID", item.DocumentType);
                            navigationParameters.Add("IsPdd", true);
                            await objDocumentViewModel._navigationService.NavigateAsync("MultipleDocsUploadPage", navigationParameters);
                        };
                        imgcam.Aspect = Aspect.Fill;
                        imgcam.HeightRequest = 60;
                        imgcam.WidthRequest = 100;
                        gd.Children.Add(label, 0, lstpddUploadDocs.IndexOf(item));
                        gd.Children.Add(img, 1, lstpddUploadDocs.IndexOf(item));
                        Label lbl = new Label();
                        lbl.Text = item.lstUploadFile == null ? "" : item.lstUploadFile?.Count.ToString();
                        lbl.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                        gd.Children.Add(lbl, 2, lstpddUploadDocs.IndexOf(item));
                    }
				}
				StkSubLayout.Children.Add(gd);
			}
			catch (Exception )
			{
				
			}
		}
		async void Btn_Clicked(object sender, EventArgs e)
		{
			// Taps are ignored while an upload is running, because IsLoading stays true until the
			// service call finishes.
			if(!objDocumentViewModel.IsLoading)
			{
				if (!pdd)
				{
					try
					{
						if (lstUploadDocs != null && lstUploadDocs.Count > 0)
						{
							foreach (var item in lstUploadDocs)
							{
								// Stops at the first mandatory document whose file list is null.
								// The alert names the raw enum value, not its description, and a
								// non-null but empty list passes this check.
								if (item.IsDocumentMandatory == IsDocumentMandatory.Yes && item.lstUploadFile == null)
								{
									await Application.Current.MainPage.DisplayAlert("", item.DocumentType.ToString() + " is Mandatory", "Ok");
									return;
								}
							}
						}
						objDocumentViewModel.IsLoading = true;
						string bulkDocuments = JsonConvert.SerializeObject(lstUploadDocs);
                            var result = await ServiceCalls.CRMCalls.UploadBulkDocuments(bulkDocuments);
                            // The service returns a string, and only the exact text "true" counts
                            // as success.
                            if (result == "true")
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Documents Uploaded Successfully", "Ok");
                                // The page only navigates back after a successful upload; on
                                // failure the user stays here and can try again.
                                await objDocumentViewModel._navigationService.GoBackAsync();
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Failed to upload the documents", "Ok");
                            }
					}
					catch (Exception )
					{
						await Application.Current.MainPage.DisplayAlert("", "Failed to upload the documents", "Ok");
					}
					// This runs after the success, failure and exception paths alike, so the next
					// tap is accepted.
					objDocumentViewModel.IsLoading = false;
				}
				else
				{
					try
					{
						objDocumentViewModel.IsLoading = true;
						// Unlike the task branch, the PDD branch sends its list without checking
						// for mandatory documents.
						string pddBulkDocuments = JsonConvert.SerializeObject(lstpddUploadDocs);
							var result = await ServiceCalls.CRMCalls.UploadPDDAndPDCDocuments(pddBulkDocuments);
							if (result == "true")
							{
								await Application.Current.MainPage.DisplayAlert("", "PDD Documents Uploaded Successfully", "Ok");
								// On success the page stays open and sets IsApprove on the view
								// model instead of navigating back.
								objDocumentViewModel.IsApprove = true;
							}
							else
							{
								await Application.Current.MainPage.DisplayAlert("", "Failed to upload the pdd documents", "Ok");
							}
					}
					catch(Exception ex)
					{
						objDocumentViewModel.IsLoading = false;
						await Application.Current.MainPage.DisplayAlert("", "Failed to upload the pdd documents", "Ok");
					}
					// This resets the flag after every outcome, including the catch block that has
					// already cleared it.
					objDocumentViewModel.IsLoading = false;
				}
			}
		}



	}
}
