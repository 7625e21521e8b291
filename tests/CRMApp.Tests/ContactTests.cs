/*
 * Drives the CRM app's contact screens end to end: each test gets a PhoneSession, signs in with a
 * new PIN, then sends it text commands (tap, type, pick, date, photo, alert, back) and waits for
 * pages, shown text or alerts before asserting. Results are checked both on screen and in the rows
 * of PhoneSession.Store, the backend data every session shares, and existing rows a test builds on
 * are deep-cloned so the originals stay as they were. Face and Aadhaar write the PNGs the camera
 * or scanner is given, SignedInAt brings a session to a home tile, and ContactView goes on to a
 * customer's 360° page. Static app flags and Host.OpenUri that a test changes are reset in finally
 * blocks.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SkiaSharp;
using CRMApp.Views;
using CRMApp.Views.ContactViewDetails;
using CRMApp.Views.CRM;
using CRMApp.Views.DetailViewContact;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.StandIn;
using Xunit;
using static CRMApp.Tests.SignInTests;

namespace CRMApp.Tests
{
	public class ContactTests
	{
		// The Contacts tile opens the hub; Search Contact finds a customer of the backend by first name.
		[Fact]
		public void OpenContactsHubAndSearchContacts()
		{
			// SignedInAt has already tapped the Contacts tile, so this only waits for the hub page
			// it opens.
			using var phone = SignedInAt("Tap \"Contacts\"");
			phone.WaitForPage<ContactsMainPage>();
			// WaitForText returns the shown text once the given text appears, so the other hub
			// tile is checked against that same text.
			Assert.Contains("Tap \"Scan Aadhar\"", phone.WaitForText("Tap \"Add Contacts\""));
			// Do returns the session, which lets the page wait chain onto the tap.
			phone.Do($"tap {IdOf(phone, "Tap \"Search Contact\"")}").WaitForPage<ContactsListPage>();
			phone.Do("type firstName Lakshmi", "tap searchContactBtn");
			// Exactly one row must match the first name, and it must be customer 1001 with its
			// mobile number and city.
			var shown = phone.WaitForText("List (1 rows)");
			Assert.Contains("# 1001", shown);
			Assert.Contains("Lakshmi Narayanan | 9840012345 | Chennai", shown);
		}

		// The quick form (hub "Add Contacts") with a camera photo creates the customer on the backend.
		[Fact]
		public void CreateContactQuickForm()
		{
			using var phone = SignedInAt("Tap \"Contacts\"");
			phone.Do($"tap {IdOf(phone, "Tap \"Add Contacts\"")}").WaitForPage<CreateContactPage>();
			phone.WaitForText("Picker \"Select City*\""); // the country's address form has replaced the default one
			// Each argument of Do is one command. State, City and Area are picked in separate Do
			// calls, in that order, after the personal fields. The photo command stages Face's PNG
			// before Capture is tapped, and the form shows an Image Stream once Camera has taken
			// it.
			phone.Do($"pick {IdOf(phone, "Picker \"Centre*\"")} Anna Nagar", $"pick {IdOf(phone, "Picker \"Salutation*\"")} Ms", $"pick {IdOf(phone, "Picker \"Gender*\"")} Female")
				.Do($"type {IdOf(phone, "(First Name*)")} Kavya", $"type {IdOf(phone, "(Last Name*)")} Iyer", "date dtDOB 1994-03-05", $"type {IdOf(phone, "(Care Of*)")} Iyer R", "type entMobile 9876501234")
				.Do($"pick {IdOf(phone, "Picker \"Select State*\"")} Tamil Nadu").Do($"pick {IdOf(phone, "Picker \"Select City*\"")} Chennai")
				.Do($"pick {IdOf(phone, "Picker \"Select Area\"")} 0", $"type {IdOf(phone, "(Address Line 1*)")} 5 Lake Road", $"type {IdOf(phone, "(PIN Code*)")} 600040")
				.Do($"pick {IdOf(phone, "Picker \"SelectOccupation\"")} Salaried", $"photo {Face()}", $"tap {IdOf(phone, "Button \"Capture\"")}")
				.Do($"tap {IdOf(phone, "Button \"Camera\"")}").WaitForText("Image Stream");
			phone.Do($"tap {IdOf(phone, "Button \"Save\"")}");
			// Save first asks for confirmation with the entered address in its message; Yes then
			// leads to a second alert that carries the new id.
			Assert.Contains("5 Lake Road, 600040", phone.WaitForAlert().Message);
			phone.Do("alert Yes");
			// The id is what remains after the fixed prefix, e.g. "Contact Created Successfully
			// with ID 1010" gives 1010; any other wording makes long.Parse throw, and the test
			// fails.
			var id = long.Parse(phone.WaitForAlert().Message.Replace("Contact Created Successfully with ID ", ""));
			// Find returns the stored customer row, so the saved name and number are read as the
			// backend kept them.
			var c = PhoneSession.Store.Find("customers", id);
			Assert.Equal("Kavya", (string)c["FirstName"]);
			Assert.Equal("9876501234", (string)c["ContactNumber"]);
			phone.Do("alert Ok").WaitForPage<MainPage>();
			// Searching again by first name proves the new customer is listed, and its row opens
			// the view.
			phone.Do($"tap {IdOf(phone, "Tap \"Contacts\"")}").Do($"tap {IdOf(phone, "Tap \"Search Contact\"")}").Do("type firstName Kavya", "tap searchContactBtn");
			// The pattern is only the start of the row text, "# " followed by the id, as search
			// rows show it.
			phone.Do($"tap {IdOf(phone, $"Tap \"# {id}")}").WaitForPage<ContactViewPage>();
			phone.WaitForText("Kavya  Iyer");
		}

		// Scanning the Aadhaar barcode of a known customer offers to view that customer; an unknown card's address fills the country's address form and is saved.
		[Fact]
		public void ScanAadhaarFindsTheContact()
		{
			using var phone = SignedInAt("Tap \"Contacts\"");
			// The first card belongs to a customer the backend already holds, so the scan stops at
			// the offer to view that customer.
			var card = Aadhaar("<?xml version=\"1.0\" encoding=\"UTF-8\"?><PrintLetterBarcodeData uid=\"234567890123\" name=\"Lakshmi Narayanan\" gender=\"F\" yob=\"1985\" pc=\"600040\"/>");
			phone.Do($"photo {card}").Do($"tap {IdOf(phone, "Tap \"Scan Aadhar\"")}");
			Assert.Contains("already exists", phone.WaitForAlert().Message);
			phone.Do("alert Yes").WaitForPage<ContactViewPage>();
			phone.WaitForText("Lakshmi  Narayanan");
			// The second card is unknown and carries a full address, so the scan opens the
			// new-contact form with the address filled in and Area already set from vtc.
			card = Aadhaar("<?xml version=\"1.0\" encoding=\"UTF-8\"?><PrintLetterBarcodeData uid=\"876543210987\" name=\"Arjun Das\" gender=\"M\" yob=\"1990\" co=\"S/O Das R\" house=\"12\" street=\"Main Road\" vtc=\"Anna Nagar\" dist=\"Chennai\" state=\"Tamil Nadu\" pc=\"600040\"/>");
			// back leaves the contact view opened for the first card and returns to the hub before
			// the next scan.
			phone.Do("back").Do($"photo {card}").Do($"tap {IdOf(phone, "Tap \"Scan Aadhar\"")}").WaitForText("Picker \"Select Area\" = Anna Nagar");
			phone.Do($"pick {IdOf(phone, "Picker \"Centre*\"")} Anna Nagar", "type entMobile 9876512345", "date dtDOB 1990-06-15", $"photo {Face()}", $"tap {IdOf(phone, "Button \"Capture\"")}")
				.Do($"tap {IdOf(phone, "Button \"Camera\"")}").WaitForText("Image Stream");
			phone.Do($"tap {IdOf(phone, "Button \"Save\"")}");
			// The confirmation lists the address built from the card: country, state Tamil Nadu as
			// id 24, dist as city, vtc as area, house and street, then pc.
			Assert.Contains("INDIA, 24, Chennai, Anna Nagar, 12, Main Road, 600040", phone.WaitForAlert().Message);
			phone.Do("alert Yes");
			var c = PhoneSession.Store.Find("customers", long.Parse(phone.WaitForAlert().Message.Replace("Contact Created Successfully with ID ", "")));
			// Traced: house 12 and street Main Road join into AddressLine1 "12, Main Road", vtc
			// becomes Area, dist becomes Town, pc becomes Postcode, and the state is stored as
			// StateId 24.
			Assert.Equal("12, Main Road|Anna Nagar|Chennai|600040|24", string.Join("|", new[] { "AddressLine1", "Area", "Town", "Postcode", "StateId" }.Select(k => (string)c[k])));
		}

		// With "Detailed data entry" set, menu "Add Contact" opens the 10-step wizard; scanning an unknown Aadhaar card runs it with the card's
		// details and address, and submits the customer with a KYC image.
		[Fact]
		public void CreateContactWithWizard()
		{
			// Detailed entry is switched on in the settings screen before sign-in. The finally
			// block clears the static AppConstants.IsDetailView again, even when an assertion
			// fails, so other tests get the quick form.
			try
			{
				// SignedInAt can't be used here because the setting has to be changed on the
				// screen shown before sign-in.
				using var phone = new PhoneSession();
				phone.WaitForText("settingImage");
				phone.Do("tap settingImage").Do($"toggle {IdOf(phone, "Switch")}", $"tap {IdOf(phone, "Button \"Save\"")}", "alert Ok");
				phone.SignIn().WaitForText("Enter 4 digit Pin");
				// The new PIN 1234 goes into the four new-PIN boxes and again into the confirm
				// boxes, then the success alert is dismissed.
				phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn", "alert Ok");
				phone.WaitForPage<MainPage>();
				// Only the first space-separated token of what IdOf gives for a menu entry is
				// tapped. This step checks that the menu's Add Contact opens the wizard; the test
				// then goes Home and starts the wizard from a scan instead.
				phone.Do("tap menu").Do($"tap {IdOf(phone, "Add Contact").Split(' ')[0]}").WaitForPage<CreateCustomerDetailsPage>();
				// With detailed entry on, scanning an unknown card opens the wizard's first page:
				// the card's co value "D/O Iyer R" shows as a disabled Care Of field reading "Iyer
				// R".
				phone.Do("tap menu").Do($"tap {IdOf(phone, "#0  Home").Split(' ')[0]}").Do($"tap {IdOf(phone, "Tap \"Contacts\"")}").Do($"photo {Aadhaar("<?xml version=\"1.0\" encoding=\"UTF-8\"?>"
					+ "<PrintLetterBarcodeData uid=\"567890123456\" name=\"Meera Iyer\" gender=\"F\" yob=\"1994\" co=\"D/O Iyer R\" house=\"7\" street=\"Lake Road\" loc=\"Kilpauk\" vtc=\"T Nagar\" dist=\"Chennai\" state=\"Tamil Nadu\" pc=\"600017\"/>")}")
					.Do($"tap {IdOf(phone, "Tap \"Scan Aadhar\"")}").WaitForText("Entry [Iyer R] (Care Of*) (disabled)");
				// The card fills the identity fields, so only this page's remaining fields are set
				// here, each as a label=value pair.
				Fill(phone, "Picker \"Centre*\"=Anna Nagar", "Picker \"Relation\"=Father", "(Annual Income*)=300000", "Picker \"Marital Status\"=Single", "(Major Dependents*)=1", "(Minor Dependents*)=0", "Picker \"Select Occupation\"=Salaried");
				phone.Do($"photo {Face()}", $"tap {IdOf(phone, "Button \"Capture\"")}").Do($"tap {IdOf(phone, "Button \"Camera\"")}").WaitForText("Image Stream");
				phone.Do($"tap {IdOf(phone, "Button \"Next\"")}").WaitForPage<EmploymentDetailsPage>();
				Fill(phone, "Picker \"Select Employment\"=Salaried");
				Fill(phone, "(Monthly Income)=25000", "(Other Monthly Income)=5000");
				// Total Income is derived on the page: 25000 monthly plus 5000 other gives 30000.
				Assert.Contains("Entry [30000] (Total Income)", phone.Shown);
				Next<ContactDetailsPage>(phone);
				phone.Do("type entMobile 9876505678");
				Next<AddressDetailsPage>(phone);
				// The address page arrives filled from the card, with Area set to the card's vtc.
				phone.WaitForText("Picker \"Select Area\" = T Nagar");
				Fill(phone, "Picker \"Correspondence Address\"=Present Address");
				Next<BusinessAddressDetails>(phone);
				Next<CustomerBankDetailsPage>(phone);
				// Typing an IFSC brings up bank suggestions; picking the code fills the label that
				// shows it.
				phone.Do("type strAutoComplete SBIN0001234").WaitForText("suggestions: State Bank");
				phone.Do("pick strAutoComplete SBIN0001234").WaitForText("Label \"SBIN0001234\"");
				phone.Do("pick accountType Savings Account", "type accNo 123456789012", "type accName Meera Iyer");
				Next<ContactReferences>(phone);
				Next<KYCDetails>(phone);
				Fill(phone, "(PAN Number)=ABCPL1234K");   // Lakshmi's PAN: viewing her contact doesn't let the copy through
				// A PAN already on file raises an alert; Yes opens that customer's view, and back
				// returns to the same KYC page.
				phone.WaitForAlert();
				phone.Do("alert Yes").WaitForPage<ContactViewPage>();
				phone.Do("back").WaitForPage<KYCDetails>();
				phone.Do($"tap {IdOf(phone, "Button \"Next\"")}");
				// Even after the customer was viewed, Next refuses the duplicate PAN, so a
				// different one is entered before moving on.
				Assert.Equal("A customer with this PAN Number already exists", phone.WaitForAlert().Message);
				phone.Do("alert Ok");
				Fill(phone, "(PAN Number)=CDEPK5678M");
				Next<CustomerOtherDetails>(phone);
				Fill(phone, "Picker \"ResidenceType*\"=Own", "(Duration of stay (months)*)=24", "Picker \"Select Area Type*\"=Urban");
				Next<KYCUploadDocuments>(phone);
				// Two photos are captured on the upload page, each followed by a No to the alert
				// it raises, and then saved together; the PDF check below expects one page per
				// capture.
				phone.Do($"photo {Face()}", $"tap {IdOf(phone, "Tap Image File: camera.png")}").WaitForPage<MultipleDocsUploadPage>();
				phone.Do("tap bthCapture", "alert No").WaitForText("Tap Image Stream");
				phone.Do($"photo {Face()}", "tap bthCapture", "alert No", "tap btnSave", "alert Yes").WaitForPage<KYCUploadDocuments>();
				phone.Do($"tap {IdOf(phone, "Button \"Finish\"")}", "alert Yes");
				// Finish asks for confirmation, then reports the new id in the same wording the
				// quick form uses.
				var id = long.Parse(phone.WaitForAlert().Message.Replace("Contact Created Successfully with ID ", ""));
				var c = PhoneSession.Store.Find("customers", id);
				Assert.Equal("Meera", (string)c["FirstName"]);
				// From the card: house 7, street Lake Road and loc Kilpauk join into AddressLine1,
				// vtc T Nagar becomes Area, dist becomes Town, pc becomes Postcode, Tamil Nadu
				// becomes StateId 24, and uid becomes AadharCard.
				Assert.Equal("567890123456|7, Lake Road, Kilpauk|T Nagar|Chennai|600017|24", string.Join("|", new[] { "AadharCard", "AddressLine1", "Area", "Town", "Postcode", "StateId" }.Select(k => (string)c[k])));
				// The newest document row for this customer holds the KYC upload as Base64;
				// decoded as ASCII, it gives the PDF's text.
				var pdf = System.Text.Encoding.ASCII.GetString(System.Convert.FromBase64String((string)PhoneSession.Store.Rows("documents").Last(d => (long)d["EntityId"] == id)["Data"]));
				// Two captures give two page objects. The word boundary after Page keeps the
				// "/Type /Pages" tree node from counting as a third.
				Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(pdf, @"/Type /Page\b").Count);
				phone.Do("alert Ok").WaitForPage<MainPage>();
			}
			finally { CRMApp.UtilityComponents.AppConstants.IsDetailView = false; }
		}

		// A contact sent back for repair runs the wizard in edit mode; UpdateContact keeps its address and KYC, stores the changes and the new PAN copy.
		[Fact]
		public void EditAContact()
		{
			// The repair case is a deep clone of customer 1004 under a new id with StatusId 3, so
			// the original row stays as it was.
			var S = PhoneSession.Store;
			var c = (JObject)S.Find("customers", 1004).DeepClone();
			c["FirstName"] = "Ganesh"; c["StatusId"] = 3; c["CustomerId"] = S.NextId("customers"); S.Add("customers", c);
			// A clone of task 9013 is pointed at the new customer with TaskDataId 0 and
			// TaskStatusId 3, which is the entry the Contact Repair list then offers.
			var t = (JObject)S.Find("tasks", 9013).DeepClone();
			t["TaskDataId"] = 0; t["EntityId"] = c["CustomerId"]; t["TaskStatusId"] = 3; S.Add("tasks", t);
			// The finally block puts the static AppConstants.IsContactEditFromLead back to true
			// after the repair flow, whether or not the test passed.
			try
			{
				using var phone = SignedInAt("Tap \"Repair Tasks\"");
				// Repair rows start with "#" and the id with no space, unlike the "# " of search
				// rows.
				phone.Do($"tap {IdOf(phone, "Tap \"Contact Repair\"")}").Do($"tap {IdOf(phone, $"Tap \"#{c["CustomerId"]}")}").WaitForPage<CreateCustomerDetailsPage>();
				// In edit mode the name fields arrive filled and disabled.
				phone.WaitForText("Entry [Ganesh] (First Name*) (disabled)");
				Fill(phone, "(Annual Income*)=400000", "(Major Dependents*)=1", "(Minor Dependents*)=0", "Picker \"Select Occupation\"=Salaried");
				phone.Do($"photo {Face()}", $"tap {IdOf(phone, "Button \"Capture\"")}").Do($"tap {IdOf(phone, "Button \"Camera\"")}").WaitForText("Image Stream");
				Next<EmploymentDetailsPage>(phone);
				Fill(phone, "Picker \"Select Employment\"=Salaried");
				Next<ContactDetailsPage>(phone);
				Fill(phone, "(Email)=ganesh@example.com");
				Next<AddressDetailsPage>(phone);
				// The kept address is shown disabled, so this run never edits it.
				phone.WaitForText("Entry [22, Usman Road] (Address Line 1*) (disabled)");
				Next<BusinessAddressDetails>(phone); Next<CustomerBankDetailsPage>(phone); Next<ContactReferences>(phone); Next<KYCDetails>(phone); Next<CustomerOtherDetails>(phone);
				Fill(phone, "Picker \"ResidenceType*\"=Own", "(Duration of stay (months)*)=36", "Picker \"Select Area Type*\"=Urban");
				Next<KYCUploadDocuments>(phone);
				phone.Do($"photo {Face()}", $"tap {IdOf(phone, "Tap Image File: camera.png")}").WaitForPage<MultipleDocsUploadPage>();
				phone.Do("tap bthCapture", "alert No").WaitForText("Tap Image Stream");
				phone.Do("tap btnSave", "alert Yes").WaitForPage<KYCUploadDocuments>();
				phone.Do($"tap {IdOf(phone, "Button \"Finish\"")}", "alert Yes");
				Assert.Equal("Contact Updated Successfully", phone.WaitForAlert().Message);
				// c is the object the store holds, so the backend's update is read back from it:
				// the new email and income, the kept address, the PAN carried over from #1004 that
				// was never retyped, and StatusId moved from 3 to 2.
				Assert.Equal(("ganesh@example.com", 400000m, "22, Usman Road", "DEFPK4567N", 2), ((string)c["Email"], (decimal)c["AnnualIncome"], (string)c["AddressLine1"], (string)c["PanCard"], (int)c["StatusId"]));
				Assert.Contains(c["lstCustomerDocuments"], d => (int)d["DocumentTypeId"] == 3);
				phone.Do("alert Ok").WaitForPage<MainPage>();
			}
			finally { CRMApp.UtilityComponents.AppConstants.IsContactEditFromLead = true; }
		}

		// Sets each "line text=value" field: a Picker is picked, anything else typed into.
		static void Fill(PhoneSession phone, params string[] fields)
		{
			foreach (var f in fields)
			{
				// Splits at the first '=': "(Annual Income*)=300000" gives line "(Annual Income*)"
				// and value 300000. A value may contain '=', but a field with none makes IndexOf
				// return -1, and the range throws.
				var (line, value) = (f[..f.IndexOf('=')], f[(f.IndexOf('=') + 1)..]);
				phone.Do($"{(line.StartsWith("Picker") ? "pick" : "type")} {IdOf(phone, line)} {value}");
			}
		}

		/// <summary>
		/// Taps the page's Next button and blocks until the wizard shows page T, so a refused step
		/// fails here rather than later.
		/// </summary>
		static void Next<T>(PhoneSession phone) where T : Xamarin.Forms.Page => phone.Do($"tap {IdOf(phone, "Button \"Next\"")}").WaitForPage<T>();

		// A tapped search row opens the 360° view with the backend's details, address and bank.
		[Fact]
		public void ViewContact()
		{
			using var phone = ContactView();
			// The name, birth date, post office and IFSC must all come from the backend's row for
			// customer 1001.
			var shown = phone.WaitForText("Lakshmi  Narayanan");
			Assert.Contains("12-04-1985", shown);
			Assert.Contains("Post Office : Anna Nagar S.O", shown);
			Assert.Contains("SBIN0001234", shown);
		}

		// The notes of the customer as the backend keeps them.
		[Fact]
		public void ViewCustomerNotes()
		{
			using var phone = ContactView();
			phone.Do($"tap {IdOf(phone, "Button \"Notes\"")}").WaitForPage<CustomerNotesPage>();
			phone.WaitForText("Interested in top-up after 6 months | 10-02-2025 | Ravi Kumar");
		}

		// A note typed on the phone is stored for the customer.
		[Fact]
		public void AddNoteToCustomer()
		{
			using var phone = ContactView();
			phone.Do($"tap {IdOf(phone, "Button \"Add Note\"")}").WaitForPage<CRMAddNotePage>();
			// Save Note is disabled before anything is entered.
			phone.WaitForText("Button \"Save Note\" (disabled)");
			phone.Do($"type {IdOf(phone, "Editor")} Wants a gold loan", $"date {IdOf(phone, "Date ")} 2027-01-15")
				.Do($"pick {IdOf(phone, "Picker \"Select Note Type\"")} Call").Do($"tap {IdOf(phone, "Button \"Save Note\"")}");
			Assert.Equal("Note Added Successfully", phone.WaitForAlert().Message);
			// The newest note row must belong to customer 1001 and hold the typed text.
			var note = PhoneSession.Store.Rows("notes").Last();
			Assert.Equal(1001, (long)note["EntityId"]);
			Assert.Equal("Wants a gold loan", (string)note["NoteInfo"]);
		}

		// Hit Credit Bureau sends a consent OTP; a wrong OTP is refused, the right one lets the report be generated.
		[Fact]
		public void RunCreditCheckWithConsentOtp()
		{
			using var phone = ContactView();
			phone.Do($"tap {IdOf(phone, "Button \"Credit Check\"")}").WaitForPage<CreditCheckPage>();
			phone.Do($"tap {IdOf(phone, "Tap \"Hit Credit Bureau\"")}").WaitForText("Enter the OTP sent to the customer");
			// The OTP is read from the newest consent row the backend made for customer 1001, as
			// the customer would receive it.
			var otp = (string)PhoneSession.Store.Rows("consents").Last(o => (long)o["CustomerId"] == 1001)["Code"];
			var entry = IdOf(phone, "(OTP*)");
			// 000000 is a wrong code and must be refused before the right one is typed into the
			// same box.
			phone.Do($"type {entry} 000000", $"tap {IdOf(phone, "Button \"Verify OTP\"")}");
			Assert.Equal("Please enter valid OTP.", phone.WaitForAlert().Message);
			phone.Do("alert ok", $"type {entry} {otp}", $"tap {IdOf(phone, "Button \"Verify OTP\"")}");
			Assert.Equal("OTP has been verified successfully.", phone.WaitForAlert().Message);
			phone.Do("alert ok").WaitForText("Button \"Generate Report\"");
		}

		// The customer's leads with their status.
		[Fact]
		public void ViewLeadHistory()
		{
			using var phone = ContactView();
			phone.Do($"tap {IdOf(phone, "Button \"Lead History\"")}").WaitForPage<LeadHistoryPage>();
			// Each row joins headers and values in one line; lead 5003 is waited for, then 5001 is
			// checked on the same text.
			var shown = phone.WaitForText("# 5003 | LoanType | BorrowerType | LoanStatus | LeadStatus | Personal Loan | Borrower | Open | Draft");
			Assert.Contains("# 5001 | LoanType | BorrowerType | LoanStatus | LeadStatus | Business Loan | Borrower | Pending Approvals | Pending for Approval", shown);
		}

		// A document of the customer opens at the URL the backend gives for it.
		[Fact]
		public void ViewCustomerDocuments()
		{
			var S = PhoneSession.Store;
			var id = S.NextId("customers");
			// The file is saved first so that its UploadDocumentId can go into the new customer's
			// document list.
			var doc = S.SaveFile(System.Convert.ToBase64String(File.ReadAllBytes(Face())), "Ration_Card.jpg", 9, id, 19);
			S.Add("customers", new JObject { ["CustomerId"] = id, ["FirstName"] = "Revathi", ["LastName"] = "Das", ["Gender"] = 1, ["ContactNumber"] = 9840055555, ["StatusId"] = 0, ["CentreId"] = 1, ["StateId"] = 24,
				["lstCustomerDocuments"] = new JArray(new JObject { ["UploadDocumentId"] = doc["UploadDocumentId"], ["DocumentName"] = "Ration_Card.jpg", ["DocumentTypeId"] = 9 }) });
			// Host.OpenUri is swapped for a recorder and the previous handler restored in finally,
			// so the URL can be asserted instead of printed.
			var open = Host.OpenUri;
			System.Uri opened = null;
			try
			{
				Host.OpenUri = u => opened = u;
				using var phone = ContactView("Revathi", id);
				phone.Do($"tap {IdOf(phone, "Button \"Documents\"")}").WaitForPage<CustomerDocumentPage>();
				phone.Do($"tap {IdOf(phone, "Tap \"Document Name | Document Type | Ration_Card.jpg")}");
				// WaitFor reports whether the condition became true, which the assertion requires.
				Assert.True(phone.WaitFor(() => opened != null));
				// The opened URL must end with the files path and the document's upload id.
				Assert.EndsWith($"/files/{doc["UploadDocumentId"]}", opened.ToString());
			}
			finally { Host.OpenUri = open; }
		}

		// The loans the lender booked for the customer.
		[Fact]
		public void ViewLoanHistory()
		{
			using var phone = ContactView();
			phone.Do($"tap {IdOf(phone, "Button \"Loan History\"")}").WaitForPage<LoanHistoryPage>();
			phone.WaitForText("150000 | PL/CHN/2022/0042 | Loan Type | Cust Type | Pending EMIs | Loan Status | Personal Loan | Borrower | 0 | Completed");
		}

		// A photo for the camera: a small PNG.
		internal static string Face()
		{
			// An 8x8 bitmap filled with one colour is enough for the camera path.
			using var bmp = new SKBitmap(8, 8);
			bmp.Erase(SKColors.Peru);
			return Png(bmp, "face");
		}

		// The Aadhaar card's PDF_417 barcode holding the text, as a picture the scanner sees.
		static string Aadhaar(string xml)
		{
			// ZXing renders the XML as a 900x300 PDF_417 image with a 10-pixel margin, returned as
			// raw pixel bytes.
			var px = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.PDF_417, Options = new ZXing.Common.EncodingOptions { Width = 900, Height = 300, Margin = 10 } }.Write(xml);
			using var bmp = new SKBitmap(px.Width, px.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
			// The bytes are BGRA, 4 per pixel, so they copy straight into a Bgra8888 bitmap of the
			// same width and height.
			Marshal.Copy(px.Pixels, 0, bmp.GetPixels(), px.Pixels.Length);
			return Png(bmp, "aadhaar");
		}

		static string Png(SKBitmap bmp, string name)
		{
			// A GUID in N format makes each file name unique in the temp folder, so images made by
			// tests running at the same time don't overwrite each other.
			var path = Path.Combine(Path.GetTempPath(), $"crm-{name}-{System.Guid.NewGuid():N}.png");
			using var data = bmp.Encode(SKEncodedImageFormat.Png, 100);
			File.WriteAllBytes(path, data.ToArray());
			return path;
		}

		// Signs in as officer1 with a new PIN and taps a home tile.
		static PhoneSession SignedInAt(string tile)
		{
			// The caller owns the returned session and disposes it.
			var phone = new PhoneSession();
			phone.SignIn().WaitForText("Enter 4 digit Pin");
			phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn", "alert Ok");
			phone.WaitForPage<MainPage>();
			// Returns right after the tap; callers wait for the page that tile opens.
			return phone.Do($"tap {IdOf(phone, tile)}");
		}

		// Opens a customer (default #1001, Lakshmi) from the contact search.
		static PhoneSession ContactView(string name = "Lakshmi", long id = 1001)
		{
			var phone = SignedInAt("Tap \"Contacts\"");
			// Searching by first name assumes the row for the given id is among the results.
			phone.Do($"tap {IdOf(phone, "Tap \"Search Contact\"")}").Do($"type firstName {name}", "tap searchContactBtn");
			phone.Do($"tap {IdOf(phone, $"Tap \"# {id}")}").WaitForPage<ContactViewPage>();
			// Waiting for the Lead History button means the view's buttons are shown before
			// callers tap them.
			phone.WaitForText("Button \"Lead History\"");
			return phone;
		}
	}
}
