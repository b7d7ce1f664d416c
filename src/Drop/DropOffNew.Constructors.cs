/*
 * Builds the drop-off screen, where a customer's items and upcharge options are entered onto an
 * invoice. Each constructor runs the same setup chain: it sets the connection string, applies
 * defaults, reads items and options, and builds the item and upcharge button panels. The
 * constructors differ in how the customer is found (none, by ID, or by phone number) and in
 * whether an existing invoice is loaded for edit, hold, quick or reprint mode. The customer is
 * filled into the shared `customer` object, and `slip`, `Page_customerID` and the on-screen labels
 * are then set from it. The Loaded handler finishes the setup: note popup, discount options,
 * business-specific captions and layout, and a deep-clone snapshot of the customer.
 */
namespace MainModule.Drop {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows;
    using System.Windows.Controls;
    using MainModule.Common;
    using MainModule.Model;

    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        private string connectionString = "";
        /// <summary>
        /// Grid, upcharge-grid and button indexes start at -1 and the grid page number starts at 1
        /// until the screen's handlers change them.
        /// </summary>
        private int Page_intCurrentGridIndex = -1;
        private int Page_intCurrentUpchargeGridIndex = -1;
        private int intCurrentGridPageNo = 1;
        private int Page_IntButtonIndex = -1;
        private int Page_invoiceNo = -1;
        /// <summary>
        /// Default due-date settings: a day count of 3, with separate weekday and Saturday ready
        /// times held as display strings.
        /// </summary>
        private int Page_DueDay = 3;
        private string Page_DueDayTime = "5:00 PM";
        private string Page_DuaDayTime_Sat = "3:00 PM";
        private string Page_currentItemDescription = "";
        /// <summary>
        /// The same-day amount is kept as a formatted string, starting at "0.00".
        /// </summary>
        private string Page_SameDayAmount = "0.00";
        private string strItemMemo = "";
        private string strInvoiceMemo = "";
        private List<Item> items = new List<Item>();
        private List<ItemButton> itemButtons = new List<ItemButton>();
        private List<ItemUpcharge> itemUpcharges = new List<ItemUpcharge>();
        private List<ItemUpchargeTemplate> itemUpchargesTemplate = new List<ItemUpchargeTemplate>();
        private List<UpchargeButton> itemUpchargeButtons = new List<UpchargeButton>();
        /// <summary>
        /// Each upcharge category (both, color, starch pattern, fabric, brand and the "A" variants)
        /// keeps its own button list, filled by the matching initialize method called from the
        /// constructors.
        /// </summary>
        private List<UpchargeButton> itemBothItemUpchargeButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBothItemColorButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemStarchPatternButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemColorButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemFabricButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBrandButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBothItemUpchargeA_Buttons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBothItemColorA_Buttons = new List<UpchargeButton>();

        private string strDiscountPercentOption = "";
        private List<ItemCategory> itemCategories = new List<ItemCategory>();
        private List<InvoiceForPickup> invoicesForPickup = new List<InvoiceForPickup>();
        public decimal PickupAmount { get => pickupAmount; set => pickupAmount = value; }
        public string StrChargeBalance { get; set; }
        public bool boNewCustomer { get; set; }
        private string PrinterName = "";

        private ObservableCollection<GridItem> gridItems = new ObservableCollection<GridItem>();
        private ObservableCollection<GridItemOption> gridItemOptions = new ObservableCollection<GridItemOption>();

        public List<InvoiceForPickup> InvoicesForPickup { get => invoicesForPickup; set => invoicesForPickup = value; }
        public ObservableCollection<GridItem> GridItems { get => gridItems; set => gridItems = value; }
        public ObservableCollection<GridItemOption> GridItemOptions { get => gridItemOptions; set => gridItemOptions = value; }
        public string CustomerProfileId { get => customerProfileId; set => customerProfileId = value; }
        public string CustomerPaymentProfileId { get => customerPaymentProfileId; set => customerPaymentProfileId = value; }
        public string CustomerShippingProfileID { get => customerShippingProfileID; set => customerShippingProfileID = value; }
        public string CardExpDate { get => cardExpDate; set => cardExpDate = value; }
        /// <summary>
        /// This is a fixed printer name. The Loaded handler reads the invoice printer from
        /// SettingInfo into PrinterName instead.
        /// </summary>
        private string PRINTER_NAME = "EPSON TM-T20II Receipt";
        private string CTRL_DRW = "B";
        private List<ByPound> byPounds = new List<ByPound>();
        /// <summary>
        /// Current and total page numbers for each upcharge category's button panel, all starting
        /// at page 1 of 1.
        /// </summary>
        int intItemUpchargeTotalPageNo = 1;
        int intItemUpchargeCurrentPageNo = 1;
        int intColorTotalPageNo = 1;
        int intColorCurrentPageNo = 1;
        int intFabricTotalPageNo = 1;
        int intFabricCurrentPageNo = 1;
        int intBrandTotalPageNo = 1;
        int intBrandCurrentPageNo = 1;
        int intStarchTotalPageNo = 1;
        int intStarchCurrentPageNo = 1;
        private string strBlankSpace = " ";
        string discountCategory = "";
        string discountPrepayPercent = "";
        string discountPrepayAmt = "";

        /// <summary>
        /// The parameterless constructor loads the item and upcharge panels but no customer. It
        /// also leaves `slip`, `slipItems` and the due-date button untouched. Any exception is
        /// logged, shown, and swallowed, so the control can come back only partly built.
        /// </summary>
        public DropOffNew()
        {
            try
            {
                InitializeComponent();
                // The connection string has to be set before any of the database reads that
                // follow.
                setDBConnetionInfoString();
                initDefaultValues();
                readItemsAndOptions();
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                initializeBothUpchargeButton();
                initializeItemUpchargeButton();
                initializeColorUpchargeButton();
                initializeStarchPatternUpchargeButton();
                initializeBrandUpchargeButton();
                initializeFabricUpchargeButton();
            }
            catch (Exception exp)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-DropOff()0 : " + exp.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()0 : " + exp.Message.ToString());
            }
        }
        /// <summary>
        /// New-invoice mode: loads the customer by ID and starts with empty slip item and option
        /// lists.
        /// </summary>
        public DropOffNew(int intCustomerID)      //New Invoice Mode
        {
            try
            {
                InitializeComponent();
                setDBConnetionInfoString();
                initDefaultValues();
                customer = new CustomerSimply();
                // The customer must be loaded before `slip.CustomerID` and `Page_customerID` are
                // copied from `customer.ID`.
                getCustomerInfoUsingID(intCustomerID);
                slip.CustomerID = customer.ID;
                readItemsAndOptions();
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                initializeBothUpchargeButton();
                initializeItemUpchargeButton();
                initializeColorUpchargeButton();
                initializeStarchPatternUpchargeButton();
                initializeBrandUpchargeButton();
                initializeFabricUpchargeButton();
                Page_customerID = customer.ID;
                // The due date is set here, right after the buttons, before the previous-customer
                // check below can replace it.
                setDueDateNTimeAtButton();
                slipItems = new List<SlipItem>();
                slipItemOptions = new List<SlipItemOption>();
                // An ID below 1 means no active customer row filled the object. The screen then
                // jumps back to DropMain, but the rest of this constructor still runs.
                if (customer.ID < 1)
                {
                    DropMain dropMain = new DropMain();
                    MainModule.Common.GlobalModules.JumpToWindow(this, dropMain);
                }
                // The same customer as the last drop-off reuses the previously chosen due date.
                // For any other customer, this ID is recorded as the new previous customer for the
                // next visit.
                if (customer.ID == GlobalValue.PreviousCustomerID)
                {
                    setDueDateNTimeAtButtonWithPrevious();
                    Page_DueDateTime = GlobalValue.previousCustomerDueDate;
                }
                else
                {
                    GlobalValue.PreviousCustomerID = customer.ID;
                }
                // The first character of StarchInfo being "1" turns on the shirt box upcharge
                // cost. An empty StarchInfo makes Substring throw, which lands in the catch block.
                if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    Page_ShirtBoxUpcharge = getBoxUpchargeCost();
                }
                conNew.Close();

            }
            catch (Exception exp)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-DropOff()1 : " + exp.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()1 : " + exp.Message.ToString());
            }
        }
        /// <summary>
        /// Phone-number mode: the same as new-invoice mode, except the customer is looked up by
        /// three phone parts. It has no previous-customer due-date reuse.
        /// </summary>
        public DropOffNew(string parPhoneArea, string parPhoneMid, string parPhoneLast)
        {
            try
            {
                InitializeComponent();
                setDBConnetionInfoString();
                initDefaultValues();
                customer = new CustomerSimply();
                getCustomerInfoUsingPhoneNo(parPhoneArea, parPhoneMid, parPhoneLast);
                slip.CustomerID = customer.ID;

                readItemsAndOptions();
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                initializeBothUpchargeButton();
                initializeItemUpchargeButton();
                initializeColorUpchargeButton();
                initializeStarchPatternUpchargeButton();
                initializeBrandUpchargeButton();
                initializeFabricUpchargeButton();
                Page_customerID = customer.ID;
                setDueDateNTimeAtButton();
                slipItems = new List<SlipItem>();
                slipItemOptions = new List<SlipItemOption>();
                if (customer.ID < 1)
                {
                    DropMain dropMain = new DropMain();
                    MainModule.Common.GlobalModules.JumpToWindow(this, dropMain);
                }
                if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    Page_ShirtBoxUpcharge = getBoxUpchargeCost();
                }
                conNew.Close();

            }
            catch (Exception exp)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-DropOff()2 : " + exp.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()2 : " + exp.Message.ToString());
            }
        }
        /// <summary>
        /// Edit, hold, quick and reprint modes. Codes 1, 2 and 3 set the edit, hold and quick
        /// flags. Code 9 sets both edit and reprint. Any other value sets no mode flag.
        /// </summary>
        public DropOffNew(int intCustomerID, int invoiceID, int EditOrHoldOrQuickMode)  //Edit, Hold, Quick Mode
        {
            try
            {
                InitializeComponent();
                // This flag stays true while the existing invoice is being loaded into the screen.
                // It is cleared at the end of this constructor and again in the Loaded handler.
                boEdit_InitialProcessing = true;
                switch (EditOrHoldOrQuickMode)
                {
                    case 1:
                        Page_boEditMode = true;
                        break;
                    case 2:
                        Page_boHoldMode = true;
                        break;
                    case 3:
                        Page_boQuickMode = true;
                        break;
                    case 9:
                        Page_boEditMode = true;
                        Page_boReprint = true;
                        break;
                }
                setDBConnetionInfoString();
                initDefaultValues();
                customer = new CustomerSimply();
                getCustomerInfoUsingID(intCustomerID);
                slip.CustomerID = customer.ID;
                readItemsAndOptions();
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                initializeBothUpchargeButton();
                initializeItemUpchargeButton();
                initializeColorUpchargeButton();
                initializeStarchPatternUpchargeButton();
                initializeBrandUpchargeButton();
                initializeFabricUpchargeButton();
                Page_customerID = customer.ID;
                slipItems = new List<SlipItem>();
                slipItemOptions = new List<SlipItemOption>();
                // The invoice ID is stored before `getInvoiceInfoFromDB` reads the invoice. The
                // grid and counts are rebuilt afterward, in the order shown.
                Page_intInvoicePID = invoiceID;
                getInvoiceInfoFromDB(invoiceID);
                // Unlike the new-invoice constructors, the due-date button is set only after the
                // invoice has been read.
                setDueDateNTimeAtButton();
                reOrganizeInvoiceGrid();
                resetCount();
                if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    Page_ShirtBoxUpcharge = getBoxUpchargeCost();
                }
                conNew.Close();
                boEdit_InitialProcessing = false;

            }
            catch (Exception exp)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-DropOff()3 : " + exp.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()3 : " + exp.Message.ToString());
            }
        }

        /// <summary>
        /// Reads active `itemGroup` rows ordered by DisplayOrder and appends one ItemCategory per
        /// row. The list is not cleared first, so a second call adds every category again.
        /// </summary>
        private void ReadItemCategories()
        {
            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("Select * From itemGroup where ( Active = 'True' ) order by DisplayOrder;", conNew) { CommandType = CommandType.Text });
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    ItemCategory itemCat = new ItemCategory();
                    itemCat.ID = ds.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    itemCat.CategoryID = ds.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    itemCat.CategoryName = ds.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // Convert.ToSingle throws on a null TaxRate, which aborts the loop at that
                    // row. Categories already added stay in the list.
                    itemCat.TaxRate = Convert.ToSingle(ds.Tables[0].Rows[i]["TaxRate"]);
                    itemCat.DisplayOrder = ds.Tables[0].Rows[i]["DisplayOrder"].ToString() ?? "";
                    this.itemCategories.Add(itemCat);
                }
                conNew.Close();
            }
            catch (Exception exp)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-ReadItemCategories() : " + exp.Message.ToString());
                MessageBox.Show("Drop Off-ReadItemCategories() : " + exp.Message.ToString());
            }
        }

        /// <summary>
        /// ContainerFromIndex returns null while the last row's container is not yet generated. The
        /// null check keeps the focus move from running until the row exists.
        /// </summary>
        private void dgInvoiceItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            DataGridRow dror = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
            if (dror != null)
                dror.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
        }

        /// <summary>
        /// Finishes setup once the control is loaded. It reads the printer, shows notes, applies
        /// options to buttons and labels, and takes a snapshot of the customer.
        /// </summary>
        private void DropOffUI_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                PrinterName = SettingInfo.InvoicePrinterName;
                // On reprint, the note popup and the customer-ID write are skipped.
                if (!Page_boReprint)
                {
                    PopupNote();
                    GlobalModules.writeCustomerID(customer.ID.ToString(), 1);
                }

                getDiscountOptions();
                if (SettingInfo.TagPrinterOption == "0")
                {
                    btnNoTag.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnNoTag.Visibility = Visibility.Visible;
                }
                grdWF.Visibility = Visibility.Hidden;
                boExceptDiscount = false;
                // The token number is fetched before a reprint triggers the print button below.
                tokenNo = getTokenNo();

                if (Page_boReprint)
                {
                    // Reprint mode clicks Print programmatically. This happens before the caption
                    // and layout changes further down in this handler.
                    btnPrint.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }

                // When the upper-cased business name contains a specific text, the memo, starch
                // and brand buttons and the Others label get different captions. The memo button
                // also takes the delivery button's background.
                if (BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                {
                    btnMemo.Content = "Stain";
                    btnMemo.Background = btnDelivery.Background;
                    btnStarch.Content = "Starch";
                    btnBrand.Content = "Pattern";
                    lblOthers.Content = "House Hold";
                }
                // Press-only method 1 moves btnPO, then swaps btnPOSimple with btnOT. For example,
                // btnPOSimple first gets (298,125,0,0), that value is saved, and btnPOSimple takes
                // btnOT's old margin. btnOT ends up at (298,125,0,0).
                if (Options.PressOnlyMethod == 1)
                {
                    btnPO.Margin = new Thickness(-168, 130, 0, 0);
                    btnPOSimple.Margin = new Thickness(298, 125, 0, 0);
                    var otMargin = btnPOSimple.Margin;
                    btnPOSimple.Margin = btnOT.Margin;
                    btnOT.Margin = otMargin;
                    btnPOSimple.Background = btnClearAll.Background;
                }
                lblCustomerDiscount.Content = getCustomerDiscount();
                // An empty business name triggers a reload of the business info, and the reload is
                // logged as a reading error.
                if (BusinessInfo.BusinessName == "")
                {
                    GlobalModules.getBusinessInfo();
                    GlobalModules.writeMessageToFile("Drop Off-DropOffUI_Loaded() : Drop off : Business Info reading error");
                }
                // The deep clone is a separate copy of the customer as loaded, kept in
                // `customerClonedBackup`.
                customerClonedBackup = MainModule.Common.CloneClass.DeepClone<CustomerSimply>(customer);
                boEdit_InitialProcessing = false;
                checkByPoundOption();



            }
            catch (Exception exp)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-DropOffUI_Loaded() : " + exp.Message.ToString());
                MessageBox.Show("Drop Off-DropOffUI_Loaded() : " + exp.Message.ToString());
            }
        }

        /// <summary>
        /// When the configured scale company name is longer than two characters, the More button
        /// shows a scale icon and the label "By Pound". Errors here are shown but not logged.
        /// </summary>
        private void checkByPoundOption()
        {
            try
            {
                if (Options.ScaleCompany.Length > 2)
                {

                    imgMore.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/icons/scale1.png", UriKind.Relative));
                    lblMore.Content = "By Pound";

                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Returns the largest of the customer's six category discounts as text. For example, DC
        /// 10, LD 15 and the rest 0 gives "15%". Since the start value is 0, all-zero or negative
        /// discounts give "0%". After an exception, an empty string is returned.
        /// </summary>
        private string getCustomerDiscount()
        {
            string outputDiscountPercent = "";
            int discountPercent = 0;
            try
            {
                if (discountPercent < customer.DiscountDC)
                {
                    discountPercent = customer.DiscountDC;
                }
                if (discountPercent < customer.DiscountLD)
                {
                    discountPercent = customer.DiscountLD;
                }
                if (discountPercent < customer.DiscountAL)
                {
                    discountPercent = customer.DiscountAL;
                }
                if (discountPercent < customer.DiscountPO)
                {
                    discountPercent = customer.DiscountPO;
                }
                if (discountPercent < customer.DiscountOT)
                {
                    discountPercent = customer.DiscountOT;
                }
                if (discountPercent < customer.DiscountShirt)
                {
                    discountPercent = customer.DiscountShirt;
                }
                outputDiscountPercent = discountPercent.ToString() + "%";
            }
            catch (Exception exp)
            {
                MessageBox.Show("Drop Off - Error " + exp.ToString());
            }
            return outputDiscountPercent;
        }
        /// <summary>
        /// Opens the History screen for the current customer. It passes the name as "Last,First",
        /// the three phone parts joined, the address with city, state and zip, the credit, and the
        /// current invoice number.
        /// </summary>
        private void returnToHistory()
        {
            try
            {
                History history = new History(customer.ID);
                history.CustomerName = customer.LastName + "," + customer.FirstName;
                history.CustomerPhoneNo = customer.PhoneArea + customer.PhoneMid + customer.PhoneLast;
                history.CustomerAddress = customer.Address + " " + customer.City + ", " + customer.State + " " + customer.Zipcode;
                history.CustomerCredit = customer.Credit;
                history.InvoiceNo = Page_invoiceNo.ToString();
                MainModule.Common.GlobalModules.JumpToWindow(this, history);

            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
            }
        }

        /// <summary>
        /// Shows the note dialog only when at least one of the popup or invoice notes has non-blank
        /// text and Options.PopupNote is not 0.
        /// </summary>
        private void PopupNote()
        {
            try
            {
                // The first check skips empty notes cheaply. The trimmed check also skips notes
                // that contain only whitespace.
                if (customer.PopupNote == "" && customer.InvoiceNote == "")
                {
                    return;
                }
                if (customer.PopupNote.Trim().Length == 0 && customer.InvoiceNote.Trim().Length == 0)
                {
                    return;
                }
                if (Options.PopupNote == 0)
                {
                    return;
                }
                dlgPopupNote noteWin = new dlgPopupNote()
                {
                    StrInvoice = customer.InvoiceNote,
                    StrPopup = customer.PopupNote
                };
                noteWin.ShowDialog();
            }
            catch (Exception exp)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-PopupNote() : " + exp.Message.ToString());
                MessageBox.Show("Drop Off-PopupNote() : " + exp.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the active customer with this ID into `customer` and builds the two header labels.
        /// If no active row matches, Rows[0] throws, so the fields keep their earlier values and
        /// the error is logged and shown.
        /// </summary>
        private void getCustomerInfoUsingID(int parCustomerID)
        {
            try
            {
                string CustomerAccount = "";
                SqlDataAdapter adpt = new SqlDataAdapter(new SqlCommand("Select * From Customer where ( Active = 'True' ) and ID="
                + parCustomerID.ToString(), conNew) { CommandType = CommandType.Text });
                DataSet ds = new DataSet();
                adpt.Fill(ds);
                // ID is read from the row, so it is only set when an active row exists. CustomerID
                // is a separate column read from the record.
                customer.ID = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
                customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[0]["CustomerID"]);
                // The address shown here joins Address, Address2, City, State and Zipcode. For
                // example, "1 Main", "Apt 2", "Town", "ST", "00000" gives "1 Main Apt 2, Town ST
                // 00000".
                customer.Address = ds.Tables[0].Rows[0]["Address"].ToString() + " "
                    + ds.Tables[0].Rows[0]["Address2"].ToString() + ", "
                    + ds.Tables[0].Rows[0]["City"].ToString() + " "
                    + ds.Tables[0].Rows[0]["State"].ToString() + " "
                    + ds.Tables[0].Rows[0]["Zipcode"].ToString();
                customer.Delivery = ds.Tables[0].Rows[0]["Delivery"].ToString();
                customer.EMail = ds.Tables[0].Rows[0]["EMail"].ToString();
                customer.FirstName = ds.Tables[0].Rows[0]["FirstName"].ToString();
                customer.LastName = ds.Tables[0].Rows[0]["LastName"].ToString();
                customer.PhoneArea = ds.Tables[0].Rows[0]["PhoneArea"].ToString();
                customer.PhoneMid = ds.Tables[0].Rows[0]["PhoneMid"].ToString();
                customer.PhoneLast = ds.Tables[0].Rows[0]["PhoneLast"].ToString();
                customer.StarchInfo = ds.Tables[0].Rows[0]["StarchInfo"].ToString();
                customer.YTD = ds.Tables[0].Rows[0]["YTD"].ToString();
                customer.Account = ds.Tables[0].Rows[0]["Account"].ToString();
                // A null BillingGroupID becomes 0. Other numeric, date and boolean columns are
                // converted directly, so a null in any of them throws.
                customer.GroupAccountID = ds.Tables[0].Rows[0]["BillingGroupID"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Tables[0].Rows[0]["BillingGroupID"]);

                customer.DiscountDC = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]);
                customer.DiscountLD = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]);
                customer.DiscountAL = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]);
                customer.DiscountPO = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]);
                customer.DiscountOT = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]);
                customer.DiscountShirt = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]);
                customer.DiscountShirtAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["DiscountShirtAmt"]);
                customer.DiscountFrom = Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountFrom"]);
                customer.DiscountTo = Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountTo"]);
                customer.PopupNote = Convert.ToString(ds.Tables[0].Rows[0]["PopupNote"]) ?? "";
                customer.InvoiceNote = Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNote"]) ?? "";
                customer.wholeSaleCustomer = Convert.ToBoolean(ds.Tables[0].Rows[0]["Wholesale"]);
                customer.PriceGroupID = Convert.ToString(ds.Tables[0].Rows[0]["PriceGroupID"]);
                // Credit is stored as text with two decimals in invariant culture. For example,
                // 12.5 becomes "12.50".
                customer.Credit = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                customer.IntCom2 = Convert.ToInt32(ds.Tables[0].Rows[0]["IntCom2"]);
                customer.VipCardNo = ds.Tables[0].Rows[0]["CustCard"].ToString();
                lblCustomerInfo.Content = customer.LastName + ", " + customer.FirstName;
                // Builds the account flags: Account "1" adds "A ", Account "2" adds "G ", and
                // Delivery "True" adds "D ".
                if (customer.Account == "1")
                {
                    CustomerAccount += "A ";
                }
                if (customer.Account == "2")
                {
                    CustomerAccount += "G ";
                }
                if (customer.Delivery == "True")
                {
                    CustomerAccount += "D ";
                }
                string strStarch = "";
                // Two StarchInfo characters map to two letters. The first character, 0 or 1, gives
                // H or B. The second character, 0 to 4, gives N, L, M, H or X. Any other character
                // adds nothing.
                if (customer.StarchInfo.Substring(0, 1) == "0")
                {
                    strStarch = "H";
                }
                else if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    strStarch = "B";
                }
                if (customer.StarchInfo.Substring(1, 1) == "0")
                {
                    strStarch += "N";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "1")
                {
                    strStarch += "L";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "2")
                {
                    strStarch += "M";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "3")
                {
                    strStarch += "H";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "4")
                {
                    strStarch += "X";
                }
                string strVIP = "";
                // A VIP card number is shown only when it is longer than three characters. For
                // example, Account "1", Delivery "True", StarchInfo "12" and card "12345" give "A
                // D   BM / 12345".
                if (customer.VipCardNo.Length > 3)
                {
                    strVIP = " / " + customer.VipCardNo;
                }
                lblCustomerOption.Content = CustomerAccount + "  " + strStarch + strVIP;
            }
            catch (Exception exp)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + exp.Message.ToString());
                MessageBox.Show(exp.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the active customer matching the three phone parts. Rows are ordered by lastvisit
        /// descending, so among duplicates the most recently visited one is used. Unlike the ID
        /// lookup, it maps no "G" account flag, keeps only the first Address column, and does not
        /// read BillingGroupID.
        /// </summary>
        private void getCustomerInfoUsingPhoneNo(string parPhoneArea, string parPhoneMid, string parPhoneLast)
        {
            try
            {
                string CustomerAccount = "";
                // This local connection shadows the `conNew` field, so the Close below acts on
                // this local connection only.
                SqlConnection conNew = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Customer where ( Active = 'True' ) and PhoneArea=@PhoneArea"
                + " and PhoneMid=@PhoneMid and PhoneLast = @PhoneLast order by lastvisit desc", conNew) { CommandType = CommandType.Text };
                // Null phone parts are sent as empty strings, so the query runs with empty values
                // instead of failing on a null parameter.
                cmd.Parameters.AddWithValue("@PhoneArea", parPhoneArea ?? "");
                cmd.Parameters.AddWithValue("@PhoneMid", parPhoneMid ?? "");
                cmd.Parameters.AddWithValue("@PhoneLast", parPhoneLast ?? "");
                SqlDataAdapter adpt = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adpt.Fill(ds);
                // With no matching row, `customer` keeps the values it already had. The labels
                // below are still built from them, and the caller's ID check decides whether to
                // leave the screen.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    customer.ID = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
                    customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[0]["CustomerID"]);
                    customer.Address = ds.Tables[0].Rows[0]["Address"].ToString();
                    customer.Delivery = ds.Tables[0].Rows[0]["Delivery"].ToString();
                    customer.EMail = ds.Tables[0].Rows[0]["EMail"].ToString();
                    customer.FirstName = ds.Tables[0].Rows[0]["FirstName"].ToString();
                    customer.LastName = ds.Tables[0].Rows[0]["LastName"].ToString();
                    customer.PhoneArea = ds.Tables[0].Rows[0]["PhoneArea"].ToString();
                    customer.PhoneMid = ds.Tables[0].Rows[0]["PhoneMid"].ToString();
                    customer.PhoneLast = ds.Tables[0].Rows[0]["PhoneLast"].ToString();
                    customer.StarchInfo = ds.Tables[0].Rows[0]["StarchInfo"].ToString();
                    customer.YTD = ds.Tables[0].Rows[0]["YTD"].ToString();
                    customer.Account = ds.Tables[0].Rows[0]["Account"].ToString();

                    customer.DiscountDC = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]);
                    customer.DiscountLD = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]);
                    customer.DiscountAL = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]);
                    customer.DiscountPO = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]);
                    customer.DiscountOT = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]);
                    customer.DiscountShirt = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]);
                    customer.DiscountShirtAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["DiscountShirtAmt"]);
                    customer.PriceGroupID = Convert.ToString(ds.Tables[0].Rows[0]["PriceGroupID"]);
                    customer.DiscountFrom = Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountFrom"]);
                    customer.DiscountTo = Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountTo"]);
                    customer.PopupNote = Convert.ToString(ds.Tables[0].Rows[0]["PopupNote"]) ?? "";
                    customer.InvoiceNote = Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNote"]) ?? "";
                    customer.wholeSaleCustomer = Convert.ToBoolean(ds.Tables[0].Rows[0]["Wholesale"]);
                    customer.Credit = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    customer.VipCardNo = ds.Tables[0].Rows[0]["CustCard"].ToString();
                    customer.IntCom2= Convert.ToInt32(ds.Tables[0].Rows[0]["IntCom2"]);
                }
                conNew.Close();
                lblCustomerInfo.Content = customer.LastName + ", " + customer.FirstName;
                if (customer.Account == "1")
                {
                    CustomerAccount += "A ";
                }
                if (customer.Delivery == "True")
                {
                    CustomerAccount += "D ";
                }
                string strStarch = "";
                // Uses the same StarchInfo-to-letter mapping as the ID lookup. An empty StarchInfo
                // throws here and lands in the catch block.
                if (customer.StarchInfo.Substring(0, 1) == "0")
                {
                    strStarch = "H";
                }
                else if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    strStarch = "B";
                }
                if (customer.StarchInfo.Substring(1, 1) == "0")
                {
                    strStarch += "N";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "1")
                {
                    strStarch += "L";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "2")
                {
                    strStarch += "M";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "3")
                {
                    strStarch += "H";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "4")
                {
                    strStarch += "X";
                }
                lblCustomerOption.Content = CustomerAccount + "  " + strStarch;

                string strVIP = "";
                // The option label is written again here so that it includes the VIP card suffix
                // when the card number is longer than three characters.
                if (customer.VipCardNo.Length > 3)
                {
                    strVIP = " / " + customer.VipCardNo;
                }
                lblCustomerOption.Content = CustomerAccount + "  " + strStarch + strVIP;
            }
            catch (Exception exp)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + exp.Message.ToString());
                MessageBox.Show(exp.Message.ToString());
            }
        }
    }
}
