/*
 * Recomputes each slip item's discount, tax and final price for the drop-off invoice, then
 * rebuilds the invoice grid rows and total labels from the results. One method applies the
 * customer's percentage for each category, with the alteration part of an item discounted on its
 * own. The other spreads a fixed amount over the items in list order until it is used up. Both
 * clear gridItems and call resetTotalLabels before walking slipItems, write their figures back
 * onto each SlipItem, and end by scrolling and selecting a row in dgInvoice. They share slipItems,
 * customer, itemCategories, slip and the Page_ fields with the rest of the control, and they
 * report any exception by logging it and showing a message box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        // Undiscounted tax on the non-alteration part, using the first matching category in the order D, L, P, O
        private decimal getServiceTax(Model.SlipItem item)
        {
            // The index picks the itemCategories entry whose TaxRate is used: D gives 0, L gives
            // 1, P gives 3 and O gives 4, while index 2 is read by the callers for the alteration
            // part. A code such as "LA" has no D, so L gives 1; a code with none of the four
            // letters gives -1 and a tax of zero.
            int idx = item.ItemCode.Contains("D") ? 0 : item.ItemCode.Contains("L") ? 1 : item.ItemCode.Contains("P") ? 3 : item.ItemCode.Contains("O") ? 4 : -1;
            if (idx < 0)
                return 0m;
            // TaxRate is a percentage, so it is scaled by 0.01 before conversion to decimal, and
            // the result is rounded to cents with Math.Round's default to-even rule. Example:
            // SubtotalButAL 20.00 at a rate of 8 gives 1.60.
            return Math.Round(item.SubtotalButAL * Convert.ToDecimal(itemCategories[idx].TaxRate * 0.01), 2);
        }

        /// <summary>
        /// Percentage discounts: every item's Discount is set to zero first. The first category
        /// whose letter is in ItemCode and whose customer percentage is above zero then sets the
        /// service discount, tax and FinalPrice. Items with "A" add an alteration discount and tax
        /// on top. Running totals feed the labels, and on a prepaid invoice the discount and total
        /// labels are then adjusted.
        /// </summary>
        private void reOrganizeInVoiceDiscountPercentAndGrid()
        {
            try
            {
                // totalFinalPrice is summed, but the labels are built from subtotal, upcharge,
                // discount and tax instead.
                int pieces = 0;
                decimal totalSubTotal = 0;
                decimal totalUpcharge = 0;
                decimal totalDiscount = 0;
                decimal totalFinalPrice = 0;
                decimal totalTax = 0;

                // Clearing first means each call builds exactly one row per slip item, so repeated
                // calls do not stack rows.
                gridItems.Clear();

                // Read the previous discount total before resetTotalLabels runs, or the label
                // would already be reset. The prepaid adjustment below applies only when this
                // value is above zero. Non-numeric label text throws here and ends up in the
                // catch block.
                decCurrentDiscountAmt = Convert.ToDecimal(lblDiscount.Content.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                // The items' own discounts before this pass, without any prepaid adjustment the
                // label may carry from an earlier pass.
                decimal decPreviousItemDiscountAmt = slipItems.Sum(slipItem => slipItem.Discount);

                resetTotalLabels();

                foreach (Model.SlipItem item in slipItems)
                {
                    Model.GridItem gridItem = new Model.GridItem();
                    // The trailing newline leaves room for the option text that is appended after
                    // the option loop.
                    gridItem.Description = item.ItemDescription + Environment.NewLine;
                    gridItem.Quantity = item.Quantity.ToString();

                    //Reset discount amount
                    item.Discount = 0;
                    // Alteration items start from the undiscounted service tax. A category branch
                    // below replaces it when its percentage applies, and the alteration block then
                    // adds its own tax. Example: "DA" with DiscountDC at 0 keeps the getServiceTax
                    // value and adds the alteration tax to it.
                    if (item.ItemCode.Contains("A"))
                        item.Tax = getServiceTax(item);

                    // The chain is else-if, so at most one service category is discounted per
                    // item. Unlike getServiceTax, a category with a zero percentage is skipped:
                    // "DL" with DiscountDC 0 and DiscountLD 10 falls through to the L branch.
                    if (item.ItemCode.Contains("D") && customer.DiscountDC > 0)
                    {
                        // The percentage applies to the non-alteration subtotal only. Example:
                        // SubtotalButAL 40.00 and DiscountDC 15 give 6.00.
                        decimal discountDC = item.SubtotalButAL * customer.DiscountDC * 0.01m;
                        // The amount is turned into text with two decimal places and parsed back
                        // to decimal, which leaves it at cents; both steps follow the current
                        // culture.
                        discountDC = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discountDC, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                        // treatRounding is applied only when Common.Options.Rounding is 1, and
                        // item.Discount stores the value after that step.
                        if (Common.Options.Rounding == 1)
                            discountDC = treatRounding(discountDC);
                        item.Discount = discountDC;

                        // Tax is charged on the discounted service part at category 0's rate.
                        // Example: 40.00 minus 6.00 at a rate of 8 gives 2.72.
                        decimal deciCurTax = (item.SubtotalButAL - discountDC) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
                        deciCurTax = Math.Round(deciCurTax, 2);
                        item.Tax = deciCurTax;

                        // The alteration subtotal enters undiscounted here; for "A" items
                        // FinalPrice is computed again after the alteration discount. Example:
                        // with SubtotalAL 0 and the figures above, FinalPrice is 36.72.
                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - discountDC) + deciCurTax;
                    }
                    else if (item.ItemCode.Contains("L") && customer.DiscountLD > 0)
                    {
                        // Same steps as the D branch, using DiscountLD and the tax rate at index
                        // 1.
                        decimal discountLD = item.SubtotalButAL * customer.DiscountLD * 0.01m;
                        discountLD = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discountLD, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                        if (Common.Options.Rounding == 1)
                            discountLD = treatRounding(discountLD);
                        item.Discount = discountLD;

                        if (Common.Options.Rounding == 1)
                            discountLD = treatRounding(discountLD);
                        decimal deciCurTax = (item.SubtotalButAL - discountLD) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
                        deciCurTax = Math.Round(deciCurTax, 2);
                        item.Tax = deciCurTax;

                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - discountLD) + deciCurTax;
                    }
                    else if (item.ItemCode.Contains("P") && customer.DiscountPO > 0)
                    {
                        // Same steps as the D branch, using DiscountPO and the tax rate at index
                        // 3.
                        decimal discountPO = item.SubtotalButAL * customer.DiscountPO * 0.01m;
                        discountPO = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discountPO, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                        if (Common.Options.Rounding == 1)
                            discountPO = treatRounding(discountPO);
                        item.Discount = discountPO;

                        if (Common.Options.Rounding == 1)
                            discountPO = treatRounding(discountPO);
                        decimal deciCurTax = (item.SubtotalButAL - discountPO) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
                        deciCurTax = Math.Round(deciCurTax, 2);
                        item.Tax = deciCurTax;

                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - discountPO) + deciCurTax;
                    }
                    else if (item.ItemCode.Contains("O") && customer.DiscountOT > 0)
                    {
                        // Same steps as the D branch, using DiscountOT and the tax rate at index
                        // 4.
                        decimal discountOT = item.SubtotalButAL * customer.DiscountOT * 0.01m;
                        discountOT = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discountOT, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                        if (Common.Options.Rounding == 1)
                            discountOT = treatRounding(discountOT);
                        item.Discount = discountOT;

                        if (Common.Options.Rounding == 1)
                            discountOT = treatRounding(discountOT);
                        decimal deciCurTax = (item.SubtotalButAL - discountOT) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                        deciCurTax = Math.Round(deciCurTax, 2);
                        item.Tax = deciCurTax;

                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - discountOT) + deciCurTax;
                    }

                    // Runs for every "A" item, including items where no category branch applied.
                    // It also runs when DiscountAL is 0; the discount then adds 0 and only the
                    // alteration tax is added. Example: SubtotalAL 20.00 at DiscountAL 10 gives
                    // 2.00.
                    if (item.ItemCode.Contains("A"))
                    {
                        decimal discountAL = item.SubtotalAL * customer.DiscountAL * 0.01m;
                        discountAL = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discountAL, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));

                        if (Common.Options.Rounding == 1)
                            discountAL = treatRounding(discountAL);

                        // Adding keeps the service discount set above, so Discount holds both
                        // parts.
                        item.Discount += discountAL;

                        if (Common.Options.Rounding == 1)
                            discountAL = treatRounding(discountAL);
                        
                        // Alteration tax uses itemCategories[2]. Example: 20.00 minus 2.00 at a
                        // rate of 8 gives 1.44, which is added to the service tax.
                        decimal deciCurTax = (item.SubtotalAL - discountAL) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
                        deciCurTax = Math.Round(deciCurTax, 2);
                        item.Tax += deciCurTax;

                        // Example: SubtotalButAL 40.00, SubtotalAL 20.00, Discount 8.00 and Tax
                        // 4.16 give a FinalPrice of 56.16.
                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL - item.Discount + item.Tax;
                    }

                    // Alteration items show two right-aligned lines of width 10: the service part
                    // and the alteration part. If any option is flagged isFuturePrice, the second
                    // line reads "A: LATER" and the slip's InvoiceStatusCode is set to 2.
                    if (item.ItemCode.Contains("A"))
                    {
                        if (item.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
                        {
                            gridItem.Price = ("$" + item.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: LATER").PadLeft(10);

                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            gridItem.Price = ("$" + item.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else
                    {
                        // Other items show the full Subtotal, plus an "A: LATER" line when the
                        // item itself is flagged IsFuturePrice.
                        if (!item.IsFuturePrice)
                            gridItem.Price = ("$" + item.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                        else
                            gridItem.Price = ("$" + item.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + ("A: LATER").PadLeft(10);                        
                    }

                    gridItem.Kinds = getCurrentGroupCode(item.GroupID);
                    // The totals add each item's values after this pass's recalculation.
                    pieces += item.Pieces;
                    totalSubTotal += item.Subtotal;
                    totalDiscount += item.Discount;
                    totalFinalPrice += item.FinalPrice;
                    totalUpcharge += item.Upcharge;
                    totalTax += item.Tax;

                    // Options are joined with ", ", and a new line starts when the next option
                    // would cross a multiple of 35 characters on the current last line. Example: a
                    // last line of 30 characters plus ", 2 Starch" makes 40 characters; 40/35 = 1
                    // exceeds 30/35 = 0, so the option starts a new line.
                    if (item.listSlipItemOptions != null)
                    {
                        int count = 0;
                        string strOptions = "";
                        int intMaxTextLengthPerLine = 35;
                        foreach (Model.SlipItemOption slipItemOption in item.listSlipItemOptions)
                        {
                            int intCurrentLineLength;
                            string strOptionText;

                            // Lines are joined with Environment.NewLine, so splitting on '\n'
                            // yields the last line as the final piece. For the first option
                            // strOptions is empty and strLine is "".
                            string strLine = strOptions.Split('\n').LastOrDefault();

                            if (slipItemOption.Comment == "")
                            {
                                // The measured text always includes the separator, the quantity
                                // and the untrimmed comment, even where the appended text leaves
                                // out a zero quantity or trims the comment.
                                intCurrentLineLength = (strLine + ", " + slipItemOption.Quantity + " " + slipItemOption.Description).Length / intMaxTextLengthPerLine;
                            }
                            else
                            {
                                intCurrentLineLength = (strLine + ", " + slipItemOption.Quantity + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / intMaxTextLengthPerLine;
                            }
                                                      
                            if (slipItemOption.Comment == "")
                                strOptionText = slipItemOption.Description;
                            else
                                strOptionText = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";

                            // The first option gets no separator. For any option, the quantity is
                            // printed only when it is not zero.
                            if (count == 0)
                            {
                                if (slipItemOption.Quantity != 0)
                                {
                                    strOptions = slipItemOption.Quantity + " " + strOptionText;
                                }
                                else
                                {                                    
                                    strOptions = strOptionText;
                                }
                            }
                            else
                            {
                                // Integer division turns each length into a count of full
                                // 35-character blocks, so a higher count after adding means the
                                // line would wrap.
                                if (intCurrentLineLength > strLine.Length / intMaxTextLengthPerLine)
                                {
                                    if (slipItemOption.Quantity != 0)
                                    {
                                        strOptions += Environment.NewLine + slipItemOption.Quantity + " " + strOptionText;
                                    }
                                    else
                                    {
                                        strOptions += Environment.NewLine + strOptionText;
                                    }
                                }
                                else
                                {
                                    if (slipItemOption.Quantity != 0)
                                    {
                                        strOptions += ", " + slipItemOption.Quantity + " " + strOptionText;
                                    }
                                    else
                                    {
                                        strOptions += ", " + strOptionText;
                                    }
                                }
                            }

                            count += 1;
                        }

                        // The options are appended after the newline set at the start, so they
                        // appear under the item description.
                        gridItem.Description += strOptions;
                    }

                    gridItems.Add(gridItem);

                    // The labels are rewritten after every item, so once the loop ends they hold
                    // the totals of all items. With no items the loop body never runs: the labels
                    // keep what resetTotalLabels set, and the button is not enabled here. Example:
                    // subtotal 60.00, upcharge 0, discount 8.00 and tax 4.16 show a total of
                    // "$56.16".
                    lblTotalPcs.Content = pieces;
                    lblSubtotal.Content = totalSubTotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblDiscount.Content = totalDiscount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblTax.Content = totalTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblTotalAmt.Content = "$" + (totalSubTotal + totalUpcharge - totalDiscount + totalTax).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                    // The second set of labels mirrors the first.
                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;

                    btnAlterationWithService.IsEnabled = true;
                }

                // Prepaid invoices keep the prepaid discount shown. The difference between it and
                // the items' discounts before this pass is added on top of the new total.
                // Example: prepaid discount 5.00, previous item discounts 3.00, gives 2.00 extra,
                // so a new total discount of 4.00 shows as 6.00. Repeating the pass with the same
                // items shows the same figures. Nothing changes when the previous label was zero.
                if (Page_PrepaidAmount > 0)
                {
                    // The difference can be negative, and it then lowers the discount shown.
                    decimal decTempDiscountAmt = Page_PrepaidDiscountAmt - decPreviousItemDiscountAmt;
                    if (decCurrentDiscountAmt > 0)
                    {
                        lblDiscount2.Content = lblDiscount.Content = (totalDiscount + decTempDiscountAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        lblTotalAmt2.Content = lblTotalAmt.Content = "$" + (totalSubTotal + totalUpcharge - totalDiscount - decTempDiscountAmt + totalTax).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // Grid navigation runs only when the grid has rows and btnExpand reads "Expand +".
                // The last row is scrolled into view, and it is also selected unless the user has
                // touched the grid.
                if (dgInvoice.Items.Count > 0 && this.btnExpand.Content.ToString() == "Expand +")
                {
                    dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));
                    if (!this.Page_boGridInvoiceTouched)
                    {
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                    }

                    if (this.Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && !this.Page_boGridInvoiceTouched)
                    {
                        // ContainerFromIndex returns null for a row that has no generated
                        // container, so focus moves only when the row exists.
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        if (row != null)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    else if (this.Page_boGridInvoiceTouched)
                    {
                        // After the user has touched the grid, the stored index is selected and
                        // focused again.
                        dgInvoice.SelectedIndex = this.Page_intCurrentGridIndex;
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(this.Page_intCurrentGridIndex);
                        if (row != null)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any item and row changes made before the failure stay in place; the message is
                // logged and shown.
                Common.GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fixed-amount discount: parTotalAmt is spread over slipItems in list order. An item takes
        /// part only when its first matching category, in the order D, L, P, O, A, has its customer
        /// Amt flag equal to 1. Items that match no flagged category keep the Discount, Tax and
        /// FinalPrice they had before, because this method does not reset them.
        /// </summary>
        private void reOrganizeInVoiceDiscountAmountAndGrid(int parTotal, decimal parTotalAmt)
        {
            try
            {
                decimal decDiscountAmtToDistribute = 0;
                // The remainder shrinks as items take their share. Once it reaches 0, the first
                // branch applies to later matching items and gives them a discount of 0.
                decDiscountAmtToDistribute = parTotalAmt;
                int pieces = 0;
                decimal totalSubTotal = 0;
                decimal totalUpcharge = 0;
                decimal totalDiscount = 0;
                decimal totalFinalPrice = 0;
                decimal totalTax = 0;

                gridItems.Clear();
                resetTotalLabels();

                foreach (Model.SlipItem item in slipItems)
                {
                    Model.GridItem gridItem = new Model.GridItem();
                    gridItem.Description = item.ItemDescription + Environment.NewLine;
                    gridItem.Quantity = item.Quantity.ToString();

                    // If the item's current FinalPrice covers the remainder, this item takes all
                    // of it and the remainder drops to zero. Otherwise the item's own subtotal is
                    // discounted in full, at most the remainder, and that much is subtracted from
                    // the remainder. Example:
                    // remainder 10.00 on an item priced 25.00 gives a discount of 10.00 and a
                    // remainder of 0. On an item priced 6.00 with SubtotalButAL 5.00, the discount
                    // is 5.00 and the remainder is 5.00.
                    if (item.FinalPrice >= decDiscountAmtToDistribute)
                    {
                        // FinalPrice here still holds the value from before this pass, so the test
                        // compares against the previous total, not the recalculated one.
                        if (item.ItemCode.Contains("D") && customer.DiscountDCAmt == 1m)
                        {
                            item.Discount = decDiscountAmtToDistribute;
                            decDiscountAmtToDistribute = 0m;

                            // Example: SubtotalButAL 25.00, Discount 10.00 and a rate of 8 give a
                            // tax of 1.20 and a FinalPrice of SubtotalAL plus 16.20.
                            decimal deciCurTax = (item.SubtotalButAL - item.Discount) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + deciCurTax;
                        }
                        else if (item.ItemCode.Contains("L") && customer.DiscountLDAmt == 1m)
                        {
                            item.Discount = decDiscountAmtToDistribute;
                            decDiscountAmtToDistribute = 0m;

                            decimal deciCurTax = (item.SubtotalButAL - item.Discount) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + deciCurTax;
                        }
                        else if (item.ItemCode.Contains("P") && customer.DiscountPOAmt == 1m)
                        {
                            item.Discount = decDiscountAmtToDistribute;
                            decDiscountAmtToDistribute = 0m;

                            decimal deciCurTax = (item.SubtotalButAL - item.Discount) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + deciCurTax;
                        }
                        else if (item.ItemCode.Contains("O") && customer.DiscountOTAmt == 1m)
                        {
                            item.Discount = decDiscountAmtToDistribute;
                            decDiscountAmtToDistribute = 0m;

                            decimal deciCurTax = (item.SubtotalButAL - item.Discount) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + deciCurTax;
                        }
                        else if (item.ItemCode.Contains("A") && customer.DiscountALAmt == 1m)
                        {
                            // Reached only when none of the four service categories matched with
                            // its flag. The remainder is set against the alteration part, and Tax
                            // is replaced by the alteration tax at index 2.
                            item.Discount = decDiscountAmtToDistribute;
                            decDiscountAmtToDistribute = 0m;

                            decimal deciCurTax = (item.SubtotalAL - item.Discount) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + deciCurTax;
                        }
                    }
                    else
                    {
                        if (item.ItemCode.Contains("D") && customer.DiscountDCAmt == 1m)
                        {
                            // The service subtotal is absorbed, at most the remainder, and tax is
                            // worked on what is left of it.
                            item.Discount = Math.Min(item.SubtotalButAL, decDiscountAmtToDistribute);
                            // Math.Min keeps the remainder at zero or above.
                            decDiscountAmtToDistribute -= item.Discount;

                            decimal deciCurTax = (item.SubtotalButAL - item.Discount) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + deciCurTax;
                        }
                        else if (item.ItemCode.Contains("L") && customer.DiscountLDAmt == 1m)
                        {                            
                            item.Discount = Math.Min(item.SubtotalButAL, decDiscountAmtToDistribute);
                            decDiscountAmtToDistribute -= item.Discount;

                            decimal deciCurTax = (item.SubtotalButAL - item.Discount) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + deciCurTax;
                        }
                        else if (item.ItemCode.Contains("P") && customer.DiscountPOAmt == 1m)
                        {
                            item.Discount = Math.Min(item.SubtotalButAL, decDiscountAmtToDistribute);
                            decDiscountAmtToDistribute -= item.Discount;

                            decimal deciCurTax = (item.SubtotalButAL - item.Discount) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + deciCurTax;
                        }
                        else if (item.ItemCode.Contains("O") && customer.DiscountOTAmt == 1m)
                        {
                            item.Discount = Math.Min(item.SubtotalButAL, decDiscountAmtToDistribute);
                            decDiscountAmtToDistribute -= item.Discount;

                            decimal deciCurTax = (item.SubtotalButAL - item.Discount) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + deciCurTax;
                        }
                        else if (item.ItemCode.Contains("A") && customer.DiscountALAmt == 1m)
                        {
                            // The alteration branch caps the discount at SubtotalAL instead.
                            // Example: SubtotalAL 12.00 and a remainder of 20.00 give a discount
                            // of 12.00 and leave a remainder of 8.00.
                            item.Discount = Math.Min(item.SubtotalAL, decDiscountAmtToDistribute);
                            decDiscountAmtToDistribute -= item.Discount;

                            decimal deciCurTax = (item.SubtotalAL - item.Discount) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
                            deciCurTax = Math.Round(deciCurTax, 2);
                            item.Tax = deciCurTax;

                            // The service part enters in full and only the alteration part is
                            // discounted.
                            item.FinalPrice = item.SubtotalButAL + (item.SubtotalAL - item.Discount) + deciCurTax;
                        }
                    }

                    // The price text is built the same way as in the percentage method, including
                    // setting InvoiceStatusCode to 2 when an option has a later price.
                    if (item.ItemCode.Contains("A"))
                    {
                        if (item.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
                        {
                            gridItem.Price = ("$" + item.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: LATER").PadLeft(10);

                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            gridItem.Price = ("$" + item.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else
                    {
                        if (!item.IsFuturePrice)
                            gridItem.Price = ("$" + item.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                        else
                            gridItem.Price = ("$" + item.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + ("A: LATER").PadLeft(10);
                    }

                    gridItem.Kinds = getCurrentGroupCode(item.GroupID);
                    // The totals and labels below follow the percentage method, but this path has
                    // no prepaid adjustment.
                    pieces += item.Pieces;
                    totalSubTotal += item.Subtotal;
                    totalDiscount += item.Discount;
                    totalFinalPrice += item.FinalPrice;
                    totalUpcharge += item.Upcharge;
                    totalTax += item.Tax;

                    // Options wrap at 35 characters, the same way as in the percentage method.
                    if (item.listSlipItemOptions != null)
                    {
                        int count = 0;
                        string strOptions = "";
                        foreach (Model.SlipItemOption slipItemOption in item.listSlipItemOptions)
                        {
                            int intMaxTextLengthPerLine = 35;
                            int intCurrentLineLength;
                            string strOptionText;

                            string strLine = strOptions.Split('\n').LastOrDefault();
                            
                            if (slipItemOption.Comment == "")
                            {
                                intCurrentLineLength = (strLine + ", " + slipItemOption.Quantity + " " + slipItemOption.Description).Length / intMaxTextLengthPerLine;
                            }
                            else
                            {
                                intCurrentLineLength = (strLine + ", " + slipItemOption.Quantity + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / intMaxTextLengthPerLine;
                            }

                            if (slipItemOption.Comment == "")
                                strOptionText = slipItemOption.Description;
                            else
                                strOptionText = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";

                            if (count == 0)
                            {
                                if (slipItemOption.Quantity != 0)
                                {
                                    strOptions = slipItemOption.Quantity + " " + strOptionText;
                                }
                                else
                                {
                                    strOptions = strOptionText;
                                }
                            }
                            else
                            {
                                if (intCurrentLineLength > strLine.Length / intMaxTextLengthPerLine)
                                {
                                    if (slipItemOption.Quantity != 0)
                                    {
                                        strOptions += Environment.NewLine + slipItemOption.Quantity + " " + strOptionText;
                                    }
                                    else
                                    {
                                        strOptions += Environment.NewLine + strOptionText;
                                    }
                                }
                                else
                                {
                                    if (slipItemOption.Quantity != 0)
                                    {
                                        strOptions += ", " + slipItemOption.Quantity + " " + strOptionText;
                                    }
                                    else
                                    {
                                        strOptions += ", " + strOptionText;
                                    }
                                }
                            }

                            count += 1;
                        }

                        gridItem.Description += strOptions;
                    }

                    gridItems.Add(gridItem);
                    lblTotalPcs.Content = pieces;
                    lblSubtotal.Content = totalSubTotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblDiscount.Content = totalDiscount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblTax.Content = totalTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblTotalAmt.Content = "$" + (totalSubTotal + totalUpcharge - totalDiscount + totalTax).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;

                    btnAlterationWithService.IsEnabled = true;
                }

                // Same scroll, select and focus steps as in the percentage method.
                if (dgInvoice.Items.Count > 0 && this.btnExpand.Content.ToString() == "Expand +")
                {
                    dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));
                    if (!this.Page_boGridInvoiceTouched)
                    {
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                    }

                    if (this.Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && !this.Page_boGridInvoiceTouched)
                    {
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        if (row != null)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    else if (this.Page_boGridInvoiceTouched)
                    {
                        dgInvoice.SelectedIndex = this.Page_intCurrentGridIndex;
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(this.Page_intCurrentGridIndex);
                        if (row != null)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown with this method's name, and changes already applied
                // stay in place.
                Common.GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountAmountAndGrid() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountAmountAndGrid() : " + ex.Message.ToString());
            }            
        }
    }
}
