/*
 * Lists paid, final, non-voided invoices that carry tax or an environment charge within a chosen
 * drop-date range, sums them, and prints a detail or summary slip to the invoice printer. The
 * date-picker handlers update dtFrom or dtTo. When the range is not reversed, they rerun
 * getTaxInvoiceDataFromDB, which rebuilds Reports and writes the count and totals into the text
 * boxes and the g_decGrand fields. The print handlers read only Reports, the date fields and those
 * text boxes, so they print whatever the last query left. The connection string is built once in
 * the constructor and used by both query methods.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

using MainModule.Common;
using MainModule.Model;
using MainModule.View.Report;
using MainModule.Royal;

namespace MainModule.Report
{
    /// <summary>
    /// TaxEnvReport.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TaxEnvReport : UserControl
    {
        #region Variables + Properties

        private string connectionString = "";

        /// <summary>
        /// Both start as DateTime.MinValue until a picker reports a date; they bound both queries
        /// and form the printed range heading.
        /// </summary>
        private DateTime dtFrom, dtTo;

        /// <summary>
        /// Decides where Return goes: a value above 900 is a ManagerR menu number offset by 900.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Totals of the last invoice query, kept so getTaxSalesItemDataFromDB can add its own sums
        /// to them; they are written only while rows are being read.
        /// </summary>
        private decimal g_decGrandTotal, g_decGrandTax, g_decGrandEnv, g_decGrandAmount;

        ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        /// <summary>
        /// Rows shown in the list and read back by btnPrint_Click; each entry holds preformatted
        /// strings, with money as "$" plus two invariant-culture decimals.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        #endregion


        #region Constructor

        public TaxEnvReport()
        {
            InitializeComponent();
            this.setDBConnetionInfoString();
        }

        #endregion

        #region EtcSetting

        /// <summary>
        /// Builds a SqlClient connection string against the TalneNo catalog. It has the form
        /// "Password=..;User Id=..;Initial Catalog=TalneNo;Data Source=ip,port". It appends
        /// to the current value, so it should run only once per instance.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            this.connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            this.connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            this.connectionString += "Initial Catalog=TalneNo;";

            this.connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + ",";
            this.connectionString += DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            // dpFrom is set first, so its handler sees dtTo still at MinValue, the range is
            // negative and no query runs; setting dpTo then makes both today, a zero-day range,
            // which loads today's invoices once.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 01, 01);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            // The picker handlers only run when a date actually changes, so this explicit call
            // refreshes the list even when the year was already selected.
            getTaxInvoiceDataFromDB();
        }
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime today = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(today.Year, today.Month, 1);
            dpTo.SelectedDate = new DateTime(today.Year, today.Month, System.DateTime.DaysInMonth(today.Year, today.Month));

            getTaxInvoiceDataFromDB();
        }
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // This reads dtFrom, which dpFrom's handler has just set to the start of the week, so
            // dpTo lands six days later and the range covers seven days.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            getTaxInvoiceDataFromDB();
        }


        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // For example, 903 opens ManagerR with MenuSelection 3; otherwise the click navigates
            // only when Options.Version is 0 and does nothing for other versions.
            if (FromScreen > 900 )
            {
                ManagerR managerR = new ManagerR();

                managerR.MenuSelection = FromScreen - 900 ;

                GlobalModules.JumpToWindow(this, managerR);
            }
            else
            {
                if (MainModule.Common.Options.Version == 0)
                {
                    View.Report.ReportMain window = new View.Report.ReportMain(1);

                    GlobalModules.JumpToWindow(this, window);
                }
            }
        }

        #endregion

        #region Date Control

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker picker = sender as DatePicker;

            DateTime? date = picker.SelectedDate;

            // A cleared From picker falls back to today's date at midnight.
            if (date == null)
            {
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = date.Value;
            }

            // The query runs only when dtTo is on or after dtFrom; a reversed range leaves the
            // previous list and totals on screen.
            if ((((dtTo - dtFrom).TotalDays) >= 0))
            {
                getTaxInvoiceDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker picker = sender as DatePicker;

            DateTime? date = picker.SelectedDate;

            if (date == null)
            {
                // A cleared To picker becomes ten years ahead, including the current time, leaving
                // the range effectively open-ended.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = date.Value;
            }

            if (((dtTo - dtFrom).TotalDays >= 0))
            {
                getTaxInvoiceDataFromDB();
            }
        }

        /// <summary>
        /// Reloads Reports from the database for dtFrom..dtTo, shows the invoice count and the sums
        /// of subtotal, tax, env charge and amount, and stores those sums in the g_decGrand fields.
        /// </summary>
        private void getTaxInvoiceDataFromDB()
        {
            try
            {
                int inv_count = 0;
                decimal grandTotal = 0, grandTax = 0, grandEnv = 0, grandAmount = 0;

                SqlConnection conn = new SqlConnection(connectionString);

                // The filters sit in the inner join's ON clause, which for an inner join selects
                // the same rows as a WHERE would; select * returns columns of both tables, and
                // LastName is read from Customer.
                string query = "select * from Invoice inner join Customer " +
                                " on Invoice.Voided = 'False'" +
                                " and Invoice.FinalVersion='True'" +
                                " and Invoice.CustomerID = Customer.ID " +
                                " and ( Invoice.Tax > 0 or Invoice.EnvCharge > 0 ) " +
                                "and Invoice.Balance = 0 " +
                                " and ( DropDate Between @dateFrom and @dateTo) " +
                                " order by InvoiceNo ";

                SqlCommand cmd = new SqlCommand(query, conn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@dateFrom", dtFrom);
                // BETWEEN is inclusive, so a To date at midnight plus one day gives the next
                // midnight as the bound, and invoices dropped at any time on the last day are
                // included.
                cmd.Parameters.AddWithValue("@dateTo", dtTo.AddDays(1));

                SqlDataAdapter sda = new SqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                // Fill opens the closed connection itself and closes it again when done.
                sda.Fill(ds);

                // Cleared only after Fill succeeds, so a failed query keeps the previous rows.
                reports.Clear();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate report = new ReportTemplate();

                        report.Column01 = Convert.ToString(dr["InvoiceNo"]);
                        // Convert.ToString turns a DBNull into an empty string, but
                        // Convert.ToDecimal throws on one, which jumps to the catch with the list
                        // partly filled and the total boxes unchanged.
                        report.Column02 = " " + Convert.ToString(dr["LastName"]);
                        report.Column03 = Convert.ToString(dr["Pieces"]);
                        decimal subtotal = Convert.ToDecimal(dr["SubTotal"]);
                        report.Column04 = "$" + subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decimal tax = Convert.ToDecimal(dr["Tax"]);
                        report.Column05 = "$" + tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decimal env = Convert.ToDecimal(dr["EnvCharge"]);
                        // Env charge goes into Column09, not the next slot; Column06 holds the
                        // amount.
                        report.Column09 = "$" + env.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decimal amount = Convert.ToDecimal(dr["Amount"]);
                        report.Column06 = "$" + amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        report.Column07 = Convert.ToString(dr["DropDate"]);
                        report.Column08 = Convert.ToString(dr["PickupDate"]);

                        reports.Add(report);

                        inv_count++;
                        grandTotal += subtotal;
                        grandTax += tax;
                        grandEnv += env;
                        grandAmount += amount;

                        g_decGrandTotal = grandTotal;
                        g_decGrandTax = grandTax;
                        g_decGrandEnv = grandEnv;
                        g_decGrandAmount = grandAmount;

                    }
                }

                // The boxes are always rewritten, so an empty result shows 0 and $0.00.
                txtNoInvoice.Text = inv_count.ToString();
                txtTotalGrand.Text = "$" + grandTotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtTaxGrand.Text = "$" + grandTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtEnvGrand.Text = "$" + grandEnv.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtAmountGrand.Text = "$" + grandAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                conn.Close();

            }
            catch (Exception eMessage)
            {
                // The error is written to the log file and shown; the method then returns without
                // rethrowing.
                GlobalModules.writeMessageToFile("VoidInvoice-getTaxInvoiceDataFromDB() : " + eMessage.Message.ToString());
                MessageBox.Show("VoidInvoice-getTaxInvoiceDataFromDB() : " + eMessage.Message.ToString());
            }
        }


        /// <summary>
        /// Reads non-void SalesInvoice rows in the same range and appends them to Reports without
        /// clearing it. It adds its sums to the count already displayed and to the g_decGrand
        /// totals, so the invoice query must have filled those first. The env box is not touched.
        /// </summary>
        private void getTaxSalesItemDataFromDB()
        {
            try
            {
                int inv_count = 0;
                decimal grandTotal = 0, grandTax = 0, grandAmount = 0;

                SqlConnection conn = new SqlConnection(connectionString);

                // Columns are aliased to the invoice names so the same row mapping works: each
                // sale gets the fixed name 'SalesItem', one piece, and its TrDate as both drop and
                // pickup date.
                string query = "SELECT ReceiptNo as InvoiceNo, 'SalesItem' as LastName, TrDate as DropDate, Trdate as PickupDate, Subtotal, Tax, Amount, '1' as Pieces " +
                                " FROM SalesInvoice " +
                                " Where Void = 'False' and " +
                                " TrDate Between @dateFrom And @dateTo";

                SqlCommand cmd = new SqlCommand(query, conn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@dateFrom", dtFrom);
                cmd.Parameters.AddWithValue("@dateTo", dtTo.AddDays(1));

                SqlDataAdapter sda = new SqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate report = new ReportTemplate();

                        report.Column01 = Convert.ToString(dr["InvoiceNo"]);
                        report.Column02 = " " + Convert.ToString(dr["LastName"]);
                        report.Column03 = Convert.ToString(dr["Pieces"]);
                        decimal subtotal = Convert.ToDecimal(dr["SubTotal"]);
                        report.Column04 = "$" + subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decimal tax = Convert.ToDecimal(dr["Tax"]);
                        report.Column05 = "$" + tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decimal amount = Convert.ToDecimal(dr["Amount"]);
                        report.Column06 = "$" + amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        report.Column07 = Convert.ToString(dr["DropDate"]);
                        report.Column08 = Convert.ToString(dr["PickupDate"]);

                        reports.Add(report);

                        inv_count++;
                        grandTotal += subtotal;
                        grandTax += tax;
                        grandAmount += amount;
                    }
                }

                // Convert.ToInt16 parses the count currently shown, e.g. 12 on screen plus 3 sales
                // gives 15.
                txtNoInvoice.Text = (Convert.ToInt16(txtNoInvoice.Text) + inv_count).ToString();
                txtTotalGrand.Text = "$" + (g_decGrandTotal + grandTotal).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtTaxGrand.Text = "$" + (g_decGrandTax + grandTax).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtAmountGrand.Text = "$" + (g_decGrandAmount + grandAmount).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                conn.Close();

            }
            catch (Exception eMessage)
            {
                GlobalModules.writeMessageToFile("VoidInvoice-getTaxInvoiceDataFromDB() : " + eMessage.Message.ToString());
                MessageBox.Show("VoidInvoice-getTaxInvoiceDataFromDB() : " + eMessage.Message.ToString());
            }
        }
        #endregion


        #region Print

        /// <summary>
        /// Builds one raw text slip from RawPrinterHelper escape codes: a business header, the
        /// range, one line per Reports entry, the totals from the text boxes, then a paper feed and
        /// cut.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string sFooter_bak, sTransactionDetail_bak, sCompanyInfo;

            sFooter_bak = "";
            sTransactionDetail_bak = "";
            sCompanyInfo = "";

            sCompanyInfo = RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            sCompanyInfo += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);

            sCompanyInfo += "\n\n";
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escBigCharOn + "* TAX DETAILS *\n";


            // The printed range is the one the query used, including the fallbacks for a cleared picker.
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escDoubleHeight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";




            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escClear + " Inv No.  Pcs   Total     Tax    Amount   Drop\n";
            sCompanyInfo += "================================================\n";
            string txt = "";

            decimal totalItemTax = 0;
            decimal totalItemCount = 0;
            for (int i = 0; i < reports.Count; i++)
            {
                // Each line is one space, then invoice number, pieces, subtotal, tax and amount
                // padded to 6, 5, 8, 8 and 8, then the date padded to 5, each followed by a space.
                // PadLeft never truncates, so a longer value pushes the later columns right.
                txt = " ";
                txt = txt + reports[i].Column01.PadLeft(6) + " ";
                txt = txt + reports[i].Column03.PadLeft(5) + " ";
                txt = txt + reports[i].Column04.PadLeft(8) + " ";
                txt = txt + reports[i].Column05.PadLeft(8) + " ";
                txt = txt + reports[i].Column06.PadLeft(8) + " ";
                // The drop date text is cut to month/day by taking its first two parts, split at
                // '/', '.' or '-'.
                string[] z = reports[i].Column07.Split('/', '.', '-');
                // With month/day/year text this yields month/day; text that starts with the year
                // would yield year/month instead.
                txt = txt + (z[0] + "/" + z[1]).PadLeft(5) + " ";
                sCompanyInfo = sCompanyInfo + txt + "\n";

                totalItemCount = totalItemCount + 1;
                totalItemTax = totalItemTax + System.Convert.ToDecimal(reports[i].Column05.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
            }
            sCompanyInfo += "================================================\n\n";
            // These lines print the text boxes, not sums of the rows above. The line labelled
            // Total is the subtotal sum, and no env line appears on this slip.
            sCompanyInfo = sCompanyInfo + "     Total No of Invoices : " + txtNoInvoice.Text.PadLeft(10) + "\n";
            sCompanyInfo = sCompanyInfo + "                    Total : " + txtTotalGrand.Text.PadLeft(10) + "\n";
            sCompanyInfo = sCompanyInfo + "                      Tax : " + txtTaxGrand.Text.PadLeft(10) + "\n";
            sCompanyInfo = sCompanyInfo + "                   Amount : " + txtAmountGrand.Text.PadLeft(10) + "\n\n";

            sFooter_bak += "\n";
            sFooter_bak += RawPrinterHelper.escCutPaperAfterFeed;
            sFooter_bak += "\n";

            string sDisplayData;

            // sTransactionDetail_bak stays empty, so the slip is the header block, blank lines,
            // then the feed-and-cut footer.
            sDisplayData = sCompanyInfo + "\n" +
                        sTransactionDetail_bak + "\n" +
                        sFooter_bak + "\n";

            // The whole slip, escape codes included, goes as one raw string to the printer named
            // in SettingInfo.InvoicePrinterName.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, sDisplayData);

        }



        /// <summary>
        /// Prints the same header and range with no rows, then five totals from the text boxes.
        /// Here the subtotal sum is labelled Subtotal, the env sum is included, and Total is the
        /// amount sum.
        /// </summary>
        private void btnPrintSummary_Click(object sender, RoutedEventArgs e)
        {
            string sFooter_bak, sTransactionDetail_bak, sCompanyInfo;


            sFooter_bak = "";
            sTransactionDetail_bak = "";
            sCompanyInfo = "";

            sCompanyInfo = RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            sCompanyInfo += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);

            sCompanyInfo += "\n\n";
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escBigCharOn + "* TAX SUMMARY *\n";


            // Prints the same dtFrom and dtTo the last query used, so cleared-picker fallbacks
            // appear here too.
            sCompanyInfo = sCompanyInfo + RawPrinterHelper.escDoubleHeight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";

            sCompanyInfo += "==========================================\n\n";
            sCompanyInfo = sCompanyInfo + " Total No of Invoices : " + txtNoInvoice.Text.PadLeft(10) + "\n";
            sCompanyInfo = sCompanyInfo + "             Subtotal : " + txtTotalGrand.Text.PadLeft(10) + "\n";
            sCompanyInfo = sCompanyInfo + "                  Tax : " + txtTaxGrand.Text.PadLeft(10) + "\n";
            sCompanyInfo = sCompanyInfo + "                  Env : " + txtEnvGrand.Text.PadLeft(10) + "\n";
            sCompanyInfo = sCompanyInfo + "                Total : " + txtAmountGrand.Text.PadLeft(10) + "\n\n";

            sCompanyInfo += "==========================================\n\n";

            // A newline before and after the cut command makes the printer feed past the last
            // total before cutting.
            sFooter_bak += "\n";
            sFooter_bak += RawPrinterHelper.escCutPaperAfterFeed;
            sFooter_bak += "\n";

            string sDisplayData;

            sDisplayData = sCompanyInfo + "\n" +
                        sTransactionDetail_bak + "\n" +
                        sFooter_bak + "\n";

            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, sDisplayData);

        }

        #endregion



    }
}
