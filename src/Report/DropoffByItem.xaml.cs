/*
 * Lists drop-offs per item description for a chosen date range, with each item's pieces and amount
 * and their shares of the range totals, and can print the list on the invoice printer. Changing
 * either date picker stores the date in dtFrom or dtTo. For a non-reversed range, the handler
 * reruns getDropoffByItemDataFromDB, which first sums quantity and final price over final,
 * non-voided invoices in the range and then groups the same items by description, highest amount
 * first. Each description becomes a row in Reports, which btnPrint_Click reads back and totals.
 * The week, month and year buttons set both pickers and query once more.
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
    /// Interaction logic for DropoffByItem.xaml
    /// </summary>
    public partial class DropoffByItem : UserControl
    {
        /// <summary>
        /// Filled once by setDBConnetionInfoString; both queries in getDropoffByItemDataFromDB
        /// share a connection built from it.
        /// </summary>
        private string connectionString = "";
        public int FromScreen { get; set; }


        private DateTime dtFrom;
        private DateTime dtTo;
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public DropoffByItem()
        {
            InitializeComponent();
            // Must run before the pickers trigger a query, because the query builds its connection
            // from connectionString.
            setDBConnetionInfoString();
        }

        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();

        }

        private void setCalendarAsToday()
        {
            // dpFrom is set first, while dtTo still holds its default minimum, so only the
            // following dpTo change passes the range check and runs the query.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;
            if (dt == null) { dtFrom = DateTime.Now.Date; }
            else { dtFrom = dt.Value; }

            if ((dtTo - dtFrom).TotalDays >= 0) { getDropoffByItemDataFromDB(); }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;
            // A cleared To picker extends the range to ten years from now; a cleared From picker
            // falls back to today.
            if (dt == null) { dtTo = DateTime.Now.AddYears(10); }
            else { dtTo = dt.Value; }

            if ((dtTo - dtFrom).TotalDays >= 0) { getDropoffByItemDataFromDB(); }
        }

        private void getDropoffByItemDataFromDB()
        {
            //read data
            try
            {
                Single totalCount = 0;
                Decimal totalAmount = 0;
                string sqlTxt = "";
                SqlConnection sqlConnection = new SqlConnection(connectionString);

                // Like the per-item query below, this grand-total query leaves out voided invoices,
                // so the denominators match the item rows.
                sqlTxt = "select sum(InvoiceItem.Quantity) as TotalCount, sum(InvoiceItem.FinalPrice) as TotalAmount "
                     + " from InvoiceItem inner join Invoice on Invoice.ID = InvoiceItem.InvoiceID"
                          + " and Invoice.FinalVersion = 'True' and Voided = 'False' "
                          + " and ( Invoice.DropDate Between @dateFrom and @dateTo) ";

                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlTxt, sqlConnection);
                sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@dateFrom", dtFrom);
                // Both queries use the day after dtTo as the inclusive upper bound, so items
                // dropped during the whole To day count.
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@dateTo", dtTo.AddDays(1));
                DataSet dataSet = new DataSet();
                sqlDataAdapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    // SUM over no rows still returns one row, with both columns null; that case
                    // becomes zero totals instead of a conversion error.
                    if (dataSet.Tables[0].Rows[0]["TotalCount"] == DBNull.Value && dataSet.Tables[0].Rows[0]["TotalAmount"] == DBNull.Value)
                    {
                        totalCount = 0;
                        totalAmount = 0;
                    }
                    else
                    {
                        // TotalCount goes through Convert.ToInt32 before widening to Single, so a
                        // non-integer quantity sum is rounded to a whole number.
                        totalCount = Convert.ToInt32(dataSet.Tables[0].Rows[0]["TotalCount"]);
                        totalAmount = Convert.ToDecimal(dataSet.Tables[0].Rows[0]["TotalAmount"]);
                    }

                }

                // Groups by the ItemDescription text, so items with the same description merge
                // into one row.
                sqlTxt = "select InvoiceItem.ItemDescription, sum(InvoiceItem.Quantity) as ItemTotalCount, sum(InvoiceItem.FinalPrice) as ItemTotalAmount " +
                    " from InvoiceItem inner join Invoice on Invoice.ID = InvoiceItem.InvoiceID " +
                                    " and Invoice.FinalVersion = 'True' and Voided = 'False' " +
                                    " and ( Invoice.DropDate Between @dateFrom and @dateTo) " +
                                    " group by ItemDescription order by ItemTotalAmount desc ";

                SqlDataAdapter daConf = new SqlDataAdapter(sqlTxt, sqlConnection);
                daConf.SelectCommand.CommandType = CommandType.Text;
                daConf.SelectCommand.Parameters.AddWithValue("@dateFrom", dtFrom);
                daConf.SelectCommand.Parameters.AddWithValue("@dateTo", dtTo.AddDays(1));
                dataSet = new DataSet();
                daConf.Fill(dataSet);

                float tempCount = 0;
                decimal tempAmount = 0;

                // Rows are cleared before the loop, so an exception partway through leaves only
                // the rows added so far.
                reports.Clear();
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        ReportTemplate rt = new ReportTemplate();
                        rt.Column01 = "   " + Convert.ToString(dr["ItemDescription"]);
                        tempCount = Convert.ToInt32(dr["ItemTotalCount"]);
                        rt.Column02 = tempCount.ToString();
                        // Single division, for example 5 pieces of a 20-piece total gives 25.0%; a
                        // zero totalCount gives a non-number text here rather than an exception.
                        rt.Column03 = ((tempCount / totalCount) * 100).ToString("0.0") + "%";
                        // Amounts stay decimal until the share is taken, for example $30.00 of
                        // $120.00 is 0.25, shown as 25.0%.
                        tempAmount = Convert.ToDecimal(dr["ItemTotalAmount"]);
                        // Formatted with the invariant culture, so btnPrint_Click can parse it
                        // back with that same culture.
                        rt.Column04 = "$" + tempAmount.ToString("0.00", CultureInfo.InvariantCulture);
                        // Decimal division throws when totalAmount is 0. That happens if the
                        // matching items total 0, and the catch block then reports
                        // it.
                        rt.Column05 = (((double)(tempAmount / totalAmount)) * 100).ToString("0.0") + "%";
                        reports.Add(rt);

                    }
                }

                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                // The error is logged and shown, and the grid keeps whatever rows were added
                // before it.
                GlobalModules.writeMessageToFile("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getDropoffByItemDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime today = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(today.Year, today.Month, 1);
            dpTo.SelectedDate = new DateTime(today.Year, today.Month, DateTime.DaysInMonth(today.Year, today.Month));
            getDropoffByItemDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // The dpFrom handler has already updated dtFrom when this line reads it, giving a
            // seven-day range from the week's first day.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            // Forces a refresh even if neither picker value changed.
            getDropoffByItemDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Above 900 returns to ManagerR with the remainder as its menu selection, for example
            // 905 gives 5; otherwise it returns to ReportMain(1).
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
            strPrint = strPrint + RawPrinterHelper.escBigCharOn + "DROP OFF BY ITEM\n";
            // dtFrom and dtTo hold the picker dates, or their stand-ins when a picker is cleared.
            strPrint = strPrint + RawPrinterHelper.escDoubleHeight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            strPrint = strPrint + RawPrinterHelper.escClear + "   Description         Total Pcs    Amount \n";
            strPrint += "================================================\n";


            var outString = "";
            Decimal total = 0;
            Decimal pc = 0;
            for (int i = 0; (i <= (reports.Count - 1)); i++)
            {
                outString = " ";
                // The 20 characters include the three leading spaces of Column01, so a description
                // longer than 17 characters loses its end on paper.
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
                // Piece and amount totals are rebuilt from the row strings, stripping the leading
                // dollar sign and parsing with the invariant culture that formatted the amount.
                pc += Convert.ToDecimal(reports[i].Column02);
                total += Convert.ToDecimal(reports[i].Column04.Substring(1), CultureInfo.InvariantCulture);
            }

            strPrint += "================================================\n\n";
            strPrint = strPrint + RawPrinterHelper.escDoubleHeight + "                  Total :  "
                                + pc.ToString().PadLeft(6)
                                + ("$" + total.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);

            strNullPrint += "\n";
            // Adds a feed and the paper cut after the report.
            strNullPrint += RawPrinterHelper.escCutPaperAfterFeed;
            strNullPrint += "\n";

            string strMerge = "";
            strMerge = strPrint + "\n" + strNullPrint + "\n" + strPrintAndCut + "\n";
            // Sends the merged text, escape codes included, to the printer named in SettingInfo.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strMerge);
        }
    }
}
