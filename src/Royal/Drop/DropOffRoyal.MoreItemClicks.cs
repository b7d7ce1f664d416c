/*
 * Handles the drop-off screen's secondary item buttons, its alteration upcharge buttons and row
 * selection in the invoice grid, and keeps the in-memory slipItems list of invoice lines and their
 * options up to date. Item and alteration clicks change quantity, pieces and subtotals on a
 * SlipItem, rebuild the grid through reOrganizeInVoiceGrid, then select the affected row again.
 * Selecting a grid row reloads the upcharge and "more" panels for that line, or opens the
 * wash-and-fold panel for by-pound lines. State shared across these methods includes slipItems,
 * itemButtonNs, currentSLipItemGUid, Page_CurrentGridIndex, and Page_MoreUpchargeMode with its
 * per-group page numbers. Smaller helpers work out three rule-based holidays, show the customer
 * popup note with a visit count, read a customer's stored card token and open-invoice count from
 * the database, and hide or move the side panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using MainModule.Drop;
using MainModule.Common;
using MainModule.Model;

using System.Globalization;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOff.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        #region ItemN

        /// <summary>
        /// Adds one unit of the clicked secondary item to the slip. It either creates a new
        /// SlipItem or increments the existing line with the same ItemID, then refreshes totals and
        /// the grid and selects the line it touched. Any exception, including a button name that
        /// does not parse, is written to the log file and shown in a message box.
        /// </summary>
        private void ItemButtonN_Clicked(object sender, RoutedEventArgs e)
        {
            int intButtonIndex;

            try
            {
                // Clears the typed quantity so an earlier number-pad entry does not carry over to
                // this item.
                lblInputCount.Content = "";
                Page_NumberPadForWHAT = 1;  //ItemNumberPad working => but MousClick to ItemButtonN

                // Records that the secondary item panel is the active item source for the rest of
                // the page.
                Page_ItemPanel_Kinds = 1;
                string btnName = (sender as Button).Name.ToString();
                intButtonIndex = 0;
                // The button number starts at the ninth character of the button's name. For
                // example, a name ending in "12" gives 12, which maps to itemButtonNs[11] because
                // the list is zero-based.
                intButtonIndex = Convert.ToInt16(btnName.Substring(8));

                // Rebuilds and highlights the upcharge panels for this button before the slip
                // changes, so the panels match the item being added.
                reorganizeEveryUpchargePanelButtonNs(intButtonIndex);

                #region Find the Selected Item and Make a copy Into Object Parameter::

                // Looks for an existing line with the same ItemID. Find returns the first match,
                // so with duplicate lines only the earliest one is incremented.
                SlipItem objOldSlipItem = slipItems.Find(x => x.ItemID == itemButtonNs[(intButtonIndex - 1)].ItemID);
                SlipItem objNewSlipItem;

                if ((objOldSlipItem == null) || (Page_CopyButtonPressed == true))      //New Item, New order
                {
                    // Builds a fresh line with a new Guid. Its SerialNo is one more than the
                    // current line count, so serials stay consecutive while lines are only
                    // appended.
                    objNewSlipItem = new SlipItem();
                    objNewSlipItem.ID = Guid.NewGuid();
                    objNewSlipItem.SerialNo = slipItems.Count + 1;
                    objNewSlipItem.ItemID = itemButtonNs[(intButtonIndex - 1)].ItemID;
                    objNewSlipItem.ItemDescription = itemButtonNs[(intButtonIndex - 1)].LabelDescription.Text;
                    objNewSlipItem.Quantity = 1;
                    // Pieces and UnitPieces both start at the button's piece count. Later clicks
                    // on the same item add UnitPieces-sized steps to Pieces.
                    objNewSlipItem.Pieces = itemButtonNs[(intButtonIndex - 1)].Pieces;
                    objNewSlipItem.UnitPieces = itemButtonNs[(intButtonIndex - 1)].Pieces;
                    // The price is parsed from the button's price label content, so the label must
                    // hold a decimal string, or Convert.ToDecimal throws into the catch.
                    Decimal sUnitPrice = Convert.ToDecimal(itemButtonNs[(intButtonIndex - 1)].LabelPrice.Content);
                    objNewSlipItem.UnitPrice = sUnitPrice;
                    objNewSlipItem.Subtotal = sUnitPrice;
                    // At creation the whole subtotal counts as non-alteration (SubtotalButAL) and
                    // the alteration part (SubtotalAL) is zero. Alteration clicks later add to
                    // Subtotal and SubtotalButAL together.
                    objNewSlipItem.SubtotalButAL = objNewSlipItem.Subtotal;
                    objNewSlipItem.SubtotalAL = decimal.Zero;
                    // ItemCode comes from the group code of the button's category.
                    // dgInvoice_SelectionChanged tests this code for "W" and "Z".
                    objNewSlipItem.ItemCode = getCurrentGroupCode(itemButtonNs[(intButtonIndex - 1)].CategoryID);
                    objNewSlipItem.intButtonIndex = intButtonIndex;

                    objNewSlipItem.listSlipItemOptions = new List<SlipItemOption>();

                    if (itemButtonNs[(intButtonIndex - 1)].CategoryID == 20) //Additional 2018-11-16
                    {
                        // Category 20 items get a starch option up front, built from the
                        // customer's starch setting and priced at decStarchPrice for one unit.
                        // Because it is the first entry in the new option list, the update branch
                        // below can find it at index 0.
                        SlipItemOption objNewSlipItemOption = new SlipItemOption();
                        objNewSlipItemOption.InvoiceItemID = objNewSlipItem.ID;
                        objNewSlipItemOption.UpchargeGroupCode = "ST";
                        objNewSlipItemOption.Description = getStarchBoxDesc(customer.StarchInfo);
                        objNewSlipItemOption.ItemOptionID = getStarchID(customer.StarchInfo);
                        objNewSlipItemOption.Comment = "";
                        objNewSlipItemOption.IsStarch = true;
                        objNewSlipItemOption.IsAlteration = false;

                        objNewSlipItemOption.UnitPiece = 1;
                        objNewSlipItemOption.UnitPrice = decStarchPrice;
                        objNewSlipItemOption.Quantity = 1;
                        objNewSlipItemOption.CreateDate = DateTime.Now;
                        objNewSlipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                        objNewSlipItemOption.isFuturePrice = false;
                        objNewSlipItemOption.Pieces = 0;

                        // Example: with a unit price of 3.00 and a decStarchPrice of 0.50, the
                        // option subtotal is 0.50, and the item Subtotal and SubtotalButAL both
                        // become 3.50.
                        objNewSlipItemOption.Subtotal = decimal.One * decStarchPrice;

                        objNewSlipItem.Subtotal = objNewSlipItem.Subtotal + objNewSlipItemOption.Subtotal;
                        objNewSlipItem.SubtotalButAL = objNewSlipItem.SubtotalButAL + objNewSlipItemOption.Subtotal;

                        objNewSlipItem.listSlipItemOptions.Add(objNewSlipItemOption);
                    }

                    // FinalPrice is the subtotal less discount plus tax and environmental charge,
                    // using whatever values the new SlipItem holds at this point.
                    // reCalculateDiscountTaxEnv later recomputes these on the same object.
                    objNewSlipItem.FinalPrice = objNewSlipItem.Subtotal - objNewSlipItem.Discount + objNewSlipItem.Tax + objNewSlipItem.Env;
                    slipItems.Add(objNewSlipItem);
                }
                else                                                                                                     //Old Item, Update Order
                {
                    // This is the same object that is stored in slipItems, so every change below
                    // updates the listed line in place.
                    objNewSlipItem = objOldSlipItem;

                    // Each click adds exactly one unit. Pieces grow by the button's piece count,
                    // and Subtotal and SubtotalButAL grow by one unit price.
                    objNewSlipItem.Quantity = objNewSlipItem.Quantity + 1;
                    objNewSlipItem.Pieces = objNewSlipItem.Pieces + itemButtonNs[(intButtonIndex - 1)].Pieces;
                    decimal sbPrice = Convert.ToDecimal(itemButtonNs[(intButtonIndex - 1)].LabelPrice.Content) * 1;
                    objNewSlipItem.Subtotal = objNewSlipItem.Subtotal + sbPrice;
                    objNewSlipItem.SubtotalButAL = objNewSlipItem.SubtotalButAL + sbPrice;
                    objNewSlipItem.SubtotalAL = objNewSlipItem.SubtotalAL + decimal.Zero;

                    int intAddStarchID = 0;
                    decimal shirtStarchPrice = 0;
                    if ((itemButtonNs[(intButtonIndex - 1)].CategoryID == 20)) //First upcharge starch button, shirt gets special starch price
                    {
                        intAddStarchID = getStarchID(customer.StarchInfo);

                        // Takes the starch option at index 0 of the options list, which the
                        // new-item branch puts first. Options added later by
                        // AlterationOption_Clicked are appended after it.
                        SlipItemOption objNewSlipItemOption = objNewSlipItem.listSlipItemOptions[0];
                        // The extra starch charge reuses the price stored on the option, not the
                        // current decStarchPrice. Example: a 3.00 item with 0.50 starch clicked
                        // twice gives starch quantity 2, starch subtotal 1.00 and item Subtotal
                        // 7.00.
                        shirtStarchPrice = objNewSlipItemOption.UnitPrice * 1;
                        objNewSlipItemOption.Quantity = objNewSlipItemOption.Quantity + 1;
                        objNewSlipItemOption.Pieces = 0;
                        objNewSlipItemOption.Subtotal = objNewSlipItemOption.Subtotal + shirtStarchPrice;

                        objNewSlipItem.Subtotal = objNewSlipItem.Subtotal + shirtStarchPrice;
                        objNewSlipItem.SubtotalButAL = objNewSlipItem.SubtotalButAL + shirtStarchPrice;
                    }

                    objNewSlipItem.FinalPrice = objNewSlipItem.Subtotal - objNewSlipItem.Discount + objNewSlipItem.Tax + objNewSlipItem.Env;

                    // Copies FinalPrice into the per-category amount field that matches the
                    // button's category. Category 20 lines whose description contains "SHIRT" also
                    // set ShirtAmount, and any other category sets no amount field.
                    switch (itemButtonNs[(intButtonIndex - 1)].CategoryID)
                    {
                        case 10:
                            objNewSlipItem.DCAmount = objNewSlipItem.FinalPrice;
                            break;
                        case 20:
                            objNewSlipItem.LDAmount = objNewSlipItem.FinalPrice;
                            if (objNewSlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                objNewSlipItem.ShirtAmount = objNewSlipItem.FinalPrice;
                            }
                            break;
                        case 30:
                            objNewSlipItem.ALAmount = objNewSlipItem.FinalPrice;
                            break;
                        case 40:
                            objNewSlipItem.POAmount = objNewSlipItem.FinalPrice;
                            break;
                        case 50:
                            objNewSlipItem.OTAmount = objNewSlipItem.FinalPrice;
                            break;
                    }
                    // Clears the future-price, picture and split flags on the updated line.
                    objNewSlipItem.IsFuturePrice = false;
                    objNewSlipItem.IsPictureTaken = false;
                    objNewSlipItem.IsSplit = false;
                }
                #endregion
                // Marks this line as current so that upcharges added next, such as in
                // AlterationOption_Clicked, attach to it by InvoiceItemID.
                currentSLipItemGUid = objNewSlipItem.ID;

                #region 2. Update Order, regular-->DCtotoal,setting-->Discoint, Tax, Env;=> FinalPrice (Draw them at display------

                // Recomputes discount, tax, environmental charge and final price for the line just
                // added or updated.
                reCalculateDiscountTaxEnv(objNewSlipItem);

                #endregion
                SlipItem temp = new SlipItem();
                temp = objNewSlipItem;
                // Rebuilds the grid from slipItems. The line is then found again by reference, so
                // its new position is known even if the rebuild reorders the list.
                reOrganizeInVoiceGrid();
                // Counts the rows before the matching reference. If the reference is not found,
                // the count ends at slipItems.Count.
                int intCount = 0;
                for (int i = 0; i < slipItems.Count; i++)
                {
                    if (temp == slipItems[i])
                    {
                        break;
                    }
                    intCount = intCount + 1;
                }
                // Selecting the row raises dgInvoice_SelectionChanged, which sets
                // Page_CurrentGridIndex and reloads the panels for this line.
                dgInvoice.SelectedIndex = intCount;
                // Raises the Click event on btnMoreItemCancel so that its handler runs just as it
                // would for a real click.
                btnMoreItemCancel.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - ItemButton_Clicked : " + exc.Message.ToString());
                MessageBox.Show("r - Drop Off - ItemButton_Clicked : " + exc.Message.ToString());
            }
        }



        #endregion
        #region reorganizeEveryUpchargePanelButtonNs

        /// <summary>
        /// Refreshes the upcharge panels for one secondary item button. It resets every upcharge
        /// button list and every item button colour, then, for a positive index, highlights that
        /// button and loads the fabric, miscellaneous, colour, alteration and brand upcharges that
        /// apply to its ItemID.
        /// </summary>
        private void reorganizeEveryUpchargePanelButtonNs(int parButtonIndex)
        {
            try
            {
                #region 1. initializeButtonList for All UpchargePanelButtons

                // All six upcharge button lists are reset first, so a zero or negative index
                // leaves the panels empty as well as unhighlighted.
                initializeFabricUpchargeButton();
                initializeMisceUpchargeButton();
                initializeColorUpchargeButton();
                initializeAlterUpchargeButton();
                initializeOtherUpchargeButton();
                initializeMoreUpchargeButton();

                #endregion
                #region 2. reorganize UpchargePanelButtons based on te item button clicked

                resetItemNButtonColor();

                if (parButtonIndex <= 0)  //Negative Value is to rest every buttons. and Movoement between Grds(the Panel movement causes the reset of buttons.
                {
                    resetItemNButtonColor();
                    return;
                }

                (itemButtonNs[(parButtonIndex - 1)].ButtonControl).Background = System.Windows.Media.Brushes.DarkCyan; //Clicked one has darkcyan color

                #region 2.1 Fabric

                // Each group follows the same order: read the upcharges, filter or reorder them
                // for the item, then bind them to buttons. Assigning before reorganizing would
                // show the unfiltered list.
                readFabricUpcharges();
                reorganizieFabricUpchargeButtonByItem(itemButtonNs[(parButtonIndex - 1)].ItemID);
                assignFabricsToButton();
                #endregion 2.1 Fabric
                #region 2. 2 Miscelleneous

                readMisceUpcharges();
                reorganizieMisceUpchargeButtonByItem(itemButtonNs[(parButtonIndex - 1)].ItemID);
                assignMisceToButton();
               
                #endregion 2. 2 Miscelleneous
                #region 2. 3 Color
                readColorUpcharges();
                reorganizieColorUpchargeButtonByItem(itemButtonNs[(parButtonIndex - 1)].ItemID);
                assignColorToButton();
                #endregion 2. 3 Color
                #region 2. 4 Alteration

                readAlterUpcharges();
                reorganizieAlterUpchargeButtonByItem(itemButtonNs[(parButtonIndex - 1)].ItemID);
                assignAltersToButton();
                #endregion 2. 4 Alteration
                #region 2. 5 Brand
                readBrandUpcharges();
                reorganizieBrandUpchargeButtonByItem(itemButtonNs[(parButtonIndex - 1)].ItemID);
                assignBrandsToButton();
                #endregion 2. 5 Brand

                #endregion
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile("R - Drop Off - reorganizeEveryUpchargePanelButtonNs : " + exc.Message.ToString());
                MessageBox.Show("R - Drop Off - reorganizeEveryUpchargePanelButtonNs : " + exc.Message.ToString());
            }
        }
        #region resetItemNButtonColor

        /// <summary>
        /// Paints the first 54 secondary item buttons WhiteSmoke. This relies on itemButtonNs
        /// holding at least 54 entries; otherwise the index error is logged and shown, and buttons
        /// after the failing index stay as they were.
        /// </summary>
        private void resetItemNButtonColor()
        {
            try
            {
                for (int i = 0; i < 54; i++)
                {
                    (itemButtonNs[i].ButtonControl).Background = System.Windows.Media.Brushes.WhiteSmoke;
                }
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile("R -Drop Off - resetItemButtonColor : " + exc.Message.ToString());
                MessageBox.Show("R -Drop Off - resetItemButtonColor : " + exc.Message.ToString());
            }
        }
        #endregion


        #endregion

        #region btnMoreMore_Click

        /// <summary>
        /// Redraws the "more" upcharge buttons for the active upcharge group at its current page
        /// number. Mode 0, and any mode outside 1 to 5 (including 6), does nothing here.
        /// </summary>
        private void btnMoreMore_Click(object sender, RoutedEventArgs e)
        {
            switch (Page_MoreUpchargeMode)
            {
                case 0:
                    return;
                case 1:
                    assignFabricsToMoreButton(intFabricCurrentPageNo);
                    break;
                case 2:
                    assignColorsToMoreButton(intColorCurrentPageNo);
                    break;
                case 3:
                    assignMiscesToMoreButton(intMisceCurrentPageNo);
                    break;
                case 4:
                    assignAltersToMoreButton(intAlterCurrentPageNo);
                    break;
                case 5:
                    assignBrandsToMoreButton(intBrandCurrentPageNo);
                    break;
            }
        }
        #endregion


        #region GetHolidays

        /// <summary>
        /// Returns three holiday dates for the given year, each found by weekday rules rather than
        /// a fixed day.
        /// </summary>
        private HashSet<DateTime> GetHolidays(int year)
        {
            HashSet<DateTime> result = new HashSet<DateTime>();

            // Walks back from the last day of May to the nearest Monday, giving the last Monday in
            // May. For example, if day 31 is a Wednesday, the loop steps back two days to day 29.
            DateTime holiday = new DateTime(year, 5, 31);
            System.DayOfWeek day = holiday.DayOfWeek;
            while (day != System.DayOfWeek.Monday)
            {
                holiday = holiday.AddDays(-1);
                day = holiday.DayOfWeek;
            }
            result.Add(holiday.Date);

            // Walks forward from the first day of September to the first Monday.
            holiday = new DateTime(year, 9, 1);
            day = holiday.DayOfWeek;
            while (day != System.DayOfWeek.Monday)
            {
                holiday = holiday.AddDays(1);
                day = holiday.DayOfWeek;
            }
            result.Add(holiday.Date);

            // Lists the Thursdays among days 1 to 30 of November and takes the fourth one
            // (ElementAt(3) is zero-based). Any 30-day span holds at least four Thursdays, so that
            // element exists.
            int thursdayInNov =
                Enumerable.Range(1, 30).Where(dayOfMonth => new DateTime(year, 11, dayOfMonth).DayOfWeek == System.DayOfWeek.Thursday)
                          .ElementAt(3);
            holiday = new DateTime(year, 11, thursdayInNov);
            result.Add(holiday.Date);

            return result;
        }
        #endregion




        /// <summary>
        /// Syncs page state with the selected invoice row and chooses the panel for it. Ordinary
        /// item lines reload their upcharge buttons and the "more" panel. By-pound lines also open
        /// the wash-and-fold panel. Function mode (Page_MoreUpchargeMode 6) shows the function
        /// buttons instead.
        /// </summary>
        private void dgInvoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A negative index means nothing is selected, for example while the grid is rebuilt.
            // In that case the handler leaves Page_CurrentGridIndex unchanged and exits.
            if (dgInvoice.SelectedIndex >= 0)
                Page_CurrentGridIndex = dgInvoice.SelectedIndex;
            else
                return;

            try
            {
                // The typed quantity is cleared only when the selection moves to a different row,
                // so reselecting the same row keeps it.
                if (mySelectionIndex != dgInvoice.SelectedIndex)
                {
                    lblInputCount.Content = "";
                    mySelectionIndex = dgInvoice.SelectedIndex;
                }

                if (dgInvoice.SelectedIndex >= 0)
                {

                    // Only a direct grid click opens the wash-and-fold panel. When
                    // boEnterItemClicked is set, the item was entered through another path and the
                    // panel is not reloaded here.
                    if (!boEnterItemClicked) //just clicked on the grid
                    {

                        if (slipItems[mySelectionIndex].ItemCode.Contains("W"))
                        {
                            reassignWashNfoldPanel();
                            boWashFoldSelectedInGrid = true;
                        }
                    }

                    // Finds the selected item's position in _itemsByGroup. If there is no match,
                    // ci ends at _itemsByGroup.Count and the ci > 19 branch below applies.
                    int ci = 0;
                    for (; ci < _itemsByGroup.Count; ci++)
                    {
                        if (_itemsByGroup[ci].ItemID == slipItems[Page_CurrentGridIndex].ItemID)
                            break;
                    }
                    // Null if no category-"20" item contains SHIRT.
                    var shirtStarchPrice = _itemsByGroup.Where(item => item.CategoryID == "20" && item.Description.ToUpper().Contains("SHIRT")).OrderBy(item => item.DisplayOrder).FirstOrDefault();

                    // Updates the current line id before the empty-item check, so even a
                    // placeholder row with ItemID -1 becomes the target for later upcharge clicks.
                    currentSLipItemGUid = slipItems[Page_CurrentGridIndex].ID;

                    if (slipItems[Page_CurrentGridIndex].ItemID == -1) return; // empty item


                    // Lines whose ItemCode is exactly "W", and every line in mode 6, skip the
                    // upcharge panels and get the function buttons. Codes that only contain "W"
                    // still take the button path below.
                    if ((Page_MoreUpchargeMode != 6) && slipItems[Page_CurrentGridIndex].ItemCode != "W")
                    {// button mode

                        // Lines at the first 20 positions of _itemsByGroup, plus shirt lines
                        // entered from button index 7, reload through
                        // reorganizeEveryUpchargePanelButtons. Later positions use the
                        // secondary-button version further down.
                        if ((ci <= 19) ||
                            ((slipItems[Page_CurrentGridIndex].intButtonIndex == 7) &&
                             slipItems[Page_CurrentGridIndex].ItemDescription.ToUpper().Contains("SHIRT"))
                           )
                        {
                            // Lines with ItemID 999999 or 999998 leave the upcharge panels as they
                            // are.
                            if ((slipItems[Page_CurrentGridIndex].ItemID != 999999)
                                && (slipItems[Page_CurrentGridIndex].ItemID != 999998))
                            {
                                reorganizeEveryUpchargePanelButtons(slipItems[Page_CurrentGridIndex].intButtonIndex);
                                this.reorganizeMorePanelButtons();
                            }
                        }
                        else if (
                                (ci > 19) &&
                                (slipItems[Page_CurrentGridIndex].ItemCode != "Z") &&
                                (slipItems[Page_CurrentGridIndex].ItemID != 999999) &&
                                (slipItems[Page_CurrentGridIndex].ItemID != 999998))
                        {
                            // Lines past position 19 with ItemCode other than "Z" reload through
                            // the secondary-button routine, using the button index stored on the
                            // line when it was created.
                            reorganizeEveryUpchargePanelButtonNs(slipItems[Page_CurrentGridIndex].intButtonIndex);
                            this.reorganizeMorePanelButtons();
                        }
                    }
                    else //(UpchargeMode == 6 & selection in grid)
                    {
                        // The -9 argument is passed exactly as reorganizeMorePanelButtons passes
                        // it for mode 6.
                        assignFunctionsToMoreButton(-9);
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile("DropOff-dgInvoice_SelectionChanged() : " + exc.Message.ToString());
                MessageBox.Show("DropOff-dgInvoice_SelectionChanged() : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the selected by-pound line into the wash-and-fold panel. It reselects the by-pound
        /// type, restores the weight from the line's Comment, recomputes the price, rebuilds the
        /// option list and the wash-and-fold comment, and then shows the panel. Any exception is
        /// shown in full in a message box and is not written to the log file.
        /// </summary>
        private void reassignWashNfoldPanel()
        {
            try
            {
                // Reloads the by-pound types, upcharges and colours so the panel reflects current
                // data before the line is mapped onto it.
                readByPoundFromDB();
                readByPoundUpchargeFromDB();
                readByPoundColorFromColors();
                // The list view is unbound before byPoundItems is cleared and refilled, and it is
                // bound again only when the line has options.
                lvByPound.ItemsSource = null;
                byPoundItems.Clear();

                int intCurrentItemOnGrid = dgInvoice.SelectedIndex;
                SlipItem item = slipItems[intCurrentItemOnGrid];
                #region --NEW---6/20/17--
                // Finds the by-pound type whose ItemID matches the line. The combo box index is
                // assumed to match the byPounds index.
                int iw = 0;
                for (iw = 0; iw < cboByPound.Items.Count; iw++)
                {
                    if (byPounds[iw].ItemID == item.ItemID)
                        break;
                    else
                        continue;
                }
                cboByPound.SelectedIndex = iw;
                #endregion 

                // The line's Comment holds the weight for by-pound items. A non-numeric comment
                // makes the Convert.ToDecimal call below throw into the catch.
                txtByPound.Text = item.Comment;

                decimal decCurrentWeight = Convert.ToDecimal(txtByPound.Text);
                decimal decCurrentUpTo = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs);
                // A weight of zero is priced at 0.00. A weight below the UpTolbs threshold pays
                // only the flat UpToPrice.
                if (decCurrentWeight == 0)
                {
                    txtByPoundPrice.Text = "0.00";
                    txtByPoundTotal.Text = txtByPoundPrice.Text;
                }
                else if (decCurrentWeight < decCurrentUpTo)
                {
                    txtByPoundPrice.Text = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice).ToString("0.00", CultureInfo.InvariantCulture);
                    txtByPoundTotal.Text = txtByPoundPrice.Text;
                }
                else
                {
                    // At or above the threshold, the extra weight is charged at AdditionalPrice on
                    // top of UpToPrice. Example: threshold 10, flat price 15.00, extra rate 1.50
                    // and weight 12 give 15.00 + 2 × 1.50 = 18.00. A weight exactly at the
                    // threshold adds nothing and pays 15.00.
                    decimal decAdditionalWeight = decCurrentWeight - decCurrentUpTo;
                    decimal decAdditionalPrice = decAdditionalWeight * Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice);
                    decimal decCurrentPrice = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice) + decAdditionalPrice;
                    txtByPoundPrice.Text = decCurrentPrice.ToString("0.00", CultureInfo.InvariantCulture);
                    txtByPoundTotal.Text = txtByPoundPrice.Text;
                }

                // A line with no options leaves the list view unbound and skips calculateWFTotal.
                if (item.listSlipItemOptions.Count > 0)
                {
                    for (int k = 0; k < item.listSlipItemOptions.Count; k++)
                    {
                        ByPoundItem byPoundItem = new ByPoundItem();
                        byPoundItem.Id = item.listSlipItemOptions[k].ItemOptionID.ToString();
                        // Options with an ItemOptionID of -1 or higher become visible rows priced
                        // at their stored subtotal. Lower ids carry the wash-and-fold comment text
                        // instead.
                        if (item.listSlipItemOptions[k].ItemOptionID > -2) //when WF modified
                        {
                            byPoundItem.Description = item.listSlipItemOptions[k].Description;
                            byPoundItem.Price = Convert.ToDecimal(item.listSlipItemOptions[k].Subtotal).ToString("0.00", CultureInfo.InvariantCulture);
                            // ExtraPieces works as a print flag: "0" for options that print their
                            // price (comment "PrintPrice" or empty), "-99" for "NoPrintPrice" or
                            // id -1. Any other comment leaves ExtraPieces as the new ByPoundItem
                            // holds it.
                            if (Convert.ToString(item.listSlipItemOptions[k].Comment) == "PrintPrice" ||
                                Convert.ToString(item.listSlipItemOptions[k].Comment) == "")
                            {
                                byPoundItem.ExtraPieces = "0";
                            }
                            else if (Convert.ToString(item.listSlipItemOptions[k].Comment) == "NoPrintPrice" ||
                                     Convert.ToInt32(item.listSlipItemOptions[k].ItemOptionID) == -1)
                            {
                                byPoundItem.ExtraPieces = "-99";
                            }
                            byPoundItems.Add(byPoundItem);
                        }
                        else //nItemOption = -2 : WComment, -9 Washed color
                        {
                            // When several such options exist, the description of the last one is
                            // the one left in the comment box.
                            this.txtWFComment.Text = item.listSlipItemOptions[k].Description;
                        }
                    }
                    lvByPound.ItemsSource = byPoundItems;
                    calculateWFTotal();
                }

                // Moves the panel into view. hideEveryGrid hides it and moves it off-screen again,
                // and it also disables btnP, which is enabled here.
                grdWF.Margin = new Thickness(395, 63, 0, 0); ;
                grdWF.Visibility = Visibility.Visible;
                btnP.IsEnabled = true;
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Redraws the "more" buttons for whichever upcharge group is active, at that group's
        /// current page. It matches btnMoreMore_Click except that mode 6 shows the function
        /// buttons.
        /// </summary>
        private void reorganizeMorePanelButtons()
        {
            switch (Page_MoreUpchargeMode)
            {
                case 0:
                    return;
                case 1:
                    assignFabricsToMoreButton(intFabricCurrentPageNo);
                    break;
                case 2:
                    assignColorsToMoreButton(intColorCurrentPageNo);
                    break;
                case 3:
                    assignMiscesToMoreButton(intMisceCurrentPageNo);
                    break;
                case 4:
                    assignAltersToMoreButton(intAlterCurrentPageNo);
                    break;
                case 5:
                    assignBrandsToMoreButton(intBrandCurrentPageNo);
                    break;
                case 6:
                    assignFunctionsToMoreButton(-9);
                    break;
            }
        }

        /// <summary>
        /// Shows the customer's popup and invoice notes, plus the visit count when a coupon
        /// counting plan is set. It then stores the visit number the dialog returns.
        /// </summary>
        private void PopupNote()
        {
            try
            {
                // g_CouponCountMethod 
                // *** A10 Plan :  Only "Finished customers" will be counted 
                // *** A1 Plan  : All customers will be counted
                // *** B (schedule) Plan  : BackWash Customer  controlled by customer
                // *** N Plan  : Jobe Family Washes for 'N' times controlled by Option

                // nPopVisitTime 
                //- A10 plan only : y/10 cycle time for count : it starts 1 if first at the beginning, go 1 till 10 and goes 1 again.
                //- A1 plan only : real count of visit by customer  (in other plns, it will be 0)

                if ((customer.PopupNote == "") && (customer.InvoiceNote == "") && (Common.Options.CouponCountMethod == "0"))
                {
                    // Nothing to show: both notes are empty and no counting plan is active.
                    return;
                }
                else if (customer.PopupNote.Length < 3 && (customer.InvoiceNote.Length) < 3 && Common.Options.CouponCountMethod != "A10")
                {
                    // When neither note has at least three characters, the dialog is skipped,
                    // except under the A10 plan, where it still opens so the visit cycle can be
                    // counted.
                    return;
                }

                // Any counting plan uses dlgPopupNote2, which also takes the customer and employee
                // names. Its result sets both the regular and the family-wash visit counters.
                if (Common.Options.CouponCountMethod != "0")
                {
                    MainModule.Drop.dlgPopupNote2 PopupNote = new MainModule.Drop.dlgPopupNote2();
                    PopupNote.CustomerName = customer.LastName;
                    PopupNote.EmployeeName = this.getEmployeeName();
                    PopupNote.StrInvoice = customer.InvoiceNote;
                    PopupNote.StrPopup = customer.PopupNote;
                    PopupNote.StrVisitCount = this.getVisitTimes();  // real count of visit
                    PopupNote.CustomerID = customer.ID;
                    PopupNote.ShowDialog();

                    // This value replaces the one getVisitTimes stored just before the dialog
                    // opened.
                    this.page_ThisVisitTimes = PopupNote.ResetedVisitNo; //"X/Y" or -1(NOT Finished for A10 Plan):: set visit No = Visitcount% 10
                    this.page_FamilyWashVisitTimes = PopupNote.ResetedVisitNo;
                }
                else
                {
                    // Without a counting plan, the simpler dialog only updates page_ThisVisitTimes
                    // and leaves page_FamilyWashVisitTimes unchanged.
                    MainModule.Drop.dlgPopupNote PopupNote = new MainModule.Drop.dlgPopupNote();
                    PopupNote.StrInvoice = customer.InvoiceNote;
                    PopupNote.StrPopup = customer.PopupNote;
                    PopupNote.StrVisitCount = this.getVisitTimes();  // real count of visit
                    PopupNote.CustomerID = customer.ID;
                    PopupNote.ShowDialog();
                    this.page_ThisVisitTimes = PopupNote.ResetedVisitNo; //"X/Y" or -1(NOT Finished for A10 Plan):: set visit No = Visitcount% 10
                }
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile("Drop Off-PopupNote() : " + exc.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-PopupNote() : " + exc.Message.ToString());
            }
        }
        /// <summary>
        /// Builds the "visits/cycle" text for A-type counting plans. Any other plan returns "0/0".
        /// The cycle length is the part of the method code after "A", so "A10" gives "10".
        /// </summary>
        private string getVisitTimes()
        {
            string strReturn = "0/0";

            if ((Common.Options.CouponCountMethod != "0") && (Common.Options.CouponCountMethod.Substring(0, 1) == "A"))
            {
                string strCouponCountNo = Common.Options.CouponCountMethod.Substring(1);
                // In edit mode the stored count IntCom2 is shown unchanged. A new drop-off shows
                // the visit that is about to happen. Example: IntCom2 = 3 under A10 gives "3/10"
                // when editing and "4/10" for a new drop-off.
                if (this.Page_boEditMode == true)
                {
                    strReturn = (customer.IntCom2).ToString() + "/" + strCouponCountNo;
                }
                else
                {
                    strReturn = (customer.IntCom2 + 1).ToString() + "/" + strCouponCountNo;
                }
                // Stores the visit count from before this visit and writes it to the history file
                // with code 101 for the customer and invoice.
                this.page_ThisVisitTimes = customer.IntCom2;
                GlobalModules.writeHistoryToFile(101, "VistCount  - Name : " + customer.LastName + ", Invoice Nos : " + Page_invoiceNo.ToString() + ", OLD # : " + customer.IntCom2.ToString());
            }
            return strReturn;
        }

        /// <summary>
        /// Reads the newest active card token row for Page_customerID over its own connection built
        /// from connectionString. It returns Token1 followed by Token2, trimmed, or an empty string
        /// when the customer has no active row.
        /// </summary>
        private string getTokenNo_OLD()
        {
            string strReturn = "";

            SqlConnection con = new SqlConnection(this.connectionString);
            SqlCommand cmd = new SqlCommand("Select * From CCToken where ( CustomerID = @CustomerID) and ( Active = 'True' ) order by CreatedDate Desc;", con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@CustomerID", Page_customerID);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            // SqlDataAdapter.Fill opens a closed connection itself and closes it again afterwards,
            // so there is no explicit Open call.
            da.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                strReturn = Convert.ToString(ds.Tables[0].Rows[0]["Token1"]);
                strReturn = strReturn + Convert.ToString(ds.Tables[0].Rows[0]["Token2"]);
            }
            con.Close();
            return strReturn.Trim();
        }

        /// <summary>
        /// Reads the newest active card token row for Page_customerID over the shared connection
        /// conNew. It stores the customer key, both tokens and the expiry date in page fields, and
        /// returns Token1 trimmed.
        /// </summary>
        private string getTokenNo()
        {
            string strReturn = "";

            SqlCommand cmd = new SqlCommand("Select * From CCToken where ( CustomerID = @CustomerID) and ( Active = 'True' ) order by CreatedDate Desc;", this.conNew);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@CustomerID", Page_customerID);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // These fields are written only when a row exists. With no active token they keep
                // their earlier values, and the method returns an empty string.
                this.customerProfileId = Convert.ToString(ds.Tables[0].Rows[0]["CustomerKey"]);
                this.customerPaymentProfileId = Convert.ToString(ds.Tables[0].Rows[0]["Token1"]);
                this.customerShippingProfileID = Convert.ToString(ds.Tables[0].Rows[0]["Token2"]);               
                this.cardExpDate= Convert.ToString(ds.Tables[0].Rows[0]["Exp"]);
                strReturn = customerPaymentProfileId;
            }
            return strReturn.Trim();
        }


        /// <summary>
        /// Appends a count in parentheses to the pickup button caption. The count covers the
        /// customer's final, non-voided invoices that still have a balance (excluding payment type
        /// 10) or have no pickup date. Any error is shown in a message box.
        /// </summary>
        private void checkPickupInvoice()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("Select count(*) as PickupInvoice From Invoice where "
                                                + " ( " 
                                                    + " CustomerID = @CustomerID"
                                                    + " And " 
                                                    + " FinalVersion = 'True' And Voided = 'False' and " 
                                                    + " ( "  
                                                    + " ( Balance > 0 AND PAYMENTTYPE != 10 )  " //Not fully paid sho must not be drop off!!
                                                    + " or " 
                                                    + " PickupDate is null "
                                                    + "   ) "
                                                    + "   ) ", this.conNew);

                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@CustomerID", Page_customerID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                // COUNT(*) returns one row even when nothing matches, so this branch normally runs
                // and may append "(0)".
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The count is appended to whatever the caption already holds, so each call
                    // adds another "(n)". The caption has to be reset before this method is called
                    // again.
                    btnPickup.Content = btnPickup.Content?.ToString() + "(" + Convert.ToString(ds.Tables[0].Rows[0]["PickupInvoice"]) + ")";
                }
                else
                {
                    btnPickup.Content = btnPickup.Content?.ToString() + "(0)";
                }
            }
            catch (Exception exc)
            {
               System.Windows.MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Hides the discount, total-discount, prepay, wash-and-fold and more-item panels by moving
        /// them off to fixed margins. It also clears the discount inputs, leaves number-pad mode,
        /// disables btnP, and restores the grid height and the "more" panel position.
        /// </summary>
        private void hideEveryGrid()
        {
            grdDiscount.Margin = new Thickness(1088, 298, -463, 0);
            grdDiscount.Visibility = Visibility.Hidden;
            txtItemDC.Text = "";

            grdTotalDiscount.Margin = new Thickness(1205, 366, -623, -66);
            grdTotalDiscount.Visibility = Visibility.Hidden;
            txtItemDCTotal.Text = "";

            grdPrePay.Margin = new Thickness(223, 770, 0, -470);
            grdPrePay.Visibility = Visibility.Hidden;

            grdWF.Margin = new Thickness(323, 1040, 0, -544);
            grdWF.Visibility = Visibility.Hidden;

            // Zero means the number pad is not tied to any panel. ItemButtonN_Clicked sets it to
            // 1.
            Page_NumberPadForWHAT = 0;
            btnP.IsEnabled = false;
            grdMoreItem.Margin = new Thickness(322, 766, 0, 731);
            grdMoreItem.Visibility = Visibility.Hidden;

            dgInvoice.Height = 511;
            grdMore.Margin = new Thickness(2, 767, 0, -422);
        }

        /// <summary>
        /// When the grid's row containers change, moves keyboard focus onward from the row of the
        /// last item.
        /// </summary>
        private void dgInvoiceItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // ContainerFromIndex returns null while that row has not been generated yet, which the
            // null check covers.
            DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
            if (row != null)
            {
                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        #region AlterationOPtion_Clicked

        /// <summary>
        /// Adds one unit of the clicked alteration upcharge to the selected invoice line. If the
        /// line already has that upcharge, its quantity is raised and its subtotal recomputed; the
        /// line's subtotals grow by one unit price. The grid is then rebuilt and the same row
        /// reselected. With no row selected, the -1 index throws into the catch, which logs and
        /// shows the error.
        /// </summary>
        private void AlterationOption_Clicked(object sender, RoutedEventArgs e)
        {
            int intButtonIndex;
            int intItemOptionID; //upcharge id (startch or shirt starch, collar)
            int step = 1;

            int intCount = dgInvoice.SelectedIndex;
            try
            {
                string btnName = (sender as Button).Name.ToString();
                // The first eight characters of the button name pick the upcharge group, and the
                // rest is the one-based button number in itemAlterButtons.
                string btnPrefix = btnName.Substring(0, 8);
                string sUpchargeGroupCode = "";
                intItemOptionID = 0;
                string sDescription = "";
                decimal sUnitPrice = 0;
                bool boIsStarch = false;
                int intUnitPiece = 0;
                Page_OneCopyFlag = false;
                intCount = dgInvoice.SelectedIndex;
                #region select Up charge clicked

                SlipItemOption objNewSlipItemOption = null;
                if (btnPrefix == "btnAlter")
                {
                    intButtonIndex = Convert.ToInt16(btnName.Substring(8));

                    // Searches the selected line's existing options for this upcharge id, so a
                    // repeated click updates that option instead of adding a second one.
                    objNewSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemAlterButtons[(intButtonIndex - 1)].UpchargeID);

                    sUpchargeGroupCode = "AL";
                    intItemOptionID = itemAlterButtons[(intButtonIndex - 1)].UpchargeID;
                    sDescription = itemAlterButtons[(intButtonIndex - 1)].LabelDescription.Text;
                    sUnitPrice = Convert.ToDecimal(itemAlterButtons[(intButtonIndex - 1)].LabelPrice.Content);
                    // The chained assignment sets both the button's ExtraPieces and intUnitPiece
                    // to 0, so alteration clicks add no pieces to the option or the line.
                    intUnitPiece = itemAlterButtons[(intButtonIndex - 1)].ExtraPieces = 0;
                }
                #endregion
                #region Make Object to add in a slip
                // A new option links to the line through currentSLipItemGUid, which
                // ItemButtonN_Clicked and dgInvoice_SelectionChanged set.
                if (objNewSlipItemOption == null)
                {
                    step = 1;
                    objNewSlipItemOption = new SlipItemOption();
                    objNewSlipItemOption.InvoiceItemID = currentSLipItemGUid;
                    objNewSlipItemOption.UpchargeGroupCode = sUpchargeGroupCode;
                    objNewSlipItemOption.Description = sDescription;
                    objNewSlipItemOption.ItemOptionID = intItemOptionID;
                    objNewSlipItemOption.Comment = "";
                    objNewSlipItemOption.IsStarch = boIsStarch;

                    objNewSlipItemOption.UnitPiece = intUnitPiece;
                    objNewSlipItemOption.UnitPrice = sUnitPrice;
                    objNewSlipItemOption.CreateDate = DateTime.Now;
                    objNewSlipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                    objNewSlipItemOption.isFuturePrice = false;

                    objNewSlipItemOption.Quantity = step;
                    objNewSlipItemOption.Pieces = intUnitPiece * step;

                    objNewSlipItemOption.Subtotal = sUnitPrice * step;
                }
                else
                {
                    step = 1;
                    objNewSlipItemOption.Quantity = objNewSlipItemOption.Quantity + step;
                    objNewSlipItemOption.Pieces = objNewSlipItemOption.Pieces + intUnitPiece * step;
                    // The subtotal is recomputed from quantity, not accumulated. Example: a unit
                    // price of 8.00 clicked twice gives quantity 2 and subtotal 16.00.
                    objNewSlipItemOption.Subtotal = sUnitPrice * objNewSlipItemOption.Quantity;
                }
                #endregion

                #region Add to current slip
                // The last row and any other selected row are updated the same way. The last row
                // is reached through LastOrDefault, and the others through the selected index.
                if (dgInvoice.SelectedIndex == (slipItems.Count - 1))
                {
                    #region Get Latest Invoice
                    SlipItem objLastSlipItem = slipItems.LastOrDefault();
                    decimal amt = sUnitPrice * step;
                    int pc = intUnitPiece * step;
                    // The line's Subtotal and SubtotalButAL both grow by one unit price, and its
                    // pieces grow by zero.
                    objLastSlipItem.Subtotal = objLastSlipItem.Subtotal + amt;
                    objLastSlipItem.SubtotalButAL = objLastSlipItem.SubtotalButAL + amt;
                    objLastSlipItem.Pieces = objLastSlipItem.Pieces + pc;
                    #endregion
                    if (objLastSlipItem.listSlipItemOptions.Count == 0)
                    {
                        objLastSlipItem.listSlipItemOptions.Add(objNewSlipItemOption);
                    }
                    else
                    {
                        // Adds the option if the line has no option with this id yet. Otherwise it
                        // copies the new quantity and subtotal onto the option that is already
                        // there.
                        SlipItemOption tt = objLastSlipItem.listSlipItemOptions.Where(x => x.ItemOptionID == intItemOptionID).FirstOrDefault();
                        if (tt == null)
                        {
                            objLastSlipItem.listSlipItemOptions.Add(objNewSlipItemOption);
                        }
                        else
                        {
                            tt.Quantity = objNewSlipItemOption.Quantity;
                            tt.Subtotal = objNewSlipItemOption.Subtotal;
                        }

                    }
                }
                else
                {
                    // Same update as the last-row branch, applied to the selected line by its
                    // index.
                    SlipItem objLastSlipItem = slipItems[dgInvoice.SelectedIndex];
                    decimal amt = sUnitPrice * step;
                    int pc = intUnitPiece * step;
                    objLastSlipItem.Subtotal = objLastSlipItem.Subtotal + amt;
                    objLastSlipItem.SubtotalButAL = objLastSlipItem.SubtotalButAL + amt;
                    objLastSlipItem.Pieces = objLastSlipItem.Pieces + pc;
                    if (objLastSlipItem.listSlipItemOptions.Count == 0)
                    {
                        objLastSlipItem.listSlipItemOptions.Add(objNewSlipItemOption);
                    }
                    else
                    {
                        SlipItemOption tt = objLastSlipItem.listSlipItemOptions.Where(x => x.ItemOptionID == intItemOptionID).FirstOrDefault();
                        if (tt == null)
                        {
                            objLastSlipItem.listSlipItemOptions.Add(objNewSlipItemOption);
                        }
                        else
                        {
                            tt.Quantity = objNewSlipItemOption.Quantity;
                            tt.Subtotal = objNewSlipItemOption.Subtotal;
                        }
                    }
                }
                #endregion

                // The index is captured before the grid is rebuilt, so the same row can be
                // selected again and scrolled into view afterwards.
                reOrganizeInVoiceGrid();
                dgInvoice.SelectedIndex = intCount;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile("Drop Off - AlterationOption_Clicked : " + exc.Message.ToString());
                MessageBox.Show("Drop Off - AlterationOption_Clicked : " + exc.Message.ToString());
            }
        }
        #endregion

    }
}
