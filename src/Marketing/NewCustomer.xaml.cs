/*
 * Lists the active customers with text service created in a chosen period, newest first. Loading
 * shows the month to date. Each period button picks a first and last day and calls
 * getCustomerDataFromDB, which turns them into a half-open range, queries the Customer table and
 * refills the Reports collection. Send Text hands the listed phone numbers to the text window, and
 * Return goes to ManagerR or MarketingMain by FromScreen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Marketing
{
    /// <summary>
    /// The customers with text service created in the chosen period; Send Text opens the text
    /// window addressed to them.
    /// </summary>
    public partial class NewCustomer : UserControl
    {
        /// <summary>
        /// Above 900 means opened from ManagerR; FromScreen minus 900 is the menu item reopened on
        /// Return.
        /// </summary>
        public int FromScreen { get; set; }

        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public NewCustomer()
        {
            InitializeComponent();
        }

        private void NewCustomerUI_Loaded(object sender, RoutedEventArgs e)
        {
            getCustomerDataFromDB(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), DateTime.Today, "This Month");
        }

        private void Period_Click(object sender, RoutedEventArgs e)
        {
            DateTime today = DateTime.Today;
            DateTime thisMonth = new DateTime(today.Year, today.Month, 1);
            Button button = sender as Button;
            // Buttons are told apart by Name; a button whose name has no case here does nothing.
            switch (button.Name)
            {
                case "btnToday":
                    getCustomerDataFromDB(today, today, "Today");
                    break;
                case "btnThisWeek":
                    getCustomerDataFromDB(GlobalModules.StartOfWeek(today), today, "This Week");
                    break;
                case "btnThisMonth":
                    getCustomerDataFromDB(thisMonth, today, "This Month");
                    break;
                case "btnLastMonth":
                    // From the first of last month to the day before the first of this one, so any
                    // day in March gives 1 February through the last day of February, leap years
                    // included.
                    getCustomerDataFromDB(thisMonth.AddMonths(-1), thisMonth.AddDays(-1), "Last Month");
                    break;
                case "btn3Months":
                    // AddMonths keeps the day where it can and otherwise clamps it, so 31 May
                    // starts on the last day of February.
                    getCustomerDataFromDB(today.AddMonths(-3), today, "3 Months");
                    break;
            }
        }

        /// <summary>
        /// Both days count whole: the range runs from midnight of dateFrom up to, not including,
        /// midnight after dateTo, so Today covers every time of the current day.
        /// </summary>
        private void getCustomerDataFromDB(DateTime dateFrom, DateTime dateTo, string periodName)
        {
            try
            {
                lblTitle.Text = "New Customers - " + periodName;
                DataSet ds = new DataSet();
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // Rows with no CreatedDate fail the range test, so the CreatedDate conversion
                    // below always receives a value.
                    SqlCommand cmd = new SqlCommand("Select * From Customer where Active = 'True' and TextService = 'True' and CreatedDate >= @DateFrom and CreatedDate < @DateTo order by CreatedDate desc", conn);
                    cmd.Parameters.Add("@DateFrom", SqlDbType.DateTime).Value = dateFrom.Date;
                    cmd.Parameters.Add("@DateTo", SqlDbType.DateTime).Value = dateTo.Date.AddDays(1);
                    new SqlDataAdapter(cmd).Fill(ds);
                }
                // Cleared only once the query has returned, so on a failed load the earlier rows
                // and count stay.
                reports.Clear();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    reports.Add(new ReportTemplate()
                    {
                        Column01 = Convert.ToString(row["FirstName"]) + " " + Convert.ToString(row["LastName"]),
                        Column02 = Convert.ToDateTime(row["CreatedDate"]).ToShortDateString(),
                        Column03 = row["LastVisit"] == DBNull.Value ? "" : Convert.ToDateTime(row["LastVisit"]).ToShortDateString(),
                        Column04 = TextRecipients.PhoneNumber(row)
                    });
                }
                lblCount.Text = reports.Count.ToString() + " Customers";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer-getCustomerDataFromDB() : " + ex.Message);
                MessageBox.Show("NewCustomer-getCustomerDataFromDB() : " + ex.Message);
            }
        }

        private void btnSendText_Click(object sender, RoutedEventArgs e)
        {
            // Every listed row's phone is passed on; JoinList removes empty and repeated numbers
            // before they reach the To box.
            List<string> numbers = new List<string>();
            foreach (ReportTemplate report in reports)
            {
                numbers.Add(report.Column04);
            }
            SendText sendText = new SendText();
            sendText.TxtBoxTo.Text = TextRecipients.JoinList(numbers);
            sendText.ShowDialog();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // 900 or less, including the default 0, returns to MarketingMain.
            if (FromScreen > 900)
            {
                Royal.ManagerR managerR = new Royal.ManagerR();
                managerR.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, managerR);
            }
            else
            {
                GlobalModules.JumpToWindow<MarketingMain>(this);
            }
        }
    }
}
