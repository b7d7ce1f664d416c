/*
 * Main hub screen. The constructor builds a SQL Server connection string from DBConnectionInfo and
 * shows the business name. When the control loads, it shows the clock, fills the dashboard
 * counters with invoice counts, and shows the product name and server address. getSummaryInfo
 * opens one connection and runs its count queries through executeCount; the constructor must have
 * built connectionString before that runs. Most buttons swap this screen for another through
 * GlobalModules.JumpToWindow, and Setup, and Report when a summary password is set, first require
 * an OK from the CheckEmployee dialog.
 */
using MainModule.Common;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static MainModule.Common.BusinessInfo;
using System.Data.SqlClient;
using MainModule.ViewModel;

namespace MainModule.View
{
	public partial class MainScreen : UserControl
	{
		/// <summary>
		/// Any exception from building the control or its connection string is shown in a message
		/// box instead of being thrown, so the screen can still appear partly set up.
		/// </summary>
		public MainScreen()
		{
			try
			{
				InitializeComponent();
				setDBConnetionInfoString();

				if (BusinessInfo.BusinessName.Contains('\n') == false)
				{
					lblBusinessName.Text = BusinessInfo.BusinessName;
				}
				else
				{
					// A business name with a line break gets a zero top margin, keeping the other
					// three margins, so both lines fit; both branches set the same text.
					lblBusinessName.Margin = new Thickness(lblBusinessName.Margin.Left, 0, lblBusinessName.Margin.Right, lblBusinessName.Margin.Bottom);
					lblBusinessName.Text = BusinessInfo.BusinessName;
				}

			}
			catch (Exception m)
			{
				MessageBox.Show(m.Message);
			}
		}
		private void setDBConnetionInfoString()
		{
			connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
			connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
			connectionString = connectionString + "Initial Catalog=TalneNo;";
			connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
		}
		string connectionString = "";
		/// <summary>
		/// Handler for the control's load; the counters stay empty until it runs.
		/// </summary>
		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			getCurrentTime();
			getSummaryInfo();
			checkDealerInfo();

			lblIPAddress.Text = DBConnectionInfo.ipAddress;

		}

		private void checkDealerInfo()
		{
			// The comparison ignores case because of ToUpper. If the text doesn't match, the label
			// keeps its XAML value.
			if(BusinessInfo.Comment.ToUpper().Contains("OMEGA") == true)
			{
				lblProductName.Text = BusinessInfo.Comment;
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Refreshes only the clock and counters; the product name and IP label are not reread.
		/// </summary>
		private void btnUpdate_Click(object sender, RoutedEventArgs e)
		{
			getCurrentTime();
			getSummaryInfo();
		}
		private void getCurrentTime()
		{
			lblCurrenTime.Content = DateTime.Now;
		}
		private static int executeCount(SqlConnection conn, string query, params string[] dates)
		{
			using (SqlCommand cmd = new SqlCommand(query, conn))
			{
				for (int i = 0; i < dates.Length; i++)
				{
					cmd.Parameters.AddWithValue("@date" + i, dates[i]);
				}
				return (int)cmd.ExecuteScalar();
			}
		}
		private void getSummaryInfo()
		{
			try
			{
				string todayDate, tomorrowDate, dayAfterTomorrDate, yesterdayDate;

				// Dates are sent as unseparated yyyyMMdd strings, which SQL Server parses the same
				// way under any language or date-format setting. For example, the today and
				// tomorrow values go in as @date0 and @date1.
				todayDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
				// BETWEEN includes both ends, so each today-to-tomorrow window also takes in rows
				// stamped exactly at the start of tomorrow.
				tomorrowDate = DateTime.Now.AddDays(1).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
				dayAfterTomorrDate = DateTime.Now.AddDays(2).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
				yesterdayDate = DateTime.Now.AddDays(-1).ToString("yyyyMMdd", CultureInfo.InvariantCulture);

				int nCount = 0;

				// One open connection serves every count below, and it is closed only after the
				// last one. If a query throws, control jumps to the catch and the counters after
				// it keep their old values.
				SqlConnection conn = new SqlConnection(connectionString);
				conn.Open();
				// Scheduled Today
				nCount = executeCount(conn, "SELECT COUNT(*) FROM INVOICE WHERE (DUEDATE BETWEEN @date0 AND @date1) AND (VOIDED = 'False') AND (FinalVersion = 'True')" +
				              " and  ( Invoice.pickupDate is NULL )  ", todayDate, tomorrowDate);
				lblScheduleToday.Content = nCount.ToString();

				// Unfinished
				int nUnfinished = executeCount(conn, "Select count(*) From Invoice inner join Customer on ( invoice.CustomerID = Customer.ID and Invoice.pickupDate is NULL and Invoice.FinalVersion = 'True' and Invoice.Voided='False' and Invoice.Duedate Between @date0 and @date1) and InvoiceNo NOT IN (Select InvoiceNo From Rack where Invoice.InvoiceNo = Rack.InvoiceNo and Rack.Active = 'True')  inner join Employee on Invoice.DropEmpID = Employee.ID ", todayDate, tomorrowDate);
				// Counts final, unvoided, not-picked-up invoices due today that have no active
				// Rack row. The inner joins also drop invoices with no matching customer or drop
				// employee.
				lblUnfinished.Content = nUnfinished.ToString();

				// Sheduled Tomorrow
				nCount = executeCount(conn, "SELECT COUNT(*) FROM INVOICE WHERE (DUEDATE BETWEEN @date0 AND @date1) AND (VOIDED = 'False') AND (FinalVersion = 'True')" +
				             " and  ( Invoice.pickupDate is NULL )", tomorrowDate, dayAfterTomorrDate);
				lblScheduleTomorrow.Content = nCount.ToString();

				// Quick Order
				nCount = executeCount(conn, "SELECT COUNT(*) FROM INVOICE WHERE (DropDate BETWEEN @date0 AND @date1) AND (IsQuickDrop = 'True') AND (FinalVersion = 'True') ", todayDate, tomorrowDate);
				lblQuickOrder.Content = nCount.ToString();

				// Hold order
				nCount = executeCount(conn, "SELECT COUNT(*) FROM INVOICE WHERE (DropDate BETWEEN @date0 AND @date1) AND (IsHold = 'True') AND (FinalVersion = 'True') ", yesterdayDate, todayDate);
				lblHold.Content = nCount.ToString();

				// Void
				nCount = executeCount(conn, "SELECT COUNT(*) FROM INVOICE WHERE (DropDate BETWEEN @date0 AND @date1) AND (Voided = 'True') ", todayDate, tomorrowDate);
				// Unlike the other counts, this one does not filter on FinalVersion.
				lblVoid.Content = nCount.ToString();

				// Aged


				nCount = executeCount(conn, "Select count(*) From Invoice inner join Customer on ( invoice.CustomerID = Customer.ID and Invoice.pickupDate is NULL and Invoice.FinalVersion = 'True' and Invoice.Voided='False' and Invoice.DUEDATE <= @date0 )  inner join Employee on Invoice.DropEmpID = Employee.ID", todayDate);
				// Takes one parameter: everything still unpicked that is due on or before the
				// start of today.
				lblAged.Content = nCount.ToString();

				conn.Close();




			}
			catch (Exception e)
			{
				// The same text is written to the log file and shown to the user.
				GlobalModules.writeMessageToFile("MainScreen-getTodaySchedule() : " + e.Message.ToString());
				MessageBox.Show("MainScreen-getTodaySchedule() : " + e.Message.ToString());
			}
		}



		private void btnLogOut_Click(object sender, RoutedEventArgs e)
		{
			var screen = new LoginMain();
			GlobalModules.JumpToWindow(this, screen);
		}

		private void btnDrop_Click(object sender, RoutedEventArgs e)
		{
			var screen = new Drop.DropMain();
			GlobalModules.JumpToWindow(this, screen);


			// Runs after the jump and reloads the global settings. This instance's
			// connectionString is not rebuilt.
			getSettinValuesAgain();
		}

		private void getSettinValuesAgain()
		{

			GlobalModules.getDBConntionInfo();
			GlobalModules.getSettingValues();
			GlobalModules.getDiscountInfo();
			GlobalModules.getLocalSettingValues();

			return;
		}

		private void btnUtility_Click(object sender, RoutedEventArgs e)
		{
			var screen = new Utility.UtilityMain();
			GlobalModules.JumpToWindow(this, screen);
		}

		private void btnScheToday_Click(object sender, RoutedEventArgs e)
		{
			var screen = new MainModule.Report.MainScheToday();
			GlobalModules.JumpToWindow(this, screen);
		}
		private void btnUnfinished_Click(object sender, RoutedEventArgs e)
		{
			var screen = new MainModule.Report.MainUnfinished();
			GlobalModules.JumpToWindow(this, screen);
		}

		private void btnScheTomorrow_Click(object sender, RoutedEventArgs e)
		{
			var screen = new MainModule.Report.MainScheTomorrow();
			GlobalModules.JumpToWindow(this, screen);

		}

		private void btnSetup_Click(object sender, RoutedEventArgs e)
		{
			var dlg = new CheckEmployee();
			dlg.checkEmpLevel = 0;
			// ShowDialog blocks until the employee check closes; the jump happens only when the
			// dialog's DialogResult string is "OK".
			dlg.ShowDialog();

			if (dlg.DialogResult == "OK")
			{
				var screen = new Setup.SetupMain();
				GlobalModules.JumpToWindow(this, screen);
			}
		}

		private void btnMarketing_Click(object sender, RoutedEventArgs e)
		{
			var dlg = new MainModule.Marketing.SendText();
			dlg.ShowDialog();
		}

		private void btnReport_Click(object sender, RoutedEventArgs e)
		{
			// Reads the ninth character of the authorization code string; "0" returns silently. A
			// string shorter than nine characters makes Substring throw.
			if (SettingInfo.EmployeeAuthCodes.Substring(8, 1) == "0")
			{
				return;			//	Employee does NOT have the authority
			}


			// A SummaryPassword of zero skips the employee check.
			if (Options.SummaryPassword == 0)
			{
				// it does not required any password
				var screen = new Report.ReportMain();
				GlobalModules.JumpToWindow(this, screen);
			}
			else
			{
				// otherwise, it requires the password to access
				var dlg = new CheckEmployee();
				dlg.checkEmpLevel = 0;
				dlg.ShowDialog();

				if (dlg.DialogResult == "OK")
				{
					var screen = new Report.ReportMain();
					GlobalModules.JumpToWindow(this, screen);
				}
			}
		}

		private void btnExit_Click(object sender, RoutedEventArgs e)
		{
			dlgShutdownOption dlg = new dlgShutdownOption();
			dlg.ShowDialog();
		}

		private void btnTimecard_Click(object sender, RoutedEventArgs e)
		{
			TimeCardMain timeSelect = new TimeCardMain();
			// FromScreen is set before the jump so that the time card screen has it when it is
			// shown.
			timeSelect.FromScreen = 101;
			GlobalModules.JumpToWindow(this, timeSelect);
		}

		private void btnAgedInvoices_Click(object sender, RoutedEventArgs e)
		{
			var screen = new MainModule.Report.AgedInvoices();
			GlobalModules.JumpToWindow(this, screen);
		}
	}
}
