/*
 * Builds the identity-number entry fields of the KYC page from the view model's field list and
 * ties each field's text to that view model. The constructor waits for a single "Aadhar" message
 * from the view model, copies its field and address lists, and then calls BindUDF. BindUDF makes
 * one entry per matching field, checks length as the user types, and passes values to the view
 * model's validators. Edit and scanner modes prefill some fields and lock them.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using CRMApp.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.DetailViewContact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCDetails : ContentPage
    {
        KYCDetailsViewModel objKYCDetailsVM;
        public List<OrganizationUDF> objOrgUDF = new List<OrganizationUDF>();
        public List<CountryAddress> objCountryAddrUDF = new List<CountryAddress>();
        public KYCDetails()
        {
            InitializeComponent();
            // The cast runs after InitializeComponent, so it picks up whatever BindingContext the
            // XAML set, or null if that isn't a KYCDetailsViewModel.
            objKYCDetailsVM = this.BindingContext as KYCDetailsViewModel;
            MessagingCenter.Subscribe<KYCDetailsViewModel>(this, "Aadhar", (sender) =>
            {
                // Unsubscribing first makes the handler run at most once, so later messages never
                // rebuild the fields.
                MessagingCenter.Unsubscribe<KYCDetailsViewModel>(this, "Aadhar");
                objOrgUDF = objKYCDetailsVM.lstAadharUDF;
                objCountryAddrUDF = objKYCDetailsVM.lstAddr;
                if (objOrgUDF.Count > 0)
                {
                    BindUDF();
                }
            });
        }

        void BindUDF()
        {
            try
            {

                stkAadhar.IsVisible = true;
                stkAadhar.Children.Clear();
                // Only these four field names get entries; all other fields in the list are
                // ignored here.
                foreach (var item in objOrgUDF.Where(x => x.UDF.Name == "AadarCard" || x.UDF.Name == "VoterId" || x.UDF.Name == "PANCard" || x.UDF.Name == "UDF10"))
                {
                    var entry = new CustomControls.XfxEntry()
                    {
                        Style = (Style)Application.Current.Resources["BasicXfxEntryStyle"],
                        Placeholder = (int)item.Required == 0 ? item.UDFLabel + "*" : item.UDFLabel
                    };
                    entry.TextChanged += (s, e) => {
                        item.UserAns = entry.Text;
                        // Length checks and validation run only when there is no address or the
                        // first address is for Countries.INDIA. Otherwise the text is only stored
                        // in UserAns.
                        if (objCountryAddrUDF.Count == 0 || objCountryAddrUDF.FirstOrDefault().CountryId == Countries.INDIA)
                        {
                            if (item.UDF.Name == "AadarCard")
                            {
                                if (!string.IsNullOrEmpty(item.UserAns) && item.UserAns?.Length <= 12)
                                {
                                    objKYCDetailsVM.AadhaarNo = item.UserAns;
                                    if (objKYCDetailsVM.AadhaarNo.Length == 12)
                                    {
                                        objKYCDetailsVM.ValidateAadhaar();
                                    }
                                }
                                else
                                {
                                    objKYCDetailsVM.DuplicateAadhaar = false;
                                    // Too-long input is rolled back to the old text, and empty
                                    // input is set to null. Writing entry.Text fires this handler
                                    // again. For example, typing a 13th digit restores the
                                    // 12-digit value, which then passes the check and is validated
                                    // again.
                                    entry.Text = string.IsNullOrEmpty(item.UserAns) ? null : e.OldTextValue?.ToString();
                                }
                            }
                            else if (item.UDF.Name == "VoterId")
                            {
                                if (!string.IsNullOrEmpty(item.UserAns) && item.UserAns?.Length <= 20)
                                {
                                    objKYCDetailsVM.VoterId = item.UserAns;
                                    // Validation runs for any length from 10 to 20. Shorter values
                                    // are stored without being checked.
                                    if (objKYCDetailsVM.VoterId.Length >= 10 && objKYCDetailsVM.VoterId.Length <= 20)
                                    {

                                        objKYCDetailsVM.ValidateVoter();
                                    }
                                }
                                else
                                {
                                    objKYCDetailsVM.DuplicateVoter = false;
                                    entry.Text = string.IsNullOrEmpty(item.UserAns) ? null : e.OldTextValue?.ToString();
                                }
                            }
                            else if (item.UDF.Name == "PANCard")
                            {
                                // PANNo is set before the length check, so it briefly holds an
                                // over-long value until the rollback below fires the handler
                                // again.
                                objKYCDetailsVM.PANNo = item.UserAns;
                                if (!string.IsNullOrEmpty(item.UserAns) && item.UserAns?.Length <= 10)
                                {
                                    if (objKYCDetailsVM.PANNo.Length == 10)
                                    {
                                        objKYCDetailsVM.PanCardChanged();
                                    }
                                }
                                else
                                {
                                    objKYCDetailsVM.DuplicatePan = false;
                                    entry.Text = string.IsNullOrEmpty(item.UserAns) ? null : e.OldTextValue?.ToString();
                                }


                            }
                        }
                    };
                    entry.Text = item.UserAns;
                    if (objKYCDetailsVM.isScanner && item.UDF.Name == "AadarCard")
                    {
                        // When a scan is present, the scanned value replaces both the entry text
                        // and the answer, and the field is locked.
                        entry.Text = item.UserAns = objKYCDetailsVM.scanData.auid;
                        entry.IsEnabled = false;
                    }
                    stkAadhar.Children.Add(entry);
                    // This runs after the entry is added, so edit-mode values override any value
                    // set by the scanner. Only the Aadhaar field is locked here.
                    if (objKYCDetailsVM.isEdit)
                    {
                        if (objKYCDetailsVM._editCustomer != null)
                        {
                            if (item.UDF.Name == "AadarCard")
                            {
                                entry.Text = item.UserAns = objKYCDetailsVM._editCustomer.AadharCard;
                                entry.IsEnabled = false;
                            }
                            else if (item.UDF.Name == "VoterId")
                            {
                                entry.Text = item.UserAns = objKYCDetailsVM._editCustomer.VoterId;
                            }
                        }

                    }


                }
                // PANCard is left out of this answer list, so its value reaches the view model
                // only through PANNo.
                objKYCDetailsVM.lstAnsAadharUDF = objOrgUDF.Where(x => x.UDF.Name == "AadarCard" || x.UDF.Name == "VoterId" || x.UDF.Name == "UDF10").ToList();

            }
            catch (Exception ex)
            {

            }
        }
    }
}
