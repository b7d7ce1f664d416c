/*
 * Shows income per employee for a date range chosen with two date pickers or with the This Week,
 * This Month and This Year buttons. Each date change stores the day in dtFrom or dtTo. When the
 * range is not reversed, getIncomeByEmployeeFromDB queries the Income table, rebuilds Reports with
 * one row per employee and writes the grand totals into txtTotal. btnPrint_Click lays out those
 * same rows and the total text as fixed-width receipt text, so it prints whatever the last load
 * produced. Return goes to the ManagerR screen, passing a menu choice derived from FromScreen.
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
    /// Income by Employee: the payments taken in the chosen days, added up per employee who
    /// took them, by cash, card and check. Register in and out (Kinds 201, 202) are no income.
    /// </summary>
    public partial class SalesSummary02 : UserControl
    {
        /// <summary>
        /// Code of the screen that opened this one; on Return, values above 900 become a ManagerR
        /// menu selection.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// The chosen range as whole days; dtTo is inclusive because the query adds one day to it.
        /// Both stay DateTime.MinValue until a picker sets them.
        /// </summary>
        DateTime dtFrom, dtTo;

        /// <summary>
        /// Rows bound to the grid and read back by the print routine; the same instance is cleared
        /// and refilled on each load.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public SalesSummary02()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting both pickers runs their change handlers, which load the rows.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // Setting dpFrom runs its change handler at once and updates dtFrom, so the seven-day
            // week can be derived from dtFrom here.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            // The explicit reload covers the case where neither picker value changed, so no
            // handler ran.
            getIncomeByEmployeeFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime currDate = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(currDate.Year, currDate.Month, 1);
            // DaysInMonth gives the last day of the month, for example 29 for February of a leap
            // year.
            dpTo.SelectedDate = new DateTime(currDate.Year, currDate.Month, DateTime.DaysInMonth(currDate.Year, currDate.Month));
            getIncomeByEmployeeFromDB();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getIncomeByEmployeeFromDB();
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            dtFrom = dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.Date : DateTime.Now.Date;
            // A To date before From skips the load and leaves the previous rows on screen. During
            // the first load From is set while dtTo is still DateTime.MinValue, so nothing is
            // queried until the To picker is set.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getIncomeByEmployeeFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared To picker falls back to today.
            dtTo = dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.Date : DateTime.Now.Date;
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getIncomeByEmployeeFromDB();
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Royal.ManagerR managerR = new MainModule.Royal.ManagerR();
            // For example, FromScreen 903 opens ManagerR with MenuSelection 3; a value of 900 or
            // below leaves its default.
            if (FromScreen > 900)
            {
                managerR.MenuSelection = FromScreen - 900;
            }
            GlobalModules.JumpToWindow(this, managerR);
        }

        private void getIncomeByEmployeeFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // The left join keeps payments whose EmpID has no Employee row; these come back
                // with a null Name and show as an empty name. Kinds < 200 drops the register in
                // and out rows.
                SqlCommand cmd = new SqlCommand("Select Income.EmpID, Employee.Name, Sum(Income.PayCash) as SumCash, Sum(Income.PayCreditCard) as SumCard, Sum(Income.PayCheck) as SumCheck, Count(*) as Cnt "
                    + " From Income left outer join Employee on Income.EmpID = Employee.ID "
                    + " where Income.PayType > 0 and Income.Kinds < 200 and Income.PaidDate >= @FromDate and Income.PaidDate < @ToDate "
                    + " Group by Income.EmpID, Employee.Name Order by Employee.Name", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = dtFrom;
                // Half-open range: comparing PaidDate < To + 1 day takes in every time on the last
                // day. Picking the same day for both covers that day from midnight to midnight.
                cmd.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                conn.Close();

                decimal totalCash = 0, totalCard = 0, totalCheck = 0;
                // Rows are cleared only after the query succeeds, so a failed load keeps the old
                // rows.
                reports.Clear();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // SUM returns NULL when every value in a group is NULL; that is read as 0 so
                    // the totals still add up.
                    decimal cash = DBNull.Value.Equals(row["SumCash"]) ? 0 : Convert.ToDecimal(row["SumCash"]);
                    decimal card = DBNull.Value.Equals(row["SumCard"]) ? 0 : Convert.ToDecimal(row["SumCard"]);
                    decimal check = DBNull.Value.Equals(row["SumCheck"]) ? 0 : Convert.ToDecimal(row["SumCheck"]);
                    // Grand totals are summed from the per-employee values; for example, cash of
                    // 10.00 and 5.50 gives Cash $15.50.
                    totalCash += cash;
                    totalCard += card;
                    totalCheck += check;
                    // Amounts use the invariant culture so the decimal separator is a dot on any
                    // machine; Column05 is the employee's sum of the three payment kinds.
                    reports.Add(new ReportTemplate()
                    {
                        Column01 = Convert.ToString(row["Name"]),
                        Column02 = cash.ToString("0.00", CultureInfo.InvariantCulture),
                        Column03 = card.ToString("0.00", CultureInfo.InvariantCulture),
                        Column04 = check.ToString("0.00", CultureInfo.InvariantCulture),
                        Column05 = (cash + card + check).ToString("0.00", CultureInfo.InvariantCulture),
                        Column06 = Convert.ToString(row["Cnt"])
                    });
                }
                txtTotal.Text = "Cash $" + totalCash.ToString("0.00", CultureInfo.InvariantCulture)
                    + "  Card $" + totalCard.ToString("0.00", CultureInfo.InvariantCulture)
                    + "  Check $" + totalCheck.ToString("0.00", CultureInfo.InvariantCulture)
                    + "  Total $" + (totalCash + totalCard + totalCheck).ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and the screen keeps whatever rows it had.
                GlobalModules.writeMessageToFile("SalesSummary02-getIncomeByEmployeeFromDB() : " + ex.Message);
                MessageBox.Show("SalesSummary02-getIncomeByEmployeeFromDB() : " + ex.Message);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string reportContents = "";
            reportContents += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "* INCOME BY EMPLOYEE *\n\n";
            reportContents += RawPrinterHelper.escClear + RawPrinterHelper.escRight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            // The header and both rule lines are 48 characters wide, matching the row layout: 14
            // for the name plus 9, 9, 8 and 8 for the amounts.
            reportContents += RawPrinterHelper.escClear + "Employee          Cash     Card    Check    Total\n";
            reportContents += "================================================\n";
            for (int i = 0; i < reports.Count; i++)
            {
                // PadLeft only pads, so an amount longer than its width pushes the rest of the
                // line right. The Count column is not printed.
                reportContents += fit(reports[i].Column01, 14) + reports[i].Column02.PadLeft(9) + reports[i].Column03.PadLeft(9) + reports[i].Column04.PadLeft(8) + reports[i].Column05.PadLeft(8) + "\n";
            }
            reportContents += "================================================\n";
            // The totals line reuses the on-screen text, so it matches the last load.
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
            text = text ?? "";
            // For example, a 20-character name at width 14 keeps its first 14 characters, and a
            // 3-character name gets 11 spaces added.
            return text.Length > width ? text.Substring(0, width) : text.PadRight(width);
        }
    }
}
