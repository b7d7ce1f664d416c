/*
 * Lists the card transactions whose TrDate falls within the days chosen in the two date pickers,
 * with their count and summed amount, and prints the same list on the invoice printer. The range
 * buttons and picker changes write dtFrom and dtTo through the picker change handlers. Those
 * handlers reload the grid from CCTransactions only when To is not before From. Reports holds the
 * grid's rows and is also what the printout reads, so a printout shows whatever the last load left
 * there.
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
    /// Card History: the card transactions of the chosen days with their approval codes, and
    /// their sum.
    /// </summary>
    public partial class CreditCardReport : UserControl
    {
        public int FromScreen { get; set; }

        /// <summary>
        /// The day range, each date at midnight. dtTo starts at DateTime.MinValue, so a From change
        /// made before To is set fails the range check and does not load.
        /// </summary>
        DateTime dtFrom, dtTo;

        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public CreditCardReport()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting both pickers runs their change handlers, which load the rows.
            dpFrom.SelectedDate = DateTime.Now.Date;
            // When Loaded sets From first, dtTo still holds DateTime.MinValue, so only this second
            // assignment passes the range check and loads today's transactions.
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // This reads dtFrom, which the From picker's handler has just updated, so the two
            // lines must stay in this order: To becomes the sixth day after the week's first day.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            // Loads once more with both dates in place, which also covers a picker whose value did
            // not change and so raised no change event.
            getCardTransactionsFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime currDate = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(currDate.Year, currDate.Month, 1);
            dpTo.SelectedDate = new DateTime(currDate.Year, currDate.Month, DateTime.DaysInMonth(currDate.Year, currDate.Month));
            getCardTransactionsFromDB();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getCardTransactionsFromDB();
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            dtFrom = dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.Date : DateTime.Now.Date;
            // Loads only when To is on or after From: From 03/10 with To 03/05 gives -5 days and
            // leaves the grid as it was.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getCardTransactionsFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared To picker falls back to today.
            dtTo = dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.Date : DateTime.Now.Date;
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getCardTransactionsFromDB();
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
                // Values above 900 carry a menu number, so 938 opens ManagerR with MenuSelection
                // 38; other values open it without setting one.
                if (FromScreen > 900)
                {
                    managerR.MenuSelection = FromScreen - 900;
                }
                GlobalModules.JumpToWindow(this, managerR);
            }
        }

        private void getCardTransactionsFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // TrDate must be at or after From's midnight and before the midnight after To, so
                // the whole To day is included: From and To both 03/10 give 03/10 00:00 up to, but
                // not including, 03/11 00:00.
                SqlCommand cmd = new SqlCommand("Select * From CCTransactions where TrDate >= @FromDate and TrDate < @ToDate Order by TrDate", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = dtFrom;
                cmd.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                conn.Close();

                decimal total = 0;
                // Rows are cleared only after the query returns, so a failed query leaves the
                // previous rows and total on screen.
                reports.Clear();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    decimal amount = Convert.ToDecimal(row["Amount"]);
                    total += amount;
                    reports.Add(new ReportTemplate()
                    {
                        Column01 = Convert.ToDateTime(row["TrDate"]).ToString("MM/dd"),
                        Column02 = Convert.ToString(row["Name"]),
                        Column03 = Convert.ToString(row["BogusNum"]),
                        Column04 = amount.ToString("0.00", CultureInfo.InvariantCulture),
                        Column05 = Convert.ToString(row["AuthCode"]),
                        Column06 = Convert.ToString(row["RefNum"]),
                        Column07 = Convert.ToString(row["Message"]),
                        Column08 = Convert.ToString(row["InvoiceNos"])
                    });
                }
                // The count and total cover exactly the rows just added: amounts 12.50 and 7.25
                // give "2 Transactions  Total $19.75".
                txtTotal.Text = reports.Count.ToString() + " Transactions  Total $" + total.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("CreditCardReport-getCardTransactionsFromDB() : " + ex.Message);
                MessageBox.Show("CreditCardReport-getCardTransactionsFromDB() : " + ex.Message);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string reportContents = "";
            reportContents += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "* CARD HISTORY *\n\n";
            reportContents += RawPrinterHelper.escClear + RawPrinterHelper.escRight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            reportContents += RawPrinterHelper.escClear + "Date  Name            Card   Amount  Auth\n";
            reportContents += "================================================\n";
            for (int i = 0; i < reports.Count; i++)
            {
                // Each line is date 5, name 15, card 4, amount 9 and auth 10 characters, joined by
                // single spaces. fit cuts or pads the date, name and auth, but card and amount are
                // only padded on the left, so longer values push the later columns right.
                reportContents += fit(reports[i].Column01, 5) + " " + fit(reports[i].Column02, 15) + " " + reports[i].Column03.PadLeft(4) + reports[i].Column04.PadLeft(9) + " " + fit(reports[i].Column05, 10) + "\n";
            }
            reportContents += "================================================\n";
            reportContents += txtTotal.Text + "\n\n";
            reportContents += RawPrinterHelper.escCutPaperAfterFeed;
            reportContents += "\n";

            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, reportContents);
        }

        /// <summary>
        /// Cuts or pads a text to exactly the given width, so the printed columns line up.
        /// </summary>
        private string fit(string text, int width)
        {
            // A null text prints as blanks. fit("ABCDEFG", 5) gives "ABCDE", and fit("AB", 5)
            // gives "AB" followed by three spaces.
            text = text ?? "";
            return text.Length > width ? text.Substring(0, width) : text.PadRight(width);
        }
    }
}
