/*
 * Wraps the server's HTTP endpoints as static methods: each one joins AppConstants.BaseUrl
 * (BaseAWSURL for GetAppBaseURLS) with a controller/action path and a query string, then sends it
 * through the single shared RestService. Reads go out as GET through the awaited
 * GetRequestRawAsync or the blocking GetRequestRaw. Writes either post a body string the caller
 * has already built via PostRequestRaw, or carry ids in a GET query. No method here inspects the
 * response; the raw string is handed straight back. Except for GetCountofTasks, each method
 * catches any exception and returns null (LoginFailed returns nothing), so callers check for null
 * instead of catching, and nothing in the class needs one call before another.
 */
using CRMApp.Models;
using CRMApp.UtilityComponents;
using System;
using System.Threading.Tasks;
namespace CRMApp.ServiceCalls
{
    /// <summary>
    /// Every member is static, so callers use CRMCalls.Method directly; the class holds no per-call
    /// state beyond the one shared service field.
    /// </summary>
    public class CRMCalls
    {
        /// <summary>
        /// Every method below sends through this one instance; since the field is public and
        /// writable, assigning a different RestService redirects all calls at once.
        /// </summary>
        public static RestService restService = new RestService();
        /// <summary>
        /// Returns the server's raw login response string, or null when the request throws; callers
        /// decide success from that string, as nothing is checked here.
        /// </summary>
        public static async Task<string> Login(string username, string password, string imei)
        {
            try
            {
                // Each value is escaped and null becomes empty, so username "a b&c" goes out as
                // "a%20b%26c" and a null imei yields "&imei=" with no value, keeping the query
                // shape fixed.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "WebApi/Login?username=" + Uri.EscapeDataString(username ?? "") + "&password=" + Uri.EscapeDataString(password ?? "") + "&imei=" + Uri.EscapeDataString(imei ?? ""));
            }
            catch (Exception ex)
            {
                // The exception is absorbed here and control falls through to the return below,
                // which is the same null result the later methods give by returning inside the
                // catch.
                var a = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Blocking call: GetRequestRaw returns the string directly, so the calling thread waits
        /// for the reply; AppTypeId is fixed in the URL and no argument can change it.
        /// </summary>
        public static string VersionCheck()
        {
            try
            {
                return restService.GetRequestRaw(AppConstants.BaseUrl + "Account/GetAppVersion?AppTypeId=1");
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Offset and Limit are passed through as given for paging, e.g. Offset 20 with Limit 10
        /// sends "Offset=20&amp;Limit=10"; numeric filters always appear, so a zero ContactNo is
        /// sent as "ContactNo=0", not omitted.
        /// </summary>
        public static async Task<string> GetCustomersBySearchFilter(int Offset,int Limit,long ContactNo, int CIFID, string FirstName, string LastName, string Email,int DocTypeID,string DocIDNO,int contactType, string FatherName, string DOB)
        {
            try
            {
                // Several parameters go out under other query names: CIFID as CustomerId,
                // contactType as EntityType, DocTypeID as DocumentTypeId and DocIDNO as
                // DocumentIdNo; string filters are appended as they are, with a null giving an
                // empty value.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "Loan/GetCustomersBySearchFilter?Offset=" + Offset.ToString() + "&Limit=" + Limit.ToString() + "&ContactNo=" + ContactNo.ToString() + "&CustomerId=" + CIFID.ToString() + "&FirstName=" + FirstName + "&LastName=" + LastName + "&Email=" + Email + "&EntityType="+ contactType.ToString() + "&DocumentTypeId=" + DocTypeID.ToString() + "&DocumentIdNo=" + DocIDNO+ "&FatherName=" + FatherName + "&DOB=" + DOB);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Posts an already serialised contact body to SaveNewCustomerOrContact; nothing here
        /// builds or validates the body, so its format is whatever the caller produced.
        /// </summary>
        public static async Task<string> CreateContact(string cciModel)
        {
            try
            {
                // The string is handed to PostRequestRaw unchanged and its reply string returned;
                // a failure in the post lands in the catch and yields null.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/SaveNewCustomerOrContact", cciModel);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// ProductID is sent under the name ProductTypeId, and the action called is
        /// GetLoanTypesByProductType1, so renaming either side breaks the match.
        /// </summary>
        public static async Task<string> GetLoanTypesByProduct(int ProductID)
        {
            try
            {
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetLoanTypesByProductType1?ProductTypeId=" + ProductID.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetSourceNameById(int SourceID,int branch)
        {
            try
            {
                // SourceID becomes LeadSourceId and branch becomes branchId; both ints are always
                // present in the query.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetSourceNamesForSource?LeadSourceId=" + SourceID.ToString() + "&branchId=" + branch.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Sends the caller's serialised lead to SaveLeadDetails and returns the server's reply
        /// string unchanged.
        /// </summary>
        public static async Task<string> SaveLeadDetails(string LeadCreationInput)
        {
            try
            {
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/SaveLeadDetails", LeadCreationInput);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Posts to SaveNewCustomerForLead, a different action from the SaveNewCustomerOrContact
        /// used by CreateContact, though both take a prebuilt body string.
        /// </summary>
        public static async Task<string> SaveNewContactForLead(string cciModel)
        {
            try
            {
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/SaveNewCustomerForLead", cciModel);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetVehicleCreationInfo(int LeadId, int LoanTypeId)
        {
            try
            {
                // LeadId goes out as LeadDetailId, paired with LoanTypeId, to the vehicle creation
                // screen endpoint.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetVehicleCreationScreen?LeadDetailId=" + LeadId.ToString() + "&LoanTypeId=" + LoanTypeId.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetVehicleClassInfo(string MakeId)
        {
            try
            {
                // MakeId is already a string, so ToString adds nothing; a null MakeId throws
                // inside the try and the method returns null without sending anything.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "WebApi/GetVehicleClassByMakeId?VehMakeId=" + MakeId.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetVehicleVariantsByClassId(string VehClassId)
        {
            try
            {
                // Same as GetVehicleClassInfo: a null VehClassId throws on ToString, is caught,
                // and no request is made.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "WebApi/GetVehicleVariantsByClassId?VehClassId=" + VehClassId.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> SaveLeadAsset(string assetInput)
        {
            try
            {
                // Posts to the SaveLoanAsset action, not one named after this method, with the
                // body passed through as given.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/SaveLoanAsset", assetInput);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetLeads(int Offset,int Limit,int intBranchId,int intLeadOwnerId, int LeadStatusId)
        {
            try
            {
                // All five ints are always written, e.g. Offset 0, Limit 25, branch 4, owner 9,
                // status 2 gives
                // "Offset=0&Limit=25&intBranchId=4&intLeadOwnerId=9&LeadStatusId=2".
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetLeadList?Offset=" + Offset.ToString() + "&Limit=" + Limit.ToString() + "&intBranchId=" + intBranchId.ToString() + "&intLeadOwnerId=" + intLeadOwnerId.ToString() + "&LeadStatusId=" + LeadStatusId.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetCustomerDetails(int ID,bool isEnquiry)
        {
            try
            {
                // bool.ToString yields "True" or "False", so isEnquiry reaches the server
                // capitalised; ID is sent as CustomerId.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetCustomerDetails?CustomerId=" + ID.ToString()+ "&isEnquiry=" + isEnquiry.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static string GetLeadOwners(int branch)
        {
            try
            {
                // Blocking like VersionCheck; the thread waits on GetRequestRaw for the owners of
                // the given branchId.
                return restService.GetRequestRaw(AppConstants.BaseUrl + "LeadDetail/GetLeadOwners?branchId=" + branch.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static string GetCustomersByLeadDetailId(int LeadDetailId)
        {
            try
            {
                // Also blocking; returns the raw customer list for one LeadDetailId or null on any
                // exception.
                return restService.GetRequestRaw(AppConstants.BaseUrl + "LeadDetail/GetCustomersByLeadDetailId?LeadDetailId=" + LeadDetailId.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetPendingFI(int TaskDataId)
        {
            try
            {
                // Calls GetCustomersForFieldTVRInvestigation with the TaskDataId, so what comes
                // back is the customer list of that action, whatever this method is called.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetCustomersForFieldTVRInvestigation?TaskDataId=" + TaskDataId.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> SaveFI(string FIInput)
        {
            try
            {
                // Posts the caller's field investigation body to SaveCustomerFieldInvestigation.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/SaveCustomerFieldInvestigation", FIInput);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetCRMDashboard()
        {
            try
            {
                // No arguments: the request URL is fixed, and anything that varies by user must
                // come from RestService or the server side.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetDashBoardAPIsForCRM");
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> SaveContactNote(string NoteInput)
        {
            try
            {
                // Posts the note body to SaveContactNotes and passes back the reply string.
                return await restService.PostRequestRaw(AppConstants.BaseUrl+ "LeadDetail/SaveContactNotes", NoteInput);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetLeadViewDetails(int LeadDetailId)
        {
            try
            {
                // Fetches the lead view for one LeadDetailId; the id is written with ToString, so
                // a negative value is sent with its minus sign.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetLeadViewDetails?LeadDetailId=" + LeadDetailId.ToString());
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Links a customer to a lead through a GET whose query carries all three ids; no body is
        /// sent.
        /// </summary>
        public static async Task<string> AddExistingCustomertoLead(int CustomerId, int LeadDetailId, int BorrowerTypeId)
        {
            try
            {
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/AddExistingCustomertoLead?CustomerId=" + CustomerId.ToString() + "&LeadDetailId=" + LeadDetailId.ToString() + "&BorrowerTypeId=" + BorrowerTypeId.ToString());
            }
            catch (Exception e)
            {
                // This catch returns null directly instead of falling through; the caller sees the
                // same null either way.
                return null;
            }
        }

        public static async Task<string> UpdateRelationToBorrower(int LeadCustomerId, int RelationType)
        {
            try
            {
                // Like AddExistingCustomertoLead, the change is requested with a GET, carrying
                // LeadCustomerId and RelationType as query values.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/UpdateRelationToBorrower?LeadCustomerId=" + LeadCustomerId.ToString() + "&RelationType=" + RelationType.ToString());
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public static string GetAllRelationsByOrgId()
        {
            try
            {
                // Blocking and parameterless; the interpolated string yields the same URL as
                // concatenation would.
                return restService.GetRequestRaw($"{AppConstants.BaseUrl}LeadDetail/GetAllRelationsByOrgId");
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public static async Task<string> SaveLoanIncome(string objPLAsset)
        {
            try
            {
                // Posts the body to SaveLoanIncome; the parameter's name aside, the string is sent
                // as it arrives.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/SaveLoanIncome", objPLAsset);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static string GetCollateralCategoryTypes(int CollateralTypeId)
        {
            try
            {
                // Blocking; the int is appended by string concatenation, so CollateralTypeId 3
                // gives "?CollateralTypeId=3".
                return restService.GetRequestRaw($"{AppConstants.BaseUrl}LeadDetail/GetCollateralCategoryTypes?CollateralTypeId=" + CollateralTypeId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetListOfCollateralsByLeadDetailId(int LeadDetailId)
        {
            try
            {
                // Returns the raw collateral list for one lead, or null if the request throws.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetListOfCollateralsByLeadDetailId?LeadDetailId=" + LeadDetailId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> AddorUpdateCollateral(string objCollateral)
        {
            try
            {
                // One action serves this call whether the body describes a new collateral or a
                // changed one; the method itself does not tell the two apart.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}LeadDetail/AddorUpdateCollateral", objCollateral);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// With the default argument the URL ends "questionSetId=0"; callers who omit the id still
        /// send a value.
        /// </summary>
        public static async Task<string> GetAllQuestionsByQuestionsetID(int questionSetID = 0)
        {
            try
            {
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetAllQuestionsByQuestionSetID?questionSetId=" + questionSetID);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public static async Task<string> GetEnquirySettings(int productTypeId, int loanTypeId,int loanSegmentId,int organizationId)
        {
            try
            {
                // All four ids are always appended in the order ProductTypeId, LoanTypeId,
                // LoanSegmentId, OrganizationId.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetEnquirySettings?ProductTypeId=" + productTypeId+"&LoanTypeId="+loanTypeId+"&LoanSegmentId="+loanSegmentId+"&OrganizationId="+organizationId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> SaveEnquiryFormAndAns(string objEnquiryQuestions)
        {
            try
            {
                // Posts the enquiry form and answers body to the AddEnquiryandQuestions action.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}LeadDetail/AddEnquiryandQuestions", objEnquiryQuestions);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetAllEnquiries()
        {
            try
            {
                // Parameterless GET of all enquiries; no paging arguments exist on this call.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetAllEnquiries");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetEnquiryDetailsById(int EnquiryId)
        {
            try
            {
                // Fetches one enquiry by EnquiryId and returns its raw reply string.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetEnquiryDetailsById?EnquiryId=" + EnquiryId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetCustomerByIdentifier(string IdNumber,CustomerIdentifier IdType)
        {
            try
            {
                // IdType is cast to int, so the enum's numeric value is sent, not its name; a null
                // IdNumber concatenates as empty, giving "IdNumber=&IdType=...".
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetCustomerByIdentifier?IdNumber=" + IdNumber + "&IdType=" + (int)IdType);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetQuestionSetById(int QuestionSetId)
        {
            try
            {
                // Fetches one question set; the query name is lower-camel questionSetId, the same
                // spelling used by GetAllQuestionsByQuestionsetID.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetQuestionSetById?questionSetId=" + QuestionSetId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public static async Task<string> GetUDFFormJsonData(int ProductTypeId,int LoanTypeId,int LoanSegmentId,int FormTypeId,int LeadId)
        {
            try
            {
                // LeadId goes out under the name LeadDetailId, after the product, loan type,
                // segment and form type ids.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetUDFFormJsonData?ProductTypeId=" + ProductTypeId +"&LoanTypeId="+LoanTypeId+"&LoanSegmentId="+LoanSegmentId+"&FormTypeId="+FormTypeId+"&LeadDetailId="+LeadId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        
        public static async Task<string> AddLeadOtherDetails(string leadOtherDetailsViewModel)
        {
            try
            {
                // Posts the caller's lead other-details body to AddLeadOtherDetails.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}LeadDetail/AddLeadOtherDetails", leadOtherDetailsViewModel);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// This method has no try/catch, so any exception from GetRequestRawAsync surfaces at the
        /// caller's await instead of becoming null.
        /// </summary>
        public static async Task<string> GetCountofTasks()
        {
            return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetCountofTasks");
        }

        public static async Task<string> GetTags(int EntityType)
        {
            try
            {
                // EntityType is sent as a plain int; its meaning is defined by the server.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetTags?EntityType=" + EntityType);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetCustomerAddressByPinCode(int Pincode)
        {
            try
            {
                // Uses the WebApi controller; GetAddressByPinCode further down asks the LeadDetail
                // controller for a pincode instead.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "WebApi/GetCustomerAddressByPinCode?Pincode=" + Pincode);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetSchemeTypesByProductType(int ProductTypeId, int BranchId)
        {
            try
            {
                // Sends ProductTypeId and BranchId as the scheme-type filter.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetSchemeTypesByProductType?ProductTypeId=" + ProductTypeId + "&BranchId="+ BranchId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Blocking; Code is appended straight after BaseAWSURL with no separator or escaping added
        /// here, so BaseAWSURL must already end where Code should begin.
        /// </summary>
        public static string GetAppBaseURLS(string Code)
        {
            try
            {
                return restService.GetRequestRaw(AppConstants.BaseAWSURL + Code);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetCentresByBranchId(int branchId)
        {
            try
            {
                // Centres are looked up by branchId on the WebApi controller.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "WebApi/GetCentresByBranchId?branchId=" + branchId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetAllCustomerUDFs(int OrganizationId)
        {
            try
            {
                // Asks the Loan controller for every customer UDF of one organisation.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "Loan/GetAllCustomerUDFs?OrganizationId="+OrganizationId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetEnquirySettingsConfig(int organizationId)
        {
            try
            {
                // organizationId is written with ToString; the output equals plain concatenation.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetEnquirySettingsConfig?organizationId="+organizationId.ToString());
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Reports a failed login. The request is made with the blocking GetRequestRaw and its
        /// reply is dropped; exceptions are swallowed, and the Task carries no result.
        /// </summary>
        public static async Task LoginFailed(string UserName, string IMEI)
        {
            try
            {
                restService.GetRequestRaw(AppConstants.BaseUrl + "WebApi/LoginFailed?UserName=" + UserName + "&IMEI=" + IMEI);
            }
            catch (Exception ex)
            {
            }
        }
        public static async Task<string> GetCountryAddressUDF(int OrganizationId)
        {
            try
            {
                // The action called is GetAllCountryAddresses, keyed by OrganizationId.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetAllCountryAddresses?OrganizationId=" + OrganizationId);
            }
            catch(Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Blocking. With every default the query is "Countryid=-1&amp;Stateid=-1&amp;Town=", so
        /// the filters are always present, even when empty.
        /// </summary>
        public static string GetCountryAddrAreas(int Countryid=-1, int Stateid = -1, string Town="")
        {
            try
            {
                return restService.GetRequestRaw(AppConstants.BaseUrl + "LeadDetail/GetAllAreaOrgs?Countryid=" + Countryid + "&Stateid=" + Stateid + "&Town=" + Town);
            }
            catch (Exception ex)
            {
                
                return  null;
            }
        }

        public static string GetAllCategories()
        {
            try
            {
                // Blocking and parameterless fetch of all categories from the WebApi controller.
                return restService.GetRequestRaw(AppConstants.BaseUrl + "WebApi/GetAllCategories");
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        public static async Task<string> SavePropertyLoanAsset(string objPropertyAsset)
        {
            try
            {
                // Posts the property asset body to SavePropertyLoanAsset; the vehicle path above
                // uses SaveLoanAsset instead.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/SavePropertyLoanAsset", objPropertyAsset);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> UpdateGuarantorType(int LeadCustomerId, int GuarantorType)
        {
            try
            {
                // Another update carried by GET, with LeadCustomerId and GuarantorType as query
                // values.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/UpdateGuarantorType?LeadCustomerId=" + LeadCustomerId.ToString() + "&GuarantorType=" + GuarantorType.ToString());
            }
            catch (Exception e)
            {
                return null;
            }
        }
        public static async Task<string> GetDealer(int BranchId)
        {
            try
            {
                // Calls GetDealerByBranchId with the given BranchId.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetDealerByBranchId?BranchId=" + BranchId);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }
        public static async Task<string> GetApprovalTaskView(int WorkflowDataId, int TaskId)
        {
            try
            {
                // Calls GetApprovalWithoutCETask with WorkflowDataId and TaskId, both written with
                // ToString.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetApprovalWithoutCETask?WorkflowDataId=" + WorkflowDataId.ToString() + "&TaskId=" + TaskId.ToString());
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public static async Task<string> ApprovalTaskPostWithoutCE(string objTaskAproval)
        {
            try
            {
                // Posts the caller's approval body to ApprovalTaskPostWithoutCE; it pairs with
                // GetApprovalTaskView, which fetches the same task type.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/ApprovalTaskPostWithoutCE", objTaskAproval);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetPendingTaskListByType(int workflowDataEntityType,int Offset,int Limit)
        {
            try
            {
                // Pages pending tasks of one entity type, e.g. type 2, Offset 0, Limit 20 gives
                // "workflowDataEntityType=2&Offset=0&Limit=20".
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetPendingTaskListByType?workflowDataEntityType=" + workflowDataEntityType + "&Offset=" + Offset.ToString() + "&Limit=" + Limit.ToString());
            }
            catch(Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetPendingTaskListTileCount()
        {
            try
            {
                // Parameterless count request that returns the raw tile count string.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetPendingTaskListTileCount");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetBankDetailsBySearch(string strSearch)
        {
            try
            {
                // strSearch is sent as SearchText; an empty string gives "SearchText=" with
                // nothing after it.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetAllBankDetailsByText?SearchText=" + strSearch);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> ApproveTask(int taskId, string comments = "")
        {
            try
            {
                // Calls _BulkFieldInvestigationTaskPost with only the task id, sent as
                // intTaskDataId.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "WebApi/_BulkFieldInvestigationTaskPost?intTaskDataId=" + taskId.ToString());
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> GetVehicleByRegistrationNumber(string registrationNo)
        {
            try
            {
                // Vehicle lookup by RegistrationNumber; returns null on a caught exception, just
                // as on other failures.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetVehicleByRegistrationNumber?RegistrationNumber=" + registrationNo);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> GetBankDetailsById(int bankDetailId)
        {
            try
            {
                // Fetches one bank detail record by BankDetailId.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetBankDetailsByBankDetailID?BankDetailId=" + bankDetailId);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> GetNotesById(int Id,int typeId)
        {
            try
            {
                // typeId is sent under the name EntityTypeId, alongside Id.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetNotesById?Id="+Id+"&EntityTypeId="+ typeId);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> GetAllWorkflowDataIds()
        {
            try
            {
                // Calls the GetBulkDocData action, whatever the method name suggests; it takes no
                // arguments.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetBulkDocData");
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> GetBulkDocumentByEntityId(int entityId, int EntityType)
        {
            try
            {
                // Sends EntityId and EntityType as bulk document filters.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetBulkDocumentByEntityId?EntityId="+ entityId+"&EntityType="+EntityType);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> GetProposedAmountForCustomer(int customerId)
        {
            try
            {
                // Calls InitiateLeadDetailsForMobile with CustomerId, and the reply is whatever
                // that action returns.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/InitiateLeadDetailsForMobile?CustomerId=" + customerId);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> DeleteLeadDetail(int leadId)
        {
            try
            {
                // Deletion is requested by GET with the lead id sent as LeadDetailId.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/DeleteLeadDetail?LeadDetailId=" + leadId);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> GetCustomerBankUpdateTasksData()
        {
            try
            {
                // Parameterless fetch of the bank update task data.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetCustomerBankUpdateTasksData");
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        public static async Task<string> GetCustomerBankModelByEntityId(int entityId, int taskdataId)
        {
            try
            {
                // taskdataId is sent as taskDataId, next to EntityId.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetCustomerBankModelByEntityId?EntityId="+ entityId +"&taskDataId="+ taskdataId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public static async Task<string> ApprovalCustomerBankUpdateTask(string data)
        {
            try
            {
                // Posts the approval body to ApprovalCustomerBankUpdateTask.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/ApprovalCustomerBankUpdateTask", data);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public static async Task<string> VerifyCustomerBankAccount(string data)
        {
            try
            {
                // Uses the Workflow controller, not LeadDetail, for bank account verification.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "Workflow/VerifyCustomerBankAccount", data);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetCustomerDedupeCheck(string IdNumber, CustomerIdentifier IdType, int EntityTypeId)
        {
            try
            {
                // Like GetCustomerByIdentifier, IdType is cast to int; the interpolation turns a
                // null IdNumber into an empty value.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetCustomerDedupeCheck?IdNumber={IdNumber}&IdType={(int)IdType}&EntityTypeId={EntityTypeId}");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetAllUploadDocumentTypesByProductId(int ProdId)
        {
            try
            {
                // ProdId is interpolated under the same name.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetAllUploadDocumentTypesByProductId?ProdId={ProdId}");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetRegExValidators()
        {
            try
            {
                // Parameterless fetch of the validator patterns; the method returns them as one
                // raw string.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetRegExValidators");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Decimals and ints use the current culture's ToString, so under an invariant or English
        /// culture Principal 100000 and YearlyInterest 12.5 appear as
        /// "Principal=100000&amp;YearlyInterest=12.5".
        /// </summary>
        public static async Task<string> GetEMIAmount(decimal Principal, decimal YearlyInterest, int Duration,int EMIType, int InstallmentType, int DaysInYear)
        {
            try
            {
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}Utility/GetEMIAmount?Principal=" + Principal + "&YearlyInterest=" + YearlyInterest + "&Duration=" + Duration + "&EMIType=" + EMIType + "&InstallmentType=" + InstallmentType + "&DaysInYear=" + DaysInYear);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetPDDDocumentsTask()
        {
            try
            {
                // Parameterless fetch from the Workflow controller.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}Workflow/GetPDDDocumentsTask");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> CompletePDDDocumentsTask(int TaskDataId, string Comments)
        {
            try
            {
                // Only Comments is escaped, and null becomes empty, so "ok & done" goes out as
                // "ok%20%26%20done" and cannot split the query.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}Workflow/CompletePDDDocumentsTask?TaskDataId=" + TaskDataId + "&Comments=" + Uri.EscapeDataString(Comments ?? ""));
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetCustomerDetailsById(int customerId,bool IsEnquiry=true)
        {
            try
            {
                // Interpolating a bool gives "True" or "False"; with the default the URL ends
                // "IsEnquiry=True".
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}Customer/GetCustomerDetailsById?CustomerId={customerId}&IsEnquiry={IsEnquiry}");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetCustDocURL(int uploadDocumentId)
        {
            try
            {
                // Fetches a document URL by UploadDocumentId on the Customer controller.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}Customer/GetCustDocURL?UploadDocumentId=" + uploadDocumentId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> UpdateContact(string data)
        {
            try
            {
                // Posts the updated contact body to Customer/UpdateContact.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}Customer/UpdateContact", data);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> UploadPDDAndPDCDocuments(string data)
        {
            try
            {
                // Posts to WebApi/AddVehicleDocs, the action this upload actually reaches.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}WebApi/AddVehicleDocs", data);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> UploadBulkDocuments(string data)
        {
            try
            {
                // Posts the bulk document body to WebApi/UploadBulkDocuments.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}WebApi/UploadBulkDocuments", data);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetCustomersUnderRepair()
        {
            try
            {
                // Parameterless fetch from the Customer controller.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}Customer/GetCustomersUnderRepair");
            }catch(Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetVendorsLeadSource()
        {
            try
            {
                // Calls the Loan controller action spelled GetVendoreLeadSource; the URL must keep
                // that spelling.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}Loan/GetVendoreLeadSource");
            }catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetPendingOTPApprovalTaskList(int Offset, int Limit,bool isFromMFIApp=false)
        {
            try
            {
                // isFromMFIApp goes out as "True" or "False"; the default gives
                // "isFromMFIApp=False".
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetPendingOTPApprovalTaskList?Offset=" + Offset + "&Limit=" + Limit +"&isFromMFIApp=" + isFromMFIApp);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetOTPTaskDetailsByWorkflowId(int WorkflowDataId, int TaskDataId, bool isFromMFIApp = false)
        {
            try
            {
                // Sends both ids and the same capitalised flag as the task list call.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetOTPTaskDetailsByWorkflowId?WorkflowDataId=" + WorkflowDataId + "&TaskDataId=" + TaskDataId + "&isFromMFIApp=" + isFromMFIApp);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> RequestOTP(int WorkflowDataId, int EntityId,
                                                        EvtatoEntities EntityType, long MobileNo, int CustomerId,
                                                        int? OTPId, bool IsOTPRequested = false)
        {
            try
            {
                // EntityType is an enum concatenated as is, so its member name is sent, not its
                // number (an undefined value gives digits); a null OTPId leaves "OTPId=" empty;
                // IsOTPRequested defaults to False here.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/RequestOTP" +
                                                            "?WorkflowDataId=" + WorkflowDataId +
                                                            "&EntityId=" + EntityId +
                                                            "&EntityType=" + EntityType +
                                                            "&MobileNo=" + MobileNo +
                                                            "&CustomerId=" + CustomerId +
                                                            "&OTPId=" + OTPId +
                                                            "&IsOTPRequested=" + IsOTPRequested
                                                            );
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> VerifyOTP(int WorkflowDataId,  int EntityId,
                                                        EvtatoEntities EntityType, long MobileNo, int CustomerId,
                                                        int? OTPId, bool IsOTPRequested = true)
        {
            try
            {
                // Same query shape as RequestOTP, but IsOTPRequested defaults to true, so a call
                // that leaves it out sends "IsOTPRequested=True".
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/VerifyOTP" +
                                                            "?WorkflowDataId=" + WorkflowDataId +
                                                            "&EntityId=" + EntityId +
                                                            "&EntityType=" + EntityType +
                                                            "&MobileNo=" + MobileNo +
                                                            "&CustomerId=" + CustomerId +
                                                            "&OTPId=" + OTPId +
                                                            "&IsOTPRequested=" + IsOTPRequested
                                                            );
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The parameter order differs from RequestOTP and VerifyOTP (OTPId second and
        /// non-nullable, MobileNo after CustomerId), so positional callers must follow this
        /// signature.
        /// </summary>
        public static async Task<string> ResendOTP(int WorkflowDataId, int OTPId, int EntityId, EvtatoEntities EntityType, int CustomerId, long MobileNo, bool IsOTPRequested = true)
        {
            try
            {
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/ResendOTP" +
                                                            "?WorkflowDataId=" + WorkflowDataId +
                                                            "&OTPId=" + OTPId +
                                                            "&EntityId=" + EntityId +
                                                            "&EntityType=" + EntityType +
                                                            "&CustomerId=" + CustomerId +
                                                            "&MobileNo=" + MobileNo +
                                                            "&IsOTPRequested=" + IsOTPRequested
                                                            );
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> VerifyCustomerOTP(string objOTPValidationTaskModal)
        {
            try
            {
                // Posts the OTP validation body to VerifyCustomerOTP.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}LeadDetail/VerifyCustomerOTP", objOTPValidationTaskModal);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> ApproveOTPValidationTaskPost(string objOTPValidationTaskModal)
        {
            try
            {
                // Sends the same kind of body to OTPValidationTaskPost, the action that completes
                // the task.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}LeadDetail/OTPValidationTaskPost", objOTPValidationTaskModal);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> IsHolidayManagementEnabled(int schemeid)
        {
            try
            {
                // schemeid is sent as SchemeId to IsHolidayMenuinLeadDetailEnabled; the reply
                // string is returned without being turned into a bool.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/IsHolidayMenuinLeadDetailEnabled?SchemeId=" + schemeid);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        public static async Task<string> CrifRespOrginalReport(int CBAId, int CustId)
        {
            try
            {
                // Sends CBAId and CustId to the Customer controller's CrifRespOrginalReport
                // action.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}Customer/CrifRespOrginalReport?CBAId=" + CBAId + "&CustId=" + CustId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetPurposeOfLoanByOrgId()
        {
            try
            {
                // Parameterless; the organisation is not passed here.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetPurposeOfLoanByOrgId");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetLoanSubSegmentsBySegmentId(int LoanSegmentId)
        {
            try
            {
                // Returns the sub-segments for one LoanSegmentId.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetLoanSubSegmentsBySegmentId?LoanSegmentId=" + LoanSegmentId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetProductCategoryByOrgId()
        {
            try
            {
                // Parameterless fetch of product categories.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetProductCategoryByOrgId");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetCustomerGuarrantorLimit()
        {
            try
            {
                // Parameterless fetch; the action name keeps its double r.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetCustomerGuarrantorLimit");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> SetEnquiryStatus(int EnquiryId,EnquiriesStatus StatusId)
        {
            try
            {
                // StatusId is an enum concatenated directly, so its member name is sent, unlike
                // the int casts used for IdType.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}Enquiry/SetEnquiryStatus?EnquiryId="+EnquiryId+"&StatusId="+StatusId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> SetCustomerMappingByEnquiryId(string objCustomerEnquiry)
        {
            try
            {
                // Posts the mapping body to Enquiry/SetCustomerMappingByEnquiryId.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}Enquiry/SetCustomerMappingByEnquiryId", objCustomerEnquiry);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetLeadDetailReferences(int LeadID, int RefType)
        {
            try
            {
                // LeadID becomes LeadDetailId and RefType becomes ReferenceType in the query.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetLeadDetailReferences?LeadDetailId=" + LeadID + "&ReferenceType=" + RefType);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> SaveBusinessDetailData(string objBusingessLeadDetailModel)
        {
            try
            {
                // Posts the business detail body to SaveBusinessDetailData.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}LeadDetail/SaveBusinessDetailData", objBusingessLeadDetailModel);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> DeleteBusinessDetailDataById(int leadReferenceID)
        {
            try
            {
                // Deletion by GET; leadReferenceID is sent under the short name Id.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/DeleteBusinessDetailDataById?Id=" + leadReferenceID);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetEnquiryByEnquiryFilter(string objenquiryFilterDTO)
        {
            try
            {
                // The filter travels as a posted body, not in the query, so its fields are not
                // limited by URL encoding here.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}Enquiry/GetEnquiryByEnquiryFilter", objenquiryFilterDTO);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetAddressByPinCode(int Pincode)
        {
            try
            {
                // LeadDetail controller lookup; compare GetCustomerAddressByPinCode, which uses
                // WebApi.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetAddressByPinCode?Pincode=" + Pincode);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetPostofficeByPinCode(int Pincode)
        {
            try
            {
                // Returns the post offices for a pincode as a raw string.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetPostofficeByPinCode?Pincode=" + Pincode);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> SaveServiceSegmentData(string objServiceSegmentData)
        {
            try
            {
                // Posts to CAM/SaveLeadCAMData, the action this method actually reaches.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}CAM/SaveLeadCAMData", objServiceSegmentData);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> TVRApproveTask(int taskId, string comments = "")
        {
            try
            {
                // Calls _BulkTVRInvestigationTaskPost with only the task id, as ApproveTask does
                // for the field investigation action.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "WebApi/_BulkTVRInvestigationTaskPost?intTaskDataId=" + taskId.ToString());
            }
            catch (Exception ex)
            {
                
            }
            return null;
        }

        public static async Task<string> GetSegmentByLeadDetailId(int EntityId)
        {
            try
            {
                // EntityId is sent under the name Id.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetSegmentByLeadDetailId?Id=" + EntityId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetQuestionSetDataByAnswerID(int QuestionAnswerID)
        {
            try
            {
                // Sends questionAnswerId in lower camel case.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetQuestionSetDataByAnswerID?questionAnswerId="+ QuestionAnswerID);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetBulkCibilScoreData(string CreditBureauInputData)
        {
            try
            {
                // Posts the bureau input body to CibilAPI/GetBulkCibilScore.
                return await restService.PostRequestRaw($"{AppConstants.BaseUrl}CibilAPI/GetBulkCibilScore", CreditBureauInputData);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetInsuranceCompanyDetails()
        {
            try
            {
                // Calls GetInsuranceCompaniesByOrganization without arguments.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetInsuranceCompaniesByOrganization");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetCustomerCreditBureauAudits(int CustomerId)
        {
            try
            {
                // Returns the credit bureau audit records for one CustomerId.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetCustomerCreditBureauAudits?CustomerId="+ CustomerId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetLeadCAMDataForEdit(int LeadDetailId)
        {
            try
            {
                // Reads from CAM/GetLeadCAMData, the source that SaveServiceSegmentData writes to.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}CAM/GetLeadCAMData?LeadDetailId="+ LeadDetailId);
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        public static async Task<string> GetPropertyVistTaskData(string workflowDataEntityTypeId,int TaskTypeid)
        {
            try
            {
                // Calls GetPendingTaskListByTypeCategory; the string type id is appended as given
                // and TaskTypeid keeps its spelling.
                return await restService.GetRequestRawAsync($"{AppConstants.BaseUrl}LeadDetail/GetPendingTaskListByTypeCategory?workflowDataEntityType=" + workflowDataEntityTypeId+"&TaskTypeid="+ TaskTypeid);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static async Task<string> GetLeadSecuredData(int LeadDetailId)
        {
            try
            {
                // Reads the secured data that SaveLeadSecuredData below posts.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "CAM/GetLeadSecuredData?LeadDetailId=" + LeadDetailId);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static async Task<string> SaveLeadSecuredData(string objLeadDetailSecured)
        {
            try
            {
                // Posts to CAM/SaveLeadSecuredData; on failure the exception is absorbed and null
                // returned.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "CAM/SaveLeadSecuredData", objLeadDetailSecured);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> UploadFilesToS3Temp(string objUploadFilesS3Temp)
        {
            try
            {
                // Posts the upload body to Loan/UploadFilesS3Temp; the files' content is whatever
                // the caller put in the string.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "Loan/UploadFilesS3Temp", objUploadFilesS3Temp);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> GetCreditBureauOTPForConsentCustomer(int CustId, int CBAgencyId)
        {
            try
            {
                // Sends CustId and CBAgencyId to request a consent OTP.
                return await restService.GetRequestRawAsync(AppConstants.BaseUrl + "LeadDetail/GetCreditBureauOTPForConsentCustomer?CustId="+ CustId+ "&CBAgencyId="+CBAgencyId);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }

        public static async Task<string> CreditBureauLeadCustomer(string bureauLeadCustomerDTO)
        {
            try
            {
                // Although the action is named GetCreditBureauLeadCustomer, it receives the
                // caller's body by POST.
                return await restService.PostRequestRaw(AppConstants.BaseUrl + "LeadDetail/GetCreditBureauLeadCustomer", bureauLeadCustomerDTO);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
            return null;
        }
    }
}
