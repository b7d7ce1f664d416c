/*
 * Shows finished, unvoided, not-yet-picked-up invoices dropped within a chosen date range, sorted
 * by invoice number, and prints them on a receipt printer. Date buttons and the two date pickers
 * feed the dtFrom and dtTo fields through the pickers' change handlers, and each valid range
 * reloads the shared reports collection from SQL Server. The print handler then formats that same
 * collection, so it prints whatever the last successful load left in it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Data;
using MainModule.Model;
using MainModule.Common;
using MainModule.View.Report;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for InventoryByInvoiceNo.xaml
    /// </summary>
    public partial class InventoryByInvoiceNo : UserControl
    {
        /// <summary>
        /// Exposes the collection that the load method clears and refills; after a setter call,
        /// that assigned collection is the one refilled.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }
        /// <summary>
        /// Stays -1 unless the second constructor supplies a value.
        /// </summary>
        private int Page_GroupButtonID = -1;
        private string connectionString = "";
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        /// <summary>
        /// Read by the query and by the range checks in both picker handlers; dtTo starts at
        /// DateTime.MinValue until the To picker first reports a date.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        public InventoryByInvoiceNo()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }
        public InventoryByInvoiceNo(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;
            InitializeComponent();
            setDBConnetionInfoString();
        }
        /// <summary>
        /// Appends to connectionString, so it must run exactly once per instance, as both
        /// constructors do.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // dpFrom is set first, when dtTo is still DateTime.MinValue, so that change fails the
            // range check and skips the query; setting dpTo to today then gives a difference of 0
            // and triggers the single initial load.
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            // Called explicitly so the list reloads even when the pickers already held these dates
            // and raised no change event.
            getInventoryByInvoiceDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(dt.Year, dt.Month, 1);
            dpTo.SelectedDate = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));
            getInventoryByInvoiceDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // Relies on dtFrom having just been updated to the first day of the week, because
            // setting dpFrom.SelectedDate runs dpFrom_SelectedDateChanged synchronously when the
            // date changes.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            getInventoryByInvoiceDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Navigates back to the report menu, replacing this control through
            // GlobalModules.JumpToWindow.
            ReportMain reportMain = new ReportMain(2);
            GlobalModules.JumpToWindow(this, reportMain);
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = sender as DatePicker;
            Nullable<DateTime> date = dp.SelectedDate;

            if (!date.HasValue)
            {
                // A cleared From picker falls back to today rather than leaving the previous start
                // date.
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = date.Value;
            }
            // Reloads only when To is on or after From; a reversed range leaves the current list
            // untouched.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getInventoryByInvoiceDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = sender as DatePicker;
            Nullable<DateTime> date = dp.SelectedDate;

            if (!date.HasValue)
            {
                // A cleared To picker means an open end, ten years ahead of now, so the range
                // check still passes.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = date.Value;
            }
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getInventoryByInvoiceDataFromDB();
            }

        }

        /// <summary>
        /// Loads finished, unvoided orders that have not been picked up, dropped within the chosen
        /// range, ordered by invoice number.
        /// Orders with no rack row still appear, with an empty rack number. Errors are logged to
        /// file and shown in a message box.
        /// </summary>
        private void getInventoryByInvoiceDataFromDB()
        {
            try
            {
                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("Select Customer.*, Rack.*, Invoice.*, Employee.*,  " +

                                                                                                    " Invoice.InvoiceNo as InvoiceNumber " +

                                                                                                    " From Invoice inner join Customer on ( invoice.CustomerID = Customer.ID and Invoice.pickupDate is NULL and Invoice.FinalVersion = 'True' and Invoice.Voided='False' )" +

                                                                                                    " inner join Employee on Invoice.DropEmpID = Employee.ID " +

                                                                                                    " left outer join Rack on Rack.InvoiceNo = Invoice.InvoiceNo " +

                                                                                                    " Where Invoice.DropDate Between @From and @To " +

                                                                                                    " Order by Invoice.InvoiceNo "

                                                                                                    , conn);
                    command.CommandType = System.Data.CommandType.Text;
                    // The pickers give midnight, so the upper bound is the day after To.
                    command.Parameters.AddWithValue("@From", dtFrom);
                    // For example, To = 5 Mar gives an upper bound of 6 Mar 00:00, so drops made
                    // during 5 Mar are included.
                    command.Parameters.AddWithValue("@To", dtTo.AddDays(1));

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(command);
                    System.Data.DataSet dSet = new System.Data.DataSet();
                    // Fill puts the single SELECT result in Tables[0]; an empty result leaves the
                    // list cleared.
                    adapter.Fill(dSet);

                    // Cleared only after Fill succeeds, so a failed query keeps the previous rows
                    // on screen.
                    reports.Clear();
                    if (dSet.Tables[0].Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow drRow in dSet.Tables[0].Rows)
                        {
                            ReportTemplate rt = new ReportTemplate();
                            rt.Column01 = Convert.ToString(drRow["RackNo"]);
                            rt.Column02 = Convert.ToString(drRow["InvoiceNumber"]);
                            // The leading space and "Last, First" order are what the print layout
                            // truncates to 12 characters.
                            rt.Column03 = " " + Convert.ToString(drRow["LastName"]) + ", " + Convert.ToString(drRow["FirstName"]);
                            rt.Column04 = Convert.ToString(drRow["Pieces"]);
                            // Stored as "$" plus an invariant two-decimal amount, such as 12.5
                            // becoming "$12.50"; btnPrint_Click strips the "$" and parses this
                            // text back, so the two formats must stay in step.
                            rt.Column05 = "$" + Convert.ToDecimal(drRow["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            // A DBNull DueDate makes Convert.ToDateTime throw, which the catch
                            // below reports and which stops the load midway.
                            rt.Column06 = Convert.ToDateTime(drRow["DueDate"]).ToString("MM/dd/yyyy");
                            rt.Column07 = Convert.ToString(drRow["Name"]);
                            rt.Column11 = Convert.ToString(drRow["PID"]);
                            reports.Add(rt);
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Each failure is both written to the log file and shown, prefixed with the class
                // and method name.
                GlobalModules.writeMessageToFile("InventoryByInvoiceNo-getInventoryByInvoiceDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("InventoryByInvoiceNo-getInventoryByInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string strData = "";
            string strData1 = "";
            string strData2 = "";
            
            // The header is centered, with the business name in large characters and then contact
            // lines and the print time in normal size.
            strData = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            strData = strData + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            strData = strData + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            strData = strData + System.DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            strData = strData + "\n\n";
            strData = strData + RawPrinterHelper.escBigCharOn + "* BY INVOICE NO. *\n\n";

            // escClear resets the large and centered modes before the fixed-width table starts.
            strData = strData + RawPrinterHelper.escClear + " Inv No. Rack No.   Customer    Amount    Due\n";
            strData = strData + "================================================\n";
            string strLine = "";
            int i = 0;
            decimal TotalAmount = 0;
            decimal TotalCount = 0;
            for (i = 0; i < reports.Count; i++)
            {
                // Each row is laid out as 1 space, a 6-wide right-aligned invoice number plus
                // space, a 6-wide rack cut or padded plus space, a 12-wide customer cut or padded
                // plus space, a 9-wide amount and an 11-wide due date, for 48 characters when the
                // invoice number fits in 6.
                strLine = " ";
                strLine += reports[i].Column02.PadLeft(6) + " ";
                if (reports[i].Column01.Length > 6)
                {
                    strLine += reports[i].Column01.Substring(0, 6) + " ";
                }
                else
                {
                    strLine += reports[i].Column01.PadRight(6) + " ";
                }
                if (reports[i].Column03.Length > 12)
                {
                    strLine += reports[i].Column03.Substring(0, 12) + " ";
                }
                else
                {
                    strLine += reports[i].Column03.PadRight(12) + " ";
                }
                strLine += reports[i].Column05.PadLeft(9);
                strLine += reports[i].Column06.PadLeft(11);
                strData = strData + strLine + "\n";
                TotalCount++;
                // Parses the amount back from its "$0.00" text; "$12.50" becomes 12.50 under the
                // invariant culture.
                TotalAmount +=Convert.ToDecimal(reports[i].Column05.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
            }
            strData = strData + "================================================\n\n";
            // Prints the row count right-aligned in 6 characters and the total as "$0.00"
            // right-aligned in 10, in double height.
            strData = strData + RawPrinterHelper.escDoubleHeight + "                  Total :  " + TotalCount.ToString().PadLeft(6) + ("$" + TotalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
            strData2 = strData2 + "\n";
            // The cut command goes after a feed so that the printed totals clear the cutter.
            strData2 = strData2 + RawPrinterHelper.escCutPaperAfterFeed;        //Cut
            strData2 = strData2 + "\n";

            // Joins the body, strData1 and the cut sequence into a single raw print job.
            strData = strData + "\n" + strData1 + "\n" + strData2 + "\n";

            // Sends the raw text to the printer configured for invoices, not a report-specific
            // printer.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strData);
        }
    }
}
