/*
 * Works out the discount, tax and final price of each slip item and rebuilds the invoice grid rows
 * and total labels from the slip's items. calculateDiscount_TaxForSlipItem picks rates and a
 * discount base from the item's ItemCode. It writes Discount, Tax and FinalPrice back onto the
 * item and draws down the shared Page_DiscountDollarAmount pool in amount mode.
 * reOrganizeInvoiceGrid and reOrganizeInvoiceGrid_0328_2021 both clear gridItems and recalculate
 * each item unless boEdit_InitialProcessing is set. They then format price and option text, sum
 * the totals into two label sets and restore the DataGrid selection and focus. Because the dollar
 * pool is a field, the order in which items are recalculated decides which items receive an amount
 * discount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Writes Discount, Tax and FinalPrice onto parSlipItem and updates the fields
        /// Page_DiscountDollarAmount and Page_currentItemTaxRate. parCheckWeight is only passed on
        /// to checkDiscount_Availability. An ItemCode that matches no case leaves Discount and Tax
        /// as they were, and FinalPrice is still recomputed from them. A thrown exception is shown
        /// in a message box and stops before FinalPrice is updated.
        /// </summary>
        private void calculateDiscount_TaxForSlipItem(Model.SlipItem parSlipItem, int parCheckWeight = 0)
        {
            try
            {
                // Rate from getItemTaxRate code 30 that applies to the SubtotalAL part; only the
                // two-part cases (AD, AL, AP, AO) set it.
                decimal _AL_Tax_Rate = 0;
                // In percent mode, holds the discount taken from the SubtotalAL part so the tax
                // formula can give that part back to the first term and charge it against the
                // second; it stays 0 in amount mode.
                decimal _AL_Tax = 0;

                // Single-part codes (D, L, P, O, A) discount and tax Subtotal as a whole. Two-part
                // codes (AD, AL, AP, AO) split it into SubtotalButAL at the category's own rate
                // and SubtotalAL at the A rate (Page_DiscountAL, tax code 30).
                switch (parSlipItem.ItemCode)
                {
                    case "D":
                        // When discounting is not available the discount is forced to 0. When it
                        // is available but no branch below assigns it, the item keeps the Discount
                        // it already held.
                        if (checkDiscount_Availability(parCheckWeight))
                        {
                            // Only the D and AD cases test for LEATHER, upper-casing the
                            // description so the match ignores case; such items get no new
                            // discount here.
                            if (!parSlipItem.ItemDescription.ToUpper().Contains("LEATHER"))
                            {
                                // Mode 1 is a percentage: Subtotal 20.00 with Page_DiscountDC 15
                                // gives 20.00 × 15 × 0.01 = 3.00.
                                if (customer.DiscountPercentOrAmount == 1)
                                {
                                    parSlipItem.Discount = parSlipItem.Subtotal * Page_DiscountDC * 0.01M;
                                }
                                else if (customer.DiscountPercentOrAmount == 2 && Page_DiscountDCAmt == 1)  // Amount
                                {
                                    // Amount mode draws from one pool shared by all items, capped
                                    // by the item's FinalPrice as left by the previous
                                    // calculation. With a pool of 10.00, an item at 6.00 takes
                                    // 6.00 and leaves 4.00; the next item at 8.00 takes the
                                    // remaining 4.00.
                                    if (parSlipItem.FinalPrice >= Page_DiscountDollarAmount)
                                    {
                                        parSlipItem.Discount = Page_DiscountDollarAmount;
                                        // The pool is emptied, so later items in the same pass get
                                        // no amount discount unless other code refills the pool.
                                        Page_DiscountDollarAmount = 0;
                                    }
                                    else
                                    {
                                        parSlipItem.Discount = parSlipItem.FinalPrice;
                                        Page_DiscountDollarAmount -= parSlipItem.Discount;
                                    }
                                }
                            }
                        }
                        else
                            parSlipItem.Discount = 0;

                        // Rounding happens before tax so the tax below is charged on the rounded
                        // discount.
                        if (Common.Options.Rounding == 1)
                            parSlipItem.Discount = treatRounding(parSlipItem.Discount);

                        // Code 10 selects the rate for this category; the value also stays in the
                        // Page_currentItemTaxRate field after the method returns.
                        Page_currentItemTaxRate = (decimal)getItemTaxRate(parSlipItem.ItemID, 10);
                        // Example: (20.00 − 3.00) × 0.08 = 1.36, so FinalPrice becomes 20.00 −
                        // 3.00 + 1.36 = 18.36.
                        if (Page_currentItemTaxRate != 0)
                            parSlipItem.Tax = (parSlipItem.Subtotal - parSlipItem.Discount) * Page_currentItemTaxRate;
                        else
                            parSlipItem.Tax = 0;
                        break;

                    // Two-part form of D: SubtotalButAL uses Page_DiscountDC and tax code 10, and
                    // SubtotalAL uses Page_DiscountAL and tax code 30. There is a LEATHER
                    // exclusion as in D.
                    case "AD":
                        if (checkDiscount_Availability(parCheckWeight))
                        {
                            if (!parSlipItem.ItemDescription.ToUpper().Contains("LEATHER"))
                            {
                                if (customer.DiscountPercentOrAmount == 1)
                                {
                                    // Example: SubtotalButAL 30.00 at 10% gives 3.00, SubtotalAL
                                    // 10.00 at 20% gives _AL_Tax 2.00, so Discount totals 5.00.
                                    parSlipItem.Discount = parSlipItem.SubtotalButAL * Page_DiscountDC * 0.01M;
                                    // _AL_Tax is kept apart from Discount so the tax line can
                                    // split the discount back between the two parts.
                                    _AL_Tax = parSlipItem.SubtotalAL * Page_DiscountAL * 0.01M;
                                    parSlipItem.Discount += _AL_Tax;
                                }
                                else if (customer.DiscountPercentOrAmount == 2)
                                {
                                    // Each part draws from the same pool in turn, first capped by
                                    // SubtotalButAL and then by SubtotalAL rather than by
                                    // FinalPrice. The second part uses += so it adds to what the
                                    // first part assigned.
                                    if (Page_DiscountDCAmt == 1)  // Amount
                                    {
                                        if (parSlipItem.SubtotalButAL >= Page_DiscountDollarAmount)
                                        {
                                            parSlipItem.Discount = Page_DiscountDollarAmount;
                                            Page_DiscountDollarAmount = 0;
                                        }
                                        else
                                        {
                                            parSlipItem.Discount = parSlipItem.SubtotalButAL;
                                            Page_DiscountDollarAmount -= parSlipItem.Discount;
                                        }
                                    }
                                    // Runs even when the first part was skipped; in that case +=
                                    // adds to the Discount the item already held.
                                    if (Page_DiscountALAmt == 1)  // Amount
                                    {
                                        if (parSlipItem.SubtotalAL >= Page_DiscountDollarAmount)
                                        {
                                            parSlipItem.Discount += Page_DiscountDollarAmount;
                                            Page_DiscountDollarAmount = 0;
                                        }
                                        else
                                        {
                                            parSlipItem.Discount += parSlipItem.SubtotalAL;
                                            Page_DiscountDollarAmount -= parSlipItem.SubtotalAL;
                                        }
                                    }
                                }
                            }
                        }
                        else
                            parSlipItem.Discount = 0;

                        // Rounding changes Discount but not _AL_Tax, so any rounding difference
                        // lands in the SubtotalButAL term of the tax.
                        if (Common.Options.Rounding == 1)
                            parSlipItem.Discount = treatRounding(parSlipItem.Discount);


                        // Because Discount already includes _AL_Tax, the first term equals
                        // (SubtotalButAL − its own discount) × rate. With the numbers above and
                        // rates 0.10 and 0.05: (30 − 5 + 2) × 0.10 + (10 − 2) × 0.05 = 2.70 + 0.40
                        // = 3.10.
                        Page_currentItemTaxRate = (decimal)getItemTaxRate(parSlipItem.ItemID, 10);
                        _AL_Tax_Rate = (decimal)getItemTaxRate(parSlipItem.ItemID, 30);
                        // Only the main rate is tested: if it is 0 the whole tax is 0, even when
                        // the SubtotalAL rate is not.
                        if (Page_currentItemTaxRate != 0)
                            parSlipItem.Tax = (parSlipItem.SubtotalButAL - parSlipItem.Discount + _AL_Tax) * Page_currentItemTaxRate + (parSlipItem.SubtotalAL - _AL_Tax) * _AL_Tax_Rate;
                        else
                            parSlipItem.Tax = 0;
                        break;

                    // Same shape as D but with Page_DiscountLD, Page_DiscountLDAmt and tax code
                    // 20, and with no LEATHER test.
                    case "L":
                        if (checkDiscount_Availability(parCheckWeight))
                        {
                            if (customer.DiscountPercentOrAmount == 1)
                            {
                                parSlipItem.Discount = parSlipItem.Subtotal * Page_DiscountLD * 0.01M;
                            }
                            else if (customer.DiscountPercentOrAmount == 2 && Page_DiscountLDAmt == 1)  // Amount
                            {
                                if (parSlipItem.FinalPrice >= Page_DiscountDollarAmount)
                                {
                                    parSlipItem.Discount = Page_DiscountDollarAmount;
                                    Page_DiscountDollarAmount = 0;
                                }
                                else
                                {
                                    parSlipItem.Discount = parSlipItem.FinalPrice;
                                    Page_DiscountDollarAmount -= parSlipItem.Discount;
                                }
                            }
                        }
                        else
                            parSlipItem.Discount = 0;

                        if (Common.Options.Rounding == 1)
                            parSlipItem.Discount = treatRounding(parSlipItem.Discount);

                        Page_currentItemTaxRate = (decimal)getItemTaxRate(parSlipItem.ItemID, 20);
                        if (Page_currentItemTaxRate != 0)
                            parSlipItem.Tax = (parSlipItem.Subtotal - parSlipItem.Discount) * Page_currentItemTaxRate;
                        else
                            parSlipItem.Tax = 0;
                        break;

                    // Two-part form of L: the first part uses Page_DiscountLD and code 20, and the
                    // second part uses the A rate and code 30.
                    case "AL":
                        if (checkDiscount_Availability(parCheckWeight))
                        {
                            if (customer.DiscountPercentOrAmount == 1)
                            {
                                // Same split as AD: the SubtotalButAL part at the L rate, plus
                                // _AL_Tax from SubtotalAL at the A rate.
                                parSlipItem.Discount = parSlipItem.SubtotalButAL * Page_DiscountLD * 0.01M;
                                _AL_Tax = parSlipItem.SubtotalAL * Page_DiscountAL * 0.01M;
                                parSlipItem.Discount += _AL_Tax;
                            }
                            else if (customer.DiscountPercentOrAmount == 2)
                            {
                                if (Page_DiscountLDAmt == 1)  // Amount
                                {
                                    if (parSlipItem.SubtotalButAL >= Page_DiscountDollarAmount)
                                    {
                                        parSlipItem.Discount = Page_DiscountDollarAmount;
                                        Page_DiscountDollarAmount = 0;
                                    }
                                    else
                                    {
                                        parSlipItem.Discount = parSlipItem.SubtotalButAL;
                                        Page_DiscountDollarAmount -= parSlipItem.Discount;
                                    }
                                }
                                if (Page_DiscountALAmt == 1)  // Amount
                                {
                                    if (parSlipItem.SubtotalAL >= Page_DiscountDollarAmount)
                                    {
                                        parSlipItem.Discount += Page_DiscountDollarAmount;
                                        Page_DiscountDollarAmount = 0;
                                    }
                                    else
                                    {
                                        parSlipItem.Discount += parSlipItem.SubtotalAL;
                                        Page_DiscountDollarAmount -= parSlipItem.SubtotalAL;
                                    }
                                }
                            }
                        }
                        else
                            parSlipItem.Discount = 0;

                        if (Common.Options.Rounding == 1)
                            parSlipItem.Discount = treatRounding(parSlipItem.Discount);

                        // Code 20 taxes the SubtotalButAL part and code 30 taxes the SubtotalAL
                        // part.
                        Page_currentItemTaxRate = (decimal)getItemTaxRate(parSlipItem.ItemID, 20);
                        _AL_Tax_Rate = (decimal)getItemTaxRate(parSlipItem.ItemID, 30);
                        if (Page_currentItemTaxRate != 0)
                            parSlipItem.Tax = (parSlipItem.SubtotalButAL - parSlipItem.Discount + _AL_Tax) * Page_currentItemTaxRate + (parSlipItem.SubtotalAL - _AL_Tax) * _AL_Tax_Rate;
                        else
                            parSlipItem.Tax = 0;
                        break;

                    // Single-part case using Page_DiscountPO, Page_DiscountPOAmt and tax code 40.
                    case "P":
                        if (checkDiscount_Availability(parCheckWeight))
                        {
                            if (customer.DiscountPercentOrAmount == 1)
                            {
                                parSlipItem.Discount = parSlipItem.Subtotal * Page_DiscountPO * 0.01M;
                            }
                            else if (customer.DiscountPercentOrAmount == 2 && Page_DiscountPOAmt == 1)  // Amount
                            {
                                if (parSlipItem.FinalPrice >= Page_DiscountDollarAmount)
                                {
                                    parSlipItem.Discount = Page_DiscountDollarAmount;
                                    Page_DiscountDollarAmount = 0;
                                }
                                else
                                {
                                    parSlipItem.Discount = parSlipItem.FinalPrice;
                                    Page_DiscountDollarAmount -= parSlipItem.Discount;
                                }
                            }
                        }
                        else
                            parSlipItem.Discount = 0;

                        if (Common.Options.Rounding == 1)
                            parSlipItem.Discount = treatRounding(parSlipItem.Discount);

                        Page_currentItemTaxRate = (decimal)getItemTaxRate(parSlipItem.ItemID, 40);
                        if (Page_currentItemTaxRate != 0)
                            parSlipItem.Tax = (parSlipItem.Subtotal - parSlipItem.Discount) * Page_currentItemTaxRate;
                        else
                            parSlipItem.Tax = 0;
                        break;

                    // Two-part form of P: Page_DiscountPO and code 40 for SubtotalButAL, and the A
                    // rate with code 30 for SubtotalAL.
                    case "AP":
                        if (checkDiscount_Availability(parCheckWeight))
                        {
                            if (customer.DiscountPercentOrAmount == 1)
                            {
                                parSlipItem.Discount = parSlipItem.SubtotalButAL * Page_DiscountPO * 0.01M;
                                _AL_Tax = parSlipItem.SubtotalAL * Page_DiscountAL * 0.01M;
                                parSlipItem.Discount += _AL_Tax;
                            }
                            else if (customer.DiscountPercentOrAmount == 2)
                            {
                                if (Page_DiscountPOAmt == 1)  // Amount
                                {
                                    if (parSlipItem.SubtotalButAL >= Page_DiscountDollarAmount)
                                    {
                                        parSlipItem.Discount = Page_DiscountDollarAmount;
                                        Page_DiscountDollarAmount = 0;
                                    }
                                    else
                                    {
                                        parSlipItem.Discount = parSlipItem.SubtotalButAL;
                                        Page_DiscountDollarAmount -= parSlipItem.Discount;
                                    }
                                }
                                if (Page_DiscountALAmt == 1)  // Amount
                                {
                                    if (parSlipItem.SubtotalAL >= Page_DiscountDollarAmount)
                                    {
                                        parSlipItem.Discount += Page_DiscountDollarAmount;
                                        Page_DiscountDollarAmount = 0;
                                    }
                                    else
                                    {
                                        parSlipItem.Discount += parSlipItem.SubtotalAL;
                                        Page_DiscountDollarAmount -= parSlipItem.SubtotalAL;
                                    }
                                }
                            }
                        }
                        else
                            parSlipItem.Discount = 0;

                        if (Common.Options.Rounding == 1)
                            parSlipItem.Discount = treatRounding(parSlipItem.Discount);

                        // Code 40 for the main part and code 30 for the SubtotalAL part.
                        Page_currentItemTaxRate = (decimal)getItemTaxRate(parSlipItem.ItemID, 40);
                        _AL_Tax_Rate = (decimal)getItemTaxRate(parSlipItem.ItemID, 30);
                        if (Page_currentItemTaxRate != 0)
                            parSlipItem.Tax = (parSlipItem.SubtotalButAL - parSlipItem.Discount + _AL_Tax) * Page_currentItemTaxRate + (parSlipItem.SubtotalAL - _AL_Tax) * _AL_Tax_Rate;
                        else
                            parSlipItem.Tax = 0;
                        break;

                    // Single-part case using Page_DiscountOT, Page_DiscountOTAmt and tax code 50.
                    case "O":
                        if (checkDiscount_Availability(parCheckWeight))
                        {
                            if (customer.DiscountPercentOrAmount == 1)
                            {
                                parSlipItem.Discount = parSlipItem.Subtotal * Page_DiscountOT * 0.01M;
                            }
                            else if (customer.DiscountPercentOrAmount == 2 && Page_DiscountOTAmt == 1)  // Amount
                            {
                                if (parSlipItem.FinalPrice >= Page_DiscountDollarAmount)
                                {
                                    parSlipItem.Discount = Page_DiscountDollarAmount;
                                    Page_DiscountDollarAmount = 0;
                                }
                                else
                                {
                                    parSlipItem.Discount = parSlipItem.FinalPrice;
                                    Page_DiscountDollarAmount -= parSlipItem.Discount;
                                }
                            }
                        }
                        else
                            parSlipItem.Discount = 0;

                        if (Common.Options.Rounding == 1)
                            parSlipItem.Discount = treatRounding(parSlipItem.Discount);

                        Page_currentItemTaxRate = (decimal)getItemTaxRate(parSlipItem.ItemID, 50);
                        if (Page_currentItemTaxRate != 0)
                            parSlipItem.Tax = (parSlipItem.Subtotal - parSlipItem.Discount) * Page_currentItemTaxRate;
                        else
                            parSlipItem.Tax = 0;
                        break;

                    // Two-part form of O: Page_DiscountOT and code 50 for SubtotalButAL, and the A
                    // rate with code 30 for SubtotalAL.
                    case "AO":
                        if (checkDiscount_Availability(parCheckWeight))
                        {
                            if (customer.DiscountPercentOrAmount == 1)
                            {
                                parSlipItem.Discount = parSlipItem.SubtotalButAL * Page_DiscountOT * 0.01M;
                                _AL_Tax = parSlipItem.SubtotalAL * Page_DiscountAL * 0.01M;
                                parSlipItem.Discount += _AL_Tax;
                            }
                            else if (customer.DiscountPercentOrAmount == 2)
                            {
                                if (Page_DiscountOTAmt == 1)  // Amount
                                {
                                    if (parSlipItem.SubtotalButAL >= Page_DiscountDollarAmount)
                                    {
                                        parSlipItem.Discount = Page_DiscountDollarAmount;
                                        Page_DiscountDollarAmount = 0;
                                    }
                                    else
                                    {
                                        parSlipItem.Discount = parSlipItem.SubtotalButAL;
                                        Page_DiscountDollarAmount -= parSlipItem.Discount;
                                    }
                                }

                                if (Page_DiscountALAmt == 1)  // Amount
                                {
                                    if (parSlipItem.SubtotalAL >= Page_DiscountDollarAmount)
                                    {
                                        parSlipItem.Discount += Page_DiscountDollarAmount;
                                        Page_DiscountDollarAmount = 0;
                                    }
                                    else
                                    {
                                        parSlipItem.Discount += parSlipItem.SubtotalAL;
                                        Page_DiscountDollarAmount -= parSlipItem.SubtotalAL;
                                    }
                                }
                            }
                        }
                        else
                            parSlipItem.Discount = 0;


                        if (Common.Options.Rounding == 1)
                            parSlipItem.Discount = treatRounding(parSlipItem.Discount);

                        // Code 50 for the main part and code 30 for the SubtotalAL part.
                        Page_currentItemTaxRate = (decimal)getItemTaxRate(parSlipItem.ItemID, 50);
                        _AL_Tax_Rate = (decimal)getItemTaxRate(parSlipItem.ItemID, 30);
                        if (Page_currentItemTaxRate != 0)
                            parSlipItem.Tax = (parSlipItem.SubtotalButAL - parSlipItem.Discount + _AL_Tax) * Page_currentItemTaxRate + (parSlipItem.SubtotalAL - _AL_Tax) * _AL_Tax_Rate;
                        else
                            parSlipItem.Tax = 0;
                        break;

                    // Single-part case whose whole Subtotal uses the same A discount
                    // (Page_DiscountAL, Page_DiscountALAmt) and tax code 30 that the two-part
                    // cases apply to their SubtotalAL part.
                    case "A":
                        if (checkDiscount_Availability(parCheckWeight))
                        {
                            if (customer.DiscountPercentOrAmount == 1)
                            {
                                parSlipItem.Discount = parSlipItem.Subtotal * Page_DiscountAL * 0.01M;
                            }
                            else if (customer.DiscountPercentOrAmount == 2 && Page_DiscountALAmt == 1)  // Amount
                            {
                                if (parSlipItem.FinalPrice >= Page_DiscountDollarAmount)
                                {
                                    parSlipItem.Discount = Page_DiscountDollarAmount;
                                    Page_DiscountDollarAmount = 0;
                                }
                                else
                                {
                                    parSlipItem.Discount = parSlipItem.FinalPrice;
                                    Page_DiscountDollarAmount -= parSlipItem.Discount;
                                }
                            }
                        }
                        else
                            parSlipItem.Discount = 0;

                        if (Common.Options.Rounding == 1)
                            parSlipItem.Discount = treatRounding(parSlipItem.Discount);

                        Page_currentItemTaxRate = (decimal)getItemTaxRate(parSlipItem.ItemID, 30);
                        if (Page_currentItemTaxRate != 0)
                            parSlipItem.Tax = (parSlipItem.Subtotal - parSlipItem.Discount) * Page_currentItemTaxRate;
                        else
                            parSlipItem.Tax = 0;
                        break;

                }
                // Common to every case, including unmatched codes: FinalPrice = Subtotal −
                // Discount + Tax. The amount-mode caps above read this value from the previous
                // run.
                parSlipItem.FinalPrice = parSlipItem.Subtotal - parSlipItem.Discount + parSlipItem.Tax;
            }
            catch (Exception ex)
            {
                // The error is only shown, not rethrown, so the caller continues with whatever
                // values were written before the failure.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds a fixed-width label with the unit price starting at column 19. A description over
        /// 18 characters is cut to 18 and followed by a space, and a shorter one is padded to 19.
        /// "SHIRT" becomes "SHIRT" plus 14 spaces and then the price. On an exception, such as a
        /// null description, it shows a message and returns an empty string.
        /// </summary>
        private string remakeByPoundDescription(string parDescription, Model.SlipItem parSlipItem)
        {
            string _Text = "";
            try
            {
                // An 18-character description falls to the padding branch, and PadRight(19) gives
                // it the same single space that truncation would.
                if (parDescription.Length > 18)
                {
                    _Text = parDescription.Substring(
                        0, 18)
                        + " " + parSlipItem.ByPoundUnitPrice;
                }
                else
                {
                    _Text = parDescription.PadRight(19) + parSlipItem.ByPoundUnitPrice;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return _Text;
        }

        /// <summary>
        /// Rebuilds gridItems from slipItems in list order, recalculating each item first unless an
        /// edit is being loaded. It sums the totals into both label sets, then scrolls, selects and
        /// focuses a row when the grid is in its "Expand +" state. Any exception is written to the
        /// log file and shown to the user.
        /// </summary>
        public void reOrganizeInvoiceGrid()
        {
            try
            {
                int _TotalQty = 0;
                decimal _Subtotal = 0;
                decimal _Discount = 0;
                decimal _FinalPrice = 0;
                decimal _Upcharge = 0;
                decimal _Tax = 0;

                // Rows are rebuilt from scratch on every call, so gridItems always mirrors
                // slipItems in order.
                gridItems.Clear();
                resetTotalLabels();
                // The status is reset to 0 and only raised below by future-priced items; the last
                // such item in the loop sets the final value.
                slip.InvoiceStatusCode = 0;
                // These checks run before the loop, so any change they make to the slip items is
                // included in the rows and totals built here.
                checkEnvironmentalCharge();
                checkSurcharge();

                foreach (Model.SlipItem currentItem in slipItems)
                {
                    // While boEdit_InitialProcessing is set, the stored Discount, Tax and
                    // FinalPrice are used unchanged. Otherwise each item is recalculated in list
                    // order, which also decides how the shared dollar pool is spent.
                    if (!boEdit_InitialProcessing)
                    {
                        if (customer.DiscountPercentOrAmount == 2)
                            calculateDiscount_TaxForSlipItem(currentItem);
                        else
                            calculateDiscount_TaxForSlipItem(currentItem);
                    }

                    Model.GridItem newgridItem = new Model.GridItem();
                    // The trailing newline keeps the option text, appended below, on lines after
                    // the item name.
                    newgridItem.Description = currentItem.ItemDescription + Environment.NewLine;
                    newgridItem.Quantity = currentItem.Quantity.ToString();

                    // Any ItemCode containing 'A' shows a two-line price. The first line is
                    // SubtotalButAL, and the second line is the SubtotalAL amount or "A: LATER".
                    // Both are right-aligned to 10 characters.
                    if (currentItem.ItemCode.Contains('A'))
                    {
                        // For these items a future price is detected from any option's
                        // isFuturePrice rather than from the item's own IsFuturePrice.
                        if (currentItem.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
                        {
                            newgridItem.Price = ("$" + currentItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + "A: LATER".PadLeft(10);
                            // Status 2 marks a later-priced A part. If a later item sets 1, that
                            // overwrites it, because each assignment replaces the last.
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            newgridItem.Price = ("$" + currentItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + ("A: $" + currentItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else
                    {
                        // Single-part items show "LATER" instead of an amount when priced later,
                        // and their Subtotal still enters the totals below.
                        if (currentItem.IsFuturePrice)
                        {
                            newgridItem.Price = "LATER".PadLeft(10);
                            slip.InvoiceStatusCode = 1;
                        }
                        else
                            newgridItem.Price = ("$" + currentItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }


                    // The Kinds column shows the group code looked up from the item's GroupID.
                    newgridItem.Kinds = getCurrentGroupCode(currentItem.GroupID);

                    // Total pieces are counted from Pieces, not from the Quantity shown in the
                    // row.
                    _TotalQty += currentItem.Pieces;
                    _Subtotal += currentItem.Subtotal;
                    _Discount += currentItem.Discount;
                    _FinalPrice += currentItem.FinalPrice;
                    _Upcharge += currentItem.Upcharge;
                    _Tax += currentItem.Tax;

                    //===== item option part ====================
                    if (currentItem.listSlipItemOptions != null)
                    {
                        // Options are packed greedily into lines of at most 29 characters joined
                        // by ", ". A single option longer than that still gets a line of its own.
                        int _WrapLength = 29;
                        string _Text = "";
                        List<string> _OptionDescriptions = new List<string>();
                        foreach (Model.SlipItemOption item in currentItem.listSlipItemOptions)
                        {
                            if ((item.Quantity != 0))
                            {
                                // Each option is prefixed with the "!$" marker so the joined
                                // string can be split back into one entry per option. A non-zero
                                // quantity is written before the description, and a non-empty
                                // comment is added in brackets.
                                _Text += "!$" + item.Quantity.ToString() + " " + item.Description;
                                if (item.Comment != "")
                                    _Text += " [" + item.Comment.Trim() + "]";
                            }
                            else
                            {
                                _Text += "!$" + item.Description;
                                if (item.Comment != "")
                                    _Text += " [" + item.Comment.Trim() + "]";
                            }

                        }
                        // Drops the leading marker; the option list being empty or holding only
                        // empty entries leaves _Text empty, and the wrap step is skipped.
                        if (_Text.Length >= 2)
                            _Text = _Text.Substring(2);

                        string[] SplitterStr1 = { "!$" };
                        // RemoveEmptyEntries discards pieces left empty by options with no
                        // description or comment.
                        string[] _OptionDescription_Split = _Text.Split(SplitterStr1, StringSplitOptions.RemoveEmptyEntries);

                        if (_Text.Length > 0)
                        {
                            string _Term = _OptionDescription_Split[0];
                            for (int i = 1; i < _OptionDescription_Split.Length; i++)
                            {
                                // Example: "STARCH", "2 BUTTONS" and "PRESS ONLY [NO CREASE]". The
                                // first two join into 17 characters, and adding the third would
                                // make 41, which is over 29. The result is "STARCH, 2 BUTTONS" and
                                // "PRESS ONLY [NO CREASE]" on separate lines.
                                if (((_Term + ", " + _OptionDescription_Split[i]).Length) > _WrapLength)
                                {
                                    _OptionDescriptions.Add(_Term);
                                    _Term = _OptionDescription_Split[i];
                                }
                                else
                                {
                                    _Term = _Term + ", " + _OptionDescription_Split[i];
                                }
                            }
                            // The last term is still pending when the loop ends and has to be
                            // added here, otherwise the final line would be lost.
                            _OptionDescriptions.Add(_Term);
                            _Text = "";
                            for (int i = 0; i < _OptionDescriptions.Count; i++)
                            {
                                // Lines are joined with "\n", and the leading one is stripped
                                // below.
                                _Text += "\n" + _OptionDescriptions[i];
                            }

                            if (_Text.Length >= 1)
                                _Text = _Text.Substring(1);
                        }

                        newgridItem.Description += _Text;
                    }

                    //===== item option part end ================

                    gridItems.Add(newgridItem);
                }
                // Both label sets are filled only after the loop, so they reflect every row just
                // added.
                lblTotalPcs.Content = _TotalQty;
                lblSubtotal.Content = _Subtotal.ToString("0.00", CultureInfo.InvariantCulture);
                lblDiscount.Content = _Discount.ToString("0.00", CultureInfo.InvariantCulture);
                lblTax.Content = _Tax.ToString("0.00", CultureInfo.InvariantCulture);
                // The total is computed from the two-decimal strings just shown, so it always
                // equals the displayed subtotal − discount + tax rather than an unrounded sum of
                // FinalPrice.
                lblTotalAmt.Content = Convert.ToDecimal(lblSubtotal.Content, CultureInfo.InvariantCulture) - Convert.ToDecimal(lblDiscount.Content, CultureInfo.InvariantCulture) + Convert.ToDecimal(lblTax.Content, CultureInfo.InvariantCulture);

                // The second set of labels mirrors the first so both places show identical
                // figures.
                lblTotalPcs2.Content = lblTotalPcs.Content;
                lblSubtotal2.Content = lblSubtotal.Content;
                lblDiscount2.Content = lblDiscount.Content;
                lblTax2.Content = lblTax.Content;
                lblTotalAmt2.Content = lblTotalAmt.Content;

                btnAlterationWithService.IsEnabled = true;
                // Scrolling and selection are only done when the grid has rows and btnExpand reads
                // "Expand +".
                if (dgInvoice.Items.Count > 0)
                {
                    if (btnExpand.Content.ToString() == "Expand +")
                    {
                        // The view is always brought to the newest row, even when the user's
                        // selection is restored elsewhere below.
                        dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));
                        // Until the user has touched the grid, the newest row is selected
                        // automatically.
                        if (Page_boGridInvoiceTouched == false)
                        {
                            dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                        }

                        // Focus is only moved out of the last row when it is both the tracked
                        // current index and untouched. Otherwise an untouched grid just keeps the
                        // selection set above.
                        if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1
                            && Page_boGridInvoiceTouched == false)
                        {
                            // ContainerFromIndex can return null when the row has not been
                            // generated yet, for example under virtualization, hence the check
                            // before moving focus.
                            DataGridRow rowContainer = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                            if (rowContainer != null)
                            {
                                rowContainer.MoveFocus
                                       (new TraversalRequest(FocusNavigationDirection.Next));
                            }
                        }
                        else if (Page_boGridInvoiceTouched)
                        {
                            // After user interaction, the remembered row index is selected again
                            // and focus is moved from that row's container if it exists.
                            dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                            DataGridRow rowContainer = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
                            if (rowContainer != null)
                            {
                                rowContainer.MoveFocus
                                       (new TraversalRequest(FocusNavigationDirection.Next));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged to a file and shown, and are not rethrown to the caller.
                Common.GlobalModules.writeMessageToFile("Drop Off - reOrganizeInvoiceGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInvoiceGrid() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the invoice grid, totals and selection with the same steps as
        /// reOrganizeInvoiceGrid, recalculating each item unless boEdit_InitialProcessing is set.
        /// Its log and message text carry the reOrganizeInvoiceGrid prefix, so entries from the two
        /// read alike.
        /// </summary>
        public void reOrganizeInvoiceGrid_0328_2021()
        {
            try
            {
                int _TotalQty = 0;
                decimal _Subtotal = 0;
                decimal _Discount = 0;
                decimal _FinalPrice = 0;
                decimal _Upcharge = 0;
                decimal _Tax = 0;

                // As in reOrganizeInvoiceGrid, the rows, labels and status are reset before the
                // charge checks and the item loop.
                gridItems.Clear();
                resetTotalLabels();
                slip.InvoiceStatusCode = 0;
                checkEnvironmentalCharge();
                checkSurcharge();

                foreach (Model.SlipItem currentItem in slipItems)
                {
                    // Items are recalculated in list order, so the shared dollar pool is spent on
                    // earlier items first.
                    if (!boEdit_InitialProcessing)
                    {
                        calculateDiscount_TaxForSlipItem(currentItem);
                    }

                    Model.GridItem newgridItem = new Model.GridItem();
                    newgridItem.Description = currentItem.ItemDescription + Environment.NewLine;
                    newgridItem.Quantity = currentItem.Quantity.ToString();

                    // Same two-line A price with the status set to 2, and a single "LATER" with
                    // the status set to 1; the last future-priced item decides the status.
                    if (currentItem.ItemCode.Contains('A'))
                    {
                        if (currentItem.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
                        {
                            newgridItem.Price = ("$" + currentItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + "A: LATER".PadLeft(10);
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            newgridItem.Price = ("$" + currentItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + ("A: $" + currentItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else
                    {
                        if (currentItem.IsFuturePrice)
                        {
                            newgridItem.Price = "LATER".PadLeft(10);
                            slip.InvoiceStatusCode = 1;
                        }
                        else
                            newgridItem.Price = ("$" + currentItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }


                    newgridItem.Kinds = getCurrentGroupCode(currentItem.GroupID);

                    // Totals use Pieces for the count, and the labels below use only the subtotal,
                    // discount and tax sums.
                    _TotalQty += currentItem.Pieces;
                    _Subtotal += currentItem.Subtotal;
                    _Discount += currentItem.Discount;
                    _FinalPrice += currentItem.FinalPrice;
                    _Upcharge += currentItem.Upcharge;
                    _Tax += currentItem.Tax;

                    //===== item option part ====================
                    if (currentItem.listSlipItemOptions != null)
                    {
                        // Same "!$" join, split and greedy 29-character wrap as in
                        // reOrganizeInvoiceGrid.
                        int _WrapLength = 29;
                        string _Text = "";
                        List<string> _OptionDescriptions = new List<string>();
                        foreach (Model.SlipItemOption item in currentItem.listSlipItemOptions)
                        {
                            if ((item.Quantity != 0))
                            {
                                _Text += "!$" + item.Quantity.ToString() + " " + item.Description;
                                if (item.Comment != "")
                                    _Text += " [" + item.Comment.Trim() + "]";
                            }
                            else
                            {
                                _Text += "!$" + item.Description;
                                if (item.Comment != "")
                                    _Text += " [" + item.Comment.Trim() + "]";
                            }

                        }
                        if (_Text.Length >= 2)
                            _Text = _Text.Substring(2);

                        string[] SplitterStr1 = { "!$" };
                        string[] _OptionDescription_Split = _Text.Split(SplitterStr1, StringSplitOptions.RemoveEmptyEntries);

                        // Skipped when no option produced any text, so the description keeps only
                        // its name line.
                        if (_Text.Length > 0)
                        {
                            string _Term = _OptionDescription_Split[0];
                            for (int i = 1; i < _OptionDescription_Split.Length; i++)
                            {
                                if (((_Term + ", " + _OptionDescription_Split[i]).Length) > _WrapLength)
                                {
                                    _OptionDescriptions.Add(_Term);
                                    _Term = _OptionDescription_Split[i];
                                }
                                else
                                {
                                    _Term = _Term + ", " + _OptionDescription_Split[i];
                                }
                            }
                            _OptionDescriptions.Add(_Term);
                            _Text = "";
                            for (int i = 0; i < _OptionDescriptions.Count; i++)
                            {
                                _Text += "\n" + _OptionDescriptions[i];
                            }

                            if (_Text.Length >= 1)
                                _Text = _Text.Substring(1);
                        }

                        newgridItem.Description += _Text;
                    }

                    //===== item option part end ================

                    gridItems.Add(newgridItem);
                }
                // Labels use invariant "0.00" formatting, and the total is derived from the
                // displayed strings.
                lblTotalPcs.Content = _TotalQty;
                lblSubtotal.Content = _Subtotal.ToString("0.00", CultureInfo.InvariantCulture);
                lblDiscount.Content = _Discount.ToString("0.00", CultureInfo.InvariantCulture);
                lblTax.Content = _Tax.ToString("0.00", CultureInfo.InvariantCulture);
                lblTotalAmt.Content = Convert.ToDecimal(lblSubtotal.Content, CultureInfo.InvariantCulture) - Convert.ToDecimal(lblDiscount.Content, CultureInfo.InvariantCulture) + Convert.ToDecimal(lblTax.Content, CultureInfo.InvariantCulture);

                lblTotalPcs2.Content = lblTotalPcs.Content;
                lblSubtotal2.Content = lblSubtotal.Content;
                lblDiscount2.Content = lblDiscount.Content;
                lblTax2.Content = lblTax.Content;
                lblTotalAmt2.Content = lblTotalAmt.Content;

                btnAlterationWithService.IsEnabled = true;
                // Same scroll, selection and focus rules: the newest row when untouched, and the
                // remembered index after user interaction.
                if (dgInvoice.Items.Count > 0)
                {
                    if (btnExpand.Content.ToString() == "Expand +")
                    {
                        dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));
                        if (Page_boGridInvoiceTouched == false)
                        {
                            dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                        }

                        if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1
                            && Page_boGridInvoiceTouched == false)
                        {
                            DataGridRow rowContainer = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                            if (rowContainer != null)
                            {
                                rowContainer.MoveFocus
                                       (new TraversalRequest(FocusNavigationDirection.Next));
                            }
                        }
                        else if (Page_boGridInvoiceTouched)
                        {
                            dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                            DataGridRow rowContainer = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
                            if (rowContainer != null)
                            {
                                rowContainer.MoveFocus
                                       (new TraversalRequest(FocusNavigationDirection.Next));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and shown, then the method returns with whatever rows and
                // labels were set before it.
                Common.GlobalModules.writeMessageToFile("Drop Off - reOrganizeInvoiceGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInvoiceGrid() : " + ex.Message.ToString());
            }
        }
    }
}
