/*
 * Builds the drop-off screen for one customer's invoice. Each constructor runs the same order:
 * connection string, defaults, items and their buttons, upcharges and their templates, then the
 * upcharge button groups. The customer-bound constructors also load the customer by ID or by phone
 * number, fill the name and option labels, set the due-date button and create empty slip item
 * lists. The edit/hold/quick constructor then reads an existing invoice and rebuilds the grid.
 * When the control loads, it wakes the invoice printer, shows any customer notes and raises the
 * customer's discounts to the store-wide pickup discounts allowed for the current weekday.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule.Drop
{
    public partial class DropOff2 : UserControl
    {
        #region Member Variables (MEMBER VARIABLES)

        /// <summary>
        /// Exposes pickupAmount with no checks in either direction.
        /// </summary>
        public decimal PickupAmount
        {
            get { return pickupAmount; }
            set { pickupAmount = value; }
        }

        /// <summary>
        /// Set by setDBConnetionInfoString, which every constructor calls before any query, so the
        /// readers in this file never see the empty default.
        /// </summary>
        private string connectionString = "";
        private int Page_intCurrentGridIndex = -1; //current cell indext of invoice grid
        private int Page_intCurrentUpchargeGridIndex = -1; //current cell indext of invoice grid
        private int intCurrentGridPageNo = 1; // grid no of grids...
        /// <summary>
        /// Points to either a grid cell or a button item at any moment, never both.
        /// </summary>
        private int Page_IntButtonIndex = -1; //-1: a grid cell selected   not -1: a button item selected
        private int Page_invoiceNo = -1;
        /// <summary>
        /// Start values only. setDueDateNTimeAtButton_OLD takes the due day and both due times from
        /// SettingInfo, not from these fields.
        /// </summary>
        private int Page_DueDay = 3;
        private string Page_DueDayTime = "5:00 PM";
        private string Page_DuaDayTime_Sat = "3:00 PM";
        private string Page_currentItemDescription = "";
        /// <summary>
        /// Kept as text with two decimals, matching how customer.Credit is formatted.
        /// </summary>
        private string Page_SameDayAmount = "0.00";
        public string StrChargeBalance { get; set; }
        private string strItemMemo = "";
        private string strInvoiceMemo = "";
        private string strBlankSpace = " ";
        private string discountCategory = "";
        private string discountPrepayPercent = "";
        #endregion Member Variables (MEMBER VARIABLES)

        #region Member Structs & Classes (MEMBER STRUCTS & CLASSES)

        /// <summary>
        /// The item and upcharge lists below are filled during construction, and the button lists
        /// are built from them by the initialize*Button calls that run after the reads.
        /// </summary>
        private List<Item> items = new List<Item>();
        private List<ItemButton> itemButtons = new List<ItemButton>();

        private List<ItemUpcharge> itemUpcharges = new List<ItemUpcharge>();
        private List<UpchargeButton> itemUpchargeButtons = new List<UpchargeButton>();

        private List<UpchargeButton> itemBothItemUpchargeButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBothItemColorButtons = new List<UpchargeButton>();

        private List<UpchargeButton> itemStarchPatternButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemColorButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemFabricButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBrandButtons = new List<UpchargeButton>();

        /// <summary>
        /// Button lists for the variant set of item upcharges and colors, kept separate from the
        /// two lists above.
        /// </summary>
        private List<UpchargeButton> itemBothItemUpchargeA_Buttons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBothItemColorA_Buttons = new List<UpchargeButton>();

        /// <summary>
        /// Overwritten in DropOffUI_Loaded with the invoice printer name from settings, so the
        /// empty default never reaches the printer wake-up call.
        /// </summary>
        private string PrinterName = "";

        /// <summary>
        /// Filled by ReadItemCategories in database DisplayOrder order. The parameterless
        /// constructor does not read categories, so the list stays empty there.
        /// </summary>
        private List<ItemCategory> itemCategories = new List<ItemCategory>();
        private List<InvoiceForPickup> invoicesForPickup = new List<InvoiceForPickup>();
        public List<InvoiceForPickup> InvoicesForPickup
        {
            get { return invoicesForPickup; }
            set { invoicesForPickup = value; }
        }

        /// <summary>
        /// An ObservableCollection so that a bound grid sees added and removed rows without being
        /// reset.
        /// </summary>
        private ObservableCollection<GridItem> gridItems = new ObservableCollection<GridItem>();
        public ObservableCollection<GridItem> GridItems
        {
            get { return gridItems; }
            set { gridItems = value; }
        }

        private ObservableCollection<GridItemOption> gridItemOptions = new ObservableCollection<GridItemOption>();
        public ObservableCollection<GridItemOption> GridItemOptions
        {
            get { return gridItemOptions; }
            set { gridItemOptions = value; }
        }
        private string PRINTER_NAME = "EPSON TM-T20II Receipt";
        private string CTRL_DRW = "B";
        /// <summary>
        /// Created empty. No method in this file fills it.
        /// </summary>
        private List<ByPound> byPounds = new List<ByPound>();
        #endregion Member Structs & Classes (MEMBER STRUCTS & CLASSES)

        #region Member Methods (MEMBER METHODS)

        /// <summary>
        /// Each upcharge button kind keeps a pair of total and current page numbers, both starting
        /// at page 1.
        /// </summary>
        private int intItemUpchargeTotalPageNo = 1;
        private int intItemUpchargeCurrentPageNo = 1;

        private int intColorTotalPageNo = 1;
        private int intColorCurrentPageNo = 1;

        private int intFabricTotalPageNo = 1;
        private int intFabricCurrentPageNo = 1;

        private int intBrandTotalPageNo = 1;
        private int intBrandCurrentPageNo = 1;

        private int intStarchTotalPageNo = 1;
        private int intStarchCurrentPageNo = 1;

        #endregion Member Methods (MEMBER METHODS)

        #region Read ItemCategory Information (READ ITEM INFORMATION)

        /// <summary>
        /// Loads every active item group, sorted by DisplayOrder, and appends each row to
        /// itemCategories without clearing the list first, so a second call would add the same
        /// categories again. If a TaxRate value cannot be converted, for example a DBNull, the
        /// exception is logged and shown. Any categories added before that row stay in the list.
        /// </summary>
        private void ReadItemCategories()
        {
            SqlConnection sqlCon;
            SqlDataAdapter sqlDa;
            String sqlStr;

            try
            {
                sqlCon = new SqlConnection(connectionString);

                sqlStr = "Select * From itemGroup where ( Active = 'True' ) order by DisplayOrder;";

                sqlDa = new SqlDataAdapter(sqlStr, sqlCon);
                sqlDa.SelectCommand.CommandType = CommandType.Text;

                DataSet ds = new DataSet();

                // Fill opens the closed connection itself and closes it again afterwards, so no
                // explicit Open is needed and the Close below has nothing left to release.
                sqlDa.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    ItemCategory itemCategory = new ItemCategory
                    {
                        ID = ds.Tables[0].Rows[i]["ID"].ToString() ?? "",
                        CategoryID = ds.Tables[0].Rows[i]["CategoryID"].ToString() ?? "",
                        CategoryName = ds.Tables[0].Rows[i]["Description"].ToString() ?? "",
                        TaxRate = System.Convert.ToSingle(ds.Tables[0].Rows[i]["TaxRate"]),
                        DisplayOrder = ds.Tables[0].Rows[i]["DisplayOrder"].ToString() ?? "",
                    };
                    itemCategories.Add(itemCategory);
                }

                sqlCon.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-ReadItemCategories() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-ReadItemCategories() : " + ex.Message.ToString());
            }
        }
        #endregion Read Item Information (READ ITEM INFORMATION)

        #region DropOff Constructor (DROP OFF CONSTRUCTOR)
        /// <summary>
        /// constructor with no parameter
        /// </summary>
        public DropOff2()
        {
            // Parameterless path. It loads no customer and no categories, does not set the due
            // date and does not create the slip lists, so it only builds the item and upcharge
            // buttons.
            try
            {
                InitializeComponent();

                setDBConnetionInfoString();
                initDefaultValues();
                readItems();

                initializeItemButtonControls();
                // Page_intCurrentGroup must already hold its start value here, because the first
                // group of item buttons is drawn before any customer data is read.
                displayItems(Page_intCurrentGroup);

                //Item UpCharge
                ReadItemUpcharges();
                // The templates are read right after the upcharges, and both must be in place
                // before the initialize*UpchargeButton calls below build their buttons from them.
                ReadItemUpchargesTemplate();

                initializeBothUpchargeButton();
                initializeItemUpchargeButton();
                initializeColorUpchargeButton();
                initializeStarchPatternUpchargeButton();
                initializeBrandUpchargeButton();
                initializeFabricUpchargeButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-DropOff()0 : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()0 : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// constructor when user press New button for new invoice
        /// </summary>
        /// <param name="intCustomerID"></param>
        public DropOff2(int intCustomerID)
        {
            // New-invoice path. dtt, dtt2 and dtt3 record timestamps at three points of
            // construction. The customer is read before slip.CustomerID is copied from it, so a
            // failed lookup leaves whatever ID the new CustomerSimply starts with.
            try
            {
                dtt = DateTime.Now;
                InitializeComponent();

                dtt2=DateTime.Now;
                setDBConnetionInfoString();
                initDefaultValues();
                // A fresh CustomerSimply must exist before getCustomerInfoUsingID writes into it,
                // and StarchInfo must be filled for the check at the end of this constructor.
                customer = new CustomerSimply();
                getCustomerInfoUsingID(intCustomerID);
                slip.CustomerID = customer.ID;
                readItems();

                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);

                //Read ItemUpCharges
                ReadItemUpcharges();
                ReadItemUpchargesTemplate();
                ReadItemCategories();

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

                dtt3 = DateTime.Now;
                // An ID below 1 means no customer was found, so the screen switches to DropMain.
                // Nothing returns here, so the rest of the constructor still runs afterwards.
                if (customer.ID < 1)
                {
                    DropMain dropMain = new DropMain();
                    GlobalModules.JumpToWindow(this, dropMain);
                }
                // When the same customer comes back right after a previous drop-off, that visit's
                // due date is reused. Otherwise this customer's ID is stored so the next visit can
                // match it.
                if (customer.ID == Common.GlobalValue.PreviousCustomerID)
                {
                    setDueDateNTimeAtButtonWithPrevious();
                    Page_DueDateTime = Common.GlobalValue.previousCustomerDueDate;
                }
                else
                {
                    Common.GlobalValue.PreviousCustomerID = customer.ID;
                }

                // A first StarchInfo character of "1" is shown as "B" in the option label. For
                // such customers the shirt box upcharge cost is loaded. StarchInfo must have at
                // least one character, or Substring throws into the catch.
                if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    Page_ShirtBoxUpcharge = getBoxUpchargeCost();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-DropOff()1 : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()1 : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Phone-lookup path. It is the same as the customer-ID constructor except that the
        /// customer is matched by the three phone parts and the previous-customer due date is not
        /// reused.
        /// </summary>
        public DropOff2(string parPhoneArea, string parPhoneMid, string parPhoneLast)
        {
            try
            {
                InitializeComponent();

                setDBConnetionInfoString();
                initDefaultValues();
                customer = new CustomerSimply();
                getCustomerInfoUsingPhoneNo(parPhoneArea, parPhoneMid, parPhoneLast);
                slip.CustomerID = customer.ID;
                readItems();

                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);

                //Read ItemUpCharges
                ReadItemUpcharges();
                ReadItemUpchargesTemplate();
                ReadItemCategories();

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
                // Same as the ID path: with no match the view jumps to DropMain, and construction
                // still runs to the end.
                if (customer.ID < 1)
                {
                    DropMain dropMain = new DropMain();
                    GlobalModules.JumpToWindow(this, dropMain);
                }
                if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    Page_ShirtBoxUpcharge = getBoxUpchargeCost();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-DropOff()2 : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()2 : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// constructor when user press Edit or Hold button
        /// </summary>
        /// <param name="intCustomerID"></param>
        /// <param name="invoiceID"></param>
        /// <param name="EditOrHoldOrQuickMode"></param>
        public DropOff2(int intCustomerID, int invoiceID, int EditOrHoldOrQuickMode)
        {
            // Path for an existing invoice. EditOrHoldOrQuickMode 1 sets edit mode, 2 sets hold
            // mode and 3 sets quick mode. Any other value leaves all three flags unchanged. Unlike
            // the other customer paths, the due-date button is set only after the invoice has been
            // read.
            try
            {
                InitializeComponent();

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
                }
                setDBConnetionInfoString();
                initDefaultValues();
                customer = new CustomerSimply();
                getCustomerInfoUsingID(intCustomerID);
                slip.CustomerID = customer.ID;
                readItems();

                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);

                //Read ItemUpCharges
                ReadItemUpcharges();
                ReadItemUpchargesTemplate();
                ReadItemCategories();

                initializeBothUpchargeButton();
                initializeItemUpchargeButton();
                initializeColorUpchargeButton();
                initializeStarchPatternUpchargeButton();
                initializeBrandUpchargeButton();
                initializeFabricUpchargeButton();

                Page_customerID = customer.ID;
                // The slip lists are created new before getInvoiceInfoFromDB runs, and the
                // invoice's ID is stored in Page_intInvoicePID first.
                slipItems = new List<SlipItem>();
                slipItemOptions = new List<SlipItemOption>();
                Page_intInvoicePID = invoiceID;

                getInvoiceInfoFromDB(invoiceID);

                setDueDateNTimeAtButton();
                // The grid is reorganized and the counts are reset only after the invoice data is
                // loaded, so both work on the loaded items.
                reOrganizeInVoiceGrid();
                resetCount();
                if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    Page_ShirtBoxUpcharge = getBoxUpchargeCost();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-DropOff()3 : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()3 : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Moves keyboard focus forward from the last invoice row. ContainerFromIndex returns null
        /// while that row has no generated container, including an empty grid where the index is
        /// -1, so the move only happens on a status change after the row exists.
        /// </summary>
        private void dgInvoiceItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            DataGridRow row = (DataGridRow)this.dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
            if (row != null)
            {
                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// Runs after construction, so customer is already filled when the discounts are applied
        /// here. getDiscountOptions can only raise the customer's discount values, never lower
        /// them.
        /// </summary>
        private void DropOffUI_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Logs an elapsed-seconds value measured from a fixed reference date.
                GlobalModules.writeMessageToFile(" end : " + DateTime.Now.Subtract(new DateTime(1970, 1, 9)).TotalSeconds.ToString());
                dtt4 = DateTime.Now;
                PrinterName = Common.SettingInfo.InvoicePrinterName;
                // Sends the escClear sequence to the printer named in the invoice printer setting.
                Common.RawPrinterHelper.WakeUpPrinter(PrinterName, Common.RawPrinterHelper.escClear);

                PopupNote();
                GlobalModules.writeCustomerID(customer.ID.ToString(), 1);

                getDiscountOptions();
                DateTime start = DateTime.Now;

                // A TagPrinterOption of "0" hides the No Tag button, and any other value shows it.
                if (Common.SettingInfo.TagPrinterOption == "0")
                {
                    btnNoTag.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnNoTag.Visibility = Visibility.Visible;
                }

                grdWF.Visibility = Visibility.Hidden;
                // Reset on every load, so the flag never carries over from an earlier screen.
                boExceptDiscount = false;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-DropOffUI_Loaded() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-DropOffUI_Loaded() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the note dialog modally only when the popup note or the invoice note has non-blank
        /// text. The Trim check also skips notes that contain only whitespace.
        /// </summary>
        private void PopupNote()
        {
            try
            {
                if (customer.PopupNote == "" && customer.InvoiceNote == "")
                    return;
                if (customer.PopupNote.Trim().Length == 0 && customer.InvoiceNote.Trim().Length == 0)
                    return;
                dlgPopupNote dlgPopNote = new dlgPopupNote();
                dlgPopNote.StrInvoice = customer.InvoiceNote;
                dlgPopNote.StrPopup = customer.PopupNote;
                dlgPopNote.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-PopupNote() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-PopupNote() : " + ex.Message.ToString());
            }
        }

        #endregion DropOff Constructor (DROP OFF CONSTRUCTOR)

        #region Read information from database (READ INFORMATION FROM DATABASE)

        /// <summary>
        /// Fills customer from the active Customer row with this id, then writes the name and the
        /// account, delivery and starch codes to the labels. With no matching row, Rows[0] throws
        /// and the catch shows the message, and customer.ID is left unset.
        /// </summary>
        private void getCustomerInfoUsingID(int parCustomerID)
        {
            SqlConnection sqlCon;
            SqlDataAdapter sqlDa;
            String sqlStr;
            String memo = "";

            try
            {
                sqlCon = new SqlConnection(connectionString);

                sqlStr = "Select * ";
                sqlStr += "From Customer ";
                sqlStr += "where ( Active = 'True' ) ";
                sqlStr += "and ID=" + parCustomerID.ToString();

                sqlDa = new SqlDataAdapter(sqlStr, sqlCon);
                sqlDa.SelectCommand.CommandType = CommandType.Text;

                DataSet ds = new DataSet();

                sqlDa.Fill(ds);

                // Rows[0] throws when no active customer has this ID. The fields below are then
                // not assigned and the catch shows the message.
                customer.ID = System.Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
                // The address is built from five columns, for example "12 Main St Apt 4,
                // Springfield IL 62701". An empty Address2 leaves a double space.
                customer.Address = ds.Tables[0].Rows[0]["Address"].ToString() + " " +
                                   ds.Tables[0].Rows[0]["Address2"].ToString() + ", " +
                                   ds.Tables[0].Rows[0]["City"].ToString() + " " +
                                   ds.Tables[0].Rows[0]["State"].ToString() + " " +
                                   ds.Tables[0].Rows[0]["Zipcode"].ToString();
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
                // Convert.ToInt16 throws on a DBNull discount column. In that case the remaining
                // fields and both labels are skipped.
                customer.DiscountDC = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]);
                customer.DiscountLD = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]);
                customer.DiscountAL = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]);
                customer.DiscountPO = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]);
                customer.DiscountOT = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]);
                customer.DiscountShirt = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]);
                customer.DiscountShirtAmt = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["DiscountShirtAmt"]);
                customer.DiscountFrom = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountFrom"]);
                customer.DiscountTo = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountTo"]);
                customer.PopupNote = System.Convert.ToString(ds.Tables[0].Rows[0]["PopupNote"])??"";
                customer.InvoiceNote = System.Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNote"])??"";
                customer.wholeSaleCustomer = System.Convert.ToBoolean(ds.Tables[0].Rows[0]["Wholesale"]);

                customer.PriceGroupID = System.Convert.ToString(ds.Tables[0].Rows[0]["PriceGroupID"]);

                // The credit is stored as text with exactly two decimals and a period separator in
                // any culture, so 12.5 becomes "12.50".
                customer.Credit = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00",CultureInfo.InvariantCulture);

                sqlCon.Close();

                lblCustomerInfo.Content = customer.LastName + ", " + customer.FirstName;

                //A: ACCOUNT CUSTOMER  D: DELIVERY
                if (customer.Account == "1")
                {
                    // The label prefix collects "A " for account customers and "D " for delivery
                    // customers, so both give "A D ".
                    memo += "A ";
                }

                if (customer.Delivery == "True")
                {
                    memo += "D ";
                }

                //Starch Option
                //the first startch char:  H: none 
                //                                         B: box    
                //the second startch char:  N: none 
                //                                            L: light            
                //                                            M: mid 
                //                                            H: heavy 
                //                                            X: extra

                string starchoption =""; 
                // Two-character code: the first character 0/1 maps to H/B, the second character 0
                // to 4 maps to N/L/M/H/X. For example "12" becomes "BM", and an account customer's
                // label reads "A   BM". Digits outside these ranges add nothing, and a StarchInfo
                // shorter than two characters throws into the catch.
                if (customer.StarchInfo.Substring(0, 1) == "0")
                {
                    starchoption = "H";
                }
                else if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    starchoption = "B";
                }

                if (customer.StarchInfo.Substring(1, 1) == "0")
                {
                    starchoption += "N";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "1")
                {
                    starchoption += "L";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "2")
                {
                    starchoption += "M";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "3")
                {
                    starchoption += "H";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "4")
                {
                    starchoption += "X";
                }

                lblCustomerOption.Content = memo + "  " + starchoption;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
            return;
        }

        /// <summary>
        /// Phone version of the customer lookup. Here Address is just the Address column, without
        /// Address2, City, State or Zipcode. With no match the customer keeps its prior values, and
        /// the labels are still written from them.
        /// </summary>
        private void getCustomerInfoUsingPhoneNo(string parPhoneArea, string parPhoneMid, string parPhoneLast)
        {
            SqlConnection sqlCon;
            SqlDataAdapter sqlDa;
            String sqlStr;
            String memo = "";

            try
            {
                sqlCon = new SqlConnection(connectionString);

                sqlStr = "Select * ";
                sqlStr += "From Customer ";
                sqlStr += "where ( Active = 'True' ) ";
                sqlStr += "and PhoneArea=@PhoneArea ";
                sqlStr += "and PhoneMid=@PhoneMid ";
                sqlStr += "and PhoneLast = @PhoneLast ";
                // Several active customers can share a phone number. Sorting by ID descending
                // makes Rows[0] the one with the highest ID.
                sqlStr += "order by ID desc";

                sqlDa = new SqlDataAdapter(sqlStr, sqlCon);
                sqlDa.SelectCommand.CommandType = CommandType.Text;
                // The phone parts are sent as parameters. A null part becomes an empty string,
                // which can only match an empty column.
                sqlDa.SelectCommand.Parameters.AddWithValue("@PhoneArea", parPhoneArea ?? "");
                sqlDa.SelectCommand.Parameters.AddWithValue("@PhoneMid", parPhoneMid ?? "");
                sqlDa.SelectCommand.Parameters.AddWithValue("@PhoneLast", parPhoneLast ?? "");

                DataSet ds = new DataSet();

                sqlDa.Fill(ds);

                // A missing match is not an error here, unlike the ID lookup. The caller relies on
                // customer.ID staying below 1 to send the user to DropMain.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    customer.ID = System.Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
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
                    customer.DiscountDC = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]);
                    customer.DiscountLD = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]);
                    customer.DiscountAL = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]);
                    customer.DiscountPO = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]);
                    customer.DiscountOT = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]);
                    customer.DiscountShirt = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]);
                    customer.DiscountShirtAmt = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["DiscountShirtAmt"]);
                    customer.PriceGroupID = System.Convert.ToString(ds.Tables[0].Rows[0]["PriceGroupID"]);
                    customer.DiscountFrom = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountFrom"]);
                    customer.DiscountTo = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountTo"]);
                    customer.PopupNote = System.Convert.ToString(ds.Tables[0].Rows[0]["PopupNote"])??"";
                    customer.InvoiceNote = System.Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNote"])??"";
                    customer.wholeSaleCustomer = System.Convert.ToBoolean(ds.Tables[0].Rows[0]["Wholesale"]);

                    customer.Credit = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00",CultureInfo.InvariantCulture);
                }
                sqlCon.Close();

                lblCustomerInfo.Content = customer.LastName + ", " + customer.FirstName;

                //A: ACCOUNT CUSTOMER  D: DELIVERY
                if (customer.Account == "1")
                {
                    memo += "A ";
                }

                if (customer.Delivery == "True")
                {
                    memo += "D ";
                }

                //Starch Option
                //the first startch char:  H: none 
                //                                         B: box    
                //the second startch char:  N: none 
                //                                            L: light            
                //                                            M: mid 
                //                                            H: heavy 
                //                                            X: extra

                string starchoption = "";
                if (customer.StarchInfo.Substring(0, 1) == "0")
                {
                    starchoption = "H";
                }
                else if (customer.StarchInfo.Substring(0, 1) == "1")
                {
                    starchoption = "B";
                }

                if (customer.StarchInfo.Substring(1, 1) == "0")
                {
                    starchoption += "N";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "1")
                {
                    starchoption += "L";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "2")
                {
                    starchoption += "M";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "3")
                {
                    starchoption += "H";
                }
                else if (customer.StarchInfo.Substring(1, 1) == "4")
                {
                    starchoption += "X";
                }

                lblCustomerOption.Content = memo + "  " + starchoption;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
            return;
        }

        /// <summary>
        /// called at loaded event
        /// </summary>
        private void getDiscountOptions()
        {
            // Merges the store-wide pickup discounts into this customer. They apply every day when
            // boEveryday is set, otherwise only on weekdays whose flag is set. Wholesale customers
            // never get them. Each customer discount is raised to the store value only when the
            // store value is higher. For example, DiscountDC 5 with DCPickup 10 becomes 10, while
            // 15 stays 15.
            try
            {
                bool boOptionDiscount = false;

                // The prepay flag is copied before the early return below, so it is set even when
                // no weekday discount applies.
                boPrepayDiscount = Common.Discount.boPrepay;

                if (Common.Discount.boEveryday)
                {
                    boOptionDiscount = true;
                }
                else
                {
                    // DayOfWeek.ToString returns the English enum name whatever the culture, so
                    // these case labels always match.
                    switch (DateTime.Now.DayOfWeek.ToString())
                    {
                        case "Sunday":
                            if (Common.Discount.boSunday)
                                boOptionDiscount = true;
                            else
                                boOptionDiscount = false;
                            break;

                        case "Monday":
                            if (Common.Discount.boMonday)
                                boOptionDiscount = true;
                            else
                                boOptionDiscount = false;
                            break;

                        case "Tuesday":
                            if (Common.Discount.boTuesday)
                                boOptionDiscount = true;
                            else
                                boOptionDiscount = false;
                            break;

                        case "Wednesday":
                            if (Common.Discount.boWednesday)
                                boOptionDiscount = true;
                            else
                                boOptionDiscount = false;
                            break;

                        case "Thursday":
                            if (Common.Discount.boThursday)
                                boOptionDiscount = true;
                            else
                                boOptionDiscount = false;
                            break;

                        case "Friday":
                            if (Common.Discount.boFriday)
                                boOptionDiscount = true;
                            else
                                boOptionDiscount = false;
                            break;

                        case "Saturday":
                            if (Common.Discount.boSaturday)
                                boOptionDiscount = true;
                            else
                                boOptionDiscount = false;
                            break;
                    }
                }

                // Wholesale overrides any everyday or weekday setting.
                if (customer.wholeSaleCustomer == true)
                    boOptionDiscount = false;

                if (!boOptionDiscount)
                    return;

                //compare with customer discount

                if (Common.Discount.DCPickup > customer.DiscountDC)
                    customer.DiscountDC = Common.Discount.DCPickup;

                // Each category is handled separately, so a customer can keep a higher DC value
                // while taking the store's higher LD value.
                if (Common.Discount.LDPickup > customer.DiscountLD)
                    customer.DiscountLD = Common.Discount.LDPickup;

                if (Common.Discount.ALPickup > customer.DiscountAL)
                    customer.DiscountAL = Common.Discount.ALPickup;

                if (Common.Discount.POPickup > customer.DiscountPO)
                    customer.DiscountPO = Common.Discount.POPickup;

                if (Common.Discount.OTPickup > customer.DiscountOT)
                    customer.DiscountOT = Common.Discount.OTPickup;

                if (Common.Discount.ShirtPickup > customer.DiscountShirt)
                    customer.DiscountShirt = Common.Discount.ShirtPickup;

                // The shirt amount is compared as a decimal, separately from the shirt
                // percentage-style value above.
                if (Common.Discount.ShirtPickupAmt > customer.DiscountShirtAmt)
                    customer.DiscountShirtAmt = Common.Discount.ShirtPickupAmt;

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getDiscountOptions() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-getDiscountOptions() : " + ex.Message.ToString());
            }
            return;
        }

        #endregion Read information from database (READ INFORMATION FROM DATABASE)

        #region Make Invoice Option Information

        /// <summary>
        /// Returns the due date already stored on the page. It computes nothing itself, so it is
        /// only correct after a due-date setter has run.
        /// </summary>
        private DateTime makeDueDateTime()
        {
            return Page_DueDateTime;
        }
        #endregion Make Invoice Option Information

        #region setDueDateTime (setDueDateTime)
        /// <summary>
        /// In new and hold mode it computes the due date from today. In edit and quick mode it
        /// shows the due date already stored on slip, formatted as "hh:mm tt" (for example "05:00
        /// PM"). Both branches copy the four business hours from SettingInfo.
        /// </summary>
        private void setDueDateNTimeAtButton_OLD()
        {
            try
            {
                if (!Page_boEditMode && !Page_boQuickMode)
                {
                    // If today's weekday number (Sunday = 0) plus the due days reaches 7, one
                    // extra day is added. For example, a Friday (5) with 3 due days gives 5 + 3 =
                    // 8, so 4 days land on Tuesday. A Wednesday (3) gives 6, so 3 days land on
                    // Saturday.
                    int intDueDay = MainModule.Common.SettingInfo.dueDay;
                    string dueDayTime = MainModule.Common.SettingInfo.dueDayTime;
                    string dueDayTime_Sat = MainModule.Common.SettingInfo.dueDayTime_Sat;

                    //business hour
                    Page_BusinessHour1 = MainModule.Common.SettingInfo.businessHour1;
                    Page_BusinessHour2 = MainModule.Common.SettingInfo.businessHour2;
                    Page_BusinessHour3 = MainModule.Common.SettingInfo.businessHour3;
                    Page_BusinessHour4 = MainModule.Common.SettingInfo.businessHour4;

                    //over week day
                    if ((int)DateTime.Now.DayOfWeek + intDueDay >= 7)
                        intDueDay++;

                    DateTime dueDateTime = DateTime.Now;
                    dueDateTime = dueDateTime.AddDays(intDueDay);
                    // A due date that still falls on Sunday moves to Monday. For example, a
                    // Saturday (6) with 7 due days becomes 8 days, which lands on Sunday, and then
                    // one more day gives Monday.
                    if ((int)dueDateTime.DayOfWeek == 0)
                        dueDateTime = dueDateTime.AddDays(1);
                    Page_DueDateTime = dueDateTime;

                    // Shows the first three letters of the English day name, such as "Tue", and
                    // then the month/day with no leading zeros.
                    lblDueDay.Content = dueDateTime.DayOfWeek.ToString().Substring(0, 3);
                    lblDueDate.Content = string.Format("{0:M/d}", dueDateTime);

                    // Saturday has its own closing time. Both branches rebuild Page_DueDateTime by
                    // parsing the short date text plus the time setting in the current culture,
                    // which replaces the current clock time with the configured due time.
                    if (dueDateTime.DayOfWeek == DayOfWeek.Saturday)
                    {
                        lblDueTime.Content = dueDayTime_Sat;
                        Page_DueDateTime = DateTime.Parse (Page_DueDateTime.ToShortDateString() + " " + MainModule.Common.SettingInfo.dueDayTime_Sat);
                    }
                    else
                    {
                        lblDueTime.Content = dueDayTime;
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + MainModule.Common.SettingInfo.dueDayTime);
                    }
                }
                else
                {
                    // The due date is taken as stored on slip, with no weekday or Sunday
                    // adjustment.
                    Page_DueDateTime = slip.DueDate;

                    //business hour
                    Page_BusinessHour1 = MainModule.Common.SettingInfo.businessHour1;
                    Page_BusinessHour2 = MainModule.Common.SettingInfo.businessHour2;
                    Page_BusinessHour3 = MainModule.Common.SettingInfo.businessHour3;
                    Page_BusinessHour4 = MainModule.Common.SettingInfo.businessHour4;

                    lblDueDay.Content = slip.DueDate.DayOfWeek.ToString().Substring(0,3);
                    lblDueDate.Content = string.Format("{0:M/d}", slip.DueDate);
                    lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }


        #endregion setDueDateTime (setDueDateTime)
    }
}
