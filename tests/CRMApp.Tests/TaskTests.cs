using System;
using System.IO;
using System.Linq;
using CRMApp.ViewModels;
using CRMApp.Views;
using CRMApp.Views.ContactViewDetails;
using CRMApp.Views.CRM;
using CRMApp.Views.DetailViewContact;
using CRMApp.Views.FI;
using CRMApp.Views.Vendor;
using CrmServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CRMApp.Tests
{
	// Field investigation and tele-verification, approval tasks, repair tasks, vendors, contact FI/TVR views.
	public class TaskTests
	{
		/// <summary>
		/// Every test changes this shared store. Tests work on their own task copies (NewTask) or
		/// restore the records they touch (Keeping).
		/// </summary>
		static Store S => PhoneSession.Store;
		static readonly string Photo = Path.Combine(Path.GetTempPath(), "crmapp-tests-doc.png");

		/// <summary>
		/// Written once for the whole class. Tests only read the file.
		/// </summary>
		static TaskTests() => File.WriteAllBytes(Photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR4nGM4kWKEFTEMLQkAVkZXgTy9n4kAAAAASUVORK5CYII="));

		// A Finance or CAM task lists the customer it is for, and is approved only once that customer's FI is recorded.
		[Fact]
		public void ChooseTheFITaskType()
		{
			using var phone = Home();
			// Each seed task lists one applicant, whose name is expected as the list row.
			foreach (var (choice, seed, customer) in new[] { ("Finance", 9024L, "Senthil Murugan"), ("CAM", 9025L, "Anitha Kumar") })
			{
				var task = NewTask(seed);
				Tap(phone, "Tap \"FI\"").WaitForPage<TaskTypeSelectionPage>();
				OpenTask(phone, $"Tap \"{choice}\"", task).WaitForText($"{customer} | Borrower | View | Pending");
				Tap(phone, "Button \"Approve\"");
				Assert.Equal("one or more customers FI is pending", phone.WaitForAlert().Message);
				// The applicant's row is reached through its "# EntityId" line, and the answered
				// FI allows the approval.
				phone.Do("alert Ok", $"tap {IdOf(phone, $"Tap \"# {task["EntityId"]}")}").WaitForPage<FIApprovalPage>();
				Submit(Answer(phone, "Positive", "Yes", "Seen"));
				Tap(phone, "Button \"Approve\"").Do("alert Yes");
				Assert.Equal("Task Approved Successfully", phone.WaitForAlert().Message);
				phone.Do("alert Ok").WaitForPage<MainPage>();
			}
			Tap(phone, "Tap \"FI\"").WaitForPage<TaskTypeSelectionPage>();
			Tap(phone, "Tap \"Lead\"").WaitForPage<TaskTodoListPage>();
			// Counted from the store when checked. The two tasks just approved are no longer at
			// status 0, so they drop out of the count.
			phone.WaitForText($"List ({Pending(t => (int)t["EntityType"] == 7 && (int)t["TaskTypeId"] is 22 or 23)} rows)");
			Assert.DoesNotContain("| Approval Task |", phone.Shown);
		}

		// The lead approval list holds the backend's pending approval tasks; the search box filters it by name.
		[Fact]
		public void ListPendingTasks()
		{
			using var phone = Approvals();
			Tap(phone, "Lead Approval Tasks").WaitForPage<TaskTodoListPage>();
			// Approval lists hold task types 11, 21 and 102, while the FI lead list holds 22 and
			// 23.
			phone.WaitForText($"List ({Pending(t => (int)t["EntityType"] == 7 && (int)t["TaskTypeId"] is 11 or 21 or 102)} rows)");
			// A lower-case search still finds the row, so the filter ignores case.
			phone.Do("type entrySearch senthil").WaitForText("List (1 rows)");
			Assert.Contains("Property Visit Report Task | Senthil Murugan", phone.Shown);
		}

		// Both applicants' FIs are done; the task is approved in one go.
		[Fact]
		public void ReviewATasksFIsAndBulkApproveThem()
		{
			var task = NewTask(9002);
			// FIResult 1 shows as Positive and 2 as Negative, as the two rows below expect.
			Audit(task, 1001, 1); Audit(task, 1005, 2);
			using var phone = FIList(task);
			phone.WaitForText("Lakshmi Narayanan | Borrower | View | Positive");
			Assert.Contains("Anitha Kumar | Guarantor | View | Negative", phone.Shown);
			Tap(phone, "Button \"Approve\"");
			Assert.Equal("Are you sure to approve task", phone.WaitForAlert().Message);
			phone.Do("alert Yes");
			Assert.Equal("Task Approved Successfully", phone.WaitForAlert().Message);
			phone.Do("alert Ok").WaitForPage<MainPage>();
			Assert.Equal(1, (int)task["TaskStatusId"]);
		}

		[Fact]
		public void CarryOutAFieldInvestigation()
		{
			var task = NewTask(9002);
			using var phone = FIList(task);
			// The position is set before the FI opens. It is stored as "13.08,80.27".
			phone.Do("gps 13.08 80.27");
			Tap(phone, "Tap \"# 1001").WaitForPage<FIApprovalPage>();
			phone.WaitForText("Residence verified?");
			phone.Do("type entRemarks Lives here");
			Answer(phone, "Positive", "Yes", "Helpful").Do("tap btnCreate");
			Assert.Equal("Are you sure.Do you want to submit the FI data?", phone.WaitForAlert().Message);
			phone.Do("alert Yes");
			Assert.Equal("Details submitted successfully", phone.WaitForAlert().Message);
			phone.Do("alert Ok").WaitForPage<InvestigationListPage>();
			phone.WaitForText("Lakshmi Narayanan | Borrower | View | Positive");
			var audit = S.Rows("fiAudits").Single(a => (long)a["TaskDataId"] == (long)task["TaskDataId"]);
			Assert.Equal((1001L, 1, "Lives here", "13.08,80.27"), ((long)audit["EntityId"], (int)audit["FIResult"], (string)audit["FIRemarks"], (string)audit["LocationInfo"]));
			var answers = S.Find("answers", (long)audit["QuestionSetAnswerId"])["QuestionAnswers"];
			// Answers come back in question order, so the remark sits between the two yes/no
			// answers.
			Assert.Equal(new[] { "Yes", "Helpful", "Yes" }, answers.Select(a => (string)a["Answer"]));
		}

		// A photo taken on the FI documents page goes with the FI.
		[Fact]
		public void AttachAPhotoToAnFI()
		{
			var task = NewTask(9002);
			// Counted first, because earlier tests may already have added FI.jpg for this
			// applicant.
			int before = S.Rows("documents").Count(d => (string)d["DocumentName"] == "FI.jpg" && (long)d["EntityId"] == 1005);
			using var phone = FIList(task);
			Tap(phone, "Tap \"# 1005").WaitForPage<FIApprovalPage>();
			Tap(phone, "piccamera.png").WaitForPage<FIDocuments>();
			Tap(phone, "plus.png").Do($"photo {Photo}");
			// The camera choice is a frame without text, one line above its caption.
			phone.Do($"tap {Before(phone, "Label \"Camera\"")}");
			Assert.Equal("Document uploaded sucessfully", phone.WaitForAlert().Message);
			phone.Do("alert ok", "tap btnSave").WaitForPage<FIApprovalPage>();
			phone.WaitForText("No.Of Docs:1");
			Submit(Answer(phone, "Negative", "No", "Shop closed"));
			Assert.Equal(before + 1, S.Rows("documents").Count(d => (string)d["DocumentName"] == "FI.jpg" && (long)d["EntityId"] == 1005));
		}

		// The applicant's name opens the verification menu; "Credit Details" shows the bureau checks of that applicant.
		[Fact]
		public void TeleVerificationMenuForAnApplicant()
		{
			// The entity is changed before the copy is added to the store.
			var task = NewTask(9003, t => t["EntityId"] = 5002);
			using var phone = FIList(task, "Bulk Tele Verification");
			Tap(phone, "Label \"Senthil Murugan\" (tap)").WaitForPage<TVRDisplayMenu>();
			phone.WaitForText("Tap \"Verification Details\"");
			Tap(phone, "Credit Details").WaitForPage<CreditCheckPage>();
			phone.WaitForText("742");
			phone.Do("back").WaitForPage<TVRDisplayMenu>();
			Tap(phone, "Verification Details").WaitForPage<TVRDisplayPage>();
		}

		// A tele-verification done on a task is listed under the applicant's verifications, with its answers.
		[Fact]
		public void ViewTeleVerificationAnswers()
		{
			var task = NewTask(9003);
			using var phone = FIList(task, "Bulk Tele Verification");
			Tap(phone, "Tap \"# 1005").WaitForText("Applicant confirmed loan request?");
			Submit(Answer(phone, "Negative", "No", "Called twice"));
			Tap(phone, "Label \"Anitha Kumar\" (tap)").WaitForText("Tap \"Verification Details\"");
			Tap(phone, "Verification Details").WaitForText("| Negative | Ravi Kumar | TeleVerification");
			// Earlier tests may have left verifications for this applicant. The last matching row
			// is the one opened.
			phone.Do($"tap {Ids(phone, "Tap \"officer1 | Verification Date").Last()}").WaitForPage<FIApprovalViewPage>();
			phone.WaitForText("Called twice");
			Assert.Contains("Label \"Applicant confirmed loan request?\"", phone.Shown);
		}

		// The contact's FI button lists its field investigations; a row shows the answers.
		[Fact]
		public void ViewFieldInvestigationAudits()
		{
			var task = NewTask(9002);
			using var phone = FIList(task);
			Tap(phone, "Tap \"# 1005").WaitForText("Residence verified?");
			Submit(Answer(phone, "Positive", "NA", "Quiet street"));
			// The second "View" belongs to the second applicant, 1005.
			phone.Do($"tap {Ids(phone, "Label \"View\"")[1]}").WaitForPage<ContactViewPage>();
			phone.WaitForText("Button \"FI\"");
			Tap(phone, "Button \"FI\"").WaitForPage<CustomerViewFIPage>();
			// Taken from the store, because other tests add FIs for this customer too.
			int fis = S.Rows("fiAudits").Count(a => (long)a["EntityId"] == 1005 && (bool)a["IsFI"]);
			phone.WaitForText($"List ({fis} rows)");
			Assert.Contains("officer1 | FI Result | Positive", phone.Shown);
			phone.Do($"tap {Ids(phone, "Tap \"officer1 | FI Result").Last()}").WaitForPage<FIApprovalViewPage>();
			phone.WaitForText("Quiet street");
			Assert.Contains("Label \"NA\"", phone.Shown);
		}

		// The tiles follow the menu rights; the lead count is the backend's number of pending lead approvals.
		[Fact]
		public void ApprovalTaskTilesWithCounts()
		{
			using var phone = Approvals();
			foreach (var tile in new[] { "Lead Approval Tasks", "BulkDoc Approvals", "Pre Disbursal Docs", "Post Disbursal Docs", "Bank Update Task", "OTP Validation Task" })
				Assert.Contains($"Tap \"{tile}\"", phone.Shown);
			var vm = (WorkflowTasksCountPageViewModel)phone.Page.BindingContext;
			// The count is read only after the view model has finished loading.
			Assert.True(phone.WaitFor(() => !vm.IsLoading));
			Assert.Equal(Pending(t => (int)t["EntityType"] == 7 && (int)t["TaskTypeId"] is 11 or 21 or 102), vm.LeadCount);
		}

		// Answers, a document photo and approval; the lead moves on.
		[Fact]
		public void ApproveALeadApprovalTask()
		{
			var task = NewTask(9001);
			// Approval moves the lead to status 0, and Keeping puts the seed's status back
			// afterwards.
			Keeping("leads", 5001, () =>
			{
				using var phone = Approvals();
				OpenTask(phone, "Lead Approval Tasks", task).WaitForPage<TaskTodoViewPage>();
				phone.WaitForText("KYC documents verified?*");
				// The mandatory question is shown once and not repeated.
				Assert.Single(phone.Shown.Split('\n'), l => l.Contains("KYC documents verified?*"));
				Tap(phone, "camera.png").WaitForPage<FIDocuments>();
				Tap(phone, "plus.png").Do($"photo {Photo}");
				phone.Do($"tap {Before(phone, "Label \"Camera\"")}").WaitForAlert();
				phone.Do("alert ok", "tap btnSave").WaitForPage<TaskTodoViewPage>();
				phone.Do($"pick {IdOf(phone, "Picker \"Select\"")} Yes", $"type {IdOf(phone, "Editor")} KYC fine");
				Tap(phone, "Button \"Approve\"");
				Assert.Equal("Task Approved Successfully", phone.WaitForAlert().Message);
				phone.Do("alert Ok").WaitForPage<MainPage>();
				Assert.Equal(1, (int)task["TaskStatusId"]);
				Assert.Equal(0, (int)S.Find("leads", 5001)["StatusId"]);
				var answers = S.Find("answers", (long)task["QuestionSetAnswerId"])["QuestionAnswers"];
				// The Yes pick is stored as "1".
				Assert.Equal(new[] { "1", "KYC fine" }, answers.Select(a => (string)a["Answer"]));
				// The photo taken on the task page is stored as document type 5 under this task's
				// data id.
				Assert.Single(S.Rows("documents"), d => (long?)d["TaskDataId"] == (long)task["TaskDataId"] && (int)d["DocumentTypeId"] == 5);
			});
		}

		[Fact]
		public void ApproveABulkDocumentTask()
		{
			var task = NewTask(9008);
			using var phone = Approvals();
			OpenTask(phone, "BulkDoc Approvals", task).WaitForPage<BulkDocCustomers>();
			phone.WaitForText("Lakshmi Narayanan | 9840012345 | Female");
			Assert.Contains("Anitha Kumar | 9841112233 | Female", phone.Shown);
			Tap(phone, "Button \"Approve\"");
			Assert.Equal("Failed to approve Task", phone.WaitForAlert().Message);   // its mandatory bank statement isn't uploaded yet
			phone.Do("alert Ok");
			Tap(phone, "Lakshmi Narayanan").WaitForPage<BulkDocumentsUpload>();
			AddPhoto(phone, 0);
			Tap(phone, "Upload Documents").Do("alert Ok").WaitForPage<BulkDocCustomers>();
			Tap(phone, "Button \"Approve\"");
			Assert.Equal("Task Approved Successfully", phone.WaitForAlert().Message);
			phone.Do("alert Ok").WaitForPage<MainPage>();
			Assert.Equal(1, (int)task["TaskStatusId"]);
		}

		// A bank statement photo for one applicant of a bulk document task.
		[Fact]
		public void UploadBulkDocuments()
		{
			var task = NewTask(9008);
			// Counted first, because the class shares the documents collection.
			int before = S.Rows("documents").Count(d => (long)d["EntityId"] == 1001 && (int)d["DocumentTypeId"] == 5);
			using var phone = Approvals();
			OpenTask(phone, "BulkDoc Approvals", task).WaitForPage<BulkDocCustomers>();
			Tap(phone, "Lakshmi Narayanan").WaitForPage<BulkDocumentsUpload>();
			AddPhoto(phone, 0);
			phone.WaitForText("Label \"1\"");
			Tap(phone, "Upload Documents");
			Assert.Equal("Documents Uploaded Successfully", phone.WaitForAlert().Message);
			phone.Do("alert Ok").WaitForPage<BulkDocCustomers>();
			Assert.Equal(before + 1, S.Rows("documents").Count(d => (long)d["EntityId"] == 1001 && (int)d["DocumentTypeId"] == 5));
		}

		// The sanction letter of a pre-disbursal task is uploaded, then the task is approved.
		[Fact]
		public void PreDisbursalDocumentTask()
		{
			var task = NewTask(9006);
			int before = S.Rows("documents").Count();
			using var phone = Approvals();
			OpenTask(phone, "Pre Disbursal Docs", task).WaitForPage<BulkDocumentsUpload>();
			phone.WaitForText("Sanction Letter");
			AddPhoto(phone, 0);
			Tap(phone, "Upload Documents");
			Assert.Equal("PDD Documents Uploaded Successfully", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			Tap(phone, "Button \"Approve\"");
			Assert.Equal("PDD Task Approved Successfully.", phone.WaitForAlert().Message);
			phone.Do("alert Ok").WaitForPage<PDDTasks>();
			Assert.Equal(1, (int)task["TaskStatusId"]);
			Assert.Equal(2, (long)S.Rows("documents").Last()["TaskDataId"]);   // the sanction letter is tied to the lead's vehicle
			Assert.Equal(before + 1, S.Rows("documents").Count());
		}

		// Another branch is chosen by IFSC; the penny drop passes and the customer's bank account is updated.
		[Fact]
		public void ApproveABankAccountUpdate()
		{
			var task = NewTask(9010);
			// The approval rewrites this customer's bank details, so the seed record is restored
			// afterwards.
			Keeping("customers", 1002, () =>
			{
				using var phone = BankUpdate(task);
				phone.Do("type strAutoComplete SBIN0001234");
				// The trailing newline makes the line hold exactly this one suggestion.
				Assert.True(phone.WaitFor(() => phone.Shown.Contains("suggestions: State Bank of India - Anna Nagar (SBIN0001234)\n")), phone.Shown);
				phone.Do("pick strAutoComplete SBIN0001234", "type accNo 30012345678", "type accName Senthil M", "pick accountType Current Account");
				Tap(phone, "Button \"Approve\"");
				Assert.Equal("Bank Details Updated Successfully", phone.WaitForAlert().Message);
				phone.Do("alert Ok").WaitForPage<WorkflowTasksCountPage>();
				var c = S.Find("customers", 1002);
				// "Current Account" is stored as BankAccountType 1.
				Assert.Equal(("30012345678", "SBIN0001234", 1), ((string)c["BankNo"], (string)S.Find("bankDetails", (long)c["BankDetailId"])["IFSCCode"], (int)c["BankAccountType"]));
				Assert.Equal(1, (int)task["TaskStatusId"]);
			});
		}

		// Each customer of the task confirms the OTP sent to their mobile; then the task is approved.
		[Fact]
		public void CompleteACustomerOtpValidationTask()
		{
			var task = NewTask(9009);
			using var phone = Approvals();
			Tap(phone, "OTP Validation Task").WaitForPage<OTPTasksListPage>();
			foreach (var (name, id) in new[] { ("Lakshmi Narayanan", 1001L), ("Anitha Kumar", 1005L) })
			{
				// After the first customer the OTP page is still open, and the arrow goes back to
				// the list.
				if (!(phone.Page is OTPTasksListPage)) Tap(phone, "arrow.png").WaitForPage<OTPTasksListPage>();
				Tap(phone, $"| {name} |").WaitForText("Request OTP");
				RequestOtp(phone);
				// The first entry takes the code and the second the remarks.
				phone.Do($"type {Ids(phone, "Entry [")[0]} {Otp(task, id)}", $"type {Ids(phone, "Entry [")[1]} Confirmed on call");
				Tap(phone, "Button \"Verify OTP\"");
				Assert.Equal("OTP verified successfully", phone.WaitForAlert().Message);
				phone.Do("alert ok");
			}
			Tap(phone, "Button \"Approve\"");
			Assert.Equal("Task Approved successfully", phone.WaitForAlert().Message);
			phone.Do("alert ok").WaitForPage<MainPage>();
			Assert.Equal(1, (int)task["TaskStatusId"]);
			Assert.All(task["lstCustomers"], c => Assert.Equal("Confirmed on call", (string)c["Remarks"]));
		}

		// The finance, CAM and contact tiles open the pending approvals of those workflows.
		[Fact]
		public void FinanceCamAndContactApprovalLists()
		{
			using var phone = Approvals();
			foreach (var (tile, type, workflow) in new[] { ("Finance Approval Tasks", 2, "Finance Workflow"), ("Contact Approval Tasks", 8, "Contact Workflow"), ("CAM Approval Tasks", 31, "CAM Workflow") })
			{
				Tap(phone, tile).WaitForPage<TaskTodoListPage>();
				int n = Pending(t => (int)t["EntityType"] == type && (int)t["TaskTypeId"] is 11 or 21 or 102);
				// The test needs at least one pending task, so an empty list can't pass it.
				Assert.NotEqual(0, n);
				phone.WaitForText($"List ({n} rows)");
				// Each pending task shows once, as a row naming its workflow.
				Assert.Equal(n, phone.Shown.Split('\n').Count(l => l.Contains("Tap \"#") && l.Contains(workflow)));
				phone.Do("back").WaitForPage<WorkflowTasksCountPage>();
			}
		}

		[Fact]
		public void RepairTaskMenu()
		{
			using var phone = Home();
			Tap(phone, "Repair Tasks").WaitForPage<RepairTaskMenuPage>();
			Tap(phone, "Lead Repair").WaitForPage<LeadListPage>();
			// Leads under repair have StatusId 5, and contacts under repair have StatusId 3.
			phone.WaitForText($"List ({S.Rows("leads").Count(l => (int)l["StatusId"] == 5)} rows)");
			Assert.Contains("Under Repair | Invoice copy missing", phone.Shown);
			phone.Do("back").WaitForPage<RepairTaskMenuPage>();
			Tap(phone, "Contact Repair").WaitForPage<ContactRepairTaskListPage>();
			phone.WaitForText($"List ({S.Rows("customers").Count(c => (int)c["StatusId"] == 3)} rows)");
			Assert.Contains("Karthik Subramanian | 9884012345 | Subramanian R | PAN copy is not readable", phone.Shown);
		}

		// The lead opens in its form with the saved values; the missing ones are filled and the lead saved.
		[Fact]
		public void FixALeadSentBackForRepair()
		{
			Keeping("leads", 5004, () =>
			{
				using var phone = Home();
				Tap(phone, "Repair Tasks").WaitForPage<RepairTaskMenuPage>();
				Tap(phone, "Lead Repair").WaitForPage<LeadListPage>();
				Tap(phone, "Tap \"# 5004").WaitForPage<LeadCreationPage>();
				phone.WaitForText("Picker \"Dealer Name\" = Sai Automobiles");   // the form fills itself step by step, the dealer last
				Assert.Contains("Entry [95000] (Proposed Amount*)", phone.Shown);
				phone.Do($"pick {IdOf(phone, "Product Category*")} Equipment Finance", $"type {IdOf(phone, "Comfortable EMI*")} 6000");
				Tap(phone, "Button \"Next\"");
				Assert.Equal("Are you sure to submit details", phone.WaitForAlert().Message);
				phone.Do("alert Yes").WaitForPage<LeadBorrowersListPage>();
				// The EMI typed into the form reaches the stored lead.
				Assert.Equal(6000m, (decimal)S.Find("leads", 5004)["ComfortableEMI"]);
			});
		}

		// The contact opens in the customer form with its saved details, the name locked.
		[Fact]
		public void FixAContactSentBackForRepair()
		{
			using var phone = Home();
			Tap(phone, "Repair Tasks").WaitForPage<RepairTaskMenuPage>();
			Tap(phone, "Contact Repair").WaitForPage<ContactRepairTaskListPage>();
			Tap(phone, "Karthik Subramanian").WaitForPage<CreateCustomerDetailsPage>();
			phone.WaitForText("Entry [Karthik] (First Name*) (disabled)");
			Assert.Contains("Entry [Subramanian R] (Care Of*)", phone.Shown);
			Assert.Contains("Date 1988-01-15 (disabled)", phone.Shown);
		}

		// The list page loads no vendors; "Add" opens the creation form.
		[Fact]
		public void ListVendors()
		{
			using var phone = Home();
			Tap(phone, "Tap \"Vendors\"").WaitForPage<VendorListPage>();
			Assert.DoesNotContain("List (", phone.Shown);
			Tap(phone, "Button \"Add\"").WaitForPage<VendorCreatePage>();
		}

		// An unknown pincode is refused; a known one fills city and state from the backend (CreateVendor() is empty in the first commit).
		[Fact]
		public void CreateAVendor()
		{
			using var phone = Home();
			Tap(phone, "Tap \"Vendors\"").WaitForPage<VendorListPage>();
			Tap(phone, "Button \"Add\"").WaitForPage<VendorCreatePage>();
			phone.Do($"type {IdOf(phone, "(Pincode*)")} 999999");
			Assert.Equal("No address found for given pincode", phone.WaitForAlert().Message);
			phone.Do("alert Ok").Do($"type {IdOf(phone, "(Pincode*)")} 600040");
			phone.WaitForText("Entry [Chennai] (City*)");
			Assert.Contains("Picker \"Select State\" = Tamil Nadu", phone.Shown);
		}

		[Fact]
		public void BulkFIApprovalIsRefusedWhileAnyFIIsPending()
		{
			var task = NewTask(9002);
			Audit(task, 1001, 1);
			using var phone = FIList(task);
			phone.WaitForText("Anitha Kumar | Guarantor | View | Pending");
			Tap(phone, "Button \"Approve\"");
			Assert.Equal("one or more customers FI is pending", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			Assert.IsType<InvestigationListPage>(phone.Page);
			// The refused approval leaves the task pending.
			Assert.Equal(0, (int)task["TaskStatusId"]);
		}

		// The result and the mandatory answers are asked for before the FI is sent; "No" at the question sends nothing.
		[Fact]
		public void FIAsksForTheResultAndMandatoryAnswers()
		{
			var task = NewTask(9002);
			using var phone = FIList(task);
			Tap(phone, "Tap \"# 1001").WaitForText("Residence verified?");
			phone.Do("tap btnCreate");
			Assert.Equal("Please select result", phone.WaitForAlert().Message);
			phone.Do("alert Ok", "pick pkrFIResult Positive", "tap btnCreate");
			Assert.Equal("Please Enter Residence verified?", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			// The remark is left empty, and the confirmation is answered No.
			Answer(phone, "Positive", "Yes", "").Do("tap btnCreate", "alert No");
			Assert.IsType<FIApprovalPage>(phone.Page);
			Assert.DoesNotContain(S.Rows("fiAudits"), a => (long)a["TaskDataId"] == (long)task["TaskDataId"]);
		}

		[Fact]
		public void ApprovalTaskNeedsItsMandatoryDocument()
		{
			// The copy's document list is replaced by one mandatory type-5 document, so the check
			// can't pass through the seed's own list.
			var task = NewTask(9001, t => t["lstTaskDocuments"] = JArray.Parse("[{\"DocumentType\": 5, \"IsDocumentMandatory\": \"Yes\"}]"));
			using var phone = Approvals();
			OpenTask(phone, "Lead Approval Tasks", task).WaitForText("KYC documents verified?*");
			Tap(phone, "Button \"Approve\"");
			// Approve still refuses once the question has an answer.
			Assert.Equal("Please upload documents", phone.WaitForAlert().Message);   // the yes/no question left at NA is answered
			phone.Do("alert Ok");
			phone.Do($"pick {IdOf(phone, "Picker \"Select\"")} Yes");
			Tap(phone, "Button \"Approve\"");
			Assert.Equal("Please upload documents", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			Assert.Equal(0, (int)task["TaskStatusId"]);
		}

		[Fact]
		public void BulkDocumentUploadNeedsTheMandatoryDocument()
		{
			var task = NewTask(9008);
			int before = S.Rows("documents").Count();
			using var phone = Approvals();
			OpenTask(phone, "BulkDoc Approvals", task).WaitForPage<BulkDocCustomers>();
			Tap(phone, "Anitha Kumar").WaitForPage<BulkDocumentsUpload>();
			Tap(phone, "Upload Documents");
			Assert.Equal("BankStatement is Mandatory", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			// The refused upload adds no document.
			Assert.Equal(before, S.Rows("documents").Count());
		}

		// An empty account number is refused in the app; a name that isn't the customer's fails the penny drop; nothing is changed.
		[Fact]
		public void BankUpdateRefusesMissingOrWrongDetails()
		{
			var task = NewTask(9010);
			var bankNo = (string)S.Find("customers", 1002)["BankNo"];
			using var phone = BankUpdate(task);
			// With no text after the id, the entry is cleared.
			phone.Do("type accNo");
			Tap(phone, "Button \"Approve\"");
			Assert.Equal("Please enter Account Number", phone.WaitForAlert().Message);
			phone.Do("alert Ok", "type accNo 40098765432", "type accName Ramesh Babu");
			Tap(phone, "Button \"Approve\"");
			Assert.Equal("Please enter valid bank details", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			Assert.Equal(0, (int)task["TaskStatusId"]);
			// The refused approval leaves the stored account number as it was.
			Assert.Equal(bankNo, (string)S.Find("customers", 1002)["BankNo"]);
			S.Org["PennyDropSetting"]["StatusId"] = "Deleted";   // the organisation's setting decides whether the penny drop runs
			try
			{
				Keeping("customers", 1002, () =>
				{
					phone.Do("back", "back");   // the task is opened again, with the setting as it is now
					Tap(phone, $"Tap \"# {task["WorkflowDataId"]} |").WaitForPage<BankUpdateCustomers>();
					Tap(phone, "Senthil Murugan").WaitForPage<BankUpdateApproval>();
					phone.WaitForText("suggestions: State Bank of India - Anna Nagar (SBIN0001234)");
					phone.Do("type accName Ramesh Babu");
					Tap(phone, "Button \"Approve\"");
					Assert.Equal("Bank Details Updated Successfully", phone.WaitForAlert().Message);
				});
			}
			finally { S.Org["PennyDropSetting"]["StatusId"] = "Active"; }
		}

		// A short code is refused in the app, a wrong one by the backend; the customer stays unverified and the task can't be approved.
		[Fact]
		public void OtpTaskRefusesAWrongOtpAndAnIncompleteTask()
		{
			var task = NewTask(9009);
			using var phone = Approvals();
			Tap(phone, "OTP Validation Task").WaitForPage<OTPTasksListPage>();
			Tap(phone, "| Lakshmi Narayanan |").WaitForText("Request OTP");
			RequestOtp(phone);
			var otp = Otp(task, 1001);
			// A three-digit code is refused in the app before anything is sent.
			phone.Do($"type {Ids(phone, "Entry [")[0]} 123", $"type {Ids(phone, "Entry [")[1]} Checked");
			Tap(phone, "Button \"Verify OTP\"");
			Assert.Equal("Please Enter valid OTP", phone.WaitForAlert().Message);
			phone.Do("alert ok");
			// This raises the first digit by one, wrapping 9 to 0, and keeps the rest. For
			// example, "4821" becomes "5821", the same length but wrong.
			phone.Do($"type {Ids(phone, "Entry [")[0]} {(char)('0' + (otp[0] - '0' + 1) % 10)}{otp[1..]}");
			Tap(phone, "Button \"Verify OTP\"");
			Assert.Equal("Failed to verify OTP", phone.WaitForAlert().Message);
			phone.Do("alert ok");
			// A failed check leaves IsValidated unset, not false.
			Assert.Null((bool?)task["lstCustomers"][0]["IsValidated"]);
			phone.Do($"type {Ids(phone, "Entry [")[0]} {otp}");
			Tap(phone, "Button \"Verify OTP\"").WaitForAlert();
			phone.Do("alert ok");
			Tap(phone, "Button \"Approve\"");
			// The second customer is still unverified, so the approval fails.
			Assert.Equal("Failed to approve task", phone.WaitForAlert().Message);
			phone.Do("alert ok");
			Assert.Equal(0, (int)task["TaskStatusId"]);
		}

		static PhoneSession Home()
		{
			var phone = new PhoneSession();
			phone.SignIn().WaitForText("Enter 4 digit Pin");
			phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn", "alert Ok");
			phone.WaitForPage<MainPage>();
			return phone;
		}

		static PhoneSession Approvals()
		{
			var phone = Home();
			Tap(phone, "Tap \"Approval Tasks\"").WaitForPage<WorkflowTasksCountPage>();
			return phone;
		}

		// FI tile, lead tasks, then the task's applicants.
		static PhoneSession FIList(JObject task, string type = "Bulk Field Investigation")
		{
			var phone = Home();
			Tap(phone, "Tap \"FI\"").WaitForPage<TaskTypeSelectionPage>();
			Tap(phone, "Tap \"Lead\"").WaitForText($"# {task["WorkflowDataId"]} |");
			// The task's row names its verification type.
			Assert.Contains(type, phone.Shown.Split('\n').First(l => l.Contains($"Tap \"# {task["WorkflowDataId"]} |")));
			Tap(phone, $"Tap \"# {task["WorkflowDataId"]} |").WaitForPage<InvestigationListPage>();
			phone.WaitForText("List (");
			return phone;
		}

		// The FI result, the same answer to every yes/no question and a remark in the text box.
		static PhoneSession Answer(PhoneSession phone, string result, string answer, string remark)
		{
			phone.Do("pick pkrFIResult " + result);
			// Every yes/no question gets the same answer.
			foreach (var id in Ids(phone, "Picker \"Select\"")) phone.Do($"pick {id} {answer}");
			return phone.Do($"type {IdOf(phone, "Editor")} {remark}");
		}

		// Sends the FI and goes back to the task's applicants.
		static void Submit(PhoneSession phone)
		{
			phone.Do("tap btnCreate", "alert Yes");
			Assert.Equal("Details submitted successfully", phone.WaitForAlert().Message);
			phone.Do("alert Ok").WaitForPage<InvestigationListPage>();
		}

		static PhoneSession OpenTask(PhoneSession phone, string tile, JObject task)
		{
			Tap(phone, tile).WaitForText($"# {task["WorkflowDataId"]} |");
			return Tap(phone, $"Tap \"# {task["WorkflowDataId"]} |");
		}

		static PhoneSession BankUpdate(JObject task)
		{
			var phone = Approvals();
			OpenTask(phone, "Bank Update Task", task).WaitForPage<BankUpdateCustomers>();
			Tap(phone, "Senthil Murugan").WaitForPage<BankUpdateApproval>();
			phone.WaitForText("Entry [40098765432] (Account No*)");
			phone.WaitForText("suggestions: State Bank of India - Anna Nagar (SBIN0001234)");
			return phone;
		}

		// The first document type's camera: a photo from the camera, saved back to the upload page.
		static void AddPhoto(PhoneSession phone, int row)
		{
			// The row picks which camera.png is tapped, top to bottom.
			phone.Do($"tap {Ids(phone, "camera.png")[row]}").WaitForPage<MultipleDocsUploadPage>();
			phone.Do($"photo {Photo}", "tap bthCapture", "alert No", "tap btnSave", "alert Yes").WaitForPage<BulkDocumentsUpload>();
		}

		static void RequestOtp(PhoneSession phone)
		{
			Tap(phone, "Request OTP");
			Assert.Equal("OTP has been sent successfully", phone.WaitForAlert().Message);
			phone.Do("alert ok").WaitForText("Button \"Verify OTP\"");
		}

		// The code the backend sent to the customer's mobile for this task.
		static string Otp(JObject task, long customer) =>
			(string)S.Rows("otps").Last(o => (long)o["CustomerId"] == customer && (long)o["WorkflowDataId"] == (long)task["WorkflowDataId"])["Code"];

		// Taps what holds the text, once it is on the screen.
		static PhoneSession Tap(PhoneSession phone, string text)
		{
			phone.WaitForText(text);
			return phone.Do($"tap {IdOf(phone, text)}");
		}

		/// <summary>
		/// The first match from the top.
		/// </summary>
		static string IdOf(PhoneSession phone, string text) => Ids(phone, text)[0];

		// The ids of the elements on the screen whose line holds the text, top to bottom (list rows are reached through what they hold).
		static string[] Ids(PhoneSession phone, string text)
		{
			var ids = phone.Shown.Split('\n').Where(l => l.Contains(text)).Select(l => l.Trim().Split(' ')[0]).Where(id => !id.Contains('#')).ToArray();
			// Ids doesn't wait, so callers that need the text wait for it first, as Tap does.
			Assert.True(ids.Length > 0, $"\"{text}\" is not on the screen:\n{phone.Shown}");
			return ids;
		}

		// The id on the line above the text (a frame without text of its own, above its caption).
		static string Before(PhoneSession phone, string text)
		{
			var lines = phone.Shown.Split('\n');
			// The text must be on the screen and not on the first line, or the index is out of
			// range.
			return lines[Array.FindIndex(lines, l => l.Contains(text)) - 1].Trim().Split(' ')[0];
		}

		static int Pending(Func<JObject, bool> f) => S.Rows("tasks").Count(t => (int)t["TaskStatusId"] == 0 && f(t));

		// A fresh copy of a seed task with its own ids, so no test finds its task closed by another.
		static JObject NewTask(long seed, Action<JObject> change = null)
		{
			// Reading the largest id and adding the copy happen under one lock, so no two copies
			// get the same WorkflowDataId. For example, with 9010 the largest, the copy gets 9011.
			lock (S)
			{
				var t = (JObject)S.Find("tasks", seed).DeepClone();
				t["TaskDataId"] = 0;
				t["WorkflowDataId"] = S.Rows("tasks").Max(x => (long)x["WorkflowDataId"]) + 1;
				// A change runs before the copy is added, so the stored task already holds it.
				change?.Invoke(t);
				return S.Add("tasks", t);
			}
		}

		// An FI result the backend already holds for an applicant of the task.
		static void Audit(JObject task, long customer, int result)
		{
			// Written straight to the store, as if the FI had been done earlier by user 101.
			lock (S) S.Add("fiAudits", new JObject { ["TaskDataId"] = task["TaskDataId"], ["EntityId"] = customer, ["FIResult"] = result, ["IsFI"] = true, ["CreatedBy"] = 101, ["FIDate"] = Store.Now });
		}

		// Runs the test, then puts the record back as the seed had it, for the other areas' tests.
		static void Keeping(string collection, long id, Action test)
		{
			// The record is copied before the test. Afterwards the stored record is swapped back
			// for that copy, even when the test fails.
			var before = S.Find(collection, id).DeepClone();
			try { test(); }
			finally { lock (S) S.Find(collection, id).Replace(before); }
		}
	}
}
