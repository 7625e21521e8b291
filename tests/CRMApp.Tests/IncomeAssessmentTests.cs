/*
 * Fills the lead credit-assessment forms, one per business segment, plus the secured-loan property
 * visit, and checks what the backend keeps. Each test takes a seeded task from the shared store
 * and opens its page through `Segment` (Home, "Approval Tasks", "Income Assessment", the task's
 * row). It fills fields located by `IdOf`, `Ids` and `After`, then reads the stored result through
 * `Cam`. A good save is shown by its alert, the return to `MainPage`, one `camData` row for the
 * task's lead, and `TaskStatusId` 1. Every test uses a different task, so saved rows do not
 * collide. The refusal test changes a lead in the store under its lock and puts it back.
 */
using System;
using System.Linq;
using CRMApp.Views;
using CRMApp.Views.CRM;
using CrmServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CRMApp.Tests
{
	// Credit assessment of a lead's income by its segment and the secured-loan property visit, reached from the approval tiles.
	public class IncomeAssessmentTests
	{
		/// <summary>
		/// Shorthand for the backend store that `PhoneSession` shares across sessions.
		/// </summary>
		static Store S => PhoneSession.Store;

		// Business figures, the yearly sales and three sales bills; the backend keeps them and closes the CAM task.
		[Fact]
		public void KiranaCAM()
		{
			// The task row is read again after the save, so the last assertion sees the backend's
			// change to this same object.
			var task = S.Find("tasks", 9004);
			using var phone = Segment(task, "KiranaSegmentPage");
			FillKirana(phone, "4", "200", "1200000", ("Sales Bills", "5000"), ("Sales Bills", "7000"), ("Sales Bills", "9000"));
			Assert.Equal("Kirana Segment details has been saved", phone.WaitForAlert().Message);
			phone.Do("alert ok").WaitForPage<MainPage>();
			// `Cam` finds the single `camData` row for the task's lead; the Kirana sheet sits two
			// levels below it.
			var sheet = Cam(task)["objCAMKiranaDTO"]["objKiranaIncomeSheetDTO"];
			Assert.Equal(4, (int)sheet["NoEmployees"]);
			// `Year` holds the yearly sales typed into the "(Year)" entry.
			Assert.Equal(1200000m, (decimal)sheet["Year"]);
			Assert.Equal(new[] { 5000m, 7000m, 9000m }, sheet["lstKSalesDTO"].Select(b => (decimal)b["BillAmount"]));
			Assert.Equal(1, (int)task["TaskStatusId"]);
		}

		// Three purchase bills stand for the bills the rule asks (three sales or three purchase bills).
		[Fact]
		public void TradingCAM()
		{
			var task = S.Find("tasks", 9015);
			using var phone = Segment(task, "TradingSegmentPage");
			// Entries are found by their placeholder in parentheses, and the picker by its label.
			phone.Do($"type {IdOf(phone, "(No Of Employees)")} 2", $"type {IdOf(phone, "(Business Premises)")} 150", $"pick {IdOf(phone, "Picker \"Sales Type\"")} Yearly");
			phone.Do($"type {IdOf(phone, "(Year)")} 900000");
			foreach (var amount in new[] { "3000", "4000", "6000" })
			{
				// Each bill section has its own Add button, so `After` takes the first Add below
				// the "Purchase Bills" label; `IdOf` could match another section's button.
				phone.Do($"tap {After(phone, "Label \"Purchase Bills\"", "Button \"Add\"")}");
				// Waiting for the amount's label confirms the bill was listed before the next one
				// is added.
				phone.Do($"type {IdOf(phone, "(Bill Amount*)")} {amount}", $"tap {IdOf(phone, "Button \"Save\"")}").WaitForText($"Label \"{amount}\"");
			}
			phone.Do($"type {IdOf(phone, "(Salary)")} 15000");
			// `Ids` returns the ids in screen order. The last Save is the page's own; the earlier
			// ones belong to bill forms.
			phone.Do($"tap {Ids(phone, "Button \"Save\"").Last()}");
			Assert.Equal("Trading Segment details has been saved", phone.WaitForAlert().Message);
			phone.Do("alert ok").WaitForPage<MainPage>();
			var trading = Cam(task)["objCAMTradingDTO"];
			// The "Business Premises" entry is stored as `SizeofBusinessPermission`.
			Assert.Equal(150, (int)trading["objTradingIncomeSheetDTO"]["SizeofBusinessPermission"]);
			Assert.Equal(900000m, (decimal)trading["objTradingIncomeSheetDTO"]["Year"]);
			Assert.Equal(new[] { 3000m, 4000m, 6000m }, trading["objTradingIncomeSheetDTO"]["lstTPurchasesDTO"].Select(b => (decimal)b["BillAmount"]));
			Assert.Equal(1, (int)task["TaskStatusId"]);
		}

		// The service business's field observation and monthly figures.
		[Fact]
		public void ServiceCAM()
		{
			var task = S.Find("tasks", 9016);
			using var phone = Segment(task, "ServiceSegmentPage");
			// Pickers are matched by their label text, including the asterisk, and set by the
			// display text of the choice.
			foreach (var (picker, choice) in new[] { ("Type Of Business*", "Salon / Beauty Parlour"), ("Weekly Off Day*", "Tuesday"), ("How Employee Is Paid*", "Monthly"),
				("Day Of Maximum Customers*", "Sunday"), ("Involved In Trading Business*", "No"), ("Accept Digital Payments*", "Yes"), ("Online Delivery Tied Up*", "No"), ("Register Maintained*", "Yes") })
				phone.Do($"pick {IdOf(phone, $"Picker \"{picker}\"")} {choice}");
			foreach (var (entry, text) in new[] { ("Size Of Business Premise*", "120"), ("Working Hours*", "10 am to 8 pm"), ("Working Days Per Week*", "6"), ("No Of Employees*", "2"),
				("No Of Owner Family Members Working*", "1"), ("No Of Chairs*", "3"), ("No Of Tables*", "1"), ("No Of Machines*", "2"), ("Average Customers Per Day*", "25"),
				("Amount Spent By Each Customer*", "150"), ("Customers On This Day*", "60"), ("Salary", "18000"), ("Rent", "6000") })
				phone.Do($"type {IdOf(phone, $"({entry})")} {text}");
			phone.Do($"tap {Ids(phone, "Button \"Save\"").Last()}");
			Assert.Equal("Service Segment details has been saved", phone.WaitForAlert().Message);
			phone.Do("alert ok").WaitForPage<MainPage>();
			var service = Cam(task)["objCAMServiceDTO"];
			var seen = service["objFieldObservationServiceDTO"];
			// Working hours, customers per day, spend per customer and customers on the peak day
			// are compared as one tuple.
			Assert.Equal(("10 am to 8 pm", 25, 150, 60), ((string)seen["WorkingHours"], (int)seen["NoOfCustPerDay"], (int)seen["AmtSpendByCust"], (int)seen["NoOfCust"]));
			Assert.Equal((18000, 6000), ((int)service["objIncomeAssessmentSerivceDTO"]["Salary"], (int)service["objIncomeAssessmentSerivceDTO"]["Rent"]));
			Assert.Equal(1, (int)task["TaskStatusId"]);
		}

		// A product, the raw material it needs and three sales bills.
		[Fact]
		public void ManufacturingCAM()
		{
			var task = S.Find("tasks", 9017);
			using var phone = Segment(task, "Manufacturing");
			phone.Do($"type {IdOf(phone, "(Years In Current Business)")} 5", $"type {IdOf(phone, "(Size Of Business)")} 400");
			// The product is saved first because the raw material's "Product*" picker chooses
			// among saved products.
			phone.Do($"tap {After(phone, "Label \"Products\"", "Button \"Add\"")}");
			phone.Do($"type {IdOf(phone, "(Product Name*)")} Candles", $"type {IdOf(phone, "(Quantity)")} 100", $"type {IdOf(phone, "(Sale Price Per Unit)")} 20", $"tap {IdOf(phone, "Button \"Save\"")}");
			phone.WaitForText("Label \"Candles\"");
			phone.Do($"tap {After(phone, "Label \"Raw Materials Per Product\"", "Button \"Add\"")}");
			phone.Do($"pick {IdOf(phone, "Picker \"Product*\"")} Candles", $"type {IdOf(phone, "(Raw Material)")} Wax", $"type {IdOf(phone, "(No Of Units Required)")} 2", $"type {IdOf(phone, "(Cost Per Unit)")} 15");
			phone.Do($"tap {IdOf(phone, "Button \"Save\"")}").WaitForText("Label \"Wax\"");
			foreach (var amount in new[] { "2000", "2500", "3000" })
			{
				phone.Do($"tap {After(phone, "Label \"Sales Bills\"", "Button \"Add\"")}");
				phone.Do($"type {IdOf(phone, "(Bill Amount*)")} {amount}", $"tap {IdOf(phone, "Button \"Save\"")}").WaitForText($"Label \"{amount}\"");
			}
			phone.Do($"tap {Ids(phone, "Button \"Save\"").Last()}");
			Assert.Equal("Manufacturing Segment details has been saved", phone.WaitForAlert().Message);
			phone.Do("alert ok").WaitForPage<MainPage>();
			var made = Cam(task)["objCAMManufacturingDTO"];
			var product = Assert.Single(made["lstManufacturingProductDTO"]);
			Assert.Equal(("Candles", 100, 20m), ((string)product["ProductType"], (int)product["ProdQunt"], (decimal)product["SalePricePerUnt"]));
			var raw = Assert.Single(product["lstRawMaterialDTO"]);
			Assert.Equal(("Wax", 2, 15m), ((string)raw["rawMaterial"], (int)raw["UnitsRequired"], (decimal)raw["CostPerUnit"]));
			Assert.Equal((5, 400), ((int)made["objMaBusinessScaleDTO"]["YrsInCurrentBiz"], (int)made["objMaBusinessScaleDTO"]["SizeOfBiz"]));
			Assert.Equal(new[] { 2000m, 2500m, 3000m }, made["objMaBusinessScaleDTO"]["lstMSalesDTO"].Select(b => (decimal)b["BillAmount"]));
			Assert.Equal(1, (int)task["TaskStatusId"]);
		}

		// The three kinds of cattle with their counts and milk, and the monthly figures.
		[Fact]
		public void LivestockIncomeAssessment()
		{
			var task = S.Find("tasks", 9018);
			using var phone = Segment(task, "IncomeAssessmentPage");
			phone.Do($"type {IdOf(phone, "(Monthly Total cost of Cattle Maintainance)")} 4000", $"type {IdOf(phone, "(Monthly Household Expense)")} 9000");
			foreach (var (kind, lactating) in new[] { ("CrossBreed", 3), ("Buffalo", 2), ("DesiCow", 1) })
			{
				// Waiting for "Cattle Type*" to disappear shows that the cattle form closed after
				// its Save. The screen text is the failure message.
				AddCattle(phone, kind, lactating);
				Assert.True(phone.WaitFor(() => !phone.Shown.Contains("Cattle Type*")), phone.Shown);
			}
			phone.Do($"tap {Ids(phone, "Button \"Save\"").Last()}");
			Assert.Equal("Cattle details has been saved", phone.WaitForAlert().Message);
			phone.Do("alert ok").WaitForPage<MainPage>();
			var stock = Cam(task)["objCAMLiveStockDTO"]["objCattleStockDTO"];
			Assert.Equal((4000, 9000), ((int)stock["TotalCattleMaintenance"], (int)stock["MonthlyHouseholdExpense"]));
			// The cattle types are compared in the order they were entered, with codes 1, 2 and 3.
			// Milk is lactating × 8, so 3 gives 24, 2 gives 16 and 1 gives 8.
			Assert.Equal(new[] { (1, 3, 24), (2, 2, 16), (3, 1, 8) }, stock["lstCattleDetailDTOs"].Select(c => ((int)c["CattleType"], (int)c["LactatingCount"], (int)c["MilkProduction"])));
			Assert.Equal(1, (int)task["TaskStatusId"]);
		}

		// The property visit report of a secured loan, with the place it was made.
		[Fact]
		public void SecuredLoanPropertyVisit()
		{
			var task = S.Find("tasks", 9022);
			using var phone = Home();
			// The property visit is reached through the "Secured Loan Visit" tile rather than
			// `Segment`. Its rows read `# <WorkflowDataId> |`.
			Tap(phone, "Tap \"Approval Tasks\"").WaitForPage<WorkflowTasksCountPage>();
			Tap(phone, "Secured Loan Visit").WaitForText($"# {task["WorkflowDataId"]} |");
			Tap(phone, $"Tap \"# {task["WorkflowDataId"]} |").WaitForText("Label \"Secured Loan Visit\"");
			foreach (var (picker, choice) in new[] { ("Product Category*", "Cylaria Vyapar Loan (Mortgage  Secured)"), ("Does Ownership Name match", "Yes"), ("Does Current Address", "Yes"),
				("Does Applicant/Co-Applicant reside", "Yes"), ("Type Of Property*", "Residential"), ("If Demarkings No", "No"), ("Does Property have a house", "Yes"),
				("Is it an isolated property*", "No"), ("Condition of Property*", "Good"), ("Accessibility oF Property*", "By Car"), ("Traceability*", "Easy") })
				phone.Do($"pick {IdOf(phone, $"Picker \"{picker}")} {choice}");
			foreach (var (entry, text) in new[] { ("Property Distance from Branch*", "12"), ("Sq.ft of House/Commercial Space*", "1200"), ("Value of Property as Per customer*", "4500000"),
				("Is orginal chain document for 13yrs available*", "Yes"), ("Market Value As Per Moneybox*", "4200000"), ("LandMark*", "Near bus stand"), ("Remarks*", "Well kept") })
				phone.Do($"type {IdOf(phone, $"({entry})")} {text}");
			// The GPS fix is set before saving; it is stored as `LatLong`, with latitude 13.08.
			phone.Do("gps 13.08 80.27", $"tap {IdOf(phone, "Button \"Save\"")}");
			Assert.Equal("Secured Loan details has been saved", phone.WaitForAlert().Message);
			phone.Do("alert ok").WaitForPage<MainPage>();
			// The visit is kept on the lead's own row under "Secured", not in `camData`.
			var visit = S.Find("leads", (long)task["EntityId"])["Secured"]["objCAMSecuredDTO"];
			Assert.Equal((3, 1200, 4500000, "Near bus stand"), ((int)visit["ProductCategoryId"], (int)visit["CommericalSpace"], (int)visit["ValueOfProperty"], (string)visit["LandMark"]));
			Assert.Equal(13.08, (double)visit["LatLong"]["Latitude"]);
			Assert.Equal(1, (int)task["TaskStatusId"]);
		}

		// Fewer than three sales and three purchase bills: the app asks for them and saves nothing; a backend that refuses the save gets the app's error.
		[Fact]
		public void KiranaSaveNeedsThreeBillsAndABackendThatAccepts()
		{
			var task = S.Find("tasks", 9019);
			using var phone = Segment(task, "KiranaSegmentPage");
			// Two sales and two purchase bills: neither section reaches three.
			FillKirana(phone, "1", "80", "500000", ("Sales Bills", "100"), ("Sales Bills", "200"), ("Purchase Bills", "300"), ("Purchase Bills", "400"));
			Assert.Equal("Minimum 3 Bills required in Sales or Purchase.", phone.WaitForAlert().Message);
			phone.Do("alert ok");
			Assert.DoesNotContain(S.Rows("camData"), c => (long)c["LeadDetailId"] == (long)task["EntityId"]);
			// A third sales bill meets the rule, so the next save passes the app's own check.
			phone.Do($"tap {After(phone, "Label \"Sales Bills\"", "Button \"Add\"")}");
			phone.Do($"type {IdOf(phone, "(Bill Amount*)")} 500", $"tap {IdOf(phone, "Button \"Save\"")}").WaitForText("Label \"500\"");
			var lead = S.Find("leads", (long)task["EntityId"]);
			// With the lead's `LeadDetailId` set to -1, the save below ends in the app's error
			// alert. The change is made under the store's lock.
			lock (S) lead["LeadDetailId"] = -1;
			phone.Do($"tap {Ids(phone, "Button \"Save\"").Last()}");
			var alert = phone.WaitForAlert().Message;
			// The id is restored before any assertion, so a failing check below still leaves the
			// lead as it was for other tests.
			lock (S) lead["LeadDetailId"] = task["EntityId"];
			Assert.Equal("Oops!Something went wrong.Please try again later.", alert);
			Assert.DoesNotContain(S.Rows("camData"), c => (long)c["LeadDetailId"] == (long)task["EntityId"]);
			// A refused save leaves the task open, at status 0.
			Assert.Equal(0, (int)task["TaskStatusId"]);
		}

		// Livestock: cattle are needed, each kind once, and all three kinds before the sheet is saved.
		[Fact]
		public void LivestockNeedsEachKindOfCattleOnce()
		{
			var task = S.Find("tasks", 9020);
			using var phone = Segment(task, "IncomeAssessmentPage");
			// Saving with no cattle at all is refused first.
			phone.Do($"tap {Ids(phone, "Button \"Save\"").Last()}");
			Assert.Equal("Please enter Cattle Details", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			AddCattle(phone, "Buffalo", 2);
			phone.WaitFor(() => !phone.Shown.Contains("Cattle Type*"));
			// A second Buffalo is refused even with a different lactating count.
			AddCattle(phone, "Buffalo", 4);
			Assert.Equal("You can't add more than one Buffalo.", phone.WaitForAlert().Message);
			phone.Do("alert ok");
			phone.Do($"tap {Ids(phone, "Button \"Save\"").Last()}");
			// With only a Buffalo added, the save asks for CrossBreed.
			Assert.Equal("Please enter CrossBreed Details", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			Assert.DoesNotContain(S.Rows("camData"), c => (long)c["LeadDetailId"] == (long)task["EntityId"]);
		}

		// A new CAM task of a lead whose CAM data is saved opens the saved data's page, filled, whatever the lead's segment (Trading) says.
		[Fact]
		public void SavedCamDataChoosesThePage()
		{
			using var phone = Segment(S.Find("tasks", 9021), "KiranaSegmentPage");
			// Waiting for the employee count shows the form has been filled from the saved data
			// before the other fields are checked.
			phone.WaitForText("Entry [6] (No Of Employees)");
			Assert.Contains("Entry [300] (Business Premises)", phone.Shown);
			// A saved amount is shown with one decimal place.
			Assert.Contains("Label \"200.0\"", phone.Shown);
			Assert.Contains("Picker \"Sales Type\" = Yearly", phone.Shown);
		}

		// Opens the cattle form of the livestock page and saves one kind of cattle.
		static void AddCattle(PhoneSession phone, string kind, int lactating)
		{
			// Dry count 1 and cost 500 are fixed; milk per day is eight litres per lactating
			// animal.
			phone.Do($"tap {After(phone, "Label \"Cattle Details\"", "Button \"Add\"")}").Do($"pick {IdOf(phone, "Picker \"Cattle Type*\"")} {kind}");
			phone.Do($"type {IdOf(phone, "(Lactating Count*)")} {lactating}", $"type {IdOf(phone, "(Dry Count*)")} 1", $"type {IdOf(phone, "(Cost)")} 500",
				$"type {IdOf(phone, "(Milk Production Per Day (Litre))")} {lactating * 8}", $"tap {IdOf(phone, "Button \"Save\"")}");
		}

		// Fills a Kirana sheet with the yearly sales and the bills given, then taps the page's Save.
		static void FillKirana(PhoneSession phone, string employees, string premises, string year, params (string section, string amount)[] bills)
		{
			// Yearly sales type is picked before the "(Year)" entry is typed.
			phone.Do($"type {IdOf(phone, "(No Of Employees)")} {employees}", $"type {IdOf(phone, "(Business Premises)")} {premises}", $"pick {IdOf(phone, "Picker \"Sales Type\"")} Yearly");
			phone.Do($"type {IdOf(phone, "(Year)")} {year}");
			foreach (var (section, amount) in bills)
			{
				phone.Do($"tap {After(phone, $"Label \"{section}\"", "Button \"Add\"")}");
				phone.Do($"type {IdOf(phone, "(Bill Amount*)")} {amount}", $"tap {IdOf(phone, "Button \"Save\"")}").WaitForText($"Label \"{amount}\"");
			}
			// The last Save on the page is its own, so the sheet is submitted after all bills are
			// listed.
			phone.Do($"tap {Ids(phone, "Button \"Save\"").Last()}");
		}

		// Home, tile "Approval Tasks", tile "Income Assessment", then the task's row: the segment's page.
		static PhoneSession Segment(JObject task, string page)
		{
			var phone = Home();
			Tap(phone, "Tap \"Approval Tasks\"").WaitForPage<WorkflowTasksCountPage>();
			// Waiting for this task's row makes sure the list has loaded before the row is tapped.
			Tap(phone, "Income Assessment").WaitForText($"# {task["WorkflowDataId"]} |");
			Tap(phone, $"Tap \"# {task["WorkflowDataId"]} |");
			// The page is told apart by its type name, because each segment has its own page. The
			// screen text goes into the failure message.
			Assert.True(phone.WaitFor(() => phone.Page.GetType().Name == page), $"expected {page}, screen:\n{phone.Shown}");
			// Waiting for the Save button makes sure the form has rendered before the test fills
			// it.
			phone.WaitForText("Button \"Save\"");
			return phone;
		}

		// What the backend stored for the task's lead through CAM/SaveLeadCAMData.
		static JToken Cam(JObject task) =>
			S.Rows("camData").Single(c => (long)c["LeadDetailId"] == (long)task["EntityId"])["objLeadDetailCAMDataDTO"];

		/// <summary>
		/// Signs in with `SignIn`'s defaults and creates PIN 1234, as `HomeTests.Home` does.
		/// </summary>
		static PhoneSession Home()
		{
			var phone = new PhoneSession();
			phone.SignIn().WaitForText("Enter 4 digit Pin");
			phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn", "alert Ok");
			phone.WaitForPage<MainPage>();
			return phone;
		}

		static PhoneSession Tap(PhoneSession phone, string text) => phone.Do($"tap {IdOf(phone, text)}");

		/// <summary>
		/// Forwards to `SignInTests.IdOf`, so this class and its helpers use one lookup.
		/// </summary>
		static string IdOf(PhoneSession phone, string text) => SignInTests.IdOf(phone, text);

		/// <summary>
		/// Each screen line holding the text gives its first token as an id; for the line `  17
		/// Button "Save"` that is "17". Tokens containing '#' are dropped.
		/// </summary>
		static string[] Ids(PhoneSession phone, string text) =>
			phone.Shown.Split('\n').Where(l => l.Contains(text)).Select(l => l.Trim().Split(' ')[0]).Where(id => !id.Contains('#')).ToArray();

		// The id of the first element holding `what` below the line holding `text` (a section's own button).
		static string After(PhoneSession phone, string text, string what) =>
			phone.WaitForText(text).Split('\n').SkipWhile(l => !l.Contains(text)).First(l => l.Contains(what)).Trim().Split(' ')[0];
	}
}
