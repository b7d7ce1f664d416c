/*
 * Lists the active customers with text service whose stored birth month is the chosen month.
 * Loading the control shows the current month, and each month button reloads for its own month
 * through getCustomerDataFromDB, which refills the Reports collection. Send Text hands the listed
 * phone numbers to the text window. Return picks the screen to go back to from Parent first, then
 * FromScreen.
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
    /// The customers with text service whose birthday falls in the chosen month; Send Text opens
    /// the text window addressed to them.
    /// </summary>
    public partial class Birthday : UserControl
    {
        /// <summary>
        /// Above 900 means the screen was opened from ManagerR; the excess is the menu item
        /// reopened on Return, so 903 reopens item 3.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// "MoreRoyal" when opened from that screen, so Return goes back there.
        /// </summary>
        public new string Parent { get; set; } = "";

        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public Birthday()
        {
            InitializeComponent();
        }

        private void BirthdayUI_Loaded(object sender, RoutedEventArgs e)
        {
            getCustomerDataFromDB(DateTime.Today.Month);
        }

        private void Month_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the month number; a null Tag converts to 0, which the
            // month-name step rejects into the logged error path.
            getCustomerDataFromDB(Convert.ToInt32((sender as Button).Tag));
        }

        private void getCustomerDataFromDB(int month)
        {
            try
            {
                // The year 2000 only serves to build a date for the month name; a month outside 1
                // to 12 throws here and is caught below.
                lblTitle.Text = "Birthday - " + new DateTime(2000, month, 1).ToString("MMMM");
                DataSet ds = new DataSet();
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // Padding BirthMonth to two digits lets a text value stored as '3' or '03'
                    // both match MonthCode(3), which is '03'.
                    SqlCommand cmd = new SqlCommand("Select * From Customer where Active = 'True' and TextService = 'True' and Right('0' + BirthMonth, 2) = @BirthMonth order by LastName, FirstName", conn);
                    cmd.Parameters.AddWithValue("@BirthMonth", TextRecipients.MonthCode(month));
                    new SqlDataAdapter(cmd).Fill(ds);
                }
                // Cleared only once the query has returned, so on a failed load the earlier rows
                // and count stay.
                reports.Clear();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Column02 shows month and day as stored, e.g. 3/15; a missing LastVisit shows
                    // blank.
                    reports.Add(new ReportTemplate()
                    {
                        Column01 = Convert.ToString(row["FirstName"]) + " " + Convert.ToString(row["LastName"]),
                        Column02 = Convert.ToString(row["BirthMonth"]) + "/" + Convert.ToString(row["BirthDay"]),
                        Column03 = row["LastVisit"] == DBNull.Value ? "" : Convert.ToDateTime(row["LastVisit"]).ToShortDateString(),
                        Column04 = TextRecipients.PhoneNumber(row)
                    });
                }
                lblCount.Text = reports.Count.ToString() + " Customers";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Birthday-getCustomerDataFromDB() : " + ex.Message);
                MessageBox.Show("Birthday-getCustomerDataFromDB() : " + ex.Message);
            }
        }

        private void btnSendText_Click(object sender, RoutedEventArgs e)
        {
            // Every listed row's phone goes in; JoinList drops blanks and repeats, so customers
            // sharing a number get one entry.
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
            // Parent is checked first and wins over FromScreen; 900 or below, including the
            // default 0, returns to MarketingMain.
            if (Parent == "MoreRoyal")
            {
                GlobalModules.JumpToWindow<Royal.More.MoreRoyal>(this);
            }
            else if (FromScreen > 900)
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
