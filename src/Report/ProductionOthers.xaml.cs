/*
 * Shows and prints invoices with an OT amount above zero whose drop date falls in a chosen range.
 * The date pickers and the year, month and week buttons store the range and call
 * getProductionOthersDataFromDB. That method queries SQL Server, refills the shared reports
 * collection, and writes the piece and amount totals to the screen. btnPrint_Click formats the
 * same collection into an ESC-coded receipt with its own totals, recomputed from the displayed
 * strings. The connection string is assembled once in the constructor.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Report
{
    /// <summary>
    /// ProductionOthers.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProductionOthers : UserControl
    {
        /// <summary>
        /// Range start, kept in step with dpFrom by its change handler and read by
        /// btnThisWeek_Click.
        /// </summary>
        DateTime dtFrom;
        /// <summary>
        /// Range end, kept in step with dpTo; it is DateTime.MinValue until dpTo first changes,
        /// which blocks loads that dpFrom triggers before then.
        /// </summary>
        DateTime dtTo;

        int Page_GroupButtonID = -1;
        string connectionString = "";
        /// <summary>
        /// Refilled in place by each load; btnPrint_Click reads it without querying again.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public ProductionOthers()
        {
            InitializeComponent();
            // Runs once here because the method appends to connectionString instead of replacing
            // it.
            setDBConnetionInfoString();


        }

        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=" + "TalneNo" + ";";
            // Server address and port join with a comma in Data Source; the catalog name is fixed
            // in code.
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting both pickers triggers the first load through their change handlers.
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.AddDays(-30);
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            // Loads again after both pickers are set, in addition to any loads the picker changes
            // caused.
            getProductionOthersDataFromDB();

        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dtNow = DateTime.Now;
            (dpFrom).SelectedDate = new DateTime(dtNow.Year, dtNow.Month, 1);
            (dpTo).SelectedDate = new DateTime(dtNow.Year, dtNow.Month, DateTime.DaysInMonth(dtNow.Year, dtNow.Month));
            getProductionOthersDataFromDB();
        }

        /// <summary>
        /// dtFrom is refreshed by dpFrom_SelectedDateChanged when dpFrom is set, so dpTo becomes
        /// week start plus six days.
        /// </summary>
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            (dpFrom).SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            (dpTo).SelectedDate = dtFrom.AddDays(6);
            getProductionOthersDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            View.Report.ReportMain reportMain = new View.Report.ReportMain(2);
            GlobalModules.JumpToWindow(this, reportMain);
        }

        /// <summary>
        /// Empty input becomes today; a reversed range skips the query and leaves the current rows.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;

            if (dt == null)
            {
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = dt.Value;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionOthersDataFromDB();
            }
        }

        /// <summary>
        /// Empty input becomes ten years ahead, so clearing the end picker leaves the range
        /// open-ended.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;
            if (dt == null)
            {
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = dt.Value;
            }

            // Loads only when To is on or after From, for example From day 10 and To day 9 gives a
            // negative span and no query.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionOthersDataFromDB();
            }

        }

        private void getProductionOthersDataFromDB()
        {
            try
            {
                decimal totalOT = 0;
                int totalOTPcs = 0;

                SqlConnection myConn = new SqlConnection(connectionString);
                // Matches only on the date range, the customer and OTAmt above zero, joins the
                // drop employee, and orders by invoice number.
                SqlCommand myComm = new SqlCommand("Select * From Invoice inner Join Customer On ( DropDate " +
                                                                 " between " +
                                                                 "@dateFrom" +
                                                                 " and " +
                                                                 "@dateTo" +
                                                                 " and " +
                                                                 " Invoice.CustomerID = Customer.ID " +
                                                                 " and Invoice.OTAmt > 0 )" +
                                                                 " Join Employee On Invoice.DropEmpID = Employee.ID " +
                                               "order by Invoice.InvoiceNo "
                                                                 , myConn);
                myComm.Parameters.AddWithValue("@dateFrom", dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.Date : new DateTime(1900, 1, 1));
                // The end is pushed forward one day so drops during the final day count; BETWEEN
                // also includes midnight of the next day.
                myComm.Parameters.AddWithValue("@dateTo", (dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value : dtTo).AddDays(1));

                myComm.CommandType = CommandType.Text;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(myComm);
                DataSet dataSet = new DataSet();

                dataAdapter.Fill(dataSet);

                // Cleared only after Fill returns, so a query error keeps the previous list on
                // screen.
                reports.Clear();
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        ReportTemplate reportEntity = new ReportTemplate();

                        reportEntity.Column01 = Convert.ToString(dr["InvoiceNo"]);
                        // Stored with a leading dollar sign and two decimals; btnPrint_Click
                        // strips the sign to sum it again.
                        reportEntity.Column02 = "$" + Convert.ToDecimal(dr["OTAmt"]).ToString("0.00", CultureInfo.InvariantCulture);
                        reportEntity.Column03 = Convert.ToString(dr["OTPcs"]);
                        reportEntity.Column04 = Convert.ToDateTime(dr["DropDate"]).ToString("MM/dd/yyyy");
                        reportEntity.Column05 = Convert.ToDateTime(dr["DueDate"]).ToString("MM/dd/yyyy");
                        reportEntity.Column06 = Convert.ToString(dr["Name"]);
                        reportEntity.Column07 = " " + Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                        reportEntity.Column11 = Convert.ToString(dr["PID"]);

                        totalOT += Convert.ToDecimal(dr["OTAmt"]);
                        // Convert.ToInt16 limits each piece count to 32767 and throws on null,
                        // which lands in the catch below.
                        totalOTPcs += Convert.ToInt16(dr["OTPcs"]);

                        reports.Add(reportEntity);
                    }

                }

                // Totals are written on every load, so an empty result shows zero.
                txtTotalPcs.Text = totalOTPcs.ToString();
                txtTotalAmt.Text = "$" + totalOT.ToString("0.00", CultureInfo.InvariantCulture);

                // Runs only when no exception occurred; Fill has already closed the connection it
                // opened.
                myConn.Close();
            }
            catch (Exception ex)
            {
                // The same message goes to the log file and to a message box.
                GlobalModules.writeMessageToFile("ProductionOthers-getProductionOthersDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("ProductionOthers-getProductionOthersDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string PrintBill = "";
            string halfCutPaper = "";
            string PrinterName = "";

            PrintBill = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            PrintBill = PrintBill + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            PrintBill = PrintBill + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City
                                   + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            // Prints the current time in the application's standard date-time format under the
            // address.
            PrintBill = PrintBill + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
          
            PrintBill = PrintBill + "\n\n";
            PrintBill = PrintBill + RawPrinterHelper.escBigCharOn +"* OTHERS REPORT *" + "\n";
            // A cleared picker prints as a blank date.
            PrintBill = PrintBill + RawPrinterHelper.escDoubleHeight + (dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.ToShortDateString() : "") + " - " + (dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.ToShortDateString() : "") + "\n";

            PrintBill = PrintBill + RawPrinterHelper.escClear + "   Inv No.     Amount    Pieces    Drop Date" + "\n";

            PrintBill = PrintBill + "================================================" + "\n";

            // The loop below recomputes totals from the formatted strings rather than reading the
            // on-screen totals.
            string detailLine = "";
            decimal total = 0;
            decimal totalPcs = 0;
            for (int index = 0; index < reports.Count; index++)
            {

                detailLine = "    ";
                // Invoice numbers are left-aligned in six characters; longer numbers push the
                // later columns right.
                detailLine = detailLine + reports[index].Column01.PadRight(6) + "   ";
                detailLine = detailLine + reports[index].Column02.PadLeft(8) + " ";
                detailLine = detailLine + reports[index].Column03.PadLeft(7) + "    ";
                detailLine = detailLine + reports[index].Column04.PadLeft(11);
                PrintBill = PrintBill + detailLine + "\n";
                totalPcs = totalPcs + Convert.ToInt16(reports[index].Column03);
                // Drops the leading "$" and parses invariantly, for example "$12.50" adds 12.50 to
                // the total.
                total = total + Convert.ToDecimal((reports[index].Column02).Substring(1), CultureInfo.InvariantCulture);
            }
            PrintBill = PrintBill + "================================================" + "\n\n";
            // Total line: pieces right-aligned in 6 characters, then the amount with "$"
            // right-aligned in 10.
            PrintBill = PrintBill + RawPrinterHelper.escDoubleHeight + "                 Total :  " + totalPcs.ToString().PadLeft(6) 
                                                                                                  + ("$" + total.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);

            halfCutPaper = halfCutPaper + "\n";
            // A newline on each side keeps the cut command on its own line after the totals.
            halfCutPaper = halfCutPaper + RawPrinterHelper.escCutPaperAfterFeed;
            halfCutPaper = halfCutPaper + "\n";

            string ESC = PrintBill + "\n" + PrinterName + "\n" + halfCutPaper + "\n";
            // Sends the finished receipt as a single raw string to the invoice printer set in
            // settings.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, ESC);
        }
    }
}
