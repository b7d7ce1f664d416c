/*
 * Shows a report of non-void sales invoice items for a date-and-time range, reading them from SQL
 * Server into the invoices collection and totalling quantity and amount into two labels. Every
 * refresh path (load, either date picker, the month, year and week buttons, and the six time text
 * boxes) ends in getSalesItemsFromDBandGridDisplay. That method rebuilds the dtFrom and dtTo
 * fields from a picker date plus the hour, minute and second boxes before it queries. The
 * connection string is built once in the constructor and reused by each query, including the
 * employee name lookup made for each row. Printing turns the loaded invoices and the label totals
 * into an ESC-command string for a raw receipt printer, and the return button navigates by the
 * FromScreen code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;
using System.Data.SqlClient;
using System.Collections.ObjectModel;
using MainModule.Model;


namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for SalesItemsNew.xaml
    /// </summary>
    public partial class SalesItemsNew : UserControl
    {
        /// <summary>
        /// Code of the screen that opened this one; btnReturn_Click handles values above 900 and
        /// the value 1, and any other value leaves the return button without effect.
        /// </summary>
        public int FromScreen
        {
            get;
            set;
        }


        /// <summary>
        /// Range bounds shared by the picker handlers, the text-box handlers and the query; each
        /// holds a picker's date combined with the time typed in the matching hour, minute and
        /// second boxes.
        /// </summary>
        DateTime dtFrom ;
        DateTime dtTo ;


        /// <summary>
        /// Running totals rebuilt on each query and shown in lblPound and lblAmount; printing reads
        /// the labels rather than these fields.
        /// </summary>
        int quantityTotal = 0;
        decimal amountTotal = 0;

        /// <summary>
        /// Filled once by setDBConnetionInfoString in the constructor; it must be complete before
        /// any query runs.
        /// </summary>
        private string connectionString = "";
        private string PrinterName = "";

        public List<Employee> employees = new List<Employee>();
        /// <summary>
        /// Rows of the current report; as an ObservableCollection, each Clear and Add raises a
        /// collection-change notification, and btnPrint_Click walks it in its current order.
        /// </summary>
        private ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();
        public ObservableCollection<Invoice> Invoices { get { return invoices; } set { invoices = value; } }

        private int TrID = -1;

        public SalesItemsNew()
        {
            InitializeComponent();

			// The connection string is built before the control can load, so UserControl_Loaded
			// can query straight away.
			setDBConnetionInfoString();
			PrinterName = Common.SettingInfo.InvoicePrinterName;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
         
            // Setting both pickers can raise their SelectedDateChanged handlers, which set dtFrom
            // and dtTo and may already query once; the call below then queries again with both
            // bounds in place.
            setCalendarAsToday();
            getSalesItemsFromDBandGridDisplay();
        }

        private void setDBConnetionInfoString()
        {
            // Each setting is appended as Key=Value; the last one has no trailing semicolon, and
            // the server part joins address and port with a comma, so port 1433 gives Data
            // Source=address,1433.
            connectionString = connectionString + "Password=" + Common.DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + Common.DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=" + "TalneNo" + ";";
            connectionString = connectionString + "Data Source=" + Common.DBConnectionInfo.ipAddress + "," + Common.DBConnectionInfo.portNo;
        }
        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date ;
            dpTo.SelectedDate = DateTime.Now.Date ;
        }
      
        private void getSalesItemsFromDBandGridDisplay()
        {
            try
            {
                // Rebuilds both bounds from their stored dates and the six time boxes. Non-numeric
                // text makes Convert.ToInt16 throw, and an hour of 24 or a minute of 60 makes the
                // DateTime constructor throw. Both cases land in the catch below and leave the
                // previous grid and totals as they were.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(this.txtFromHour.Text), Convert.ToInt16(this.txtFromMin.Text), Convert.ToInt16(this.txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(this.txtToHour.Text), Convert.ToInt16(this.txtToMin.Text), Convert.ToInt16(this.txtToSec.Text));

                // Skips the query while a bound still holds a date before 2000, such as the
                // DateTime default in year 1 when no picker has supplied a date yet.
                if (dtFrom < new DateTime(2000, 01, 1) || dtTo < new DateTime(2000, 01, 1))
                {
                    return;
                }

                invoices.Clear();

                SqlConnection connection = new SqlConnection(connectionString);
                DataSet ds = new DataSet();
                // The join keeps only invoices whose Void column is 'False' and whose TrDate lies
                // in the range. BETWEEN includes both ends, so a range from 08:00:00 to 17:00:00
                // keeps rows stamped exactly 17:00:00. Each row is one invoice item, so an invoice
                // with three items yields three rows.
                SqlCommand comm = new SqlCommand("select * from SalesInvoice inner join SalesInvoiceItem on (SalesInvoice.ID = SalesInvoiceItem.InvoiceID)  and  (SalesInvoice.Void = 'False') and ( TrDate Between @dtFrom and @dtTo) order by TrDate asc",
                      connection);
                comm.Parameters.AddWithValue("@dtFrom", dtFrom);
                comm.Parameters.AddWithValue("@dtTo", dtTo);

                comm.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(comm);
                // Fill opens the connection for the query and closes it again because it was
                // closed beforehand.
                da.Fill(ds);

                // Totals are reset before the rows are read.
                amountTotal = 0;
                quantityTotal = 0;
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Invoice invoice = new Invoice();
                        // One Invoice is made per item row; DropDate keeps the full timestamp for
                        // printing, while Date1 is the display text with two leading spaces.
                        invoice.InvoiceNum = Convert.ToInt32(row["ReceiptNo"]);
                        invoice.Pieces = Convert.ToInt16(row["Quantity"]);
                        invoice.Date1 = "  "+Convert.ToDateTime(row["TrDate"]).ToShortDateString() + " " + Convert.ToDateTime(row["TrDate"]).ToShortTimeString();
                        invoice.DropDate = Convert.ToDateTime(row["TrDate"]);
                        invoice.DropEmpID = Convert.ToInt16(row["EmployeeID"]);
                        invoice.Amount = Convert.ToDecimal(row["TotalAmount"]);
                        // Amount_STR uses the invariant culture, so the decimal point is always a
                        // period: 2.5 becomes "$2.50". The amount label below uses the current
                        // culture's currency format instead.
                        invoice.Amount_STR = "$" + invoice.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                        invoice.CustomerName = "  " + Convert.ToString(row["Description"]);
                        quantityTotal = quantityTotal + Convert.ToInt16(row["Quantity"]);
                        amountTotal = amountTotal + Convert.ToDecimal(row["TotalAmount"]);
                        // Runs a separate database query for each row, so a range with 200 items
                        // makes 200 extra lookups; an inactive or unknown employee gives an empty
                        // name.
                        invoice.EmployeeName = getEmpName(Convert.ToInt16(row["EmployeeID"]));
                        invoices.Add(invoice);
                    }
                }

                connection.Close();
                this.lblPound.Content = quantityTotal.ToString();
                // Totals are written even when no rows matched, showing 0 and a zero currency
                // amount.
                this.lblAmount.Content = amountTotal.ToString("C");


            }

            catch(Exception ex)
            {
                // Any failure in building the range, querying or converting a column is written to
                // the log file and shown in a message box under the same prefix text.
                Common.GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Returns the Name of the first active Employee row with the given ID, or an empty string
        /// when none matches; each call uses its own connection through the adapter.
        /// </summary>
        private string getEmpName(Int32 EmpID)
        {
            string empName = "";

            //  Get Employees from DB
            SqlConnection connection = new SqlConnection(connectionString);
            DataSet ds = new DataSet();
            SqlCommand comm = new SqlCommand("select * from Employee Where Active = 'True' and ID = @EmpID",
                connection);
            comm.Parameters.AddWithValue("@EmpID", EmpID);

            comm.CommandType = CommandType.Text;
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(ds);


            if (ds.Tables[0].Rows.Count > 0)
            {
                empName = Convert.ToString(ds.Tables[0].Rows[0]["Name"]);
            }
            else
            {
                empName = "";
            }

            return empName;

        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared picker counts as today, so the range never has a missing bound.
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (!date.HasValue)
            {
                dtFrom = DateTime.Now.Date ;
            }
            else
            {
                dtFrom = date.Value;
            }
            try
            {
                // Both bounds are rebuilt here only so they can be compared;
                // getSalesItemsFromDBandGridDisplay rebuilds them again from the same boxes.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(this.txtFromHour.Text), Convert.ToInt16(this.txtFromMin.Text), Convert.ToInt16(this.txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(this.txtToHour.Text), Convert.ToInt16(this.txtToMin.Text), Convert.ToInt16(this.txtToSec.Text));
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("SalesItemsNew-dpFrom_SelectedDateChanged() : " + ex.Message.ToString());
                MessageBox.Show("SalesItemsNew-dpFrom_SelectedDateChanged() : " + ex.Message.ToString());
                return;
            }


            // Refreshes only when the end is not before the start. For example, 08:00:00 to
            // 07:00:00 on the same day gives -1/24 days, so the old rows stay on screen.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                invoices.Clear();
                getSalesItemsFromDBandGridDisplay();
            }
        }


        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {        
            // Mirrors dpFrom_SelectedDateChanged for the end bound, with the same today fallback
            // and the same order check before refreshing.
            DateTime? date = (sender as DatePicker).SelectedDate;

            if (!date.HasValue)
            {
                dtTo = DateTime.Now.Date ;
            }
            else
            {
                dtTo = date.Value;
            }
            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(this.txtFromHour.Text), Convert.ToInt16(this.txtFromMin.Text), Convert.ToInt16(this.txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(this.txtToHour.Text), Convert.ToInt16(this.txtToMin.Text), Convert.ToInt16(this.txtToSec.Text));
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("SalesItemsNew-dpTo_SelectedDateChanged() : " + ex.Message.ToString());
                MessageBox.Show("SalesItemsNew-dpTo_SelectedDateChanged() : " + ex.Message.ToString());
                return;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                invoices.Clear();
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {

            // Codes above 900 carry a menu number for the manager screen: 903 opens it with
            // MenuSelection 3.
            if (FromScreen > 900)
            {
                Royal.ManagerR ui = new Royal.ManagerR();
                ui.MenuSelection = FromScreen - 900;
                Common.GlobalModules.JumpToWindow(this, ui);

                return;
            }

            // Code 1 goes back to the MoreRoyal screen through the generic JumpToWindow overload.
            if (FromScreen == 1)
            {
                Common.GlobalModules.JumpToWindow<Royal.More.MoreRoyal>(this); return;
               
            }
            
        }
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
           
                string data = "";
                string footer = "";
                string void_tag = "";

                // The report is one string of text and printer escape codes from
                // Common.RawPrinterHelper: clear, centre and large text for the title, then right
                // alignment for the period and employee lines.
                data = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn;
                data = data + "Wash & Fold Report" + "\n" + "\n";

                // A picker with no selected date formats as an empty string, leaving only the
                // separator on that side.
                string strRange = string.Format("{0:MM/dd/yy}", dpFrom.SelectedDate) + " - " + string.Format("{0:MM/dd/yy}", dpTo.SelectedDate);
              data = data + Common.RawPrinterHelper.escBigCharOff + "\n" + Common.RawPrinterHelper.escRight + "Period : " + strRange + "\n" + "\n";

              string empName = "";

              // empName starts empty, so the header always reads "Emp : All".
              if (empName == "")
              {
                  empName = "All";
              }
                data = data + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escRight + "Emp : " + empName  + "\n" + "\n";


                

              data = data + Common.RawPrinterHelper.escClear + "Inv No. DropDate  lbs  Amount  Drop  Emp2  Emp3 " + "\n";

              data = data +            "================================================" + "\n";

              string strData = "";

              for (int i = 0; i < invoices.Count; i++)
              {
                  strData = "";
                //   123456 08/25/15    4 $ 2.05   1     2     3

                  strData = invoices[i].InvoiceNum.ToString().PadLeft(6) + " ";
                  // Columns are right-aligned by PadLeft: number 6, date 9, pieces 4, amount 7.
                  // Longer values are not cut and push later columns to the right.
                  strData = strData + invoices[i].DropDate.ToShortDateString().PadLeft(9) + " ";
                  strData = strData + invoices[i].Pieces.ToString().PadLeft(4);
                  strData = strData + invoices[i].Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(7) + "   ";

                 // Three more employee lookups per printed row, one for the drop employee and one
                 // each for Emp2ID and Emp3ID, each a separate database query.
                 string strTmpEmpName =  getEmpName(invoices[i].DropEmpID);
                 string strTmpEmpName2 =  getEmpName(invoices[i].Emp2ID);
                 string strTmpEmpName3 =  getEmpName(invoices[i].Emp3ID);

                  // Names of four or more characters are cut to their first four, so "Maria"
                  // prints as "Mari"; shorter names are padded on the left by PadLeft below, so
                  // "Tom" prints as " Tom".
                  if (strTmpEmpName.Length > 3)
                  {
                      strTmpEmpName = strTmpEmpName.Substring(0, 4);
                  }
                  if (strTmpEmpName2.Length > 3)
                  {
                      strTmpEmpName2 = strTmpEmpName2.Substring(0, 4);
                  }
                  if (strTmpEmpName3.Length > 3)
                  {
                      strTmpEmpName3 = strTmpEmpName3.Substring(0, 4);
                  }

                string strEmp = strTmpEmpName.PadLeft(4) + "  " +  strTmpEmpName2.PadLeft(4) + "  " +  strTmpEmpName3.PadLeft(4);

                  strData  = strData + strEmp;

                  data = data + strData + "\n";

              }

              data = data + "================================================" + "\n" + "\n";
              // The total line reuses the label text, so it matches the last displayed query
              // rather than a fresh one.
              data = data + Common.RawPrinterHelper.escDoubleHeight + "             Total :  " + lblPound.Content.ToString().PadLeft(6) + lblAmount.Content.ToString().PadLeft(10);

                footer = footer + "\n";
                // The footer places the paper cut command between two line feeds, and it is
                // appended after the data and the empty void_tag.
                footer = footer + Common.RawPrinterHelper.escCutPaperAfterFeed;
                footer = footer + "\n";
              


                string strData1 =  data 
                                   + "\n" + void_tag + "\n" + footer 
                                   + "\n" ;     

                // Sends the whole string in one call to the printer name read from settings when
                // the control was created.
                Common.RawPrinterHelper.PrintString(PrinterName, strData1);
            

        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime d = DateTime.Now;
            // Runs from the first to the last day of the current month; in February of a leap year
            // DaysInMonth gives 29. The times of day still come from the time boxes.
            dpFrom.SelectedDate = new DateTime(d.Year, d.Month, 1);
            dpTo.SelectedDate = new DateTime(d.Year, d.Month, DateTime.DaysInMonth(d.Year, d.Month));

            invoices.Clear();
            getSalesItemsFromDBandGridDisplay();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            // Runs from 1 January to 31 December of the current year; the explicit refresh below
            // runs even if the pickers already held those dates.
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            invoices.Clear();
            getSalesItemsFromDBandGridDisplay();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {     
            dpFrom.SelectedDate = Common.GlobalModules.FirstDayOfCurrentWeek();
            // Relies on dpFrom_SelectedDateChanged having already stored the week start in dtFrom
            // when the picker value changed; if the value did not change, dtFrom keeps its earlier
            // value, including its time of day.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            invoices.Clear();
            getSalesItemsFromDBandGridDisplay();
        }

        private void cbEmployee_Click(object sender, RoutedEventArgs e)
        {

        }

        private void txtFromHour_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Selecting all text on mouse-up lets the next keystrokes replace the whole field; the
            // other five time boxes do the same.
            this.txtFromHour.SelectAll();
            this.txtFromHour.Focus();

        }

        private void txtFromMin_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.txtFromMin.SelectAll();
            this.txtFromMin.Focus();
        }

        private void txtFromSec_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.txtFromSec.SelectAll();
            this.txtFromSec.Focus();
        }

        private void txtToHour_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.txtToHour.SelectAll();
            this.txtToHour.Focus();
        }

        private void txtToMin_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.txtToMin.SelectAll();
            this.txtToMin.Focus();
        }

        private void txtToSec_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.txtToSec.SelectAll();
            this.txtToSec.Focus();
        }

        private void txtFromHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire while InitializeComponent is still creating the boxes, so boxes
            // declared later may not exist yet.
            if (this.txtFromHour == null || this.txtFromMin == null || this.txtFromSec == null ||
                        this.txtToHour == null || this.txtToMin == null || this.txtToSec == null) return;

            // A box emptied while the user types would make the conversion fail, so the refresh
            // waits until all six boxes hold text.
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" ||
                txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;


            // This check uses the bounds from the last rebuild, before the new text is applied;
            // the query then rebuilds them with the new time.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void txtFromMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same guards and refresh as txtFromHour_TextChanged; all six time-box handlers behave
            // identically.
            if (this.txtFromHour == null || this.txtFromMin == null || this.txtFromSec == null ||
                        this.txtToHour == null || this.txtToMin == null || this.txtToSec == null) return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" ||
                txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void txtFromSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.txtFromHour == null || this.txtFromMin == null || this.txtFromSec == null ||
                        this.txtToHour == null || this.txtToMin == null || this.txtToSec == null) return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" ||
                txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;


            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void txtToHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.txtFromHour == null || this.txtFromMin == null || this.txtFromSec == null ||
                        this.txtToHour == null || this.txtToMin == null || this.txtToSec == null) return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" ||
                txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;


            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void txtToMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.txtFromHour == null || this.txtFromMin == null || this.txtFromSec == null ||
                        this.txtToHour == null || this.txtToMin == null || this.txtToSec == null) return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" ||
                txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;


            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void txtToSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.txtFromHour == null || this.txtFromMin == null || this.txtFromSec == null ||
                        this.txtToHour == null || this.txtToMin == null || this.txtToSec == null) return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" ||
                txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;


            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getSalesItemsFromDBandGridDisplay();
            }
        }
      
    }
}
