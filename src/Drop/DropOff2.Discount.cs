/*
 * Applies, recalculates and removes invoice discounts on the drop-off screen. The discount button
 * runs a dialog and copies the chosen per-category percentages or amounts onto the customer, then
 * hands off to the percentage rebuild or the amount rebuild. Removing a discount zeroes the
 * percentages, restores undiscounted prices on single-category items and reruns the percentage
 * rebuild. That rebuild recomputes each slip item's discount, tax and final price from the
 * customer's percentages, regenerates the grid rows and rewrites both sets of total labels, adding
 * any prepaid discount. The customer percentages and the discount label must be set before the
 * rebuild runs, because it reads both.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using MainModule.Common;
using MainModule.Model;
using System.Data.SqlTypes;
using System.Drawing.Printing;
using Microsoft.VisualBasic;
using Spire.Pdf;
using System.Globalization;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        private void btnDiscount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A blockDiscount of 0 or less turns this check off. Otherwise employees whose
                // level is at or above it get no dialog: with blockDiscount 3, levels 3 and 4
                // return here and level 2 continues.
                if (Options.blockDiscount >= 1 && SettingInfo.EmpLevel >= Options.blockDiscount)
                    return;
                // These are reset before the dialog opens, so a cancelled dialog leaves the mode
                // at 0 and boExceptDiscount false, while the item prices stay untouched.
                customer.DiscountPercentOrAmount = 0;
                boExceptDiscount = false;
                dlgDropDiscount dlg = new dlgDropDiscount();
                dlg.ShowDialog();
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // A nonzero RemoveDiscount takes the removal branch below; zero means the
                    // dialog values are applied.
                    if (dlg.RemoveDiscount == 0)
                    {
                        // The per-category percentages are copied in every apply case, including
                        // amount mode, before the mode is checked.
                        customer.DiscountDC = dlg.DiscountDC;
                        customer.DiscountLD = dlg.DiscountLD;
                        customer.DiscountPO = dlg.DiscountPO;
                        customer.DiscountAL = dlg.DiscountAL;
                        customer.DiscountOT = dlg.DiscountOT;
                        int total = dlg.Total;
                        decimal totalAmt = dlg.TotalAmt;
                        // Mode 1 feeds the percentage rebuild and mode 2 the amount rebuild; any
                        // other value only copies the percentages.
                        if (dlg.PercentOrAmount == 1)
                        {
                            customer.DiscountPercentOrAmount = 1;
                            // Reflect the discount when it is applied to the whole invoice without checking any categories
                            if (dlg.Total == 1)
                            {
                                this.getBodyString(0);
                                decimal SubtotalButAL = Convert.ToDecimal(lblSubtotal.Content.ToString()) * Convert.ToInt16(totalAmt) * 0.01M;

                                // Only categories with a positive amount on the slip take the
                                // whole-invoice percentage; the others keep the dialog's values.
                                // Convert.ToInt16 rounds half to even, so 12.5 becomes 12 and 13.5
                                // becomes 14.
                                if (slip.ALAmt > 0) 
                                    customer.DiscountAL = Convert.ToInt16(totalAmt);

                                if (slip.DCAmt > 0)
                                    customer.DiscountDC = Convert.ToInt16(totalAmt);

                                if (slip.OTAmt > 0)
                                    customer.DiscountOT = Convert.ToInt16(totalAmt);

                                if (slip.LDAmt > 0)
                                    customer.DiscountLD = Convert.ToInt16(totalAmt);

                                if (slip.POAmt > 0)
                                    customer.DiscountPO = Convert.ToInt16(totalAmt);
                            }
                            // The rebuild reads the customer percentages set above, so they must
                            // be assigned before this call.
                            reOrganizeInVoiceDiscountPercentAndGrid();
                            this.resetCount();
                        }
                        else if (dlg.PercentOrAmount == 2)
                        {
                            // Amount mode copies the fixed amounts and passes the dialog's total
                            // flag and total amount on to the amount rebuild.
                            customer.DiscountPercentOrAmount = 2;
                            customer.DiscountDCAmt = dlg.DiscountDCAmt;
                            customer.DiscountLDAmt = dlg.DiscountLDAmt;
                            customer.DiscountPOAmt = dlg.DiscountPOAmt;
                            customer.DiscountALAmt = dlg.DiscountALAmt;
                            customer.DiscountOTAmt = dlg.DiscountOTAmt;
                            reOrganizeInVoiceDiscountAmountAndGrid(total, totalAmt);
                        }
                    }
                    else
                    {
                        // The label is zeroed first because the rebuild reads it into
                        // decCurrentDiscountAmt. With 0 there, the rebuild skips its prepaid
                        // adjustment and keeps the totals it computes itself.
                        lblDiscount.Content = lblDiscount2.Content = "0.00";

                        customer.DiscountDC = 0;
                        customer.DiscountLD = 0;
                        customer.DiscountPO = 0;
                        customer.DiscountAL = 0;
                        customer.DiscountOT = 0;

                        // The single-category items have their tax and final price restored here.
                        // With all percentages now 0, the rebuild below only zeroes Discount on
                        // non-alteration items and does not recompute their tax or price.
                        removeTotalDiscount();
                        reOrganizeInVoiceDiscountPercentAndGrid();
                    }

                    // This is set only once an OK result has been fully handled. A cancel or an
                    // exception leaves it false.
                    boExceptDiscount = true;
                }

            }
            catch (System.Exception ex)
            {
                // Any failure in the handler is written to the log file and shown to the user, and
                // the control stays open.
                GlobalModules.writeMessageToFile("Drop Off - btnDiscount_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnDiscount_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Restores the undiscounted subtotal, tax and final price on every item that carries a
        /// discount and whose code is exactly D, L, A, P or O. Items with combined codes are not
        /// matched here.
        /// </summary>
        private void removeTotalDiscount()
        {
            foreach (SlipItem item in this.slipItems)
            {
                if (item.Discount > 0)
                {
                    // The index into itemCategories follows a fixed order: 0 Dry Cleaning, 1
                    // Laundry, 2 Alteration, 3 Pressing, 4 Other.
                    if (item.ItemCode == "D") // Dry Cleaning
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        // Tax applies only to the non-alteration part. For example, SubtotalButAL
                        // 20.00 at a rate of 13 gives 2.60, and with SubtotalAL 0 the final price
                        // is 22.60.
                        decimal discountTax = item.SubtotalButAL * Convert.ToDecimal(itemCategories[0].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax = discountTax;

                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + discountTax;
                    }
                    else if (item.ItemCode == "L") // Laundry
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        decimal discountTax = item.SubtotalButAL * Convert.ToDecimal(itemCategories[1].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax = discountTax;

                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + discountTax;
                    }
                    else if (item.ItemCode == "A") // Alteration
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        // For an alteration item the tax base is SubtotalAL, not SubtotalButAL.
                        decimal discountTax = item.SubtotalAL * Convert.ToDecimal(itemCategories[2].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax = discountTax;

                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + discountTax;
                    }
                    else if (item.ItemCode == "P") // Pressing
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        decimal discountTax = item.SubtotalButAL * Convert.ToDecimal(itemCategories[3].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax = discountTax;

                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + discountTax;
                    }
                    else if (item.ItemCode == "O") // Other
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        decimal discountTax = item.SubtotalButAL * Convert.ToDecimal(itemCategories[4].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax = discountTax;

                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + discountTax;
                    }
                }
            }
        }

        // process Rounding
        private decimal treatRounding(decimal parItemDiscount)
        {
            // Rounds to the nearest five cents by the hundredths digit. 1.23 becomes 1.20, 1.25
            // stays 1.25, and 1.27 becomes 1.30. The result always ends in 0 or 5, so a second
            // call returns the same value.
            decimal decItemDiscount = default(decimal);
            // The invariant culture fixes the decimal point, so the last character is always the
            // hundredths digit.
            string sParItemDiscount = parItemDiscount.ToString("0.00", CultureInfo.InvariantCulture);
            // The last character is always a digit 0 to 9, so one of the three branches always
            // assigns the result.
            int iLastValue = Convert.ToInt16(sParItemDiscount.Substring(sParItemDiscount.Length - 1, 1));
            if (iLastValue >= 0 && iLastValue <= 4)
            {
                sParItemDiscount = sParItemDiscount.Substring(0, sParItemDiscount.Length - 1);
                sParItemDiscount += "0";
                decItemDiscount = Convert.ToDecimal(sParItemDiscount, CultureInfo.InvariantCulture);
            }
            else if (iLastValue == 5)
            {
                decItemDiscount = Convert.ToDecimal(sParItemDiscount, CultureInfo.InvariantCulture);
            }
            else if (iLastValue >= 6 && iLastValue <= 9)
            {
                sParItemDiscount = sParItemDiscount.Substring(0, sParItemDiscount.Length - 1);
                sParItemDiscount += "0";
                // The hundredths digit is replaced with 0 and ten cents is added. For example,
                // 2.98 becomes 2.90 + 0.10 = 3.00.
                decItemDiscount = Convert.ToDecimal(sParItemDiscount, CultureInfo.InvariantCulture) + 0.10M;
            }
            return decItemDiscount;
        }

        // Undiscounted tax on the non-alteration part, using the first matching category in the order D, L, P, O
        private decimal getServiceTax(SlipItem item)
        {
            // The indices 0, 1, 3 and 4 match the category order used throughout. Index 2 is left
            // out, since alteration tax is added separately by the caller.
            int idx = item.ItemCode.Contains('D') ? 0 : item.ItemCode.Contains('L') ? 1 : item.ItemCode.Contains('P') ? 3 : item.ItemCode.Contains('O') ? 4 : -1;
            // An item whose code has none of these letters, such as a pure alteration item, gets
            // no service tax.
            if (idx < 0)
                return 0.0M;
            return Math.Round(item.SubtotalButAL * Convert.ToDecimal(itemCategories[idx].TaxRate * .01), 2);
        }

        /// <summary>
        /// Rebuilds every slip item's discount, tax and final price from the customer percentages,
        /// then refills the grid and the totals. It runs after a discount is applied or removed.
        /// </summary>
        private void reOrganizeInVoiceDiscountPercentAndGrid()
        {
            try
            {
                int i = 0;
                decimal Subtotal = 0.00M;
                decimal Upcharge = 0.00M;
                decimal Discount = 0.00M;
                decimal Tax = 0.00M;
                decimal FinalPrice = 0.00M;

                gridItems.Clear();

                // This must be read before the loop rewrites lblDiscount. A positive value decides
                // whether the prepaid adjustment after the loop is applied.
                decCurrentDiscountAmt = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);
                // The items' own discounts before this pass, without any prepaid adjustment the
                // label may carry from an earlier pass.
                decimal decPreviousItemDiscountAmt = this.slipItems.Sum(slipItem => slipItem.Discount);
                
                this.resetTotalLabels();

                foreach (SlipItem item in this.slipItems)
                {
                    GridItem gridItem = new GridItem();
                    gridItem.Description = item.ItemDescription + Environment.NewLine;
                    gridItem.Quantity = "" + item.Quantity + "";
                    // Each item's discount is zeroed first, so repeated rebuilds never stack
                    // discounts.
                    item.Discount = 0.0M;
                    // Alteration items have their tax reset to the service part here because the
                    // alteration branch adds its tax with +=. Without this reset, tax would grow
                    // on every rebuild.
                    if (item.ItemCode.Contains('A'))
                        item.Tax = getServiceTax(item);

                    // Only the first category in the order D, L, P, O that the code contains and
                    // that has a positive percentage is discounted. An item coded DL with DC 0 and
                    // LD 10 gets the Laundry discount.
                    if (item.ItemCode.Contains('D') && customer.DiscountDC > 0) // Dry Cleaning
                    {
                        // With SubtotalButAL 20.00 and DiscountDC 10, the discount is 2.00, the
                        // tax at 13 is 18.00 × 0.13 = 2.34, and the final price is SubtotalAL +
                        // 18.00 + 2.34.
                        decimal ItemDiscount = item.SubtotalButAL * customer.DiscountDC * 0.01M;
                        // Strings.FormatNumber rounds to two decimals, and the result is parsed
                        // back into a decimal.
                        ItemDiscount = Convert.ToDecimal(Strings.FormatNumber(ItemDiscount, 2));
                        // handle Rounding for Discount Percentage
                        if (Options.Rounding == 1)
                        {
                            ItemDiscount = treatRounding(ItemDiscount);
                        }
                        item.Discount = ItemDiscount;

                        decimal discountTax = (item.SubtotalButAL - ItemDiscount) * Convert.ToDecimal(itemCategories[0].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax = discountTax;

                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - ItemDiscount) + discountTax;
                    }
                    else if (item.ItemCode.Contains('L') && customer.DiscountLD > 0) // Laundry
                    {
                        decimal ItemDiscount = item.SubtotalButAL * customer.DiscountLD * 0.01M;
                        ItemDiscount = Convert.ToDecimal(Strings.FormatNumber(ItemDiscount, 2));

                        // handle Rounding for Discount Percentage
                        if (Options.Rounding == 1)
                        {
                            ItemDiscount = treatRounding(ItemDiscount);
                        }
                        item.Discount = ItemDiscount;

                        // handle Rounding for Discount Percentage
                        if (Options.Rounding == 1)
                        {
                            // The value is already a multiple of five cents here, so this call
                            // leaves it as it is.
                            ItemDiscount = treatRounding(ItemDiscount);
                        }

                        decimal discountTax = (item.SubtotalButAL - ItemDiscount) * Convert.ToDecimal(itemCategories[1].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax = discountTax;

                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - ItemDiscount) + discountTax;
                    }
                    else if (item.ItemCode.Contains('P') && customer.DiscountPO > 0) // Pressing
                    {
                        decimal ItemDiscount = item.SubtotalButAL * customer.DiscountPO * 0.01M;
                        ItemDiscount = Convert.ToDecimal(Strings.FormatNumber(ItemDiscount, 2));

                        // handle Rounding for Discount Percentage
                        if (Options.Rounding == 1)
                        {
                            ItemDiscount = treatRounding(ItemDiscount);
                        }
                        item.Discount = ItemDiscount;

                        // handle Rounding for Discount Percentage
                        if (Options.Rounding == 1)
                        {
                            ItemDiscount = treatRounding(ItemDiscount);
                        }

                        decimal discountTax = (item.SubtotalButAL - ItemDiscount) * Convert.ToDecimal(itemCategories[3].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax = discountTax;

                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - ItemDiscount) + discountTax;
                    }
                    else if (item.ItemCode.Contains('O') && customer.DiscountOT > 0) // Other
                    {
                        decimal ItemDiscount = item.SubtotalButAL * customer.DiscountOT * 0.01M;
                        ItemDiscount = Convert.ToDecimal(Strings.FormatNumber(ItemDiscount, 2));

                        // handle Rounding for Discount Percentage
                        if (Options.Rounding == 1)
                        {
                            ItemDiscount = treatRounding(ItemDiscount);
                        }
                        item.Discount = ItemDiscount;

                        // handle Rounding for Discount Percentage

                        if (Options.Rounding == 1)
                        {
                            ItemDiscount = treatRounding(ItemDiscount);
                        }

                        decimal discountTax = (item.SubtotalButAL - ItemDiscount) * Convert.ToDecimal(itemCategories[4].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax = discountTax;

                        item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - ItemDiscount) + discountTax;
                    }

                    // This branch runs for every alteration item, even when DiscountAL is 0, and
                    // adds the alteration tax on top of the service tax.
                    if (item.ItemCode.Contains('A')) // Alteration
                    {
                        // For example, SubtotalAL 10.00 at 20 percent gives a discount of 2.00,
                        // and at a 13 percent rate it adds 1.04 tax. Combined with the Dry
                        // Cleaning example, Discount becomes 4.00, Tax 3.38 and FinalPrice 10 + 20
                        // − 4 + 3.38 = 29.38.
                        decimal ItemDiscount = item.SubtotalAL * customer.DiscountAL * 0.01M;
                        ItemDiscount = Convert.ToDecimal(Strings.FormatNumber(ItemDiscount, 2));

                        // handle Rounding for Discount Percentage
                        if (Options.Rounding == 1)
                        {
                            ItemDiscount = treatRounding(ItemDiscount);
                        }
                        item.Discount += ItemDiscount;
                        
                        // handle Rounding for Discount Percentage
                        if (Options.Rounding == 1)
                        {
                            ItemDiscount = treatRounding(ItemDiscount);
                        }

                        decimal discountTax = (item.SubtotalAL - ItemDiscount) * Convert.ToDecimal(itemCategories[2].TaxRate * .01);
                        discountTax = Math.Round(discountTax, 2);
                        item.Tax += discountTax;

                        // The final price is rebuilt from the item's combined discount and tax, so
                        // it covers both the service and alteration parts.
                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL - item.Discount + item.Tax;
                    }

                    // display future price additional message label for AL Category
                    if (item.ItemCode.Contains('A')) // for AL Category
                    {
                        // If any option on the alteration item has a future price, the row shows
                        // "A: LATER" and the slip status code is set to 2.
                        if (item.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice == true).Count() > 0)
                        {
                            // PadLeft(10) right-aligns each amount in a ten-character column, so
                            // the two lines of the price stay lined up.
                            gridItem.Price = ("$" + item.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10)
                            + "\n" + ("A: LATER".PadLeft(10));
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            gridItem.Price = ("$" + item.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10)
                            + "\n" + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else if (item.IsFuturePrice)   // display future price additional message label for others than for AL Category
                    {
                        gridItem.Price = ("$" + item.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10)
                                       + Environment.NewLine
                                       + ("A: LATER".PadLeft(10));
                    }
                    else
                    {
                        gridItem.Price = ("$" + item.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    // Each total below is a running sum across all items.
                    gridItem.Kinds = getCurrentGroupCode(item.GroupID);

                    i += item.Pieces;
                    Subtotal += item.Subtotal;
                    Discount += item.Discount;

                    FinalPrice += item.FinalPrice;

                    Upcharge += item.Upcharge;
                    Tax += item.Tax;

                    /////////////////////////////////////
                    // 6/15/2015  From T-Shirt Options >
                    /////////////////////////////////////
                    if (item.listSlipItemOptions != null)
                    {
                        // The option text is wrapped into lines of about 35 characters, with
                        // options on the same line joined by ", ".
                        int optionIndex = 0;
                        string appendString = "";
                        // Maximum number of characters will be shown on Dialog
                        int maxLength = 35;
                        foreach (SlipItemOption DO in item.listSlipItemOptions)
                        {
                            int tmpLastItemLength = 0;
                            string tmpLastItem = appendString.Split('\n').LastOrDefault();
                            // These are integer divisions, so they count how many full
                            // 35-character blocks the current last line fills.
                            tmpLastItemLength = tmpLastItem.Length / maxLength;

                            int tmpStrLength = 0;
                            // The projected length always includes the quantity and the untrimmed
                            // comment, even though the text appended below leaves out a zero
                            // quantity and trims the comment.
                            if (DO.Comment == "")
                                // Max 35 character
                                tmpStrLength = (tmpLastItem + ", " + DO.Quantity + " " + DO.Description).Length / maxLength;
                            else
                                tmpStrLength = (tmpLastItem + ", " + DO.Quantity + " " + DO.Description + "[" + DO.Comment + "]").Length / maxLength;


                            string description = "";
                            if (DO.Comment == "")
                                description = DO.Description;
                            else
                                description = DO.Description + "[" + DO.Comment.Trim() + "]";

                            // First Record
                            if (optionIndex == 0)
                            {
                                if (DO.Quantity != 0)
                                    appendString = DO.Quantity + " " + description;
                                else
                                    appendString = description;
                            }
                            else
                            {
                                // Next Record - over the maxLength
                                if (tmpStrLength > tmpLastItemLength)
                                {
                                    if (DO.Quantity != 0)
                                        appendString += Environment.NewLine + DO.Quantity + " " + description;
                                    else
                                        appendString += Environment.NewLine + description;
                                }
                                else
                                {
                                    // Next Record - smaller than maxLength
                                    if (DO.Quantity != 0)
                                        appendString += ", " + DO.Quantity + " " + description;
                                    else
                                        appendString += ", " + description;
                                }
                            }
                            optionIndex++;
                        }
                        gridItem.Description += appendString;
                    }
                    ////////////////< T-Shirt Options

                    gridItems.Add(gridItem);
                    // The labels are rewritten after each item, so they hold the full totals once
                    // the loop ends. With no items they keep the state resetTotalLabels gave them.
                    lblTotalPcs.Content = i;
                    lblSubtotal.Content = Subtotal.ToString("0.00", CultureInfo.InvariantCulture);
                    lblDiscount.Content = Discount.ToString("0.00", CultureInfo.InvariantCulture);
                    lblTax.Content = Tax.ToString("0.00",CultureInfo.InvariantCulture);
                    // Total = Subtotal + Upcharge − Discount + Tax.
                    lblTotalAmt.Content = "$" + (Subtotal + Upcharge - Discount + Tax).ToString("0.00", CultureInfo.InvariantCulture);

                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;

                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;

                    btnAlterationWithService.IsEnabled = true;
                }

                // apply the prepaid discount amount
                if (Page_PrepaidAmount > 0)
                {
                    decimal decPageDiscount = 0.00M;
                    // With a prepaid amount, only the part of the prepaid discount above the
                    // items' discounts before the rebuild is added. For example, prepaid 10.00
                    // with previous item discounts of 4.00 adds 6.00.
                    decPageDiscount = Page_PrepaidDiscountAmt - decPreviousItemDiscountAmt; // If prepaid applied, should deduce current discount on this page 
                    // The prepaid portion is added only if the discount label was positive on
                    // entry, so the removal path, which zeroes the label first, never gets it.
                    if (decCurrentDiscountAmt > 0)
                    {
                        lblDiscount2.Content = lblDiscount.Content = (Discount + decPageDiscount).ToString("0.00", CultureInfo.InvariantCulture);
                        // The extra prepaid portion is taken off the total too, so the displayed
                        // total stays consistent with the displayed discount.
                        lblTotalAmt2.Content = lblTotalAmt.Content = "$" + (Subtotal + Upcharge - Discount - decPageDiscount + Tax).ToString("0.00", CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    if (decCurrentDiscountAmt > 0)
                    {
                        // Without a prepaid amount, this writes back the totals the loop already
                        // produced.
                        lblDiscount2.Content = lblDiscount.Content = Discount.ToString("0.00", CultureInfo.InvariantCulture);
                        lblTotalAmt2.Content = lblTotalAmt.Content = "$" + (Subtotal + Upcharge - Discount + Tax).ToString("0.00", CultureInfo.InvariantCulture);
                    }
                }

                // Scrolling and selection change only while the expand button shows "Expand +" and
                // the grid has rows.
                if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
                {
                    dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));
                    // If the user has not touched the grid, the last row is selected. Otherwise
                    // the row they were on is restored further down.
                    if (!Page_boGridInvoiceTouched)
                    {
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                    }

                    if(Page_intCurrentGridIndex == (dgInvoice.Items.Count - 1) && !Page_boGridInvoiceTouched)
                    {
                        // to have focus
                        DataGridRow dgrow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        if (dgrow != null)
                        {
                            dgrow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    else if (Page_boGridInvoiceTouched)
                    {
                        // The stored index is used as it stands, so it must still be a valid row
                        // after the rebuild.
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                        DataGridRow dgrow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
                        if (dgrow != null)
                        {
                            dgrow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors in the rebuild are logged and shown, and whatever labels and grid rows
                // were already written stay as they are.
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
            }
        }
    }
}
