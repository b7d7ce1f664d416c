/*
 * Shows one customer's invoice history and keeps the item details of those invoices in memory. The
 * constructor that takes a customer ID builds the connection string first and then loads the
 * customer record, because every later query opens its connection from that string. When the
 * control loads, it sets the date range and fills GridPickupInvoices with one formatted row per
 * invoice. Only after that does it read the items and options of those invoices into slipItems.
 * The parameterless constructor only creates the XAML components, and sets neither the connection
 * string nor the customer.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Controls.Primitives;
using MainModule.Model;
using MainModule.Common;
using System.Windows.Threading;
using System.Globalization;
using AForge.Video.DirectShow;
using AForge.Video;
using WebCam_Capture;
using Application = System.Windows.Application;

namespace MainModule.Royal.More
{
    public partial class HistoryR : UserControl
    {
        #region Variables

        /// <summary>
        /// Set to true in the Loaded handler just before the first invoice list is filled; no
        /// reader of it appears here.
        /// </summary>
        private bool boAlreadyShown = false;

        /// <summary>
        /// Starts empty and is built by appending in setDBConnetionInfoString; every SqlConnection
        /// in this control is created from it.
        /// </summary>
        private string connectionString = "";

        /// <summary>
        /// Shown in lblName when the control loads; the ID constructor does not set it, so the
        /// caller must set it through CustomerName.
        /// </summary>
        private string customerName;
        /// <summary>
        /// Set by the ID constructor after the customer record is read, and passed to
        /// findPickupList_Display on load.
        /// </summary>
        private int customerID;

        public string CustomerName
        {
            get { return this.customerName; }
            set { this.customerName = value; }
        }

        public int CustomerID
        {
            get { return this.customerID; }
            set { this.customerID = value; }
        }
        private string customerPhoneNo;
        private string customerAddress;
        private string[] selectInvoice;
        private string customerCredit;

        public string CustomerPhoneNo
        {
            get { return this.customerPhoneNo; }
            set { this.customerPhoneNo = value; }
        }

        public string CustomerAddress
        {
            get { return this.customerAddress; }
            set { this.customerAddress = value; }
        }
        public string[] SelectInvoice
        {
            get { return this.selectInvoice; }
            set { this.selectInvoice = value; }
        }

        public string CustomerCredit
        {
            get { return this.customerCredit; }
            set { this.customerCredit = value; }
        }
        /// <summary>
        /// Compared with each loaded invoice's InvoiceNo text to choose which grid row is selected
        /// after loading.
        /// </summary>
        private string invoiceNo;
        public string InvoiceNo
        {
            get { return this.invoiceNo; }
            set { this.invoiceNo = value; }
        }

        public int FromScreen { get; set; }

        /// <summary>
        /// Created in the ID constructor and filled by getCustomerInfoUsingID; the Loaded handler
        /// reads its Credit for lblCredit.
        /// </summary>
        private CustomerSimply customer;

        int Page_invoiceID;
        int Page_InvoiceNo;
        string Page_InvoiceComment = "";
        int Page_intLaundryPcs;
        int Page_intShirtPcs;
        bool Page_boBox;
        Slip slip;
        private Guid SlipGuid;
        private Guid SlipItemGuid;
        List<SlipItem> slipItemsForReprint;
        ScrollViewer _scrollViewer;
        /// <summary>
        /// Flat list of the items of every listed invoice; created fresh in the Loaded handler, and
        /// getInvoiceDetailsFromDB only appends to it.
        /// </summary>
        private List<SlipItem> slipItems;
        /// <summary>
        /// Holds one entry per invoice row returned by the history query, in InvoiceNo order; it is
        /// cleared at the start of each refill.
        /// </summary>
        private ObservableCollection<GridPickupInvoice> gridPickupInvoices = new ObservableCollection<GridPickupInvoice>();
        public ObservableCollection<GridPickupInvoice> GridPickupInvoices
        {
            get { return this.gridPickupInvoices; }
            set { this.gridPickupInvoices = value; }
        }
        private ObservableCollection<GridItem> gridItemDetails = new ObservableCollection<GridItem>();
        public ObservableCollection<GridItem> GridItemDetails
        {
            get { return this.gridItemDetails; }
            set { this.gridItemDetails = value; }
        }
        private List<GridItem> gridItems = new List<GridItem>();
        string Page_ShirtBodyString = "";
        /// <summary>
        /// -1 means no match; findPickupList_Display stores the result-set index of the row whose
        /// InvoiceNo equals invoiceNo. That index equals the collection index, because every row is
        /// added.
        /// </summary>
        int Page_SelectedIndex = -1;
        int Page_NoShirtTag;
        int Page_NODCTag;
        int Page_DryCleaningPcs;
        int Page_LaundryPcs;
        int Page_ShirtPcs;
        int Page_HHPcs;
        int Page_PressPcs;
        int Page_AlterationPcs;
        int Page_HouseHoldPcs;
        int Page_OthersPcs;
        int Page_WashFoldPcs;

        int intNoStarch;
        int intLgtStarch;
        int intMedStarch;
        int intHvyStarch;
        int intExtHvyStarch;


        int Page_intHHPcs;
        bool boDelivery;
        /// <summary>
        /// Taken from SettingInfo.InvoicePrinterName in the ID constructor.
        /// </summary>
        string PrinterName = "";

        private FilterInfoCollection videoDevices;

        #endregion

        #region intializeComponent
        /// <summary>
        /// Creates only the XAML components, without a connection string or customer object, so the
        /// queries in this control need the other constructor.
        /// </summary>
        public HistoryR()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: the connection string must exist before the customer query, and the
        /// customer object before getCustomerInfoUsingID writes into it.
        /// </summary>
        public HistoryR(int parCustomerID)
        {
            InitializeComponent();

            setDBConnetionInfoString();
            customer = new CustomerSimply();
            getCustomerInfoUsingID(parCustomerID);
            customerID = parCustomerID;
            PrinterName = SettingInfo.InvoicePrinterName;
        }
        #endregion
        #region Load, Closed UserControl
        /// <summary>
        /// Runs the environment-label check, sets the date range, fills the invoice list and then
        /// loads the items. The details step walks the grid rows, so it must come after the list
        /// fill.
        /// </summary>
        private void HistoryRUI_Loaded(object sender, RoutedEventArgs e)
        {
            checkEnvFromDB();

            // The picture button stays visible only when Options.WebCamera equals 9.
            if (Options.WebCamera != 9) this.btnViewPictures.Visibility = Visibility.Hidden;

            this.lblName.Content = customerName;
            this.dpTo.SelectedDate = DateTime.Now.Date;
            // Sets the date range. To is today, and From is day 1 of the current month minus 12
            // months, or minus 60 months when the upper-cased business name contains ELEN. For
            // example, any day in month M gives From as day 1 of month M one year earlier.
            DateTime now = DateTime.Today;
            DateTime firstOfMonth = new DateTime(now.Year, now.Month, 1);
            if (BusinessInfo.BusinessName.ToUpper().Contains("ELEN"))
                this.dpFrom.SelectedDate = firstOfMonth.AddMonths(-60).Date;
            else
                this.dpFrom.SelectedDate = firstOfMonth.AddMonths(-12).Date;
            boAlreadyShown = true;
            // The dates must be set before this call, because findPickupList_Display reads dpFrom
            // and dpTo through SelectedDate.Value.
            findPickupList_Display(customerID);

            // Replaced before the details load so that the items of the listed invoices are the
            // only ones in it.
            slipItems = new List<SlipItem>();

            getInvoiceDetailsFromDB();

            scrollToBottom();

            this.rbAll.IsChecked = true;

            // Selects the invoice matching InvoiceNo only when the list fill found it.
            if(Page_SelectedIndex!=-1)
            {
                grdInventory.SelectedIndex = Page_SelectedIndex;
            }

            this.lblRackNos.Visibility = Visibility.Hidden;

            this.btnPrintWholesale.Visibility = Visibility.Hidden;
            this.btnSetLastWeek.Visibility = Visibility.Hidden;

            // With Options.Version 1, lblUnpickup gets a two-line caption.
            if (Options.Version == 1)
                this.lblUnpickup.Content = "  Cashout\nCorrection";
            this.btnCreditHistory.Visibility = Visibility.Visible;
            // Shows the credit text already formatted with two decimals by getCustomerInfoUsingID.
            this.lblCredit.Content = customer.Credit;

            // displayFreeTimesMark is called only when the upper-cased business name contains
            // FAMILY WASH.
            if (BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH")) displayFreeTimesMark();
            if (BusinessInfo.BusinessName.ToUpper().Contains("NORTHPORT"))
            {
                this.btnchagePickupDate.Visibility = Visibility.Visible;
            }
            else
            {
                this.btnchagePickupDate.Visibility = Visibility.Visible;

            } 
        }
        #endregion
        #region search Customer
        /// <summary>
        /// Runs one parameterized query for an active customer with this ID and copies row 0 into
        /// the customer object. If no active row matches, Rows[0] throws. The catch block logs and
        /// shows the message, and the customer keeps whatever fields were already set.
        /// </summary>
        private void getCustomerInfoUsingID(int parCustomerID)
        {
            try
            {
                string custom = "";
                SqlConnection myConn = new SqlConnection(connectionString);
                SqlCommand selectCommand = new SqlCommand("Select * From Customer where ( Active = 'True' ) and ID=@ID", myConn);
                selectCommand.CommandType = CommandType.Text;
                selectCommand.Parameters.AddWithValue("@ID", parCustomerID);
                SqlDataAdapter custDA = new SqlDataAdapter(selectCommand);
                DataSet custDS = new DataSet();
                custDA.Fill(custDS);
                customer.ID = Convert.ToInt32(custDS.Tables[0].Rows[0]["ID"]);
                // Joins the address parts as "Address Address2, City State Zipcode"; an empty
                // Address2 leaves two spaces before the comma.
                customer.Address = custDS.Tables[0].Rows[0]["Address"].ToString() + " " + custDS.Tables[0].Rows[0]["Address2"].ToString() + ", " + custDS.Tables[0].Rows[0]["City"].ToString() + " " + custDS.Tables[0].Rows[0]["State"].ToString() + " " + custDS.Tables[0].Rows[0]["Zipcode"].ToString();
                customer.Delivery = custDS.Tables[0].Rows[0]["Delivery"].ToString();
                customer.EMail = custDS.Tables[0].Rows[0]["EMail"].ToString();
                customer.FirstName = custDS.Tables[0].Rows[0]["FirstName"].ToString();
                customer.LastName = custDS.Tables[0].Rows[0]["LastName"].ToString();
                customer.PhoneArea = custDS.Tables[0].Rows[0]["PhoneArea"].ToString();
                customer.PhoneMid = custDS.Tables[0].Rows[0]["PhoneMid"].ToString();
                customer.PhoneLast = custDS.Tables[0].Rows[0]["PhoneLast"].ToString();
                customer.StarchInfo = custDS.Tables[0].Rows[0]["StarchInfo"].ToString();
                customer.YTD = custDS.Tables[0].Rows[0]["YTD"].ToString();
                customer.Account = custDS.Tables[0].Rows[0]["Account"].ToString();
                customer.DiscountDC = Convert.ToInt16(custDS.Tables[0].Rows[0]["DiscountDC"]);
                customer.DiscountLD = Convert.ToInt16(custDS.Tables[0].Rows[0]["DiscountLD"]);
                customer.DiscountAL = Convert.ToInt16(custDS.Tables[0].Rows[0]["DiscountAL"]);
                customer.DiscountPO = Convert.ToInt16(custDS.Tables[0].Rows[0]["DiscountPO"]);
                customer.DiscountOT = Convert.ToInt16(custDS.Tables[0].Rows[0]["DiscountOT"]);
                customer.DiscountShirt = Convert.ToInt16(custDS.Tables[0].Rows[0]["DiscountShirt"]);
                customer.DiscountShirtAmt = Convert.ToDecimal(custDS.Tables[0].Rows[0]["DiscountShirt"]);
                customer.DiscountFrom = Convert.ToDateTime(custDS.Tables[0].Rows[0]["DiscountFrom"]);
                customer.DiscountTo = Convert.ToDateTime(custDS.Tables[0].Rows[0]["DiscountTo"]);
                customer.PopupNote = Convert.ToString(custDS.Tables[0].Rows[0]["PopupNote"]) ?? "";
                customer.InvoiceNote = Convert.ToString(custDS.Tables[0].Rows[0]["InvoiceNote"]) ?? "";
                // Formats with the invariant culture, so a stored 12.5 becomes "12.50" whatever
                // the machine's regional settings.
                customer.Credit = Convert.ToDecimal(custDS.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
                myConn.Close();
                if (customer.Account == "1") custom += "A ";
                if (customer.Delivery == "True") custom += "D ";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Appends Password, User Id, the fixed Initial Catalog and the Data Source to
        /// connectionString. SQL Server takes "host,port" as the server address, so host H and port
        /// P give "Data Source=H,P".
        /// </summary>
        private void setDBConnetionInfoString()
        {

            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }
        /// <summary>
        /// Hides both environment labels, then shows them if any ItemGroup row has an EnvRate above
        /// zero. An empty table or all-zero rates leave them hidden.
        /// </summary>
        private void checkEnvFromDB() 
        {
            try
            {
                lblEnv.Visibility = Visibility.Hidden;
                lblEnv0.Visibility = Visibility.Hidden;
                SqlConnection myConn = new SqlConnection(connectionString);

                SqlCommand selectCommand = new SqlCommand("Select * From ItemGroup;", myConn);
                selectCommand.CommandType = CommandType.Text;
                SqlDataAdapter itemgroupDA = new SqlDataAdapter(selectCommand);
                DataSet itemgroupDS = new DataSet();
                itemgroupDA.Fill(itemgroupDS);
                if (itemgroupDS.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < itemgroupDS.Tables[0].Rows.Count; i++)
                    {
                        // A NULL EnvRate makes Convert.ToDecimal throw, and the catch shows the
                        // exception.
                        if (Convert.ToDecimal(itemgroupDS.Tables[0].Rows[i]["EnvRate"]) > 0)
                        {
                            lblEnv.Visibility = Visibility.Visible;
                            lblEnv0.Visibility = Visibility.Visible;
                            // One positive rate is enough, so the scan stops at the first one.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds GridPickupInvoices for one customer and date range, and formats each invoice
        /// into two-line cells. It also sums amounts and zero-pay values for the total labels.
        /// </summary>
        private void findPickupList_Display(int parCustomerID)
        {
            decimal totalBalanceAmount = 0;
            decimal totalAmount = 0;
            decimal totalZeroPay = 0;
            int totalPcs = 0;
            string condition = "";

            // The filter text is fixed, never user input. Drop keeps invoices without a
            // PickupDate, Pickup keeps those with one, and All or no checked button adds nothing.
            if (rbAll.IsChecked == true)
            {
                condition = "";
            }
            else if (rbDrop.IsChecked == true)
            {
                condition = " and PickupDate IS NULL ";
            }
            else if (rbPickup.IsChecked == true)
            {
                condition = " and PickupDate IS Not NULL";
            }

            try
            {
                // Cleared before the query, so a failed query leaves the grid empty or holding
                // only the rows added before the failure.
                gridPickupInvoices.Clear();

                SqlConnection myConn = new SqlConnection(connectionString);

                // Keeps only non-voided, final-version invoices of this customer whose DropDate
                // falls in the range, ordered by InvoiceNo.
                SqlCommand selectCommand = new SqlCommand("Select * From Invoice where ( Invoice.CustomerID = @CustomerID )  and ( Invoice.Voided = 'False'  and Invoice.FinalVersion = 'True' ) and  ( Invoice.DropDate Between @DropFrom and @DropTo) " + condition + " order by Invoice.InvoiceNo;", myConn);
                selectCommand.CommandType = CommandType.Text;
                selectCommand.Parameters.AddWithValue("@CustomerID", parCustomerID);
                selectCommand.Parameters.AddWithValue("@DropFrom", dpFrom.SelectedDate.Value);
                // The picker gives midnight, so adding one day takes in drops at any time on the
                // To day. BETWEEN is inclusive, so a drop at exactly the next midnight also
                // counts.
                selectCommand.Parameters.AddWithValue("@DropTo", dpTo.SelectedDate.Value.AddDays(1));

                SqlDataAdapter pickupDA = new SqlDataAdapter(selectCommand);
                DataSet pickupDS = new DataSet();
                pickupDA.Fill(pickupDS);
                if (pickupDS.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < pickupDS.Tables[0].Rows.Count; i++)
                    {
                        GridPickupInvoice newPickupData = new GridPickupInvoice();
                        newPickupData.PID = Convert.ToInt32(pickupDS.Tables[0].Rows[i]["PID"]);
                        

                        newPickupData.InvoiceGuid = new Guid(pickupDS.Tables[0].Rows[i]["ID"].ToString());
                        newPickupData.SplitPieces = Convert.ToInt16(pickupDS.Tables[0].Rows[i]["SplitPieces"]);

                        // The trailing newline makes the invoice number the first line of a
                        // two-line cell.
                        newPickupData.InvoiceNoStatus = pickupDS.Tables[0].Rows[i]["InvoiceNo"].ToString() + "\n";

                        if (pickupDS.Tables[0].Rows[i]["InvoiceNo"].ToString() == invoiceNo)
                        {
                            Page_SelectedIndex = i;
                        }

                        // First line is the drop date as MM/dd, and the second is the pickup date
                        // only when one is stored.
                        newPickupData.DropDateDueDate = Convert.ToDateTime(pickupDS.Tables[0].Rows[i]["DropDate"]).ToString("MM/dd") + "\n";

                        if (!(pickupDS.Tables[0].Rows[i]["PickupDate"] == DBNull.Value))
                            newPickupData.DropDateDueDate += Convert.ToDateTime(pickupDS.Tables[0].Rows[i]["PickupDate"]).ToString("MM/dd");

                        newPickupData.RackNo = getRackNos(pickupDS.Tables[0].Rows[i]["InvoiceNo"].ToString());
                        // For split invoices the cell shows total pieces over remaining pieces.
                        // With Pieces 10 and SplitPieces 4 it shows "10" then "6", and totalPcs
                        // grows by 6.
                        if (Convert.ToInt16(pickupDS.Tables[0].Rows[i]["SplitPieces"]) != 0)
                        {
                            newPickupData.PiecesRemaining = pickupDS.Tables[0].Rows[i]["Pieces"].ToString() + "\n" + (Convert.ToInt16(pickupDS.Tables[0].Rows[i]["Pieces"]) - Convert.ToInt16(pickupDS.Tables[0].Rows[i]["SplitPieces"])).ToString();
                            totalPcs = totalPcs + Convert.ToInt16(pickupDS.Tables[0].Rows[i]["Pieces"]) - Convert.ToInt16(pickupDS.Tables[0].Rows[i]["SplitPieces"]);
                        }
                        else
                        {
                            newPickupData.PiecesRemaining = pickupDS.Tables[0].Rows[i]["Pieces"].ToString();
                            totalPcs = totalPcs + Convert.ToInt16(pickupDS.Tables[0].Rows[i]["Pieces"]);
                        }

                        // Zero-pay is the sum of DepositZeroPay and PaymentZeroPay only when both
                        // are non-NULL. For example 1.50 and 0.75 give 2.25, and a NULL in either
                        // gives 0.
                        decimal totalZeroPayEach = 0;
                        if (pickupDS.Tables[0].Rows[i]["DepositZeroPay"] == DBNull.Value || pickupDS.Tables[0].Rows[i]["PaymentZeroPay"] == DBNull.Value)
                        {
                            totalZeroPayEach = 0;
                        }
                        else
                        {
                            totalZeroPayEach = Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["DepositZeroPay"]) + Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["PaymentZeroPay"]);
                        }

                        totalZeroPay = totalZeroPay + totalZeroPayEach;

                        newPickupData.ZeroPay = totalZeroPayEach;

                        decimal totalSurcharge = 0;

                        // The surcharge is read when Surcharge1Status is 9 or Surcharge1 holds a
                        // value; otherwise it stays 0.
                        if (Convert.ToInt32(pickupDS.Tables[0].Rows[i]["Surcharge1Status"]) == 9 || pickupDS.Tables[0].Rows[i]["Surcharge1"] != DBNull.Value)
                        {
                            totalSurcharge = Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Surcharge1"]);
                        }
                        else
                        {
                            totalSurcharge = 0;
                        }

                       
                        // Compares Amount and Balance as text. When equal, one right-aligned line
                        // of width 8 is shown. Otherwise the first line is Amount plus zero-pay
                        // plus surcharge and the second is Balance. Amount 20, zero-pay 1,
                        // surcharge 0.50 and Balance 5 give "   21.50" over "    5.00".
                        if (pickupDS.Tables[0].Rows[i]["Amount"].ToString() == pickupDS.Tables[0].Rows[i]["Balance"].ToString())
                            newPickupData.AmountBalance = Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        else
                            newPickupData.AmountBalance = ((Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Amount"]) + totalZeroPayEach + totalSurcharge).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(8) + "\n" + Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Balance"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);


                        // Both running totals use the raw Balance and Amount columns, without
                        // zero-pay or surcharge.
                        totalBalanceAmount = totalBalanceAmount + Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Balance"]);

                        totalAmount = totalAmount + Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Amount"]);

                        newPickupData.Surcharge1 = totalSurcharge;

                        newPickupData.Balance = Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Balance"]);
                        // The stored Amount includes zero-pay but not the surcharge, unlike the
                        // displayed first line.
                        newPickupData.Amount = Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Amount"]) + totalZeroPayEach;

                        newPickupData.RemainPieces = Convert.ToInt16(pickupDS.Tables[0].Rows[i]["RemainPieces"]);
                        newPickupData.Subtotal = Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["SubTotal"]);
                        newPickupData.Discount = Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Discount"]);
                        newPickupData.Tax = Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["Tax"]);
                        newPickupData.Env = Convert.ToDecimal(pickupDS.Tables[0].Rows[i]["EnvCharge"]);
                        newPickupData.TotalPcs = Convert.ToInt16(pickupDS.Tables[0].Rows[i]["Pieces"]);
                        newPickupData.DropEmployee = Convert.ToString(pickupDS.Tables[0].Rows[i]["DropEmpID"]);
                        newPickupData.PickupEmployee = Convert.ToString(pickupDS.Tables[0].Rows[i]["PickupEmpID"]);
                        newPickupData.StrCom4 = Convert.ToString(pickupDS.Tables[0].Rows[i]["StrCom4"]);
                        newPickupData.DropOffDate = Convert.ToDateTime(pickupDS.Tables[0].Rows[i]["DropDate"]).ToShortDateString() + " " + Convert.ToDateTime(pickupDS.Tables[0].Rows[i]["DropDate"]).ToShortTimeString();
                        if (Convert.IsDBNull(pickupDS.Tables[0].Rows[i]["PickupDate"]))
                            newPickupData.PickUpDate = "";
                        else
                            newPickupData.PickUpDate = Convert.ToDateTime(pickupDS.Tables[0].Rows[i]["PickupDate"]).ToShortDateString() + " " + Convert.ToDateTime(pickupDS.Tables[0].Rows[i]["PickupDate"]).ToShortTimeString();

                        // PaymentType wins over DepositType. PayKinds is 2 for a payment, 1 for a
                        // deposit only, and 0 for neither; in the last case PayTypeString is not
                        // assigned.
                        if (Convert.ToInt16(pickupDS.Tables[0].Rows[i]["PaymentType"]) > 0)
                        {
                            newPickupData.PayKinds = 2;
                            newPickupData.PayType = Convert.ToInt16(pickupDS.Tables[0].Rows[i]["PaymentType"]);
                            newPickupData.PayTypeString = convertPayTypeToString(newPickupData.PayType);
                        }
                        else if (Convert.ToInt16(pickupDS.Tables[0].Rows[i]["DepositType"]) > 0)
                        {
                            newPickupData.PayKinds = 1;
                            newPickupData.PayType = Convert.ToInt16(pickupDS.Tables[0].Rows[i]["DepositType"]);
                            newPickupData.PayTypeString = convertPayTypeToString(newPickupData.PayType);
                        }

                        else
                        {
                            newPickupData.PayKinds = 0;
                            newPickupData.PayType = 0;
                        }

                        if (pickupDS.Tables[0].Rows[i]["StrCom5"] == DBNull.Value)
                            newPickupData.InvoiceComment = "";
                        else
                            newPickupData.InvoiceComment = pickupDS.Tables[0].Rows[i]["StrCom5"].ToString();

                        // CheckNo comes from the same StrCom4 column as StrCom4.
                        newPickupData.CheckNo = pickupDS.Tables[0].Rows[i]["StrCom4"].ToString();

                        gridPickupInvoices.Add(newPickupData);
                    }
                }
                myConn.Close();
                // Grand total is the Amount sum plus the zero-pay sum, and lblSurchargeTotalAmount
                // shows the zero-pay sum alone. Amounts 20 and 30 with zero-pay 1 and 0 show
                // $51.00 and $1.00 in the current culture's currency format.
                lblGrandTotalAmout.Content = (totalAmount + totalZeroPay).ToString("C");
                lblSurchargeTotalAmount.Content = (totalZeroPay).ToString("C");
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" History - findPickupList_Display() : " + ex.Message.ToString());
                MessageBox.Show(" History - findPickupList_Display() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Maps 1 to Cash, 2 to Card, 3 to Check and 10 to Account; any other code returns an empty
        /// string.
        /// </summary>
        private string convertPayTypeToString(int parPayType)
        {
            string result = "";
            try
            {
                switch (parPayType)
                {
                    case 1:
                        result = "Cash";
                        break;
                    case 2:
                        result = "Card";
                        break;
                    case 3:
                        result = "Check";
                        break;
                    case 10:
                        result = "Account";
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Runs one InvoiceItem query for each grid row, then one InvoiceItemDetails query for each
        /// item found, and appends a SlipItem with its options to slipItems. It expects
        /// grdInventory to hold no more items than gridPickupInvoices, since it indexes the
        /// collection by grid position.
        /// </summary>
        private void getInvoiceDetailsFromDB()
        {
            try
            {
                // The connection is never opened here; each SqlDataAdapter.Fill opens and closes
                // it around its own query.
                SqlConnection myConn = new SqlConnection(connectionString);
                if (this.grdInventory.Items.Count > 0)
                {
                    for (int i = 0; i < this.grdInventory.Items.Count; i++)
                    {
                        SqlCommand selectCommand = new SqlCommand("Select * From InvoiceItem where ( InvoiceID = @InvoiceID);", myConn);
                        selectCommand.CommandType = CommandType.Text;
                        // The invoice key is passed as the Guid's string form.
                        selectCommand.Parameters.AddWithValue("@InvoiceID", gridPickupInvoices[i].InvoiceGuid.ToString());
                        SqlDataAdapter invoiceitemDA = new SqlDataAdapter(selectCommand);
                        DataSet invoiceitemDS = new DataSet();
                        invoiceitemDA.Fill(invoiceitemDS);
                        if (invoiceitemDS.Tables[0].Rows.Count > 0)
                        {
                            for (int j = 0; j < invoiceitemDS.Tables[0].Rows.Count; j++)
                            {
                                SlipItem new_slipitem = new SlipItem();
                                new_slipitem.ID = new Guid(invoiceitemDS.Tables[0].Rows[j]["ID"].ToString());
                                new_slipitem.InvoiceID = new Guid(invoiceitemDS.Tables[0].Rows[j]["InvoiceID"].ToString());
                                new_slipitem.InvoiceNo = Convert.ToString(invoiceitemDS.Tables[0].Rows[j]["InvoiceNo"]);
                                new_slipitem.ItemDescription = Convert.ToString(invoiceitemDS.Tables[0].Rows[j]["ItemDescription"]);
                                new_slipitem.ItemCode = Convert.ToString(invoiceitemDS.Tables[0].Rows[j]["ItemCode"]);
                                new_slipitem.Quantity = Convert.ToInt32(invoiceitemDS.Tables[0].Rows[j]["Quantity"]);
                                new_slipitem.Pieces = Convert.ToInt32(invoiceitemDS.Tables[0].Rows[j]["Pieces"]);
                                new_slipitem.Subtotal = Convert.ToDecimal(invoiceitemDS.Tables[0].Rows[j]["Subtotal"]);
                                new_slipitem.SubtotalButAL = Convert.ToDecimal(invoiceitemDS.Tables[0].Rows[j]["SubtotalButAL"]);
                                new_slipitem.SubtotalAL = Convert.ToDecimal(invoiceitemDS.Tables[0].Rows[j]["SubtotalAL"]);
                                new_slipitem.ALCode = Convert.ToInt32(invoiceitemDS.Tables[0].Rows[j]["ALCode"]);
                                new_slipitem.Discount = Convert.ToDecimal(invoiceitemDS.Tables[0].Rows[j]["Discount"]);
                                new_slipitem.FinalPrice = Convert.ToDecimal(invoiceitemDS.Tables[0].Rows[j]["FinalPrice"]);
                                new_slipitem.Tax = Convert.ToDecimal(invoiceitemDS.Tables[0].Rows[j]["Tax"]);
                                new_slipitem.SerialNo = Convert.ToInt16(invoiceitemDS.Tables[0].Rows[j]["SerialNo"]);
                                new_slipitem.Payment = Convert.ToDecimal(invoiceitemDS.Tables[0].Rows[j]["Payment"]);
                                new_slipitem.PickupEmpID = Convert.ToInt32(invoiceitemDS.Tables[0].Rows[j]["PickupEmpID"]);
                                new_slipitem.RemainPieces = Convert.ToInt32(invoiceitemDS.Tables[0].Rows[j]["RemainPieces"]);
                                new_slipitem.IsFuturePrice = Convert.ToBoolean(invoiceitemDS.Tables[0].Rows[j]["IsFuturePrice"]);
                                new_slipitem.IsPictureTaken = Convert.ToBoolean(invoiceitemDS.Tables[0].Rows[j]["IsPictureTaken"]);
                                new_slipitem.IsSplit = Convert.ToBoolean(invoiceitemDS.Tables[0].Rows[j]["IsSplit"]);
                                new_slipitem.WorkCode = Convert.ToInt32(invoiceitemDS.Tables[0].Rows[j]["WorkCode"]);

                                new_slipitem.Updated = false;

                                new_slipitem.listSlipItemOptions = new List<SlipItemOption>();
                                // Only detail rows marked Active are loaded as options of this
                                // item.
                                SqlCommand selectCommand1 = new SqlCommand("Select * From InvoiceItemDetails where ( InvoiceItemId = @InvoiceItemId) and Active = 'True';", myConn);
                                selectCommand1.CommandType = CommandType.Text;
                                selectCommand1.Parameters.AddWithValue("@InvoiceItemId", new_slipitem.ID.ToString());
                                SqlDataAdapter invoiceitemOptionDA = new SqlDataAdapter(selectCommand1);
                                DataSet invoiceitemOptionDS = new DataSet();
                                invoiceitemOptionDA.Fill(invoiceitemOptionDS);
                                for (int k = 0; k < invoiceitemOptionDS.Tables[0].Rows.Count; k++)
                                {
                                    SlipItemOption new_itemoption = new SlipItemOption();

                                    // Links the option to its parent through the item ID just
                                    // read, not through a column of the detail row.
                                    new_itemoption.InvoiceItemID = new_slipitem.ID;
                                    new_itemoption.ItemSerialNo = Convert.ToInt32(invoiceitemOptionDS.Tables[0].Rows[k]["ItemSerialNo"]);
                                    new_itemoption.ItemOptionID = Convert.ToInt32(invoiceitemOptionDS.Tables[0].Rows[k]["ItemOptionID"]);
                                    new_itemoption.Description = Convert.ToString(invoiceitemOptionDS.Tables[0].Rows[k]["Description"]);
                                    new_itemoption.Quantity = Convert.ToInt32(invoiceitemOptionDS.Tables[0].Rows[k]["Quantity"]);
                                    new_itemoption.Comment = Convert.ToString(invoiceitemOptionDS.Tables[0].Rows[k]["Comment"]);
                                    new_itemoption.Subtotal = Convert.ToDecimal(invoiceitemOptionDS.Tables[0].Rows[k]["Subtotal"]);
                                    new_itemoption.IsStarch = Convert.ToBoolean(invoiceitemOptionDS.Tables[0].Rows[k]["IsStarch"]);
                                    new_itemoption.IsAlteration = Convert.ToBoolean(invoiceitemOptionDS.Tables[0].Rows[k]["IsAlteration"]);
                                    new_itemoption.CreateDate = Convert.ToDateTime(invoiceitemOptionDS.Tables[0].Rows[k]["CreateDate"]);
                                    new_itemoption.CreateEmpID = Convert.ToInt32(invoiceitemOptionDS.Tables[0].Rows[k]["CreateEmpID"]);
                                    new_itemoption.isFuturePrice = Convert.ToBoolean(invoiceitemOptionDS.Tables[0].Rows[k]["IsFuturePrice"]);
                                    new_itemoption.Pieces = Convert.ToInt32(invoiceitemOptionDS.Tables[0].Rows[k]["Pieces"]);

                                    new_slipitem.listSlipItemOptions.Add(new_itemoption);
                                }
                                slipItems.Add(new_slipitem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stops the loop, and slipItems keeps the items added before it.
                GlobalModules.writeMessageToFile("History - getInvoiceDetailsFromDB() : " + ex.Message.ToString());
                MessageBox.Show("History - getInvoiceDetailsFromDB() : " + ex.Message.ToString());
            }
        }

    }
}
