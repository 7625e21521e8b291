/*
 * Drives the app's enquiry screens through PhoneSession sessions that Enquiries signs in and
 * brings to the enquiry list. The tests cover the list and its date filter, dialing, creating and
 * then editing an enquiry with its questionnaire, rejecting one, and turning one into a contact
 * and a lead. Each asserts both on screen and on the rows of the shared PhoneSession.Store.
 * ViewAndRejectEnquiry and CallTheEnquiryCustomer restore what they change in finally blocks, and
 * MakeLeadFromEnquiry adds its copied enquiry and customer under a lock on the store and removes
 * them afterwards.
 */
using System;
using System.Linq;
using CRMApp.Views;
using CRMApp.Views.CRM;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.StandIn;
using Xunit;
using static CRMApp.Tests.SignInTests;

namespace CRMApp.Tests
{
	public class EnquiryTests
	{
		// The Enquiry tile lists the backend's active enquiries; the filter keeps those of the lead type and follow-up date.
		[Fact]
		public void ListAndFilterEnquiries()
		{
			using var phone = Enquiries();
			// The expected count comes from the store's enquiries with StatusId 0, so the check
			// follows whatever active rows exist.
			phone.WaitForText($"List ({PhoneSession.Store.Rows("enquiries").Count(e => (int)e["StatusId"] == 0)} rows)");
			Assert.Contains("Fathima | Lead Type", phone.Shown);
			// Filtering by follow-up date 2025-01-22 leaves exactly one row, Ganesh's.
			phone.Do($"date {IdOf(phone, "Date ")} 2025-01-22").Do($"tap {IdOf(phone, "Button \"Get Enquiries\"")}");
			phone.WaitForText("List (1 rows)");
			Assert.Contains("Ganesh | Lead Type", phone.Shown);
		}

		// Tapping the mobile number dials it.
		[Fact]
		public void CallTheEnquiryCustomer()
		{
			var open = Host.OpenUri;
			Uri opened = null;
			try
			{
				// OpenUri is replaced by a recorder and restored in finally; the tap must hand it
				// a tel URI for the number.
				Host.OpenUri = u => opened = u;
				using var phone = Enquiries();
				phone.Do($"tap {IdOf(phone, "Label \"9003012345\" (tap)")}");
				Assert.True(phone.WaitFor(() => opened != null));
				Assert.Equal("tel:///9003012345", opened.ToString());
			}
			finally { Host.OpenUri = open; }
		}

		// A new enquiry with its questionnaire is saved to the backend, then the contacts hub opens.
		[Fact]
		public void CreateEnquiryWithQuestionnaire()
		{
			using var phone = Enquiries();
			phone.Do($"tap {IdOf(phone, "Button \"New Enquiry\"")}").WaitForPage<EnquiryPage>();
			// Product Type is picked in its own Do before Loan Type, and Loan Type before the
			// segment and category, each in a later call.
			phone.Do($"type {IdOf(phone, "(Name*)")} Arun", $"type {IdOf(phone, "(Mobile Number*)")} 9123456789", $"pick {IdOf(phone, "Product Type*")} Business Loan")
				.Do($"pick {IdOf(phone, "Loan Type*")} Unsecured Loan").Do($"pick {IdOf(phone, "Business Segment*")} Kirana", $"pick {IdOf(phone, "Product Category*")} Term Loan",
					$"type {IdOf(phone, "(Loan Amount*)")} 300000", $"type {IdOf(phone, "(Comfortable EMI*)")} 8000", $"pick {IdOf(phone, "Lead Source*")} Referral",
					$"pick {IdOf(phone, "Lead Type*")} Hot", $"tap {IdOf(phone, "Button \"Next\"")}");
			phone.WaitForPage<QuestionSetPage>();
			// "Entry [] ()" is the questionnaire's empty answer box, and "[Retail" is the start of
			// a picker's text.
			phone.Do($"type {IdOf(phone, "Entry [] ()")} 120000", $"pick {IdOf(phone, "[Retail")} Retail", $"tap {IdOf(phone, "Button \"Save\"")}");
			Assert.Equal("Enquiry Created Successfully", phone.WaitForAlert().Message);
			phone.Do("alert Ok").WaitForPage<ContactsMainPage>();
			var saved = PhoneSession.Store.Rows("enquiries").Last();
			Assert.Equal("Arun", (string)saved["Name"]);
			Assert.Equal(300000m, (decimal)saved["LoanAmount"]);
			Assert.Contains(saved["lstQuestionAnswer"], a => (string)a["Answer"] == "120000");
			// editing it (Referral: a lead source past gaps in the ids) updates it and keeps its lead source
			phone.Do("tap menu").Do($"tap {IdOf(phone, "#0  Home").Split(' ')[0]}").Do($"tap {IdOf(phone, "Tap \"Enquiry\"")}").Do($"tap {IdOf(phone, "Tap \"Arun")}").Do($"tap {IdOf(phone, "Button \"Edit\"")}").WaitForText("Lead Source*\" = Referral");
			phone.Do($"pick {IdOf(phone, "Loan Type*")} Unsecured Loan").Do($"pick {IdOf(phone, "Business Segment*")} Kirana", $"pick {IdOf(phone, "Product Category*")} Term Loan", $"tap {IdOf(phone, "Button \"Next\"")}");
			phone.WaitForPage<QuestionSetPage>();
			phone.Do($"type {IdOf(phone, "Entry [] ()")} 130000", $"pick {IdOf(phone, "[Retail")} Retail", $"tap {IdOf(phone, "Button \"Save\"")}");
			Assert.Equal("Enquiry Updated  Successfully", phone.WaitForAlert().Message);
			// The same object is still last, so the edit updated the saved row in place instead of
			// adding another.
			Assert.Same(saved, PhoneSession.Store.Rows("enquiries").Last());
			Assert.Equal(7, (int)saved["LeadSource"]);
			Assert.DoesNotContain(saved["lstQuestionAnswer"], a => (string)a["Answer"] == "120000");   // the new answers replace the old
		}

		// The enquiry's details and answers are shown; Reject asks, then the backend marks it rejected.
		[Fact]
		public void ViewAndRejectEnquiry()
		{
			// The reject changes Fathima's row, so finally sets StatusId back to 0, keeping her
			// among the active enquiries that ListAndFilterEnquiries expects.
			var fathima = PhoneSession.Store.Rows("enquiries").First(e => (string)e["Name"] == "Fathima");
			try
			{
				using var phone = Enquiries();
				phone.Do($"tap {IdOf(phone, "Tap \"Fathima")}").WaitForPage<EnquiryDetailsViewPage>();
				phone.WaitForText("Name : Fathima");
				phone.Do($"tap {IdOf(phone, "Button \"Reject\"")}");
				Assert.Equal("Are you sure you want to reject the Enquiry?", phone.WaitForAlert().Message);
				phone.Do("alert Yes");
				Assert.Equal("Enquiry is Rejected", phone.WaitForAlert().Message);
				// The backend marks the reject on the same row object, which must now have
				// StatusId 2.
				Assert.Equal(2, (int)fathima["StatusId"]);
			}
			finally { fathima["StatusId"] = 0; }
		}

		// "Make Contact" leads through the contact search to the contact, whose "Make Lead" maps it to the enquiry and opens the lead form filled from the enquiry.
		[Fact]
		public void MakeContactFromEnquiry()
		{
			// Each call sets product fields on a fresh enquiry copy and lists the picker texts the
			// lead form must then show.
			MakeLeadFromEnquiry(e => { e["LoanSegmentId"] = 2; e["ProductCategoryId"] = 2; }, "Product Category*\" = Working Capital", "Loan Segment*\" = Trading");
			// an enquiry for another product fills the form with that product's segments and schemes
			MakeLeadFromEnquiry(e => { e["ProductTypeId"] = 1; e["LoanTypeId"] = 5; e["LoanSegmentId"] = 7; e["ProductCategoryId"] = 4; }, "Loan Segment*\" = Two Wheeler Loan", "Picker \"Scheme\" = -  [Wheels Easy]");
		}

		static void MakeLeadFromEnquiry(Action<JObject> product, params string[] shown)
		{
			var S = PhoneSession.Store;
			JObject enq, cust;
			// The store is shared by sessions, so the copies are added under a lock on it and
			// later removed under the same lock.
			lock (S)
			{
				enq = (JObject)S.Find("enquiries", 1).DeepClone();
				// Both copies get id 0 before Add; the later steps use the ids the rows carry
				// after Add.
				enq["EnquiryId"] = 0; enq["Name"] = "Kumaran"; enq["LoanAmount"] = 275000; enq["LeadType"] = 1; product(enq);
				S.Add("enquiries", enq);
				cust = (JObject)S.Find("customers", 1005).DeepClone();
				cust["CustomerId"] = 0; cust["FirstName"] = "Kavitha";
				S.Add("customers", cust);
			}
			try
			{
				using var phone = Enquiries();
				phone.Do($"tap {IdOf(phone, "Tap \"Kumaran")}").WaitForText("Name : Kumaran");
				// The questionnaire answers come with the cloned enquiry, so the details page must
				// show them.
				phone.WaitForText("Monthly turnover (Rs) | 150000");
				phone.Do($"tap {IdOf(phone, "Button \"Make Contact\"")}").WaitForPage<ContactsMainPage>();
				phone.Do($"tap {IdOf(phone, "Tap \"Search Contact\"")}").Do("type firstName Kavitha", "tap searchContactBtn");
				phone.Do($"tap {IdOf(phone, $"Tap \"# {cust["CustomerId"]}")}").WaitForPage<ContactViewPage>();
				phone.Do($"tap {IdOf(phone, "Button \"Make Lead\"")}").WaitForPage<LeadCreationPage>();
				// Besides the product texts, the lead form must carry the enquiry's amount 275000
				// and show Lead Status Cold.
				foreach (var f in shown.Append("Entry [275000] (Proposed Amount*)").Append("Lead Status*\" = Cold")) phone.WaitForText(f);
				// Make Lead links the two rows both ways: the enquiry gets the customer's id, and
				// the customer gets the enquiry's.
				Assert.Equal((long)cust["CustomerId"], (long)enq["CustomerId"]);
				Assert.Equal((long)enq["EnquiryId"], (long)cust["EnquiryId"]);
			}
			finally { lock (S) { enq.Remove(); cust.Remove(); } }
		}

		/// <summary>
		/// Signs in with PIN 1234 as the contact tests do, then waits for the New Enquiry button so
		/// callers start on a loaded list.
		/// </summary>
		static PhoneSession Enquiries()
		{
			var phone = new PhoneSession();
			phone.SignIn().WaitForText("Enter 4 digit Pin");
			phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn", "alert Ok");
			phone.WaitForPage<MainPage>();
			phone.Do($"tap {IdOf(phone, "Tap \"Enquiry\"")}").WaitForPage<EnquiryDetailsPage>();
			phone.WaitForText("Button \"New Enquiry\"");
			return phone;
		}
	}
}
