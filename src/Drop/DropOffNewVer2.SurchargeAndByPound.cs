/*
 * Rebuilds the drop-off invoice from the slip item list and refreshes the grid rows and both sets
 * of total labels. One pass adds a same-day surcharge and the other clears discounts, and both
 * recompute each item's tax by its service letter. Both passes clear gridItems and walk slipItems
 * in order, writing Upcharge, Discount, Tax and FinalPrice back onto each SlipItem, so the next
 * pass starts from those stored values. A by-pound panel prices a weight from the selected
 * byPounds tier as it is typed, and its OK button appends the result as a new slip item. Other
 * handlers move group 2 and environmental charges to the end of the list, zero the customer's
 * discounts, open the pickup view and recolor the delivery button.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MainModule.Common;
using MainModule.Model;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.Data.OleDb;
using System.Printing;
using System.Management;
using System.Media;
using System.Globalization;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        #region functions

        /// <summary>
        /// Adds the same-day surcharge to every slip item, recomputes each item's tax and final
        /// price, and rebuilds the grid rows, the totals and the same-day total in
        /// Page_SameDayAmount.
        /// </summary>
        private void reOrganizeInVoiceSurchargePercentAndGrid()
        {
            try
            {
                // Counts pieces, not quantity: it sums item.Pieces for the total-pieces label.
                int i = 0;
                decimal decSubtotal = 0, decSurCharge = 0, decDiscount = 0, decTotalAmt = 0, decTax = 0, decTotalSurchargeAmt = 0;
                // The grid rows are rebuilt from scratch on every call, so the rows always follow
                // the current order of slipItems.
                gridItems.Clear();

                resetTotalLabels();

                foreach (SlipItem item in slipItems)
                {
                    MainModule.Model.GridItem gridItem = new MainModule.Model.GridItem();
                    // The trailing newline puts the option text built below on a second line of
                    // the same cell.
                    gridItem.Description = item.ItemDescription + Environment.NewLine;
                    gridItem.Quantity = item.Quantity.ToString();

                    //Start Sameday%
                    decimal sameDayAmount = 0;

                    // Option 1 is a percentage of the item subtotal. For example, a subtotal of
                    // 40.00 and a value of 10 gives 40 * 0.10 = 4.00.
                    if (MainModule.Common.Options.SameDayOption == 1)
                    {
                        sameDayAmount = item.Subtotal * (MainModule.Common.Options.SameDaySurchargeValue * (Convert.ToDecimal(0.01)));
                    }
                    else if (MainModule.Common.Options.SameDayOption == 2)
                    {
                        // Option 2 is an amount per piece: the value times the quantity. For
                        // example, a value of 2 and a quantity of 3 gives 6.00. Any other option
                        // value leaves the surcharge at 0.
                        sameDayAmount = MainModule.Common.Options.SameDaySurchargeValue * item.Quantity;
                    }

                    // Each item's amount is rounded before it is summed, so the page total is the
                    // sum of the rounded per-item amounts.
                    sameDayAmount = Math.Round(sameDayAmount, 2);
                    decTotalSurchargeAmt = decTotalSurchargeAmt + sameDayAmount;
                    // The surcharge is added to whatever upcharge the item already carries, so
                    // each call of this method adds it again.
                    item.Upcharge = item.Upcharge + sameDayAmount;
                    //End Sameday%

                    if (item.ItemCode.Contains('D'))
                    {
                        // The else-if chain means only the first matching letter, checked in the
                        // order D, L, P, O, picks the tax category. Here category 0 taxes the
                        // service subtotal less the discount plus the upcharge. For example, 20.00
                        // - 2.00 + 1.00 = 19.00 at a rate of 8 gives tax 1.52, and FinalPrice is
                        // SubtotalAL + 19.00 + 1.52.
                        decimal decAfterUpcharge = (item.SubtotalButAL - item.Discount + item.Upcharge) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
                        decAfterUpcharge = Math.Round(decAfterUpcharge, 2);
                        item.Tax = decAfterUpcharge;
                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount + item.Upcharge) + decAfterUpcharge;
                    }

                    else if (item.ItemCode.Contains('L'))
                    {
                        // Same calculation as the 'D' branch, using the rate of category index 1.
                        decimal decAfterUpcharge = (item.SubtotalButAL - item.Discount + item.Upcharge) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
                        decAfterUpcharge = Math.Round(decAfterUpcharge, 2);
                        item.Tax = decAfterUpcharge;
                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount + item.Upcharge) + decAfterUpcharge;
                    }

                    else if (item.ItemCode.Contains('P'))
                    {
                        // 'P' uses category index 3, not 2. Index 2 is the alteration category
                        // used in the 'A' block below.
                        decimal decAfterUpcharge = (item.SubtotalButAL - item.Discount + item.Upcharge) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
                        decAfterUpcharge = Math.Round(decAfterUpcharge, 2);
                        item.Tax = decAfterUpcharge;
                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount + item.Upcharge) + decAfterUpcharge;
                    }

                    else if (item.ItemCode.Contains('O'))
                    {
                        // 'O' uses category index 4. An item with none of D, L, P, O or A keeps
                        // the Tax and FinalPrice it already had.
                        decimal decAfterUpcharge = (item.SubtotalButAL - item.Discount + item.Upcharge) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                        decAfterUpcharge = Math.Round(decAfterUpcharge, 2);
                        item.Tax = decAfterUpcharge;
                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount + item.Upcharge) + decAfterUpcharge;
                    }

                    // This is a separate if rather than an else-if, so an item can carry both a
                    // service letter and 'A'. The alteration tax is added to the service tax set
                    // above; an 'A'-only item starts from zero tax. FinalPrice is rebuilt from the
                    // combined tax.
                    if (item.ItemCode.Contains('A'))
                    {
                        // The alteration tax uses category index 2 on SubtotalAL. The discount and
                        // upcharge enter this base only when no service branch above has taxed them.
                        decimal decAfterUpchargeForAlteration = (item.SubtotalAL + (item.ItemCode.IndexOfAny(new[] { 'D', 'L', 'P', 'O' }) >= 0 ? 0 : item.Upcharge - item.Discount)) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
                        decAfterUpchargeForAlteration = Math.Round(decAfterUpchargeForAlteration, 2);
                        // For example, with code "DA", a 'D' tax of 1.52, SubtotalAL of 10.00 and
                        // an alteration rate of 5, the added tax is 0.50 and Tax becomes 2.02.
                        item.Tax = (item.ItemCode.IndexOfAny(new[] { 'D', 'L', 'P', 'O' }) >= 0 ? item.Tax : 0) + decAfterUpchargeForAlteration;
                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL - item.Discount + item.Upcharge + item.Tax;
                    }

                    // Stores the group code for the row's Kinds column.
                    gridItem.Kinds = getCurrentGroupCode(item.GroupID);
                    i = i + item.Pieces;
                    decSubtotal = decSubtotal + item.Subtotal;
                    decDiscount = decDiscount + item.Discount;
                    decTotalAmt = decTotalAmt + item.FinalPrice;
                    decSurCharge = decSurCharge + item.Upcharge;
                    decTax = decTax + item.Tax;

                    // add Options comment
                    if (item.listSlipItemOptions != null)
                    {
                        // Option texts are joined with ", " and wrap to a new line when the last
                        // line would cross a multiple of maxLength characters.
                        int iOption = 0;
                        var strDescriptin = "";
                        var maxLength = 35;
                        foreach (SlipItemOption itemOption in item.listSlipItemOptions)
                        {
                            int rowsBeforeAdding;
                            int rowsNeededAfterAdding;
                            string strQtyDescription;
                            // Only the last line is measured. Split on '\n' on an empty string
                            // gives one empty element, so lastRow is "" for the first option.
                            string lastRow = strDescriptin.Split('\n').LastOrDefault();

                            // Integer division gives how many full 35-character blocks the last
                            // line already fills.
                            rowsBeforeAdding = lastRow.Length/ maxLength;

                            if (itemOption.Comment == "")
                            {
                                // The length check always counts the quantity, even when a
                                // quantity of 0 is left out of the text below.
                                rowsNeededAfterAdding = (lastRow + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description).Length / maxLength;
                            }
                            else
                            {
                                // The measured text uses the untrimmed comment, while the appended
                                // text below trims it, so the two lengths can differ.
                                rowsNeededAfterAdding = (lastRow + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description + "[" + itemOption.Comment + "]").Length / maxLength;
                            }

                            if (itemOption.Comment == "")
                            {
                                strQtyDescription = itemOption.Description;
                            }
                            else
                            {
                                strQtyDescription = itemOption.Description + "[" + itemOption.Comment.Trim() + "]";
                            }

                            // The first option starts the text with no separator and no length
                            // check.
                            if (iOption == 0)
                            {
                                if (itemOption.Quantity != 0)
                                {
                                    strDescriptin = itemOption.Quantity.ToString() + " " + strQtyDescription;
                                }
                                else
                                {
                                    strDescriptin = strQtyDescription;
                                }
                            }
                            else if (rowsNeededAfterAdding > rowsBeforeAdding)
                            {
                                // Wrap case. For example, a last line of 30 characters plus ", 1
                                // Starch" (10 characters) gives 40 / 35 = 1, which is more than 30
                                // / 35 = 0, so the option goes on a new line.
                                if (itemOption.Quantity != 0)
                                {
                                    strDescriptin = strDescriptin + Environment.NewLine + itemOption.Quantity.ToString() + " " + strQtyDescription;
                                }
                                else
                                {
                                    strDescriptin = strDescriptin + Environment.NewLine + strQtyDescription;
                                }
                            }
                            else
                            {
                                // No wrap is needed, so the option joins the current line after a
                                // comma.
                                if (itemOption.Quantity != 0)
                                {
                                    strDescriptin = strDescriptin + ", " + itemOption.Quantity.ToString() + " " + strQtyDescription;
                                }
                                else
                                {
                                    strDescriptin = strDescriptin + ", " + strQtyDescription;
                                }
                            }

                            iOption++;
                        }

                        gridItem.Description = gridItem.Description + strDescriptin;
                    }

                    gridItems.Add(gridItem);

                    // The labels are rewritten on every pass of the loop and end with the totals
                    // of all items. With no slip items they keep whatever resetTotalLabels left,
                    // and the alteration button is not enabled.
                    lblTotalPcs.Content = i;
                    lblSubtotal.Content = decSubtotal.ToString("0.00", CultureInfo.InvariantCulture);
                    lblMisc.Content = decSurCharge.ToString("0.00", CultureInfo.InvariantCulture);
                    lblDiscount.Content = decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                    lblTax.Content = decTax.ToString("0.00", CultureInfo.InvariantCulture);
                    // The total is built from the summed parts (subtotal + surcharge - discount +
                    // tax), not from the items' FinalPrice values.
                    lblTotalAmt.Content = "$" + (decSubtotal + decSurCharge - decDiscount + decTax).ToString("0.00", CultureInfo.InvariantCulture);

                    // The second set of labels mirrors the first. lblUpcharge2 takes the surcharge
                    // shown in lblMisc.
                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblUpcharge2.Content = lblMisc.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;

                    btnAlterationWithService.IsEnabled = true;
                }

                // Holds only the same-day amounts added in this call, not the items' full
                // upcharges.
                Page_SameDayAmount = decTotalSurchargeAmt.ToString("0.00", CultureInfo.InvariantCulture);

                // The grid is scrolled and its selection set only when it has rows and the expand
                // button shows "Expand +".
                if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
                {
                    dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));
                    // If the user has not picked a row, the newest row is selected.
                    if (Page_boGridInvoiceTouched == false)
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                    // ContainerFromIndex can return null for a row that has not been generated
                    // yet, so the focus move is guarded.
                    if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && Page_boGridInvoiceTouched == false)
                    {
                        var item = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        if (item != null) item.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else if (Page_boGridInvoiceTouched == true)
                    {
                        // A row the user picked is selected again after the rebuild, using the
                        // index saved in Page_intCurrentGridIndex.
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                        var item = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
                        if (item != null) item.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception stops the loop partway, so the grid and labels can hold only the
                // items handled so far. The error is logged to file and shown.
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears the discount on every slip item and rebuilds the grid rows, price column and
        /// total labels. Tax and final price are recomputed only where a discount was or could be
        /// applied.
        /// </summary>
        private void resetDiscount()
        {
            try
            {
                int i = 0;
                decimal decSubtotal = 0, decSurCharge = 0, decDiscount = 0, decTotalAmt = 0, decTax = 0;
                gridItems.Clear();

                // The discount on screen is read into decCurrentDiscountAmt before
                // resetTotalLabels runs. It is set back to 0 after the loop, so it is nonzero only
                // while the items are rebuilt.
                decCurrentDiscountAmt = Convert.ToDecimal(lblDiscount.Content.ToString());
                resetTotalLabels();
                foreach (SlipItem item in slipItems)
                {
                    MainModule.Model.GridItem gridItem = new MainModule.Model.GridItem();
                    gridItem.Description = item.ItemDescription + Environment.NewLine;
                    gridItem.Quantity = item.Quantity.ToString();
                    // The old discount is kept before Discount is cleared, because it decides
                    // below whether the item's tax is rebuilt.
                    decimal decPreviousDiscount = item.Discount;
                    bool boTaxRebuilt = true;
                    item.Discount = 0;



                    // Tax and FinalPrice are recomputed only when the customer has a discount for
                    // that category or the item carried a discount. Otherwise the item keeps its
                    // earlier tax and final price.
                    if (item.ItemCode.Contains('D') && (customer.DiscountDC > 0 || decPreviousDiscount > 0))
                    {
                        decimal decDiscountAmount = 0;
                        item.Discount = decDiscountAmount;
                        // Unlike the surcharge pass, this tax base is SubtotalButAL alone, with no
                        // upcharge. For example, 20.00 at a rate of 8 gives 1.60, and FinalPrice
                        // is SubtotalAL + 20.00 + 1.60.
                        decimal decAfterUpcharge = (item.SubtotalButAL - decDiscountAmount) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
                        decAfterUpcharge = Math.Round(decAfterUpcharge, 2);
                        item.Tax = decAfterUpcharge;
                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - decDiscountAmount) + decAfterUpcharge;
                    }

                    else if (item.ItemCode.Contains('L') && (customer.DiscountLD > 0 || decPreviousDiscount > 0))
                    {
                        decimal decDiscountAmount = 0;
                        item.Discount = decDiscountAmount;
                        decimal decAfterUpcharge = (item.SubtotalButAL - decDiscountAmount) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
                        decAfterUpcharge = Math.Round(decAfterUpcharge, 2);
                        item.Tax = decAfterUpcharge;
                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - decDiscountAmount) + decAfterUpcharge;
                    }

                    else if (item.ItemCode.Contains('P') && (customer.DiscountPO > 0 || decPreviousDiscount > 0))
                    {
                        decimal decDiscountAmount = 0;
                        item.Discount = decDiscountAmount;
                        decimal decAfterUpcharge = (item.SubtotalButAL - decDiscountAmount) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
                        decAfterUpcharge = Math.Round(decAfterUpcharge, 2);
                        item.Tax = decAfterUpcharge;
                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - decDiscountAmount) + decAfterUpcharge;
                    }

                    else if (item.ItemCode.Contains('O') && (customer.DiscountOT > 0 || decPreviousDiscount > 0))
                    {
                        decimal decDiscountAmount = 0;
                        item.Discount = decDiscountAmount;

                        decimal decAfterUpcharge = (item.SubtotalButAL - decDiscountAmount) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                        decAfterUpcharge = Math.Round(decAfterUpcharge, 2);

                        item.Tax = decAfterUpcharge;
                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - decDiscountAmount) + decAfterUpcharge;
                    }

                    else if (item.ItemCode.IndexOfAny(new[] { 'D', 'L', 'P', 'O' }) >= 0)
                    {
                        // A service item with no customer discount and no earlier discount keeps
                        // its old Tax and FinalPrice, and its alteration tax is not rebuilt
                        // either.
                        boTaxRebuilt = false;
                    }
                    else if (item.ItemCode.Contains('A'))
                    {
                        // An alteration-only item starts from zero tax, so the block below sets
                        // its whole tax.
                        item.Tax = 0;
                    }

                    // A service letter whose tax was just rebuilt, or an 'A'-only item, gets the
                    // alteration tax on SubtotalAL added to it.
                    if (item.ItemCode.Contains('A') && boTaxRebuilt)
                    {
                        decimal decDiscountAmount = 0;
                        item.Discount = decDiscountAmount;
                        decimal decAfterUpchargeForAlteration = (item.SubtotalAL - decDiscountAmount) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
                        decAfterUpchargeForAlteration = Math.Round(decAfterUpchargeForAlteration, 2);

                        item.Tax = item.Tax + decAfterUpchargeForAlteration;
                        // The upcharge is not part of this FinalPrice, although item upcharges
                        // still go into the total label below.
                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL - item.Discount + item.Tax;
                    }

                    if (item.ItemCode.Contains('A'))
                    {
                        // When any option on an alteration item has a future price, the alteration
                        // line reads "LATER" and the slip's InvoiceStatusCode is set to 2.
                        if (item.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice == true).Count() > 0)
                        {
                            gridItem.Price = ("$" + item.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: " + "LATER").PadLeft(10);
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            // Alteration items show two lines, each right-aligned in 10
                            // characters: the service price and the alteration price.
                            gridItem.Price = ("$" + item.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else
                    {
                        // Items without 'A' show their full Subtotal, with an "A: LATER" line when
                        // the item itself is marked as a future price.
                        if (item.IsFuturePrice)
                        {
                            gridItem.Price = ("$" + item.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + ("A: " + "LATER").PadLeft(10);
                        }
                        else
                        {
                            gridItem.Price = ("$" + item.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    gridItems.Add(gridItem);

                    gridItem.Kinds = getCurrentGroupCode(item.GroupID);
                    i = i + item.Pieces;
                    decSubtotal = decSubtotal + item.Subtotal;
                    decDiscount = decDiscount + item.Discount;
                    decTotalAmt = decTotalAmt + item.FinalPrice;
                    decSurCharge = decSurCharge + item.Upcharge;
                    decTax = decTax + item.Tax;
                    
                    // The upcharge labels are not rewritten here, so they keep the values set by
                    // resetTotalLabels.
                    lblTotalPcs.Content = i;
                    lblSubtotal.Content = decSubtotal.ToString("0.00", CultureInfo.InvariantCulture);
                    lblDiscount.Content = decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                    lblTax.Content = decTax.ToString("0.00", CultureInfo.InvariantCulture);
                    lblTotalAmt.Content = "$" + (decSubtotal + decSurCharge - decDiscount + decTax).ToString("0.00", CultureInfo.InvariantCulture);

                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;

                    btnAlterationWithService.IsEnabled = true;
                }

                // The captured discount is cleared only after a successful pass. If an exception
                // occurs, the value read at the start remains.
                decCurrentDiscountAmt = 0;

            }
            catch (Exception ex)
            {
                // Errors are shown only and not written to the log file.
                MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
            }
        }

        #endregion
        /// <summary>
        /// Opens the pickup view for the same customer. The view gets the charge balance, the name
        /// shown on this screen and a two-character flag string.
        /// </summary>
        private void btnPickupFromDropOff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PickupNewVer2 pickup = new PickupNewVer2(Page_customerID);
                pickup.StrChargeBalance = StrChargeBalance;
                pickup.CustomerName = lblCustomerInfo.Content.ToString();
                String strDiscountType = "";
                // The first flag is "1" when the customer option label contains 'D' and the second
                // when it contains 'A'. For example, "DA" gives "11" and "A" gives "01".
                if (lblCustomerOption.Content.ToString().Contains('D')) strDiscountType = "1";
                else strDiscountType = "0";
                if (lblCustomerOption.Content.ToString().Contains('A')) strDiscountType = strDiscountType + "1";
                else strDiscountType = strDiscountType + "0";
                pickup.StrCustomerInfo = strDiscountType;

                GlobalModules.JumpToWindow(this, pickup);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Reorders slipItems in three passes: items outside group 2, then group 2 items, then
        /// every environmental charge whatever its group. The order within each pass is kept. For
        /// example, [G2 shirt, G1 suit, env fee, G1 tie] becomes [suit, tie, shirt, env fee].
        /// </summary>
        private void reOrderingItemGroup()
        {
            try
            {
                List<SlipItem> items = new List<SlipItem>();
                foreach (SlipItem item in slipItems)
                {
                    if (item.GroupID != 2)
                    {
                        // The match ignores case because the description is upper-cased before the
                        // test.
                        if (item.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE") == false)
                        {
                            items.Add(item);
                        }
                    }
                }

                foreach (SlipItem item in slipItems)
                {
                    if (item.GroupID == 2)
                    {
                        if (item.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE") == false)
                        {
                            items.Add(item);
                        }
                    }
                }


                foreach (SlipItem item in slipItems)
                {
                    if (item.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE") )
                    {
                        items.Add(item);
                    }
                }

                // The old list is emptied and the field then points at a new list built from
                // items.
                slipItems.Clear();
                slipItems = items.ToList();
            }
            catch(Exception ex)
            {
                MessageBox.Show("DropOff - reOrderingItemGroup : " + ex.ToString());
            }
        }// void reOrderingItemGroup()

        /// <summary>
        /// Zeroes every discount field on the in-memory customer. After this, resetDiscount
        /// rebuilds tax only for items that already carried a discount.
        /// </summary>
        private void btnNoDiscount_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                customer.DiscountDC = 0;
                customer.DiscountLD = 0;
                customer.DiscountAL = 0;
                customer.DiscountPO = 0;
                customer.DiscountOT = 0;
                customer.DiscountShirt = 0;
                customer.DiscountShirtAmt = 0;
            }
            catch(Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-BtnNoDiscountChecked() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-BtnNoDiscountChecked() : " + ex.Message.ToString());
            }
        }

        private void btnLD_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void btnBFCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The panel is moved down by its margin and also hidden. The weight, price and
                // count are cleared, as on OK.
                grdWF.Margin = new Thickness(323, 1060, 0, 0);
                grdWF.Visibility = Visibility.Hidden;

                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
                lblCount.Content = 1;

                // Clears the keypad-entry flag so the next keypad press starts a new entry.
                Page_keyPadClickStarted = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Closes the by-pound panel and, when a weight and price are present, appends a by-pound
        /// laundry item and rebuilds the grid.
        /// </summary>
        private void btnBFOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The panel is hidden before the input check, so empty input still closes it but
                // leaves the text boxes unchanged.
                grdWF.Margin = new Thickness(323, 1060, 0, 0);
                grdWF.Visibility = Visibility.Hidden;
                if(txtByPound.Text == "" || txtByPoundPrice.Text == "")
                {
                    return;
                }
                SlipItem item = new SlipItem();
                item.ID = System.Guid.NewGuid();
                // Serial numbers continue from the current item count: with three items, the new
                // one gets 4.
                item.SerialNo = slipItems.Count + 1;
                // The tier comes from the combo index. With no selection the index is -1, the
                // lookup throws, and the catch shows the error.
                item.ItemID = byPounds[cboByPound.SelectedIndex].ItemID;
                item.ItemDescription = byPounds[cboByPound.SelectedIndex].Description + " -  " + txtByPound.Text + " lbs";
                item.Quantity = 1;
                item.Pieces = 1;
                // UnitPieces is the tier's weight limit rounded up. For example, 7.5 lbs gives 8.
                item.UnitPieces = (int)Math.Ceiling(Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs));
                // The price is parsed with the invariant culture, which matches the format
                // txtByPound_TextChanged writes.
                decimal k = Convert.ToDecimal(txtByPoundPrice.Text, CultureInfo.InvariantCulture);
                item.UnitPrice = k;
                item.Subtotal = k;
                // The whole price counts as service subtotal, with no alteration part.
                item.SubtotalButAL = item.Subtotal;
                item.SubtotalAL = 0;
                // Code "L" sends this item to tax category 1 in the tax passes, and group 2 places
                // it after other groups in reOrderingItemGroup.
                item.ItemCode = "L";
                item.GroupID = 2;
                item.intButtonIndex = Convert.ToInt16(lblButtonRealIndex.Content.ToString());
                // FinalPrice starts at the untaxed price.
                item.FinalPrice = k;
                // An empty option list, not null, so option loops find nothing to add.
                item.listSlipItemOptions = new List<SlipItemOption>();

                slipItems.Add(item);

                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
                lblCount.Content = 1;
                Page_keyPadClickStarted = false;

                // The inputs are reset before the grid is rebuilt, so the next by-pound entry
                // starts fresh.
                reOrganizeInVoiceGrid();
                
                
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
              
        /// <summary>
        /// Shows the selected tier's pricing rule and reprices the weight already entered under the
        /// new tier.
        /// </summary>
        private void cboByPound_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so nothing is shown or repriced.
            if (cboByPound.SelectedIndex < 0)
            {
                return;
            }
            lblBFDetails.Content = " $" + byPounds[cboByPound.SelectedIndex].UpToPrice + " Up to " + byPounds[cboByPound.SelectedIndex].UpTolbs + "lbs, Additional $" + byPounds[cboByPound.SelectedIndex].AdditionalPrice + "/lb";
            // The handler is called directly with null event arguments, which it does not read.
            txtByPound_TextChanged(txtByPound, null);
        }
        private void txtByPound_KeyUp(object sender, KeyEventArgs e)
        {
            
            
        }

        /// <summary>
        /// Fills the price box from the typed weight and the selected tier as the text changes.
        /// </summary>
        private void txtByPound_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Leaves the price unchanged when there is no weight or no tier.
                if(txtByPound.Text == "" || cboByPound.SelectedIndex < 0)
                {
                    return;
                }

                // The weight is parsed with the current culture. Text that does not parse throws,
                // and the catch shows a message box.
                decimal currentByPound = Convert.ToDecimal(txtByPound.Text);
                decimal upToByPound = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs);
                // Below the tier's weight limit the flat tier price applies. A weight equal to the
                // limit goes to the other branch with zero extra pounds, which gives the same
                // price.
                if (currentByPound < upToByPound)
                {
                    txtByPoundPrice.Text = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice).ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    // Each pound over the limit adds the extra rate. For example, a 10 lb limit at
                    // 15.00 with 1.50 per extra pound gives 15.00 + 2 * 1.50 = 18.00 for 12 lbs.
                    decimal byPoundPrice = (currentByPound - upToByPound) * Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice);
                    decimal totalPrice = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice) + byPoundPrice;
                    txtByPoundPrice.Text = totalPrice.ToString("0.00", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("DropOff - txtByPound_TextChanged : " + ex.ToString());
            }
        }

        private void btnGetLBS_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Sets the delivery button's background from its checked state, with one color when
        /// checked and another when not.
        /// </summary>
        private void btnDelivery_Click(object sender, RoutedEventArgs e)
        {
            if(btnDelivery.IsChecked == true)
            {
                btnDelivery.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 250, 205, 207));
            }
            else
            {
                btnDelivery.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 144, 182, 227));
            }
        }
    }
}
