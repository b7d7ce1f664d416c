/*
 * Shows non-void sales invoice item rows for a chosen date range in a grid, with quantity and
 * amount totals, and can print them as a text report to a receipt printer. Both date pickers write
 * dtFrom and dtTo through their change handlers, and those handlers, the range buttons and Loaded
 * all rerun one database load that rebuilds Invoices and the total labels. Printing reads Invoices
 * and the total labels, so it reflects the last load. Employee names are fetched one query at a
 * time by getEmpName, during loading and again while printing.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal;
using MainModule.Royal.More;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Report
{
    public partial class SalesItems : UserControl
    {
        //Declare variables
        private String connectionString = "";
        /// <summary>
        /// Read once in the constructor from SettingInfo, so a later change to that setting is not
        /// seen until a new control is built.
        /// </summary>
        private String PrinterName = "";
        /// <summary>
        /// Set by the caller to choose where the return button goes: values above 900 select a
        /// ManagerR menu, 1 selects MoreRoyal.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Kept in step with the pickers by their SelectedDateChanged handlers, and used as the
        /// query bounds.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        //Laundry Object

        public List<Employee> employees = new List<Employee>();
        private ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();
        /// <summary>
        /// Rebuilt in place by every load rather than replaced, so a grid bound to this collection
        /// sees the rows change.
        /// </summary>
        public ObservableCollection<Invoice> Invoices { get { return this.invoices; } set { this.invoices = value; } }
        private int quantityTotal;
        private decimal amountTotal;

        private int TrID = -1;

        public SalesItems()
        {
            InitializeComponent();
            // Must run before any load, because every query builds its connection from this
            // string.
            setDBConnetionInfoString();
            PrinterName = SettingInfo.InvoicePrinterName;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting the pickers raises their change handlers where the date actually changes,
            // which fills dtFrom and dtTo before the load below uses them.
            setCalendarAsToday();
            employees = new List<Employee>();
            getSalesItemsFromDBandGridDisplay();
        }

        private void setDBConnetionInfoString()
        {
            // Appends to the field, so the string is correct only when this runs once, as it does
            // from the constructor.
            connectionString += "Password=" + DBConnectionInfo.password+ ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void getSalesItemsFromDBandGridDisplay()
        {
            try
            {
                invoices.Clear();

                SqlConnection conn = new SqlConnection(connectionString);
                // The join is filtered to invoices not marked void whose TrDate lies in the range.
                String queryStatement = "select * from SalesInvoice inner join SalesInvoiceItem on SalesInvoice.ID = SalesInvoiceItem.InvoiceID " +
                                        " and  (SalesInvoice.Void = 'False') and ( TrDate Between @FromDate and @ToDate)" +
                                        " order by TrDate asc";
                SqlCommand command = new SqlCommand(queryStatement, conn) { CommandType = CommandType.Text };
                command.Parameters.AddWithValue("@FromDate", dtFrom);
                // BETWEEN includes both ends, so the end date is moved to the next midnight to
                // take in every time on the last day. A To date of 5 March gives an upper bound of
                // 6 March 00:00.
                command.Parameters.AddWithValue("@ToDate", dtTo.AddDays(1));
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself when it is closed.
                adapter.Fill(ds);
                // Totals are reset on every load, so an empty result shows zero totals.
                amountTotal = 0;
                quantityTotal = 0;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Invoice tempInvoice = new Invoice();
                        tempInvoice.ID = Convert.ToInt32(row["ID"]);
                        tempInvoice.InvoiceNum = Convert.ToInt32(row["InvoiceNo"]);
                        // Quantity is stored as Pieces, and further down Description becomes
                        // CustomerName, so the grid columns show item data under invoice property
                        // names.
                        tempInvoice.Pieces = Convert.ToInt16(row["Quantity"]);
                        tempInvoice.Date1 = Convert.ToDateTime(row["TrDate"]).ToShortDateString() + " " + Convert.ToDateTime(row["TrDate"]).ToShortTimeString();
                        tempInvoice.DropDate = Convert.ToDateTime(row["TrDate"]);
                        tempInvoice.DropEmpID = Convert.ToInt16(row["EmployeeID"]);
                        tempInvoice.Amount = Convert.ToDecimal(row["Amount"]);
                        tempInvoice.CustomerName = Convert.ToString(row["Description"]);
                        quantityTotal += Convert.ToInt16(row["Quantity"]);
                        amountTotal += Convert.ToDecimal(row["Amount"]);
                        // One extra query per row, and an inactive or unknown employee gives an
                        // empty name.
                        tempInvoice.EmployeeName = getEmpName(Convert.ToInt16(row["EmployeeID"]));
                        invoices.Add(tempInvoice);
                    }
                }
                conn.Close();
                lblPound.Content = quantityTotal.ToString();
                // lblPound holds the quantity total. Both labels are read back as text when
                // printing.
                lblAmount.Content = "$" + amountTotal.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // Any failure in the load is logged and shown to the user rather than raised
                // further, and the rows added before the failure stay in Invoices.
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the Name of the active employee with this ID, or an empty string when there is
        /// no match.
        /// </summary>
        private String getEmpName(int EmpID)
        {
            String retStr = "";
            SqlConnection conn = new SqlConnection(connectionString);
            String queryStatement = " select * from Employee Where Active = 'True' and ID = @EmpID";
            SqlCommand command = new SqlCommand(queryStatement, conn) { CommandType = CommandType.Text };
            command.Parameters.AddWithValue("@EmpID", EmpID);
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                retStr = Convert.ToString(ds.Tables[0].Rows[0]["Name"]);
            }
            else
            {
                retStr = "";
            }

            return retStr;
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date1 = (sender as DatePicker).SelectedDate;
            if (!date1.HasValue)
            {
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = (DateTime)date1;
            }

            // Loads only when the To date is on or after the From date. From 10th and To 5th
            // leaves the grid as it was until the range is valid again.
            if((dtTo - dtFrom).TotalDays >= 0)
            {
                invoices.Clear();
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date1 = (sender as DatePicker).SelectedDate;
            if (!date1.HasValue)
            {
                dtTo = DateTime.Now.Date;
            }
            else
            {
                dtTo = (DateTime)date1;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                invoices.Clear();
                getSalesItemsFromDBandGridDisplay();
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // An offset encoding: 903 opens ManagerR with MenuSelection 3. Values from 2 to 900
            // and values below 1 do nothing.
            if (FromScreen > 900)
            {
                ManagerR managerRScreen = new ManagerR();
                managerRScreen.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, managerRScreen);
            }
            else if (FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MoreRoyal>(this);
            }
            
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            String stringForPrinting = "";
            String strLogo = "";
            String strPostInfo = "";

            // The escape codes from RawPrinterHelper set alignment and character size, and they
            // are sent with the text as one raw string.
            stringForPrinting = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "Wash & Fold Report\n\n";

            String strPeriod = string.Format("{0:MM/dd/yy}", dpFrom.SelectedDate) + " - " + string.Format("{0:MM/dd/yy}", dpTo.SelectedDate);
            stringForPrinting += RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight + "Period : " + strPeriod + "\n\n";

            String strEmpName = "";
            if (strEmpName == "")
                strEmpName = "All";

            stringForPrinting += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escRight + "Emp : " + strEmpName + "\n\n";

            // The header and each row are built to line up in fixed-width columns: invoice number
            // 6, date 9, quantity 4, amount 7, then three employee fields of 4.
            stringForPrinting += RawPrinterHelper.escClear + "Inv No. DropDate  lbs  Amount  Drop  Emp2  Emp3 \n";
            stringForPrinting += "================================================\n";

            String strRow = "";
            for (int i = 0; i < invoices.Count; i++)
            {
                strRow = "";
                strRow = invoices[i].InvoiceNum.ToString().PadLeft(6) + " ";
                strRow += invoices[i].DropDate.ToShortDateString().PadLeft(9) + " ";

                strRow += invoices[i].Pieces.ToString().PadLeft(4);
                strRow += invoices[i].Amount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "   ";

                // Names are looked up again here, one query each, so printing a long list makes
                // three database calls per row.
                String tmpEmpName1 = getEmpName(invoices[i].DropEmpID);
                String tmpEmpName2 = getEmpName(invoices[i].Emp2ID);
                String tmpEmpName3 = getEmpName(invoices[i].Emp3ID);
                // Names longer than three characters are cut to their first four, and shorter ones
                // are padded. "Maria" prints as "Mari" and "Al" as "  Al".
                if (tmpEmpName1.Length > 3)
                {
                    tmpEmpName1 = tmpEmpName1.Substring(0, 4);
                }

                if (tmpEmpName2.Length > 3)
                {
                    tmpEmpName2 = tmpEmpName2.Substring(0, 4);
                }

                if (tmpEmpName3.Length > 3)
                {
                    tmpEmpName3 = tmpEmpName3.Substring(0, 4);
                }

                String tmpEmpName123 = tmpEmpName1.PadLeft(4) + "  " + tmpEmpName2.PadLeft(4) + "  " + tmpEmpName3.PadLeft(4);

                strRow += tmpEmpName123;

                stringForPrinting += strRow + "\n";

            }

            stringForPrinting += "================================================\n\n";

            // The totals come from the labels, so they match the last load rather than being
            // summed again from the rows.
            stringForPrinting = stringForPrinting + RawPrinterHelper.escDoubleHeight + "             Total :  " + lblPound.Content.ToString().PadLeft(6) + lblAmount.Content.ToString().PadLeft(10);

            strPostInfo += "\n";
            // The cut command comes after the trailing line feeds so the last printed line clears
            // the cutter.
            strPostInfo += RawPrinterHelper.escCutPaperAfterFeed;
            strPostInfo += "\n";

            stringForPrinting = stringForPrinting + "\n" + strLogo + "\n" + strPostInfo + "\n";

            RawPrinterHelper.PrintString(PrinterName, stringForPrinting);
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dtSelected = DateTime.Now;
            this.dpFrom.SelectedDate = new DateTime(dtSelected.Year, dtSelected.Month, 1);
            // DaysInMonth gives the real last day, for example 29 for February in a leap year.
            this.dpTo.SelectedDate = new DateTime(dtSelected.Year, dtSelected.Month, DateTime.DaysInMonth(dtSelected.Year, dtSelected.Month));
            invoices.Clear();
            getSalesItemsFromDBandGridDisplay();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            this.dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            this.dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            invoices.Clear();
            getSalesItemsFromDBandGridDisplay();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            this.dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // Relies on the dpFrom change handler above having already updated dtFrom, which
            // happens during the assignment on the line before.
            this.dpTo.SelectedDate = dtFrom.AddDays(6);
            invoices.Clear();
            getSalesItemsFromDBandGridDisplay();
        }

        private void cbEmployee_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
