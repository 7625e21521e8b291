/*
 * Manages two editable lists on the service segment page, the inventory entries in
 * lstAssessmentServiceDTO and the income estimation entries in lstIncomeEstimationServiceDTO, and
 * collects photos into lstServiceImages. An Edit method copies a chosen DTO into bound string
 * fields, remembers its unique id, opens the popup over a dimmed background and swaps the Save
 * button for Update. The matching Update method then finds the entry by that id, parses the fields
 * back into it and resets the form. Close methods only hide the popup and clear fields, and the
 * photo methods store both a resized Base64 copy and the raw bytes.
 */
#region Using NameSpaces
using CRMApp.Interfaces;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataGrid;
using Xamarin.Forms;


#endregion
namespace CRMApp.ViewModels
{
    public partial class ServiceSegmentPageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        #region "Update Income EstimationData"
        /// <summary>
        /// Relies on UniqueIncomeEstimationServiceId having been set by
        /// EditServiceIncomeEstimationData. Each text field becomes an int through Convert.ToInt32,
        /// with empty or null giving 0, so "250" gives 250 and "" gives 0.
        /// </summary>
        void UpdateIncomeEstimationData()
        {
            try
            {


                // SingleOrDefault gives null when no entry has the id and throws when two share
                // it. A throw is absorbed by the catch, leaving the popup open.
                var objList = lstIncomeEstimationServiceDTO.SingleOrDefault(x => x.IncomeEstimationServiceUniqId == UniqueIncomeEstimationServiceId);
                if (objList != null)
                {
                    objList.Items = ItemsName;
                    // The picker index is cast straight to the enum, so the picker's order must
                    // match the order of enumUnitTypes.
                    objList.Unit = (Models.CRM.enumUnitTypes)IncomeUnitIndex;
                    // A non-numeric or out-of-range entry throws here or in a later field. Fields
                    // assigned before the failing one keep their new values, and the reset below
                    // is skipped.
                    objList.UnitSalePrice = !string.IsNullOrEmpty(UnitSalePrice) ? Convert.ToInt32(UnitSalePrice) : 0;
                    objList.RawMaterialCost = !string.IsNullOrEmpty(RawMaterialCost) ? Convert.ToInt32(RawMaterialCost) : 0;
                    objList.DirectLabourCost = !string.IsNullOrEmpty(DirectLabourCost) ? Convert.ToInt32(DirectLabourCost) : 0;
                    objList.OtherDirectCost = !string.IsNullOrEmpty(OtherDirectCost) ? Convert.ToInt32(OtherDirectCost) : 0;
                    objList.NoofUnitProducedPerDay = !string.IsNullOrEmpty(NoOfUnitPerDay) ? Convert.ToInt32(NoOfUnitPerDay) : 0;
                }

                var index = lstIncomeEstimationServiceDTO.IndexOf(objList);
                lstIncomeEstimationServiceDTO[index] = objList;

                // Hides the popup, clears every income field and puts the buttons back into Save
                // mode, ready for a new entry.
                IsInventoryVisible = false;
                ErrorServiceVisible = false;
                IsServiceSegment = false;
                IsIncomeEstimationVisible = false;
                ItemsName = string.Empty;
                IncomeUnitIndex = -1;
                UnitSalePrice = null;
                RawMaterialCost = null;
                DirectLabourCost = null;
                OtherDirectCost = null;
                NoOfUnitPerDay = null;
                IsSave = true;
                IsUpdate = false;
            }



            catch (Exception ex)
            {
                // On any failure only the loading flag is cleared, so the user still sees the form
                // with what they typed.
                IsLoading = false;
                return;
            }
        }
        #endregion
        #region "Edit Income EstimationData"
        /// <summary>
        /// Loads an income entry into the popup for editing. Numbers become strings, for example
        /// UnitSalePrice 250 becomes "250", so UpdateIncomeEstimationData can parse them back.
        /// </summary>
        void EditServiceIncomeEstimationData(IncomeEstimationServiceDTO objIncomeEstimationServiceDTO)
        {
            UniqueIncomeEstimationServiceId = objIncomeEstimationServiceDTO.IncomeEstimationServiceUniqId;
            // The enum value is used directly as the picker index, the reverse of the cast in the
            // update method.
            IncomeUnitIndex = (int)objIncomeEstimationServiceDTO.Unit;
            this.NoOfUnitPerDay = objIncomeEstimationServiceDTO.NoofUnitProducedPerDay.ToString();
            // A null Items value shows as an empty text box instead of failing.
            ItemsName = objIncomeEstimationServiceDTO.Items != null ? objIncomeEstimationServiceDTO.Items.ToString() : string.Empty;
            this.UnitSalePrice = objIncomeEstimationServiceDTO.UnitSalePrice.ToString();
            this.RawMaterialCost = objIncomeEstimationServiceDTO.RawMaterialCost.ToString();
            this.DirectLabourCost = objIncomeEstimationServiceDTO.DirectLabourCost.ToString();
            this.OtherDirectCost = objIncomeEstimationServiceDTO.OtherDirectCost.ToString();
            IsServiceSegment = true;
            IsIncomeEstimationVisible = true;
            IsInventoryVisible = false;
            // Black at half opacity dims the page behind the popup.
            ServiceSegmentBgColor = new Color(0f, 0f, 0f, 0.5f);
            IsSave = false;
            IsUpdate = true;
        }
        #endregion
        #region "Delete Item Command"

        /// <summary>
        /// Removes an inventory entry only after the user confirms. Any exception is swallowed, so
        /// a failed delete leaves the list unchanged without a message.
        /// </summary>
        async void DeleteServiceInventoryData(AssessmentServiceDTO objAssessmentServiceDTO)
        {
            try
            {
                // DisplayAlert returns true for the "Yes" button and false for "No".
                bool IsTrue = await App.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this Item?", "Yes", "No");
                if (IsTrue)
                {
                    var IndexToRemove = lstAssessmentServiceDTO.IndexOf(objAssessmentServiceDTO);
                    lstAssessmentServiceDTO.RemoveAt(IndexToRemove);
                }

            }
            catch (Exception ex)
            {

            }
        }
        #endregion
        #region "Update Service InventoryData"

        /// <summary>
        /// Inventory counterpart of UpdateIncomeEstimationData, keyed by UniqueInventoryServiceId
        /// from EditServiceInventoryData. Quantity and PurchasePrice are parsed the same way, with
        /// empty giving 0, and Items is copied unchanged.
        /// </summary>
        void UpdateInventoryData()
        {
            try
            {


                var objList = lstAssessmentServiceDTO.SingleOrDefault(x => x.ServiceInventoryUniqueId == UniqueInventoryServiceId);
                if (objList != null)
                {
                    objList.Unit = (Models.CRM.enumUnitTypes)UnitIndex;
                    objList.Items = ItemValue;
                    objList.Quantity = !string.IsNullOrEmpty(QuantityValue) ? Convert.ToInt32(QuantityValue) : 0;
                    objList.PurchasePrice = !string.IsNullOrEmpty(PurchasePriseValue) ? Convert.ToInt32(PurchasePriseValue) : 0;
                }

                var index = lstAssessmentServiceDTO.IndexOf(objList);
                lstAssessmentServiceDTO[index] = objList;

                // Closes the popup, clears the inventory fields and returns to Save mode.
                IsInventoryVisible = false;
                ErrorServiceVisible = false;
                IsServiceSegment = false;
                IsIncomeEstimationVisible = false;
                ItemValue = string.Empty;
                QuantityValue = null;
                PurchasePriseValue = null;
                UnitIndex = -1;
                IsSave = true;
                IsUpdate = false;
            }

            catch (Exception ex)
            {
                IsLoading = false;
                return;
            }
        }
        #endregion
        #region "Edit Service InventoryData"
        /// <summary>
        /// Fills the inventory popup from the chosen entry and switches to Update mode. The unit
        /// enum becomes the picker index, and the numbers become strings for later parsing.
        /// </summary>
        void EditServiceInventoryData(AssessmentServiceDTO objAssessmentServiceDTO)
        {
            UniqueInventoryServiceId = objAssessmentServiceDTO.ServiceInventoryUniqueId;
            UnitIndex = (int)objAssessmentServiceDTO.Unit;
            ItemValue = objAssessmentServiceDTO.Items;
            QuantityValue = objAssessmentServiceDTO.Quantity.ToString();
            PurchasePriseValue = objAssessmentServiceDTO.PurchasePrice.ToString();
            IsServiceSegment = true;
            IsInventoryVisible = true;
            IsIncomeEstimationVisible = false;
            ServiceSegmentBgColor = new Color(0f, 0f, 0f, 0.5f);
            IsSave = false;
            IsUpdate = true;
        }
        #endregion
        #region Service Perview Capture
        /// <summary>
        /// Raises the flag that offers the choice between gallery and camera. Both choosers and the
        /// cancel action clear it again.
        /// </summary>
        void CaptureServiceUpload()
        {
            ServiceCamAction = true;
        }
        void CancelServiceSelected()
        {
            ServiceCamAction = false;
        }
        /// <summary>
        /// Lets the user pick an existing photo and appends it to the service images.
        /// </summary>
        async void ServiceGalleryChoosen()
        {

            try
            {
                ServiceCamAction = false;
                // The media plugin must be initialized before its support flags are read.
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {

                    await App.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync(
                    new PickMediaOptions
                    {
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                        CompressionQuality = 100,
                        CustomPhotoSize = 100
                    });


                // A null file means the user cancelled, so nothing is added.
                if (file == null)
                    return;

                // The picked stream is copied into memory so the same bytes can feed both the
                // resize call and msArray.
                MemoryStream ms = new MemoryStream();
                file.GetStream().CopyTo(ms);

                // Images holds the resized picture as Base64, while msArray keeps the unresized
                // bytes.
                Servicedocs.Images = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(ms.ToArray()));
                Servicedocs.msArray = ms.ToArray();
                lstServiceImages.Add(Servicedocs);
                if (lstServiceImages.Count > 0)
                {
                    // The label shows how many images are held, so after the first image it reads
                    // 1.
                    ServiceImageLbl = lstServiceImages.Count;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same flow as ServiceGalleryChoosen, but the photo comes from the camera and cropping is
        /// allowed.
        /// </summary>
        async void ServiceCameraChoosen()
        {
            try
            {
                ServiceCamAction = false;

                await CrossMedia.Current.Initialize();

                // Stops with an alert if the device lacks a camera or cannot take photos.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await App.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Sample",
                    Name = "ITRImage.jpg",
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                    CompressionQuality = 100,
                    CustomPhotoSize = 100,
                    AllowCropping = true
                });

                if (file == null)
                    return;

                MemoryStream ms = new MemoryStream();
                file.GetStream().CopyTo(ms);

                Servicedocs.Images = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(ms.ToArray()));
                Servicedocs.msArray = ms.ToArray();
                lstServiceImages.Add(Servicedocs);
                if (lstServiceImages.Count > 0)
                {
                    ServiceImageLbl = lstServiceImages.Count;
                }

            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region "Command Methods"
        
        #region BusinessSegment
        /// <summary>
        /// Business index 0 marks the business as an eatery. Every other index, including -1 for no
        /// selection, clears the flag.
        /// </summary>
        void BusinessTypeCommand()
        {
            if (BusinessIndex == 0)
            {
                IsEatery = true;
            }
            else
                IsEatery = false;

        }
        #endregion
        #region Close Exit popup
        /// <summary>
        /// Dismisses the inventory popup and clears its fields. The lists and the Save/Update flags
        /// stay untouched, so an edit in progress is dropped without being saved.
        /// </summary>
        void CloseInventoryPopUp()
        {
            IsInventoryVisible = false;
            ErrorServiceVisible = false;
            IsServiceSegment = false;
            IsIncomeEstimationVisible = false;
            ItemValue = string.Empty;
            QuantityValue = null;
            PurchasePriseValue = null;
            UnitIndex = -1;
        }
        /// <summary>
        /// Income counterpart of CloseInventoryPopUp: it hides everything and clears the income
        /// fields only.
        /// </summary>
        void CloseIIncomePopUp()
        {
            IsInventoryVisible = false;
            ErrorServiceVisible = false;
            IsServiceSegment = false;
            IsIncomeEstimationVisible = false;
            ItemsName = string.Empty;
            IncomeUnitIndex = -1;
            UnitSalePrice = null;
            RawMaterialCost = null;
            DirectLabourCost = null;
            OtherDirectCost = null;
            NoOfUnitPerDay = null;
        }
        #endregion
        #region AddIncomeEst PopUp
        /// <summary>
        /// Opens the income popup for a new entry. IsSave and IsUpdate are left as they are, so the
        /// buttons show whichever mode was last set.
        /// </summary>
        void AddIncomeEst()
        {
            IsServiceSegment = true;
            IsIncomeEstimationVisible = true;
            IsInventoryVisible = false;
            ServiceSegmentBgColor = new Color(0f, 0f, 0f, 0.5f);
        }

        #endregion
        

        #endregion
    }
}
