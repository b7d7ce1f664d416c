/*
 * Shows a drop-off summary per item group for a chosen date range and can print it on the invoice
 * printer as raw text mixed with printer escape codes. Picking a date in either picker stores it
 * in dtFrom or dtTo. When the range is not reversed, the picker handler reruns
 * getDropoffByGroupDataFromDB, which reads every invoice item of final, non-voided invoices
 * dropped in that range and tallies pieces and money into six fixed groups. The results become six
 * rows in Reports, which btnPrint_Click later reads back, parsing the piece and dollar texts to
 * total them. The week, month and year buttons set both pickers and then query once more
 * themselves.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal;
using MainModule.View.Report;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for DropoffByGroup.xaml
    /// </summary>
    public partial class DropoffByGroup : UserControl
    {
        /// <summary>
        /// Starts empty and is filled once by setDBConnetionInfoString in the constructor; each
        /// query builds its own SqlConnection from it.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Read only by btnReturn_Click to choose the screen to go back to; values above 900 carry
        /// a menu selection for ManagerR.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Kept in step with the pickers by the SelectedDateChanged handlers; both hold the default
        /// minimum DateTime until the first picker event.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        /// <summary>
        /// Each query clears and refills this same instance, so the ObservableCollection raises
        /// change notifications on it; the setter swaps the instance without running a query.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        private ObservableCollection<ReportTemplate> reportsTemp = new ObservableCollection<ReportTemplate>();

        public DropoffByGroup()
        {
            InitializeComponent();
            // Must run before any query, because the query method builds its SqlConnection from
            // connectionString.
            setDBConnetionInfoString();
        }

        private void setDBConnetionInfoString()
        {
            // Appends the keys Password, User Id, Initial Catalog and Data Source (as
            // address,port) from DBConnectionInfo; because it appends to the current value, it
            // must run only once per instance.
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting the two pickers here starts the first query through their change handlers
            // rather than by a direct call.
            setCalendarAsToday();

        }

        private void setCalendarAsToday()
        {
            // Order matters: when dpFrom changes first, dtTo still holds its default minimum, so
            // dtTo - dtFrom is negative and no query runs; setting dpTo to the same day then gives
            // a difference of 0 days and the handler queries once for today.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared From picker falls back to midnight today.
            DateTime? dt = (sender as DatePicker).SelectedDate;
            if (dt == null) { dtFrom = DateTime.Now.Date; }
            else { dtFrom = dt.Value; }

            // Queries only when dtTo is on or after dtFrom; a reversed range leaves the previous
            // rows on screen.
            if ((dtTo - dtFrom).TotalDays >= 0) { getDropoffByGroupDataFromDB(); }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;
            // A cleared To picker becomes the current time plus ten years, which leaves the range
            // open toward the future.
            if (dt == null) { dtTo = DateTime.Now.AddYears(10); }
            else { dtTo = dt.Value; }

            // Same reversed-range check as the From handler, so editing either picker can trigger
            // the query.
            if ((dtTo - dtFrom).TotalDays >= 0) { getDropoffByGroupDataFromDB(); }
        }

        private void getDropoffByGroupDataFromDB()
        {
            try
            {
                // Counts are Single so the share divisions below are floating-point; amounts are
                // Decimal so currency sums keep exact cents.
                Single totalCount = 0;
                Decimal totalAmount = 0;
                string sqlTxt = "";
                Single dcCount = 0;
                Single lCount = 0;
                Single aCount = 0;
                Single paCount = 0;
                Single othCount = 0;
                Single waCount = 0;
                Decimal dcAmount = 0;
                Decimal lAmount = 0;
                Decimal aAmount = 0;
                Decimal paAmount = 0;
                Decimal othAmount = 0;
                Decimal waAmount = 0;

                // SqlDataAdapter.Fill opens this closed connection for the query and closes it
                // again afterwards.
                SqlConnection sqlConnection = new SqlConnection(connectionString);
                // Returns all columns of each invoice item whose invoice is the final version, not
                // voided and dropped within the range; for an inner join, these filters in the ON
                // clause select the same rows a WHERE clause would.
                sqlTxt = " select InvoiceItem.*  from InvoiceItem inner join Invoice on Invoice.ID = InvoiceItem.InvoiceID "
                            + " and Invoice.FinalVersion = 'True' and Voided = 'False' "
                            + " and ( Invoice.DropDate Between @dateFrom and @dateTo) ";

                SqlDataAdapter sqlDataAdapterAmount = new SqlDataAdapter(sqlTxt, sqlConnection);
                sqlDataAdapterAmount.SelectCommand.CommandType = CommandType.Text;
                sqlDataAdapterAmount.SelectCommand.Parameters.AddWithValue("@dateFrom", dtFrom);
                // The upper bound is the day after dtTo, so items dropped at any time on the To
                // day are included; because BETWEEN is inclusive, the bound is midnight of that
                // next day.
                sqlDataAdapterAmount.SelectCommand.Parameters.AddWithValue("@dateTo", dtTo.AddDays(1));
                DataSet dataSetAmount = new DataSet();
                sqlDataAdapterAmount.Fill(dataSetAmount);

                // With no matching rows every tally stays 0, and the six rows are still built with
                // 0 pieces and 0.0% shares.
                if (dataSetAmount.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in dataSetAmount.Tables[0].Rows)
                    {
                        // Combined codes such as AD or DA add the same pieces to alteration and to
                        // a main group, so one garment can be counted twice in the totals. Their
                        // amount is split, with the SubTotalButAL part going to the main group and
                        // the SubTotalAL part going to alteration. Codes that are not listed are
                        // counted as Others.
                        switch (Convert.ToString(dr["ItemCode"]))
                        {
                            case "D":
                                dcCount += Convert.ToSingle(dr["Quantity"]);
                                dcAmount += Convert.ToDecimal(dr["SubTotalButAL"]);
                                break;

                            // Wash & Fold takes its amount from SubTotal, not from SubTotalButAL
                            // or SubTotalAL.
                            case "W":
                                waCount += Convert.ToSingle(dr["Quantity"]);
                                waAmount += Convert.ToDecimal(dr["SubTotal"]);
                                break;

                            case "L":
                                lCount += Convert.ToSingle(dr["Quantity"]);
                                lAmount += Convert.ToDecimal(dr["SubTotalButAL"]);
                                break;

                            // A plain alteration uses only SubTotalAL for its amount.
                            case "A":
                                aCount += Convert.ToSingle(dr["Quantity"]);
                                aAmount += Convert.ToDecimal(dr["SubTotalAL"]);
                                break;

                            case "P":
                                paCount += Convert.ToSingle(dr["Quantity"]);
                                paAmount += Convert.ToDecimal(dr["SubTotalButAL"]);
                                break;

                            case "O":
                                othCount += Convert.ToSingle(dr["Quantity"]);
                                othAmount += Convert.ToDecimal(dr["SubTotalButAL"]);
                                break;

                            // Tallied exactly like A.
                            case "AA":
                                aCount += Convert.ToSingle(dr["Quantity"]);
                                aAmount += Convert.ToDecimal(dr["SubTotalAL"]);
                                break;

                            // For example, an AD row with Quantity 2, SubTotalButAL 10.00 and
                            // SubTotalAL 5.00 adds 2 to both dcCount and aCount, 10.00 to dcAmount
                            // and 5.00 to aAmount.
                            case "AD":
                            case "DA":
                                dcCount += Convert.ToSingle(dr["Quantity"]);
                                aCount += Convert.ToSingle(dr["Quantity"]);
                                dcAmount += Convert.ToDecimal(dr["SubTotalButAL"]);
                                aAmount += Convert.ToDecimal(dr["SubTotalAL"]);
                                break;

                            case "AL":
                            case "LA":
                                lCount += Convert.ToSingle(dr["Quantity"]);
                                aCount += Convert.ToSingle(dr["Quantity"]);
                                lAmount += Convert.ToDecimal(dr["SubTotalButAL"]);
                                aAmount += Convert.ToDecimal(dr["SubTotalAL"]);
                                break;

                            case "AP":
                            case "PA":
                                paCount += Convert.ToSingle(dr["Quantity"]);
                                aCount += Convert.ToSingle(dr["Quantity"]);
                                paAmount += Convert.ToDecimal(dr["SubTotalButAL"]);
                                aAmount += Convert.ToDecimal(dr["SubTotalAL"]);
                                break;

                            // Only the OP order is listed, so a PO code falls to default and adds
                            // nothing to alteration.
                            case "OP":
                                othCount += Convert.ToSingle(dr["Quantity"]);
                                aCount += Convert.ToSingle(dr["Quantity"]);
                                othAmount += Convert.ToDecimal(dr["SubTotalButAL"]);
                                aAmount += Convert.ToDecimal(dr["SubTotalAL"]);
                                break;
                            // An empty or null ItemCode also lands here, because Convert.ToString
                            // turns DBNull into an empty string.
                            default:
                                othCount += Convert.ToSingle(dr["Quantity"]);
                                othAmount += Convert.ToDecimal(dr["SubTotalButAL"]);
                                break;
                        }
                    }
                }

                // Wash & Fold is left out of both totals, so its shares compare it with the other
                // five groups combined, while those five shares add up to about 100%.
                totalCount = dcCount + lCount + aCount + paCount + othCount;
                totalAmount = dcAmount + lAmount + aAmount + paAmount + othAmount;

                // The old rows are removed only after every row has been read and tallied, so a
                // failed query leaves the previous result on screen.
                reports.Clear();

                // Each row holds the label with three leading spaces, the pieces, the piece share,
                // the dollar amount and the amount share; for example, 30 dry-cleaning pieces of
                // 120 give 25.0%, and $45.00 of $180.00 gives 25.0%.
                ReportTemplate rt = new ReportTemplate();
                rt.Column01 = "   Dry Cleaning";
                rt.Column02 = dcCount.ToString();
                // The totalCount > 0 guard shows 0.0% for an empty range instead of dividing 0 by
                // 0, which in Single arithmetic would give NaN.
                rt.Column03 = totalCount > 0 ? ((dcCount / totalCount) * 100).ToString("0.0") + "%" : "0.0%";
                // Formatted with the current culture; btnPrint_Click strips the dollar sign and
                // parses it back with that same culture.
                rt.Column04 = "$" + dcAmount.ToString("0.00");
                // The same guard is needed for amounts, because decimal division by zero throws.
                rt.Column05 = totalAmount > 0 ? ((dcAmount / totalAmount) * 100).ToString("0.0") + "%" : "0.0%";
                reports.Add(rt);

                rt = new ReportTemplate();
                rt.Column01 = "   Laundry";
                rt.Column02 = lCount.ToString();
                rt.Column03 = totalCount > 0 ? ((lCount / totalCount) * 100).ToString("0.0") + "%" : "0.0%";
                rt.Column04 = "$" + lAmount.ToString("0.00");
                rt.Column05 = totalAmount > 0 ? ((lAmount / totalAmount) * 100).ToString("0.0") + "%" : "0.0%";
                reports.Add(rt);

                rt = new ReportTemplate();
                rt.Column01 = "   Alteration";
                rt.Column02 = aCount.ToString();
                rt.Column03 = totalCount > 0 ? ((aCount / totalCount) * 100).ToString("0.0") + "%" : "0.0%";
                rt.Column04 = "$" + aAmount.ToString("0.00");
                rt.Column05 = totalAmount > 0 ? ((aAmount / totalAmount) * 100).ToString("0.0") + "%" : "0.0%";
                reports.Add(rt);

                rt = new ReportTemplate();
                rt.Column01 = "   Press Only";
                rt.Column02 = paCount.ToString();
                rt.Column03 = totalCount > 0 ? ((paCount / totalCount) * 100).ToString("0.0") + "%" : "0.0%";
                rt.Column04 = "$" + paAmount.ToString("0.00");
                rt.Column05 = totalAmount > 0 ? ((paAmount / totalAmount) * 100).ToString("0.0") + "%" : "0.0%";
                reports.Add(rt);

                rt = new ReportTemplate();
                rt.Column01 = "   Others(Household)";
                rt.Column02 = othCount.ToString();
                rt.Column03 = totalCount > 0 ? ((othCount / totalCount) * 100).ToString("0.0") + "%" : "0.0%";
                rt.Column04 = "$" + othAmount.ToString("0.00");
                rt.Column05 = totalAmount > 0 ? ((othAmount / totalAmount) * 100).ToString("0.0") + "%" : "0.0%";
                reports.Add(rt);

                rt = new ReportTemplate();
                rt.Column01 = "   Wash & Fold";
                rt.Column02 = waCount.ToString();
                rt.Column03 = totalCount > 0 ? ((waCount / totalCount) * 100).ToString("0.0") + "%" : "0.0%";
                rt.Column04 = "$" + waAmount.ToString("0.00");
                rt.Column05 = totalAmount > 0 ? ((waAmount / totalAmount) * 100).ToString("0.0") + "%" : "0.0%";
                reports.Add(rt);
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                // Any failure, in the query or in converting a null column, is written to the log
                // file and shown in a message box.
                GlobalModules.writeMessageToFile("DropoffByGroup-getDropoffByGroupDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropoffByGroup-getDropoffByGroupDataFromDB() : " + ex.Message.ToString());
            }
            
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            // Setting dpFrom runs its handler synchronously and updates dtFrom before the next
            // line reads it, so dpTo lands six days after the week's first day.
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            dpTo.SelectedDate = dtFrom.AddDays(6);
            // The direct call refreshes the report even when neither picker value changed and no
            // handler fired; when they did change, the query may already have run.
            getDropoffByGroupDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime today = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(today.Year, today.Month, 1);
            // DaysInMonth gives the last day (28 to 31), and the query's one-day extension covers
            // all of that day.
            dpTo.SelectedDate = new DateTime(today.Year, today.Month, DateTime.DaysInMonth(today.Year, today.Month));
            getDropoffByGroupDataFromDB();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getDropoffByGroupDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // A value above 900 returns to ManagerR with the remainder as its menu selection, for
            // example 903 gives MenuSelection 3; any other value returns to ReportMain(1).
            if (FromScreen > 900) //from manager Royal
            {
                ManagerR mr = new ManagerR();
                mr.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, mr);
            }
            else
            {
                ReportMain rm = new ReportMain(1);
                GlobalModules.JumpToWindow(this, rm);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Builds the whole slip as one string of text and RawPrinterHelper escape codes, then
            // sends it in a single PrintString call.
            string strPrint = "";
            string strNullPrint = "";
            string strPrintAndCut = "";
            //Header
            // Clear and center fons style
            strPrint = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            // Clear and center small font style
            strPrint = strPrint + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            strPrint = strPrint + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            strPrint += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            strPrint += "\n\n";

            // Clear and left fons style
            strPrint = strPrint + RawPrinterHelper.escBigCharOn + "*ITEM GROUP *\n";
            // Uses the range kept by the picker handlers, which already covers a cleared picker.
            strPrint = strPrint + RawPrinterHelper.escDoubleHeight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            // Each data line below is 1 space, a 20-character description cut or padded, 1 space,
            // the pieces right-aligned in 7, 3 spaces and the amount right-aligned in 11: 43
            // characters in all.
            strPrint = strPrint + RawPrinterHelper.escClear + "   Description         Total Pcs    Amount \n";
            strPrint += "================================================\n";

            var outString = "";
            Decimal total = 0;
            Decimal pc = 0;
            for (int i = 0; (i <= (reports.Count - 1)); i++)
            {
                outString = " ";
                if (reports[i].Column01.Length > 20)
                {
                    outString += reports[i].Column01.Substring(0, 20) + " ";
                }
                else
                {
                    outString += reports[i].Column01.PadRight(20) + " ";
                }

                outString += reports[i].Column02.PadLeft(7) + "   ";
                outString += reports[i].Column04.PadLeft(11);
                strPrint += outString + "\n";
                // Totals are rebuilt by parsing the displayed strings. All six rows are summed, so
                // Wash & Fold is included here though not in the on-screen shares, and pieces of
                // combined codes count in both of their groups.
                pc += Convert.ToDecimal(reports[i].Column02);
                total += Convert.ToDecimal(reports[i].Column04.Substring(1));
            }

            strPrint += "================================================\n\n";
            // The total line pads the piece sum to 6 and the dollar total, formatted with the
            // invariant culture, to 10.
            strPrint = strPrint + RawPrinterHelper.escDoubleHeight + "                  Total :  "
                                + pc.ToString().PadLeft(6)
                                + ("$" + total.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);

            strNullPrint += "\n";
            // Adds a feed and the paper-cut escape code after the report, so the cut comes after
            // all printed lines.
            strNullPrint += RawPrinterHelper.escCutPaperAfterFeed;
            strNullPrint += "\n";

            string strMerge = "";
            strMerge = strPrint + "\n" + strNullPrint + "\n" + strPrintAndCut + "\n";
            // SettingInfo.InvoicePrinterName picks the printer; the merged string goes out with
            // its escape codes as they are.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strMerge);
        }

    }
}
