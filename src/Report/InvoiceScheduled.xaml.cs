/*
 * Lists the final, not voided invoices that are not yet picked up and whose due date falls in a
 * chosen day range, with a count, piece and amount total, and prints that list on the receipt
 * printer. Any change of either date picker updates dtFrom or dtTo and reloads through
 * getScheduledInvoicesFromDB, but only when From is not after To. The period buttons set both
 * pickers and then reload once more. Reports holds the loaded rows, and btnPrint_Click reads them
 * back together with txtTotal rather than querying again.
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

namespace MainModule.Report
{
    /// <summary>
    /// Scheduled Invoices: the final, not voided invoices due in the chosen days that are not
    /// picked up yet, with their rack when racked.
    /// </summary>
    public partial class InvoiceScheduled : UserControl
    {
        /// <summary>
        /// 1 sends Return to the More screen; a value above 900 carries a ManagerR menu selection
        /// plus 900.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Both start at DateTime's default (year 1) until the pickers raise their change handlers,
        /// and both hold whole dates with no time part.
        /// </summary>
        DateTime dtFrom, dtTo;

        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public InvoiceScheduled()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting both pickers runs their change handlers, which load the rows.
            dpFrom.SelectedDate = DateTime.Now.Date;
            // dtTo is still year 1 when the From change runs, so that first change sees a negative
            // span and loads nothing; this To change does the load.
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // Uses dtFrom, which dpFrom's change handler updated on the line before; e.g. a week
            // starting on the 3rd ends on the 9th.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            // Reloads even when neither picker changed value, because an unchanged SelectedDate
            // raises no change event.
            getScheduledInvoicesFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime currDate = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(currDate.Year, currDate.Month, 1);
            // DaysInMonth gives the month's last day, e.g. 29 for February in a leap year.
            dpTo.SelectedDate = new DateTime(currDate.Year, currDate.Month, DateTime.DaysInMonth(currDate.Year, currDate.Month));
            getScheduledInvoicesFromDB();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getScheduledInvoicesFromDB();
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            dtFrom = dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.Date : DateTime.Now.Date;
            // While From is after To nothing loads and the previous rows stay; e.g. From the 10th
            // and To the 8th give -2 days.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getScheduledInvoicesFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared To picker falls back to today.
            dtTo = dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.Date : DateTime.Now.Date;
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getScheduledInvoicesFromDB();
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // FromScreen 1 is the More screen; every other value goes to ManagerR.
            if (FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MainModule.Royal.More.MoreRoyal>(this);
            }
            else
            {
                MainModule.Royal.ManagerR managerR = new MainModule.Royal.ManagerR();
                // e.g. 903 opens ManagerR with MenuSelection 3; 0 or 2 opens it without setting
                // MenuSelection.
                if (FromScreen > 900)
                {
                    managerR.MenuSelection = FromScreen - 900;
                }
                GlobalModules.JumpToWindow(this, managerR);
            }
        }

        private void getScheduledInvoicesFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // The left join keeps invoices that have no rack row; their RackNo comes back
                // NULL, and Convert.ToString turns it into an empty string.
                SqlCommand cmd = new SqlCommand("Select Invoice.InvoiceNo, Invoice.Pieces, Invoice.Amount, Invoice.DueDate, Customer.FirstName, Customer.LastName, Customer.PhoneArea, Customer.PhoneMid, Customer.PhoneLast, Rack.RackNo "
                    + " From Invoice inner join Customer on Invoice.CustomerID = Customer.ID "
                    + " left outer join Rack on Invoice.InvoiceNo = Rack.InvoiceNo "
                    + " where Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and Invoice.PickupDate is NULL and Invoice.DueDate >= @FromDate and Invoice.DueDate < @ToDate "
                    + " Order by Invoice.DueDate, Invoice.InvoiceNo", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = dtFrom;
                // The end bound is midnight after the To day, so invoices due at any time on the
                // last day count; e.g. To 3/7 queries DueDate < 3/8 00:00.
                cmd.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                conn.Close();

                int totalPcs = 0;
                decimal totalAmount = 0;
                reports.Clear();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A NULL Pieces or Amount counts as 0, both in the row and in the totals.
                    int pieces = DBNull.Value.Equals(row["Pieces"]) ? 0 : Convert.ToInt32(row["Pieces"]);
                    decimal amount = DBNull.Value.Equals(row["Amount"]) ? 0 : Convert.ToDecimal(row["Amount"]);
                    totalPcs += pieces;
                    totalAmount += amount;
                    // The phone parts are joined with no separators, and the amount uses invariant
                    // 0.00 with no currency sign.
                    reports.Add(new ReportTemplate()
                    {
                        Column01 = Convert.ToString(row["InvoiceNo"]),
                        Column02 = Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]),
                        Column03 = Convert.ToString(row["PhoneArea"]) + Convert.ToString(row["PhoneMid"]) + Convert.ToString(row["PhoneLast"]),
                        Column04 = pieces.ToString(),
                        Column05 = amount.ToString("0.00", CultureInfo.InvariantCulture),
                        Column06 = Convert.ToDateTime(row["DueDate"]).ToString("MM/dd HH:mm"),
                        Column07 = Convert.ToString(row["RackNo"])
                    });
                }
                // e.g. 3 rows of 4, 5 and 3 pieces worth 10, 20 and 15.50 give "3 Invoices  12 Pcs
                // $45.50".
                txtTotal.Text = reports.Count.ToString() + " Invoices  " + totalPcs.ToString() + " Pcs  $" + totalAmount.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("InvoiceScheduled-getScheduledInvoicesFromDB() : " + ex.Message);
                MessageBox.Show("InvoiceScheduled-getScheduledInvoicesFromDB() : " + ex.Message);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string reportContents = "";
            // Built from the rows and total text already on screen, so it shows the last
            // successful load and runs no new query.
            reportContents += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "* SCHEDULED INVOICES *\n\n";
            reportContents += RawPrinterHelper.escClear + RawPrinterHelper.escRight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            reportContents += RawPrinterHelper.escClear + " Inv No.  Customer       Pcs   Amount  Due\n";
            reportContents += "================================================\n";
            for (int i = 0; i < reports.Count; i++)
            {
                // The number is right-aligned in 7, the name is cut or padded to 13, pieces take 5
                // and the amount 9, then the due text follows. PadLeft never cuts, so a longer
                // value pushes the rest of the line to the right.
                reportContents += reports[i].Column01.PadLeft(7) + "  " + fit(reports[i].Column02, 13) + reports[i].Column04.PadLeft(5) + reports[i].Column05.PadLeft(9) + "  " + reports[i].Column06 + "\n";
            }
            reportContents += "================================================\n";
            reportContents += txtTotal.Text + "\n\n";
            reportContents += RawPrinterHelper.escCutPaperAfterFeed;
            reportContents += "\n";

            // The string goes to the printer named in SettingInfo.InvoicePrinterName with its
            // escape codes included.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, reportContents);
        }

        /// <summary>
        /// Cuts or pads a text to exactly the given width, so the printed columns line up.
        /// </summary>
        private string fit(string text, int width)
        {
            // A null text prints as blanks; e.g. an 18-character name keeps its first 13
            // characters, and a 5-character one gets 8 trailing spaces.
            text = text ?? "";
            return text.Length > width ? text.Substring(0, width) : text.PadRight(width);
        }
    }
}
