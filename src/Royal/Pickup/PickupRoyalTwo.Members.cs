/*
 * Holds the state and data access of the second pickup screen, which allows partial pickup. When
 * the screen loads, it reads the ZeroPay rate and the customer, works out the delivery and account
 * flags, lists the customer's open invoices in grdInventory and loads their details. Pieces are
 * released per item: processChargeAccount and processDebit both call countOffSelectedPieces, which
 * subtracts the pieces taken from the items selected in grdDetails and returns their sum for the
 * invoice update. A charge also writes an unpaid account row, while a debit releases the pieces
 * under one transaction without any payment. saveDepositToIncomTB writes payments to Income
 * together with the ZeroPay amount and, for a plain check, its number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using WebCam_Capture;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyalTwo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Members
        /// <summary>
        /// Filled by setDBConnetionInfoString when the screen loads. The read queries use it, while
        /// the write methods open connections from DBConnectionInfo.
        /// </summary>
        private string connectionString = "";
        private SqlConnection conNew;
        private string PrinterName = "";

        /// <summary>
        /// Set by the constructor or by the opening screen before Loaded. Every query on this
        /// screen filters on it.
        /// </summary>
        private int customerID;
        private string customerName;
        /// <summary>
        /// A value of 0 means the opener did not set a group account, and Loaded then takes
        /// BillingGroupID from the customer row.
        /// </summary>
        private int groupAccountID;
        private string customerPhoneNo;
        private string customerAddress;
        private string customerCredit;
        /// <summary>
        /// Loaded overwrites this from the customer row, so a value set by the opener does not
        /// survive loading.
        /// </summary>
        private string strCustomerInfo = "00";
        /// <summary>
        /// When set, Loaded selects the grid row whose first line of InvoiceNoStatus equals this
        /// text.
        /// </summary>
        private string targetInvoiceNo = "";
        private CustomerSimply customer = new CustomerSimply();

        private string tokenNo = "";
        private string customerProfileId = "";
        private string customerPaymentProfileId = "";
        private string customerShippingProfileID = "";
        private string cardExpDate = "";

        private ScrollViewer _scrollViewer;
        private ScrollViewer _scrollViewerDetail;

        private List<SlipItem> slipItems = new List<SlipItem>();
        private ObservableCollection<GridPickupInvoice> gridPickupInvoices = new ObservableCollection<GridPickupInvoice>();
        private ObservableCollection<GridItem> gridItems = new ObservableCollection<GridItem>();
        private List<InvoicePayment> invoicePayments = new List<InvoicePayment>();
        /// <summary>
        /// Starts as a new PickupDiscount for this screen.
        /// </summary>
        private PickupDiscount pickupDiscount = new PickupDiscount();
        private string strInvoiceNos = "";

        // Tenders keyed on the pay panel; Page_Cursor says which one the number pad fills (0 none).
        private decimal Page_AmountDue;
        /// <summary>
        /// Only positive values count as a tender in getPayType.
        /// </summary>
        private decimal Page_Cash;
        private decimal Page_Card;
        private decimal Page_Check;
        private decimal Page_Charge;
        private decimal Page_Credit;
        private decimal Page_Discount;
        private int Page_Cursor;
        private bool Page_boWashFold;

        /// <summary>
        /// The ZeroPay amount that saveDepositToIncomTB writes with each Income row.
        /// </summary>
        private decimal decZeropay;
        /// <summary>
        /// Parsed from Options.ZeroPayRate when the screen loads. It stays 0 if that text does not
        /// parse.
        /// </summary>
        private decimal _zeropayRate;

        private WebCamCapture webcam = new WebCamCapture();

        public string CardAuthCode { get; set; }
        /// <summary>
        /// Text from the opener, shown as it is in lblPickupInfo.
        /// </summary>
        public string PickupInfo { get; set; }

        public int CustomerID
        {
            get { return this.customerID; }
            set { this.customerID = value; }
        }
        public string CustomerName
        {
            get { return this.customerName; }
            set { this.customerName = value; }
        }
        public int GroupAccountID
        {
            get { return this.groupAccountID; }
            set { this.groupAccountID = value; }
        }
        public string StrCustomerInfo
        {
            get { return this.strCustomerInfo; }
            set { this.strCustomerInfo = value; }
        }
        public string TargetInvoiceNo
        {
            get { return this.targetInvoiceNo; }
            set { this.targetInvoiceNo = value; }
        }
        public string CustomerAddress
        {
            get { return this.customerAddress; }
            set { this.customerAddress = value; }
        }
        public string CustomerCredit
        {
            get { return this.customerCredit; }
            set { this.customerCredit = value; }
        }
        public string CustomerPhoneNo
        {
            get { return this.customerPhoneNo; }
            set { this.customerPhoneNo = value; }
        }
        public ObservableCollection<GridPickupInvoice> GridPickupInvoices
        {
            get { return this.gridPickupInvoices; }
        }
        public ObservableCollection<GridItem> GridItems
        {
            get { return this.gridItems; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless constructor leaves customerID at 0 until the CustomerID property is
        /// set before the control loads.
        /// </summary>
        public PickupRoyalTwo()
        {
            InitializeComponent();
        }

        public PickupRoyalTwo(int parCustomerID)
        {
            InitializeComponent();
            this.customerID = parCustomerID;
        }
        #endregion

        /// <summary>
        /// The customer and the not yet picked up invoices are loaded here, after the opening
        /// screen has set the properties. The target invoice is selected when given, else the
        /// first one.
        /// </summary>
        private void PickupRoyalTwoUI_Loaded(object sender, RoutedEventArgs e)
        {
            // The steps run in order. The connection string must exist before any query. The
            // customer row is read before the fallbacks and flags use it. The invoice list is
            // filled before its details are loaded and before a row is selected.
            try
            {
                setDBConnetionInfoString();
                conNew = new SqlConnection(connectionString);
                PrinterName = SettingInfo.InvoicePrinterName;
                // The "$" is removed before parsing, so "$1.50" gives 1.50. A parse failure sets
                // the rate to 0 and does not throw.
                decimal.TryParse(Options.ZeroPayRate.Replace("$", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out _zeropayRate);

                getCustomerInfoUsingID(customerID);
                // Values the opener passed in win. A fallback only applies when the name is empty,
                // the credit is null or the group ID is 0.
                if (string.IsNullOrEmpty(customerName))
                    customerName = customer.LastName + "," + customer.FirstName;
                if (customerCredit == null)
                    customerCredit = customer.Credit;
                if (groupAccountID == 0)
                    groupAccountID = customer.GroupAccountID;
                // Delivery flag, then account kind (1 charge account, 2 group account, 0 none).
                strCustomerInfo = (customer.Delivery == "True" ? "1" : "0") + (customer.Account == "1" || customer.Account == "2" ? customer.Account : "0");
                lblName.Content = customerName;
                // Shows the opener's credit text if one was given, otherwise the two-decimal
                // credit from the customer row.
                lblCredit.Text = customerCredit;
                lblPickupInfo.Content = PickupInfo;

                findPickupList_Display(customerID);
                slipItems = new List<SlipItem>();
                getInvoiceDetailsFromDB();
                CardAuthCode = "0";
                resetPayment();

                if (!string.IsNullOrEmpty(targetInvoiceNo))
                {
                    for (int i = 0; i < gridPickupInvoices.Count; i++)
                    {
                        // InvoiceNoStatus is "invoice\nrack", so the first line is the invoice
                        // number. The loop does not stop at a match, so if several rows match, the
                        // last one stays selected. If none match, nothing is selected.
                        if (gridPickupInvoices[i].InvoiceNoStatus.Split('\n')[0] == targetInvoiceNo)
                        {
                            grdInventory.SelectedIndex = i;
                            grdInventory.ScrollIntoView(gridPickupInvoices[i]);
                        }
                    }
                }
                else if (gridPickupInvoices.Count > 0)
                {
                    grdInventory.SelectedIndex = 0;
                    grdInventory.ScrollIntoView(gridPickupInvoices[0]);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Pick up - PickupRoyalTwoUI_Loaded() : " + ex.Message.ToString());
                // The user sees the full exception text, including the stack trace, while the log
                // gets only the message.
                MessageBox.Show(ex.ToString());
            }
        }

        private void getCustomerInfoUsingID(int parCustomerID)
        {
            try
            {
                // The connection is never opened here. SqlDataAdapter.Fill opens a closed
                // connection for the query and closes it again.
                SqlConnection myConn = new SqlConnection(connectionString);
                SqlCommand selectCommand = new SqlCommand("Select * From Customer where ( Active = 'True' ) and ID=@ID", myConn);
                selectCommand.Parameters.AddWithValue("@ID", parCustomerID);
                SqlDataAdapter custDA = new SqlDataAdapter(selectCommand);
                DataSet custDS = new DataSet();
                custDA.Fill(custDS);
                // A missing or inactive customer returns quietly. The customer fields then keep
                // their earlier values, and the flags in Loaded are built from them.
                if (custDS.Tables[0].Rows.Count == 0)
                    return;
                DataRow row = custDS.Tables[0].Rows[0];
                customer.ID = Convert.ToInt32(row["ID"]);
                customer.FirstName = row["FirstName"].ToString();
                customer.LastName = row["LastName"].ToString();
                customer.PhoneArea = row["PhoneArea"].ToString();
                customer.PhoneMid = row["PhoneMid"].ToString();
                customer.PhoneLast = row["PhoneLast"].ToString();
                customer.Address = row["Address"].ToString();
                customer.City = row["City"].ToString();
                customer.State = row["State"].ToString();
                customer.Zipcode = row["Zipcode"].ToString();
                customer.Account = row["Account"].ToString();
                customer.Delivery = row["Delivery"].ToString();
                // A null BillingGroupID maps to 0, the same "no group" value that Loaded tests
                // for.
                customer.GroupAccountID = row["BillingGroupID"] == DBNull.Value ? 0 : Convert.ToInt32(row["BillingGroupID"]);
                // Credit is stored as text with two decimals in invariant culture, for example 7.5
                // becomes "7.50".
                customer.Credit = Convert.ToDecimal(row["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Pick up - getCustomerInfoUsingID() : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Lists the customer's final, not voided invoices that still have pieces to pick up,
        /// ordered by invoice number.
        /// </summary>
        private void findPickupList_Display(int parCustomerID)
        {
            try
            {
                // The grid is cleared first, so a failed query leaves it empty. An error partway
                // through leaves the rows built up to that point, and the total label is not
                // updated.
                gridPickupInvoices.Clear();
                SqlConnection myConn = new SqlConnection(connectionString);
                SqlCommand selectCommand = new SqlCommand("Select * From Invoice where ( CustomerID = @CustomerID ) and ( Voided = 'False' and FinalVersion = 'True' ) and RemainPieces > 0 order by InvoiceNo;", myConn);
                selectCommand.Parameters.AddWithValue("@CustomerID", parCustomerID);
                SqlDataAdapter pickupDA = new SqlDataAdapter(selectCommand);
                DataSet pickupDS = new DataSet();
                pickupDA.Fill(pickupDS);

                decimal totalBalance = 0;
                foreach (DataRow row in pickupDS.Tables[0].Rows)
                {
                    GridPickupInvoice newPickupData = new GridPickupInvoice();
                    newPickupData.PID = Convert.ToInt32(row["PID"]);
                    newPickupData.InvoiceGuid = new Guid(row["ID"].ToString());
                    newPickupData.InvoiceNo = row["InvoiceNo"].ToString();
                    newPickupData.RackNo = getRackNos(row["InvoiceNo"].ToString());
                    // A null status code counts as 0. processChargeAccount only charges invoices
                    // whose code is 0.
                    newPickupData.InvoiceStatusCode = row["InvoiceStatusCode"] == DBNull.Value ? 0 : Convert.ToInt32(row["InvoiceStatusCode"]);
                    newPickupData.InvoiceNoStatus = row["InvoiceNo"].ToString() + "\n" + newPickupData.RackNo;
                    newPickupData.DropDateOnly = Convert.ToDateTime(row["DropDate"]);
                    newPickupData.DropOffDate = Convert.ToDateTime(row["DropDate"]).ToString("MM/dd/yy");
                    // The cell shows the drop date above the due date, both as MM/dd. A null due
                    // date leaves the second line empty.
                    newPickupData.DropDateDueDate = Convert.ToDateTime(row["DropDate"]).ToString("MM/dd") + "\n" + (row["DueDate"] == DBNull.Value ? "" : Convert.ToDateTime(row["DueDate"]).ToString("MM/dd"));
                    newPickupData.TotalPcs = Convert.ToInt32(row["Pieces"]);
                    newPickupData.RemainPieces = Convert.ToInt32(row["RemainPieces"]);
                    newPickupData.SplitPieces = Convert.ToInt32(row["SplitPieces"]);
                    // A null IsStorage counts as false. Convert.ToBoolean is only reached for a
                    // non-null value.
                    newPickupData.IsStorage = row["IsStorage"] != DBNull.Value && Convert.ToBoolean(row["IsStorage"]);
                    newPickupData.PiecesRemaining = row["Pieces"].ToString() + "\n" + row["RemainPieces"].ToString();
                    newPickupData.Subtotal = Convert.ToDecimal(row["SubTotal"]);
                    newPickupData.Discount = Convert.ToDecimal(row["Discount"]);
                    newPickupData.Tax = Convert.ToDecimal(row["Tax"]);
                    newPickupData.Amount = Convert.ToDecimal(row["Amount"]);
                    newPickupData.Balance = Convert.ToDecimal(row["Balance"]);
                    // Each amount is padded to 8 characters so the two lines line up on the right.
                    // For example, 12.5 becomes "   12.50".
                    newPickupData.AmountBalance = newPickupData.Amount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n" + newPickupData.Balance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                    gridPickupInvoices.Add(newPickupData);

                    totalBalance += newPickupData.Balance;
                }
                // The total is the sum of the balances of all listed invoices, not only the
                // selected ones. It is formatted as currency in the current culture.
                lblTotalAmount.Content = totalBalance.ToString("C");
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Pick up - findPickupList_Display() : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// 1 cash, 2 card, 3 check, 4 cash and card, 5 cash and check, 6 card and check, 7 all
        /// three, 0 none: the codes PaymentProcess stores.
        /// </summary>
        private int getPayType()
        {
            // The tests run from most tenders to fewest, so the first one that matches wins. For
            // example, card 20 with check 5 returns 6. Charge, credit and discount never change
            // the code.
            bool cash = Page_Cash > 0, card = Page_Card > 0, check = Page_Check > 0;
            if (cash && card && check) return 7;
            if (card && check) return 6;
            if (cash && check) return 5;
            if (cash && card) return 4;
            if (check) return 3;
            if (card) return 2;
            if (cash) return 1;
            return 0;
        }

        /// <summary>
        /// Clears the keyed tenders and their labels, and the number pad points at nothing.
        /// Page_AmountDue, Page_boWashFold and decZeropay are left as they are.
        /// </summary>
        private void resetPayment()
        {
            Page_Cash = 0;
            Page_Card = 0;
            Page_Check = 0;
            Page_Charge = 0;
            Page_Credit = 0;
            Page_Discount = 0;
            Page_Cursor = 0;
            txtPay.Text = "";
            lblCash.Text = "0.00";
            lblCard.Text = "0.00";
            lblCheck.Text = "0.00";
            lblCharge.Text = "0.00";
            txtDiscount.Text = "0";
        }

        /// <summary>
        /// Inserts one Income row for the paid invoices; a check payment keeps its number with a
        /// "C#" prefix.
        /// </summary>
        private void saveDepositToIncomTB(decimal parAmount, string parInvoice, int parPayType, decimal parCash, decimal parCard, decimal parCheck, string parAuthCode, int parKinds)
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    cnn.Open();
                    SqlCommand cmd = cnn.CreateCommand();
                    cmd.CommandText = "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType, StationNo, ZeroPay, iStrCom2 ) values ( " +
                                      "@InvoiceNo, @Amount, @PayCash, @PayCheck, @PayCreditCard, @PaidDate, @EmpID, @Kinds, @PayType, @StationNo, @ZeroPay, @iStrCom2 )";
                    // Longer invoice lists are cut to the first 50 characters to fit the column,
                    // so a list of 60 characters keeps only its first 50.
                    cmd.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50).Value = parInvoice.Length > 50 ? parInvoice.Substring(0, 50) : parInvoice;
                    cmd.Parameters.Add("@Amount", SqlDbType.Money).Value = parAmount;
                    cmd.Parameters.Add("@PayCash", SqlDbType.Money).Value = parCash;
                    cmd.Parameters.Add("@PayCheck", SqlDbType.Money).Value = parCheck;
                    cmd.Parameters.Add("@PayCreditCard", SqlDbType.Money).Value = parCard;
                    cmd.Parameters.Add("@PaidDate", SqlDbType.DateTime).Value = DateTime.Now;
                    cmd.Parameters.Add("@EmpID", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                    cmd.Parameters.Add("@Kinds", SqlDbType.SmallInt).Value = parKinds;
                    cmd.Parameters.Add("@PayType", SqlDbType.SmallInt).Value = parPayType;
                    cmd.Parameters.Add("@StationNo", SqlDbType.VarChar, 5).Value = localSettingInfo.machineID;
                    // Whatever decZeropay holds at the time of the call is written.
                    cmd.Parameters.Add("@ZeroPay", SqlDbType.Money).Value = decZeropay;
                    // Only pay type 3, a check alone, stores the check number. Mixed payments with
                    // a check (5, 6 or 7) store an empty string.
                    cmd.Parameters.Add("@iStrCom2", SqlDbType.VarChar, 20).Value = parPayType == 3 ? "C#" + lblCheckNo.Content : "";
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // An error is logged and shown, and the method returns normally. The caller gets
                // no signal that the Income row is missing.
                GlobalModules.writeMessageToFile("PickUp : saveDepositToIncomTB() " + ex.Message.ToString());
                MessageBox.Show("PickUp : saveDepositToIncomTB() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Puts the selected invoices on the customer's charge account (1) or its group account
        /// (2): one unpaid AccountInvoice row per invoice balance, and the invoice gets pay type 10
        /// (Account) and loses the pieces selected in the details grid.
        /// </summary>
        private void processChargeAccount(int parIndividualOrGroup)
        {
            try
            {
                // All commands share one open connection but no transaction. The item updates and
                // the invoice statements of each invoice take effect as they run, and an error
                // stops the loop with the earlier invoices already charged.
                using (SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    cnn.Open();
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice invoice = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        // An invoice with a status code above 0 is skipped after a dialog. Its
                        // selected detail items are not counted off.
                        if (invoice.InvoiceStatusCode > 0)
                        {
                            new dlgOK { StrInformation = "Please Finish this invoice : " + invoice.InvoiceNo }.ShowDialog();
                            continue;
                        }

                        SqlCommand cmd = cnn.CreateCommand();
                        // The whole invoice balance goes on the account even when only some pieces
                        // leave. An invoice with no selected details still gets its account row,
                        // with RemainPieces unchanged.
                        cmd.CommandText = "insert into AccountInvoice ( CustomerID, InvoiceNo, TotalAmount, Paid, Balance, DropDate, CreateDate, CreateEmp, Comment1, Comment2, Comment3, GroupID, Active, PickupDate ) values ( " +
                                          "@CustomerID, @InvoiceNo, @Balance, 0, @Balance, @DropDate, @CreateDate, @CreateEmp, @Comment1, '', '', @GroupID, 'True', @PickupDate ); " +
                                          "update Invoice set PaymentType = 10, RemainPieces = RemainPieces - @Pieces, SplitPieces = SplitPieces + @Pieces, PickupDate = @PickupDate, PickupEmpID = @CreateEmp where ID = @ID;";
                        cmd.Parameters.Add("@CustomerID", SqlDbType.Int).Value = customerID;
                        cmd.Parameters.Add("@InvoiceNo", SqlDbType.Int).Value = Convert.ToInt32(invoice.InvoiceNo);
                        cmd.Parameters.Add("@Balance", SqlDbType.Money).Value = invoice.Balance;
                        cmd.Parameters.Add("@DropDate", SqlDbType.DateTime).Value = invoice.DropDateOnly;
                        cmd.Parameters.Add("@CreateDate", SqlDbType.DateTime).Value = Options.DateForChargeAccount == 1 ? invoice.DropDateOnly : DateTime.Now;
                        cmd.Parameters.Add("@CreateEmp", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                        // The remaining piece count before this pickup is kept as text in
                        // Comment1.
                        cmd.Parameters.Add("@Comment1", SqlDbType.VarChar, 20).Value = invoice.RemainPieces.ToString();
                        // Only the group mode (2) stores the group account ID. Any other argument
                        // stores 0.
                        cmd.Parameters.Add("@GroupID", SqlDbType.Int).Value = parIndividualOrGroup == 2 ? groupAccountID : 0;
                        cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime).Value = DateTime.Now;
                        cmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = invoice.InvoiceGuid;
                        // This call already updates the selected InvoiceItem rows before the
                        // invoice command runs. For example, with 5 remaining and selected items
                        // "1/..." and "2/..." it returns 3, which leaves RemainPieces at 2 and
                        // adds 3 to SplitPieces.
                        cmd.Parameters.Add("@Pieces", SqlDbType.Int).Value = countOffSelectedPieces(cnn, invoice.InvoiceGuid);
                        cmd.ExecuteNonQuery();
                    }
                }
                // Runs only when the loop finishes without an exception.
                strInvoiceNos = getInvoiceNos();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("PickUp : processChargeAccount() " + ex.Message.ToString());
                MessageBox.Show("PickUp : processChargeAccount() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Releases the pieces selected in the details grid without payment: they are marked picked
        /// up and the balance stays owed on the invoice.
        /// </summary>
        private void processDebit()
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    cnn.Open();
                    // One transaction for all updates; on an error the connection closes
                    // without a commit, so none of them stays.
                    SqlTransaction tran = cnn.BeginTransaction();
                    // Unlike the charge path, this loop does not check InvoiceStatusCode. Every
                    // selected invoice is processed.
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice invoice = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        SqlCommand cmd = cnn.CreateCommand();
                        cmd.Transaction = tran;
                        // Nothing is written to Income or AccountInvoice here. Only pieces, pickup
                        // date and employee change, so the balance stays on the invoice.
                        cmd.CommandText = "update Invoice set RemainPieces = RemainPieces - @Pieces, SplitPieces = SplitPieces + @Pieces, PickupDate = @PickupDate, PickupEmpID = @PickupEmp where ID = @ID;";
                        cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime).Value = DateTime.Now;
                        cmd.Parameters.Add("@PickupEmp", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                        cmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = invoice.InvoiceGuid;
                        // The transaction is passed on because SqlClient rejects a command that
                        // has no transaction while its connection has one pending. An invoice with
                        // no selected details gets 0 pieces, and only its pickup date and employee
                        // change.
                        cmd.Parameters.Add("@Pieces", SqlDbType.Int).Value = countOffSelectedPieces(cnn, invoice.InvoiceGuid, tran);
                        cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                }
                // Runs only after the commit has succeeded.
                strInvoiceNos = getInvoiceNos();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - processDebit() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - processDebit() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Counts off the pieces selected in the details grid for one invoice, as the payment step
        /// does: each selected item ("taken/remaining") loses the pieces taken, items not selected
        /// keep theirs. Returns the pieces taken from the invoice.
        /// </summary>
        private int countOffSelectedPieces(SqlConnection cnn, Guid parInvoiceID, SqlTransaction tran = null)
        {
            int pieces = 0;
            // Selected details that belong to other invoices are skipped, so calling this for each
            // selected invoice counts each item once.
            foreach (GridItem selItem in grdDetails.SelectedItems)
            {
                if (selItem.InvoiceID != parInvoiceID)
                    continue;
                // The number before the '/' is the count taken. "2/5" gives 2. Text that is not a
                // number, or a value above the Int16 range, throws into the caller's catch.
                int taken = Convert.ToInt16(selItem.Pieces.Split('/')[0].Trim());
                SqlCommand cmd = cnn.CreateCommand();
                // With tran null the update takes effect at once on its own. With a transaction it
                // waits for the caller's commit.
                cmd.Transaction = tran;
                cmd.CommandText = "update InvoiceItem set RemainPieces = RemainPieces - @Pieces, PickupDate = @PickupDate, PickupEmpID = @PickupEmp where ID = @ID;";
                cmd.Parameters.Add("@Pieces", SqlDbType.Int).Value = taken;
                cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime).Value = DateTime.Now;
                cmd.Parameters.Add("@PickupEmp", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                cmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = selItem.ItemID;
                cmd.ExecuteNonQuery();
                pieces += taken;
            }
            // The sum of the pieces taken from this invoice's selected items, or 0 when none are
            // selected.
            return pieces;
        }

        private bool cameraExist()
        {
            // Counts the DirectShow video input devices through AForge. Any device found counts as
            // having a camera.
            return new AForge.Video.DirectShow.FilterInfoCollection(AForge.Video.DirectShow.FilterCategory.VideoInputDevice).Count > 0;
        }

        /// <summary>
        /// Takes one frame from the camera for the picked up invoices.
        /// </summary>
        private void takeDropPicture()
        {
            try
            {
                // Start and Stop run right after each other with a 1 ms capture interval. Errors
                // are only logged, not shown, so pickup goes on without a picture.
                webcam.TimeToCapture_milliseconds = 1;
                webcam.Start(0);
                webcam.Stop();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Pick up - takeDropPicture() : " + ex.Message.ToString());
            }
        }
    }
}
