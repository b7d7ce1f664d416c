/*
 * Shows dry-cleaning production for a date range. The pickers and quick-range buttons drive
 * getProductionDCDataFromDB, which lists every invoice dropped in the range with a positive DCAmt
 * and fills the reports collection and the total boxes. It reads amounts and pieces straight from
 * the invoice row, with no per-item query and no final-version filter. dtFrom and dtTo shadow the
 * pickers so the change handlers can skip reversed ranges. Printing re-parses the grid strings,
 * which ties its arithmetic to the "$" plus two-decimal format the fetch writes.
 */
using System;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using MainModule.Model;
using MainModule.Common;
using System.Windows;
using System.Globalization;

namespace MainModule.Report
{
    public partial class ProductionDC : UserControl
    {
        /// <summary>
        /// Set only by the second constructor. It stays -1 when the parameterless constructor is
        /// used.
        /// </summary>
        private int Page_GroupButtonID = -1;

        /// <summary>
        /// Each constructor calls setDBConnetionInfoString exactly once. That matters because the
        /// method appends to the current value.
        /// </summary>
        private String connectionString = "";

        /// <summary>
        /// Kept in step with the pickers by the change handlers. dtTo is DateTime.MinValue until
        /// the end picker first changes.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        #region Property Setting

        /// <summary>
        /// The fetch clears and refills this same instance. Replacing it through Reports redirects
        /// both the fetch and printing.
        /// </summary>
        ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get //return our private field
            {
                return reports;
            }
            set
            {
                reports = value;
            }
        }

        #endregion

        #region Constructors Setting

        public ProductionDC()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }

        public ProductionDC(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;

            InitializeComponent();

            setDBConnetionInfoString();
        }

        /// <summary>
        /// Builds "Password=...;User Id=...;Initial Catalog=TalneNo;Data Source=host,port" from
        /// DBConnectionInfo.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }
        #endregion

        #region Initialize UI

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            // The from picker is set first while dtTo is still its default, so that change fails
            // the order check. Setting the end next triggers the one initial fetch.
            dpFrom.SelectedDate = DateTime.Now.AddDays(-30);
            dpTo.SelectedDate =  DateTime.Now.Date;
        }

        #endregion

        #region Controls on MouseDown or Click

        private void btnThisYear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            // Covers the whole calendar year. The fetch adds a day to the end, so drops on
            // December 31 are included.
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            // The picker assignments may already reload through their handlers. This call still
            // refreshes the grid when the dates were unchanged.
            getProductionDCDataFromDB();
        }

        private void btnThisMonth_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DateTime dtCurrent = System.DateTime.Now;
            dpFrom.SelectedDate = new DateTime(dtCurrent.Year, dtCurrent.Month, 1);
            // DaysInMonth supplies the last day of the current month, such as 28 for February
            // 2023.
            dpTo.SelectedDate = new DateTime(dtCurrent.Year, dtCurrent.Month, DateTime.DaysInMonth(dtCurrent.Year, dtCurrent.Month));

            getProductionDCDataFromDB();
        }

        private void btnThisWeek_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // dtFrom holds the week start by now, copied in by the from picker's handler, which
            // gives a seven-day range.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            getProductionDCDataFromDB();

        }

        private void btnReturn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Goes back to ReportMain, created with argument 2, through
            // GlobalModules.JumpToWindow.
            View.Report.ReportMain nextWindow = new View.Report.ReportMain(2);
            GlobalModules.JumpToWindow(this, nextWindow);
        }
       
        #endregion

        #region Controls on SelectionChanged

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;

            // A cleared start counts as today only for the order check. The query then starts at
            // SqlDateTime.MinValue.
            if (!selectedDate.HasValue)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = selectedDate.Value;

            // Skips the fetch for a reversed range. For example, a start of June 10 against an end
            // of June 3 gives -7 days, leaving the grid on the last valid result.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionDCDataFromDB();

            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;

            // A cleared end is taken as ten years ahead for the check, and the query then leaves
            // the range open at the top.
            if (!selectedDate.HasValue)
                dtTo = DateTime.Now.AddYears(10);
            else
                dtTo = selectedDate.Value;

            // Uses the same order check as the start handler, now measured from the new end.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionDCDataFromDB();

            }
        }
        #endregion

        #region Other functions

        private void getProductionDCDataFromDB()
        {
            try
            {
                decimal totalAmt = 0;
                // Sums DCPcs as an int, but each value is converted through Int16. A single
                // invoice over 32767 pieces therefore throws into the catch.
                int totalPcs = 0;
                SqlConnection sqlConnection = new SqlConnection(connectionString);
                // The range and DCAmt > 0 filters sit in the Customer join condition. The Employee
                // join drops invoices without a matching drop employee, and rows are ordered by
                // invoice number.
                SqlCommand sqlCommand = new SqlCommand("Select * From Invoice" +
                    " inner Join Customer On ( DropDate  between @DateFrom" +
                    " and @DateTo" +
                    " and  Invoice.CustomerID = Customer.ID " +
                    " and Invoice.DCAmt > 0 ) " +
                    " Join Employee On Invoice.DropEmpID = Employee.ID " +
                    " order by Invoice.InvoiceNo ", sqlConnection) { CommandType = System.Data.CommandType.Text };
                sqlCommand.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate ?? System.Data.SqlTypes.SqlDateTime.MinValue.Value);
                // The end date is moved one day later because between compares timestamps. An end
                // of June 3 sends June 4 00:00, so all of June 3 is in range. A cleared end uses
                // SqlDateTime.MaxValue.
                sqlCommand.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.AddDays(1) : System.Data.SqlTypes.SqlDateTime.MaxValue.Value);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCommand);

                DataSet dataSet1 = new DataSet();
                // Fill opens the connection for the read and leaves it closed afterward.
                dataAdapter.Fill(dataSet1);

                // Clearing happens only after the query succeeds, so a failed query leaves the
                // previous rows and totals on screen.
                reports.Clear();
                txtTotalPcs.Text = totalPcs.ToString();
                txtTotalAmt.Text = "$" + totalAmt.ToString("0.00", CultureInfo.InvariantCulture);

                // When nothing matches, the totals show zero.
                if (dataSet1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet1.Tables[0].Rows)
                    {
                        ReportTemplate report = new ReportTemplate();
                        report.Column01 = Convert.ToString(row["InvoiceNo"]);
                        // Written as "$" plus two invariant decimals, so 8 becomes "$8.00".
                        // Printing strips the "$" and parses this back.
                        report.Column02 = "$" + Convert.ToDecimal(row["DCAmt"]).ToString("0.00", CultureInfo.InvariantCulture);
                        report.Column03 = Convert.ToString(row["DCPcs"]);
                        report.Column04 = Convert.ToDateTime(row["DropDate"]).ToString("MM/dd/yyyy");
                        report.Column05 = Convert.ToDateTime(row["DueDate"]).ToString("MM/dd/yyyy");
                        report.Column06 = Convert.ToString(row["Name"]);
                        // Written as a leading space, then the last name, a comma and the first
                        // name.
                        report.Column07 = " " + Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]);
                        report.Column11 = Convert.ToString(row["PID"]);

                        totalAmt = totalAmt + Convert.ToDecimal(row["DCAmt"]);
                        // A null DCPcs makes Convert.ToInt16 throw before this row is added. That
                        // ends the loop with the grid partly filled, and the error is reported
                        // through the catch.
                        totalPcs = totalPcs + Convert.ToInt16(row["DCPcs"]); 

                        reports.Add(report);
                    }

                    // Rewrites the boxes with the sums over all listed rows.
                    txtTotalPcs.Text = totalPcs.ToString();
                    txtTotalAmt.Text = "$" + totalAmt.ToString("0.00", CultureInfo.InvariantCulture);
                   
                }
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                // The error is logged with writeMessageToFile and shown in a message box, both
                // prefixed with the method name.
                GlobalModules.writeMessageToFile("ProductionDC-getProductionDCDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("ProductionDC-getProductionDCDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Prints the rows now in the grid; a cleared picker prints as a blank date.
        /// </summary>
        private void btnPrint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //
            // PRINT
            //
            string headerSection = "";
            string bodySection = "";
            string footerSection = "";
            string fullPrintText = "";

            // Builds the receipt header with the RawPrinterHelper escape codes inline: the
            // business name enlarged, phone and address in normal size, then the current time in
            // GeneralFormat.dateTimeFormatStandard.
            headerSection = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            headerSection = headerSection + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            headerSection = headerSection + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            headerSection = headerSection + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);

            headerSection = headerSection + "\n\n";

            // Adds the enlarged report title, then the picker range in double height.
            headerSection = headerSection + RawPrinterHelper.escBigCharOn + "* DRYCLEANING *" + "\n";
            headerSection = headerSection + RawPrinterHelper.escDoubleHeight + (dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.ToShortDateString() : "") + " - " + (dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.ToShortDateString() : "") + "\n";
            headerSection = headerSection + RawPrinterHelper.escClear + "   Inv No.     Amount    Pieces    Drop Date" + "\n";
            headerSection = headerSection + "================================================" + "\n";

            string content = "";
            decimal totalAmt = 0;
            decimal totalPcs = 0;

            // Rows are appended to headerSection itself. bodySection is never filled and only
            // contributes blank lines.
            for (int i = 0; i < reports.Count; i++)
            {
                content = "    ";
                // The row layout is 4 spaces, the invoice number left-aligned in 6, the amount
                // right-aligned in 8, pieces in 7 and the drop date in 11. That makes 44
                // characters when no value exceeds its width.
                content = content + reports[i].Column01.PadRight(6) + "   ";
                content = content + reports[i].Column02.PadLeft(8) + " ";
                content = content + reports[i].Column03.PadLeft(7) + "    ";
                content = content + reports[i].Column04.PadLeft(11);
                headerSection = headerSection + content + "\n";

                // Totals are summed again from the grid text, with Substring(1) removing the "$"
                // before the invariant parse.
                totalPcs = totalPcs + Convert.ToInt16(reports[i].Column03);
                totalAmt = totalAmt + Convert.ToDecimal(reports[i].Column02.Substring(1), CultureInfo.InvariantCulture);
            }

            headerSection = headerSection + "================================================" + "\n";
            headerSection = headerSection + "\n";

            // Prints pieces right-aligned in 6, then the "$" amount right-aligned in 10, in double
            // height.
            headerSection = headerSection + RawPrinterHelper.escDoubleHeight + "                 " +  "Total :  " + totalPcs.ToString().PadLeft(6) + ("$" + totalAmt.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);

            footerSection = footerSection + "\n";
            // Feeds and then cuts, ending the receipt.
            footerSection = footerSection + RawPrinterHelper.escCutPaperAfterFeed;
            footerSection = footerSection + "\n";

            fullPrintText = headerSection + "\n" + bodySection + "\n" + footerSection+ "\n";

            // Sends the whole text to the printer named by SettingInfo.InvoicePrinterName.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, fullPrintText);

        }

        #endregion

    }

}
