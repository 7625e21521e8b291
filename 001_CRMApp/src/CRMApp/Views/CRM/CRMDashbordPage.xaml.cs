/*
 * Loads dashboard statistics through a service call when the page is constructed, and builds three
 * Microcharts views from them. The results are a donut chart of lead counts by status, a bar chart
 * of deals closed per month and a radar chart of lead counts per area and city. The view model's
 * IsLoading flag is shared between the page and its binding. The flag guards against overlapping
 * loads and is cleared on success, on a null response and on any exception.
 */
namespace CRMApp.Views
{
	using CRMApp.ViewModels;
	using System;
	using Microsoft.AppCenter.Crashes;
	using CRMApp.ServiceCalls;
	using Newtonsoft.Json;
	using CRMApp.Models.CRM;
	using Newtonsoft.Json.Linq;
	using System.Collections.Generic;
	using Microcharts;
	using SkiaSharp;
	using CRMApp.UtilityComponents;
	public partial class CRMDashbordPage
	{
		/// <summary>
		/// Taken from the XAML-assigned BindingContext, so it must be set before BindStatsData
		/// reads it.
		/// </summary>
		CRMDashbordPageViewModel cRMDashbordPageViewModel;

		public CRMDashbordPage()
		{
			InitializeComponent();
			// The cast yields null if the binding context is some other type.
			cRMDashbordPageViewModel = this.BindingContext as CRMDashbordPageViewModel;
			BindStatsData();
		}

		public async void BindStatsData()
		{
			try
			{
				// A second call while one is in flight returns without doing anything.
				if (!cRMDashbordPageViewModel.IsLoading)
				{
					cRMDashbordPageViewModel.IsLoading = true;
					string response = await CRMCalls.GetCRMDashboard();
					if (response != null)
					{
						// The response is parsed as a JSON object and re-serialized before
						// binding, so a non-object payload throws here and lands in the catch
						// block.
						CRMDashboardModel statsViewModel = JsonConvert.DeserializeObject<CRMDashboardModel>(JObject.Parse(response).ToString());
						//lead status 
						var entriesLeadStatus = new List<Entry> { };
						// The 1-based position picks the colour, so only the first five entries
						// get an explicit colour. With seven statuses, entries 6 and 7 keep
						// Entry's default colour.
						int i = 1;

						foreach (var item in statsViewModel.lstLeadStatusCount)
						{
							Entry entry = new Entry(item.LeadCount)
							{
								ValueLabel = item.LeadCount.ToString(),
								Label = item.LeadStatusType,
							};
							if (i == 1)
							{
								entry.Color = SKColor.Parse("#2c3e50");
							}
							else if (i == 2)
							{
								entry.Color = SKColor.Parse("#77d065");
							}
							else if (i == 3)
							{
								entry.Color = SKColor.Parse("#FF0000");
							}
							else if (i == 4)
							{
								entry.Color = SKColor.Parse("#5f0f4e");
							}
							else if (i == 5)
							{
								entry.Color = SKColor.Parse("#005a31");
							}
							entriesLeadStatus.Add(entry);
							i++;
						}
						Microcharts.Forms.ChartView chartView = new Microcharts.Forms.ChartView
						{
							Chart = new DonutChart { Entries = entriesLeadStatus },
							HeightRequest = 200,
							WidthRequest=100
							
						};
						chartView.Chart.LabelTextSize = 25;
						// Appends rather than replaces, so each successful call adds another chart
						// below any earlier one.
						stkLeadStatusReport.Children.Add(chartView);
						//lead closed by month 
						i = 1;
						var entriesMonthlyLead = new List<Entry> { };
						foreach (var item in statsViewModel.lstLeadDealsClosedByMonth)
						{
							Entry entry = new Entry(item.LeadCount)
							{
								ValueLabel = item.LeadCount.ToString(),
								Label = AppConstants.GetEnumDescription((Months)int.Parse(item.DateMonth)),
							};

							if (i == 1)
							{
								entry.Color = SKColor.Parse("#2c3e50");
							}
							else if (i == 2)
							{
								entry.Color = SKColor.Parse("#77d065");
							}
							else if (i == 3)
							{
								entry.Color = SKColor.Parse("#0459ed");
							}
							else if (i == 4)
							{
								entry.Color = SKColor.Parse("#5f0f4e");
							}
							else if (i == 5)
							{
								entry.Color = SKColor.Parse("#005a31");
							}
							entriesMonthlyLead.Add(entry);
							i++;
						}
						Microcharts.Forms.ChartView chartView1 = new Microcharts.Forms.ChartView
						{
							Chart = new BarChart { Entries = entriesMonthlyLead },
							HeightRequest = 250,
						};
						chartView1.Chart.LabelTextSize = 25;
						stkMonthlyReport.Children.Add(chartView1);
						//top areas 
						i = 1;
						var entriesTopAreas = new List<Entry> { };
						foreach (var item in statsViewModel.lstLeadCountByArea)
						{
							Entry entry = new Entry(item.LeadCount)
							{
								ValueLabel = item.LeadCount.ToString(),
								Label = item.Area + "/" + item.City,
							};
							if (i == 1)
							{
								entry.Color = SKColor.Parse("#2c3e50");
							}
							else if (i == 2)
							{
								entry.Color = SKColor.Parse("#77d065");
							}
							else if (i == 3)
							{
								entry.Color = SKColor.Parse("#0459ed");
							}
							else if (i == 4)
							{
								entry.Color = SKColor.Parse("#5f0f4e");
							}
							else if (i == 5)
							{
								entry.Color = SKColor.Parse("#005a31");
							}
							entriesTopAreas.Add(entry);
							i++;
						}
						Microcharts.Forms.ChartView chartView2 = new Microcharts.Forms.ChartView
						{
							Chart = new RadarChart { Entries = entriesTopAreas },
							HeightRequest = 250,
						};
						chartView2.Chart.LabelTextSize = 25;
						stkTopAreas.Children.Add(chartView2);
					}
					// Reached with no charts added when the response is null.
					cRMDashbordPageViewModel.IsLoading = false;
				}
			}
			catch (Exception ex)
			{
				// Reset so a later call is not blocked by the guard.
				cRMDashbordPageViewModel.IsLoading = false;
				var dictionary = new Dictionary<string, string>
				{
					{"CRMDashbordPage","GetCRMDashboard"}
				};
				// Tags the report with the page and service-call names.
				Crashes.TrackError(ex, dictionary);
			}
		}
	}
}
