/*
 * Shows and prints a report of invoices that carry shirt work within a drop-date range. The two
 * date pickers feed dtFrom and dtTo through their change handlers. Any change that leaves the
 * range non-negative reloads the grid, and the quick-range buttons set both pickers and then
 * reload once more. getProductionShirtDataFromDB rebuilds the shared reports collection and the
 * piece and amount totals from SQL Server. btnPrint_Click later reads the formatted strings back
 * out of that collection to build a receipt-printer payload, so the print layout depends on the
 * exact text format the loader writes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;

using MainModule.Model;
using MainModule.Common;

namespace MainModule.Report
{
    public partial class ProductionShirt : UserControl
    {
        #region Variables

        /// <summary>
        /// These mirror the picker dates and are set only by the SelectedDateChanged handlers.
        /// Until dpTo first changes, dtTo holds DateTime.MinValue, so the range check fails and no
        /// handler query runs.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        private int Page_GroupButtonID = -1;

        /// <summary>
        /// Built once by setDBConnetionInfoString from the constructor. That method appends, so
        /// calling it again would repeat every key.
        /// </summary>
        private string connectionString = "";

        /// <summary>
        /// The loader clears and refills this field in place, so a collection assigned through
        /// Reports is the one that gets refilled.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get
            {
                return reports;
            }

            set
            {
                reports = value;
            }

        }

        #endregion

        #region Initialize
        public ProductionShirt()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }
        #endregion

        #region Method

        /// <summary>
        /// Produces a SQL Server connection string of the form Password=..;User Id=..;Initial
        /// Catalog=..;Data Source=host,port, taking the credentials and address from
        /// DBConnectionInfo.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";

            connectionString += "User Id=" + DBConnectionInfo.userID + ";";

            connectionString += "Initial Catalog=TalneNo;";

            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;

        }


        #endregion

        #region Events
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            // From is set before To. The From handler sees dtTo still at DateTime.MinValue and
            // skips the query, then the To handler finds a valid range and loads the last 30 days.
            dpFrom.SelectedDate = DateTime.Now.AddDays(-30);
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            // Setting each picker fires its change handler, which may already reload. This call
            // runs the query again with both dates in place.
            getProductionShirtDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime givenDay = DateTime.Now;

            dpFrom.SelectedDate = new DateTime(givenDay.Year, givenDay.Month, 1);
            // DaysInMonth gives the real last day, for example 28 or 29 for February and 30 for
            // April.
            dpTo.SelectedDate = new DateTime(givenDay.Year, givenDay.Month, DateTime.DaysInMonth(givenDay.Year, givenDay.Month));

            getProductionShirtDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // This reads dtFrom, which the dpFrom handler has just updated from the line above, so
            // To lands six days after the first day of the week.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            getProductionShirtDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            MainModule.View.Report.ReportMain reportMain = new View.Report.ReportMain(2);
            GlobalModules.JumpToWindow(this, reportMain);
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? strDt = (sender as DatePicker).SelectedDate;

            // A cleared From picker counts as today. The reload runs only when To is not before
            // From, so picking a From later than To leaves the grid as it was.
            if (strDt == null)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = strDt.Value;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionShirtDataFromDB();
            }

        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? strDt = (sender as DatePicker).SelectedDate;

            // A cleared To picker becomes ten years from now, so the range stays valid and the
            // reload runs.
            if (strDt == null)
                dtTo = DateTime.Now.AddYears(10);
            else
                dtTo = strDt.Value;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionShirtDataFromDB();
            }
        }


        /// <summary>
        /// Clears reports, reruns the invoice query, and rebuilds both the rows and the totals. Any
        /// exception from the connection, the query or a row conversion is logged to file and shown
        /// in a message box. Because reports is cleared before the loop, a failure partway through
        /// leaves only the rows added so far and the old total texts.
        /// </summary>
        private void getProductionShirtDataFromDB()
        {
            try
            {
                Decimal totalShirtAmt;
                totalShirtAmt = 0;
                int totalShirtPcs = 0;

                using (SqlConnection dbConn = new SqlConnection(connectionString))
                {
                    // The date and ShirtAmt filters sit in the Customer join condition. Only
                    // invoices dropped in range with a positive ShirtAmt and a matching customer
                    // and employee come back, ordered by invoice number.
                    SqlCommand dbCmd = new SqlCommand("Select * From Invoice inner Join Customer On ( DropDate  between @fromDate and @toDate and  Invoice.CustomerID = Customer.ID  and Invoice.ShirtAmt > 0 ) Join Employee On Invoice.DropEmpID = Employee.ID order by Invoice.InvoiceNo ", dbConn) { CommandType = CommandType.Text };
                    // From is truncated to midnight, and a cleared picker falls back to the fixed
                    // early date so nothing is cut off at the start. @toDate is one day past To
                    // because BETWEEN is inclusive: with To on the 10th it becomes midnight of the
                    // 11th, so the whole last day is included.
                    dbCmd.Parameters.AddWithValue("@fromDate", dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.Date : new DateTime(1900, 1, 1));
                    // A cleared To picker uses dtTo, ten years ahead, so the range stays open at
                    // the end.
                    dbCmd.Parameters.AddWithValue("@toDate", (dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value : dtTo).AddDays(1));

                    SqlDataAdapter dbAdapter = new SqlDataAdapter(dbCmd);

                    DataSet dbSet = new DataSet();
                    dbAdapter.Fill(dbSet);
                   
                    // Show Data in grdInvoice
                    reports.Clear();

                    if (dbSet.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow rowdr in dbSet.Tables[0].Rows)
                        {
                            ReportTemplate reportTemplateData = new ReportTemplate();

                            reportTemplateData.Column01 = Convert.ToString(rowdr["InvoiceNo"]);
                            // Amount is stored as "$" plus two invariant decimals, so 12.5 becomes
                            // "$12.50". btnPrint_Click relies on that leading "$" when it parses
                            // the value back.
                            reportTemplateData.Column02 = "$" + Convert.ToDecimal(rowdr["ShirtAmt"]).ToString("0.00", CultureInfo.InvariantCulture);
                            reportTemplateData.Column03 = Convert.ToString(rowdr["ShirtPcs"]); ;
                            reportTemplateData.Column04 = Convert.ToDateTime(rowdr["DropDate"]).ToString("MM/dd/yyyy");
                            reportTemplateData.Column05 = Convert.ToDateTime(rowdr["DueDate"]).ToString("MM/dd/yyyy");

                            reportTemplateData.Column06 = Convert.ToString(rowdr["Name"]);
                            reportTemplateData.Column07 = " " + Convert.ToString(rowdr["LastName"]) + ", " + Convert.ToString(rowdr["FirstName"]); ;

                            reportTemplateData.Column11 = Convert.ToString(rowdr["PID"]);

                            // Totals come from the raw row values, not the formatted strings. Each
                            // ShirtPcs value must fit Int16, or the conversion throws and the
                            // catch block reports it.
                            totalShirtAmt += Convert.ToDecimal(rowdr["ShirtAmt"]);
                            totalShirtPcs += Convert.ToInt16(rowdr["ShirtPcs"]);

                            reports.Add(reportTemplateData);
                        }

                    }

                    // Totals are written even when no rows come back, showing 0 and $0.00.
                    txtTotalPcs.Text = totalShirtPcs.ToString();
                    txtTotalAmt.Text = "$" + totalShirtAmt.ToString("0.00", CultureInfo.InvariantCulture);

                    dbConn.Close();
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("ProductionShirt-getProductionShirtDataFromDB() : " + ex.Message.ToString());

                MessageBox.Show("ProductionShirt-getProductionShirtDataFromDB() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Builds one text payload of printer escape sequences and plain lines, then sends it to
        /// the invoice printer in a single PrintString call. It reads only the reports collection,
        /// so it prints whatever the last load left there, including a partial one.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string strData = "";
            string strItem = "";
            string feedData = "";

            strData = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";

            strData += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            strData += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            strData += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            strData += "\n\n";

            strData += RawPrinterHelper.escBigCharOn + "* SHIRTS REPORT *\n";
            // Prints the pickers' short dates, or a blank on either side where a picker is
            // cleared.
            strData += RawPrinterHelper.escDoubleHeight + (dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.ToShortDateString() : "") + " - " + (dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.ToShortDateString() : "") + "\n";
            strData += RawPrinterHelper.escClear + "   Inv No.     Amount    Pieces    Drop Date\n";

            strData += "================================================\n";

            strItem = "";

            decimal totalShirtAmount = 0;
            decimal totalShirtPieces = 0;

            for (int i = 0; i < reports.Count; i++)
            {
                // Columns are fixed width by padding, and PadRight and PadLeft never cut, so a
                // longer value pushes the rest of the row right. For example, "$12.50" becomes "
                // $12.50" in its 8-character slot.
                strItem = "    ";

                strItem += reports[i].Column01.PadRight(6) + "   ";      //Inv No               
                strItem += reports[i].Column02.PadLeft(8) + " ";       //Amount
                strItem += reports[i].Column03.PadLeft(7) + "    ";      //Pieces
                strItem += reports[i].Column04.PadLeft(11);             //Drop Date
                

                strData += strItem + "\n";

                // Totals are derived again from the displayed strings. Column03 must be a whole
                // number that fits Int16, and Column02 must start with "$", as the loader writes
                // them.
                totalShirtPieces += Convert.ToInt16(reports[i].Column03);
                totalShirtAmount += Convert.ToDecimal(reports[i].Column02.Substring(1), CultureInfo.InvariantCulture);       //Get rid of '$' at the start of the string
            }

            strData += "================================================\n\n";

            strData += RawPrinterHelper.escDoubleHeight + "                  Total :  " + totalShirtPieces.ToString().PadLeft(6) + ("$" + totalShirtAmount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);


            feedData += "\n";
            feedData += RawPrinterHelper.escCutPaperAfterFeed;
            feedData += "\n";

            // The payload ends with blank lines and the cut sequence, so the cut follows the whole
            // report body.
            string payload = strData + "\n" + "\n" + feedData + "\n";
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, payload);
        }

        #endregion


    }
}
