/*
 * Shows one customer's open invoices for pickup and prepares the payment panel that sits beside
 * them. The caller sets the customer properties (credit string, customer info code, target
 * invoice, selected indexes, prepay amount) before the control loads. On Loaded,
 * findPickupList_Display reads the Invoice table into gridPickupInvoices, calling getRackNos and
 * then getInvoiceStatus for each row. The load then selects rows, shapes the pay panel with
 * reOrganizePayPanel, and raises a pay-type button click. The decimal amount fields are shared
 * state that displayAmountsToTextbox renders and compensationAmountDue adjusts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for PickupNewVer2.xaml
    /// </summary>
    public partial class PickupNewVer2 : UserControl
    {
        #region Members

        /// <summary>
        /// Customer and card values, each exposed through a matching public property;
        /// customerCredit is parsed as a dollar string during load, so it has to be set before
        /// then.
        /// </summary>
        private string customerName;
        private int customerID;
        private string[] selectInvoice;
        private string cardAuthCode;
        private string strCustomerInfo;
        private string strChargeBalance;
        private int groupAccountID;
        private string customerPhoneNo;
        private string customerAddress;
        private string customerCredit;
        /// <summary>
        /// Compared on load with the first line of each row's InvoiceNoStatus; only the empty
        /// string sends the load to SelectedInvoiceIndexes or the first row instead.
        /// </summary>
        private string targetInvoiceNo;
        private string customerInfo2;
        private string tokenNo;
        private string customerProfileId;
        private string customerPaymentProfileId;
        private string customerShippingProfileID;
        private string cardExpDate;

        private ScrollViewer _scrollViewer;
        private ScrollViewer _scrollViewerDetail;
        
        /// <summary>
        /// Replaced with a new empty list on every load, just before getInvoiceDetailsFromDB runs.
        /// </summary>
        private List<Model.SlipItem> slipItems;

        // For payment
        private String receiptTotalAmount = "";

        /// <summary>
        /// Per-tender totals; displayAmountsToTextbox hides each tender label while its value is
        /// exactly zero.
        /// </summary>
        private decimal decCash;
        private decimal decCreditcard;
        private decimal decCheck;
        private decimal decAccount;
        /// <summary>
        /// Taken from PrepayAmount only when MsgFromPrepay is "Pickup Together"; while it stays
        /// zero, reOrganizePayPanel hides the drop-off amount row.
        /// </summary>
        private decimal decDropoffPay;
        /// <summary>
        /// Sum used by compensationAmountDue; findPickupList_Display declares its own local of the
        /// same name, so that method does not change this field.
        /// </summary>
        private decimal decTotal;
        /// <summary>
        /// Parsed on load from customerCredit with "$" stripped, e.g. "$12.50" gives 12.50;
        /// decCredit, the credit applied so far, starts at 0 beside it.
        /// </summary>
        private decimal decCreditOriginal;
        private decimal decCredit;
        private decimal decDiscount;
        private decimal decRewardOriginal;
        /// <summary>
        /// When zero at load, reOrganizePayPanel collapses pay grid row 5 (reward).
        /// </summary>
        private decimal decReward;
        private decimal decAmountDue;
        private decimal decAmountDueOriginal;
        private decimal decTendered;
        private decimal decChange;
        private decimal decZeroPay;
        /// <summary>
        /// Set to false on load just before the default pay-type button click is raised.
        /// </summary>
        private bool bFirstClickPayType;
        private const string buttonNormalColor = "#FFFFFFFF";
        private const string buttonPressedColor = "#FF6464EA";
        private decimal pickupDiscount;
        /// <summary>
        /// Cleared and refilled by findPickupList_Display in invoice-number order; the load code
        /// treats its indexes as grdInventory row indexes.
        /// </summary>
        private ObservableCollection<Model.GridPickupInvoice> gridPickupInvoices = new ObservableCollection<Model.GridPickupInvoice>();
        private ObservableCollection<Model.GridItem> gridItems = new ObservableCollection<Model.GridItem>();
        private string Page_CheckNo = ""; //check number of dialog dlgSetCheckNo
        private string pickupDC_Kind = "";
        private List<Model.InvoiceForPickup> invoicesForPickup = new List<Model.InvoiceForPickup>();
        private string strInvoiceNos = "";
        private List<InvoicePayment> invoicePayments = new List<InvoicePayment>();
        private int PayType     // 1: Cash, 2: Credit Card, 3: Check, 4: Charge
        {
            get;
            set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only the exact text "Pickup Together" makes the load copy PrepayAmount into the drop-off
        /// payment amount.
        /// </summary>
        public string MsgFromPrepay { get; set; }
        public decimal AmountFromPickup { get; set; }
        public int PayTypePickup { get; set; }              // 1: Cash, 2: Credit Card, 3: Check, 4: Charge
        public bool DialogResult { get; set; }
        public string CustomerName
        {
            get
            {
                return customerName;
            }

            set
            {
                customerName = value;
            }
        }
        public int CustomerID
        {
            get
            {
                return customerID;
            }

            set
            {
                customerID = value;
            }
        }
        /// <summary>
        /// Returns and replaces the selectInvoice array reference itself, so the caller and this
        /// control share one array.
        /// </summary>
        public string[] MyProperty
        {
            get
            {
                return selectInvoice;
            }

            set
            {
                selectInvoice = value;
            }
        }

        public string CardAuthCode
        {
            get
            {
                return cardAuthCode;
            }

            set
            {
                cardAuthCode = value;
            }
        }
        public string StrCustomerInfo
        {
            get
            {
                return strCustomerInfo;
            }

            set
            {
                strCustomerInfo = value;
            }
        }
        public string StrChargeBalance
        {
            get
            {
                return strChargeBalance;
            }

            set
            {
                strChargeBalance = value;
            }
        }
        public int GroupAccountID
        {
            get
            {
                return groupAccountID;
            }

            set
            {
                groupAccountID = value;
            }
        }
        public string CustomerPhoneNo
        {
            get
            {
                return customerPhoneNo;
            }

            set
            {
                customerPhoneNo = value;
            }
        }
        public string CustomerAddress
        {
            get
            {
                return customerAddress;
            }

            set
            {
                customerAddress = value;
            }
        }
        public string CustomerCredit
        {
            get
            {
                return customerCredit;
            }

            set
            {
                customerCredit = value;
            }
        }
        public string TargetInvoiceNo
        {
            get
            {
                return targetInvoiceNo;
            }

            set
            {
                targetInvoiceNo = value;
            }
        }
        public string CustomerInfo2
        {
            get
            {
                return customerInfo2;
            }

            set
            {
                customerInfo2 = value;
            }
        }
        public decimal PrepayAmount { get; set; }
        public string TokenNo
        {
            get
            {
                return tokenNo;
            }

            set
            {
                tokenNo = value;
            }
        }
        public string CustomerProfileId
        {
            get
            {
                return customerProfileId;
            }

            set
            {
                customerProfileId = value;
            }
        }

        public string CustomerPaymentProfileId
        {
            get
            {
                return customerPaymentProfileId;
            }

            set
            {
                customerPaymentProfileId = value;
            }
        }

        public string CustomerShippingProfileID
        {
            get
            {
                return customerShippingProfileID;
            }

            set
            {
                customerShippingProfileID = value;
            }
        }
        public string CardExpDate
        {
            get
            {
                return cardExpDate;
            }

            set
            {
                cardExpDate = value;
            }
        }
        public string FromSource { get; set; }
        /// <summary>
        /// Read on load only when targetInvoiceNo is empty and the grid has rows; each entry
        /// indexes grdInventory.Items, and a null array throws into the load's catch.
        /// </summary>
        public int[] SelectedInvoiceIndexes  //Sequence NUmbers, (0, 1, 2 ...)
        {
            get;
            set;
        }
        /// <summary>
        /// The setter swaps the reference; findPickupList_Display clears and adds to whichever
        /// collection is current at that time.
        /// </summary>
        public ObservableCollection<Model.GridPickupInvoice> GridPickupInvoices
        {
            get
            {
                return gridPickupInvoices;
            }

            set
            {
                gridPickupInvoices = value;
            }
        }

        public ObservableCollection<Model.GridItem> GridItems
        {
            get
            {
                return gridItems;
            }

            set
            {
                gridItems = value;
            }
        }
        #endregion

        #region Constructors

        public PickupNewVer2()
        {
            InitializeComponent();
        }
        /// <summary>
        /// An exception from InitializeComponent is logged and shown, not rethrown, so the caller
        /// can still get a partly built control.
        /// </summary>
        public PickupNewVer2(int parCustomerID)
        {
            try
            {
                InitializeComponent();
                this.customerID = parCustomerID;
            }

            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " : Pick up - PickupNewVer2() : " + ex.Message.ToString());
                MessageBox.Show("Pick up - PickUp() : " + ex.Message.ToString());
            }
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Runs the load steps in order: amounts, invoice list, details, row selection, panel
        /// layout, default pay type, then customer labels.
        /// </summary>
        private void PickupNewVer2UI_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnDropOff.Visibility = System.Windows.Visibility.Hidden;
            try
            {
                // Any other message leaves decDropoffPay at 0, which later hides the drop-off row.
                if (this.MsgFromPrepay == "Pickup Together")
                {
                    this.decDropoffPay = this.PrepayAmount;
                }

                btnCredit.Content = "Credit(" + customerCredit + ")";
                btnCredit.Background = Brushes.LightPink;
                // A customerCredit that is null or not a number throws here, and the catch below
                // skips all remaining load steps.
                decCreditOriginal = Convert.ToDecimal(customerCredit.Replace("$", ""));
                decCredit = 0;
                // Shows the starting amounts once before the invoice list is read.
                displayAmountsToTextbox();

                // Display Pickup gridPickupInvoices
                findPickupList_Display(customerID);

                slipItems = new List<Model.SlipItem>();
                getInvoiceDetailsFromDB();
                CardAuthCode = "0";
                tokenNo = getTokenNo();

                // If several rows match, each match moves the selection, so the last match in
                // invoice-number order stays selected.
                if (this.targetInvoiceNo != "")
                {
                    for (int i = 0; i < this.gridPickupInvoices.Count; i++)
                    {
                        // InvoiceNoStatus is "InvoiceNo\nstatus", so splitting on '\n' and taking
                        // element 0 gives the bare invoice number.
                        if (this.gridPickupInvoices[i].InvoiceNoStatus.Split('\n')[0] == this.targetInvoiceNo)
                        {
                            grdInventory.SelectedIndex = i;
                            grdInventory.ScrollIntoView(this.gridPickupInvoices[i]);
                        }
                    }

                }

                else if (grdInventory.Items.Count > 0)
                {
                    // Adds each listed row to the multi-select; an index at or past the row count
                    // throws into the catch.
                    if (this.SelectedInvoiceIndexes.Count() > 0)
                    {
                        for (int i = 0; i < this.SelectedInvoiceIndexes.Count(); i++)
                        {
                            grdInventory.SelectedItems.Add(grdInventory.Items[SelectedInvoiceIndexes[i]]);
                        }

                    }
                    else
                    {
                        // With no target and no given indexes, the first invoice, which is the
                        // lowest invoice number, is selected.
                        grdInventory.SelectedIndex = 0;
                        grdInventory.ScrollIntoView(this.gridPickupInvoices[0]);
                    }
                }
                   
                // Runs after the selection so the panel is laid out against the amounts and the
                // customer code already set.
                reOrganizePayPanel();
                PayType = 0;
                resetButtonColor();

                btnHistory.Visibility = Visibility.Hidden;
                btnPrintPickupList.Visibility = Visibility.Hidden;
                bFirstClickPayType = false;
                // Values other than 1, 2 and 3 raise no click, so PayType stays 0 unless the
                // charge click below applies.
                switch (Common.Options.DefaultPayType)
                {
                    case 1:     //Cash
                        btnCash.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        break;
                    case 2:     //Creditcard
                        btnCreditcard.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        break;
                    case 3:     //Check
                        btnCheck.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        break;
                }
                // The second character of strCustomerInfo is the account kind ("1" shows as A, "2"
                // as G in displayCustomerInformation). It is raised after the default pay type, so
                // an account customer ends on Charge whatever the option says. strCustomerInfo
                // must have at least two characters here.
                if (this.strCustomerInfo.Substring(1, 1) != "0" )
                    btnCharge.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

                // Dsiplay cusotmer information to 
                displayCustomerInformation();

                // Shows the second customer info line the caller supplied, in place of a built
                // message.
                this.lblInfo.Content = this.customerInfo2; //strMsg;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.ToString());
            }
        }

        /// <summary>
        /// Holds the customer-facing form that secondDisplay opens on the second screen.
        /// </summary>
        dlgScaleReadingInfo info;
        /// <summary>
        /// Acts only when the SecondDisplay option is 1 and more than one screen exists; it closes
        /// any open frmSecondScreen first, then shows a maximized dlgScaleReadingInfo at the second
        /// screen's working area with a thank-you text and an empty price.
        /// </summary>
        private void secondDisplay()
        {
            try
            {
                System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
                if (Common.Options.SecondDisplay == 1 && screens.Count() > 1)
                {
                    MainModule.Setup.frmSecondScreen f1 = (MainModule.Setup.frmSecondScreen)System.Windows.Forms.Application.OpenForms["frmSecondScreen"];
                    if (f1 != null)
                        f1.Close();

                    info = new dlgScaleReadingInfo();
                    info.Location = System.Windows.Forms.Screen.AllScreens[1].WorkingArea.Location;
                    info.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    info.LabelDesctiption = "Thank you for your business.";
                    info.LabelWeight = "Total : ";
                    info.LabelPrice = "";
                    info.Show();
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }
        /// <summary>
        /// strCustomerInfo is a two-character code: a first character of "1" adds D, and a second
        /// character of "1" or "2" adds A or G followed by the charge balance; "12", for example,
        /// shows "AG " plus StrChargeBalance.
        /// </summary>
        private void displayCustomerInformation()
        {
            lblName.Content = customerName;
            switch (this.strCustomerInfo)
            {
                // Only "00" hides the label; the other cases set its text but do not make it
                // visible again.
                case "00":
                    this.lblADAmount.Content = "";
                    this.lblADAmount.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "10":
                    this.lblADAmount.Content = "D";
                    break;
                case "01":
                    this.lblADAmount.Content = "A " + this.StrChargeBalance ;
                    break;
                case "11":
                    this.lblADAmount.Content = "AD " + this.StrChargeBalance;
                    break;
                case "02":
                    this.lblADAmount.Content = "G " + this.StrChargeBalance;
                    break;
                case "12":
                    this.lblADAmount.Content = "AG " + this.StrChargeBalance;
                    break;
                default:
                    this.lblADAmount.Content = "";
                    break;
            }
        }
        /// <summary>
        /// Text boxes use the minusFormat culture setting for currency, while the four tender
        /// labels use the current culture's default currency format.
        /// </summary>
        private void displayAmountsToTextbox()
        {
            try
            {
                txtDropoffAmt.Text = decDropoffPay.ToString("C", Common.GlobalValue.minusFormat);
                txtZeropay.Text = decZeroPay.ToString("C", Common.GlobalValue.minusFormat);
                txtSubtotal.Text = decTotal.ToString("C", Common.GlobalValue.minusFormat);
                txtCredit.Text = decCredit.ToString("C", Common.GlobalValue.minusFormat);
                txtDiscount.Text = decDiscount.ToString("C", Common.GlobalValue.minusFormat);
                txtReward.Text = decReward.ToString("C", Common.GlobalValue.minusFormat);
                txtAmountDue.Text = decAmountDue.ToString("C", Common.GlobalValue.minusFormat);
                txtTendered.Text = decTendered.ToString("C", Common.GlobalValue.minusFormat);

                lblCash.Content = decCash.ToString("C");
                lblCard.Content = decCreditcard.ToString("C");
                lblCheck.Content = decCheck.ToString("C");
                lblAccount.Content = decAccount.ToString("C");

                if (decCash == 0)
                {
                    lblCash.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    lblCash.Visibility = System.Windows.Visibility.Visible;
                }

                if (decCreditcard == 0)
                {
                    lblCard.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    lblCard.Visibility = System.Windows.Visibility.Visible;
                }

                if (decCheck == 0)
                {
                    lblCheck.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    lblCheck.Visibility = System.Windows.Visibility.Visible;
                }

                if (decAccount == 0)
                {
                    lblAccount.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    lblAccount.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Sums the balance line of every selected row and, when exactly one row is selected and
        /// decTotal differs from that balance by a nonzero amount of at most 0.05, snaps decTotal
        /// to the balance; for example, a decTotal of 12.53 against a balance of 12.50 gives a gap
        /// of 0.03, so decTotal becomes 12.50.
        /// </summary>
        private void compensationAmountDue()
        {
            try
            {
                decimal decOriginalBalance = 0;
                for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                {
                    // AmountBalance is "amount\nbalance", each padded to eight characters, so
                    // element 1 is the balance; Convert.ToDecimal accepts the leading spaces.
                    string[] strAmountBalance = ((Model.GridPickupInvoice)grdInventory.SelectedItems[i]).AmountBalance.Split('\n');
                    decOriginalBalance = decOriginalBalance + Convert.ToDecimal(strAmountBalance[1].Replace("$", ""));
                }

                decimal decGap = decTotal - decOriginalBalance;                 // Total  - sum of original balances
                int iSelectCount = grdInventory.SelectedItems.Count;

                // A gap of exactly zero, or any gap when two or more rows are selected, leaves
                // decTotal unchanged.
                if (( decGap > 0 && decGap <= 0.05M || ( decGap < 0 && decGap >= -0.05M )) )
                {
                    if (iSelectCount == 1)
                        decTotal = decOriginalBalance;          //compensation only one invoice
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Pay grid rows, by the heights copied below, are: 0 drop-off, 1 subtotal, 2 zero pay, 3
        /// credit, 4 discount, 5 reward, 6 amount due, 7 tendered. Each collapsed row enlarges the
        /// fonts of the other text boxes by 3, so with all three rows collapsed a text box such as
        /// txtSubtotal grows by 9.
        /// </summary>
        private void reOrganizePayPanel()
        {
            int iReplaceRowCount = 8;
            // The drop-off row is only hidden; its grid row keeps its height.
            if (decDropoffPay == 0)
            {
                txtDropoffAmt.Visibility = Visibility.Hidden;
                lblDropoffAmt.Visibility = Visibility.Hidden;
            }
            // Parses the customer's credit string again; a zero credit collapses row 3 below.
            decimal decZeropay = Convert.ToDecimal(customerCredit.Replace("$", ""));

            // An empty or "0" ZeroPayRate option collapses row 2.
            if (Common.Options.ZeroPayRate == "" || Common.Options.ZeroPayRate == "0")
            {
                iReplaceRowCount--;
                this.grdPayInfo.RowDefinitions[2].Height = new GridLength(0);

                this.txtDropoffAmt.FontSize = this.txtDropoffAmt.FontSize + 3;
                this.txtSubtotal.FontSize = this.txtSubtotal.FontSize + 3;
                this.txtCredit.FontSize = this.txtCredit.FontSize + 3;
                this.txtDiscount.FontSize = this.txtDiscount.FontSize + 3;
                this.txtReward.FontSize = this.txtReward.FontSize + 3;
                this.txtAmountDue.FontSize = this.txtAmountDue.FontSize + 3;
                this.txtTendered.FontSize = this.txtTendered.FontSize + 3;
            }

            if (decZeropay == 0)
            {
                iReplaceRowCount--;
                this.grdPayInfo.RowDefinitions[3].Height = new GridLength(0);
                this.txtDropoffAmt.FontSize = this.txtDropoffAmt.FontSize + 3;
                this.txtZeropay.FontSize = this.txtZeropay.FontSize + 3;
                this.txtSubtotal.FontSize = this.txtSubtotal.FontSize + 3;
                this.txtDiscount.FontSize = this.txtDiscount.FontSize + 3;
                this.txtReward.FontSize = this.txtReward.FontSize + 3;
                this.txtAmountDue.FontSize = this.txtAmountDue.FontSize + 3;
                this.txtTendered.FontSize = this.txtTendered.FontSize + 3;
            }

            if (decReward == 0)
            {
                iReplaceRowCount--;
                this.grdPayInfo.RowDefinitions[5].Height = new GridLength(0);
                this.txtDropoffAmt.FontSize = this.txtDropoffAmt.FontSize + 3;
                this.txtZeropay.FontSize = this.txtZeropay.FontSize + 3;
                this.txtSubtotal.FontSize = this.txtSubtotal.FontSize + 3;
                this.txtDiscount.FontSize = this.txtDiscount.FontSize + 3;
                this.txtCredit.FontSize = this.txtCredit.FontSize + 3;
                this.txtAmountDue.FontSize = this.txtAmountDue.FontSize + 3;
                this.txtTendered.FontSize = this.txtTendered.FontSize + 3;
            }

            // Sizes each text box to the current actual height of its grid row.
            this.txtDropoffAmt.Height = this.grdPayInfo.RowDefinitions[0].ActualHeight;
            this.txtSubtotal.Height = this.grdPayInfo.RowDefinitions[1].ActualHeight;
            this.txtZeropay.Height = this.grdPayInfo.RowDefinitions[2].ActualHeight;
            this.txtCredit.Height = this.grdPayInfo.RowDefinitions[3].ActualHeight;
            this.txtDiscount.Height = this.grdPayInfo.RowDefinitions[4].ActualHeight;
            this.txtReward.Height = this.grdPayInfo.RowDefinitions[5].ActualHeight;
            this.txtAmountDue.Height = this.grdPayInfo.RowDefinitions[6].ActualHeight;
            this.txtTendered.Height = this.grdPayInfo.RowDefinitions[7].ActualHeight;

            // The charge button is shown for any account kind other than "0" in the second
            // character of the customer code.
            if (this.strCustomerInfo.Substring(1, 1) != "0")
            {
                this.btnCharge.Visibility = System.Windows.Visibility.Visible;                
            }
            else
            {
                this.btnCharge.Visibility = System.Windows.Visibility.Hidden; 
                
            }
            
        }
        /// <summary>
        /// Queries the customer's invoices that are not voided, are final versions, are not charged
        /// and still have a balance or remaining pieces; it builds one grid row per invoice and
        /// sets the total balance and pieces-needed labels.
        /// </summary>
        private void findPickupList_Display(int parkCustomerID)
        {
            
            // Local sum of all listed balances, used only for lblTotalAmt.
            decimal decTotal = 0;
            int intPickUpNeededPieces = 0;
            try
            {
                // Cleared first so that reloading does not duplicate rows.
                gridPickupInvoices.Clear();

                DataSet dsPickup = new DataSet();
                SqlConnection conPickup = new SqlConnection(Common.DBConnectionInfo.dbConnectionString);
                SqlCommand cmdPickup = new SqlCommand("Select * From Invoice where ( CustomerID = @CustomerID ) And  ( Voided = 'False'  and FinalVersion = 'True' and ( Balance > 0 or RemainPieces > 0 ) and ( IsCharged = 'False' )  ) order by InvoiceNo;", conPickup) {CommandType = System.Data.CommandType.Text };
                cmdPickup.Parameters.AddWithValue("@CustomerID", parkCustomerID);
                SqlDataAdapter daPickup = new SqlDataAdapter(cmdPickup);
                daPickup.Fill(dsPickup);
                if (dsPickup.Tables[0].Rows.Count > 0)
                {
                    for (int j = 0; j < dsPickup.Tables[0].Rows.Count; j++)
                    {
                        Model.GridPickupInvoice gridPickup = new Model.GridPickupInvoice();

                        gridPickup.DropDateOnly = Convert.ToDateTime(dsPickup.Tables[0].Rows[j]["DropDate"]);
                        gridPickup.PID = Convert.ToInt32(dsPickup.Tables[0].Rows[j]["PID"]);
                        gridPickup.InvoiceGuid = new Guid (dsPickup.Tables[0].Rows[j]["ID"].ToString ());
                        gridPickup.SplitPieces = Convert.ToInt16(dsPickup.Tables[0].Rows[j]["SplitPieces"]);
                        // Two display lines: drop date and due date, each in MM/dd form.
                        gridPickup.DropDateDueDate = Convert.ToDateTime(dsPickup.Tables[0].Rows[j]["DropDate"]).ToString("MM/dd") + "\n";
                        gridPickup.DropDateDueDate += Convert.ToDateTime(dsPickup.Tables[0].Rows[j]["DueDate"]).ToString("MM/dd");
                        gridPickup.PickUpDate = Convert.ToString(dsPickup.Tables[0].Rows[j]["PickupDate"]) ?? "";
                        // The rack string is read before the status because getInvoiceStatus
                        // treats an empty rack string as "no rack".
                        gridPickup.RackNo = getRackNos(dsPickup.Tables[0].Rows[j]["InvoiceNo"].ToString());
                        string strInvoiceStatus = getInvoiceStatus(dsPickup.Tables[0].Rows[j], gridPickup.RackNo);
                        gridPickup.InvoiceNoStatus = dsPickup.Tables[0].Rows[j]["InvoiceNo"].ToString() + "\n" + strInvoiceStatus ;
                        gridPickup.InvoiceNo = dsPickup.Tables[0].Rows[j]["InvoiceNo"].ToString();
                        gridPickup.ShirtPCS = Convert.ToInt16(dsPickup.Tables[0].Rows[j]["ShirtPcs"].ToString());
                        // Dry-clean pieces are total Pieces minus ShirtPcs.
                        gridPickup.DCPCS = Convert.ToInt16(dsPickup.Tables[0].Rows[j]["Pieces"].ToString()) - Convert.ToInt16(dsPickup.Tables[0].Rows[j]["ShirtPcs"].ToString());

                        // The split check comes first, so a split invoice always shows
                        // "Pieces\nRemainPieces" and counts Pieces minus SplitPieces; for example,
                        // Pieces 10 with SplitPieces 4 adds 6.
                        if (Convert.ToInt16(dsPickup.Tables[0].Rows[j]["SplitPieces"]) != 0 )    //isSplitted
                        {
                            gridPickup.PiecesRemaining = dsPickup.Tables[0].Rows[j]["Pieces"].ToString() + "\n" + Convert.ToString(dsPickup.Tables[0].Rows[j]["RemainPieces"]);
                            intPickUpNeededPieces = intPickUpNeededPieces + Convert.ToInt16(dsPickup.Tables[0].Rows[j]["Pieces"]) - Convert.ToInt16(dsPickup.Tables[0].Rows[j]["SplitPieces"]);
                        }
                        else if (Convert.ToInt16(dsPickup.Tables[0].Rows[j]["Pieces"]) == Convert.ToInt16(dsPickup.Tables[0].Rows[j]["RemainPieces"]))
                        {
                            gridPickup.PiecesRemaining = dsPickup.Tables[0].Rows[j]["Pieces"].ToString();
                            intPickUpNeededPieces = intPickUpNeededPieces + Convert.ToInt16(dsPickup.Tables[0].Rows[j]["Pieces"]);
                        }
                        else
                        {
                            // Here SplitPieces is 0, so the whole Pieces value is counted while
                            // both lines are shown.
                            gridPickup.PiecesRemaining = dsPickup.Tables[0].Rows[j]["Pieces"].ToString() + "\n" + Convert.ToString(dsPickup.Tables[0].Rows[j]["RemainPieces"]);
                            intPickUpNeededPieces = intPickUpNeededPieces + Convert.ToInt16(dsPickup.Tables[0].Rows[j]["Pieces"]) - Convert.ToInt16(dsPickup.Tables[0].Rows[j]["SplitPieces"]);
                        }

                        // Each branch builds the same text, for example Amount 25.5 and Balance 10
                        // give "   25.50\n   10.00"; compensationAmountDue parses the second line.
                        if (dsPickup.Tables[0].Rows[j]["Amount"].ToString() == dsPickup.Tables[0].Rows[j]["Balance"].ToString())
                        {
                            gridPickup.AmountBalance = Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n" + Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Balance"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);
                        }
                        else if( Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Balance"]) == 0 )
                        {
                            gridPickup.AmountBalance = Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8)  + "\n" + Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Balance"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);
                        }
                        else
                        {
                            gridPickup.AmountBalance = Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n" + Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Balance"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);
                        }

  
                        decTotal += Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Balance"]);
                        gridPickup.Balance = Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Balance"]);
                        gridPickup.Amount = Convert.ToDecimal(dsPickup.Tables[0].Rows[j]["Amount"]);
                        gridPickup.RemainPieces = Convert.ToInt16(dsPickup.Tables[0].Rows[j]["RemainPieces"]);
                        gridPickup.InvoiceStatusCode = Convert.ToInt16(dsPickup.Tables[0].Rows[j]["InvoiceStatusCode"]);

                        // The first match wins: "1" when no pieces remain and Amount is positive,
                        // "9" when the status flags carry P, "8" when partly paid with a nonzero
                        // balance, and "0" otherwise.
                        if (gridPickup.RemainPieces == 0 && gridPickup.Amount > 0)  // paid
                        {
                            gridPickup.InvoiceStatus = "1";
                        }
                        else if (strInvoiceStatus.Contains("P"))    // special case
                        {
                            gridPickup.InvoiceStatus = "9";
                        }
                        else if (gridPickup.Amount > gridPickup.Balance && gridPickup.Balance != 0)  // partail paid
                        {
                            gridPickup.InvoiceStatus = "8";
                        }
                        else
                        {
                            gridPickup.InvoiceStatus = "0";
                        }

                        gridPickupInvoices.Add(gridPickup);
                    }
                }

                // If an exception occurs, rows added before it stay in the grid and the two total
                // labels keep their old values.
                conPickup.Close();
                this.lblTotalAmt.Content = decTotal.ToString("C");
                this.lblTotalPcs.Content = intPickUpNeededPieces.ToString();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - findPickupList_Display() : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Joins the invoice's active rack numbers, dropping a leading "%R" from values longer than
        /// two characters, so "%R12" becomes "12" while "%R" stays as it is. The third rack is
        /// followed by "/\n" and the fourth goes right after that newline; racks A to E give
        /// "A/B/C/\nD/E". No active rack returns "".
        /// </summary>
        private string getRackNos(string parInvoiceNo)
        {
            string strRackNo = "";
            try
            {
                DataSet ds = new DataSet();
                SqlConnection con = new SqlConnection(Common.DBConnectionInfo.dbConnectionString);
                SqlCommand cmd = new SqlCommand("SELECT * From Rack Where InvoiceNo = @InvoiceNo and Active = 'True' ", con) { CommandType = System.Data.CommandType.Text };
                cmd.Parameters.AddWithValue("@InvoiceNo", parInvoiceNo);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        string currentRackNo = ds.Tables[0].Rows[j]["RackNo"].ToString();
                        if (currentRackNo.Length > 2 && currentRackNo.Substring(0, 1) == "%" && currentRackNo.Substring(1, 1) == "R")
                        {
                            currentRackNo = currentRackNo.Substring(2);
                        }
                        if (j == 2)
                        {
                            strRackNo = strRackNo + "/" +  currentRackNo + "/" + "\n";
                        }
                        else if (j == 3)
                        {
                            strRackNo += currentRackNo;
                        }
                        else
                        {
                            strRackNo = strRackNo + "/"  + currentRackNo;
                        }
                    }
                    // The first rack always starts with "/", which is stripped here, so the string
                    // is non-empty whenever this runs.
                    if (strRackNo.Substring(0, 1) == "/")
                    {
                        strRackNo = strRackNo.Remove(0, 1);
                    }

                }

                con.Close();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - getRackNos() : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }

            return strRackNo;
        }
        /// <summary>
        /// Builds a four-character flag string. Position 0 is 'P' when Balance is 0 and Subtotal is
        /// positive, and position 1 is 'O' when no rack is assigned and DueDate is before today, so
        /// an unpaid, overdue, unracked invoice gives " O  ". Positions 2 and 3 stay blank, and an
        /// exception returns the flags set so far.
        /// </summary>
        private string getInvoiceStatus(System.Data.DataRow parDR, string parRackNo)
        {
            // (P) Paid
            string strReturn = "    ";
            try
            {
                if ( Convert.ToDecimal(parDR["Balance"]) == 0 &&  Convert.ToDecimal(parDR["Subtotal"]) > 0 )
                {
                    StringBuilder sb = new StringBuilder(strReturn);
                    sb[0] = 'P';
                    strReturn = sb.ToString();
                }
                if (parRackNo == "" && Convert.ToDateTime(parDR["DueDate"]) < DateTime.Today)
                {
                    StringBuilder sb = new StringBuilder(strReturn);
                    sb[1] = 'O';
                    strReturn = sb.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return strReturn;
        }

        #endregion
    }

    
}
