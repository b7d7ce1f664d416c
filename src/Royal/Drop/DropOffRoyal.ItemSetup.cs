/*
 * Sets up a drop-off order screen. It loads one active customer row into the shared `customer`
 * object and shows that customer's details in labels. It raises the customer's per-category
 * discounts when a pickup discount applies today. It appends active items and item categories from
 * the database to the `items` and `itemCategories` lists, resets the total labels and the `slip`,
 * and binds 21 item buttons into `itemButtons`. `readItems` reads `customer.DiscountShirtAmt` and
 * `customer.PriceGroupID`, so the customer must be loaded first for per-customer prices to take
 * effect. All methods share the open connection `conNew`, and each one logs a failure to file and
 * shows it in a message box instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MainModule.Common;
using MainModule.Model;
using System.Net.Sockets;
using System.Linq;
using System.Drawing.Printing;
using System.ComponentModel;
using AuthorizeNet;
using System.ServiceProcess;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Decides whether today's pickup discount applies and, if so, raises the customer's
        /// category discounts to at least the store-wide pickup rates. Wholesale status is read
        /// from `customer`, so the customer row should already be loaded.
        /// </summary>
        private void getDiscountOptions()
        {
            try
            {
                // Holds whether a pickup discount applies today; only the day checks below set it,
                // and the wholesale check can clear it.
                bool boToday = false;

                // The prepay flag is copied from the store settings whether or not a day discount
                // applies.
                boPrepayDiscount = Common.Discount.boPrepay;
                // The everyday setting skips the weekday check entirely.
                if (Common.Discount.boEveryday) { boToday = true; }
                else
                {
                    // `DayOfWeek.ToString()` returns the enum name, which is the same English word
                    // in every UI culture, so these string cases match no matter what locale is
                    // set.
                    switch (DateTime.Now.DayOfWeek.ToString())
                    {
                        // Each weekday case sets the flag from the matching store setting for that
                        // day; a false setting turns the discount off for the day.
                        case "Sunday":
                            if (Common.Discount.boSunday) { boToday = true; }
                            else { boToday = false; }
                            break;
                        case "Monday":
                            if (Common.Discount.boMonday) { boToday = true; }
                            else { boToday = false; }
                            break;
                        case "Tuesday":
                            if (Common.Discount.boTuesday) { boToday = true; }
                            else { boToday = false; }
                            break;
                        case "Wednesday":
                            if (Common.Discount.boWednesday) { boToday = true; }
                            else { boToday = false; }
                            break;
                        case "Thursday":
                            if (Common.Discount.boThursday) { boToday = true; }
                            else { boToday = false; }
                            break;
                        case "Friday":
                            if (Common.Discount.boFriday) { boToday = true; }
                            else { boToday = false; }
                            break;
                        case "Saturday":
                            if (Common.Discount.boSaturday) { boToday = true; }
                            else { boToday = false; }
                            break;
                        // A valid `DayOfWeek` always matches one of the seven cases above, so this
                        // branch leaves the flag unchanged.
                        default:
                            break;
                    }
                }
                // check if wholesale - no discounts
                if (customer.wholeSaleCustomer) { boToday = false; }

                // Each discount is only raised, never lowered. For example, with a customer DC
                // discount of 10 and a pickup DC rate of 15, the discount becomes 15. With a
                // customer value of 20 it stays 20, so a larger per-customer discount is kept.
                if (boToday)
                {
                    if (Common.Discount.DCPickup > customer.DiscountDC) { customer.DiscountDC = Common.Discount.DCPickup; }
                    if (Common.Discount.LDPickup > customer.DiscountLD) { customer.DiscountLD = Common.Discount.LDPickup; }
                    if (Common.Discount.ALPickup > customer.DiscountAL) { customer.DiscountAL = Common.Discount.ALPickup; }
                    if (Common.Discount.POPickup > customer.DiscountPO) { customer.DiscountPO = Common.Discount.POPickup; }
                    if (Common.Discount.OTPickup > customer.DiscountOT) { customer.DiscountOT = Common.Discount.OTPickup; }
                    if (Common.Discount.ShirtPickup > customer.DiscountShirt) { customer.DiscountShirt = Common.Discount.ShirtPickup; }
                    // The shirt amount follows the same max rule as the percentage fields, but it
                    // is a decimal amount; `readItems` later uses it as the shirt price.
                    if (Common.Discount.ShirtPickupAmt > customer.DiscountShirtAmt) { customer.DiscountShirtAmt = Common.Discount.ShirtPickupAmt; }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown; the customer's discount values stay as they were
                // before the failing step.
                GlobalModules.writeMessageToFile("r- Drop Off-getDiscountOptions() : " + ex.Message.ToString());
                MessageBox.Show("r- Drop Off-getDiscountOptions() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the active customer with the given ID into `customer` and fills the header labels
        /// (name, phone, flags, dates, shirt info and YTD). When no active row matches, the
        /// `customer` fields keep their earlier values, and the labels are built from those values.
        /// </summary>
        private void getCustomerInfoUsingID(int parCustomerID)
        {
            try
            {
                // Collects the short flag letters shown in the charge/delivery label.
                string tStr = "";
                // The member-since date defaults to today and is replaced only when a customer row
                // is found.
                string sSinceDate = System.DateTime.Today.ToShortDateString();

                SqlDataAdapter adapter = new SqlDataAdapter();
                // The ID is an int, so it is written into the SQL text as digits; only rows with
                // Active = 'True' are returned.
                adapter.SelectCommand = new SqlCommand("Select * From Customer where ( Active = 'True' ) and ID=" + parCustomerID.ToString(), conNew);
                adapter.SelectCommand.CommandType = CommandType.Text;

                DataSet dataSetCustomer = new DataSet();

                adapter.Fill(dataSetCustomer);

                // All field copies happen only when a row came back; row 0 is used, and any
                // further rows are ignored.
                if (dataSetCustomer.Tables[0].Rows.Count > 0)
                {
                    customer.ID = parCustomerID;
                    customer.Address = dataSetCustomer.Tables[0].Rows[0]["Address"].ToString();
                    customer.City = dataSetCustomer.Tables[0].Rows[0]["City"].ToString();
                    customer.State = dataSetCustomer.Tables[0].Rows[0]["State"].ToString();
                    customer.Zipcode = dataSetCustomer.Tables[0].Rows[0]["Zipcode"].ToString();
                    customer.Address2 = dataSetCustomer.Tables[0].Rows[0]["Address2"].ToString();
                    customer.Delivery = dataSetCustomer.Tables[0].Rows[0]["Delivery"].ToString();
                    customer.EMail = dataSetCustomer.Tables[0].Rows[0]["EMail"].ToString();
                    customer.FirstName = dataSetCustomer.Tables[0].Rows[0]["FirstName"].ToString();
                    customer.LastName = dataSetCustomer.Tables[0].Rows[0]["LastName"].ToString();
                    customer.PhoneArea = dataSetCustomer.Tables[0].Rows[0]["PhoneArea"].ToString();
                    customer.PhoneMid = dataSetCustomer.Tables[0].Rows[0]["PhoneMid"].ToString();
                    customer.PhoneLast = dataSetCustomer.Tables[0].Rows[0]["PhoneLast"].ToString();
                    customer.StarchInfo = dataSetCustomer.Tables[0].Rows[0]["StarchInfo"].ToString();
                    customer.YTD = dataSetCustomer.Tables[0].Rows[0]["YTD"].ToString();
                    customer.Account = dataSetCustomer.Tables[0].Rows[0]["Account"].ToString();
                    // `Convert.ToInt16` and `Convert.ToDecimal` throw on a database NULL, so a
                    // NULL in any numeric discount column stops the load here and the catch
                    // reports it. Fields already copied keep their new values.
                    customer.DiscountDC = Convert.ToInt16(dataSetCustomer.Tables[0].Rows[0]["DiscountDC"]);
                    customer.DiscountLD = Convert.ToInt16(dataSetCustomer.Tables[0].Rows[0]["DiscountLD"]);
                    customer.DiscountAL = Convert.ToInt16(dataSetCustomer.Tables[0].Rows[0]["DiscountAL"]);
                    customer.DiscountPO = Convert.ToInt16(dataSetCustomer.Tables[0].Rows[0]["DiscountPO"]);
                    customer.DiscountOT = Convert.ToInt16(dataSetCustomer.Tables[0].Rows[0]["DiscountOT"]);
                    customer.DiscountShirt = Convert.ToInt16(dataSetCustomer.Tables[0].Rows[0]["DiscountShirt"]);
                    customer.DiscountShirtAmt = Convert.ToDecimal(dataSetCustomer.Tables[0].Rows[0]["DiscountShirtAmt"]);
                    // `Convert.ToDateTime` also throws on NULL, so both discount dates must be
                    // present for the remaining fields to load.
                    customer.DiscountFrom = Convert.ToDateTime(dataSetCustomer.Tables[0].Rows[0]["DiscountFrom"]);
                    customer.DiscountTo = Convert.ToDateTime(dataSetCustomer.Tables[0].Rows[0]["DiscountTo"]);
                    // `Convert.ToString` returns an empty string for a database NULL, so these
                    // text fields end up as empty strings rather than null.
                    customer.PopupNote = Convert.ToString(dataSetCustomer.Tables[0].Rows[0]["PopupNote"]) ?? ""; 
                    customer.InvoiceNote = Convert.ToString(dataSetCustomer.Tables[0].Rows[0]["InvoiceNote"]) ?? "";
                    customer.wholeSaleCustomer = Convert.ToBoolean( dataSetCustomer.Tables[0].Rows[0]["Wholesale"]);
                    customer.PriceGroupID = Convert.ToString(dataSetCustomer.Tables[0].Rows[0]["PriceGroupID"]);
                    // Credit is stored as text with exactly two decimals and a dot separator
                    // whatever the culture; for example, 12.5 becomes "12.50".
                    customer.Credit = Convert.ToDecimal(dataSetCustomer.Tables[0].Rows[0]["Credit"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    customer.IntCom3 = Convert.ToInt16(dataSetCustomer.Tables[0].Rows[0]["IntCom3"]);
                    customer.IntCom2 = Convert.ToInt16(dataSetCustomer.Tables[0].Rows[0]["IntCom2"]);
                    customer.StrCom3 = Convert.ToString(dataSetCustomer.Tables[0].Rows[0]["StrCom3"]);

                    // The member-since label uses the row's CreatedDate in the current culture's
                    // short date format.
                    sSinceDate = Convert.ToDateTime(dataSetCustomer.Tables[0].Rows[0]["CreatedDate"]).ToShortDateString();
                }

                // The name label shows "Last, First" on one line and "(area)mid-last" for the
                // phone on the next line.
                lblCustomerInfo.Content = customer.LastName +  ", " + customer.FirstName + " \n (" + customer.PhoneArea + ")" + customer.PhoneMid + "-" + customer.PhoneLast;
                string lastVisitDate = dataSetCustomer.Tables[0].Rows.Count > 0 ? "Last " + (Convert.ToDateTime(dataSetCustomer.Tables[0].Rows[0]["LastVisit"]).ToShortDateString()).ToString() + "\n$" + dataSetCustomer.Tables[0].Rows[0]["StrCom3"].ToString() : "";

                if (customer.Account == "1") { tStr += "A "; }
                if (customer.Delivery == "True") { tStr += "D "; }

                // The flag string is rebuilt from empty. "A " means Account equals "1" and "D "
                // means Delivery equals "True", so a customer with both shows "A D ".
                tStr = "";
                if (customer.Account == "1") { tStr += "A "; }
                if (customer.Delivery == "True") { tStr += "D "; }

                // When neither flag is set, the label reads "NO" instead of staying blank.
                if (tStr == "") { lblChargeDelivery.Content = "NO"; }
                else { lblChargeDelivery.Content = tStr; }
                // The last-visit label is updated only when a row was found, so otherwise it keeps
                // its previous text; a NULL LastVisit throws here.
                if (dataSetCustomer.Tables[0].Rows.Count > 0) { lblLastVisit.Content = (Convert.ToDateTime(dataSetCustomer.Tables[0].Rows[0]["LastVisit"]).ToShortDateString()).ToString(); }
                lblSince.Content = sSinceDate;
                // The balance label is always reset to a fixed "$0.00" here, whatever the customer
                // data says.
                lblBalance1.Content = "$0.00";
                // The second character of StarchInfo picks the shirt starch label from codes 0 to
                // 4. Any other character leaves the label's earlier content. If StarchInfo has
                // fewer than two characters, `Substring` throws and the catch reports it.
                string strTemp = customer.StarchInfo.Substring(1, 1);
                switch (strTemp)
                {
                    case "0":
                        lblShirtInfo.Content = "N/S ";
                        break;
                    case "1":
                        lblShirtInfo.Content = "L/S ";
                        break;
                    case "2":
                        lblShirtInfo.Content = "M/S ";
                        break;
                    case "3":
                        lblShirtInfo.Content = "H/S ";
                        break;
                    case "4":
                        lblShirtInfo.Content = "EH/S ";
                        break;
                }
                // A first character of "1" appends "BOX" to the starch label. For example,
                // StarchInfo "13" gives "H/S BOX" and "02" gives "M/S ".
                strTemp = customer.StarchInfo.Substring(0, 1);
                switch (strTemp)
                {
                    case "0":
                        break;
                    case "1":
                        lblShirtInfo.Content += "BOX";
                        break;
                }
                // The YTD label is filled by `getYTD` for the loaded customer ID and prefixed with
                // a dollar sign.
                lblYTD.Content = "$" + getYTD(customer.ID); ;
                // The drop info label shows the customer's `StrCom3` value as loaded above.
                lblDropInfo.Content = customer.StrCom3;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Puts the screen into a fresh order state: it sets group 1 with no grid row selected,
        /// zeroes all piece counters, creates a new slip identifier and an empty `Slip` with zero
        /// deposits and balance, clears the totals and disables `btnP`.
        /// </summary>
        private void initDefaultValues()
        {
            try
            {
                lblDueDate.Visibility = Visibility.Hidden;
                // Group numbering starts at 1, while the grid index is set to -1, which lies
                // outside any zero-based row index.
                Page_CurrentGroup = 1;
                Page_CurrentGridIndex = -1;

                // All seven piece counters start at zero so that later totals count only pieces
                // added to this order.
                Page_LaundryPcs = 0;
                Page_ShirtPcs = 0;
                Page_HHPcs = 0;
                Page_DryCleaningPcs = 0;
                Page_AlterationPcs = 0;
                Page_HouseHoldPcs = 0;
                Page_OthersPcs = 0;

                Page_OneCopyFlag = false;
                // Each reset makes a new GUID, so a new order never reuses the previous slip's
                // identifier.
                slipGuid = Guid.NewGuid();
                // The total labels are cleared before the new slip is created; `resetTotalLabels`
                // does not read `slip`, so this order has no effect on its result.
                resetTotalLabels();
                // A fresh `Slip` replaces any earlier one; deposits, balance and account balance
                // are set explicitly to zero, and the storage and text-service flags are set to
                // false.
                slip = new Slip();
                slip.DepositType = 0;
                slip.DepositCash = 0.00M;
                slip.DepositCheck = 0.00M;
                slip.DepositCredit = 0.00M;
                slip.Balance = 0.00M;
                slip.IsStorage = false;
                slip.AccountBalance = 0.00M;
                slip.IsTextService = false;
                // `btnP` stays disabled until other code enables it.
                btnP.IsEnabled = false;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-initDefaultValues() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-initDefaultValues() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets every total label on screen back to zero text. The deposit label is the exception:
        /// in edit mode it keeps its value, so a deposit loaded for an existing order is not wiped
        /// when totals are recalculated.
        /// </summary>
        private void resetTotalLabels()
        {
            try
            {
                // The piece count shows a bare "0", the middle amounts show "0.00" without a
                // currency sign, and the total and final amounts show "$0.00".
                lblTotalPcs.Content = "0";
                lblEnv.Content = "0.00";
                lblTax.Content = "0.00";
                lblDiscount.Content = "0.00";
                lblSubtotal.Content = "0.00";
                lblTotal.Content = "$0.00";
                if (Page_boEditMode == false)
                {
                    lblDeposit.Content = "$0.00";
                }
                lblFinal.Content = "$0.00";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off-resetTotalLabels() : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off-resetTotalLabels() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reads all active items in DisplayOrder and appends one `Item` per row to `items`,
        /// choosing each item's displayed price from the customer's settings. The list is not
        /// cleared first, so each call adds another full set of items.
        /// </summary>
        public void readItems()
        {
            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = new SqlCommand("Select * From item where ( Active = 'True' ) order by DisplayOrder;", conNew);
                adapter.SelectCommand.CommandType = CommandType.Text;

                DataSet DataSetItems = new DataSet();
                adapter.Fill(DataSetItems);

                for (int i = 0; i < DataSetItems.Tables[0].Rows.Count ; i++)
                {
                    // The current row index is kept in `iTracking` so that the catch block can
                    // show which row failed.
                    iTracking = i;

                    Item item = new Item();
                    item.ID = DataSetItems.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    // ItemID goes through its string form and is then parsed, so a NULL or
                    // non-numeric value throws and stops the whole loop. Items added before that
                    // row stay in the list.
                    item.ItemID = Convert.ToInt32(DataSetItems.Tables[0].Rows[i]["ItemID"].ToString());
                    item.CategoryID = DataSetItems.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    item.Description = DataSetItems.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // Prices are formatted with two decimals in the current culture; for example,
                    // 3.5 becomes "3.50", and under a culture that uses a comma separator it
                    // becomes "3,50".
                    item.Price = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["Price"]) ?? "";
                    item.Pieces = DataSetItems.Tables[0].Rows[i]["Pieces"].ToString() ?? "";
                    item.ImagePath = DataSetItems.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    item.DisplayOrder = Convert.ToInt32(DataSetItems.Tables[0].Rows[i]["DisplayOrder"]);
                    item.Tag = Convert.ToBoolean(DataSetItems.Tables[0].Rows[i]["Tag"]);
                    item.PrepayPrice = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PrepayPrice"]) ?? "";
                    // `TaxRate`, `DisplayOrder`, `Tag` and `Active` use `Convert` calls that throw
                    // on NULL, which ends the read at that row.
                    item.TaxRate = Convert.ToSingle(DataSetItems.Tables[0].Rows[i]["TaxRate"]);
                    item.PriceGroup1 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup1"]) ?? "";
                    item.PriceGroup2 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup2"]) ?? "";
                    item.PriceGroup3 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup3"]) ?? "";
                    item.PriceGroup4 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup4"]) ?? "";
                    item.PriceGroup5 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup5"]) ?? "";
                    item.PriceGroup6 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup6"]) ?? "";
                    item.PriceGroup7 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup7"]) ?? "";
                    item.PriceGroup8 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup8"]) ?? "";
                    item.PriceGroup9 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup9"]) ?? "";
                    item.PriceGroup10 = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroup10"]) ?? "";
                    item.PriceGroupPO = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroupPO"]) ?? "";
                    item.PriceGroupKids = string.Format("{0:0.00}", DataSetItems.Tables[0].Rows[i]["PriceGroupKids"]) ?? "";
                    item.CreateDate = DataSetItems.Tables[0].Rows[i]["CreateDate"].ToString() ?? "";
                    item.CreateEmpID = DataSetItems.Tables[0].Rows[i]["CreateEmpID"].ToString() ?? "";
                    item.Active = Convert.ToBoolean(DataSetItems.Tables[0].Rows[i]["Active"]);
                    // Every newly read item starts with `Modified` set to "0".
                    item.Modified = "0";

                    // check if need to customize the shirt price
                    if ((item.ItemID == 201) && (item.Description.ToUpper().Contains("SHIRT")))
                    {
                        // For item 201 whose description contains "SHIRT" in any letter case, a
                        // positive customer shirt amount replaces the list price. For example, an
                        // amount of 1.75 sets the price to "1.75" with a dot separator.
                        if (customer.DiscountShirtAmt > 0)
                        {
                            item.Price = customer.DiscountShirtAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }

                    // The price-group price overrides any price set above, including the shirt
                    // amount. For example, a customer in group "3" gets `PriceGroup3` even if a
                    // shirt amount was set. Any other `PriceGroupID`, such as an empty string,
                    // keeps the price chosen so far.
                    switch (customer.PriceGroupID)
                    {
                        case "1":
                            item.Price = item.PriceGroup1;
                            break;
                        case "2":
                            item.Price = item.PriceGroup2;
                            break;
                        case "3":
                            item.Price = item.PriceGroup3;
                            break;
                        case "4":
                            item.Price = item.PriceGroup4;
                            break;
                        case "5":
                            item.Price = item.PriceGroup5;
                            break;
                        case "6":
                            item.Price = item.PriceGroup6;
                            break;
                        case "7":
                            item.Price = item.PriceGroup7;
                            break;
                        case "8":
                            item.Price = item.PriceGroup8;
                            break;
                        case "9":
                            item.Price = item.PriceGroup9;
                            break;
                        case "10":
                            item.Price = item.PriceGroup10;
                            break;
                        default:
                            break;
                    }
                    // Items are appended in DisplayOrder, because the query sorted them.
                    items.Add(item);
                }
            }
            
            catch (Exception ex)
            {
                // The failing row index is shown first, then the error is logged and shown in a
                // second box.
                MessageBox.Show(iTracking.ToString());

                GlobalModules.writeMessageToFile("Drop Off-ReadItems() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-ReadItems() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reads all active item groups in DisplayOrder and appends one `ItemCategory` per row to
        /// `itemCategories`. The list is not cleared, so repeated calls add duplicates.
        /// </summary>
        private void readItemCategories()
        {
            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = new SqlCommand("Select * From itemGroup where ( Active = 'True' ) order by DisplayOrder;", conNew);
                adapter.SelectCommand.CommandType = CommandType.Text;

                DataSet DataSetItemGroup = new DataSet();

                adapter.Fill(DataSetItemGroup);

                for (int i = 0; i < DataSetItemGroup.Tables[0].Rows.Count; i++)
                {
                    MainModule.Model.ItemCategory itemCategory = new MainModule.Model.ItemCategory();
                    itemCategory.ID = DataSetItemGroup.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    itemCategory.CategoryID = DataSetItemGroup.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    // The category name comes from the table's Description column.
                    itemCategory.CategoryName = DataSetItemGroup.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // The tax and env rates are converted to float, and a NULL in either column
                    // throws and ends the loop at that row.
                    itemCategory.TaxRate = Convert.ToSingle(DataSetItemGroup.Tables[0].Rows[i]["TaxRate"]);
                    // DisplayOrder is kept as text here, unlike on `Item`, where it is an int.
                    itemCategory.DisplayOrder = DataSetItemGroup.Tables[0].Rows[i]["DisplayOrder"].ToString() ?? "";
                    itemCategory.EnvRate = Convert.ToSingle(DataSetItemGroup.Tables[0].Rows[i]["EnvRate"]);
                    itemCategories.Add(itemCategory);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-ReadItemCategories() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-ReadItemCategories() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Blanks the 21 item button images, names and prices, then wraps each button together with
        /// its image, name label and price label in an `ItemButton` appended to `itemButtons`. List
        /// position n refers to `btnItem`(n+1), so code that indexes `itemButtons` depends on this
        /// order of appends.
        /// </summary>
        private void initializeItemButtonControls()
        {
            // Initialize ImageSource
            try
            {
                // Clearing the images, names and prices first leaves every slot empty until items
                // are assigned to the buttons.
                img1.Source = null;
                img2.Source = null;
                img3.Source = null;
                img4.Source = null;
                img5.Source = null;
                img6.Source = null;
                img7.Source = null;
                img8.Source = null;
                img9.Source = null;
                img10.Source = null;
                img11.Source = null;
                img12.Source = null;
                img13.Source = null;
                img14.Source = null;
                img15.Source = null;
                img16.Source = null;
                img17.Source = null;
                img18.Source = null;
                img19.Source = null;
                img20.Source = null;
                img21.Source = null;

                itemName1.Text = "";
                itemName2.Text = "";
                itemName3.Text = "";
                itemName4.Text = "";
                itemName5.Text = "";
                itemName6.Text = "";
                itemName7.Text = "";
                itemName8.Text = "";
                itemName9.Text = "";
                itemName10.Text = "";
                itemName11.Text = "";
                itemName12.Text = "";
                itemName13.Text = "";
                itemName14.Text = "";
                itemName15.Text = "";
                itemName16.Text = "";
                itemName17.Text = "";
                itemName18.Text = "";
                itemName19.Text = "";
                itemName20.Text = "";
                itemName21.Text = "";

                itemPrice1.Content = "";
                itemPrice2.Content = "";
                itemPrice3.Content = "";
                itemPrice4.Content = "";
                itemPrice5.Content = "";
                itemPrice6.Content = "";
                itemPrice7.Content = "";
                itemPrice8.Content = "";
                itemPrice9.Content = "";
                itemPrice10.Content = "";
                itemPrice11.Content = "";
                itemPrice12.Content = "";
                itemPrice13.Content = "";
                itemPrice14.Content = "";
                itemPrice15.Content = "";
                itemPrice16.Content = "";
                itemPrice17.Content = "";
                itemPrice18.Content = "";
                itemPrice19.Content = "";
                itemPrice20.Content = "";
                itemPrice21.Content = "";

                // Each wrapper starts with ItemID and CategoryID set to -1, which matches no row
                // read from the database, and a kids price of zero. The same pattern is repeated
                // for all 21 buttons.
                MainModule.Model.ItemButton itemButton1 = new MainModule.Model.ItemButton();
                itemButton1.ButtonControl = btnItem1;
                itemButton1.ButtonImage = img1;
                itemButton1.LabelDescription = itemName1;
                itemButton1.LabelPrice = itemPrice1;
                itemButton1.ItemID = -1;
                itemButton1.CategoryID = -1;
                itemButton1.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton1);

                MainModule.Model.ItemButton itemButton2 = new MainModule.Model.ItemButton();
                itemButton2.ButtonControl = btnItem2;
                itemButton2.ButtonImage = img2;
                itemButton2.LabelDescription = itemName2;
                itemButton2.LabelPrice = itemPrice2;
                itemButton2.ItemID = -1;
                itemButton2.CategoryID = -1;
                itemButton2.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton2);

                MainModule.Model.ItemButton itemButton3 = new MainModule.Model.ItemButton();
                itemButton3.ButtonControl = btnItem3;
                itemButton3.ButtonImage = img3;
                itemButton3.LabelDescription = itemName3;
                itemButton3.LabelPrice = itemPrice3;
                itemButton3.ItemID = -1;
                itemButton3.CategoryID = -1;
                itemButton3.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton3);

                MainModule.Model.ItemButton itemButton4 = new MainModule.Model.ItemButton();
                itemButton4.ButtonControl = btnItem4;
                itemButton4.ButtonImage = img4;
                itemButton4.LabelDescription = itemName4;
                itemButton4.LabelPrice = itemPrice4;
                itemButton4.ItemID = -1;
                itemButton4.CategoryID = -1;
                itemButton4.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton4);

                MainModule.Model.ItemButton itemButton5 = new MainModule.Model.ItemButton();
                itemButton5.ButtonControl = btnItem5;
                itemButton5.ButtonImage = img5;
                itemButton5.LabelDescription = itemName5;
                itemButton5.LabelPrice = itemPrice5;
                itemButton5.ItemID = -1;
                itemButton5.CategoryID = -1;
                itemButton5.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton5);

                MainModule.Model.ItemButton itemButton6 = new MainModule.Model.ItemButton();
                itemButton6.ButtonControl = btnItem6;
                itemButton6.ButtonImage = img6;
                itemButton6.LabelDescription = itemName6;
                itemButton6.LabelPrice = itemPrice6;
                itemButton6.ItemID = -1;
                itemButton6.CategoryID = -1;
                itemButton6.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton6);

                MainModule.Model.ItemButton itemButton7 = new MainModule.Model.ItemButton();
                itemButton7.ButtonControl = btnItem7;
                itemButton7.ButtonImage = img7;
                itemButton7.LabelDescription = itemName7;
                itemButton7.LabelPrice = itemPrice7;
                itemButton7.ItemID = -1;
                itemButton7.CategoryID = -1;
                itemButton7.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton7);

                MainModule.Model.ItemButton itemButton8 = new MainModule.Model.ItemButton();
                itemButton8.ButtonControl = btnItem8;
                itemButton8.ButtonImage = img8;
                itemButton8.LabelDescription = itemName8;
                itemButton8.LabelPrice = itemPrice8;
                itemButton8.ItemID = -1;
                itemButton8.CategoryID = -1;
                itemButton8.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton8);

                MainModule.Model.ItemButton itemButton9 = new MainModule.Model.ItemButton();
                itemButton9.ButtonControl = btnItem9;
                itemButton9.ButtonImage = img9;
                itemButton9.LabelDescription = itemName9;
                itemButton9.LabelPrice = itemPrice9;
                itemButton9.ItemID = -1;
                itemButton9.CategoryID = -1;
                itemButton9.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton9);

                MainModule.Model.ItemButton itemButton10 = new MainModule.Model.ItemButton();
                itemButton10.ButtonControl = btnItem10;
                itemButton10.ButtonImage = img10;
                itemButton10.LabelDescription = itemName10;
                itemButton10.LabelPrice = itemPrice10;
                itemButton10.ItemID = -1;
                itemButton10.CategoryID = -1;
                itemButton10.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton10);

                MainModule.Model.ItemButton itemButton11 = new MainModule.Model.ItemButton();
                itemButton11.ButtonControl = btnItem11;
                itemButton11.ButtonImage = img11;
                itemButton11.LabelDescription = itemName11;
                itemButton11.LabelPrice = itemPrice11;
                itemButton11.ItemID = -1;
                itemButton11.CategoryID = -1;
                itemButton11.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton11);

                MainModule.Model.ItemButton itemButton12 = new MainModule.Model.ItemButton();
                itemButton12.ButtonControl = btnItem12;
                itemButton12.ButtonImage = img12;
                itemButton12.LabelDescription = itemName12;
                itemButton12.LabelPrice = itemPrice12;
                itemButton12.ItemID = -1;
                itemButton12.CategoryID = -1;
                itemButton12.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton12);

                MainModule.Model.ItemButton itemButton13 = new MainModule.Model.ItemButton();
                itemButton13.ButtonControl = btnItem13;
                itemButton13.ButtonImage = img13;
                itemButton13.LabelDescription = itemName13;
                itemButton13.LabelPrice = itemPrice13;
                itemButton13.ItemID = -1;
                itemButton13.CategoryID = -1;
                itemButton13.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton13);

                MainModule.Model.ItemButton itemButton14 = new MainModule.Model.ItemButton();
                itemButton14.ButtonControl = btnItem14;
                itemButton14.ButtonImage = img14;
                itemButton14.LabelDescription = itemName14;
                itemButton14.LabelPrice = itemPrice14;
                itemButton14.ItemID = -1;
                itemButton14.CategoryID = -1;
                itemButton14.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton14);

                MainModule.Model.ItemButton itemButton15 = new MainModule.Model.ItemButton();
                itemButton15.ButtonControl = btnItem15;
                itemButton15.ButtonImage = img15;
                itemButton15.LabelDescription = itemName15;
                itemButton15.LabelPrice = itemPrice15;
                itemButton15.ItemID = -1;
                itemButton15.CategoryID = -1;
                itemButton15.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton15);

                MainModule.Model.ItemButton itemButton16 = new MainModule.Model.ItemButton();
                itemButton16.ButtonControl = btnItem16;
                itemButton16.ButtonImage = img16;
                itemButton16.LabelDescription = itemName16;
                itemButton16.LabelPrice = itemPrice16;
                itemButton16.ItemID = -1;
                itemButton16.CategoryID = -1;
                itemButton16.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton16);

                MainModule.Model.ItemButton itemButton17 = new MainModule.Model.ItemButton();
                itemButton17.ButtonControl = btnItem17;
                itemButton17.ButtonImage = img17;
                itemButton17.LabelDescription = itemName17;
                itemButton17.LabelPrice = itemPrice17;
                itemButton17.ItemID = -1;
                itemButton17.CategoryID = -1;
                itemButton17.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton17);

                MainModule.Model.ItemButton itemButton18 = new MainModule.Model.ItemButton();
                itemButton18.ButtonControl = btnItem18;
                itemButton18.ButtonImage = img18;
                itemButton18.LabelDescription = itemName18;
                itemButton18.LabelPrice = itemPrice18;
                itemButton18.ItemID = -1;
                itemButton18.CategoryID = -1;
                itemButton18.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton18);

                MainModule.Model.ItemButton itemButton19 = new MainModule.Model.ItemButton();
                itemButton19.ButtonControl = btnItem19;
                itemButton19.ButtonImage = img19;
                itemButton19.LabelDescription = itemName19;
                itemButton19.LabelPrice = itemPrice19;
                itemButton19.ItemID = -1;
                itemButton19.CategoryID = -1;
                itemButton19.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton19);

                MainModule.Model.ItemButton itemButton20 = new MainModule.Model.ItemButton();
                itemButton20.ButtonControl = btnItem20;
                itemButton20.ButtonImage = img20;
                itemButton20.LabelDescription = itemName20;
                itemButton20.LabelPrice = itemPrice20;
                itemButton20.ItemID = -1;
                itemButton20.CategoryID = -1;
                itemButton20.PriceGroupKids = 0.00M;
                itemButtons.Add(itemButton20);

                MainModule.Model.ItemButton itemButton21 = new MainModule.Model.ItemButton();
                itemButton21.ButtonControl = btnItem21;
                itemButton21.ButtonImage = img21;
                itemButton21.LabelDescription = itemName21;
                itemButton21.LabelPrice = itemPrice21;
                itemButton21.ItemID = -1;
                itemButton21.CategoryID = -1;
                itemButton21.PriceGroupKids = 0.00M;
                // This is the last of 21 appends; `itemButtons` is not cleared beforehand, so
                // calling this method again adds another 21 wrappers for the same controls.
                itemButtons.Add(itemButton21);
            }
            catch (Exception ex)
            {
                // A failure partway through leaves only the wrappers created so far in
                // `itemButtons`.
                GlobalModules.writeMessageToFile("R - Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
            }
        }
    }
}
