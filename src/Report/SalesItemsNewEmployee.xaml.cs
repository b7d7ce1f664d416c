/*
 * Lists sales invoice items that are not void within a chosen date-and-time range, totals their
 * quantity and amount, and can print the list as a raw receipt. The two date pickers set the date
 * part of dtFrom and dtTo. The six time text boxes supply the time part, which is applied inside
 * getSalesItemsFromDBandGridDisplay. Loading, picker changes, time edits and the period buttons
 * all end in that method, which refills the Invoices collection and the two total labels in place.
 * Employee names come from getEmpName, which runs one query per call. Printing reads the
 * collection and the total labels as the last query left them.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using MainModule.Model;
using System.Windows.Input;
using MainModule.Common;
using System.Printing;
using System.Windows.Threading;
using System.Globalization;

using System.Windows.Controls.Primitives;

namespace MainModule.Report
{
    public partial class SalesItemsNewEmp : UserControl
    {
        /// <summary>
        /// Only btnReturn_Click reads this: 1 jumps to MoreRoyal, and any other value, including
        /// those above 900, does nothing.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Holds the range bounds. The picker handlers set the date, the query method overwrites
        /// the time from the text boxes, and until a picker fires the value is DateTime.MinValue.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;
        /// <summary>
        /// Running totals, reset at the start of each query pass and shown in lblPound and
        /// lblAmount.
        /// </summary>
        int quantityTotal = 0;
        decimal amountTotal = 0;

        /// <summary>
        /// The query method clears and refills this instance rather than replacing it. Replacing it
        /// through the setter means later queries fill the new instance.
        /// </summary>
        private ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();
        public ObservableCollection<Invoice> Invoices
        {
            get { return invoices; }
            set { invoices = value; }
        }

        /// <summary>
        /// Built once in the constructor and used only by getEmpName. The main query uses
        /// DBConnectionInfo.dbConnectionString instead.
        /// </summary>
        String connectionString = "";
        string PrinterName = "";
        public List<Employee> employees = new List<Employee>();
        /// <summary>
        /// The printer name is read once here, so a later change to SettingInfo.InvoicePrinterName
        /// does not reach an existing instance.
        /// </summary>
        public SalesItemsNewEmp()
        {
            InitializeComponent();
            setDBConnetionInfoString();
            PrinterName = SettingInfo.InvoicePrinterName;
        }

        /// <summary>
        /// Setting the pickers raises their SelectedDateChanged handlers when the value changes.
        /// dpFrom runs first while dtTo is still MinValue, so its range check returns early. dpTo
        /// then queries, and the explicit call below queries again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
            getSalesItemsFromDBandGridDisplay();
        }

        
        private void setDBConnetionInfoString()
        {
            // Appends key=value pairs separated by semicolons. Data Source takes the
            // "address,port" form.
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        int TrID = -1;

        private void getSalesItemsFromDBandGridDisplay()
        {
            try
            {
                invoices.Clear();

                DateTime from = Convert.ToDateTime(dpFrom.SelectedDate);

                SqlConnection conn = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);

                // Keeps the date part and replaces the time with the text-box values. Non-numeric
                // text makes Convert.ToInt16 throw, and an out-of-range value such as hour 25
                // makes the DateTime constructor throw. Both end in the catch below. Example: a
                // dtFrom at midnight with boxes 09, 30 and 00 becomes 09:30:00 on the same day.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
                // Before any picker has fired, the bounds are year 1, so this returns without
                // querying. The collection is already cleared, and the labels keep their old text.
                if ((dtFrom < new DateTime(2000, 1, 1)) || (dtTo < new DateTime(2000, 1, 1)))
                    return;

                

                // Joins invoice headers to their items, keeps rows whose Void is 'False' and whose
                // TrDate is in the inclusive BETWEEN range, and sorts them by TrDate. The row
                // reads below depend on the column names that select * returns. The TDiscount and
                // TTax aliases give the item columns fixed names.
                SqlDataAdapter da = new SqlDataAdapter(
                new SqlCommand("" +
                "select *, SalesInvoiceItem.Discount as TDiscount, SalesInvoiceItem.UnitPiece as TTax from SalesInvoice inner join SalesInvoiceItem " +
                "on (SalesInvoice.ID = SalesInvoiceItem.InvoiceID)  and  (SalesInvoice.Void = 'False') and ( TrDate Between @FromDate and @ToDate)   order by TrDate asc" + ""
                , conn)
                {
                    CommandType = CommandType.Text
                });
                da.SelectCommand.Parameters.AddWithValue("@FromDate", dtFrom);
                da.SelectCommand.Parameters.AddWithValue("@ToDate", dtTo);

                DataSet ds = new DataSet();
                da.Fill(ds);

                // Reset before the row loop, so an empty result shows 0 and a zero currency
                // amount.
                amountTotal = 0;
                quantityTotal = 0;

                if (ds.Tables[0].Rows.Count > 0)
                {

                    
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        Invoice invoice = new Invoice();
                        invoice.InvoiceNum = Convert.ToInt32(dr["ReceiptNo"]);
                        // Quantity must fit in a short. A larger value throws, and the catch is
                        // reached with the rows added so far still in the collection.
                        invoice.Pieces = Convert.ToInt16(dr["Quantity"]);
                        // Display text with two leading spaces, using the current culture's short
                        // date and short time.
                        invoice.Date1 = "  " + Convert.ToDateTime(dr["TrDate"]).ToShortDateString() + " " + Convert.ToDateTime(dr["TrDate"]).ToShortTimeString();
                        invoice.DropDate = Convert.ToDateTime(dr["TrDate"]);
                        invoice.DropEmpID = Convert.ToInt16(dr["EmployeeID"]);
                        // TTax is scaled by 0.01 before it is added. Example: TotalAmount 20.00,
                        // TDiscount 2.00 and TTax 150 give 20.00 - 2.00 + 1.50 = 19.50.
                        invoice.Amount = Convert.ToDecimal(dr["TotalAmount"]) - Convert.ToDecimal(dr["TDiscount"]) + Convert.ToDecimal(dr["TTax"])*0.01m;
                        // Formatted with the invariant culture and a literal dollar sign, for
                        // example "$19.50". The total label instead uses the current culture's "C"
                        // format.
                        invoice.Amount_STR = "$"+invoice.Amount.ToString("0.00", CultureInfo.InvariantCulture);
                        invoice.CustomerName = "  " + Convert.ToString(dr["Description"]);

                        quantityTotal = quantityTotal + Convert.ToInt16(dr["Quantity"]);
                        amountTotal += invoice.Amount;

                        // One employee query per row. An inactive or unknown ID yields an empty
                        // name.
                        invoice.EmployeeName = getEmpName(Convert.ToInt16(dr["EmployeeID"]));

                        invoices.Add(invoice);
                    }
                }

                conn.Close();

                // btnPrint_Click reads these two labels back as text for its total line.
                lblPound.Content = quantityTotal.ToString();
                lblAmount.Content = amountTotal.ToString("C");

            }
            catch (Exception ex)
            {
                // Any parse, range or database error ends here. The collection may then hold only
                // part of the result, and the labels keep their previous values.
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
            }
        }

        

        /// <summary>
        /// Returns the Name of the first active Employee row with this ID, or "" when there is
        /// none. It uses the connectionString field and does not catch exceptions, so they reach
        /// the caller.
        /// </summary>
        private string getEmpName(int EmpID)
        {
            String nEmp = "";
            SqlConnection conn = new SqlConnection(connectionString);
            SqlDataAdapter da = new SqlDataAdapter(
            new SqlCommand("" +
            "select * from Employee "+
            "Where Active = 'True' and ID = @EmpID" + ""
            , conn)
            {
                CommandType = CommandType.Text
            });
            da.SelectCommand.Parameters.AddWithValue("@EmpID", EmpID);

            DataSet ds = new DataSet();
            da.Fill(ds);

            if (ds.Tables[0].Rows.Count > 0)
            {
                nEmp = Convert.ToString(ds.Tables[0].Rows[0]["Name"]);
            }
            else
                nEmp = "";

            return nEmp;
        }


        /// <summary>
        /// A cleared picker falls back to today at midnight. The stored value has no time part
        /// until the next query applies the text boxes.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = date.Value;

            // Queries only when dtTo is not earlier than dtFrom. During loading, dtTo is still
            // MinValue here, so this returns and the dpTo change does the query.
            if ((dtTo - dtFrom).TotalDays < 0)
                return;
            else
            {
                invoices.Clear();
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
                dtTo = DateTime.Now.Date;
            else
                dtTo = date.Value;

            if ((dtTo - dtFrom).TotalDays < 0)
                return;
            else
            {
                invoices.Clear();
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Values above 900 return at once. Only 1 navigates, and other values fall through
            // with no action.
            if (FromScreen > 900)
                return;

            else if (FromScreen == 1)
            {
                MainModule.Common.GlobalModules.JumpToWindow<MainModule.Royal.More.MoreRoyal>(this);
            }
        }

        /// <summary>
        /// Builds one string of printer escape codes and text, then sends it in a single call to
        /// the printer named at construction. The parts are, in order: a centred title, the period
        /// from the pickers in MM/dd/yy, an employee line, column headings, one line per invoice,
        /// totals, then a feed and a paper cut.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {

            string escCmd = "";

            string logoText = "";
            string cutCmd = "";


            escCmd = RawPrinterHelper.escClear + RawPrinterHelper.escCenter+RawPrinterHelper.escBigCharOn+ "Wash & Fold Report\n\n";
            string period = String.Format("{0:MM/dd/yy}", dpFrom.SelectedDate) + " - "+ String.Format("{0:MM/dd/yy}", dpTo.SelectedDate);
            escCmd = escCmd + RawPrinterHelper.escBigCharOff+"\n"+RawPrinterHelper.escRight+"Period : " + period + "\n\n";

            // The check below always sets this to "All".
            string emp = "";
            if (emp == "")
                emp = "All";

            escCmd = escCmd + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escRight + "Emp : " + emp + "\n\n";

            escCmd = escCmd + RawPrinterHelper.escClear + "Inv No. DropDate  lbs  Amount  Drop  Emp2  Emp3 \n";
            escCmd = escCmd + "================================================\n";

            string curLine = "";
            // Each line has these column widths: invoice number padded to 6 plus a space, date
            // padded to 9 plus a space, pounds padded to 4, amount padded to 7 plus three spaces,
            // then three names. PadLeft never truncates, so longer values push later columns to
            // the right. Example: 1234, 12 pieces and 19.50 start "  1234 ", then the date, then "
            // 12  19.50   ".
            for (int i = 0; i < invoices.Count; i++)
            {
                curLine = "";
                curLine = invoices[i].InvoiceNum.ToString().PadLeft(6) + " ";
                curLine = curLine + invoices[i].DropDate.ToShortDateString().PadLeft(9)+ " ";
                curLine = curLine + invoices[i].Pieces.ToString().PadLeft(4);
                curLine = curLine + invoices[i].Amount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "   ";

                // Three database lookups per printed line. Each one returns "" for an ID with no
                // active employee.
                string Emp1 = getEmpName(invoices[i].DropEmpID);
                string Emp2 = getEmpName(invoices[i].Emp2ID);
                string Emp3 = getEmpName(invoices[i].Emp3ID);

                // Names longer than three characters are cut to their first four, and PadLeft(4)
                // below right-aligns shorter ones. "ABCDE" becomes "ABCD", and "AB" becomes "
                // AB".
                if (Emp1.Length > 3)
                    Emp1 = Emp1.Substring(0, 4);

                if (Emp2.Length > 3)
                    Emp2 = Emp2.Substring(0, 4);

                if (Emp3.Length > 3)
                    Emp3 = Emp3.Substring(0, 4);

                string empName = Emp1.PadLeft(4) + "  " + Emp2.PadLeft(4) + "  " + Emp3.PadLeft(4);
                curLine = curLine + empName;

                escCmd = escCmd + curLine + "\n";
            }

            escCmd = escCmd + "================================================\n\n";

            // The totals come from the label text, not from the fields. The amount is therefore
            // the culture-formatted currency string from the last query.
            escCmd = escCmd + RawPrinterHelper.escDoubleHeight+"             Total :  "+lblPound.Content.ToString().PadLeft(6) + lblAmount.Content.ToString().PadLeft(10);

            cutCmd = cutCmd + "\n";
            cutCmd = cutCmd + RawPrinterHelper.escCutPaperAfterFeed;
            cutCmd = cutCmd + "\n";

            // logoText stays empty, so this section adds only a blank line before the cut.
            string cmds = escCmd + "\n" + logoText + "\n" + cutCmd + "\n";

            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, cmds);


        }

        /// <summary>
        /// Sets the pickers to the first and last day of the current month. DaysInMonth gives 28,
        /// 29, 30 or 31. The picker handlers may already query before the explicit call below.
        /// </summary>
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;

            dpFrom.SelectedDate = new DateTime(dt.Year, dt.Month, 1);

            dpTo.SelectedDate = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));

            invoices.Clear();
            getSalesItemsFromDBandGridDisplay();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);

            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            invoices.Clear();
            getSalesItemsFromDBandGridDisplay();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = MainModule.Common.GlobalModules.FirstDayOfCurrentWeek();
            // The end date is built from dtFrom, not from dpFrom. It therefore relies on the
            // dpFrom handler having run synchronously on the line above and updated dtFrom.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            invoices.Clear();
            getSalesItemsFromDBandGridDisplay();
        }
        private void cbEmployee_Click(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Each of the six time boxes selects its whole text on click, so typed digits replace the
        /// old value.
        /// </summary>
        private void txtFromHour_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtFromHour.SelectAll();
            txtFromHour.Focus();
        }

        private void txtFromMin_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtFromMin.SelectAll();
            txtFromMin.Focus();
        }

        private void txtFromSec_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtFromSec.SelectAll();
            txtFromSec.Focus();
        }

        private void txtToHour_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtToHour.SelectAll();
            txtToHour.Focus();
        }

        private void txtToMin_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtToMin.SelectAll();
            txtToMin.Focus();
        }

        private void txtToSec_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtToSec.SelectAll();
            txtToSec.Focus();
        }

        private void txtFromHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire while InitializeComponent is still assigning these fields. The
            // null checks keep the handler from touching boxes that are not yet created.
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            // An empty box would make Convert.ToInt16 throw inside the query, so querying waits
            // until all six boxes have text.
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            // Compares the bounds as the last query or picker change left them. The new time text
            // is applied only inside the query method, so a time edit that reverses the range
            // still queries.
            if ((dtTo - dtFrom).TotalDays < 0)
                return;
            else
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void txtFromMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if ((dtTo - dtFrom).TotalDays < 0)
                return;
            else
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void txtFromSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if ((dtTo - dtFrom).TotalDays < 0)
                return;
            else
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void txtToHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if ((dtTo - dtFrom).TotalDays < 0)
                return;
            else
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void txtToMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if ((dtTo - dtFrom).TotalDays < 0)
                return;
            else
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Same body as the other five time-box handlers. Every keystroke in any time box reruns
        /// the full query, so a change here must be made in all six.
        /// </summary>
        private void txtToSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if ((dtTo - dtFrom).TotalDays < 0)
                return;
            else
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }
    }
}
