/*
 * Shows and prints a report of picked-up invoices for a chosen date range. Changing either date
 * picker stores the date in dtFrom or dtTo. When the range is not reversed, it clears the shared
 * invoices collection, refills it from a SQL query and updates the count and total text boxes. The
 * print button lays out the same collection as fixed-width receipt text for a 42- or 48-column
 * printer and sends it raw. Double-clicking a grid row opens a modal detail window, and the return
 * button navigates back to DropSummary.
 */
using MainModule.Model;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;

namespace MainModule.Drop.Summary
{
    /// <summary>
    /// SummaryPickup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SummaryPickup : UserControl
    {
        #region FIELD
        /// <summary>
        /// Built once in the constructor from DBConnectionInfo; each query opens a new
        /// SqlConnection with it.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Range bounds, written only by the two date-picker handlers; both hold DateTime.MinValue
        /// until a picker fires.
        /// </summary>
        private DateTime dtFrom, dtTo;
        /// <summary>
        /// Only appended to by getPickupDataFromDBandGridDisplay, so the callers clear it first;
        /// the print layouts and the double-click handler read it.
        /// </summary>
        private ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();
        private string PrinterName = "";
        #endregion FIELD

        #region CONTRUCTOR
        public SummaryPickup()
        {
            InitializeComponent();

            // Has to run before any date change triggers a query, because the query uses
            // connectionString.
            setDBConnetionInfoString();

            PrinterName = SettingInfo.InvoicePrinterName;
        }
        #endregion

        #region PROPERITES
        public ObservableCollection<Invoice> Invoices
        {
            get { return invoices; }
            set { invoices = value; }
        }
        #endregion

        #region METHOD
        private void setDBConnetionInfoString()
        {
            // Appends to the current value, producing "Password=...;User Id=...;Initial
            // Catalog=...;Data Source=host,port", so it runs once, from the constructor.
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo" + ";";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }  
        private void setCalendarAsToday()
        {
            // From is set before To. The From change then sees dtTo still at its initial default,
            // which gives a negative difference and no query. Only the To change, with both dates
            // equal to today, loads the data.
            this.dpFrom.SelectedDate = DateTime.Now.Date;
            this.dpTo.SelectedDate = DateTime.Now.Date;
        }
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            setCalendarAsToday();
        }
        /// <summary>
        /// Reads final, non-voided invoices picked up in [dtFrom, dtTo + 1 day], with customer and
        /// pickup-employee columns. It turns each row into an Invoice appended to invoices and
        /// writes the row count and summed amount into txtNoInvoice and txtAmount.
        /// </summary>
        private void getPickupDataFromDBandGridDisplay()
        {
            try
            {
                DateTime tmpDt = Convert.ToDateTime(this.dpFrom.SelectedDate);

                SqlConnection cnn = new SqlConnection(connectionString);
                SqlCommand command = new SqlCommand("Select Invoice.*, Customer.*, Employee.Name " +
                                                    "From Invoice INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID) " +
                                                    " and (Invoice.FinalVersion='true') and (Invoice.Voided='false') and PickupDate Between @dtFrom and @dtTo " +
                                                    "Join Employee On Invoice.PickupEmpID = Employee.ID order by PickupDate", cnn);
                // Parameters carry the dates instead of being concatenated into the SQL text.
                command.Parameters.AddWithValue("@dtFrom", this.dtFrom);
                // Adding a day includes the whole last day. For 3/1–3/2 the range is 3/1 00:00 to
                // 3/3 00:00, and BETWEEN also admits exactly 3/3 00:00.
                command.Parameters.AddWithValue("@dtTo", this.dtTo.AddDays(1));
                SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
                dataAdapter.SelectCommand.CommandType = CommandType.Text;
                
                DataSet ds = new DataSet();
                
                // Fill opens the closed connection itself and closes it again when done.
                dataAdapter.Fill(ds);

                decimal totalAmount = 0;
                decimal lTotalAmount = 0;

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        Invoice invoice = new Invoice();
                        // The shown amount is the invoice amount plus all three deposits. For
                        // example, 20.00 + 5.00 cash + 0 + 0 gives 25.00.
                        decimal amount = Convert.ToDecimal(dr["Amount"]) + Convert.ToDecimal(dr["DepositCash"]) + Convert.ToDecimal(dr["DepositCheck"]) + Convert.ToDecimal(dr["DepositCredit"]);
                      
                        invoice.GUID_ID = new Guid(dr["ID"].ToString());
                        invoice.ID = Convert.ToInt32(dr["PID"]);
                        invoice.InvoiceNum = Convert.ToInt32(dr["InvoiceNo"]);
                        // Printed as "Last, First"; the 42- and 48-column layouts later cut this
                        // to 11 or 12 characters.
                        invoice.CustomerName = Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                        invoice.PhoneNo = Convert.ToString(dr["PhoneArea"]) + " " + Convert.ToString(dr["PhoneMid"]) + " " + Convert.ToString(dr["PhoneLast"]);
                        invoice.Pieces = Convert.ToInt16(dr["Pieces"]);
                        // Invariant culture keeps "." as the decimal separator, for example
                        // "$25.00".
                        invoice.Amount_STR = "$" + amount.ToString("0.00", CultureInfo.InvariantCulture);
                        // Only the time of day, on a 12-hour clock without an AM/PM marker.
                        invoice.Date1 = Convert.ToDateTime(dr["PickUpDate"]).ToString("hh:mm:ss");
                        invoice.EmployeeName = Convert.ToString(dr["Name"]);
                        invoice.PickupDate = Convert.ToDateTime(dr["PickupDate"]);
                        invoice.Amount = amount;
                        this.invoices.Add(invoice);
                        // Counts invoices despite its decimal type and name; its value goes to
                        // txtNoInvoice.
                        lTotalAmount++;
                        totalAmount = totalAmount + amount;
                    }
                }
                this.txtNoInvoice.Text = lTotalAmount.ToString();
                this.txtAmount.Text = "$" + totalAmount.ToString("0.00", CultureInfo.InvariantCulture);
                // If an exception occurs, rows added before the failure stay in invoices and the
                // count boxes keep their old text.
                cnn.Close();
            }
            catch (Exception Ex)
            {
                // The error is written to the log file and then shown to the user.
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + Ex.Message.ToString());
                System.Windows.MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + Ex.Message.ToString());
            }
        }
        #endregion METHOD

        #region EVENT
        private void btnReturn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainModule.Drop.Summary.DropSummary WindowToGo = new MainModule.Drop.Summary.DropSummary();
            GlobalModules.JumpToWindow(this, WindowToGo);
        }

        /// <summary>
        /// Each row totals 42 characters: number 6+1, customer 11+1, date 10+1, pieces 4, amount 8.
        /// PadLeft never truncates, so a longer date or number widens its row.
        /// </summary>
        private void print42Cols()
        {
            try
            {
                string header = "";
                string footer = "";
                string cut = "";


                // Escape codes from RawPrinterHelper switch alignment and character size inline in
                // the text.
                header = header + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "PICK UP REPORT" + "\n\n";

                string pickupPeriod = string.Format("{0:MM/dd/yy}", this.dpFrom.SelectedDate) + " - " +
                                      string.Format("{0:MM/dd/yy}", this.dpTo.SelectedDate);

                header = header + RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight + "Period : " + pickupPeriod + "\n";
                header = header + RawPrinterHelper.escClear + " Inv No. Customer   Picked Up  Pcs  Amount" + "\n";
                header = header + "==========================================" + "\n";




                string paddedRow = "";
                decimal TotalAmount = 0;
                decimal TotalPieces = 0;

                for (int i = 0; i < this.invoices.Count; i++)
                {
                    paddedRow = "";
                    paddedRow = this.invoices[i].InvoiceNum.ToString().PadLeft(6) + " ";

                    // Longer names are cut to 11 characters; shorter ones are right-aligned. For
                    // example, "Lee, Ann" becomes three spaces followed by "Lee, Ann".
                    if (this.invoices[i].CustomerName.Length > 11)
                    {
                        paddedRow = paddedRow + this.invoices[i].CustomerName.Substring(0, 11) + " ";
                    }
                    else
                    {
                        paddedRow = paddedRow + this.invoices[i].CustomerName.PadLeft(11)  + " ";
                    }

                    // The short date format follows the current culture, so its width can vary.
                    paddedRow = paddedRow + this.invoices[i].PickupDate.ToShortDateString().PadLeft(10) + " ";

                    paddedRow = paddedRow + this.invoices[i].Pieces.ToString().PadLeft(4) ;
                    paddedRow = paddedRow + this.invoices[i].Amount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);

                    TotalPieces = TotalPieces + this.invoices[i].Pieces;
                    TotalAmount = TotalAmount + this.invoices[i].Amount;

                   
                    header = header + paddedRow + "\n";
                    
                }
                header = header + "==========================================" + "\n\n";

                // Totals are recomputed from the collection, not taken from txtAmount, and are
                // padded to 6 and 10 characters after a fixed 26-character label.
                header = header + RawPrinterHelper.escDoubleHeight + "                 Total :  " + TotalPieces.ToString().PadLeft(6) + TotalAmount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10) ;




                // The cut command goes after a line feed so the last printed line clears the
                // cutter.
                cut = cut + "\n" + RawPrinterHelper.escCutPaperAfterFeed + "\n";

                string result = header + "\n" + footer + "\n" + cut + "\n";

                // Sent to the configured invoice printer name; any exception from formatting or
                // printing is only shown in a message box.
                RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, result);
            }

            catch (Exception error)
            {
                System.Windows.MessageBox.Show(error.Message.ToString());
            }
        }
        /// <summary>
        /// Same report as print42Cols, widened to 48 characters: number 6+2, customer 12+2, date
        /// 9+1, pieces 6, amount 10.
        /// </summary>
        private void print48Cols()
        {
            try
            {
                string header = "";
                string footer = "";
                string cut = "";


                header = header + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "PICK UP REPORT" + "\n\n";

                string pickupPeriod = string.Format("{0:MM/dd/yy}", this.dpFrom.SelectedDate) + " - " +
                                      string.Format("{0:MM/dd/yy}", this.dpTo.SelectedDate);

                header = header + RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight + "Period : " + pickupPeriod + "\n";
                header = header + RawPrinterHelper.escClear + "  Inv No.  Customer    Picked Up   Pcs   Amount " + "\n";
                header = header + "================================================" + "\n";




                string paddedRow = "";
                decimal TotalAmount = 0;
                decimal TotalPieces = 0;

                for (int i = 0; i < this.invoices.Count; i++)
                {
                    paddedRow = "";
                    paddedRow = this.invoices[i].InvoiceNum.ToString().PadLeft(6) + "  ";

                    // The cut-off for long names is 12 characters here, against 11 in the
                    // 42-column layout.
                    if (this.invoices[i].CustomerName.Length > 12)
                    {
                        paddedRow = paddedRow + this.invoices[i].CustomerName.Substring(0, 12) + "  ";
                    }
                    else
                    {
                        paddedRow = paddedRow + this.invoices[i].CustomerName.PadLeft(12) + "  ";
                    }

                    paddedRow = paddedRow + this.invoices[i].PickupDate.ToShortDateString().PadLeft(9) + " ";

                    paddedRow = paddedRow + this.invoices[i].Pieces.ToString().PadLeft(6);
                    paddedRow = paddedRow + this.invoices[i].Amount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10);

                    TotalPieces = TotalPieces + this.invoices[i].Pieces;
                    TotalAmount = TotalAmount + this.invoices[i].Amount;


                    header = header + paddedRow + "\n";

                }
                header = header + "================================================" + "\n\n";

                // The label is 32 characters wide, so the 10-wide amount ends at column 48.
                header = header + RawPrinterHelper.escDoubleHeight + "                       Total :  " + TotalPieces.ToString().PadLeft(6) + TotalAmount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10);




                cut = cut + "\n" + RawPrinterHelper.escCutPaperAfterFeed + "\n";

                string result = header + "\n" + footer + "\n" + cut + "\n";

                RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, result);
            }

            catch (Exception error)
            {
                System.Windows.MessageBox.Show(error.Message.ToString());
            }
        }
        private void btnPrint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Compares the setting as a string; any value other than "42" or "48" prints nothing.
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
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;

            // An empty From date counts as today at midnight.
            if(!date.HasValue)
                this.dtFrom = DateTime.Now.Date;
            else
                this.dtFrom = date.Value;

            // Reloads only when To is not before From. A reversed range leaves the grid unchanged.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                this.invoices.Clear();
                getPickupDataFromDBandGridDisplay();
            }
        }
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            // An empty To date becomes ten years ahead, which leaves the range open at the end.
            if (!date.HasValue)
                this.dtTo = DateTime.Now.AddYears(10);
            else
                this.dtTo = date.Value;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                this.invoices.Clear();
                getPickupDataFromDBandGridDisplay();
            }

        }
        private void grdInvoice_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Ignores double-clicks with no selected row.
            if (this.grdInvoice.SelectedItems.Count == 0)
                return;

            // Only the first selected item is opened.
            Invoice invoice = (Invoice)this.grdInvoice.SelectedItems[0];

            MainModule.Report.InvoiceDetails invoiceDetailsUI = new Report.InvoiceDetails();
            invoiceDetailsUI.invoice = invoice;
            invoiceDetailsUI.CustomerName = invoice.CustomerName;
            invoiceDetailsUI.CustomerPhoneNo = invoice.PhoneNo;
            // Placed at a fixed offset from the main window. ShowDialog blocks until the detail
            // window closes.
            invoiceDetailsUI.Left = System.Windows.Application.Current.MainWindow.Left + 480;
            invoiceDetailsUI.Top = System.Windows.Application.Current.MainWindow.Top + 5;
            invoiceDetailsUI.ShowDialog();
        }
        #endregion
    }
}
