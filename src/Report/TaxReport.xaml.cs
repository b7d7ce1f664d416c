/*
 * Shows taxed sales for a chosen date range and prints them as receipt text. Two queries fill one
 * shared list of ReportTemplate rows. Taxable invoice items, summed per invoice, load first: this
 * clears the list and resets the grand-total fields. Sales invoices are then appended, and their
 * totals are added to those fields and to the count already shown. So every refresh calls the
 * invoice query before the sales query. The date pickers and the quick-range buttons feed dtFrom
 * and dtTo, and both print buttons build raw printer text from the current rows and the on-screen
 * totals.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal;
using MainModule.View.Report;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Report
{
    public partial class TaxReport : UserControl
    {
        /// <summary>
        /// Range bounds used by both queries and printed in the receipt header. Only the picker
        /// date-change handlers set them; the quick-range buttons set the pickers, not these
        /// fields.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        /// <summary>
        /// Starts empty and is appended to once, by the constructor.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Read only by btnReturn_Click, where values above 900 choose a ManagerR menu.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Totals of the invoice query alone, kept so the sales-item query can add its own totals
        /// on top. They are reset to zero at the start of each invoice load.
        /// </summary>
        private decimal g_decGrandTotal, g_decGrandTax, g_decGrandAmount;

        /// <summary>
        /// Rows that are shown and printed. The invoice query clears it and the sales query appends
        /// to it, so after a full refresh it holds both kinds.
        /// </summary>
        ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public TaxReport()
        {
            InitializeComponent();
            // Built here, before the Loaded event sets the pickers and triggers the first queries.
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Assembles a SQL Server connection string from the shared DBConnectionInfo values, with a
        /// fixed catalog and the server given in host,port form.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        /// <summary>
        /// Through the date-change handlers, setting From while dtTo still holds its default of
        /// year 1 gives a negative span, so no query runs. Setting To to today then makes the span
        /// zero, and the report loads once for today.
        /// </summary>
        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            // The queries are also called directly so the report refreshes even when the pickers
            // already held these dates and raised no change. They read dtFrom and dtTo, which the
            // handlers have just updated.
            getTaxInvoiceDataFromDB();
            getTaxSalesItemDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(dt.Year, dt.Month, 1);
            // DaysInMonth gives the real last day, for example the 29th for February of a leap
            // year.
            dpTo.SelectedDate = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));
            getTaxInvoiceDataFromDB();
            getTaxSalesItemDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // This reads dtFrom, not the picker. The dpFrom handler has already copied the week's
            // first day into it, so To becomes that day plus six, a seven-day span.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            getTaxInvoiceDataFromDB();
            getTaxSalesItemDataFromDB();
        }
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Screen codes above 900 select a ManagerR menu; for example, 903 opens it with
            // MenuSelection 3. Otherwise the report menu opens only when Options.Version is 0, and
            // in any other version the button does nothing.
            if (FromScreen > 900)
            {
                ManagerR managerR = new ManagerR();
                managerR.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, managerR);
            }
            else
            {
                if (MainModule.Common.Options.Version == 0)
                {
                    ReportMain reportMain = new ReportMain(1);
                    GlobalModules.JumpToWindow(this, reportMain);
                }
            }
        }
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (!date.HasValue)
            {
                // A cleared From picker falls back to today at midnight.
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = date.Value;
            }
            // The report refreshes only when To is on or after From. A reversed range leaves the
            // previous rows and totals in place.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getTaxInvoiceDataFromDB();
                getTaxSalesItemDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (!date.HasValue)
            {
                // A cleared To picker makes the range open-ended, ten years ahead of the current
                // moment.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = date.Value;
            }
            // Same check as in the From handler, so either picker can complete a valid range.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getTaxInvoiceDataFromDB();
                getTaxSalesItemDataFromDB();
            }
        }

        /// <summary>
        /// Loads invoices that have taxable items and replaces the list with them. The inner query
        /// sums, per invoice number, the final price, tax and pieces of items taxed above zero on
        /// final, unvoided invoices. It derives the pre-tax subtotal as price minus tax. An invoice
        /// with no taxed item has no inner row, so it drops out of the join. The outer query keeps
        /// final invoices picked up in range and adds the customer's last name.
        /// </summary>
        private void getTaxInvoiceDataFromDB()
        {
            try
            {
                int nNoInvoices = 0;
                decimal deGrandTotal = 0, deGrandTax = 0, deGrandAmount = 0;
                SqlConnection myConnection = new SqlConnection(connectionString);

                SqlDataAdapter adapter = new SqlDataAdapter("SELECT I.InvoiceNo as InvoiceNo, C.LastName as LastName, I.DropDate as DropDate, I.PickupDate as PickupDate, " +
                    "R.Subtotal as Subtotal, R.Tax as Tax, R.Amount as Amount, R.Pieces as Pieces " +
                    "FROM Invoice as I JOIN " +
                    " ( SELECT A.InvoiceNo, SUM(B.FinalPrice) - SUM(B.Tax) as Subtotal, " +
                    "    SUM(B.Tax) as Tax, SUM(B.Pieces) as Pieces,  SUM(B.FinalPrice) as Amount FROM Invoice as A " +
                    "  JOIN  InvoiceItem as B ON B.InvoiceID = A.ID AND B.Tax > 0 AND A.FinalVersion = 'True' AND " +
                    "   A.Voided = 'False' GROUP BY A.InvoiceNo ) as R " +
                    " ON R.InvoiceNo = I.InvoiceNo AND I.FinalVersion = 'True' AND I.PickupDate Between @From And @To JOIN Customer as C ON C.ID = I.CustomerID " +
                    "Order By I.InvoiceNo ", myConnection);

                adapter.SelectCommand.CommandType = CommandType.Text;
                adapter.SelectCommand.Parameters.AddWithValue("@From", dtFrom);
                // One day is added to To so that pickups at any time on the last day fall inside
                // BETWEEN, which includes both ends.
                adapter.SelectCommand.Parameters.AddWithValue("@To", dtTo.AddDays(1));
                DataSet invoiceDataSet = new DataSet();
                // Fill opens and closes the connection itself when it is closed.
                adapter.Fill(invoiceDataSet);
                // Clearing here and resetting the grand fields is what lets the following sales
                // query append safely. If Fill throws, these steps are skipped and the old rows
                // stay.
                reports.Clear();
                g_decGrandTotal = 0;
                g_decGrandTax = 0;
                g_decGrandAmount = 0;
                if (invoiceDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow record in invoiceDataSet.Tables[0].Rows)
                    {
                        ReportTemplate report = new ReportTemplate();
                        report.Column01 = Convert.ToString(record["InvoiceNo"]);
                        report.Column02 = " " + Convert.ToString(record["LastName"]);
                        report.Column03 = Convert.ToString(record["Pieces"]);
                        // The query names this column Subtotal. The DataRow lookup accepts
                        // SubTotal because column names fall back to a case-insensitive match.
                        // Amounts use the invariant culture, so 12.5 shows as $12.50 whatever the
                        // machine's settings.
                        decimal decSubtotal = Convert.ToDecimal(record["SubTotal"]);
                        report.Column04 = "$" + decSubtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decimal decTax = Convert.ToDecimal(record["Tax"]);
                        report.Column05 = "$" + decTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decimal decAmount = Convert.ToDecimal(record["Amount"]);
                        report.Column06 = "$" + decAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        report.Column07 = Convert.ToString(record["DropDate"]);
                        report.Column08 = Convert.ToString(record["PickupDate"]);
                        reports.Add(report);
                        nNoInvoices++;
                        deGrandTotal = deGrandTotal + decSubtotal;
                        deGrandTax = deGrandTax + decTax;
                        deGrandAmount = deGrandAmount + decAmount;
                        // The fields are updated on each row, so after the loop they equal the
                        // local sums. With no rows they stay at the zero set above.
                        g_decGrandTotal = deGrandTotal;
                        g_decGrandTax = deGrandTax;
                        g_decGrandAmount = deGrandAmount;
                    }
                }
                // These texts are read back by the sales query, which adds to them, and by both
                // print buttons.
                txtNoInvoice.Text = nNoInvoices.ToString();
                txtTotalGrand.Text = "$" + deGrandTotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtTaxGrand.Text = "$" + deGrandTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtAmountGrand.Text = "$" + deGrandAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                myConnection.Close();
            }
            catch (Exception er)
            {
                GlobalModules.writeMessageToFile("VoidInvoice-getTaxInvoiceDataFromDB() : " + er.Message.ToString());
                MessageBox.Show("VoidInvoice-getTaxInvoiceDataFromDB() : " + er.Message.ToString());
            }
        }

        /// <summary>
        /// Appends non-void sales invoices in range to the list without clearing it, so it must run
        /// right after getTaxInvoiceDataFromDB. Each sale counts as one piece and uses its
        /// transaction date for both date columns. It shows SalesItem in the name column. Columns
        /// are aliased to the invoice query's names so that the same row mapping applies.
        /// </summary>
        private void getTaxSalesItemDataFromDB()
        {
            try
            {
                int nNoInvoices = 0;
                decimal deGrandTotal = 0, deGrandTax = 0, deGrandAmount = 0;
                SqlConnection myConnection = new SqlConnection(connectionString);

                SqlDataAdapter adapter = new SqlDataAdapter("SELECT ReceiptNo as InvoiceNo, 'SalesItem' as LastName, TrDate as DropDate, Trdate as PickupDate, " +
                    "Subtotal, Tax, Amount, '1' as Pieces FROM SalesInvoice  Where Void = 'False' and  TrDate Between @From And @To", myConnection);

                adapter.SelectCommand.CommandType = CommandType.Text;
                adapter.SelectCommand.Parameters.AddWithValue("@From", dtFrom);
                adapter.SelectCommand.Parameters.AddWithValue("@To", dtTo.AddDays(1));
                DataSet invoiceDataSet = new DataSet();
                adapter.Fill(invoiceDataSet);
                if (invoiceDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow record in invoiceDataSet.Tables[0].Rows)
                    {
                        ReportTemplate report = new ReportTemplate();
                        report.Column01 = Convert.ToString(record["InvoiceNo"]);
                        report.Column02 = " " + Convert.ToString(record["LastName"]);
                        report.Column03 = Convert.ToString(record["Pieces"]);
                        decimal decSubtotal = Convert.ToDecimal(record["SubTotal"]);
                        report.Column04 = "$" + decSubtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decimal decTax = Convert.ToDecimal(record["Tax"]);
                        report.Column05 = "$" + decTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decimal decAmount = Convert.ToDecimal(record["Amount"]);
                        report.Column06 = "$" + decAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        report.Column07 = Convert.ToString(record["DropDate"]);
                        report.Column08 = Convert.ToString(record["PickupDate"]);
                        reports.Add(report);
                        nNoInvoices++;
                        deGrandTotal = deGrandTotal + decSubtotal;
                        deGrandTax = deGrandTax + decTax;
                        deGrandAmount = deGrandAmount + decAmount;
                    }
                }
                // Totals combine both sources. The count shown by the invoice query is parsed back
                // and increased, and the money totals add the g_dec fields. For example, 3
                // invoices with $6.00 tax and 2 sales with $1.50 give 5 invoices and $7.50 tax.
                // Convert.ToInt16 throws above 32767, and the catch below reports it.
                txtNoInvoice.Text = (Convert.ToInt16(txtNoInvoice.Text) + nNoInvoices).ToString();
                txtTotalGrand.Text = "$" + (g_decGrandTotal + deGrandTotal).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtTaxGrand.Text = "$" + (g_decGrandTax + deGrandTax).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtAmountGrand.Text = "$" + (g_decGrandAmount + deGrandAmount).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                myConnection.Close();
            }
            catch (Exception er)
            {
                GlobalModules.writeMessageToFile("VoidInvoice-getTaxInvoiceDataFromDB() : " + er.Message.ToString());
                MessageBox.Show("VoidInvoice-getTaxInvoiceDataFromDB() : " + er.Message.ToString());
            }
        }
                         
        /// <summary>
        /// Builds one raw text job for the receipt printer: a centered business header with the
        /// print time, then the title and range. One line follows per row in reports, then the
        /// totals copied from the on-screen text boxes, then a feed-and-cut sequence.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string str = "";
            string strBeep = "";
            string strCut = "";
            
            str = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            str = str + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            str = str + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            str = str + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            str = str + "\n";
            str = str + "\n";
            str = str + RawPrinterHelper.escBigCharOn + "* TAX DETAILS *" + "\n";
            // The printed range is the one the query used, including the fallbacks for a cleared picker.
            str = str + RawPrinterHelper.escDoubleHeight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            str = str + RawPrinterHelper.escClear + " Inv No.  Pcs   Total     Tax    Amount   Drop" + "\n";
            str = str + "================================================" + "\n";

            string lineItemString = "";
            decimal nTotalTax =0;
            for (int ii = 0; ii < reports.Count; ii++)
            {
                lineItemString = " ";
                // PadLeft right-aligns each column to the header's widths: invoice number 6,
                // pieces 5, then three money columns of 8. PadLeft never shortens, so a longer
                // value pushes the rest of the line to the right.
                lineItemString = lineItemString + reports[ii].Column01.PadLeft(6) + " ";
                lineItemString = lineItemString + reports[ii].Column03.PadLeft(5) + " ";
                lineItemString = lineItemString + reports[ii].Column04.PadLeft(8) + " ";
                lineItemString = lineItemString + reports[ii].Column05.PadLeft(8) + " ";
                lineItemString = lineItemString + reports[ii].Column06.PadLeft(8) + " ";
                // Only the first two parts of the drop date, split at '/', '.' or '-', are printed. For
                // example, "3/14/2024 10:05" prints as "3/14", padded to five characters to fit
                // the 48-column receipt line.
                string[] dt = reports[ii].Column07.Split('/', '.', '-');
                lineItemString = lineItemString + (dt[0] + "/" + dt[1]).PadLeft(5) + " ";
                
                str = str + lineItemString + "\n";

                nTotalTax = nTotalTax + Convert.ToDecimal(reports[ii].Column05.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
            }

            str = str  + "================================================" + "\n\n";
            // Totals come from the text boxes, so they cover both the invoices and the sales
            // items.
            str = str + "     Total No of Invoices : " + txtNoInvoice.Text.PadLeft(10) + "\n";
            str = str + "                    Total : " + txtTotalGrand.Text.PadLeft(10) + "\n";
            str = str + "                      Tax : " + txtTaxGrand.Text.PadLeft(10) + "\n";
            str = str + "                   Amount : " + txtAmountGrand.Text.PadLeft(10) + "\n\n";

            // strCut carries the cut-after-feed code between newlines. strBeep stays empty, so the
            // job ends with blank lines and then the cut.
            strCut = strCut + "\n";
            strCut = strCut + RawPrinterHelper.escCutPaperAfterFeed;
            strCut = strCut + "\n";
      
            string strToAllPrint = str  + "\n" + strBeep + "\n" + strCut + "\n";
            // The job goes to the printer named in the invoice printer setting.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strToAllPrint);
        }
        /// <summary>
        /// Prints the same header and range as the detail receipt, but only the four totals from
        /// the text boxes and no row lines.
        /// </summary>
        private void btnPrintSummary_Click(object sender, RoutedEventArgs e)
        {
            string str = "";
            string strBeep = "";
            string strCut = "";
            str = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            str = str + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            str = str + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            str = str + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            str = str + "\n";
            str = str + "\n";
            str = str + RawPrinterHelper.escBigCharOn + "* TAX SUMMARY *" + "\n";
            str = str + RawPrinterHelper.escDoubleHeight + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            str = str + "================================================" + "\n\n";
            str = str + " Total No of Invoices : " + txtNoInvoice.Text.PadLeft(10) + "\n";
            str = str + "                Total : " + txtTotalGrand.Text.PadLeft(10) + "\n";
            str = str + "                  Tax : " + txtTaxGrand.Text.PadLeft(10) + "\n";
            str = str + "               Amount : " + txtAmountGrand.Text.PadLeft(10) + "\n\n";
            str = str + "================================================" + "\n\n";
            strCut = strCut + "\n";
            strCut = strCut + RawPrinterHelper.escCutPaperAfterFeed;
            strCut = strCut + "\n";
            string strToAllPrint = str + "\n" + strBeep + "\n" + strCut + "\n";
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strToAllPrint);
        }
    }
}
