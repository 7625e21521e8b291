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
		// D1: the Leads tile lists the backend's leads of the chosen status.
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

		// D2 + D13: an active lead opens the tabbed details; the borrowers tab and the lead status page show the backend's data.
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

		// D3 + D4: a draft lead resumes in the creation form, is saved to the backend, then its borrowers and guarantors lists follow.
		[Fact]
		public void ResumeDraftLeadThenBorrowersAndGuarantors()
		{
			using var phone = DraftLead();
			phone.Do($"pick {IdOf(phone, "Product Category*")} Working Capital", $"type {IdOf(phone, "(Comfortable EMI*)")} 4500").Do($"tap {IdOf(phone, "Button \"Next\"")}");
			Assert.Equal("Are you sure to submit details", phone.WaitForAlert().Message);
			phone.Do("alert Yes").WaitForPage<LeadBorrowersListPage>();
			phone.WaitForText("Lakshmi Narayanan | Relation");
			var lead = PhoneSession.Store.Find("leads", 5003);
			Assert.Equal(4500m, (decimal)lead["ComfortableEMI"]);
			Assert.Equal(2, (int)lead["ProductCategoryId"]);
			phone.Do($"tap {IdOf(phone, "Button \"Save & Next\"")}", "alert Yes").WaitForText("== LeadBorrowersListPage \"Guarantors\"");
			phone.Do($"tap {IdOf(phone, "Button \"Save & Next\"")}", "alert Yes").WaitForPage<IncomePage>();
		}

		// D4: "Existing" searches the contacts; a tap adds the contact to the lead as a borrower.
		[Fact]
		public void AddExistingContactAsBorrower()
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

		// D6 + D11: the income details of the saved draft, then the other-details form, are submitted; the lead goes for approval.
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
				Assert.Equal("Good customer", (string)lead["entityUDF"]["UDF3"]);
			}
			finally { lead["StatusId"] = 3; }
		}

		// D11 rule + D12: remarks are asked for before submitting; the cross cancels the draft, which the backend deletes.
		[Fact]
		public void OtherDetailsAsksRemarksAndCancelDeletesDraft()
		{
			var lead = PhoneSession.Store.Find("leads", 5003);
			try
			{
				using var phone = OtherDetails();
				phone.Do($"tap {IdOf(phone, "Button \"Submit\"")}");
				Assert.Equal("Please Provide Remarks", phone.WaitForAlert().Message);
				phone.Do("alert Ok").Do($"tap {IdOf(phone, "ToolbarItem \"File: cross.png\"")}");
				Assert.Equal("Are you sure.You want to cancel the lead?", phone.WaitForAlert().Message);
				phone.Do("alert Yes");
				Assert.Equal("Lead Canceled Successfully", phone.WaitForAlert().Message);
				Assert.Equal(99, (int)lead["StatusId"]);
			}
			finally { lead["StatusId"] = 3; }
		}

		// D3 rules: the proposed amount must be above zero and the tenure 1-450 months; nothing is saved until both hold.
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

		// The draft lead 5003 saved, its borrowers and guarantors kept, its income filled in (D6): the other-details form is shown.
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
