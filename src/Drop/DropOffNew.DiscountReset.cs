/*
 * Supports the drop-off screen. It recalculates slip items with all discounts removed, opens the
 * pickup screen, reorders slip items, clears customer discounts, adds by-the-pound items and
 * toggles the delivery button colour. The shared slipItems list is the working data: resetDiscount
 * and the pound-entry handlers change it, and the grid rows (gridItems) and both sets of total
 * labels are rebuilt from it. In the by-pound panel, choosing a tier or typing a weight fills in
 * the price, and OK turns both values into a new slip item before reOrganizeInvoiceGrid runs.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        #region Function
        /// <summary>
        /// Walks slipItems in order and sets every item's discount to zero. For items whose kind
        /// has a customer discount, it recomputes tax and FinalPrice from the item-category rates.
        /// It then rebuilds one grid row per item and writes running totals to both label sets. Any
        /// exception, such as a label that will not parse or a missing category index, is shown in
        /// a message box.
        /// </summary>
        private void resetDiscount()
        {
            try
            {
                // These are running totals across the loop. category_id sums Pieces and feeds the
                // piece-count labels.
                int category_id = 0;
                decimal subtotal = 0;
                decimal discount = 0;
                decimal upcharge = 0;
                decimal tax = 0;
                decimal finalPrice = 0;

                // The grid rows are emptied so that they are rebuilt from slipItems in the same
                // order.
                gridItems.Clear();
                // The displayed discount is parsed with the invariant culture before
                // resetTotalLabels runs. If the label text is not a decimal, control falls to the
                // catch.
                decCurrentDiscountAmt = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);

                resetTotalLabels();

                foreach (SlipItem slipItem in slipItems)
                {
                    GridItem item = new GridItem();
                    item.Description = (slipItem.ItemDescription + Environment.NewLine);
                    item.Quantity = slipItem.Quantity.ToString();

                    // Each item's discount is zeroed whether or not a kind branch runs, so the
                    // discount total summed below comes out as 0.00.
                    slipItem.Discount = 0;

                    // This is true when one of the four kind branches below will run. They form an
                    // if/else-if chain, so at most one runs, tested in D, L, P, O order. For
                    // example, "DA" with DiscountDC > 0 runs the dry-clean branch and then the
                    // alteration block.
                    bool kindTaxReset = (slipItem.ItemCode.Contains('D') && customer.DiscountDC > 0) || (slipItem.ItemCode.Contains('L') && customer.DiscountLD > 0) ||
                                        (slipItem.ItemCode.Contains('P') && customer.DiscountPO > 0) || (slipItem.ItemCode.Contains('O') && customer.DiscountOT > 0);

                    // Dry Clean
                    if (slipItem.ItemCode.Contains('D') && customer.DiscountDC > 0)
                    {
                        // The stored Payment and FinalPrice are captured before recomputation so
                        // that they can be compared afterward.
                        var originalFinalPrice = slipItem.Payment;
                        var originalDiscount = slipItem.Discount;
                        var originalTax = slipItem.Tax;
                        var originalUpcharge = slipItem.Upcharge;
                        var tempOrigFinalPrice = slipItem.FinalPrice;

                        decimal newDiscount = 0;
                        slipItem.Discount = newDiscount;

                        // Tax applies to the non-alteration subtotal at category 0's rate, a
                        // percentage scaled by 0.01. Math.Round uses banker's rounding: for
                        // SubtotalButAL 20.00 at 8.875, 1.775 becomes 1.78, while 0.125 would
                        // become 0.12.
                        decimal newTax = (slipItem.SubtotalButAL - newDiscount) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
                        newTax = Math.Round(newTax, 2);
                        slipItem.Tax = newTax;

                        // For example, SubtotalAL 5.00, SubtotalButAL 20.00, tax 1.78 and upcharge
                        // 2.00 give a FinalPrice of 28.78.
                        slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - newDiscount) + newTax + originalUpcharge;

                        // bulk update the payment
                        if (originalFinalPrice == tempOrigFinalPrice)
                        {
                            // Payment is overwritten only when it equalled the old FinalPrice. A
                            // payment that differed is left unchanged.
                            slipItem.Payment = slipItem.FinalPrice;
                        }
                    }
                    // Laundry
                    else if (slipItem.ItemCode.Contains('L') && customer.DiscountLD > 0)
                    {
                        var originalFinalPrice = slipItem.Payment;
                        var originalDiscount = slipItem.Discount;
                        var originalUpcharge = slipItem.Upcharge;
                        var originalTax = slipItem.Tax;
                        var tempOrigFinalPrice = slipItem.FinalPrice;

                        decimal newDiscount = 0;

                        slipItem.Discount = newDiscount;

                        // Laundry items use the rate of category index 1.
                        decimal newTax = (slipItem.SubtotalButAL - newDiscount) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
                        newTax = Math.Round(newTax, 2);
                        slipItem.Tax = newTax;

                        slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - newDiscount) + newTax + originalUpcharge;

                        // bulk update the payment
                        if (originalFinalPrice == tempOrigFinalPrice)
                        {
                            slipItem.Payment = slipItem.FinalPrice;
                        }
                    }
                    // Press
                    else if (slipItem.ItemCode.Contains('P') && customer.DiscountPO > 0)
                    {
                        var originalFinalPrice = slipItem.Payment;
                        var originalDiscount = slipItem.Discount;
                        var originalUpcharge = slipItem.Upcharge;
                        var originalTax = slipItem.Tax;
                        var tempOrigFinalPrice = slipItem.FinalPrice;

                        decimal newDiscount = 0;

                        slipItem.Discount = newDiscount;

                        // Press items use category index 3; index 2 is reserved for the alteration
                        // part below.
                        decimal newTax = (slipItem.SubtotalButAL - newDiscount) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
                        newTax = Math.Round(newTax, 2);
                        slipItem.Tax = newTax;

                        slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - newDiscount) + newTax + originalUpcharge;

                        // bulk update the payment
                        if (originalFinalPrice == tempOrigFinalPrice)
                        {
                            slipItem.Payment = slipItem.FinalPrice;
                        }
                    }
                    // Other
                    else if (slipItem.ItemCode.Contains('O') && customer.DiscountOT > 0)
                    {
                        var originalFinalPrice = slipItem.Payment;
                        var originalDiscount = slipItem.Discount;
                        var originalUpcharge = slipItem.Upcharge;
                        var originalTax = slipItem.Tax;
                        var tempOrigFinalPrice = slipItem.FinalPrice;

                        decimal newDiscount = 0;

                        slipItem.Discount = newDiscount;

                        if (slipItem.Tax > 0)
                        {
                            var taxPercentex = (float)(slipItem.SubtotalButAL / slipItem.Tax);
                        }

                        // Other items use category index 4, so itemCategories needs at least five
                        // entries or this line throws into the catch.
                        decimal newTax = (slipItem.SubtotalButAL - newDiscount) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                        newTax = Math.Round(newTax, 2);
                        slipItem.Tax = newTax;

                        slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - newDiscount) + newTax + originalUpcharge;

                        // bulk update the payment
                        if (originalFinalPrice == tempOrigFinalPrice)
                        {
                            slipItem.Payment = slipItem.FinalPrice;
                        }
                    }

                    // Alter
                    if (slipItem.ItemCode.Contains('A'))
                    {
                        // The alteration part is taxed on SubtotalAL alone, at category index 2's
                        // rate.
                        decimal newDiscount = 0;
                        decimal upcharge2 = slipItem.Upcharge;

                        slipItem.Discount = newDiscount;

                        decimal newTax = (slipItem.SubtotalAL - newDiscount) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
                        newTax = Math.Round(newTax, 2);

                        // The new tax is added to the value set by a kind branch above. When no
                        // branch ran, the item's stored tax already includes it and is kept.
                        if (kindTaxReset)
                        {
                            slipItem.Tax = slipItem.Tax + newTax;
                        }

                        // FinalPrice is rebuilt from the stored fields, so it carries both taxes.
                        // Continuing the example, AL 5.00 at 8.875 adds 0.44, giving 5 + 20 + 2.22
                        // + 2 = 29.22. Payment is not touched in this block.
                        slipItem.FinalPrice = slipItem.SubtotalAL + slipItem.SubtotalButAL - slipItem.Discount + slipItem.Tax + upcharge2;
                    }

                    if (slipItem.ItemCode.Contains('A'))
                    {
                        // If any option of the item is future-priced, the alteration line shows
                        // "A: LATER" and the slip's InvoiceStatusCode is set to 2.
                        if (slipItem.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
                        {
                            // Each price line is left-padded to width 10, so "$20.00" becomes "
                            // $20.00" and the amounts line up in the grid.
                            item.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" +
                                             ("A: LATER").PadLeft(10);

                            // mark this slip as processing
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            item.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" +
                                             ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else
                    {
                        // Non-alteration items show the full Subtotal, with a second "A: LATER"
                        // line only when the item itself is future-priced.
                        if (slipItem.IsFuturePrice == true)
                        {
                            item.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine +
                                             ("A: LATER").PadLeft(10);
                        }
                        else
                        {
                            item.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }

                    item.Kinds = getCurrentGroupCode(slipItem.GroupID);
                    gridItems.Add(item);

                    // The totals accumulate per item. The label writes inside the loop mean the
                    // labels hold the full totals only after the last item. When slipItems is
                    // empty, no label is touched here.
                    category_id += slipItem.Pieces;
                    subtotal += slipItem.Subtotal;
                    discount += slipItem.Discount;
                    finalPrice += slipItem.FinalPrice;
                    upcharge += slipItem.Upcharge;
                    tax += slipItem.Tax;

                    lblTotalPcs.Content = category_id;
                    lblSubtotal.Content = subtotal.ToString("0.00", CultureInfo.InvariantCulture);
                    lblMisc.Content = upcharge.ToString("0.00", CultureInfo.InvariantCulture);
                    lblDiscount.Content = discount.ToString("0.00", CultureInfo.InvariantCulture);
                    lblTax.Content = tax.ToString("0.00", CultureInfo.InvariantCulture);

                    // The displayed total is built from Subtotal rather than FinalPrice: subtotal
                    // + upcharge - discount + tax.
                    lblTotalAmt.Content = "$" + (subtotal + upcharge - discount + tax).ToString("0.00", CultureInfo.InvariantCulture);

                    // The second label set mirrors the first.
                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblUpcharge2.Content = lblMisc.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;

                    // The button is enabled only when at least one slip item exists.
                    btnAlterationWithService.IsEnabled = true;
                }

                decCurrentDiscountAmt = 0;

                if (decCurrentDiscountAmt > 0)
                {
                    lblDiscount2.Content = (discount + decCurrentDiscountAmt).ToString("0.00", CultureInfo.InvariantCulture);
                    lblDiscount.Content = (discount + decCurrentDiscountAmt).ToString("0.00", CultureInfo.InvariantCulture);

                    lblTotalAmt2.Content = "$" + (subtotal + upcharge - discount - decCurrentDiscountAmt + tax).ToString("0.00", CultureInfo.InvariantCulture);
                    lblTotalAmt.Content = "$" + (subtotal + upcharge - discount - decCurrentDiscountAmt + tax).ToString("0.00", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message);
            }

        }

        #endregion

        #region Event

        /// <summary>
        /// Opens the pickup screen for Page_customerID, carrying over the charge balance, the
        /// displayed customer name, a flag string, the group account and the credit. It then hands
        /// control over through JumpToWindow. Errors are shown in full in a message box.
        /// </summary>
        private void btnPickupFromDropOff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PickupNewVer2 pickup = new PickupNewVer2(Page_customerID);
                pickup.StrChargeBalance = this.StrChargeBalance;
                pickup.CustomerName = lblCustomerInfo.Content.ToString();

                // Builds a two-character flag for the pickup screen. The first character is "1"
                // when the option label contains 'D', and the second is "1" when it contains 'A'
                // and "2" when it contains 'G' (group account).
                string info = "";
                if (lblCustomerOption.Content.ToString().Contains('D'))
                {
                    info = "1";
                }
                else
                {
                    info = "0";
                }
                // 'A' is tested before 'G', so an option label containing both gives "1". For
                // example, "DG" gives "12" and "X" gives "00".
                if (lblCustomerOption.Content.ToString().Contains('A'))
                {
                    info += "1";
                }
                else if (lblCustomerOption.Content.ToString().Contains('G'))
                {
                    info += "2";
                }
                else
                {
                    info += "0";
                }
                pickup.StrCustomerInfo = info;
                pickup.GroupAccountID = customer.GroupAccountID;
                pickup.CustomerCredit = customer.Credit;

                MainModule.Common.GlobalModules.JumpToWindow(this, pickup);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        #endregion

        /// <summary>
        /// Rebuilds slipItems in three passes: first items outside group 2, then group 2 items,
        /// then items whose description contains "ENVIRONMENTAL CHARGE", compared in upper case.
        /// The first two passes skip that charge, so the passes split the list and each item is
        /// placed exactly once. Order within a pass is kept.
        /// </summary>
        private void reOrderingItemGroup()
        {
            try
            {
                var newSlipItem = new List<SlipItem>();

                // first push the 기타 groups
                foreach (SlipItem item in slipItems)
                {
                    if (item.GroupID != 2 && !item.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE"))
                    {
                        newSlipItem.Add(item);
                    }
                }

                // Second push the 손질
                foreach (SlipItem item in slipItems)
                {
                    if (item.GroupID == 2 && !item.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE"))
                    {
                        newSlipItem.Add(item);
                    }
                }

                // Third push the Misc
                foreach (SlipItem item in slipItems)
                {
                    if (item.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE"))
                    {
                        newSlipItem.Add(item);
                    }
                }

                // Clear empties the old list object before the field is pointed at a fresh copy,
                // so any other reference to the old list sees it empty.
                slipItems.Clear();
                slipItems = newSlipItem.ToList<SlipItem>();
            }
            catch (Exception ex)
            {
                MessageBox.Show("DropOff - reOrderingItemGroup : " + ex.ToString());
            }
        }

        #region Discount Event
        /// <summary>
        /// Zeroes every customer discount field and page-level discount value, and sets both
        /// discount labels to "0.00". It then calls removeTotalDiscount and reOrganizeInvoiceGrid,
        /// so both calls run with the discounts already at zero. Errors are written to the log file
        /// and shown.
        /// </summary>
        private void btnNoDiscount_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                customer.DiscountDC = 0; customer.DiscountLD = 0; customer.DiscountAL = 0; customer.DiscountPO = 0;
                customer.DiscountOT = 0; customer.DiscountShirt = 0; customer.DiscountShirtAmt = 0;

                // The assignment expression sets lblDiscount2 and passes the same value on to
                // lblDiscount.
                lblDiscount.Content = (lblDiscount2.Content = "0.00");

                Page_DiscountDC = 0; Page_DiscountLD = 0; Page_DiscountPO = 0; Page_DiscountAL = 0;
                Page_DiscountOT = 0;

                removeTotalDiscount();
                reOrganizeInvoiceGrid();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-BtnNoDiscountChecked() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-BtnNoDiscountChecked() : " + ex.Message.ToString());
            }

        }

        private void btnLD_Checked(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region By Pond
        /// <summary>
        /// Cancelling the pound panel hides it, moves it to the fixed margin used when hidden and
        /// clears both inputs. It also resets lblCount to 1 and the keypad-started flag.
        /// </summary>
        private void btnBFCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                grdWF.Margin = new Thickness(323, 1060, 0, 0);
                grdWF.Visibility = Visibility.Hidden;
                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
                lblCount.Content = 1;
                Page_keyPadClickStarted = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// The panel is hidden before validation, so with either field empty it still closes and no
        /// item is added.
        /// </summary>
        private void btnBFOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                grdWF.Margin = new Thickness(323, 1060, 0, 0);
                grdWF.Visibility = Visibility.Hidden;

                if (txtByPound.Text == "" || txtByPoundPrice.Text == "")
                {
                    return;
                }

                SlipItem slipItem = new SlipItem();
                slipItem.ID = Guid.NewGuid();
                // SerialNo continues a 1-based numbering from the current item count.
                slipItem.SerialNo = slipItems.Count + 1;
                slipItem.ItemID = byPounds[cboByPound.SelectedIndex].ItemID;
                slipItem.ItemDescription = byPounds[cboByPound.SelectedIndex].Description + " -  " + txtByPound.Text + " lbs";

                slipItem.Quantity = 1;

                slipItem.Pieces = 1;
                // UnitPieces is the tier weight rounded up, so a tier of 10.5 lbs gives 11.
                slipItem.UnitPieces = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs)));

                // The price is parsed with the invariant culture, which matches the "0.00"
                // invariant format that txtByPound_TextChanged writes.
                var mPrice = Convert.ToDecimal(txtByPoundPrice.Text, CultureInfo.InvariantCulture);
                slipItem.UnitPrice = mPrice;
                slipItem.Subtotal = mPrice;
                // The whole price goes to the non-alteration part. Code "W" contains none of D, L,
                // P, O or A, so resetDiscount leaves this item's tax and FinalPrice as set here.
                // Group 2 places it in reOrderingItemGroup's second pass.
                slipItem.SubtotalButAL = slipItem.Subtotal;
                slipItem.SubtotalAL = 0;
                slipItem.ItemCode = "W";
                slipItem.GroupID = 2;
                slipItem.Comment = txtByPound.Text;
                // The button index comes from a label and must parse as a 16-bit integer, or
                // control falls to the catch.
                slipItem.intButtonIndex = Convert.ToInt16(lblButtonRealIndex.Content.ToString());
                slipItem.FinalPrice = mPrice;
                // An empty option list is assigned so that the option queries made elsewhere do
                // not meet a null list.
                slipItem.listSlipItemOptions = new List<SlipItemOption>();
                slipItems.Add(slipItem);

                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
                lblCount.Content = 1;
                Page_keyPadClickStarted = false;

                // The grid is rebuilt last, after the inputs and keypad state are reset.
                reOrganizeInvoiceGrid();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// A negative SelectedIndex, meaning no selection, is ignored before byPounds is indexed.
        /// </summary>
        private void cboByPound_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboByPound.SelectedIndex < 0)
            {
                return;
            }

            // This shows the tier for the selected entry and works the price out again for the
            // weight already typed.
            lblBFDetails.Content = " $" + byPounds[cboByPound.SelectedIndex].UpToPrice + " Up to " +
                                            byPounds[cboByPound.SelectedIndex].UpTolbs + "lbs, Additional $" +
                                            byPounds[cboByPound.SelectedIndex].AdditionalPrice + "/lb";
            // The text handler is called directly with null event args, which it never reads, so
            // the price follows the new tier.
            txtByPound_TextChanged(txtByPound, null);
        }

        private void txtByPound_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        /// <summary>
        /// Weight below the tier's UpTolbs costs a flat UpToPrice. Otherwise the excess weight is
        /// charged at AdditionalPrice per pound. For a 10 lb, $15.00 tier at $1.25/lb, 12 lbs gives
        /// 15 + 2 × 1.25 = 17.50, and exactly 10 lbs gives 15.00.
        /// </summary>
        private void txtByPound_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                // Empty text returns at once and leaves the previous price in place.
                if (txtByPound.Text == "")
                {
                    return;
                }

                // The weight is parsed with the current culture, unlike the price field. Text that
                // does not parse is reported through the catch.
                var mByPound = Convert.ToDecimal(txtByPound.Text);
                var mUpToLbs = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs);

                if (mByPound < mUpToLbs)
                {
                    txtByPoundPrice.Text = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice).ToString("0.00", CultureInfo.InvariantCulture);
                    return;
                }

                var extraLbs = mByPound - mUpToLbs;
                var price = extraLbs * Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice);

                var TotalPrice = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice) + price;

                txtByPoundPrice.Text = TotalPrice.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                MessageBox.Show("DropOff - txtByPound_TextChanged : " + ex.ToString());
            }
        }

        private void btnGetLBS_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Swaps the button background between two fixed colours. A null IsChecked counts as
        /// unchecked.
        /// </summary>
        private void btnDelivery_Click(object sender, RoutedEventArgs e)
        {
            if (btnDelivery.IsChecked == true)
                btnDelivery.Background = new SolidColorBrush(Color.FromArgb(255, 250, 205, 207));
            else
                btnDelivery.Background = new SolidColorBrush(Color.FromArgb(255, 144, 182, 227));
        }
    }
}
