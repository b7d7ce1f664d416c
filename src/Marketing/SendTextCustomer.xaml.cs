/*
 * Lets the user pick a set of customers and hands their phone numbers back to the caller as one
 * comma-separated string. Three loaders query SQL Server using the connection string built in the
 * constructor. Each one clears the shared reports collection and refills it with one
 * ReportTemplate per customer row: all active customers (on load or on request), active customers
 * within a birth-month range, or customers with an invoice dropped in a date range. The button
 * handlers set the month and date-range fields just before running the matching loader. Select
 * joins the phone column of every listed row into SPhoneNoList and closes with DialogResult true;
 * Cancel closes with false.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace MainModule.Marketing
{
    /// <summary>
    /// Interaction logic for SendTextCustomer.xaml
    /// </summary>
    public partial class SendTextCustomer : Window
    {
        /// <summary>
        /// Only Select sets this to true and only Cancel sets it to false. It is a plain
        /// auto-property on this class, so assigning it does not close the window, and both
        /// handlers call Close afterwards.
        /// </summary>
        public bool DialogResult { get; set; }
        /// <summary>
        /// Exposes the same field the loaders fill. A collection assigned here is the one later
        /// loads clear and refill, and Select reads whatever it holds at that moment.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }
        /// <summary>
        /// Each loader clears and refills this instance in place, and being observable, every Clear
        /// and Add raises a change notification.
        /// </summary>
        ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        /// <summary>
        /// Holds the comma-separated Column04 values built by Select. It stays null until Select
        /// runs, is untouched by Cancel, and is empty when the list was empty.
        /// </summary>
        public string SPhoneNoList { set; get; }
        /// <summary>
        /// Starts empty and is only ever appended to, so setDBConnetionInfoString must run once; a
        /// second call would append a second copy of every key.
        /// </summary>
        string connectionString = "";
        /// <summary>
        /// Inclusive birth-month bounds for the month filter, parsed with Convert.ToInt32. The
        /// defaults 1 and 12 cover every month until a month button narrows both bounds to the same
        /// value.
        /// </summary>
        string sFromMonth = "1", sToMonth = "12";
        /// <summary>
        /// Bounds for the invoice DropDate filter. CustomerVisited_Click sets them just before the
        /// visited query runs, and no other query reads them.
        /// </summary>
        DateTime LastVistFrom;
        DateTime LastVistTo;
        public SendTextCustomer()
        {
            InitializeComponent();
            // Builds the connection string before any loader can run; Window_Loaded then triggers
            // the first query.
            setDBConnetionInfoString();
        }
        private void setDBConnetionInfoString()
        {
            // Credentials, server address and port come from DBConnectionInfo and are joined as
            // key=value pairs. Address and port form a single Data Source value separated by a
            // comma, while the catalog is fixed.
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The first list shown holds every active customer that has a matching carrier row.
            this.getAllCustomerDataFromDBForSMS();
        }
        /// <summary>
        /// Loads active customers whose birth month lies between sFromMonth and sToMonth, newest
        /// LastVisit first, replacing the current list. The filter sits in the inner join's ON
        /// clause, so customers without a matching CellCarrier row are left out as well. It runs
        /// synchronously inside the calling click handler.
        /// </summary>
        void getCustomerDataFromDBForSMS()
        {
            try
            {
                DateTime SelectedDate = DateTime.Today;

                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Customer inner Join CellCarrier On Customer.Active = 'True' and  Customer.CellPhoneCarrierID = CellCarrier.ID "
                                                + " and CAST(BirthMonth as INT) >= @FromMonth and CAST(BirthMonth as INT) <= @ToMonth Order By Customer.LastVisit Desc", conn);
                cmd.CommandType = CommandType.Text;
                // Both bounds are inclusive. After the March button both are 3, so only BirthMonth
                // values that cast to 3 match.
                cmd.Parameters.AddWithValue("@FromMonth", Convert.ToInt32(sFromMonth));
                cmd.Parameters.AddWithValue("@ToMonth", Convert.ToInt32(sToMonth));
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                // The list is cleared only after Fill succeeds, so a failed query leaves the
                // previous list showing. A failure inside the row loop leaves it partly refilled.
                this.reports.Clear();
                string Name = "";
                string RecipientNumber = "";
                string PhoneNumber = "";
                bool SendText = false;
                string SMSText = "";
                string Birthday = "";
                string LastVisited = "";
                string Email = "";
                int iRow = 0;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Name = Convert.ToString(row["FirstName"]) + " " + Convert.ToString(row["LastName"]);
                        // The cell number is the three cell columns joined with no separator;
                        // Convert.ToString turns a NULL column into an empty string.
                        RecipientNumber = Convert.ToString(row["CellPhoneAreaCode"]) + Convert.ToString(row["CellPhoneMid"]) + Convert.ToString(row["CellPhoneLast"]);
                        PhoneNumber = Convert.ToString(row["PhoneArea"]) + Convert.ToString(row["PhoneMid"]) + Convert.ToString(row["PhoneLast"]);
                        // Any cell number shorter than ten characters is replaced by the home
                        // phone. For example, cell parts 555, 123 and NULL give 555123, six
                        // characters, so the home phone parts are used even if they are short or
                        // empty too.
                        if (RecipientNumber.Length < 10)
                            RecipientNumber = PhoneNumber;
                        // A NULL TextService makes Convert.ToBoolean throw, which stops the loop
                        // and goes to the catch block.
                        SendText = Convert.ToBoolean(row["TextService"]);
                        SMSText = Convert.ToString(row["TextString"]);
                        Birthday = Convert.ToString(row["BirthMonth"]) + "/" + Convert.ToString(row["BirthDay"]);
                        // A NULL LastVisit becomes an empty cell. Otherwise only the date part is
                        // kept, in the current culture's short date format.
                        LastVisited = Convert.ToString(row["LastVisit"]) == "" ? "" : Convert.ToDateTime(row["LastVisit"]).ToShortDateString();
                        Email = Convert.ToString(row["Email"]);

                        iRow++;
                        // SendText is stored twice, as text in Column10 and as a bool in Column99.
                        this.reports.Add(new ReportTemplate()
                        {
                            Column01 = Name,
                            Column02 = Birthday,
                            Column03 = LastVisited,
                            Column04 = RecipientNumber,
                            Column10 = SendText ? "True" : "False",
                            Column99 = SendText,
                            Column05 = Email,
                            Column11 = SMSText
                        });
                    }
                }
                conn.Close();
            }
            catch (Exception ecp)
            {
                // Errors are written to the log file and shown in a message box, and the window
                // stays open.
                GlobalModules.writeMessageToFile("SendTextReady-getReadyDataFromDB() : " + ecp.Message);
                MessageBox.Show("SendTextReady-getReadyDataFromDB() : " + ecp.Message);
            }
        }

        /// <summary>
        /// Uses the same row mapping as the birthday loader but without the month parameters, so it
        /// lists every active customer with a matching carrier. It leaves sFromMonth and sToMonth
        /// as they were.
        /// </summary>
        private void getAllCustomerDataFromDBForSMS()
        {
            try
            {
                DateTime SelectedDate = DateTime.Today;

                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Customer inner Join CellCarrier On Customer.Active = 'True' and  Customer.CellPhoneCarrierID = CellCarrier.ID Order By Customer.LastVisit DESC ", conn);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                this.reports.Clear();
                string Name = "";
                string RecipientNumber = "";
                string PhoneNumber = "";
                bool SendText = false;
                string SMSText = "";
                string Birthday = "";
                string LastVisited = "";
                string Email = "";
                int iRow = 0;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Name = Convert.ToString(row["FirstName"]) + " " + Convert.ToString(row["LastName"]);
                        RecipientNumber = Convert.ToString(row["CellPhoneAreaCode"]) + Convert.ToString(row["CellPhoneMid"]) + Convert.ToString(row["CellPhoneLast"]);
                        PhoneNumber = Convert.ToString(row["PhoneArea"]) + Convert.ToString(row["PhoneMid"]) + Convert.ToString(row["PhoneLast"]);
                        if (RecipientNumber.Length < 10)
                            RecipientNumber = PhoneNumber;
                        SendText = Convert.ToBoolean(row["TextService"]);
                        SMSText = Convert.ToString(row["TextString"]);
                        Birthday = Convert.ToString(row["BirthMonth"]) + "/" + Convert.ToString(row["BirthDay"]);
                        LastVisited = Convert.ToString(row["LastVisit"]) == "" ? "" : Convert.ToDateTime(row["LastVisit"]).ToShortDateString();
                        Email = Convert.ToString(row["Email"]);

                        iRow++;
                        this.reports.Add(new ReportTemplate()
                        {
                            Column01 = Name,
                            Column02 = Birthday,
                            Column03 = LastVisited,
                            Column04 = RecipientNumber,
                            Column10 = SendText ? "True" : "False",
                            Column99 = SendText,
                            Column05 = Email,
                            Column11 = SMSText
                        });
                    }
                }
                conn.Close();
            }
            catch (Exception ecp)
            {
                GlobalModules.writeMessageToFile("SendTextReady-getReadyDataFromDB() : " + ecp.Message);
                MessageBox.Show("SendTextReady-getReadyDataFromDB() : " + ecp.Message);
            }
        }

        /// <summary>
        /// Lists customers with at least one invoice whose DropDate falls between LastVistFrom and
        /// LastVistTo, both ends included, so CustomerVisited_Click must set those fields first.
        /// Only Customer columns come back, so TextString is not read and Column11 is left unset.
        /// No ORDER BY is given, so the server decides the row order.
        /// </summary>
        void getCustomerVisitedFromDBForSMS()
        {
            try
            {
                DateTime SelectedDate = DateTime.Today;

                SqlConnection conn = new SqlConnection(connectionString);
                // The invoice subquery gives one row per customer with any invoice whose
                // DropDate is in range. This query has no Active or carrier condition.
                SqlCommand cmd = new SqlCommand("select* from customer where customer.id in (select invoice.customerid from invoice "
                    + "  where Invoice.DropDate between @LastVistFrom AND @LastVistTo)"
                    ,conn);
                cmd.CommandType = CommandType.Text;
                // The upper bound is normally DateTime.Now, so invoices dropped up to the moment
                // of the click are included.
                cmd.Parameters.AddWithValue("@LastVistFrom", LastVistFrom);
                cmd.Parameters.AddWithValue("@LastVistTo", LastVistTo);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                this.reports.Clear();
                string Name = "";
                string RecipientNumber = "";
                string PhoneNumber = "";
                bool SendText = false;
                string Birthday = "";
                string LastVisited = "";
                string Email = "";
                int iRow = 0;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Name = Convert.ToString(row["FirstName"]) + " " + Convert.ToString(row["LastName"]);
                        RecipientNumber = Convert.ToString(row["CellPhoneAreaCode"]) + Convert.ToString(row["CellPhoneMid"]) + Convert.ToString(row["CellPhoneLast"]);
                        PhoneNumber = Convert.ToString(row["PhoneArea"]) + Convert.ToString(row["PhoneMid"]) + Convert.ToString(row["PhoneLast"]);
                        if (RecipientNumber.Length < 10)
                            RecipientNumber = PhoneNumber;
                        // Follows the same NULL rule as the birthday loader: a NULL TextService
                        // ends the load in the catch block.
                        SendText = Convert.ToBoolean(row["TextService"]);
                        Birthday = Convert.ToString(row["BirthMonth"]) + "/" + Convert.ToString(row["BirthDay"]);
                        LastVisited = Convert.ToString(row["LastVisit"]) == "" ? "" : Convert.ToDateTime(row["LastVisit"]).ToShortDateString();
                        Email = Convert.ToString(row["Email"]);

                        iRow++;
                        this.reports.Add(new ReportTemplate()
                        {
                            Column01 = Name,
                            Column02 = Birthday,
                            Column03 = LastVisited,
                            Column04 = RecipientNumber,
                            Column10 = SendText ? "True" : "False",
                            Column99 = SendText,
                            Column05 = Email
                        });
                    }
                }
                conn.Close();
            }
            catch (Exception ecp)
            {
                GlobalModules.writeMessageToFile("SendTextReady-getReadyDataFromDB() : " + ecp.Message);
                MessageBox.Show("SendTextReady-getReadyDataFromDB() : " + ecp.Message);
            }
        }

        /// <summary>
        /// Narrows the birthday range to the single month named on the clicked button, then
        /// reloads. If the content is not a string or not an English month name, the previous range
        /// stays, so the reload repeats the last month query, or all months if none was chosen. The
        /// sender must be a Button, or the cast yields null and reading Content throws.
        /// </summary>
        private void BirthdayMonth_Click(object sender, RoutedEventArgs e)
        {
            string MonthName = (sender as Button).Content as string;
            if (MonthName!=null)
            {
                switch (MonthName)
                {
                    // Leading zeros do not matter, because Convert.ToInt32 turns 01 into 1 for the
                    // query parameters.
                    case "January": this.sToMonth = this.sFromMonth = "01"; break;
                    case "February": this.sToMonth = this.sFromMonth = "02"; break;
                    case "March": this.sToMonth = this.sFromMonth = "03"; break;
                    case "April": this.sToMonth = this.sFromMonth = "04"; break;
                    case "May": this.sToMonth = this.sFromMonth = "05"; break;
                    case "June": this.sToMonth = this.sFromMonth = "06"; break;
                    case "July": this.sToMonth = this.sFromMonth = "07"; break;
                    case "August": this.sToMonth = this.sFromMonth = "08"; break;
                    case "September": this.sToMonth = this.sFromMonth = "09"; break;
                    case "October": this.sToMonth = this.sFromMonth = "10"; break;
                    case "November": this.sToMonth = this.sFromMonth = "11"; break;
                    case "December": this.sToMonth = this.sFromMonth = "12"; break;
                }
            }
            this.getCustomerDataFromDBForSMS();
        }

        /// <summary>
        /// Leaves SPhoneNoList as it was and reports cancellation through this class's
        /// DialogResult.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Joins Column04 of every row currently in Reports, in list order, with commas and no
        /// spaces. Rows are not filtered by the SendText flag, and duplicates and empty numbers are
        /// kept: rows 5551234567 and an empty number give 5551234567 followed by a comma. With no
        /// rows, the result is an empty string and the dialog still returns true.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            this.SPhoneNoList = "";
            int iRow = 0;
            foreach(ReportTemplate report in this.Reports)
            {
                // The first row is assigned without a comma, so the list never starts with one.
                if (iRow != 0)
                    SPhoneNoList += ("," + report.Column04);
                else
                    SPhoneNoList = report.Column04;
                iRow++;
            }
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Turns the clicked button's Name into a DropDate range and runs the visited query. Every
        /// range starts at a midnight and ends at the moment of the click. The sender must be a
        /// Button, or reading Name throws outside any try block.
        /// </summary>
        private void CustomerVisited_Click(object sender, RoutedEventArgs e)
        {
            Button sender01 = sender as Button;
            var LastVistDay = DateTime.Now;
            LastVistDay = new DateTime(LastVistDay.Year, LastVistDay.Month, LastVistDay.Day, 0, 0, 0);
            // This is the default for a name that matches no case: both bounds sit at today's
            // midnight, so only invoices dropped exactly at that instant match.
            this.LastVistTo = this.LastVistFrom = LastVistDay;
            switch(sender01.Name)
            {
                case "BtnVisitThisMonth":
                    LastVistFrom = new DateTime(LastVistDay.Year, LastVistDay.Month, 1, 0, 0, 0);
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisitLastMonth":
                    // AddMonths steps back by calendar months and clamps the day, so from the 31st
                    // of a month whose previous month has 30 days it lands on the 30th.
                    LastVistFrom = LastVistDay.AddMonths(-1);
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisit2Month":
                    LastVistFrom = LastVistDay.AddMonths(-2);
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisit3Month":
                    LastVistFrom = LastVistDay.AddMonths(-3);
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisitThisWeek":
                    // The week start comes from GlobalModules.StartOfWeek applied to today's
                    // midnight.
                    DateTime dayOfThisWeek = GlobalModules.StartOfWeek(LastVistDay);
                    LastVistFrom = dayOfThisWeek;
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisitLastWeek":
                    // The week choices are fixed counts of 7, 14 or 21 days back from today's
                    // midnight, not calendar weeks.
                    LastVistFrom = LastVistDay.AddDays(-7);
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisit2Week":
                    LastVistFrom = LastVistDay.AddDays(-14);
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisit3Week":
                    LastVistFrom = LastVistDay.AddDays(-21);
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisitToday":
                    LastVistFrom = LastVistDay;
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisitYesterday":
                    // The range runs from yesterday's midnight up to now, so it includes today as
                    // well.
                    LastVistFrom = LastVistDay.AddDays(-1);
                    LastVistTo = DateTime.Now;
                    break;
                case "BtnVisit1Year":
                    LastVistFrom = LastVistDay.AddYears(-1);
                    LastVistTo = DateTime.Now;
                    break;
            }
            this.getCustomerVisitedFromDBForSMS();
        }

        private void btnAllCustomers_Click(object sender, RoutedEventArgs e)
        {
            // Reloads without the month filter and leaves the stored month bounds as they are.
            this.getAllCustomerDataFromDBForSMS();
        }

        private void BtnJan_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
