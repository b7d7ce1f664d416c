/*
 * Builds a drop-off summary for a chosen date range. Changing either date picker stores the date
 * in dtFrom or dtTo; when the range is not reversed, it clears the shared invoices collection and
 * reloads it. The reload queries final, non-voided invoices joined with their customer and drop
 * employee, turns each row into an Invoice, and adds up the totals shown in the text boxes. The
 * print button formats that same collection as a fixed-width receipt for a 42- or 48-column
 * printer and sends it to RawPrinterHelper. Double-clicking a grid row opens an InvoiceDetails
 * window for the selected invoice.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Report;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop.Summary
{
    public partial class SummaryDropoff : UserControl
    {
        
        /// <summary>
        /// Exposes the same collection the loader fills; assigning a new collection replaces the
        /// field, so later loads and prints use the new instance.
        /// </summary>
        public ObservableCollection<Invoice> Invoices
        {
            get { return invoices; }
            set { invoices = value; }
        }
        
        /// <summary>
        /// Range bounds kept by the picker handlers. They start at DateTime's default until a
        /// picker change first sets them.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;
        int TotalNoInv;
        decimal TotalDiscount;
        decimal TotalTax;
        decimal TotalPrepaid;
        decimal TotalAmount;
        decimal TotalBalance;
        /// <summary>
        /// Starts empty and is built up by setDBConnetionInfoString, so that method must run
        /// exactly once, before any query.
        /// </summary>
        string connectionString = "";
        string PrinterName = "";
        ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();

        public SummaryDropoff()
        {
            InitializeComponent();
            setDBConnetionInfoString();
            // The printer name is read once at construction, so a setting change after that is not
            // picked up by this control.
            PrinterName = SettingInfo.InvoicePrinterName;
        }

        void setDBConnetionInfoString()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void setCalendarAsToday()
        {
            
            // Setting both pickers raises their SelectedDateChanged handlers, which is what
            // triggers the first load. If the From change fires first, dtTo still holds its
            // default, so the span is negative and only the following To change runs the query.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();

            // Show / Hide Total Amount. Char 2 => 1: hide, 0: show
            if (SettingInfo.EmployeeAuthCodes.Substring(2, 1) != "0")
            {
                recHideTotal.Visibility = Visibility.Hidden;
            }
            else
            {
                // Only a "0" at position 2 shows recHideTotal, with a fixed height of 75; any
                // other character hides it.
                recHideTotal.Height = 75;
                recHideTotal.Visibility = Visibility.Visible;
            }

            // Lock UI according to Employee Authorization Code. Char 7 => 1:edit, 0: Readonly
            if (SettingInfo.EmployeeAuthCodes.Substring(7,1) == "0")
            {
                // Only "0" at position 7 disables both pickers. The range then stays at today's
                // date as set above.
                dpFrom.IsEnabled = false;
                dpTo.IsEnabled = false;
            }
        }

        private void getDropOffDataFromDBandGridDisplay()
        {
            try
            {
                // Totals are reset on every reload, so each call reports only the rows from its
                // own query.
                TotalNoInv = 0;
                TotalDiscount = 0;
                TotalTax = 0;
                TotalPrepaid = 0;
                TotalAmount = 0;
                TotalBalance = 0;

                Convert.ToDateTime(dpFrom.SelectedDate);
                SqlConnection conn = new SqlConnection(connectionString);
                SqlDataAdapter da = new SqlDataAdapter("Select Invoice.*, Customer.*, Employee.Name From Invoice "
                    + "INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID) " +
                    " and (Invoice.FinalVersion='true') and (Invoice.Voided='False') " +
                    " and DropDate Between @DropFrom and @DropTo Join Employee On Invoice.DropEmpID = Employee.ID order by invoiceNo"
                    , conn);
                
                da.SelectCommand.CommandType = CommandType.Text;
                // The upper bound is the day after dtTo, so BETWEEN covers drops made at any time
                // on the To day. For example, a To date of 3/5 gives 3/6 00:00 as the upper bound.
                da.SelectCommand.Parameters.AddWithValue("@DropFrom", dtFrom);
                da.SelectCommand.Parameters.AddWithValue("@DropTo", dtTo.AddDays(1));
                DataSet ds = new DataSet();
                da.Fill(ds);
                // With no rows, the text boxes still refresh, showing 0 invoices and $0.00 in each
                // total.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow item in ds.Tables[0].Rows)
                    {
                        Invoice TempInvoice = new Invoice();
                        // The invoice key is parsed as a Guid, and the separate PID column becomes
                        // the integer ID.
                        TempInvoice.GUID_ID = new System.Guid(item["ID"].ToString());
                        TempInvoice.ID = Convert.ToInt32(item["PID"]);
                        TempInvoice.InvoiceNum = Convert.ToInt32(item["InvoiceNo"]);
                        // Builds the name as "Last, First" and the phone as area, middle and last
                        // parts separated by spaces.
                        TempInvoice.CustomerName = Convert.ToString(item["LastName"]) + ", " + Convert.ToString(item["FirstName"]);
                        TempInvoice.PhoneNo = Convert.ToString(item["PhoneArea"]) + " " + Convert.ToString(item["PhoneMid"]) + " " + Convert.ToString(item["PhoneLast"]);
                        TempInvoice.Pieces = Convert.ToInt16(item["Pieces"]);
                        TempInvoice.Amount_STR = "$" + Convert.ToDecimal(item["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        // Date1 holds the due date and Date2 the drop date, both as MM/dd/yyyy
                        // strings. DropTime holds the drop date's short time.
                        TempInvoice.Date1 = Convert.ToDateTime(item["DueDate"]).ToString("MM/dd/yyyy");
                        TempInvoice.Date2 = Convert.ToDateTime(item["DropDate"]).ToString("MM/dd/yyyy");
                        TempInvoice.EmployeeName = Convert.ToString(item["Name"]);
                        TempInvoice.DropDate = Convert.ToDateTime(item["DropDate"]);
                        TempInvoice.Amount = Convert.ToDecimal(item["Amount"]);
                        TempInvoice.DropTime = Convert.ToDateTime(item["DropDate"]).ToShortTimeString();
                        TempInvoice.StrCom4 = Convert.ToString(item["StrCom4"]).ToString();
                        // The displayed balance comes from the stored Balance column, but the
                        // running TotalBalance below is computed as amount minus deposits.
                        TempInvoice.Balance_STR = "$" + Convert.ToDecimal(item["Balance"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        
                        invoices.Add(TempInvoice);

                        TotalNoInv++;
                        TotalDiscount = TotalDiscount + Convert.ToDecimal(item["Discount"]);
                        TotalTax = TotalTax + Convert.ToDecimal(item["Tax"]);
                        // Prepaid is the sum of the three deposit columns. For example, cash 10,
                        // check 0 and credit 5 give 15; with an amount of 40, this row adds 25 to
                        // TotalBalance.
                        decimal tempPrepaid = Convert.ToDecimal(item["DepositCash"]) + Convert.ToDecimal(item["DepositCheck"]) + Convert.ToDecimal(item["DepositCredit"]);
                        TotalPrepaid = TotalPrepaid + tempPrepaid;
                        TotalAmount = TotalAmount + Convert.ToDecimal(item["Amount"]);
                        TotalBalance = TotalBalance + (Convert.ToDecimal(item["Amount"]) - tempPrepaid);
                    }
                }
                conn.Close();
                txtNoInvoice.Text = TotalNoInv.ToString();
                txtDiscount.Text = "$" + TotalDiscount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtTax.Text = "$" + TotalTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); ;
                txtPrepaid.Text = "$" + TotalPrepaid.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); ;
                txtAmount.Text = "$" + TotalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); ;
                txtBalance.Text = "$" + TotalBalance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // On failure, the error is logged and shown. Rows added before the failure stay in
                // invoices, and the text boxes keep their earlier values.
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                return;
            }
        }
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selDate = (sender as DatePicker).SelectedDate;
            if (selDate == null)
            {
                // A cleared From date falls back to today.
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = selDate.Value;
            }

            // The reload runs only when To is on or after From. For example, From 3/6 and To 3/5
            // gives -1 day, so the grid and totals stay as they were.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                //Summary Report
                invoices.Clear();
                getDropOffDataFromDBandGridDisplay();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selDate = (sender as DatePicker).SelectedDate;
            if (selDate == null)
            {
                // A cleared To date is pushed ten years ahead, which leaves the range effectively
                // open-ended.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = selDate.Value;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                //Summary Report
                invoices.Clear();
                getDropOffDataFromDBandGridDisplay();
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Leaves this view by handing a new DropSummary to GlobalModules.JumpToWindow.
            DropSummary win = new DropSummary();
            GlobalModules.JumpToWindow(this, win);
        }

        /// <summary>
        /// Prints whatever is currently in invoices. The totals are summed again from that
        /// collection rather than taken from the Total fields.
        /// </summary>
        private void print42Cols()
        {
            string header = "";
            string body = "";
            string footer = "";

            // Print Header
            header += RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + " DROP OFF REPORT \n\n";

            // Column Title
            string period = string.Format("{0:MM/dd/yy}", dpFrom.SelectedDate) + " - "
                + string.Format("{0:MM/dd/yy}", dpTo.SelectedDate);
            // The period uses the picker dates as MM/dd/yy; a cleared picker formats as an empty
            // string.
            header += RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight + "Period : " + period + "\n";
            // Field widths 6+1, 11+1, 10+1, 4 and 8 add up to the 42 columns of the rule line.
            header += RawPrinterHelper.escClear + " Inv No. Customer   DropDate   Pcs  Amount\n";
            header += "==========================================\n";

            // Print Body
            string line = "";
            decimal sumAmount = 0;
            decimal sumPcs = 0;

            for (int i = 0; i < this.invoices.Count; i++)
            {
                line = "";
                line = invoices[i].InvoiceNum.ToString().PadLeft(6) + " ";

                if (invoices[i].CustomerName.Length > 11)
                {
                    // Names longer than 11 characters are cut to 11; shorter names are
                    // right-aligned. PadLeft never truncates, so any other value longer than its
                    // field widens the line.
                    line += invoices[i].CustomerName.Substring(0, 11) + " ";
                }
                else
                {
                    line += invoices[i].CustomerName.PadLeft(11) + " ";
                }
                line += invoices[i].DropDate.ToShortDateString().PadLeft(10) + " ";
                line += invoices[i].Pieces.ToString().PadLeft(4);
                line += invoices[i].Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8); ;

                sumPcs += invoices[i].Pieces;
                sumAmount += invoices[i].Amount;

                body += line + "\n";
            }

            body += "==========================================\n\n";

            // Leading spaces push the totals under the Pcs and Amount columns, printed in double
            // height.
            body += RawPrinterHelper.escDoubleHeight + "                 Total :  " +
                sumPcs.ToString().PadLeft(6) + sumAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

            footer += "\n";
            // Feeds and cuts the paper after the report body.
            footer += RawPrinterHelper.escCutPaperAfterFeed;
            footer += "\n";

            string invoice = header + body + "\n" + "\n" + footer + "\n";

            RawPrinterHelper.PrintString(PrinterName, invoice);
        }

        private void print48Cols()
        {
            string header = "";
            string body = "";
            string footer = "";

            // Print Header
            header += RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + " *** DROP OFF REPORT *** \n\n";

            // Column Title
            string period = string.Format("{0:MM/dd/yy}", dpFrom.SelectedDate) + " - "
                + string.Format("{0:MM/dd/yy}", dpTo.SelectedDate);
            header += RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight + "Period : " + period + "\n";
            // Here the widths are 6+2, 12+2, 9+1, 6 and 10, which fill the 48-column rule.
            header += RawPrinterHelper.escClear + "  Inv No.  Customer    Drop Date   Pcs   Amount \n";
            header += "================================================\n";

            // Print Body
            string line = "";
            decimal sumAmount = 0;
            decimal sumPcs = 0;

            for (int i = 0; i < this.invoices.Count; i++)
            {
                line = "";
                line = invoices[i].InvoiceNum.ToString().PadLeft(6) + "  ";

                if (invoices[i].CustomerName.Length > 12)
                {
                    // Names are cut to 12 characters at this width instead of 11.
                    line += invoices[i].CustomerName.Substring(0, 12) + "  ";
                }
                else
                {
                    line += invoices[i].CustomerName.PadLeft(12) + "  ";
                }
                line += invoices[i].DropDate.ToShortDateString().PadLeft(9) + " ";
                line += invoices[i].Pieces.ToString().PadLeft(6);
                line += invoices[i].Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10); ;

                sumPcs += invoices[i].Pieces;
                sumAmount += invoices[i].Amount;

                body += line + "\n";
            }

            body += "================================================\n\n";

            body += RawPrinterHelper.escDoubleHeight + "                       Total :  " +
                sumPcs.ToString().PadLeft(6) + sumAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

            footer += "\n";
            footer += RawPrinterHelper.escCutPaperAfterFeed;
            footer += "\n";

            string invoice = header + body + "\n" + "\n" + footer + "\n";

            RawPrinterHelper.PrintString(PrinterName, invoice);
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Only the settings "42" and "48" print anything; any other value makes the button do
            // nothing.
            switch (SettingInfo.InvoicePrinterCols)
            {
                case "42":
                    print42Cols();
                    break;
                case "48":
                    print48Cols();
                    break;
            }
        }

        private void grdInvoice_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click with no selected row does nothing.
            if (grdInvoice.SelectedItems.Count == 0)
            {
                return;
            }

            // Only the first selected row is opened, even if several are selected.
            Invoice TempInvoice = (Invoice)(this.grdInvoice.SelectedItems[0]);
            InvoiceDetails invDetailsDialog = new InvoiceDetails();
            invDetailsDialog.invoice = TempInvoice;
            invDetailsDialog.CustomerName = TempInvoice.CustomerName;
            invDetailsDialog.CustomerPhoneNo = TempInvoice.PhoneNo;
            // The details window is placed at an offset of 480 and 5 from the main window's corner
            // and opened modeless, so this view stays usable.
            invDetailsDialog.Left = (System.Windows.Application.Current.MainWindow.Left + 480);
            invDetailsDialog.Top = (System.Windows.Application.Current.MainWindow.Top + 5);
            invDetailsDialog.Show();
        }
    }
}
