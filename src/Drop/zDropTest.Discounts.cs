/*
 * Rebuilds the drop-off invoice grid and its totals from the slip items, either by applying the
 * customer's per-category discount rates or by spreading one fixed discount amount over the items
 * in list order. Both rebuild methods clear gridItems, reset the total labels, recompute each
 * SlipItem's Discount and FinalPrice, and turn each item into a GridItem with padded price text
 * and option text wrapped at 35 characters. They then refresh two copies of the total labels and
 * restore the selection in dgInvoice. They share the slipItems, customer, slip and Page_ fields
 * with the rest of the class. The other handlers open the pickup screen with a two-digit customer
 * flag, zero every customer discount rate so a later percentage rebuild gives no discount, and
 * move group 2 items to the end of slipItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Model;
using System.Printing;
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for ZDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {
        #region reOrganizeGrid

        /// <summary>
        /// Percentage mode: every item's discount is recomputed from the customer's current rates
        /// on each call, so calling it twice gives the same result rather than stacking discounts.
        /// </summary>
        public void reOrganizeInVoiceDiscountPercentAndGrid()
        {
            try
            {
                // Running totals for all items; subP is accumulated but only the other totals
                // reach the labels.
                int totalPcs = 0;
                decimal totalSub = 0, totalDiscount = 0, totalTax = 0, subP = 0, upCharge=0;

                // The grid is rebuilt from scratch, so any rows added earlier are dropped before
                // the items are walked again.
                gridItems.Clear();
                resetTotalLabels();

                foreach (SlipItem s in slipItems)
                {
                    GridItem g = new GridItem();
                    g.Description = s.ItemDescription + Environment.NewLine;
                    g.Quantity = s.Quantity.ToString();

                    // Discount is reset first so the branches below, and the alteration step that
                    // adds with +=, start from zero for this item.
                    s.Discount = 0;
                    // Undiscounted final price is alteration subtotal plus non-alteration subtotal
                    // plus tax; a branch below overwrites it only when a discount applies.
                    s.FinalPrice = s.SubtotalAL + s.SubtotalButAL + s.Tax;

                    // The item-code letters are checked in a fixed order (D, L, L with SHIRT, P,
                    // O), and only the first match with a positive rate applies, so an item gets
                    // at most one non-alteration discount.
                    if (s.ItemCode.Contains('D') && customer.DiscountDC > 0)
                    {
                        // Rate is a percentage applied to the non-alteration subtotal only, e.g.
                        // SubtotalButAL 12.50 at DiscountDC 15 gives 12.50 * 15 * 0.01 = 1.875,
                        // rounded to 1.88.
                        decimal discountAmt = s.SubtotalButAL * customer.DiscountDC * 0.01m;
                        // round to the value with 2 decimal places to avoid money discrepancy
                        discountAmt = Math.Round(discountAmt, 2);

                        s.Discount = discountAmt;
                        // Final price here is the alteration subtotal plus the discounted
                        // non-alteration subtotal.
                        s.FinalPrice = s.SubtotalAL + (s.SubtotalButAL - discountAmt);
                    }
                    else if (s.ItemCode.Contains('L') && customer.DiscountLD > 0)
                    {
                        decimal discountAmt = s.SubtotalButAL * customer.DiscountLD * 0.01m;
                        // round to the value with 2 decimal places to avoid money discrepancy
                        discountAmt = Math.Round(discountAmt, 2);

                        s.Discount = discountAmt;
                        s.FinalPrice = s.SubtotalAL + (s.SubtotalButAL - discountAmt);
                    }
                    else if (s.ItemCode.Contains('L') && s.ItemDescription.ToUpper().Contains("SHIRT") && customer.DiscountShirt > 0)
                    {
                        decimal discountAmt = s.SubtotalButAL * customer.DiscountShirt * 0.01m;
                        // round to the value with 2 decimal places to avoid money discrepancy
                        discountAmt = Math.Round(discountAmt, 2);

                        s.Discount = discountAmt;
                        s.FinalPrice = s.SubtotalAL + (s.SubtotalButAL - discountAmt);
                    }
                    else if (s.ItemCode.Contains('P') && customer.DiscountPO > 0)
                    {
                        decimal discountAmt = s.SubtotalButAL * customer.DiscountPO * 0.01m;
                        // round to the value with 2 decimal places to avoid money discrepancy
                        discountAmt = Math.Round(discountAmt, 2);

                        s.Discount = discountAmt;
                        s.FinalPrice = s.SubtotalAL + (s.SubtotalButAL - discountAmt);
                    }
                    else if (s.ItemCode.Contains('O') && customer.DiscountOT > 0)
                    {
                        decimal discountAmt = s.SubtotalButAL * customer.DiscountOT * 0.01m;
                        // round to the value with 2 decimal places to avoid money discrepancy
                        discountAmt = Math.Round(discountAmt, 2);

                        s.Discount = discountAmt;
                        s.FinalPrice = s.SubtotalAL + (s.SubtotalButAL - discountAmt);
                    }
                    // this "if" clasue could be put here since we have " A " in  the Alteration flag
                    // However, to show the alteration subtote in the UI, it still need to display the disponted price.
                    // Therefore I put this clause into the later to seperarted the discount part of both statement
                    if (s.ItemCode.Contains('A') && customer.DiscountAL > 0)
                    {
                        // The alteration rate applies only to SubtotalAL, e.g. SubtotalAL 20.00 at
                        // DiscountAL 10 adds 2.00 to whatever Discount the chain already set.
                        decimal discountAmt = s.SubtotalAL * customer.DiscountAL * 0.01m;
                        // round to the value with 2 decimal places to avoid money discrepancy
                        discountAmt = Math.Round(discountAmt, 2);

                        s.Discount += discountAmt;
                        // FinalPrice is recomputed from both subtotals minus the combined
                        // discount, so both discounts are reflected.
                        s.FinalPrice = s.SubtotalAL + s.SubtotalButAL - s.Discount;
                    }


                    // Items with A in their code show two price lines: the non-alteration
                    // subtotal, then the alteration amount or "A: LATER".
                    if (s.ItemCode.Contains('A'))
                    {
                        // Any alteration option marked with a future price makes the whole
                        // alteration show as LATER instead of a dollar amount.
                        var countFuturePrice = s.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice == true).Count();
                        if (countFuturePrice > 0)
                        {
                            g.Price = ("$" + s.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: LATER".PadLeft(10));
                            // A pending alteration price also sets the slip's InvoiceStatusCode to
                            // 2.
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            g.Price = ("$" + s.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + s.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else if (s.IsFuturePrice == true)
                    {
                        // Items without A but flagged IsFuturePrice still get the "A: LATER"
                        // second line under their full subtotal.
                        g.Price = ("$" + s.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + ("A: LATER".PadLeft(10));
                    }
                    else
                    {
                        // PadLeft(10) right-aligns the price text, e.g. "$8.50" becomes five
                        // spaces followed by "$8.50".
                        g.Price = ("$" + s.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    // The group code is resolved from the item's GroupID for the Kinds column.
                    g.Kinds = getCurrentGroupCode(s.GroupID);
                    totalPcs += s.Pieces;
                    // The subtotal label adds up Subtotal, while the discount label adds up the
                    // Discount just computed for each item.
                    totalSub += s.Subtotal;
                    totalDiscount += s.Discount;
                    subP += s.FinalPrice;
                    // Upcharge is kept separately and added back only in the grand total.
                    upCharge += s.Upcharge;
                    totalTax += s.Tax;

                    //// need to conver the micro batching with option value to string and disply on the itemFullDescriptoin
                    int optionIndex = 0;
                    string stringFullDescription = "";
                    // Target width in characters of one printed description line, used to decide
                    // when to break.
                    var normalEachLine = 35;
                    if (s.listSlipItemOptions != null)
                    {
                        foreach(var slipItemOption in s.listSlipItemOptions)
                        { 
                            // Number of whole 35-character blocks already filled on the current
                            // (last) line of the text built so far.
                            int remainingLength = stringFullDescription.Split(new[] { '\n' }).LastOrDefault().Length / normalEachLine;
                            int totalLength;
                            // Block count the last line would reach after appending this option
                            // with its ", " separator and quantity; it always counts the quantity
                            // even when that is later left out.
                            if (slipItemOption.Comment == "")
                            {
                                totalLength = (stringFullDescription.Split(new[] { '\n' }).LastOrDefault() 
                                    + ", "  + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description).Length / normalEachLine;
                            }else
                            {
                                totalLength = (stringFullDescription.Split(new[] { '\n' }).LastOrDefault()
                                    + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / normalEachLine;
                            }

                            // Option text as shown: the description, with its trimmed comment in
                            // brackets when the comment is not empty.
                            String tempOptionFullText;
                            if (slipItemOption.Comment == "")
                            {
                                tempOptionFullText = slipItemOption.Description;
                            }else
                            {
                                tempOptionFullText = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";
                            }
                            // The first option begins the text with no leading comma or line
                            // break.
                            if (optionIndex == 0)
                            {
                                // A zero quantity is left out, so the option shows as its
                                // description alone.
                                if (slipItemOption.Quantity != 0)
                                {
                                    stringFullDescription = slipItemOption.Quantity.ToString() + " " + tempOptionFullText;
                                }
                                else
                                {
                                    stringFullDescription = tempOptionFullText;
                                }
                            }
                            else
                            {
                                // A new line starts when appending would cross into another
                                // 35-character block, e.g. a 30-character last line plus ", 2
                                // Starch" (10 characters) gives 40 / 35 = 1, more than 30 / 35 =
                                // 0, so "2 Starch" goes on a new line.
                                if (totalLength > remainingLength)
                                {
                                    if (slipItemOption.Quantity != 0)
                                    {
                                        stringFullDescription = stringFullDescription + Environment.NewLine + slipItemOption.Quantity.ToString() + " " + tempOptionFullText;
                                    }
                                    else
                                    {
                                        stringFullDescription = stringFullDescription + Environment.NewLine + tempOptionFullText;
                                    }
                                }
                                else
                                {
                                    // Otherwise the option stays on the current line after a
                                    // comma.
                                    if (slipItemOption.Quantity != 0)
                                    {
                                        stringFullDescription = stringFullDescription + ", " + slipItemOption.Quantity.ToString() + " " + tempOptionFullText;
                                    }
                                    else
                                    {
                                        stringFullDescription = stringFullDescription + ", " + tempOptionFullText;
                                    }
                                }
                            }
                            optionIndex++;
                        }
                        // Option text goes after the item description line, since g.Description
                        // already ends with a newline.
                        g.Description = g.Description + stringFullDescription;
                    }
                    gridItems.Add(g);
                    // Labels are rewritten after each item, so once the loop ends they hold the
                    // totals of all items; with no items they stay as resetTotalLabels left them.
                    lblTotalPcs.Content = totalPcs;
                    lblSubtotal.Content = totalSub.ToString("0.00", CultureInfo.InvariantCulture);
                    lblDiscount.Content = totalDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                    lblTax.Content = totalTax.ToString("0.00", CultureInfo.InvariantCulture);
                    // Grand total is subtotal plus upcharge minus discount plus tax, e.g. 50.00 +
                    // 2.00 - 5.00 + 3.64 gives "$50.64".
                    lblTotalAmt.Content = "$" + (totalSub + upCharge - totalDiscount + totalTax).ToString("0.00", CultureInfo.InvariantCulture);
                    // The second set of labels mirrors the first, using the same content.
                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;

                    // The alteration-with-service button is enabled once at least one item has
                    // been shown.
                    btnAlterationWithService.IsEnabled = true;
                }

                //scroll in datagird for Invoice
                if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
                {

                    // The grid is only scrolled and reselected when it has rows and the expand
                    // button still reads "Expand +".
                    dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));

                    // Until the user has touched the invoice grid, the newest (last) row is
                    // selected after each rebuild.
                    if (Page_boGridInvoiceTouched == false)
                    {
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                    }

                    if ((Page_intCurrentGridIndex == dgInvoice.Items.Count - 1) && Page_boGridInvoiceTouched == false)
                    {
                        // ContainerFromIndex returns null for a row that has not been generated
                        // yet, hence the check before moving focus.
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        if (row != null)
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        if (Page_boGridInvoiceTouched == true)
                        {
                            // Once the user has touched the grid, their saved row index is
                            // selected again instead of the last row.
                            dgInvoice.SelectedIndex = Page_intCurrentGridIndex;

                            DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
                            if (row != null)
                                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is both logged and shown, and the grid and labels keep whatever the
                // loop had reached before the error.
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fixed-amount mode: parTotalAmt is used up item by item in slipItems order until it runs
        /// out.
        /// </summary>
        public void reOrganizeInVoiceDiscountAmountAndGrid(int parTotal, decimal parTotalAmt)
        {
            try
            {
                // Remaining discount still to hand out; it only goes down and stops at zero.
                decimal maxTotalDiscount = parTotalAmt;
                int totalPcs = 0; decimal totalSub = 0, totalDiscount = 0, totalTax = 0, subP = 0, upCharge=0;

                gridItems.Clear();
                resetTotalLabels();

                foreach (SlipItem s in slipItems)
                {
                    GridItem g = new GridItem();
                    g.Description = s.ItemDescription + Environment.NewLine;
                    g.Quantity = s.Quantity.ToString();

                    // Here FinalPrice includes tax before the discount is taken off.
                    s.FinalPrice = s.SubtotalAL + s.SubtotalButAL + s.Tax;

                    // An item that can absorb the rest of the discount takes all of it and ends
                    // the spread; later items get zero because maxTotalDiscount is then 0.
                    if (s.FinalPrice >= maxTotalDiscount)
                    {
                        s.Discount = maxTotalDiscount;
                        s.FinalPrice = s.FinalPrice - maxTotalDiscount;
                        maxTotalDiscount = 0;
                    }
                    else
                    {
                        // A smaller item is discounted down to zero and the rest carries over,
                        // e.g. 30.00 over finals 20.00 and 25.00 gives discounts 20.00 and 10.00
                        // and finals 0 and 15.00.
                        s.Discount = s.FinalPrice;
                        maxTotalDiscount -= s.Discount;
                        s.FinalPrice = 0;
                    }

                    // Price text uses the same rules as the percentage method: two lines for
                    // alteration items, "A: LATER" when any alteration option has a future price.
                    if (s.ItemCode.Contains('A'))
                    {
                        var countFuturePrice = s.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice == true).Count();
                        if (countFuturePrice > 0)
                        {
                            g.Price = ("$" + s.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: LATER".PadLeft(10));
                            // A pending alteration price sets the slip's InvoiceStatusCode to 2 in
                            // this mode too.
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            g.Price = ("$" + s.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + s.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                        
                    }
                    else if (s.IsFuturePrice == true)
                    {
                        g.Price = ("$" + s.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + ("A: LATER".PadLeft(10));
                    }
                    else
                    {
                        g.Price = ("$" + s.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    g.Kinds = getCurrentGroupCode(s.GroupID);
                    totalPcs += s.Pieces;
                    // The discount label totals the amounts given out here, which is at most
                    // parTotalAmt.
                    totalSub += s.Subtotal;
                    totalDiscount += s.Discount;
                    subP += s.FinalPrice;
                    upCharge += s.Upcharge;
                    totalTax += s.Tax;


                    //// need to conver the micro batching with option value to string and disply on the itemFullDescriptoin
                    int optionIndex = 0;
                    string stringFullDescription = "";
                    var normalEachLine = 35;
                    if (s.listSlipItemOptions != null)
                    {
                        foreach (var slipItemOption in s.listSlipItemOptions)
                        {
                            // Option wrapping uses the same 35-character block test as the
                            // percentage method.
                            int remainingLength = stringFullDescription.Split(new[] { '\n' }).LastOrDefault().Length / normalEachLine;
                            int totalLength;
                            if (slipItemOption.Comment == "")
                            {
                                totalLength = (stringFullDescription.Split(new[] { '\n' }).LastOrDefault() + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description).Length / normalEachLine;
                            }
                            else
                            {
                                totalLength = (stringFullDescription.Split(new[] { '\n' }).LastOrDefault() + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / normalEachLine;
                            }

                            String tempOptionFullText;
                            if (slipItemOption.Comment == "")
                            {
                                tempOptionFullText = slipItemOption.Description;
                            }
                            else
                            {
                                tempOptionFullText = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";
                            }
                            if (optionIndex == 0)
                            {
                                if (slipItemOption.Quantity != 0)
                                {
                                    stringFullDescription = slipItemOption.Quantity.ToString() + " " + tempOptionFullText;
                                }
                                else
                                {
                                    stringFullDescription = tempOptionFullText;
                                }
                            }
                            else
                            {
                                if (totalLength > remainingLength)
                                {
                                    if (slipItemOption.Quantity != 0)
                                    {
                                        stringFullDescription = stringFullDescription + Environment.NewLine + slipItemOption.Quantity.ToString() + " " + tempOptionFullText;
                                    }
                                    else
                                    {
                                        stringFullDescription = stringFullDescription + Environment.NewLine + tempOptionFullText;
                                    }
                                }
                                else
                                {
                                    if (slipItemOption.Quantity != 0)
                                    {
                                        stringFullDescription = stringFullDescription + ", " + slipItemOption.Quantity.ToString() + " " + tempOptionFullText;
                                    }
                                    else
                                    {
                                        stringFullDescription = stringFullDescription + ", " + tempOptionFullText;
                                    }
                                }
                            }
                            optionIndex++;
                        }
                        // Wrapped option text is appended after the item description line.
                        g.Description = g.Description + stringFullDescription;
                    }

                    gridItems.Add(g);
                    lblTotalPcs.Content = totalPcs;
                    lblSubtotal.Content = totalSub.ToString("0.00", CultureInfo.InvariantCulture);
                    lblDiscount.Content = totalDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                    lblTax.Content = totalTax.ToString("0.00", CultureInfo.InvariantCulture);
                    // Grand total uses the same formula as the percentage method, with the spread
                    // discount in place of the rate-based one.
                    lblTotalAmt.Content = "$" + (totalSub + upCharge - totalDiscount + totalTax).ToString("0.00", CultureInfo.InvariantCulture);
                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;

                    btnAlterationWithService.IsEnabled = true;
                }

                // Selection restoring follows the same rules as the percentage method.
                if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
                {

                    dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));

                    if (Page_boGridInvoiceTouched == false)
                    {
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                    }

                    if ((Page_intCurrentGridIndex == dgInvoice.Items.Count - 1) && Page_boGridInvoiceTouched == false)
                    {
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        if (row != null)
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        if (Page_boGridInvoiceTouched == true)
                        {
                            dgInvoice.SelectedIndex = Page_intCurrentGridIndex;

                            DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
                            if (row != null)
                                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountAmountAndGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountAmountAndGrid() : " + ex.Message.ToString());
            }
        }
        #endregion


        #region Navigation
        /// <summary>
        /// Opens the pickup screen for the same customer, passing the name shown on the drop-off
        /// screen.
        /// </summary>
        private void btnPickupFromDropOff_Click(object sender, RoutedEventArgs e)
        {
            PickupNewVer2 uc = new PickupNewVer2(Page_customerID);
            uc.CustomerName = lblCustomerInfo.Content.ToString();

            // Builds a two-digit flag string from the customer option label: the first digit is 1
            // when it contains D, the second is 1 when it contains A, e.g. "DA" gives "11" and "A"
            // alone gives "01".
            string tmp = "";
            if (lblCustomerOption.Content.ToString().Contains('D'))
                tmp = "1";
            else
                tmp = "0";

            if (lblCustomerOption.Content.ToString().Contains('A'))
                tmp += "1";
            else
                tmp += "0";

            uc.StrCustomerInfo = tmp;

            // Moves to the new pickup control.
            GlobalModules.JumpToWindow(this, uc);
        }
        #endregion


        #region reOrdering
        /// <summary>
        /// Moves every item with GroupID 2 to the end of slipItems, keeping the relative order
        /// within both parts, e.g. groups [2,1,2,3] become [1,3,2,2].
        /// </summary>
        void reOrderingItemGroup()
        {
            try
            {
                List<SlipItem> lst = new List<SlipItem>();

                foreach (SlipItem s in slipItems)
                {
                    if (s.GroupID != 2)
                    {
                        lst.Add(s);
                    }
                }

                foreach (SlipItem s in slipItems)
                {
                    if (s.GroupID == 2)
                    {
                        lst.Add(s);
                    }
                }
                // slipItems is then pointed at a new list built from lst, so code holding the
                // earlier list object no longer shares it.
                slipItems.Clear();
                slipItems = lst.ToList();
            }
            catch (Exception ex)
            { MessageBox.Show("DropOff - reOrderingItemGroup : " + ex.ToString()); }
        }
        #endregion

        #region DiscountNoChecked
        /// <summary>
        /// Sets every customer discount rate and the shirt amount to zero, so the next percentage
        /// rebuild applies no discount of any kind.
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
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-BtnNoDiscountChecked() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-BtnNoDiscountChecked() : " + ex.Message.ToString());
            }
        }
        #endregion

        #region DiscountLD
        private void btnLD_Checked(object sender, RoutedEventArgs e)
        {
        }
        #endregion

    }
}
