using System;
using System.Linq;
using CRMApp.Views;
using CRMApp.Views.CRM;
using Xunit;
using static CRMApp.Tests.SignInTests;

namespace CRMApp.Tests
{
	public class LeadTests
	{
		// The Leads tile lists the backend's leads of the chosen status.
		[Fact]
		public void ListLeadsByStatus()
		{
			using var phone = Leads("Active");
			var active = PhoneSession.Store.Rows("leads").Where(l => (int)l["StatusId"] == 0).ToList();
			phone.WaitForText($"List ({active.Count} rows)");
			foreach (var l in active) Assert.Contains($"# {l["LeadDetailId"]} |", phone.Shown);
			phone.Do($"pick {IdOf(phone, "Select Status")} Closed").Do($"tap {IdOf(phone, "Button \"Go\"")}");
			phone.WaitForText("# 5005 |");
			Assert.DoesNotContain("# 5002 |", phone.Shown);
		}

		// An active lead opens the tabbed details; the borrowers tab and the lead status page show the backend's data.
		[Fact]
		public void ViewLeadDetailsAndStatus()
		{
			using var phone = Leads("Active");
			phone.Do($"tap {IdOf(phone, "Tap \"# 5002")}").WaitForPage<LeadDetailViewPage>();
			phone.WaitForText("Lead # 5002");
			Assert.Contains("Label \"1500000\"", phone.Shown);
			phone.Do($"tap {IdOf(phone, "Tab \"Borrowers\"")}").WaitForPage<LeadCustomersPage>();
			phone.WaitForText("Senthil Murugan | Relation");
			phone.Do($"tap {IdOf(phone, "Tab \"Lead Details\"")}").Do($"tap {IdOf(phone, "Button \"Lead Status\"")}").WaitForPage<LeadStatusPage>();
			phone.WaitForText("Property Visit Report Task | Pending");
		}

		// A draft lead resumes in the creation form, is saved to the backend, then its borrowers and guarantors lists follow;
		// its saved income opens with its post office.
		[Fact]
		public void ResumeDraftLeadThenBorrowersAndGuarantors() => KeepingDraft(() =>
		{
			PhoneSession.Store.Find("leads", 5003)["Income"] = Newtonsoft.Json.Linq.JObject.Parse("{ EmploymentType: 1, PLOrganizationBorrower: { objAddress: { Postcode: '600040', StateId: 24, PostOfficeId: 2 } } }");
			using var phone = DraftLead();
			phone.Do($"pick {IdOf(phone, "Product Category*")} Working Capital", $"type {IdOf(phone, "(Comfortable EMI*)")} 4500").Do($"tap {IdOf(phone, "Button \"Next\"")}");
			Assert.Equal("Are you sure to submit details", phone.WaitForAlert().Message);
			phone.Do("alert Yes").WaitForPage<LeadBorrowersListPage>();
			phone.WaitForText("Lakshmi Narayanan | Relation");
			var lead = PhoneSession.Store.Find("leads", 5003);
			Assert.Equal(4500m, (decimal)lead["ComfortableEMI"]);
			Assert.Equal(2, (int)lead["ProductCategoryId"]);
			Assert.Equal(new[] { 3, 4 }, lead["LeadTags"].Select(t => (int)t));   // the draft's two tags, once each
			phone.Do($"tap {IdOf(phone, "Button \"Save & Next\"")}", "alert Yes").WaitForText("== LeadBorrowersListPage \"Guarantors\"");
			phone.Do($"tap {IdOf(phone, "Button \"Save & Next\"")}", "alert Yes").WaitForPage<IncomePage>();
			phone.WaitForText("Picker \"Post Office\" = Anna Nagar West S.O");
			phone.Do($"pick {IdOf(phone, "Borrower Profile*")} Business").Do($"tap {IdOf(phone, "Button \"Add Personal Reference\"")}")
				.Do($"type {IdOf(phone, "(Name*)")} Mohan Das", $"type {IdOf(phone, "(Address*)")} 3 Hill Road", $"pick {IdOf(phone, "Picker \"State*\"")} Karnataka")
				.Do($"type {IdOf(phone, "(Phone No*)")} 9840077777", $"type {IdOf(phone, "(Known Since*)")} 5 years", $"pick {IdOf(phone, "Picker \"Relation\"")} Husband", $"tap {IdOf(phone, "Button \"Save\"")}", "alert ok").WaitForText("Label \"Mohan Das\"");
		});

		// "Existing" searches the contacts; a tap adds the contact to the lead as a borrower.
		[Fact]
		public void AddExistingContactAsBorrower()
		{
			var seed = PhoneSession.Store.Where("leadCustomers", "LeadDetailId", 5003).ToList();
			try { AddExisting(); }
			finally { lock (PhoneSession.Store) foreach (var r in PhoneSession.Store.Where("leadCustomers", "LeadDetailId", 5003).Except(seed).ToList()) r.Remove(); }
		}

		static void AddExisting()
		{
			using var phone = DraftLead();
			phone.Do($"pick {IdOf(phone, "Product Category*")} 0", $"type {IdOf(phone, "(Comfortable EMI*)")} 5000").Do($"tap {IdOf(phone, "Button \"Next\"")}", "alert Yes");
			phone.WaitForPage<LeadBorrowersListPage>();
			phone.Do($"tap {IdOf(phone, "Button \"Existing\"")}").WaitForPage<ContactsListPage>();
			phone.Do("type firstName Senthil", "tap searchContactBtn").Do($"tap {IdOf(phone, "Tap \"# 1002")}");
			Assert.Equal("Are You sure to add this contact!", phone.WaitForAlert().Message);
			phone.Do("alert Yes");
			Assert.Equal("Contact Added Successfully", phone.WaitForAlert().Message);
			Assert.Contains(PhoneSession.Store.Where("leadCustomers", "LeadDetailId", 5003), c => (long)c["CustomerId"] == 1002 && (int)c["BorrowerTypeId"] == 0);
		}

		// The income details of the saved draft, then the other-details form, are submitted; the lead goes for approval.
		[Fact]
		public void CaptureIncomeThenSubmitOtherDetails()
		{
			var lead = PhoneSession.Store.Find("leads", 5003);
			try
			{
				using var phone = OtherDetails();
				phone.Do($"type {IdOf(phone, "Entry [] ()")} 7").Do($"pick {IdOf(phone, "Picker \"Select\"")} Owned").Do($"type {IdOf(phone, "Entry [] ()")} Good customer")
					.Do($"tap {IdOf(phone, "Button \"Submit\"")}");
				Assert.Equal("Are you Sure.Do you want to submit the Data?", phone.WaitForAlert().Message);
				phone.Do("alert Yes");
				Assert.Equal("Lead Created Successfully", phone.WaitForAlert().Message);
				Assert.Equal(1, (int)lead["StatusId"]);
				Assert.Contains("Infosys", lead["Income"].ToString());
				Assert.Equal("Owned", (string)lead["entityUDF"]["UDF2"]);
				Assert.Equal("Good customer", (string)lead["entityUDF"]["UDF46"]);
			}
			finally { lead["StatusId"] = 3; lead.Remove("entityUDF"); }
		}

		// The other-details form's required answers are asked for before submitting; the cross cancels the draft, which the backend deletes.
		[Fact]
		public void OtherDetailsAsksRequiredAnswersAndCancelDeletesDraft()
		{
			var lead = PhoneSession.Store.Find("leads", 5003);
			try
			{
				using var phone = OtherDetails();
				phone.Do($"tap {IdOf(phone, "Button \"Submit\"")}");
				Assert.Equal("Please Provide Years in business", phone.WaitForAlert().Message);
				phone.Do("alert Ok").Do($"tap {IdOf(phone, "ToolbarItem \"File: cross.png\"")}");
				Assert.Equal("Are you sure.You want to cancel the lead?", phone.WaitForAlert().Message);
				phone.Do("alert Yes");
				Assert.Equal("Lead Canceled Successfully", phone.WaitForAlert().Message);
				Assert.Equal(99, (int)lead["StatusId"]);
			}
			finally { lead["StatusId"] = 3; }
		}

		// The proposed amount must be above zero and the tenure 1-450 months; nothing is saved until both hold.
		[Fact]
		public void LeadFormRefusesZeroAmountAndLongTenure()
		{
			using var phone = DraftLead();
			phone.Do($"pick {IdOf(phone, "Product Category*")} 0", $"type {IdOf(phone, "(Comfortable EMI*)")} 5000", $"type {IdOf(phone, "(Proposed Amount*)")} 0").Do($"tap {IdOf(phone, "Button \"Next\"")}");
			Assert.Equal("Proposed Amount should be greater than Zero", phone.WaitForAlert().Message);
			phone.Do("alert Ok").Do($"type {IdOf(phone, "(Proposed Amount*)")} 80000", $"type {IdOf(phone, "(Loan Tenure (Months)*)")} 451").Do($"tap {IdOf(phone, "Button \"Next\"")}");
			Assert.Equal("Loan Tenure(Months) should be in range 1-450", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			Assert.IsType<LeadCreationPage>(phone.Page);
			Assert.Equal(75000m, (decimal)PhoneSession.Store.Find("leads", 5003)["LoanAmount"]);
		}

		// A business-loan draft goes from the guarantors' Save to the vehicle asset form; a suggested vehicle fills it, is stored on this lead and the other details follow.
		[Fact]
		public void AddAVehicleAsset() => KeepingDraft(() =>
		{
			using var phone = Product("Business Loan", "Unsecured Loan", "Term Loan", "Kirana", "Vyapar Plus");
			phone.WaitForPage<AssetPage>();
			phone.Do("type strAutoComplete TN59").WaitForText("TN59AB1234");   // a vehicle the backend knows, suggested as the plate is typed
			phone.Do("pick strAutoComplete TN59AB1234").WaitForText("Entry [Senthil Murugan] (Owner Name*)");
			phone.WaitForText("Picker \"Vehicle Make*\" = Hero");
			phone.Do($"pick {IdOf(phone, "Vehicle Class*")} Passion").Do($"pick {IdOf(phone, "Vehicle Variant*")} Passion Pro", "tap btnCreateLead", "alert Yes").WaitForPage<LeadOtherDetailsPage>();
			var a = Assert.Single(PhoneSession.Store.Where("assets", "LeadDetailId", 5003));
			Assert.True((string)a["RegistrationNo"] == "TN59AB1234" && (int)a["VehicleClassVariantId"] == 3 && (int)a["MfgYear"] == 2024);
		});

		// A property-loan draft opens the property asset form; the details and the captured Sale Deed reach the backend, then the other details.
		[Fact]
		public void AddAPropertyAssetWithDocuments() => KeepingDraft(() =>
		{
			using var phone = Product("Property Loan", "Secured Loan", "Loan Against Property", "LAP", "Griha Suvidha");
			phone.WaitForPage<PropertyLeadAssetPage>();
			phone.Do($"type {IdOf(phone, "(Owner Name*)")} Lakshmi").Do($"pick {IdOf(phone, "Ownership*")} Single").Do($"type {IdOf(phone, "(Ownership %*)")} 100", $"type {IdOf(phone, "(Value*)")} 2500000");
			foreach (var side in new[] { "East", "West", "North", "South" }) phone.Do($"type {IdOf(phone, $"({side}*)")} Road");
			phone.Do($"type {IdOf(phone, "(Pincode*)")} 600040").WaitForText("Entry [Chennai] (City*)");
			phone.Do($"type {IdOf(phone, "(Address Line1*)")} 12 Main Road", $"type {IdOf(phone, "(Address Line2*)")} 2nd Street", $"type {IdOf(phone, "(Area*)")} Anna Nagar")
				.Do($"pick {IdOf(phone, "Location*")} Urban").Do($"pick {IdOf(phone, "Picker \"Document Type\"")} Sale Deed", $"photo {ContactTests.Face()}", $"tap {IdOf(phone, "Button \"Capture\"")}")
				.Do($"tap {IdOf(phone, "Button \"Camera\"")}").WaitForText("Image Stream");
			phone.Do($"tap {IdOf(phone, "Button \"Save\"")}", "alert Yes").WaitForPage<LeadOtherDetailsPage>();
			var p = PhoneSession.Store.Find("leads", 5003)["Property"];
			Assert.Equal(2500000m, (decimal)p["Value"]);
			Assert.Contains(PhoneSession.Store.Where("documents", "EntityId", 5003), d => (int)d["DocumentTypeId"] == 18);
		});

		// A secured loan's income leads to its securities; a collateral is added, edited and viewed; the backend keeps it.
		[Fact]
		public void ListAddEditAndViewLeadSecurities() => KeepingDraft(() =>
		{
			using var phone = Product("Vehicle Loan", "Secured Loan", "Equipment Finance", "Two Wheeler Loan", "Wheels Easy", p => p.Do($"pick {IdOf(p, "Source Type*")} Customer").Do($"pick {IdOf(p, "Source Name*")} Walk-in Customer").Do($"pick {IdOf(p, "Dealer Name")} Raj Motors"));
			phone.WaitForPage<IncomePage>();
			phone.Do("gps 13.08 80.27").Do($"pick {IdOf(phone, "Borrower Profile*")} Salaried").Do($"type {IdOf(phone, "(Pincode*)")} 600040").WaitForText("Entry [Chennai] (City*)");
			phone.Do($"type {IdOf(phone, "(Address Line1*)")} 12 Main Road", $"type {IdOf(phone, "(Area*)")} Anna Nagar", $"tap {IdOf(phone, "Button \"Next\"")}", "alert Yes").WaitForPage<LeadSecurityPage>();
			phone.Do($"tap {IdOf(phone, "Button \"Save\"")}");
			Assert.Equal("Please add atleast one security", phone.WaitForAlert().Message);
			phone.Do("alert Ok", "tap btnAddSecurity").WaitForPage<LeadCollateralCreationPage>();
			phone.Do($"pick {IdOf(phone, "Collateral Type*")} Debtors").Do($"pick {IdOf(phone, "Category Type*")} Book Debts").Do($"pick {IdOf(phone, "Ownership*")} Partnership")
				.Do($"type {IdOf(phone, "(Owner Name*)")} Lakshmi", $"type {IdOf(phone, "(Value*)")} 150000", $"tap {IdOf(phone, "Button \"ADD\"")}");
			Assert.Equal("Please enter Property Owner1 Name", phone.WaitForAlert().Message);   // a partnership needs its co-owners
			phone.Do("alert Ok").Do($"pick {IdOf(phone, "Ownership*")} Single").Do($"type {IdOf(phone, "(Ownership %*)")} 100", $"tap {IdOf(phone, "Button \"ADD\"")}");
			phone.WaitForText("Lakshmi | Debtors | Book Debts");
			phone.Do($"tap {IdOf(phone, "Label \"Edit\"")}").WaitForText("Entry [150000.0] (Value*)");
			phone.Do($"type {IdOf(phone, "(Value*)")} 175000", $"tap {IdOf(phone, "Button \"UPDATE\"")}").WaitForPage<LeadSecurityPage>();
			var c = Assert.Single(PhoneSession.Store.Where("collaterals", "LeadDetailId", 5003));
			Assert.Equal(175000m, (decimal)c["objCollateralDetails"]["Value"]);
			phone.Do($"tap {IdOf(phone, "Tap \"# ")}").WaitForPage<CollateralViewPage>();
			phone.WaitForText("Owner Name : Lakshmi");
		});

		// The draft lead 5003 saved as the product, its borrowers and guarantors kept: the page after the guarantors is shown.
		static PhoneSession Product(string product, string loanType, string category, string segment, string scheme, Action<PhoneSession> more = null)
		{
			var phone = DraftLead();
			phone.Do($"pick {IdOf(phone, "Product Type*")} {product}").Do($"pick {IdOf(phone, "Loan Type*")} {loanType}").Do($"pick {IdOf(phone, "Product Category*")} {category}")
				.Do($"pick {IdOf(phone, "Loan Segment*")} {segment}").Do($"pick {IdOf(phone, "Picker \"Scheme\"")} {scheme}").Do($"type {IdOf(phone, "(Comfortable EMI*)")} 5000");
			more?.Invoke(phone);
			phone.Do($"tap {IdOf(phone, "Button \"Next\"")}", "alert Yes").WaitForPage<LeadBorrowersListPage>();
			phone.Do($"tap {IdOf(phone, "Button \"Save & Next\"")}", "alert Yes").WaitForText("== LeadBorrowersListPage \"Guarantors\"");
			return phone.Do($"tap {IdOf(phone, "Button \"Save & Next\"")}", "alert Yes");
		}

		// Runs the test, then gives lead 5003 back as it was, without the assets and collaterals the test added.
		static void KeepingDraft(Action test)
		{
			var S = PhoneSession.Store;
			var before = S.Find("leads", 5003).DeepClone();
			try { test(); }
			finally
			{
				lock (S)
				{
					S.Find("leads", 5003).Replace(before);
					foreach (var c in new[] { "assets", "collaterals" }) foreach (var r in S.Where(c, "LeadDetailId", 5003).ToList()) r.Remove();
				}
			}
		}

		// Signs in, creates the PIN, opens the Leads tile and lists the leads of the status.
		static PhoneSession Leads(string status)
		{
			var phone = new PhoneSession();
			phone.SignIn().WaitForText("Enter 4 digit Pin");
			phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn", "alert Ok");
			phone.WaitForPage<MainPage>();
			phone.Do($"tap {IdOf(phone, "Tap \"Leads\"")}").WaitForPage<LeadListPage>();
			phone.Do($"pick {IdOf(phone, "Select Status")} {status}").Do($"tap {IdOf(phone, "Button \"Go\"")}");
			return phone;
		}

		// The draft lead 5003 saved, its borrowers and guarantors kept, its income filled in: the other-details form is shown.
		static PhoneSession OtherDetails()
		{
			var phone = DraftLead();
			phone.Do($"pick {IdOf(phone, "Product Category*")} 0", $"type {IdOf(phone, "(Comfortable EMI*)")} 5000").Do($"tap {IdOf(phone, "Button \"Next\"")}", "alert Yes");
			phone.WaitForPage<LeadBorrowersListPage>();
			phone.Do($"tap {IdOf(phone, "Button \"Save & Next\"")}", "alert Yes").WaitForText("== LeadBorrowersListPage \"Guarantors\"");
			phone.Do($"tap {IdOf(phone, "Button \"Save & Next\"")}", "alert Yes").WaitForPage<IncomePage>();
			phone.Do($"pick {IdOf(phone, "Borrower Profile*")} Salaried").Do($"type {IdOf(phone, "(Employer Name)")} Infosys", $"type {IdOf(phone, "(Annual Salary)")} 600000")
				.Do($"type {IdOf(phone, "(Pincode*)")} 600040").WaitForText("Entry [Chennai] (City*)");
			phone.Do($"type {IdOf(phone, "(Address Line1*)")} 12 Main Road", $"type {IdOf(phone, "(Area*)")} Anna Nagar", $"tap {IdOf(phone, "Button \"Next\"")}");
			Assert.Equal("Are you sure to Continue", phone.WaitForAlert().Message);
			phone.Do("alert Yes").WaitForPage<LeadOtherDetailsPage>();
			phone.WaitForText("Years in business");
			return phone;
		}

		// The draft lead 5003 resumed in the creation form.
		static PhoneSession DraftLead()
		{
			var phone = Leads("Draft");
			phone.Do($"tap {IdOf(phone, "Tap \"# 5003")}").WaitForPage<LeadCreationPage>();
			phone.WaitForText("Entry [75000] (Proposed Amount*)");
			phone.WaitForText("Picker \"Loan Purpose*\" = Home Renovation");
			var loaded = DateTime.Now.AddSeconds(2);
			phone.WaitFor(() => DateTime.Now > loaded);   // the form fills in its draft values one after another, with pauses
			return phone;
		}
	}
}
