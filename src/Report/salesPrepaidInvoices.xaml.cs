/*
 * Shows a report of unvoided, final-version invoices that carry a deposit and whose drop date
 * falls in a chosen range, and can print it on a receipt printer. The date pickers and the year,
 * month and week buttons all set the range. The pickers' change handlers copy the range into
 * dtFrom and dtTo and rerun the query whenever the end is not before the start. The query fills
 * the shared reports collection and the grand-total text boxes. The print button then formats
 * those same rows as fixed-width lines.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Data.SqlClient;
using System.Data;

using MainModule.Model;


namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for salesPrepaidInvoices.xaml
    /// </summary>
    public partial class salesPrepaidInvoices : UserControl
    {
        /// <summary>
        /// Query bounds, written only by the picker handlers; they stay at the DateTime default
        /// until a picker reports a selection.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;

        /// <summary>
        /// Values above 900 mean the return button goes back to the manager window, with the offset
        /// above 900 as its menu selection.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Exposes the same collection that the query refills and the print routine reads, so both
        /// always see the last result.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        private string connectionString = "";
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public salesPrepaidInvoices()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }

        /// <summary>
        /// Appends to the empty field, so it must run only once; the constructor is its only
        /// caller.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            // The connection string is built once in the constructor from the shared connection
            // settings, always against the TalneNo catalog.
            connectionString = connectionString + "Password=" + Common.DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + Common.DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + Common.DBConnectionInfo.ipAddress + "," + Common.DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Setting both pickers fires their change handlers, which set the bounds and load today's
        /// report.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            // Each picker assignment fires its handler and may already run the query; the explicit
            // call afterwards runs it once more with both bounds set.
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            getVoidInvoiceDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            var today = DateTime.Now;

            dpFrom.SelectedDate = new DateTime(today.Year, today.Month, 1);
            // DaysInMonth gives the real last day, such as 28 or 29 for February.
            dpTo.SelectedDate = new DateTime(today.Year, today.Month, DateTime.DaysInMonth(today.Year, today.Month));

            getVoidInvoiceDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = Common.GlobalModules.FirstDayOfCurrentWeek();
            // Relies on dpFrom's change handler having already copied the new week start into
            // dtFrom, so the end is that day plus six.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            getVoidInvoiceDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // For example, 903 opens the manager window with menu selection 3.
            if (FromScreen > 900)
            {
                Royal.ManagerR f = new Royal.ManagerR();
                f.MenuSelection = FromScreen - 900;
                Common.GlobalModules.JumpToWindow(this, f);
                return;
            }

            // In any other version, with FromScreen at 900 or below, the button does nothing.
            if (Common.Options.Version == 0)
            {
                View.Report.ReportMain f = new View.Report.ReportMain(1);
                Common.GlobalModules.JumpToWindow(this, f);
            }
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;

            // A cleared start picker falls back to today at midnight.
            if (dt == null)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = (DateTime)dt;

            // A start after the end skips the query and leaves the previous rows on screen.
            if ((dtTo - dtFrom).TotalDays >= 0)
                getVoidInvoiceDataFromDB();
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;

            if (dt == null)
                dtTo = DateTime.Now.AddYears(10);
            else
                dtTo = (DateTime)dt;

            if ((dtTo - dtFrom).TotalDays >= 0)
                getVoidInvoiceDataFromDB();
        }

        /// <summary>
        /// Joins each invoice to its customer and keeps only unvoided, final-version invoices with
        /// DepositType above zero whose drop date lies in range, ordered by invoice number. It
        /// turns each row into display strings and totals the rows on the way.
        /// </summary>
        private void getVoidInvoiceDataFromDB()
        {
            try
            {
                int no = 0;
                decimal amount = 0, prepaid = 0;

                SqlConnection cnn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("select * from Invoice inner join Customer " +
                                                " on Invoice.Voided = 'False' and Invoice.FinalVersion='True' and Invoice.CustomerID = Customer.ID and Invoice.DepositType > 0 " +
                                                " and ( DropDate Between @dtFrom and @dtTo) " +
                                                " order by InvoiceNo ", cnn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@dtFrom", dtFrom);
                cmd.Parameters.AddWithValue("@dtTo", dtTo.AddDays(1));        // add 1 day for the beyond the date, mid night cut off point
                SqlDataAdapter dA = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                dA.Fill(ds);

                // Cleared only after the fill succeeds, so a failed query leaves the earlier rows
                // in place.
                reports.Clear();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate report = new ReportTemplate();

                        report.Column01 = Convert.ToString(dr["InvoiceNo"]);
                        // The leading space pads the name column; the name is not printed on the
                        // receipt.
                        report.Column02 = " " + Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                        report.Column03 = Convert.ToString(dr["Pieces"]);

                        decimal dAmount = Convert.ToDecimal(dr["Amount"]);
                        report.Column04 = "$" + dAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                        // Prepaid is the sum of the three deposit kinds. For example, an amount of
                        // 100 with deposits of 20 cash, 10 check and 0 credit gives $30.00 prepaid
                        // and a $70.00 balance.
                        decimal dPrepaid = Convert.ToDecimal(dr["DepositCash"]) + Convert.ToDecimal(dr["DepositCheck"]) + Convert.ToDecimal(dr["DepositCredit"]);
                        report.Column05 = "$" + dPrepaid.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                        decimal dBalance = dAmount - dPrepaid;
                        report.Column06 = "$" + dBalance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                        report.Column07 = Convert.ToString(dr["DropDate"]);
                        report.Column08 = Convert.ToString(dr["PickupDate"]);

                        reports.Add(report);

                        no++;
                        amount += dAmount;
                        prepaid += dPrepaid;
                    }
                }

                // On zero matches the count shows 0 and every grand total shows $0.00.
                txtNoInvoice.Text = no.ToString();

                txtAmountGrand.Text = "$" + amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtPrepaidGrand.Text = "$" + prepaid.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                // The grand balance is derived from the two grand totals, not summed row by row,
                // so it matches the per-row balances.
                txtBalanceGrand.Text = "$" + (amount - prepaid).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                cnn.Close();
            }
            catch (Exception er)
            {
                Common.GlobalModules.writeMessageToFile("VoidInvoice-getVoidInvoiceDataFromDB() : " + er.Message.ToString());
                MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + er.Message.ToString());
            }

        }

        /// <summary>
        /// Builds one string of text and printer escape codes for a 48-column thermal printer and
        /// sends it raw to the invoice printer. It reads only the rows already in reports, so it
        /// prints what the last query loaded.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // thermal printer
            string report = "";
            string notesToCustomer;
            string empty;

            report = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + Common.BusinessInfo.BusinessName.ToUpper() + "\n";
            report += Common.RawPrinterHelper.escBigCharOff + Common.BusinessInfo.PhoneNo + "\n";
            report += Common.RawPrinterHelper.escBigCharOff + Common.BusinessInfo.Address + ", " + Common.BusinessInfo.City + " " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode + "\n";
            report += DateTime.Now.ToString(Common.GeneralFormat.dateTimeFormatStandard) + "\n\n";

            report += Common.RawPrinterHelper.escBigCharOn + "* PREPAID INVOICES *\n";
            // The printed range is the one the query used, including the fallbacks for a cleared picker.
            report += Common.RawPrinterHelper.escDoubleHeight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            // The header's column positions match the padding widths in the loop below: 6, 5, 8,
            // 8, 8 and 5 characters, each followed by a space.
            report += Common.RawPrinterHelper.escClear + " Inv No.  Pcs   Amount  Prepaid  Balance   Drop\n";
            report += "================================================\n";

            string detail = "", date;
            decimal sumPrepaid = 0, noLines = 0;

            for (int i = 0; i < reports.Count; i++)
            {
                detail = " ";
                detail = detail + reports[i].Column01.PadLeft(6) + " ";     // Inv No.
                detail = detail + reports[i].Column03.PadLeft(5) + " ";     // Pieces
                detail = detail + reports[i].Column04.PadLeft(8) + " ";     // Amount
                detail = detail + reports[i].Column05.PadLeft(8) + " ";     // Prepaid
                detail = detail + reports[i].Column06.PadLeft(8) + " ";     // Balance

                // Column07 holds the drop date as text, so it is parsed back and reformatted with
                // the invariant culture. The month and day are then split out for a short
                // 5-character column.
                date = DateTime.Parse(reports[i].Column07).ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                string[] dates = date.Split('/');
                detail = detail + (dates[0] + "/" + dates[1]).PadLeft(5) + " ";      // Drop Date

                report += detail + "\n";

                noLines++;
                // Substring(1) drops the "$" that was added when the row was built, so the
                // invariant-culture parse sees only the number.
                sumPrepaid += Convert.ToDecimal(reports[i].Column05.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
            }

            report += "================================================\n\n";
            notesToCustomer = "";
            empty = "\n";

            // The paper-cut command comes after a line feed, so the last printed line clears the
            // cutter.
            empty += Common.RawPrinterHelper.escCutPaperAfterFeed;
            empty += "\n";

            string txt;
            txt = report + "\n" + notesToCustomer + "\n" + empty + "\n";
            Common.RawPrinterHelper.PrintString(Common.SettingInfo.InvoicePrinterName, txt);

        }

    }
}
