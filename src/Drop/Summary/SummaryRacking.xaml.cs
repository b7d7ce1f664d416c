/*
 * Shows and prints a one-day racking report. Choosing a date in dpFrom clears the shared invoices
 * collection and reloads it from active Rack rows racked that day, joined to their invoice,
 * customer and employee. Rows for the same invoice are merged into one Invoice, with their rack
 * numbers joined by spaces. The print button lays out the collection as a 48-column receipt headed
 * by the business details, and the return button navigates back to DropSummary.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace MainModule.Drop.Summary
{
    /// <summary>
    /// SummaryRacking.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SummaryRacking : UserControl
    {
        #region FIELD
        private string connectionString = "";
        /// <summary>
        /// Only dtFrom is set and used here. The query covers that single day, and dtTo stays at
        /// its default.
        /// </summary>
        private DateTime dtFrom, dtTo;
        /// <summary>
        /// Holds at most one Invoice per invoice number. The lookups in
        /// getRackingDataFromDBandGridDisplay call SingleOrDefault, which throws if two share a
        /// number.
        /// </summary>
        private ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();
        #endregion FIELD

        #region CONTRUCTOR
        public SummaryRacking()
        {
            InitializeComponent();

            setDBConnetionInfoString();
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
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo" + ";";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }
        private void setCalendarAsToday()
        {
            // Setting the date fires dpFrom_SelectedDateChanged, which loads today's racking data.
            this.dpFrom.SelectedDate = DateTime.Now.Date;
        }
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            setCalendarAsToday();
        }
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;

            // An empty date counts as today at midnight. Unlike the pickup screen, every change
            // reloads the data.
            if (!date.HasValue)
                this.dtFrom = DateTime.Now.Date;
            else
                this.dtFrom = date.Value;

            this.invoices.Clear();
            getRackingDataFromDBandGridDisplay();

        }
        /// <summary>
        /// Reads racks that are active and racked between dtFrom and dtFrom + 1 day, on final,
        /// non-voided invoices, ordered by invoice number. It builds the collection by merging rows
        /// per invoice.
        /// </summary>
        private void getRackingDataFromDBandGridDisplay()
        {
            try
            {
                DateTime tmpDt = Convert.ToDateTime(this.dpFrom.SelectedDate);

                SqlConnection cnn = new SqlConnection(connectionString);
                SqlCommand command = new SqlCommand("Select * From Rack " +
                                                    "INNER JOIN Invoice ON (Rack.InvoiceNo = Invoice.InvoiceNo) " +
                                                    " and (Invoice.FinalVersion='true') " +
                                                    " and (Invoice.Voided='False') " +
                                                    " and ( Rack.RackedDate Between @dtFrom and @dtTo) " +
                                                    " and Rack.Active='True' " +
                                                    "Join Customer On Invoice.CustomerID = Customer.ID " +
                                                    " Join Employee On Rack.RackedEmpID = Employee.ID order by Invoice.invoiceNo", cnn);
                command.Parameters.AddWithValue("@dtFrom", this.dtFrom);
                // The upper bound comes from dtFrom, giving the 24 hours from the chosen date's
                // midnight, including the next midnight itself.
                command.Parameters.AddWithValue("@dtTo", this.dtFrom.AddDays(1));
                SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
                dataAdapter.SelectCommand.CommandType = CommandType.Text;
               
                DataSet ds = new DataSet();

                dataAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {


                        Invoice invoice;
                        // Looks for an invoice with this number already added by an earlier rack
                        // row.
                        if (invoices.SingleOrDefault(x =>x.InvoiceNum == Convert.ToInt32(dr["InvoiceNo"])) == null)
                        {
                            invoice = new Invoice();
                        }
                        else
                        {
                            invoice = invoices.SingleOrDefault(x => x.InvoiceNum == Convert.ToInt32(dr["InvoiceNo"]));
                        }
                      
                        //rack row count 만큼 loop 돌리고 invoice number 가 다를경우에만 add 
                        //같은경우에는 rackno 만 추가
                        if (invoice.InvoiceNum != Convert.ToInt32(dr["InvoiceNo"]))
                        {
                            invoice.ID = Convert.ToInt32(dr["PID"]);
                            invoice.InvoiceNum = Convert.ToInt32(dr["InvoiceNo"]);
                            invoice.CustomerName = Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                            invoice.PhoneNo = Convert.ToString(dr["PhoneArea"]) + " " + Convert.ToString(dr["PhoneMid"]) + " " + Convert.ToString(dr["PhoneLast"]);

                            // A "%r" prefix is removed from the first rack number, so "%rA12"
                            // becomes "A12". A value of exactly "%r" is kept whole.
                            if (Convert.ToString(dr["RackNo"]).Length > 2 && Convert.ToString(dr["RackNo"]).Substring(0, 2) == "%r")
                            {
                                invoice.RackNo = Convert.ToString(dr["RackNo"]).Substring(2);
                            }
                            else
                                invoice.RackNo = Convert.ToString(dr["RackNo"]);

                            invoice.Pieces = Convert.ToInt16(dr["Pieces"]);
                            // Unlike the pickup report, the amount here is the invoice Amount
                            // alone, with no deposits added.
                            invoice.Amount_STR = "$" + Convert.ToDecimal(dr["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                            // Date1 holds the due date as MM/dd/yyyy.
                            invoice.Date1 = Convert.ToDateTime(dr["DueDate"]).ToString("MM/dd/yyyy");
                            invoice.EmployeeName = Convert.ToString(dr["Name"]);
                            invoice.DropDate = Convert.ToDateTime(dr["DropDate"]);
                            invoice.Amount = Convert.ToDecimal(dr["Amount"]);
                            this.invoices.Add(invoice);
                        }
                        else
                        {
                            // Later rack numbers are appended as read, without the prefix check.
                            // For example, "%rA1" then "B2" for invoice 500 gives "A1 B2".
                            invoice.RackNo = invoice.RackNo + " " +  Convert.ToString(dr["RackNo"]);
                           
                        }
                    }
                }
                cnn.Close();
            }
            catch (Exception Ex)
            {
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
        private void btnPrint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string header = "";
            string footer = "";
            string cut = "";

            // The header starts with the business name in large text, then the phone, address and
            // current time.
            header = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            header = header + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            header = header + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            header = header + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            header = header + "\n\n";
            header = header + RawPrinterHelper.escBigCharOn + " *** RACKING REPORT *** " + "\n\n";

            // Each row totals 48 characters: number 6+2, rack 14, drop date 9+1, pieces 6, amount
            // 10.
            header = header + RawPrinterHelper.escClear + "  Inv No.   Rack No.   Drop Date    Pcs   Amount" + "\n";
            header = header + "================================================" + "\n";


            string paddedRow = "";
            decimal TotalAmount = 0;
            decimal TotalPieces = 0;

            for (int i = 0; i < this.invoices.Count; i++)
            {
                paddedRow = "";
                paddedRow = this.invoices[i].InvoiceNum.ToString().PadLeft(6) + "  ";

                // Racks of 9 or fewer characters, or more than 12, take exactly 14 columns.
                // Lengths 10 to 12 are not padded and push the row past 48.
                if (this.invoices[i].RackNo.Length > 12)
                {
                    paddedRow = paddedRow + this.invoices[i].RackNo.Substring(0, 12) + "  ";
                }
                else
                {
                    paddedRow = paddedRow + this.invoices[i].RackNo.PadLeft(9) + "     ";
                }

                paddedRow = paddedRow + this.invoices[i].DropDate.ToShortDateString().PadLeft(9) + " ";

                paddedRow = paddedRow + this.invoices[i].Pieces.ToString().PadLeft(6);
                paddedRow = paddedRow + this.invoices[i].Amount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10);

                TotalPieces = TotalPieces + this.invoices[i].Pieces;
                TotalAmount = TotalAmount + this.invoices[i].Amount;

                header = header + paddedRow + "\n";

            }
            header = header + "================================================" + "\n\n";

            // With an empty collection this still prints the header and zero totals.
            header = header + RawPrinterHelper.escDoubleHeight + "                       Total :  " + TotalPieces.ToString().PadLeft(6) + TotalAmount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10);




            cut = cut + "\n" + RawPrinterHelper.escCutPaperAfterFeed + "\n";

            string result = header + "\n" + footer + "\n" + cut + "\n";

            // No try/catch surrounds this call, so a printer exception propagates out of the click
            // handler.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, result);
        }
        #endregion
    }
}
