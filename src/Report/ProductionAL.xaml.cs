/*
 * Shows alteration production for a date range. The two date pickers drive a query of
 * final-version invoices dropped in that range, and an invoice is kept only if its items carry a
 * positive alteration subtotal. Picker changes, the quick-range buttons and the first load all
 * lead to getProductionALDataFromDB, which rebuilds the shared reports collection and the two
 * total boxes. The dtFrom and dtTo fields mirror the pickers so the change handlers can skip a
 * reload when the range is reversed. Printing reads back the formatted strings in reports, so the
 * fetch must keep writing Column02 as "$" plus an invariant two-decimal number.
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
    public partial class ProductionAL : UserControl
    {
        private int Page_GroupButtonID = -1;

        /// <summary>
        /// Starts empty and is filled by setDBConnetionInfoString. That method appends to the
        /// current value, so running it a second time would duplicate every key.
        /// </summary>
        private String connectionString = "";

        /// <summary>
        /// Copies of the picker values kept by the change handlers. dtTo stays at DateTime.MinValue
        /// until the end picker first changes.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        #region Property Setting

        /// <summary>
        /// Each fetch clears and refills this same instance rather than replacing it. Assigning
        /// Reports swaps the instance that both the fetch and printing use.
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

        public ProductionAL()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }

        /// <summary>
        /// Builds a SQL Server connection string with the fixed TalneNo catalog and the host and
        /// port from DBConnectionInfo, in "host,port" form.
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
            // The order matters for the initial load. The from picker is set while dtTo still
            // holds its default, so that change fails the order check. Setting the end picker next
            // passes the check and runs the single initial fetch.
            dpFrom.SelectedDate = DateTime.Now.AddDays(-30);
            dpTo.SelectedDate =  DateTime.Now.Date;
        }

        #endregion

        #region Controls on MouseDown or Click

        private void btnThisYear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            // With the end at December 31, the fetch's one-day extension makes the upper bound
            // January 1 of the next year, so drops on the last day count.
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            // Each picker assignment can already reload through its change handler. This call
            // makes sure the grid refreshes even when neither date actually changed.
            getProductionALDataFromDB();
        }

        private void btnThisMonth_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DateTime dtCurrent = System.DateTime.Now;
            dpFrom.SelectedDate = new DateTime(dtCurrent.Year, dtCurrent.Month, 1);
            // DaysInMonth gives the last day, for example 29 for February 2024 and 30 for April.
            dpTo.SelectedDate = new DateTime(dtCurrent.Year, dtCurrent.Month, DateTime.DaysInMonth(dtCurrent.Year, dtCurrent.Month));

            getProductionALDataFromDB();
        }

        private void btnThisWeek_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // Relies on dtFrom already holding the week start, which the from picker's change
            // handler copies in. The range therefore spans seven days.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            getProductionALDataFromDB();

        }

        private void btnReturn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Navigates to ReportMain through GlobalModules.JumpToWindow, passing 2 as its
            // constructor argument.
            View.Report.ReportMain nextWindow = new View.Report.ReportMain(2);
            GlobalModules.JumpToWindow(this, nextWindow);
        }
       
        #endregion

        #region Controls on SelectionChanged

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;

            // A cleared start picker counts as today only for the order check. The query itself
            // then starts at SqlDateTime.MinValue.
            if (!selectedDate.HasValue)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = selectedDate.Value;

            // Reloads only when the end is on or after the start. For example, a start of March 5
            // against an end of March 1 gives -4 days, so the grid keeps its previous rows until
            // the range is valid again.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionALDataFromDB();

            }
        }

        /// <summary>
        /// A cleared end picker counts as ten years ahead for the order check, and the query then
        /// leaves the range open at the top.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;

            if (!selectedDate.HasValue)
                dtTo = DateTime.Now.AddYears(10);
            else
                dtTo = selectedDate.Value;

            // Uses the same order check as the start picker, now measured from the new end. A
            // reversed range leaves the grid untouched.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionALDataFromDB();

            }
        }
        #endregion

        #region Other functions

        private void getProductionALDataFromDB()
        {
            try
            {
                // These totals come only from invoices that pass the alteration filter below, not
                // from every invoice the query returns.
                decimal totalAmt = 0;
                int totalPcs = 0;
                SqlConnection sqlConnection = new SqlConnection(connectionString);
                // The date range and the FinalVersion filter sit inside the Customer join
                // condition. The Employee join keeps only invoices with a matching drop employee,
                // and rows come back ordered by invoice number.
                SqlCommand sqlCommand = new SqlCommand("Select * From Invoice" +
                    " inner Join Customer On ( DropDate  between @DateFrom" +
                    " and @DateTo" +
                    " and  Invoice.CustomerID = Customer.ID " +
                    " and Invoice.FinalVersion='True' ) " +
                    " Join Employee On Invoice.DropEmpID = Employee.ID " +
                    " order by Invoice.InvoiceNo ", sqlConnection) { CommandType = System.Data.CommandType.Text };
                sqlCommand.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate ?? System.Data.SqlTypes.SqlDateTime.MinValue.Value);
                // The end is pushed one day later because between compares full timestamps. An end
                // date of March 31 sends April 1 00:00, so a drop at March 31 15:00 still matches.
                // A cleared end uses SqlDateTime.MaxValue.
                sqlCommand.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.AddDays(1) : System.Data.SqlTypes.SqlDateTime.MaxValue.Value);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCommand);

                DataSet dataSet1 = new DataSet();
                // Fill opens the closed connection for the read and leaves it closed afterward.
                dataAdapter.Fill(dataSet1);

                // Clearing happens only after the main query succeeds, so a failing query leaves
                // the previous rows on screen.
                reports.Clear();

                // With no invoices the totals are rewritten as zero.
                if (dataSet1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet1.Tables[0].Rows)
                    {

                        // Runs one extra query per invoice on the same connection. It sums the
                        // alteration subtotal and the pieces of only those items with a positive
                        // SubtotalAL.
                        SqlCommand sqlCommandSub = new SqlCommand("Select SUM(SubTotalAL) as ALTotal, SUM(Pieces) as ALPcs" +
                                                                 " From InvoiceItem Where InvoiceID = @InvoiceID" +
                                                                 "  and SubtotalAL > 0", sqlConnection) { CommandType = System.Data.CommandType.Text };
                        sqlCommandSub.Parameters.AddWithValue("@InvoiceID", row["ID"]);
                        SqlDataAdapter dataAdapterSub = new SqlDataAdapter(sqlCommandSub);
                        DataSet dataSet2 = new DataSet();
                        dataAdapterSub.Fill(dataSet2);
                        // An aggregate without GROUP BY still returns one row when no item
                        // matches, with ALTotal null. Such invoices are left out of the grid, as
                        // are any whose total is not above zero.
                        if (dataSet2.Tables[0].Rows[0]["ALTotal"] != System.DBNull.Value && dataSet2.Tables[0].Rows.Count>0 && Convert.ToDecimal(dataSet2.Tables[0].Rows[0]["ALTotal"]) > 0)
                        {
                            ReportTemplate report = new ReportTemplate();
                            report.Column01 = Convert.ToString(row["InvoiceNo"]);
                            // Printing parses this string back after dropping the leading "$". The
                            // invariant "0.00" format keeps a dot separator whatever the machine
                            // culture, so 12.5 becomes "$12.50".
                            report.Column02 = "$" + Convert.ToDecimal(dataSet2.Tables[0].Rows[0]["ALTotal"]).ToString("0.00", CultureInfo.InvariantCulture);
                            report.Column03 = Convert.ToString(dataSet2.Tables[0].Rows[0]["ALPcs"]);
                            report.Column04 = Convert.ToDateTime(row["DropDate"]).ToString("MM/dd/yyyy");
                            report.Column05 = Convert.ToDateTime(row["DueDate"]).ToString("MM/dd/yyyy");
                            report.Column06 = Convert.ToString(row["Name"]);
                            // Written as a leading space, then the last name, a comma and the
                            // first name.
                            report.Column07 = " " + Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]);
                            report.Column11 = Convert.ToString(row["PID"]);

                            totalAmt = totalAmt + Convert.ToDecimal(dataSet2.Tables[0].Rows[0]["ALTotal"]);
                            // Convert.ToInt16 throws for a piece sum above 32767. The catch below
                            // then reports it, leaving the grid partly filled.
                            totalPcs = totalPcs + Convert.ToInt16(dataSet2.Tables[0].Rows[0]["ALPcs"]);

                            reports.Add(report);
                        }
                    }

                }
                // Written after the loop in every successful run, so an empty result shows "0" and
                // "$0.00".
                txtTotalPcs.Text = totalPcs.ToString();
                txtTotalAmt.Text = "$" + totalAmt.ToString("0.00", CultureInfo.InvariantCulture);
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                // The error is appended to the log through writeMessageToFile and also shown in a
                // message box, both prefixed with the method name.
                GlobalModules.writeMessageToFile("ProductionAL-getProductionALDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("ProductionAL-getProductionALDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the summary for the receipt printer from the rows currently in the grid, not from
        /// a fresh query. A cleared picker prints as a blank date.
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

            // The receipt is built as one string with the RawPrinterHelper escape codes inline. It
            // starts with the business name enlarged, then phone and address in normal size, then
            // the print time.
            headerSection = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            headerSection = headerSection + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            headerSection = headerSection + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            headerSection = headerSection + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);

            headerSection = headerSection + "\n\n";

            headerSection = headerSection + RawPrinterHelper.escBigCharOn + "* ALTERATIONS *" + "\n";
            headerSection = headerSection + RawPrinterHelper.escDoubleHeight + (dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.ToShortDateString() : "") + " - " + (dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.ToShortDateString() : "") + "\n";
            // These column headings and the 48-character rules frame the table rows below.
            headerSection = headerSection + RawPrinterHelper.escClear + "   Inv No.     Amount    Pieces    Drop Date" + "\n";
            headerSection = headerSection + "================================================" + "\n";

            string content = "";
            decimal totalAmt = 0;
            decimal totalPcs = 0;

            // Every row is appended to headerSection, so bodySection stays empty and only adds
            // blank lines to the final text.
            for (int i = 0; i < reports.Count; i++)
            {
                content = "    ";
                // The fixed widths give 44 characters per row: 4 spaces, the invoice number padded
                // right to 6, 3 spaces, the amount padded left to 8, 1 space, pieces to 7, 4
                // spaces and the drop date to 11. For example, "$12.50" becomes "  $12.50". Longer
                // values are not cut and push later columns right.
                content = content + reports[i].Column01.PadRight(6) + "   ";
                content = content + reports[i].Column02.PadLeft(8) + " ";
                content = content + reports[i].Column03.PadLeft(7) + "    ";
                content = content + reports[i].Column04.PadLeft(11);
                headerSection = headerSection + content + "\n";

                // Totals are recomputed from the grid strings rather than read from the total
                // boxes. Substring(1) drops the "$" written by the fetch before parsing with the
                // invariant culture.
                totalPcs = totalPcs + Convert.ToInt16(reports[i].Column03);
                totalAmt = totalAmt + Convert.ToDecimal(reports[i].Column02.Substring(1), CultureInfo.InvariantCulture);
            }

            headerSection = headerSection + "================================================" + "\n";
            headerSection = headerSection + "\n";

            // Prints the total line in double height: pieces padded to 6, then the amount with its
            // "$" padded to 10.
            headerSection = headerSection + RawPrinterHelper.escDoubleHeight + "                 " +  "Total :  " + totalPcs.ToString().PadLeft(6) + ("$" + totalAmt.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);

            footerSection = footerSection + "\n";
            // The feed-then-cut command ends the receipt after the last line.
            footerSection = footerSection + RawPrinterHelper.escCutPaperAfterFeed;
            footerSection = footerSection + "\n";

            fullPrintText = headerSection + "\n" + bodySection + "\n" + footerSection+ "\n";

            // Sends the finished text to the printer named by SettingInfo.InvoicePrinterName.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, fullPrintText);

        }

        #endregion

    }

}
