/*
 * Shows a customer's invoice history as a WPF user control. The customer-ID constructor builds the
 * SQL Server connection string, loads the active customer record into a CustomerSimply object and
 * reads the invoice printer name. findPickupList_Display then queries final-version invoices for
 * that customer within the chosen drop-date range and drop/pickup filter. It turns each row into a
 * GridPickupInvoice with two-line display strings, rack numbers from getRackNos, a pay type label
 * and a status code, and sums a grand total into a label. getInvoiceDetailsFromDB walks the loaded
 * invoices by index to read their items and active item options into slipItems. Every database
 * method shares connectionString and reports failures by logging and a message box instead of
 * throwing.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// History.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class History : System.Windows.Controls.UserControl
    {
        private bool boAlreadyShown;

        public string CustomerName {
            get
            {
                return this.customerName;
            }
            set
            {
                this.customerName = value;
            }
        }

        public int CustomerID {
            get
            {
                return this.customerID;
            }
            set
            {
                this.customerID = value;
            }
        }


        public string CustomerPhoneNo
        {
            get
            {
                return this.customerPhoneNo;
            }
            set
            {
                this.customerPhoneNo = value;
            }
        }

        public string CustomerAddress {
            get
            {
                return this.customerAddress;
            }
            set
            {
                this.customerAddress = value;
            }
        }

        public string[] SelectInvoice {
            get
            {
                return this.selectInvoice;
            }
            set
            {
                this.selectInvoice = value;
            }
        }
        private string customerName;

        private int customerID;

        private string customerPhoneNo;

        private string customerAddress;

        private string[] selectInvoice;

        private string customerCredit;

        private string invoiceNo;

        public string CustomerCredit {
            get
            {
                return this.customerCredit;
            }
            set
            {
                this.customerCredit = value;
            }
        }

        /// <summary>
        /// InvoiceNo is compared as text with each loaded row's InvoiceNo in
        /// findPickupList_Display, so it must be set before that call for Page_SelectedIndex to
        /// point at the matching row.
        /// </summary>
        public string InvoiceNo {
            get
            {
                return this.invoiceNo;
            }
            set
            {
                this.invoiceNo = value;
            }
        }

        public int FromScreen { get; set; }

        /// <summary>
        /// Filled field by field in getCustomerInfoUsingID; the customer-ID constructor creates it
        /// first, and the parameterless constructor leaves it null.
        /// </summary>
        private CustomerSimply customer;

        /**************************************** Common - Variables **********************************/
        private string connectionString = "";

        /// <summary>
        /// Set from SettingInfo.InvoicePrinterName in the customer-ID constructor; it stays empty
        /// when the parameterless constructor is used.
        /// </summary>
        private string PrinterName = "";



        /**************************************** For Page(1) - Variables **********************************/
        private int Page_invoiceID;

        private int Page_InvoiceNo;

        private int Page_intLaundryPcs = 0;

        private int Page_intShirtPcs = 0;

        private bool Page_boBox = false;



        /// <summary>
        /// Refilled by findPickupList_Display, which clears it and adds one row per invoice; the
        /// setter swaps the instance, and later loads write into whichever instance the field holds
        /// at that time.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GridPickupInvoice> GridPickupInvoices
        {
            get
            {
                return this.gridPickupInvoices;
            }
            set
            {
                this.gridPickupInvoices = value;
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<GridPickupInvoice> gridPickupInvoices = new System.Collections.ObjectModel.ObservableCollection<GridPickupInvoice>();

        public System.Collections.ObjectModel.ObservableCollection<GridItem> GridItemDetails {
            get
            {
                return this.gridItemDetails;
            }
            set
            {
                this.gridItemDetails = value;
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<GridItem> gridItemDetails = new System.Collections.ObjectModel.ObservableCollection<GridItem>();

        private string Page_SelectedInvoiceNo = "0";

        private System.Collections.Generic.List<GridItem> gridItems = new System.Collections.Generic.List<GridItem>();

        /// <summary>
        /// Index in gridPickupInvoices of the row whose InvoiceNo matches invoiceNo; it stays -1
        /// until findPickupList_Display finds a match, and a later load that finds none does not
        /// reset it.
        /// </summary>
        private int Page_SelectedIndex = -1;


        /**************************************** For Page(2) - Variables **********************************/
        

        
        private MainModule.Model.Slip slip;

        private Guid SlipGuid = new Guid();

        private Guid SlipItemGuid = new Guid();

        private System.Collections.Generic.List<SlipItem> slipItemsForReprint = new List<SlipItem>();

        /// <summary>
        /// Looked up on the first btnUp_Click and kept, so the visual tree of grdInventory is
        /// searched only until a ScrollViewer is found.
        /// </summary>
        private ScrollViewer _scrollViewer;
        #region "--- Invoice Details ---"

        private List<SlipItem> slipItems;

        private int Page_NoShirtTag;

        private int Page_NODCTag;
        
        private int Page_DryCleaningPcs;

        private int Page_LaundryPcs;

        private int Page_ShirtPcs;

        private int Page_HHPcs;

        private int Page_PressPcs;

        private int Page_AlterationPcs;

        private int Page_HouseHoldPcs;

        private int Page_OthersPcs;

        private int intNoStarch;

        private int intLgtStarch;

        private int intMedStarch;

        private int intHvyStarch;

        private int intExtHvyStarch;
        #endregion

        /// ------- Page(3) Variables --------------------------------. 

        private int Page_intHHPcs;

        /// -------------------------------------------------- ///
        public History() {
            // Builds only the visual tree: connectionString stays empty and customer stays null,
            // so any query fails when the adapter tries to open the connection and is reported
            // through the method's catch block.
            this.InitializeComponent();
        }

        public History(int parCustomerID) {
            this.InitializeComponent();
            // The connection string has to exist before getCustomerInfoUsingID queries the
            // database, and customer has to be created before that method assigns its fields, so
            // these calls must keep this order.
            this.setDBConnetionInfoString();
            this.customer = new CustomerSimply();
            this.getCustomerInfoUsingID(parCustomerID);
            // customerID comes from the parameter, not from customer.ID, so it holds the requested
            // ID even when the customer load fails.
            this.customerID = parCustomerID;
            this.PrinterName = SettingInfo.InvoicePrinterName;
        }

        /// <summary>
        /// Get customer information.
        /// </summary>
        /// <param name="parCustomerID"></param>
        private void getCustomerInfoUsingID(int parCustomerID) {
            try {
                string empty = "";
                SqlConnection cnn = new SqlConnection(this.connectionString);
                // Reads the active customer row with this ID and uses only the first row. When no
                // active row matches, Rows[0] throws before any field is assigned, and the error
                // is logged and shown.
                SqlCommand cmd = new SqlCommand("Select * From Customer where ( Active = 'True' ) and ID=" + parCustomerID.ToString(), cnn) {
                    CommandType = CommandType.Text
                };
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet cmdDataSet = new DataSet();
                adapter.Fill(cmdDataSet);
                this.customer.ID = Convert.ToInt32(cmdDataSet.Tables[0].Rows[0]["ID"]);
                // Joins the address parts as "Address Address2, City State Zipcode"; e.g. Address
                // "12 Main", an empty Address2, City "Town", State "ST" and Zipcode "12345" give
                // "12 Main , Town ST 12345".
                this.customer.Address = cmdDataSet.Tables[0].Rows[0]["Address"].ToString() + " " + cmdDataSet.Tables[0].Rows[0]["Address2"].ToString() + ", " + cmdDataSet.Tables[0].Rows[0]["City"].ToString() + " " + cmdDataSet.Tables[0].Rows[0]["State"].ToString() + " " + cmdDataSet.Tables[0].Rows[0]["Zipcode"].ToString();
                this.customer.Delivery = cmdDataSet.Tables[0].Rows[0]["Delivery"].ToString();
                this.customer.EMail = cmdDataSet.Tables[0].Rows[0]["EMail"].ToString();
                this.customer.FirstName = cmdDataSet.Tables[0].Rows[0]["FirstName"].ToString();
                this.customer.LastName = cmdDataSet.Tables[0].Rows[0]["LastName"].ToString();
                this.customer.PhoneArea = cmdDataSet.Tables[0].Rows[0]["PhoneArea"].ToString();
                this.customer.PhoneMid = cmdDataSet.Tables[0].Rows[0]["PhoneMid"].ToString();
                this.customer.PhoneLast = cmdDataSet.Tables[0].Rows[0]["PhoneLast"].ToString();
                this.customer.StarchInfo = cmdDataSet.Tables[0].Rows[0]["StarchInfo"].ToString();
                this.customer.YTD = cmdDataSet.Tables[0].Rows[0]["YTD"].ToString();
                this.customer.Account = cmdDataSet.Tables[0].Rows[0]["Account"].ToString();
                // Convert.ToInt16 and Convert.ToDateTime throw on DBNull, so each of these
                // discount columns must hold a value; a null ends the load at that column, and the
                // fields after it keep their previous values.
                this.customer.DiscountDC = Convert.ToInt16(cmdDataSet.Tables[0].Rows[0]["DiscountDC"]);
                this.customer.DiscountLD = Convert.ToInt16(cmdDataSet.Tables[0].Rows[0]["DiscountLD"]);
                this.customer.DiscountAL = Convert.ToInt16(cmdDataSet.Tables[0].Rows[0]["DiscountAL"]);
                this.customer.DiscountPO = Convert.ToInt16(cmdDataSet.Tables[0].Rows[0]["DiscountPO"]);
                this.customer.DiscountOT = Convert.ToInt16(cmdDataSet.Tables[0].Rows[0]["DiscountOT"]);
                this.customer.DiscountShirt = Convert.ToInt16(cmdDataSet.Tables[0].Rows[0]["DiscountShirt"]);
                this.customer.DiscountShirtAmt = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[0]["DiscountShirt"]);
                this.customer.DiscountFrom = Convert.ToDateTime(cmdDataSet.Tables[0].Rows[0]["DiscountFrom"]);
                this.customer.DiscountTo = Convert.ToDateTime(cmdDataSet.Tables[0].Rows[0]["DiscountTo"]);
                // Convert.ToString turns DBNull into an empty string, so a missing note comes
                // through as empty text rather than failing.
                this.customer.PopupNote = (Convert.ToString(cmdDataSet.Tables[0].Rows[0]["PopupNote"]) ?? "");
                this.customer.InvoiceNote = (Convert.ToString(cmdDataSet.Tables[0].Rows[0]["InvoiceNote"]) ?? "");
                cnn.Close();
                if (this.customer.Account == "1") {
                    empty += "A ";
                }
                if (this.customer.Delivery == "True") {
                    empty += "D ";
                }
            }
            catch(Exception ex) {
                // The error is logged, then shown; the constructor carries on, so the control is
                // still built when there is no customer data.
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// DB 연결 문자열을 설정합니다.
        /// </summary>
        private void setDBConnetionInfoString() {
            // Produces "Password=P;User Id=U;Initial Catalog=…;Data Source=H,N" from
            // DBConnectionInfo, where H,N is the host and port pair. Because each step appends to
            // the field, the method must run once per instance; a second call would add a second
            // copy of every key.
            this.connectionString += "Password=";
            this.connectionString += DBConnectionInfo.password;
            this.connectionString += ";";
            this.connectionString += "User Id=";
            this.connectionString += DBConnectionInfo.userID;
            this.connectionString += ";";
            this.connectionString += "Initial Catalog=TalneNo;";
            this.connectionString += "Data Source=";
            this.connectionString = this.connectionString + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void findPickupList_Display(int parkCustomerID) {
            // Summed across every loaded row; depositAmount becomes the grand total label once the
            // loop ends.
            decimal checkBalance = 0;

            decimal depositAmount = 0;

            int itemCount = 0;

            string zStr = "";
            // The radio buttons pick an extra WHERE fragment: all invoices, only those with no
            // PickupDate, or only those with one. With none checked, the fragment stays empty and
            // every invoice in the range is listed.
            if (rbAll.IsChecked == true)
            {
                zStr = "";
            }
            else if (rbDrop.IsChecked == true)
            {
                zStr = " and PickupDate IS NULL ";
            }
            else if (rbPickup.IsChecked == true)
            {
                zStr = " and PickupDate IS Not NULL";
            }

            try {
                // Cleared before querying, so a reload replaces rows rather than appending to
                // them.
                this.gridPickupInvoices.Clear();
                SqlConnection cnn = new SqlConnection(this.connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Invoice where ( Invoice.CustomerID = " + parkCustomerID.ToString() + " )  and ( Invoice.FinalVersion = 'True' ) and  ( Invoice.DropDate Between @DropFrom and @DropTo) " + zStr + " " + " order by Invoice.InvoiceNo;", cnn) {
                    CommandType = CommandType.Text
                };
                // SelectedDate.Value throws when a date picker has no date, which ends the load
                // through the catch block and leaves the grid empty.
                cmd.Parameters.AddWithValue("@DropFrom", dpFrom.SelectedDate.Value);
                // Adding one day makes the upper bound the midnight after the chosen end day, so
                // drops at any time on that day are included; an end day D gives a bound of D+1 at
                // 00:00.
                cmd.Parameters.AddWithValue("@DropTo", dpTo.SelectedDate.Value.AddDays(1));
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet cmdDataSet = new DataSet();
                adapter.Fill(cmdDataSet);
                if (cmdDataSet.Tables[0].Rows.Count > 0) {
                    for (int i = 0; i < cmdDataSet.Tables[0].Rows.Count; i++) {
                        var GridPickupInvoice = new GridPickupInvoice();

                        GridPickupInvoice.PID = Convert.ToInt32(cmdDataSet.Tables[0].Rows[i]["PID"]);

                        // InvoiceGuid is the key getInvoiceDetailsFromDB uses to find this
                        // invoice's items.
                        GridPickupInvoice.InvoiceGuid = new Guid(cmdDataSet.Tables[0].Rows[i]["ID"].ToString());

                        GridPickupInvoice.SplitPieces = Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["SplitPieces"]);

                        // Sum of the three deposit columns, kept locally because the amount column
                        // and the grand total both use it when Amount is zero.
                        var depositAmountGrid = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["DepositCash"]) + Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["DepositCheck"])
                            + Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["DepositCredit"]);

                        GridPickupInvoice.Prepaid = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["DepositCash"]) + Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["DepositCheck"])
                            + Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["DepositCredit"]);

                        GridPickupInvoice.Payment = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["PaymentCash"]) + Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["PaymentCheck"])
                            + Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["PaymentCredit"]);

                        // The newline makes this a two-line cell, matching the two-line date,
                        // pieces and amount cells.
                        GridPickupInvoice.InvoiceNoStatus = cmdDataSet.Tables[0].Rows[i]["InvoiceNo"].ToString() + "\n";

                        // Text comparison with invoiceNo; when several rows match, the last one
                        // wins.
                        if (cmdDataSet.Tables[0].Rows[i]["InvoiceNo"].ToString() == this.invoiceNo)
                        {
                            this.Page_SelectedIndex = i;
                        }
                        // The first line is the drop date as MM/dd. The second line gets the
                        // pickup date in the same format only when PickupDate is set, and is
                        // otherwise empty.
                        GridPickupInvoice.DropDateDueDate = Convert.ToDateTime(cmdDataSet.Tables[0].Rows[i]["DropDate"]).ToString("MM/dd") + "\n";

                        if (cmdDataSet.Tables[0].Rows[i]["PickupDate"] != System.DBNull.Value)
                        {
                            GridPickupInvoice.DropDateDueDate = GridPickupInvoice.DropDateDueDate + Convert.ToDateTime(cmdDataSet.Tables[0].Rows[i]["PickupDate"]).ToString("MM/dd");
                        }

                        // One Rack query per invoice row, keyed by the invoice number.
                        GridPickupInvoice.RackNo = this.getRackNos(cmdDataSet.Tables[0].Rows[i]["InvoiceNo"].ToString());

                        

                        // With split pieces, the cell shows total pieces over pieces left after
                        // the split; e.g. Pieces 10 and SplitPieces 4 give "10\n6". Without a
                        // split, only the total is shown.
                        if (Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["SplitPieces"]) != 0) {
                            GridPickupInvoice.PiecesRemaining = cmdDataSet.Tables[0].Rows[i]["Pieces"].ToString() + "\n" + (Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["Pieces"]) - Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["SplitPieces"])).ToString();
                            itemCount = itemCount + Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["Pieces"]) - Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["SplitPieces"]);
                        }
                        else {
                            GridPickupInvoice.PiecesRemaining = cmdDataSet.Tables[0].Rows[i]["Pieces"].ToString();
                            itemCount = itemCount + Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["Pieces"]);
                        }


                        if (cmdDataSet.Tables[0].Rows[i]["Amount"].ToString() == cmdDataSet.Tables[0].Rows[i]["Balance"].ToString())
                        {
                            GridPickupInvoice.AmountBalance = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                            
                        // When Amount is zero, the top line shows the deposit total instead;
                        // either way the second line is Balance. E.g. Amount 0, deposits 20.00 + 0
                        // + 5.00 and Balance 0 give "   25.00\n    0.00", since each figure is
                        // padded to eight characters.
                        if (Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Amount"]) == 0)
                        {
                            GridPickupInvoice.AmountBalance = depositAmountGrid.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n" + Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Balance"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                        }
                        else
                        {
                            GridPickupInvoice.AmountBalance = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n" + Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Balance"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                        }
                            
                        checkBalance = checkBalance + Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Balance"]);


                        // Voided invoices are left out of the grand total. Every other invoice
                        // adds its amount, or its deposits when the amount is zero, matching the
                        // figure shown in the amount column.
                        if (!Convert.ToBoolean(cmdDataSet.Tables[0].Rows[i]["Voided"]))
                        {
                            depositAmount = depositAmount + (Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Amount"]) == 0 ? depositAmountGrid : Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Amount"]));
                        }

                        // The raw numbers are kept alongside the display strings, and the status
                        // block below compares these values.
                        GridPickupInvoice.Balance = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Balance"]);

                        GridPickupInvoice.Amount = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Amount"]);

                        GridPickupInvoice.RemainPieces = Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["RemainPieces"]);

                        GridPickupInvoice.Subtotal = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["SubTotal"]);

                        GridPickupInvoice.Discount = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Discount"]);

                        GridPickupInvoice.Tax = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["Tax"]);

                        GridPickupInvoice.Env = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[i]["EnvCharge"]);

                        GridPickupInvoice.TotalPcs = Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["Pieces"]);

                        // PickUpDate is never null after this: it is empty text for invoices not
                        // picked up, otherwise the short date and time in the current culture. The
                        // status check relies on this when it calls ToString on it.
                        if (Convert.IsDBNull(cmdDataSet.Tables[0].Rows[i]["PickupDate"]) == true)
                        {
                            GridPickupInvoice.PickUpDate = "";
                        }

                        else if (Convert.IsDBNull(cmdDataSet.Tables[0].Rows[i]["PickupDate"]) == false)
                        {
                            GridPickupInvoice.PickUpDate = Convert.ToDateTime(cmdDataSet.Tables[0].Rows[i]["PickupDate"]).ToShortDateString() + " " +
                                                            Convert.ToDateTime(cmdDataSet.Tables[0].Rows[i]["PickupDate"]).ToShortTimeString();
                        }
                            

                        // Unlike the MM/dd column, this holds the full short date and time in the
                        // current culture.
                        GridPickupInvoice.DropOffDate = Convert.ToDateTime(cmdDataSet.Tables[0].Rows[i]["DropDate"]).ToShortDateString() + " " + Convert.ToDateTime(cmdDataSet.Tables[0].Rows[i]["DropDate"]).ToShortTimeString();

                        GridPickupInvoice.DropEmployee = Convert.ToString(cmdDataSet.Tables[0].Rows[i]["DropEmpID"]);

                        GridPickupInvoice.PickupEmployee = Convert.ToString(cmdDataSet.Tables[0].Rows[i]["PickupEmpID"]);

                        // A positive DepositType takes precedence over PaymentType. PayKinds is 1
                        // when the pay type came from DepositType, 2 when it came from
                        // PaymentType, and 0 when neither is positive, in which case PayTypeString
                        // is not assigned here.
                        if (Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["DepositType"]) > 0)
                        {
                            GridPickupInvoice.PayKinds = 1;

                            GridPickupInvoice.PayType = Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["DepositType"]);
                            GridPickupInvoice.PayTypeString = convertPayTypeToString(GridPickupInvoice.PayType);
                        }
                        else if (Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["PaymentType"]) > 0)
                        {
                            GridPickupInvoice.PayKinds = 2;

                            GridPickupInvoice.PayType = Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["PaymentType"]);
                            GridPickupInvoice.PayTypeString = convertPayTypeToString(GridPickupInvoice.PayType);
                        }
                        else
                        {
                            GridPickupInvoice.PayKinds = 0;
                            GridPickupInvoice.PayType = 0;
                        }

                        GridPickupInvoice.Version = Convert.ToInt16(cmdDataSet.Tables[0].Rows[i]["EditVersion"]);

                        #region CHECK STATUS

                        // The checks run in order and the first match wins. No remaining pieces
                        // with a positive balance gives "1". A deposit-sourced pay type with no
                        // pickup date and zero balance gives "9". A non-zero balance below the
                        // amount gives "8", and anything else gives "0". E.g. Amount 30, Balance
                        // 10 and RemainPieces 2 give "8", while RemainPieces 0 with Balance 10
                        // gives "1".
                        if (GridPickupInvoice.RemainPieces == 0 && GridPickupInvoice.Balance > 0)
                        {
                            GridPickupInvoice.InvoiceStatus = "1"; // 리텐션
                        }
                        else if (GridPickupInvoice.PayKinds == 1 && 
                                                (string.IsNullOrEmpty(GridPickupInvoice.PickUpDate.ToString()) == true
                                                && GridPickupInvoice.Balance == 0))
                        {
                            GridPickupInvoice.InvoiceStatus = "9"; //인보이스 생성
                        }
                        else if (GridPickupInvoice.Amount > GridPickupInvoice.Balance && GridPickupInvoice.Balance != 0)
                        {
                            GridPickupInvoice.InvoiceStatus = "8"; //부분 페이먼트
                        }

                        else
                        { 
                            GridPickupInvoice.InvoiceStatus = "0";
                        }
                        #endregion

                        // Voiding overrides the computed status. The pickup columns are reused to
                        // show when and by whom the invoice was voided, and the pickup date is
                        // kept if VoidDate is empty.
                        if (Convert.ToBoolean(cmdDataSet.Tables[0].Rows[i]["Voided"]) == true)
                        {
                            GridPickupInvoice.InvoiceStatus = "VOIDED";

                            if (cmdDataSet.Tables[0].Rows[i]["VoidDate"] != DBNull.Value)
                                GridPickupInvoice.PickUpDate = Convert.ToDateTime(cmdDataSet.Tables[0].Rows[i]["VoidDate"]).ToShortDateString() + " " + Convert.ToDateTime(cmdDataSet.Tables[0].Rows[i]["VoidDate"]).ToShortTimeString();
                            GridPickupInvoice.PickupEmployee = Convert.ToString(cmdDataSet.Tables[0].Rows[i]["VoidEmpID"]);
                        }

                        this.gridPickupInvoices.Add(GridPickupInvoice);                       
                    }
                }
                cnn.Close();

                // Formatted with the invariant culture, so e.g. 125.5 shows as "$125.50" whatever
                // the machine culture.
                lblGrandTotalAmout.Content = "$" + depositAmount.ToString("0.00", CultureInfo.InvariantCulture);

                // Runs after every row is added, so voided rows show "VOIDED" in the rack column
                // in place of their rack numbers.
                foreach (Model.GridPickupInvoice Inv in gridPickupInvoices)
                {
                    if (Inv.InvoiceStatus == "VOIDED")
                    {
                        Inv.RackNo = "VOIDED";
                    }
                }
            }
            catch(Exception ex) {
                // A failure at any row stops the load. Rows added before it stay in the grid, and
                // the grand total label keeps its previous text because it is only set after the
                // loop.
                GlobalModules.writeMessageToFile(" History - findPickupList_Display() : " + ex.Message.ToString());
                MessageBox.Show(" History - findPickupList_Display() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps the stored pay-type codes to labels: 1 Cash, 2 Card, 3 Check and 10 Account; any
        /// other code returns an empty string.
        /// </summary>
        private string convertPayTypeToString(int parPayType)
        {
            string returnString = "";
            try
            {
                switch (parPayType)
                {
                    case 1:
                        returnString = "Cash";
                        break;
                    case 2:
                        returnString = "Card";
                        break;
                    case 3:
                        returnString = "Check";
                        break;
                    case 10:
                        returnString = "Account";
                        break;
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
            }

            return returnString;
        }

        private void getInvoiceDetailsFromDB() {
            // Row i of grdInventory is paired with gridPickupInvoices[i], so the grid must list
            // that collection in the same order and count. For each invoice, it reads the
            // InvoiceItem rows, then each item's active InvoiceItemDetails rows as its options.
            // Items are appended to slipItems without clearing it first, so a second call adds the
            // same items again.
            try {
                SqlConnection cnn = new SqlConnection(this.connectionString);
                if (grdInventory.Items.Count > 0) {
                    for (int i = 0; i < grdInventory.Items.Count; i++) {
                        // Filters by the invoice Guid as text; each item's own ID then keys the
                        // options query below.
                        SqlCommand cmd = new SqlCommand("Select * From InvoiceItem where ( InvoiceID = '" + gridPickupInvoices[i].InvoiceGuid.ToString() + "');", cnn) {
                            CommandType = CommandType.Text
                        };
                        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                        DataSet cmdDataSet = new DataSet();
                        adapter.Fill(cmdDataSet);

                        if (cmdDataSet.Tables[0].Rows.Count > 0) {
                            for (int j = 0; j < cmdDataSet.Tables[0].Rows.Count; j++) {
                                SlipItem slipItem = new SlipItem();
                                slipItem.ID = new Guid(cmdDataSet.Tables[0].Rows[j]["ID"].ToString());
                                slipItem.InvoiceID = new Guid(cmdDataSet.Tables[0].Rows[j]["InvoiceID"].ToString());
                                slipItem.InvoiceNo = Convert.ToString(cmdDataSet.Tables[0].Rows[j]["InvoiceNo"]);
                                slipItem.ItemDescription = Convert.ToString(cmdDataSet.Tables[0].Rows[j]["ItemDescription"]);
                                slipItem.ItemCode = Convert.ToString(cmdDataSet.Tables[0].Rows[j]["ItemCode"]);
                                slipItem.Quantity = Convert.ToInt32(cmdDataSet.Tables[0].Rows[j]["Quantity"]);
                                slipItem.Pieces = Convert.ToInt32(cmdDataSet.Tables[0].Rows[j]["Pieces"]);
                                slipItem.Subtotal = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[j]["Subtotal"]);
                                slipItem.SubtotalButAL = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[j]["SubtotalButAL"]);
                                slipItem.SubtotalAL = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[j]["SubtotalAL"]);
                                slipItem.ALCode = Convert.ToInt32(cmdDataSet.Tables[0].Rows[j]["ALCode"]);
                                slipItem.Discount = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[j]["Discount"]);
                                slipItem.FinalPrice = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[j]["FinalPrice"]);
                                slipItem.Tax = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[j]["Tax"]);
                                slipItem.SerialNo = Convert.ToInt16(cmdDataSet.Tables[0].Rows[j]["SerialNo"]);
                                slipItem.Payment = Convert.ToDecimal(cmdDataSet.Tables[0].Rows[j]["Payment"]);
                                slipItem.PickupEmpID = Convert.ToInt32(cmdDataSet.Tables[0].Rows[j]["PickupEmpID"]);
                                slipItem.RemainPieces = Convert.ToInt32(cmdDataSet.Tables[0].Rows[j]["RemainPieces"]);
                                slipItem.IsFuturePrice = Convert.ToBoolean(cmdDataSet.Tables[0].Rows[j]["IsFuturePrice"]);
                                slipItem.IsPictureTaken = Convert.ToBoolean(cmdDataSet.Tables[0].Rows[j]["IsPictureTaken"]);
                                slipItem.IsSplit = Convert.ToBoolean(cmdDataSet.Tables[0].Rows[j]["IsSplit"]);
                                slipItem.WorkCode = Convert.ToInt32(cmdDataSet.Tables[0].Rows[j]["WorkCode"]);
                                // Marks the item as not changed since it was loaded.
                                slipItem.Updated = false;

                                // Created before the options query, so an item with no active
                                // options gets an empty list rather than null.
                                slipItem.listSlipItemOptions = new List<SlipItemOption>();

                                // Only option rows with Active set to true are attached to the
                                // item.
                                SqlCommand cmd2 = new SqlCommand("Select * From InvoiceItemDetails where ( InvoiceItemId = '" + slipItem.ID.ToString() + "') and Active = 'True';", cnn) {
                                    CommandType = CommandType.Text
                                };
                                SqlDataAdapter adapter2 = new SqlDataAdapter(cmd2);
                                DataSet cmdDataSet2 = new DataSet();
                                adapter2.Fill(cmdDataSet2);
                                for (int k = 0; k < cmdDataSet2.Tables[0].Rows.Count; k++) {
                                    SlipItemOption slipItemOption = new SlipItemOption();

                                    slipItemOption.InvoiceItemID = slipItem.ID;
                                    slipItemOption.ItemSerialNo = Convert.ToInt32(cmdDataSet2.Tables[0].Rows[k]["ItemSerialNo"]);
                                    slipItemOption.ItemOptionID = Convert.ToInt32(cmdDataSet2.Tables[0].Rows[k]["ItemOptionID"]);
                                    slipItemOption.Description = Convert.ToString(cmdDataSet2.Tables[0].Rows[k]["Description"]);
                                    slipItemOption.Quantity = Convert.ToInt32(cmdDataSet2.Tables[0].Rows[k]["Quantity"]);
                                    slipItemOption.Comment = Convert.ToString(cmdDataSet2.Tables[0].Rows[k]["Comment"]);
                                    slipItemOption.Subtotal = Convert.ToDecimal(cmdDataSet2.Tables[0].Rows[k]["Subtotal"]);
                                    slipItemOption.IsStarch = Convert.ToBoolean(cmdDataSet2.Tables[0].Rows[k]["IsStarch"]);
                                    slipItemOption.IsAlteration = Convert.ToBoolean(cmdDataSet2.Tables[0].Rows[k]["IsAlteration"]);
                                    slipItemOption.CreateDate = Convert.ToDateTime(cmdDataSet2.Tables[0].Rows[k]["CreateDate"]);
                                    slipItemOption.CreateEmpID = Convert.ToInt32(cmdDataSet2.Tables[0].Rows[k]["CreateEmpID"]);
                                    slipItemOption.isFuturePrice = Convert.ToBoolean(cmdDataSet2.Tables[0].Rows[k]["IsFuturePrice"]);
                                    slipItemOption.Pieces = Convert.ToInt32(cmdDataSet2.Tables[0].Rows[k]["Pieces"]);

                                    slipItem.listSlipItemOptions.Add(slipItemOption);
                                }
                                slipItems.Add(slipItem);
                            }
                        }
                    }
                }
            }
            catch(Exception ex) {
                // A failure stops the walk; items already appended stay in slipItems.
                GlobalModules.writeMessageToFile("History - getInvoiceDetailsFromDB() : " + ex.Message.ToString());
                MessageBox.Show("History - getInvoiceDetailsFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// 인보이스 번호로 렉 번호를 반환합니다.
        /// </summary>
        /// <param name="parInvoiceNo"></param>
        /// <returns></returns>
        private string getRackNos(string parInvoiceNo) {
            // Builds the rack label for one invoice from its active Rack rows. Each rack number is
            // upper-cased and stripped of a leading "%R", and the numbers are joined with "/" with
            // a line break after the second one. The result is empty when there are no rows.
            string returnRackNos = "";
            try {
                SqlConnection cnn = new SqlConnection(this.connectionString);
                SqlCommand cmd = new SqlCommand("SELECT *  From Rack Where InvoiceNo = @InvoiceNo and Active = 'True' ", cnn) {
                    CommandType = CommandType.Text
                };
                // A null invoice number is sent as DBNull; the equality test then matches no rows,
                // and the method returns an empty string.
                cmd.Parameters.AddWithValue("@InvoiceNo", (object)parInvoiceNo ?? DBNull.Value);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet cmdDataSet = new DataSet();
                adapter.Fill(cmdDataSet);
                if (cmdDataSet.Tables[0].Rows.Count > 0) {
                    for (int i = 0; i < cmdDataSet.Tables[0].Rows.Count; i++) {
                        string rackNo = cmdDataSet.Tables[0].Rows[i]["RackNo"].ToString();
                        rackNo = rackNo.ToUpper();
                        // Upper-casing first means a lower-case prefix is stripped too; e.g.
                        // "%r12" becomes "%R12", then "12". A value shorter than two characters is
                        // kept as it is.
                        if (rackNo.Length >= 2 && rackNo.Substring(0, 1) == "%" && rackNo.Substring(1, 1) == "R") {
                            rackNo = rackNo.Substring(2);
                        }
                        // Traced with racks "12", "A3", "B4" and "C5": i=0 gives "/12", i=1 gives
                        // "/12/A3/\n", i=2 gives "/12/A3/\nB4", and i=3 gives "/12/A3/\nB4/C5".
                        // The trim below then removes the leading slash, giving "12/A3/\nB4/C5".
                        if (i == 1) {
                            returnRackNos = returnRackNos + "/" + rackNo + "/\n";
                        }
                        else if (i == 2) {
                            returnRackNos += rackNo;
                        }
                        else {
                            returnRackNos = returnRackNos + "/" + rackNo;
                        }
                    }
                    // Trims at most one slash at each end. With one rack, "/12" becomes "12". With
                    // two, "/12/A3/\n" becomes "12/A3/\n", where the last character is the line
                    // break, so the trailing slash stays.
                    if (returnRackNos.Substring(0, 1) == "/") {
                        returnRackNos = returnRackNos.Remove(0, 1);
                    }
                    if (returnRackNos.Substring(returnRackNos.Length - 1) == "/") {
                        returnRackNos = returnRackNos.Remove(returnRackNos.Length - 1, 1);
                    }
                }
                cnn.Close();
            }
            catch(Exception ex) {
                GlobalModules.writeMessageToFile("RackEntry - getRackNos() : " + ex.Message.ToString());
                MessageBox.Show("RackEntry - getRackNos() : " + ex.Message.ToString());
            }
            // On an error, it returns whatever was built before the failure, which may be empty or
            // partial.
            return returnRackNos;
        }
        private AForge.Video.DirectShow.FilterInfoCollection videoDevices;

        /// <summary>
        /// Scrolls grdInventory up by one page. The ScrollViewer is looked up inside the grid on
        /// first use and cached in _scrollViewer, and the click does nothing when none is found.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e) {
            if (this._scrollViewer == null) {
                this._scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(this.grdInventory);
            }
            if (this._scrollViewer == null) {
                return;
            }
            this._scrollViewer.PageUp();
        }
    }
}
