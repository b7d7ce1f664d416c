/*
 * Holds the pricing and button-paging helpers of the drop-off screen, working mostly on in-memory
 * lists the class already holds (items, itemUpcharges, itemUpchargesTemplate,
 * colorUpchargesByItem, slipItems) plus one direct query for by-pound items. The price helpers
 * turn item rows into box upcharges, starch choices, discount fractions and tax fractions;
 * getStarchID also writes the shared decStarchPrice field as a side effect.
 * reorganizeEveryUpchargePanelButtons drives the upcharge panels for the chosen item button, and
 * assignItemUpchargeToButton sets the page counters that btnNext_ItemUpcharge_Click later reads,
 * so it must run before the next-page handler. Most failures are caught, logged through
 * GlobalModules.writeMessageToFile and shown in a MessageBox, and the method then returns its
 * default value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Data.SqlClient;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Selects and focuses one row of a DataGrid by its zero-based position. It throws
        /// ArgumentException unless SelectionUnit is FullRow and rowIndex lies in 0..Items.Count-1,
        /// so with 5 items only 0 to 4 pass and an empty grid rejects every index. Earlier
        /// selections are cleared so exactly one item ends up selected.
        /// </summary>
        public static void SelectRowByIndex(DataGrid dataGrid, int rowIndex)
        {
            if (!dataGrid.SelectionUnit.Equals(DataGridSelectionUnit.FullRow))
            {
                throw new ArgumentException("The SelectionUnit of the DataGrid must be set to FullRow.");
            }

            if (rowIndex < 0 || rowIndex > (dataGrid.Items.Count - 1))
            {
                throw new ArgumentException(string.Format("{0} is an invalid row index.", rowIndex));
            }

            dataGrid.SelectedItems.Clear();

            object item = dataGrid.Items[rowIndex]; 
            dataGrid.SelectedItem = item;

            // With row virtualization, a row that is off screen may have no generated container,
            // so ContainerFromIndex returns null; scrolling the item into view and asking again
            // gives it a chance to be created.
            DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            if (row == null)
            {
                dataGrid.ScrollIntoView(item);
                row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            }
            // The container can still be null after scrolling, so focus is moved only when a row
            // was actually obtained; the selection set above stays in effect either way.
            if (row != null)
            {
                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            
        }

        /// <summary>
        /// Computes the extra charge for boxing a shirt as box price minus plain shirt price, both
        /// taken from active items in CategoryID "20" ordered by DisplayOrder. Example: a shirt at
        /// 2.50 and a "SHIRT BOX" at 3.25 give 0.75. It returns 0 when the category has no active
        /// items, no shirt item or no box item; the difference is returned as is, so a box priced
        /// below the shirt gives a negative value.
        /// </summary>
        private decimal getBoxUpchargeCost()
        {
            decimal decResult = 0;

            try
{
                var q1 = from item in items
                        where item.CategoryID == "20"  && item.Active == true
                        orderby item.DisplayOrder
                        select item;

                List<Item> filteredItems = new List<Item>();
                filteredItems = q1.ToList();

                if (filteredItems.Count > 0)
                {
                    //Shirt
                    decimal decShirtPrice = 0;
                    // Any description containing SHIRT matches here, box entries included, so the
                    // price taken is that of whichever shirt-like entry has the lowest
                    // DisplayOrder; if that is a box entry, the result below is 0.
                    var q2 = from item in filteredItems
                            where item.Description.ToUpper().Contains("SHIRT") == true || item.Description.ToUpper().Contains("SHIRTS") == true
                            orderby item.DisplayOrder
                            select item;
                    List<Item> tempFilterItem = new List<Item>();
                    tempFilterItem = q2.ToList();
                    if (tempFilterItem.Count > 0)
                    {
                        decShirtPrice = Convert.ToDecimal(tempFilterItem[0].Price);
                    }
                    else
                    {
                        decResult = 0;
                        return decResult;
                    }

                    // Only exact, case-insensitive matches of these eight spellings count as the
                    // box item: SHIRT or SHIRTS, then BOX or BOXES, joined by a hyphen or a space.
                    var q = from item in filteredItems
                            where item.Description.ToUpper() == "SHIRT-BOX" ||
                            item.Description.ToUpper() == "SHIRTS-BOX" ||
                            item.Description.ToUpper() == "SHIRT-BOXES" ||
                            item.Description.ToUpper() == "SHIRTS-BOXES" ||
                            item.Description.ToUpper() == "SHIRT BOX" ||
                            item.Description.ToUpper() == "SHIRTS BOX" ||
                            item.Description.ToUpper() == "SHIRT BOXES" ||
                            item.Description.ToUpper() == "SHIRTS BOXES"
                            orderby item.DisplayOrder
                            select item;

                    tempFilterItem = q.ToList();

                    if (tempFilterItem.Count > 0)
                    {
                        decResult = Convert.ToDecimal(tempFilterItem[0].Price) - decShirtPrice;
                    }
                    else
                    {
                        decResult = 0;
                    }
                }
                else
                {
                    decResult = 0;
                }
            }
            catch(Exception ex)
            {
                // On any error the message is shown but not logged, and decResult keeps whatever
                // it held at that point.
                MessageBox.Show(ex.Message);
            }

            return decResult;
        }

        /// <summary>
        /// Computes the same box-minus-shirt difference by position rather than by name: the first
        /// active CategoryID "20" item must contain SHIRT, and the box price comes from the second,
        /// else the third, else the last item whose description contains BOX. Example: Shirt 2.00,
        /// Pants 4.00, Shirt Box 2.75 skips the second item and returns 0.75 from the third.
        /// </summary>
        private decimal getBoxUpchargeCost_OLD()
        {
            decimal decResult = 0;

            var q1 = from item in items
                    where item.CategoryID == "20" && item.Active == true
                    orderby item.DisplayOrder
                    select item;

            List<Item> filteredItems = new List<Item>();
            filteredItems = q1.ToList();

            if (filteredItems.Count > 0)
            {
                decimal decShirtPrice = 0;
                decimal decBoxPrice = 0;

                // There is no try block here, so when the first item is a shirt but the list has
                // only one entry, filteredItems[1] throws ArgumentOutOfRangeException to the
                // caller; the same applies to filteredItems[2] when only two entries exist.
                if (filteredItems[0].Description.ToUpper().Contains("SHIRT") == true)
                {
                    decShirtPrice = Convert.ToDecimal(filteredItems[0].Price);
                    if (filteredItems[1].Description.ToUpper().Contains("BOX") == true)
                    {
                        decBoxPrice = Convert.ToDecimal(filteredItems[1].Price);
                        // The difference is kept only when the box costs at least as much as the
                        // shirt; otherwise the result stays 0, so this method never returns a
                        // negative value.
                        if (decBoxPrice >= decShirtPrice)
                        {
                            decResult = decBoxPrice - decShirtPrice;
                        }
                    }
                    else
                    {
                        if (filteredItems[2].Description.ToUpper().Contains("BOX") == true)
                        {
                            decBoxPrice = Convert.ToDecimal(filteredItems[2].Price);
                            if (decBoxPrice >= decShirtPrice)
                            {
                                decResult = decBoxPrice - decShirtPrice;
                            }
                        }
                        else
                        if (filteredItems[filteredItems.Count - 1].Description.ToUpper().Contains("BOX") == true)
                        {                            
                            decBoxPrice = Convert.ToDecimal(filteredItems[filteredItems.Count - 1].Price);
                            if (decBoxPrice >= decShirtPrice)
                            {
                                decResult = decBoxPrice - decShirtPrice;
                            }
                        }

                    }
                }
            }

            return decResult;
        }

        /// <summary>
        /// Opens the wash-and-fold panel at a fixed margin, stores the pressed button's index as
        /// text in lblButtonRealIndex, puts focus in the pound entry box and reloads the by-pound
        /// choices from the database. It finishes by setting Page_keyPadClickStarted to false.
        /// </summary>
        private void WashAndFold(int parButtonRealIndex)
        {
            grdWF.Margin = new Thickness(200, 295, 0, 0);
            grdWF.Visibility = Visibility.Visible;
            lblButtonRealIndex.Content = parButtonRealIndex.ToString();
            txtByPound.Focus();
            readByPoundFromDB();

            Page_keyPadClickStarted = false;
        }

        /// <summary>
        /// Reloads the by-pound price list from active Item rows in category 60, ordered by ItemID,
        /// and binds it to cboByPound. The columns are mapped as Pieces to UpTolbs, Price to
        /// UpToPrice and PriceGroup1 to AdditionalPrice, with both prices formatted to two decimals
        /// (12.5 becomes "12.50"), and Modified is set to "0". Any failure is shown in a MessageBox
        /// without logging.
        /// </summary>
        private void readByPoundFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlDataAdapter da = new SqlDataAdapter("Select * From Item where ( Active = 'True' ) and CategoryID = 60 order by ItemID;", conn);
                da.SelectCommand.CommandType = CommandType.Text;
                var localData = new DataSet();

                // Fill runs before byPounds is cleared, so a failing query or connection leaves
                // the previous list and combo contents untouched.
                da.Fill(localData);

                // Clearing first keeps repeated calls from appending duplicates to the shared
                // byPounds collection.
                byPounds.Clear();

                if (localData.Tables[0].Rows.Count > 0)
                {
                    for (var i = 0; i < localData.Tables[0].Rows.Count; i++)
                    {
                        ByPound item = new ByPound();
                        item.ItemID = Convert.ToInt32(localData.Tables[0].Rows[i]["ItemID"]);

                        item.Active = Convert.ToBoolean(localData.Tables[0].Rows[i]["Active"]);
                        item.Description = Convert.ToString(localData.Tables[0].Rows[i]["Description"]);
                        item.UpTolbs = Convert.ToString(localData.Tables[0].Rows[i]["Pieces"]);
                        // The invariant culture fixes the decimal separator as a dot regardless of
                        // the machine's regional settings.
                        item.UpToPrice = Convert.ToDecimal(localData.Tables[0].Rows[i]["Price"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        item.AdditionalPrice = Convert.ToDecimal(localData.Tables[0].Rows[i]["PriceGroup1"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        item.Modified = "0";
                        byPounds.Add(item);
                    }

                }

                // The combo shows Description and uses ItemID as its selected value; the first
                // entry is preselected only when at least one row was loaded, otherwise nothing is
                // selected.
                cboByPound.ItemsSource = byPounds;
                cboByPound.DisplayMemberPath = "Description";
                cboByPound.SelectedValuePath = "ItemID";

                if (cboByPound.Items.Count > 0)
                {
                    cboByPound.SelectedIndex = 0;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps a two-character starch code to display text: the first character is 0 for plain or
        /// 1 for box, and the second is the level from 0 to 4, so "13" gives "Heavy Starch, BOX".
        /// Any other code, including null, matches no case and yields an empty string; level 4 is
        /// written "Ext Heavy Starch".
        /// </summary>
        private string getStarchDesc(string parStarchInfo)
        {
            //Starch (00-04)    
            //0 : No Starch
            //1 : Light Starch
            //2 : Medium Starch
            //3 : Heavy Starch
            //4 : Extra Heavy Starch

            //Box (10-14)
            //0 : No Starch
            //1 : Light Starch
            //2 : Medium Starch
            //3 : Heavy Starch
            //4 : Extra Heavy Starch

            string strResult = "";

            try { 
                switch (parStarchInfo)
                {
                    case "00":
                        strResult = "No Starch";
                        break;
                    case "01":
                        strResult = "Light Starch";
                        break;
                    case "02":
                        strResult = "Medium Starch";
                        break;
                    case "03":
                        strResult = "Heavy Starch";
                        break;
                    case "04":
                        strResult = "Ext Heavy Starch";
                        break;
                    case "10":
                        strResult = "No Starch, BOX";
                        break;
                    case "11":
                        strResult = "Light Starch, BOX";
                        break;
                    case "12":
                        strResult = "Medium Starch, BOX";
                        break;
                    case "13":
                        strResult = "Heavy Starch, BOX";
                        break;
                    case "14":
                        strResult = "Ext Heavy Starch, BOX";
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getStarchDesc : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getStarchDesc : " + ex.Message.ToString());
            }

            return strResult;
        }
        
        /// <summary>
        /// Finds the upcharge-template ID for the starch level in a code and stores that template's
        /// price in decStarchPrice. The first character is replaced by "0", so box and plain codes
        /// share a level: "13" becomes "03" and looks up "Heavy Starch". When no template matches,
        /// it returns 0 and leaves decStarchPrice unchanged.
        /// </summary>
        private int getStarchID(string parStarchInfo)
        {
            string strDesc = "";
            int intResult = 0;
            // This runs outside the try block, so a null code throws NullReferenceException and an
            // empty one throws ArgumentOutOfRangeException to the caller.
            string strStarchInfo = "0" + parStarchInfo.Substring(1);

            try
            {
                switch (strStarchInfo)
                {
                    case "00":
                        strDesc = "No Starch";
                        break;
                    case "01":
                        strDesc = "Light Starch";
                        break;
                    case "02":
                        strDesc = "Medium Starch";
                        break;
                    case "03":
                        strDesc = "Heavy Starch";
                        break;
                    case "04":
                        // Level 4 is looked up as "Extra Heavy Starch", unlike the "Ext" text that
                        // getStarchDesc shows, because the template descriptions must match
                        // exactly.
                        strDesc = "Extra Heavy Starch";
                        break;

                }

                // If several templates share the description, the one with the lowest DisplayOrder
                // supplies both the returned ID and the stored price.
                var q1 = from itemUpchargeTemplate in itemUpchargesTemplate
                        where itemUpchargeTemplate.Description == strDesc
                        orderby itemUpchargeTemplate.DisplayOrder
                        select itemUpchargeTemplate;

                List<ItemUpchargeTemplate> strDisplayOrders = new List<ItemUpchargeTemplate>();
                strDisplayOrders = q1.ToList();
                if (strDisplayOrders.Count > 0)
                {
                    intResult = Convert.ToInt32(strDisplayOrders[0].ID);
                    decStarchPrice = Convert.ToDecimal(strDisplayOrders[0].Price);
                }
                
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getStarchID : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getStarchID : " + ex.Message.ToString());
            }

            return intResult;
        }

        /// <summary>
        /// Reports whether the slip qualifies for the page-level discount: the sum of all slip
        /// subtotals plus the candidate item price must reach Discount.MinAmount, inclusive.
        /// Example: subtotals totalling 30 plus an item of 10 against a minimum of 40 returns true;
        /// an empty slip counts only the item price.
        /// </summary>
        private bool checkDiscount_Availability(decimal parItemPrice= 0)
        {
            bool bResult = false;

            if ((slipItems.Sum(x => x.Subtotal) + parItemPrice) >= Discount.MinAmount)
            {
                bResult = true;
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }
        //Assigned customer discount include

        private decimal getDicsountRate(decimal parItemPrice=0)
        {
            // Returns the discount for the current category group as a fraction. A positive
            // customer-specific rate wins outright and skips the minimum-amount check, so 15 gives
            // 0.15. Otherwise the page-level rate for the same group applies, but only once
            // checkDiscount_Availability passes; groups not listed give 0. In the LaundryShirts
            // group, a current item description containing SHIRT picks the shirt rate and anything
            // else picks the laundry rate.
            decimal decDis = 0;

            switch (Page_intCurrentGroup)
            {
                case (int)EnumCatetoryID.DryCeaning:
                    decDis = customer.DiscountDC;
                    break;
                case (int)EnumCatetoryID.LaundryShirts:
                    if (Page_currentItemDescription.ToUpper().Contains("SHIRT") == true)
                    {
                        decDis = customer.DiscountShirt;
                    }
                    else
                    {
                        decDis = customer.DiscountLD;
                    }

                    break;
                case (int)EnumCatetoryID.Alteration:
                    decDis = customer.DiscountAL;
                    break;
                case (int)EnumCatetoryID.PickupDelivery:
                    decDis = customer.DiscountPO;
                    break;
                case (int)EnumCatetoryID.Others:
                    decDis = customer.DiscountOT;
                    break;

            }

            if (decDis > 0)
            {
                return decDis * 0.01m;
            }
            else
            {
                // A zero or negative customer rate falls through, and the page rates are used only
                // when the slip total plus parItemPrice reaches the minimum; below it the result
                // is 0.
                if (checkDiscount_Availability(parItemPrice) == false)
                {
                    return 0;
                }
            }

            try
            {
                switch (Page_intCurrentGroup)
                {
                    case (int)EnumCatetoryID.DryCeaning:
                        decDis = Page_DiscountDC;
                        break;
                    case (int)EnumCatetoryID.LaundryShirts:
                        if (Page_currentItemDescription.ToUpper().Contains("SHIRT") == true)
                        {
                            decDis = Page_DiscountShirt;
                        }
                        else
                        {
                            decDis = Page_DiscountLD;
                        }

                        break;
                    case (int)EnumCatetoryID.Alteration:
                        decDis = Page_DiscountAL;
                        break;
                    case (int)EnumCatetoryID.PickupDelivery:
                        decDis = Page_DiscountPO;
                        break;
                    case (int)EnumCatetoryID.Others:
                        decDis = Page_DiscountOT;
                        break;

                }                
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getDicsountRate : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getDicsountRate : " + ex.Message.ToString());
            }

            // Rates are held as percentages, so a page rate of 10 returns 0.10.
            return decDis * 0.01m;
        }

        /// <summary>
        /// Returns the tax rate, as a fraction, of the first CategoryID "30" item whose description
        /// equals parDescription exactly (by DisplayOrder). An exempt page (Page_NoTax) or no
        /// matching item gives 0, and a stored rate of 8.25 gives 0.0825.
        /// </summary>
        private decimal getTaxRateForAlter(string parDescription)
        {
            decimal decResult = 0;

            try
            {
                if (Page_NoTax == true)
                {
                    return decResult;
                }

                var q = from item in items
                        where item.Description == parDescription && item.CategoryID == "30"
                        orderby item.DisplayOrder
                        select item;

                List<Item> filteredItems = new List<Item>();
                filteredItems = q.ToList();

                if (filteredItems.Count > 0)
                {
                    decResult = Convert.ToDecimal(filteredItems[0].TaxRate);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getDicsountRate : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getDicsountRate : " + ex.Message.ToString());
            }

            return decResult * 0.01m;
        }

        /// <summary>
        /// Puts the piece count back to "1" and sets Page_keyPadClickStarted to false.
        /// </summary>
        private void resetCount()
        {
            lblCount.Content = "1";
            Page_keyPadClickStarted = false;
        }

        /// <summary>
        /// Refreshes every upcharge panel for one item button. parButtonIndex is one-based and is
        /// raised to 1 when smaller, so 0 uses itemButtons[0]. Each Read call runs just before the
        /// reorganize step for the same panel; the general item-upcharge step and the final
        /// both-item step have no read here.
        /// </summary>
        private void reorganizeEveryUpchargePanelButtons(int parButtonIndex)
        {
            try
            {
                if (parButtonIndex < 1)
                {
                    parButtonIndex = 1;
                }
                reorganizieUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadColorUpcharges();
                reorganizieColorUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadFabricUpcharges();
                reorganizieFabricUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadBrandUpcharges();
                reorganizieBrandUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadStarchPatternUpcharges();
                reorganizieStarchUpchargesButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                reorganizieBothItemUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Gives the first 24 item buttons the same fixed background brush, so itemButtons must
        /// hold at least 24 entries; with fewer, the resulting exception is logged and shown, and
        /// the buttons already painted keep the new color.
        /// </summary>
        private void resetItemButtonColor()
        {
            try
            {
                for (var i = 0; i < 24; i++)
                {
                    // Item button style
                    itemButtons[i].ButtonControl.Background = new SolidColorBrush(Color.FromArgb(255, 153, 153, 102));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Narrows itemUpcharges to the entries whose DropItemID equals the item ID as text (42
        /// matches "42"), ordered by DisplayOrder, stores them in itemUpchargesByItem and shows the
        /// first page on the buttons.
        /// </summary>
        private void reorganizieUpchargeButtonByItem(int intItemID)
        {
            try
            {
                var q = from itemUpcharge in itemUpcharges
                        where itemUpcharge.DropItemID == intItemID.ToString()
                        orderby itemUpcharge.DisplayOrder
                        select itemUpcharge;
                itemUpchargesByItem = q.ToList();
                assignItemUpchargeToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Shows the first page of itemUpchargesByItem on the 15 upcharge buttons and resets the
        /// paging state that btnNext_ItemUpcharge_Click reads. Descriptions longer than 7
        /// characters get font size 13, shorter ones 15. On exit intCurrentItemUpchargeMaxNum
        /// equals the number of buttons filled.
        /// </summary>
        private void assignItemUpchargeToButton()
        {
            try
            {
                initializeItemUpchargeButton();
                intCurrentItemUpchargeMaxNum = 0;
                intItemUpchargeCurrentPageNo = 1;
                // Integer division gives the page count: 31 entries give 30/15+1 = 3, exactly 15
                // give 1, and an empty list gives -1/15+1 = 1, because C# division truncates
                // toward zero.
                intItemUpchargeTotalPageNo = ((itemUpchargesByItem.Count - 1) / 15) + 1;

                foreach (var item in itemUpchargesByItem)
                {
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelDescription.Text = item.Description.ToString();
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelPrice.Content = item.Price.ToString();
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].UpchargeID = Convert.ToInt32(item.ID);
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].ExtraPieces = Convert.ToInt32(item.ExtraPieces);
                    if (itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelDescription.Text.Length > 7)
                    {
                        itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelDescription.FontSize = 13;
                    }
                    else
                    {
                        itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelDescription.FontSize = 15;
                    }
                    intCurrentItemUpchargeMaxNum++;
                    // Stops at 15 because only the first page fits on the buttons; later pages are
                    // filled by the next-page handler.
                    if (intCurrentItemUpchargeMaxNum >= 15)
                    {
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignItemUpchargeToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignItemUpchargeToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Advances the upcharge buttons to the next page of itemUpchargesByItem, or goes back to
        /// the first page when the last one is showing, since assignItemUpchargeToButton resets the
        /// page number to 1. A page is either full or holds the remainder of the list.
        /// </summary>
        private void btnNext_ItemUpcharge_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                //Max
                if (intItemUpchargeTotalPageNo == intItemUpchargeCurrentPageNo)
                {
                    initializeItemUpchargeButton();
                    assignItemUpchargeToButton();
                }
                else
                {
                    intItemUpchargeCurrentPageNo++;
                    initializeItemUpchargeButton();
                    // The page is full when 15 times the page number does not exceed the count;
                    // with 30 entries, page 2 fills all 15 buttons from index 15.
                    if ((15 * intItemUpchargeCurrentPageNo) <= itemUpchargesByItem.Count)
                    {
                        intCurrentItemUpchargeMaxNum = (intItemUpchargeCurrentPageNo - 1) * 15;
                        for (var i = 0; i < 15; i++)
                        {
                            itemUpchargeButtons[i].LabelDescription.Text = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Description.ToString();
                            itemUpchargeButtons[i].LabelPrice.Content = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Price.ToString();
                            itemUpchargeButtons[i].UpchargeID = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ID);                            
                            itemUpchargeButtons[i].ExtraPieces = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ExtraPieces);
                            intCurrentItemUpchargeMaxNum++;
                        }
                    }
                    else
                    {
                        // The remainder is the count minus the entries on earlier pages: with 20
                        // entries, page 2 shows 20 - 15 = 5 items on buttons 0 to 4.
                        int intEndFor = itemUpchargesByItem.Count - ((intItemUpchargeCurrentPageNo - 1) * 15);
                        intCurrentItemUpchargeMaxNum = (intItemUpchargeCurrentPageNo - 1) * 15;
                        for (var i = 0; i < intEndFor; i++)
                        {
                            itemUpchargeButtons[i].LabelDescription.Text = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Description.ToString();
                            itemUpchargeButtons[i].LabelPrice.Content = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Price.ToString();
                            itemUpchargeButtons[i].UpchargeID = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ID);
                            itemUpchargeButtons[i].ExtraPieces = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ExtraPieces);
                            intCurrentItemUpchargeMaxNum++;
                        }
                        // After a partial page the counter is stepped back to the index of the
                        // last item shown, 19 in the example above, while a full page leaves it
                        // one past its last item.
                        intCurrentItemUpchargeMaxNum--;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_ItemUpcharge_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemUpcharge_Click : " + ex.Message.ToString());
            }
        }
        
        /// <summary>
        /// Copies prices onto entries of colorUpchargesByItem from itemUpcharges entries with the
        /// same description and then shows the color buttons. Only descriptions containing
        /// "Colorfast" at a position after the first character are used, because IndexOf returns 0
        /// for a match at the start and -1 for none.
        /// </summary>
        private void reorganizieColorUpchargeButtonByItem_OLD(int intItemID)
        {
            try
            {
                var q = from itemUpcharge in itemUpcharges
                        where itemUpcharge.Description.IndexOf("Colorfast") > 0
                        orderby itemUpcharge.DisplayOrder
                        select itemUpcharge;

                foreach (var item in q)
                {
                    foreach(ItemUpchargeTemplate itemUpchargeTemplate in colorUpchargesByItem)
                    {
                        if (item.Description == itemUpchargeTemplate.Description)
                        {
                            itemUpchargeTemplate.Price = item.Price;
                        }
                    }
                    
                }

                assignColorsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieColorUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieColorUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Cuts colorUpchargesByItem down to the entries whose description contains "Light Colored"
        /// after the first character, ordered by DisplayOrder, and shows them on the color buttons.
        /// Before that, each of these entries takes the price of any entry without "Colorfast" that
        /// has exactly the same description; the lists share the same objects, so the template
        /// entries themselves are changed.
        /// </summary>
        private void reorganizieColorUpchargeButtonByItem(int intItemID)
        {
            try
            {
                var q1 = from itemUpchargeTemplate in colorUpchargesByItem
                         where itemUpchargeTemplate.Description.IndexOf("Light Colored") > 0
                         orderby itemUpchargeTemplate.DisplayOrder
                         select itemUpchargeTemplate;

                List<ItemUpchargeTemplate> filteredLightItemsOrderBy = new List<ItemUpchargeTemplate>();
                filteredLightItemsOrderBy = q1.ToList();


                var q = from itemUpchargeTemplate in colorUpchargesByItem
                        where itemUpchargeTemplate.Description.IndexOf("Colorfast") <0
                        orderby itemUpchargeTemplate.DisplayOrder
                        select itemUpchargeTemplate;

                List<ItemUpchargeTemplate> filteredItems = new List<ItemUpchargeTemplate>();
                filteredItems = q.ToList();

                foreach (var item in filteredItems)
                {
                    foreach (ItemUpchargeTemplate itemUpchargeTemplate in filteredLightItemsOrderBy)
                    {
                        if (item.Description == itemUpchargeTemplate.Description)
                        {
                            itemUpchargeTemplate.Price = item.Price;
                        }
                    }

                }

                // From here on the shared list holds only the "Light Colored" subset, so any later
                // call filters that subset rather than the full color list.
                colorUpchargesByItem = filteredLightItemsOrderBy;
                assignColorsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }
    }
}
