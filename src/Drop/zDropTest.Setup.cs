/*
 * Builds the drop-off order screen. Each constructor runs the same setup in order: build the
 * connection string, reset page state and create a new slip, optionally load the customer, read
 * the items and upcharges and build their buttons, then set the due date. The connection string
 * must exist before any database read. initDefaultValues replaces the slip, so the customer ID is
 * written to slip.CustomerID only after it runs. The edit/hold/quick constructor loads the invoice
 * before setting the due date, because edit and quick modes take the date from slip.DueDate. If
 * the customer ID is below 1 after the lookup, the control jumps back to DropMain.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using MainModule.Model;
using MainModule.Common;

namespace MainModule.Drop
{
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// Exposes the same collection instance the control keeps in gridItems, so callers that
        /// bind to it see later Add and Remove calls on the field.
        /// </summary>
        public ObservableCollection<GridItem> GridItems
        {
            get
            {
                return this.gridItems;
            }
            set
            {
                this.gridItems = value;
            }
        }

        /// <summary>
        /// Option rows paired with GridItems, backed by gridItemOptions the same way.
        /// </summary>
        public ObservableCollection<GridItemOption> GridItemOptions
        {
            get
            {
                return this.gridItemOptions;
            }
            set
            {
                this.gridItemOptions = value;
            }
        }

        /// <summary>
        /// Starts empty because setDBConnetionInfoString appends each key to the current value
        /// rather than replacing it.
        /// </summary>
        string connectionString = "";
        /// <summary>
        /// -1 means no grid row is selected; initDefaultValues sets this back to -1.
        /// </summary>
        int Page_intCurrentGridIndex = -1;
        int Page_intCurrentUpchargeGridIndex = -1;

        int intCurrentGridPageNo = 1;

        int Page_IntButtonIndex = -1;
        /// <summary>
        /// Starting values for due-day and invoice state; setDueDateNTimeAtButton takes its due day
        /// and times from SettingInfo, not from these fields.
        /// </summary>
        int Page_invoiceNo = 101;
        int Page_DueDay = 3;
        string Page_DueDayTime = "5:00 PM";
        string Page_DuaDayTime_Sat = "3:00 PM";

        string Page_currentItemDescription = "";
        string strItemMemo = "";
        string strInvoiceMemo = "";

        /// <summary>
        /// Items and upcharges read from the database, with the buttons built for them by the
        /// initialize methods the constructors call.
        /// </summary>
        List<Item> items = new List<Item>();
        List<ItemButton> itemButtons = new List<ItemButton>();
        List<ItemUpcharge> itemUpcharges = new List<ItemUpcharge>();

        List<UpchargeButton> itemUpchargeButtons = new List<UpchargeButton>();

        /// <summary>
        /// Separate button lists, one per upcharge panel, each filled by its own initialize method
        /// in the constructors.
        /// </summary>
        List<UpchargeButton> itemBothItemUpchargeButtons = new List<UpchargeButton>();
        List<UpchargeButton> itemBothItemColorButtons = new List<UpchargeButton>();
        List<UpchargeButton> itemStarchPatternButtons = new List<UpchargeButton>();
        List<UpchargeButton> itemColorButtons = new List<UpchargeButton>();
        List<UpchargeButton> itemFabricButtons = new List<UpchargeButton>();
        List<UpchargeButton> itemBrandButtons = new List<UpchargeButton>();

        List<UpchargeButton> itemBothItemUpchargeA_Buttons = new List<UpchargeButton>();
        List<UpchargeButton> itemBothItemColorA_Buttons = new List<UpchargeButton>();


        string PrinterName = "";

        ObservableCollection<GridItem> gridItems = new ObservableCollection<GridItem>();
        ObservableCollection<GridItemOption> gridItemOptions = new ObservableCollection<GridItemOption>();

        /// <summary>
        /// Default printer name; setDBConnetionInfoString replaces it with
        /// SettingInfo.InvoicePrinterName, so this value lasts only until that call.
        /// </summary>
        string PRINTER_NAME = "EPSON TM-T20II Receipt";
        string CTRL_DRW = "B";

        /// <summary>
        /// Paging state for each upcharge panel, as a total page count and a current page, both
        /// 1-based and starting at 1.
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

        string discountCategory = "";
        string discountPercent = "";


        /// <summary>
        /// Builds the item and upcharge panels with no customer; this path loads no customer, sets
        /// no due date and creates no slip item lists.
        /// </summary>
        public zDropTest()
        {
            InitializeComponent();

            setDBConnetionInfoString();
            initDefaultValues();

            readItems();
            initializeItemButtonControls();


            // Shows the group that initDefaultValues just set, so initDefaultValues must run
            // first.
            displayItems(Page_intCurrentGroup);

            ReadItemUpcharges();
            ReadItemUpchargesTemplate();
            initializeBothUpchargeButton();
            initializeItemUpchargeButton();
            initializeColorUpchargeButton();
            initializeStarchPatternUpchargeButton();
            initializeBrandUpchargeButton();
            initializeFabricUpchargeButton();
        }

        /// <summary>
        /// Opens a new order for a customer found by ID. dtt, dtt2 and dtt3 record the time before
        /// InitializeComponent, after it, and after setup ends.
        /// </summary>
        public zDropTest(int intCustomerID)
        {
            try
            {
                dtt = DateTime.Now;

                InitializeComponent();
                dtt2 = DateTime.Now;
                setDBConnetionInfoString();

                initDefaultValues();

                customer = new CustomerSimply();
                getCustomerInfoUsingID(intCustomerID);

                // The slip comes from initDefaultValues above; setting CustomerID before that call
                // would write to a slip that is then replaced.
                slip.CustomerID = customer.ID;

                readItems();
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);

                ReadItemUpcharges();
                ReadItemUpchargesTemplate();
                initializeBothUpchargeButton();
                initializeItemUpchargeButton();
                initializeColorUpchargeButton();
                initializeStarchPatternUpchargeButton();
                initializeBrandUpchargeButton();
                initializeFabricUpchargeButton();

                Page_customerID = customer.ID;
                setDueDateNTimeAtButton();

                // New empty lists for the lines of this order.
                slipItems = new List<SlipItem>();
                slipItemOptions = new List<SlipItemOption>();

                dtt3 = DateTime.Now; 

                // An ID below 1 means the lookup did not fill the customer, so the screen hands
                // control to DropMain.
                if (customer.ID < 1)
                {
                    var win = new DropMain();
                    GlobalModules.JumpToWindow(this, win );
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-DropOff()1 : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()1 : " + ex.Message.ToString());

            }
        }

        /// <summary>
        /// Opens a new order for a customer found by phone number; apart from the lookup it follows
        /// the ID constructor step for step.
        /// </summary>
        public zDropTest(string parPhoneArea, string parPhoneMid, string parPhoneLast)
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

                ReadItemUpcharges();
                ReadItemUpchargesTemplate();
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
                    var win = new DropMain();
                    GlobalModules.JumpToWindow(this, win);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-DropOff()2 : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()2 : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Reopens an existing invoice. The mode is 1 for edit, 2 for hold or 3 for quick; any
        /// other value sets no mode flag.
        /// </summary>
        public zDropTest(int intCustomerID, int invoiceID, int EditOrHoldOrQuickMode)
        {
            try
            {
                InitializeComponent();

                // The mode flags are set before setDueDateNTimeAtButton runs, since that method
                // picks its branch from them.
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

                ReadItemUpcharges();
                ReadItemUpchargesTemplate();
                initializeBothUpchargeButton();
                initializeItemUpchargeButton();
                initializeColorUpchargeButton();
                initializeStarchPatternUpchargeButton();
                initializeBrandUpchargeButton();
                initializeFabricUpchargeButton();

                Page_customerID = customer.ID;

                slipItems = new List<SlipItem>();
                slipItemOptions = new List<SlipItemOption>();

                // The invoice is loaded after the empty slip lists are created and before the due
                // date is set. In edit or quick mode the due buttons then show the invoice's own
                // due date. Hold mode is not tested there, so a held invoice gets a due date
                // worked out from the settings.
                Page_intInvoicePID = invoiceID;
                getInvoiceInfoFromDB(invoiceID);
                setDueDateNTimeAtButton();
                // Rebuilds the grid from the loaded invoice, then resets the counts.
                reOrganizeInVoiceGrid();

                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-DropOff()3 : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-DropOff()3 : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// On load, only writes a timing line to the log file, as seconds elapsed since a fixed
        /// reference date.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                GlobalModules.writeMessageToFile(" test end : " + DateTime.Now.Subtract(new DateTime(1970, 1, 9)).TotalSeconds.ToString());
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-DropOffUI_Loaded() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-DropOffUI_Loaded() : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Shows the note dialog only when the customer has a popup note or an invoice note; when
        /// both are empty strings it returns at once.
        /// </summary>
        private void PopupNote()
        {
            try
            {
                // The customer lookups turn a database null into an empty string with
                // Convert.ToString, so these comparisons see "" rather than null.
                if (customer.PopupNote == "" && customer.InvoiceNote == "")
                {
                    return;
                }

                var newwind = new dlgPopupNote();
                newwind.StrInvoice = customer.InvoiceNote;
                newwind.StrPopup = customer.PopupNote;
                newwind.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-PopupNote() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-PopupNote() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the active customer with the given ID into the customer field and sets the name
        /// and option labels. If no active row exists, Rows[0] throws; the error is logged and
        /// shown, and the labels are not updated.
        /// </summary>
        private void getCustomerInfoUsingID(int parCustomerID)
        {
            try
            {
                string strResult = "";

                SqlConnection cn = new SqlConnection(connectionString);
                // Only rows with Active = 'True' match, so a deactivated customer is treated like
                // a missing one.
                SqlDataAdapter da = new SqlDataAdapter(new SqlCommand("Select * From Customer where ( Active = 'True' ) and ID=" + parCustomerID.ToString(), cn) { CommandType = CommandType.Text });
                DataSet dsLoadCustomer = new DataSet();
                da.Fill(dsLoadCustomer);

                // The ID is read from the row first, so it is only set when an active row exists.
                // A failure part way through leaves a customer object that is only partly filled
                // but already has its ID.
                customer.ID = Convert.ToInt32(dsLoadCustomer.Tables[0].Rows[0]["ID"]);
                // Joins Address, Address2, City, State and Zipcode into one line: a space after
                // Address, a comma after Address2, then spaces between the rest.
                customer.Address = dsLoadCustomer.Tables[0].Rows[0]["Address"].ToString() + " "
                    + dsLoadCustomer.Tables[0].Rows[0]["Address2"].ToString()
                    + ", " + dsLoadCustomer.Tables[0].Rows[0]["City"].ToString()
                    + " " + dsLoadCustomer.Tables[0].Rows[0]["State"].ToString()
                    + " " + dsLoadCustomer.Tables[0].Rows[0]["Zipcode"].ToString();
                customer.Delivery = dsLoadCustomer.Tables[0].Rows[0]["Delivery"].ToString();
                customer.EMail = dsLoadCustomer.Tables[0].Rows[0]["EMail"].ToString();
                customer.FirstName = dsLoadCustomer.Tables[0].Rows[0]["FirstName"].ToString();
                customer.LastName = dsLoadCustomer.Tables[0].Rows[0]["LastName"].ToString();
                customer.PhoneArea = dsLoadCustomer.Tables[0].Rows[0]["PhoneArea"].ToString();
                customer.PhoneMid = dsLoadCustomer.Tables[0].Rows[0]["PhoneMid"].ToString();
                customer.PhoneLast = dsLoadCustomer.Tables[0].Rows[0]["PhoneLast"].ToString();
                customer.StarchInfo = dsLoadCustomer.Tables[0].Rows[0]["StarchInfo"].ToString();
                customer.YTD = dsLoadCustomer.Tables[0].Rows[0]["YTD"].ToString();
                customer.Account = dsLoadCustomer.Tables[0].Rows[0]["Account"].ToString();
                // Each discount column goes through Convert.ToInt16, so a database null here
                // throws and ends the load early.
                customer.DiscountDC = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountDC"]);
                customer.DiscountLD = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountLD"]);
                customer.DiscountAL = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountAL"]);
                customer.DiscountPO = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountPO"]);
                customer.DiscountOT = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountOT"]);
                customer.DiscountShirt = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountShirt"]);
                customer.DiscountShirtAmt = Convert.ToDecimal(dsLoadCustomer.Tables[0].Rows[0]["DiscountShirtAmt"]);
                customer.DiscountFrom = Convert.ToDateTime(dsLoadCustomer.Tables[0].Rows[0]["DiscountFrom"]);
                customer.DiscountTo = Convert.ToDateTime(dsLoadCustomer.Tables[0].Rows[0]["DiscountTo"]);
                customer.PopupNote = Convert.ToString(dsLoadCustomer.Tables[0].Rows[0]["PopupNote"]) ?? "";
                customer.InvoiceNote = Convert.ToString(dsLoadCustomer.Tables[0].Rows[0]["InvoiceNote"]) ?? "";
                customer.wholeSaleCustomer = Convert.ToBoolean(dsLoadCustomer.Tables[0].Rows[0]["Wholesale"]);
                customer.PriceGroupID = Convert.ToString(dsLoadCustomer.Tables[0].Rows[0]["PriceGroupID"]);
                // Credit is kept as text with two decimals in invariant culture, so 12.5 becomes
                // "12.50" whatever the machine's locale is.
                customer.Credit = Convert.ToDecimal(dsLoadCustomer.Tables[0].Rows[0]["Credit"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                cn.Close();

                // Shown as "Last, First".
                lblCustomerInfo.Content = customer.LastName + ", " + customer.FirstName;

                // Option flags as letters: Account "1" adds "A ", Delivery "True" adds "D ". A
                // customer with both shows "A D ".
                if (customer.Account == "1") strResult += "A ";
                if (customer.Delivery == "True") strResult += "D ";

                lblCustomerOption.Content = strResult;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the active customer with the given three phone parts and sets the labels. Null
        /// parts are sent as empty strings. When several active customers share the number, ID
        /// descending makes the highest ID win.
        /// </summary>
        private void getCustomerInfoUsingPhoneNo(string parPhoneArea, string parPhoneMid, string parPhoneLast)
        {
            try
            {
                string strResult = "";

                SqlConnection cn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Customer where ( Active = 'True' ) and PhoneArea=@PhoneArea " +
                   "and PhoneMid=@PhoneMid " +
                   "and PhoneLast = @PhoneLast order by ID desc", cn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@PhoneArea", parPhoneArea ?? "");
                cmd.Parameters.AddWithValue("@PhoneMid", parPhoneMid ?? "");
                cmd.Parameters.AddWithValue("@PhoneLast", parPhoneLast ?? "");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet dsLoadCustomer = new DataSet();
                da.Fill(dsLoadCustomer);

                // With no match the customer fields keep their earlier values. The labels are
                // still set, and customer.ID keeps whatever it had, which the caller checks
                // against 1.
                if (dsLoadCustomer.Tables[0].Rows.Count > 0)
                {
                    customer.ID = Convert.ToInt32(dsLoadCustomer.Tables[0].Rows[0]["ID"]);
                    // This lookup reads Address only, with no city or zip.
                    customer.Address = dsLoadCustomer.Tables[0].Rows[0]["Address"].ToString();
                    customer.Delivery = dsLoadCustomer.Tables[0].Rows[0]["Delivery"].ToString();
                    customer.EMail = dsLoadCustomer.Tables[0].Rows[0]["EMail"].ToString();
                    customer.FirstName = dsLoadCustomer.Tables[0].Rows[0]["FirstName"].ToString();
                    customer.LastName = dsLoadCustomer.Tables[0].Rows[0]["LastName"].ToString();
                    customer.PhoneArea = dsLoadCustomer.Tables[0].Rows[0]["PhoneArea"].ToString();
                    customer.PhoneMid = dsLoadCustomer.Tables[0].Rows[0]["PhoneMid"].ToString();
                    customer.PhoneLast = dsLoadCustomer.Tables[0].Rows[0]["PhoneLast"].ToString();
                    customer.StarchInfo = dsLoadCustomer.Tables[0].Rows[0]["StarchInfo"].ToString();
                    customer.YTD = dsLoadCustomer.Tables[0].Rows[0]["YTD"].ToString();
                    customer.Account = dsLoadCustomer.Tables[0].Rows[0]["Account"].ToString();
                    customer.DiscountDC = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountDC"]);
                    customer.DiscountLD = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountLD"]);
                    customer.DiscountAL = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountAL"]);
                    customer.DiscountPO = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountPO"]);
                    customer.DiscountOT = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountOT"]);
                    customer.DiscountShirt = Convert.ToInt16(dsLoadCustomer.Tables[0].Rows[0]["DiscountShirt"]);
                    customer.DiscountShirtAmt = Convert.ToDecimal(dsLoadCustomer.Tables[0].Rows[0]["DiscountShirtAmt"]);
                    customer.PriceGroupID = Convert.ToString(dsLoadCustomer.Tables[0].Rows[0]["PriceGroupID"]);
                    customer.DiscountFrom = Convert.ToDateTime(dsLoadCustomer.Tables[0].Rows[0]["DiscountFrom"]);
                    customer.DiscountTo = Convert.ToDateTime(dsLoadCustomer.Tables[0].Rows[0]["DiscountTo"]);
                    customer.PopupNote = Convert.ToString(dsLoadCustomer.Tables[0].Rows[0]["PopupNote"]) ?? "";
                    customer.InvoiceNote = Convert.ToString(dsLoadCustomer.Tables[0].Rows[0]["InvoiceNote"]) ?? "";
                    customer.wholeSaleCustomer = Convert.ToBoolean(dsLoadCustomer.Tables[0].Rows[0]["Wholesale"]);
                    customer.Credit = Convert.ToDecimal(dsLoadCustomer.Tables[0].Rows[0]["Credit"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                }
                // Both customer lookups close the connection only on their success path.
                cn.Close();

                lblCustomerInfo.Content = customer.LastName + ", " + customer.FirstName;

                if (customer.Account == "1") strResult += "A ";
                if (customer.Delivery == "True") strResult += "D ";

                lblCustomerOption.Content = strResult;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// On a discount day, raises each of the customer's discounts to the store's pickup
        /// discount when that is larger. For example, a customer DiscountDC of 5 with
        /// Discount.DCPickup at 10 becomes 10. A larger customer value is kept.
        /// </summary>
        private void getDiscountOptions()
        {
            try
            {
                bool boUseDiscount = false;

                // The prepay flag is copied before any day or wholesale test, so it is set even
                // when no discount applies.
                boPrepayDiscount = Discount.boPrepay;

                if (Discount.boEveryday)
                {
                    boUseDiscount = true;
                }
                else
                {
                    // DayOfWeek.ToString returns the English enum name whatever the culture, so
                    // these string cases always match one day.
                    switch (DateTime.Now.DayOfWeek.ToString())
                    {
                        case "Sunday":
                            if (Discount.boSunday) boUseDiscount = true;
                            else boUseDiscount = false;
                            break;
                        case "Monday":
                            if (Discount.boMonday) boUseDiscount = true;
                            else boUseDiscount = false;
                            break;
                        case "Tuesday":
                            if (Discount.boTuesday) boUseDiscount = true;
                            else boUseDiscount = false;
                            break;
                        case "Wednesday":
                            if (Discount.boWednesday) boUseDiscount = true;
                            else boUseDiscount = false;
                            break;
                        case "Thursday":
                            if (Discount.boThursday) boUseDiscount = true;
                            else boUseDiscount = false;
                            break;
                        case "Friday":
                            if (Discount.boFriday) boUseDiscount = true;
                            else boUseDiscount = false;
                            break;
                        case "Saturday":
                            if (Discount.boSaturday) boUseDiscount = true;
                            else boUseDiscount = false;
                            break;
                    }
                }

                //WHOLESALE customer
                if (customer.wholeSaleCustomer) boUseDiscount = false;

                // Stops before the raises for wholesale customers and for days without a discount;
                // the customer's own discounts are then left as loaded.
                if (!boUseDiscount) return;

                if (Discount.DCPickup > customer.DiscountDC) customer.DiscountDC = Discount.DCPickup;
                if (Discount.LDPickup > customer.DiscountLD) customer.DiscountLD = Discount.LDPickup;
                if (Discount.ALPickup > customer.DiscountAL) customer.DiscountAL = Discount.ALPickup;
                if (Discount.POPickup > customer.DiscountPO) customer.DiscountPO = Discount.POPickup;
                if (Discount.OTPickup > customer.DiscountOT) customer.DiscountOT = Discount.OTPickup;
                if (Discount.ShirtPickup > customer.DiscountShirt) customer.DiscountShirt = Discount.ShirtPickup;
                // The shirt amount is compared and raised in the same way, as a decimal.
                if (Discount.ShirtPickupAmt > customer.DiscountShirtAmt) customer.DiscountShirtAmt = Discount.ShirtPickupAmt;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getDiscountOptions() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-getDiscountOptions() : " + ex.Message.ToString());

            }
        }

        /// <summary>
        /// Combines the date of Page_DueDateTime with the time shown in lblDueTime. For "5:00 PM",
        /// the split gives "5" and "00 PM". PM gives 5 % 12 + 12 = 17, so the result is 17:00.
        /// "12:30 AM" gives 0:30 and "12:00 PM" gives 12:00. If parsing fails, the error is shown
        /// and Page_DueDateTime is returned unchanged.
        /// </summary>
        private DateTime makeDueDateTime()
        {
            DateTime dtResult = Page_DueDateTime;

            try
            {
                TimeSpan tsTimeResult;

                // Expects "h:mm AM" or "hh:mm PM", where the last two characters are the AM/PM
                // marker and the two characters after the colon are the minutes.
                string[] time = lblDueTime.Content.ToString().Split(':');

                if (lblDueTime.Content.ToString().Substring(lblDueTime.Content.ToString().Length - 2, 2) == "AM")
                {
                    tsTimeResult = new TimeSpan(Convert.ToInt16(time[0]) % 12, Convert.ToInt16(time[1].Substring(0, 2)), 0);
                }
                else
                {
                    tsTimeResult = new TimeSpan(Convert.ToInt16(time[0]) % 12 + 12, Convert.ToInt16(time[1].Substring(0, 2)), 0);
                }

                dtResult = dtResult.Date + tsTimeResult;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-makeDueDateTime() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-makeDueDateTime() : " + ex.Message.ToString());

            }

            return dtResult;
        }

        /// <summary>
        /// Drop Off가 처음으로 띄워질때 사용합니다.
        /// Setting 값을 이용해서 기본값을 결정하고 표시합니다.
        /// Order Edit의 경우 Setting값을 무시하고 Invoice의 DueDate를 이용해서 Due일/시간 버튼을 설정합니다.
        /// 결정된 Due일자를 PageVariable에 보관합니다.
        /// </summary>
        private void setDueDateNTimeAtButton()
        {
            try
            {
                // A new order or a hold works out the due date from the settings; edit and quick
                // modes keep the invoice's own due date.
                if (Page_boEditMode == false && Page_boQuickMode == false)
                {
                    //DB에서 Due 날짜 계산 증가 Day 
                    int addingValueOfDueDay = SettingInfo.dueDay;
                    string timeOfDueDay = SettingInfo.dueDayTime;
                    string timeOfDueDay_Sat = SettingInfo.dueDayTime_Sat;
                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;
                    // The weekday number (Sunday 0) plus the due days reaching 7 means the count
                    // wraps past Sunday, so one more day is added. With 3 due days, a Thursday (4)
                    // gives 4+3=7, so 4 days are added and the due date is Monday rather than
                    // Sunday.
                    if ((int)DateTime.Now.DayOfWeek + addingValueOfDueDay >= 7)
                    {
                        addingValueOfDueDay++;
                    }

                    // Uses the current time; only the date part is kept below, when the settings
                    // time is applied.
                    DateTime dueDate = DateTime.Now.AddDays(addingValueOfDueDay);

                    //일요일을 건너뜀
                    if ((int)dueDate.DayOfWeek == 0)
                        dueDate = dueDate.AddDays(1);

                    Page_DueDateTime = dueDate;
                    // The day label is the first three letters of the English day name, such as
                    // "Mon".
                    lblDueDay.Content = dueDate.DayOfWeek.ToString().Substring(0, 3);
                    lblDueDate.Content = string.Format("{0:M/d}", dueDate);
                    
                    // Saturday uses the separate Saturday due time. Page_DueDateTime is rebuilt by
                    // parsing the short date string plus the settings time text, so both must
                    // parse in the current culture.
                    if(dueDate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        lblDueTime.Content = timeOfDueDay_Sat;
                        Page_DueDateTime = DateTime.Parse(
                            Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime_Sat
                        );
                    }
                    else
                    {
                        lblDueTime.Content = timeOfDueDay;                        
                        Page_DueDateTime = DateTime.Parse(
                            Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime
                        );
                    }

                }
                else
                {
                    // The slip's due date comes from getInvoiceInfoFromDB, which the
                    // edit/hold/quick constructor calls before this method.
                    Page_DueDateTime = slip.DueDate;

                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    lblDueDay.Content = slip.DueDate.DayOfWeek.ToString().Substring(0, 3);
                    lblDueDate.Content = string.Format("{0:M/d}", slip.DueDate);
                    // Formatted as "hh:mm tt" in invariant culture, such as "05:00 PM", which is
                    // the shape makeDueDateTime parses back.
                    lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);


                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the SQL Server connection string from DBConnectionInfo as password, user,
        /// catalog, and address with port. It appends to the current value, so it expects the field
        /// to still be empty, as it is when a constructor calls it first.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo + "";

            // Also takes the invoice printer name from the settings, replacing the field's
            // default.
            PRINTER_NAME = SettingInfo.InvoicePrinterName;
        }

        /// <summary>
        /// Puts the page in its starting state: group 1 shown, merge mode 0 with the Merge toggle
        /// checked, no grid row selected, and all piece counts at zero. It then creates a new slip
        /// GUID and a new Slip with zero deposits and balances. Any slip data set before this call
        /// is lost.
        /// </summary>
        private void initDefaultValues()
        {
            try
            {
                Page_intCurrentGroup = 1;
                // Keeps the group toggle buttons in step with Page_intCurrentGroup.
                reorganizeToggleButton(1);

                Page_intMergeOrSeperate = 0;
                btnMerge.IsChecked = true;

                Page_intCurrentGridIndex = -1;
                // Disabled until a grid row is selected, since the selection index was just
                // cleared.
                btnAlterationWithService.IsEnabled = false;

                Page_intLaundryPcs = 0;
                Page_intShirtPcs = 0;
                Page_intDryCleaningPcs = 0;
                Page_intAlterationPcs = 0;
                Page_intHouseHoldPcs = 0;
                Page_intOthersPcs = 0;

                slipGuid = Guid.NewGuid();

                resetTotalLabels();

                //Invoice Generate
                slip = new Slip();
                slip.DepositType = 0;
                slip.DepositCash = 0;
                slip.DepositCheck = 0;
                slip.DepositCredit = 0;
                slip.Balance = 0;
                slip.IsStorage = false;
                slip.AccountBalance = 0;
                slip.IsTextService = false;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-initDefaultValues() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-initDefaultValues() : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Zeros both sets of total labels, the plain ones and those ending in 2; only the total
        /// amount shows a "$" sign.
        /// </summary>
        private void resetTotalLabels()
        {
            try
            {
                lblTotalPcs.Content = "0";
                lblSubtotal.Content = "0.00";
                lblDiscount.Content = "0.00";
                lblTax.Content = "0.00";
                lblTotalAmt.Content = "$0.00";
                lblTotalPcs2.Content = "0";
                lblSubtotal2.Content = "0.00";
                lblDiscount2.Content = "0.00";
                lblTax2.Content = "0.00";
                lblTotalAmt2.Content = "$0.00";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-resetTotalLabels() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-resetTotalLabels() : " + ex.Message.ToString());
            }
        }

    }
    

    
}
