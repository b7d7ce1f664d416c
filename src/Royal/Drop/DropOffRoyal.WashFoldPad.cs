/*
 * Handles the invoice-wide discount panel and the wash-and-fold (by-pound) panel of the drop-off
 * screen. A percent typed for the whole invoice is stored on customer for each ticked category,
 * then pushed into every slip item's discount, tax, environmental fee and final price before the
 * invoice grid is rebuilt. In the by-pound panel, a typed weight is priced from the tier selected
 * in cboByPound: a flat price up to a weight limit, and a per-pound rate beyond it. Extra lines in
 * byPoundItems, such as upcharges and colour bags, are added to that price by calculateWFTotal.
 * _currentTextbox decides where number-pad keys go: to the text box the user last left, or, when
 * it is null after a click in lvByPound, to the selected extra line's price.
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

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Closes the invoice discount panel without applying anything: it clears the typed
        /// percent, resets Page_NumberPadForWHAT to 0, empties lblInputCount and disables btnP, so
        /// the next opening of the panel starts blank.
        /// </summary>
        private void btnDiscountCancelTotal_Click(object sender, RoutedEventArgs e)
        {
            grdTotalDiscount.Margin = new Thickness(1205, 366, -623, -66);
            grdTotalDiscount.Visibility = Visibility.Hidden;
            txtItemDCTotal.Text = "";
            Page_NumberPadForWHAT = 0;
            lblInputCount.Content = "";
            btnP.IsEnabled = false;
        }

        /// <summary>
        /// Applies one typed percent to every category whose checkbox is ticked, recomputes each
        /// slip item's amounts, rebuilds the invoice grid and puts the previous row selection back.
        /// </summary>
        private void btnItemDCPercentTotal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The selected row is read before the grid is rebuilt, so the same row index can
                // be selected again and scrolled into view afterwards.
                int iSelectedIndex = dgInvoice.SelectedIndex;

                // Non-integer input changes nothing; the text is selected and focused so the user
                // can simply type over it.
                if (!GlobalModules.isNumeric(txtItemDCTotal.Text, System.Globalization.NumberStyles.Integer))
                {
                    txtItemDCTotal.SelectAll();
                    txtItemDCTotal.Focus();
                    return;
                }

                // A value that passes the integer check but lies outside the Int16 range makes
                // Convert.ToInt16 throw, and the catch below then reports it.
                int iPercent = Convert.ToInt16(txtItemDCTotal.Text);

                // 0 is accepted and stored, but the recalculation only acts on categories whose
                // percent is above 0, so items in that category keep the amounts they already had.
                if (iPercent < 0 || iPercent > 100)
                {
                    txtItemDCTotal.SelectAll();
                    txtItemDCTotal.Focus();
                    return;
                }

                // Categories whose box is not ticked keep whatever percent customer already held
                // for them.
                if (cbDCDC.IsChecked == true)
                    customer.DiscountDC = iPercent;

                if (cbLDDC.IsChecked == true)
                    customer.DiscountLD = iPercent;

                if (cbPODC.IsChecked == true)
                    customer.DiscountPO = iPercent;

                if (cbALDC.IsChecked == true)
                    customer.DiscountAL = iPercent;

                if (cbOTDC.IsChecked == true)
                    customer.DiscountOT = iPercent;

                if (cbWFDC.IsChecked == true)
                    customer.DiscountWF = iPercent;

                // Item amounts are recomputed first, and only then is reOrganizeInVoiceGrid
                // called, so the grid is rebuilt after the new amounts are in place.
                reOrganizeInVoiceDiscountPercentAndGrid();
                reOrganizeInVoiceGrid();

                if (iSelectedIndex >= 0)
                {
                    dgInvoice.SelectedIndex = iSelectedIndex;
                    dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
                }

                grdWF.Margin = new Thickness(323, 1040, 0, -544);
                grdWF.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // Percents already written to customer before a failure stay in place, because
                // nothing here rolls them back.
                MessageBox.Show("dropoff - btnItemDCPercent_Click - r - " + ex.ToString());
            }
        }

        /// <summary>
        /// Recomputes Discount, Tax, Env and FinalPrice for each slip item from the customer's
        /// category percents. The first letter that matches, checked in the order D, L, P, O, W and
        /// only where that category's percent is above 0, picks the pricing branch and the
        /// itemCategories entry (0, 1, 3, 4 and 4) whose rates apply. An item containing both D and
        /// L uses the L branch only if DiscountDC is 0. The alteration letter A is handled
        /// separately afterwards and adds its own share on top. Items with no matching letter and
        /// positive percent are left unchanged.
        /// </summary>
        public void reOrganizeInVoiceDiscountPercentAndGrid()
        {
            try
            {
                foreach (SlipItem slipItem in slipItems)
                {
                    if (slipItem.ItemCode.Contains('D') && customer.DiscountDC > 0)
                    {
                        // Example: SubtotalButAL 20.00 with DiscountDC 10 gives a discount of
                        // 2.00. With a tax rate of 13, tax is 18.00 × 0.13 = 2.34, and FinalPrice
                        // is SubtotalAL + 18.00 + 2.34 + Env.
                        decimal maxDiscount = slipItem.SubtotalButAL * customer.DiscountDC * 0.01M;
                        maxDiscount = Math.Round(maxDiscount, 2);
                        slipItem.Discount = maxDiscount;

                        // Category rates are percentages. They are scaled by 0.01 and converted to
                        // decimal, then applied to the amount left after the discount, not to the
                        // full subtotal.
                        decimal tax = (slipItem.SubtotalButAL - maxDiscount) * Convert.ToDecimal((itemCategories[0].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);

                        decimal Env = (slipItem.SubtotalButAL - maxDiscount) * Convert.ToDecimal((itemCategories[0].EnvRate * 0.01));
                        Env = Math.Round(Env, 2);

                        slipItem.Tax = tax;
                        slipItem.Env = Env;
                        // The alteration subtotal is added here at full price. If the item also
                        // carries A and DiscountAL is above 0, the block below replaces
                        // FinalPrice.
                        slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - maxDiscount) + tax + Env;
                    }
                    else if (slipItem.ItemCode.Contains('L') && customer.DiscountLD > 0)
                    {
                        decimal maxDiscount = slipItem.SubtotalButAL * customer.DiscountLD * 0.01M;
                        maxDiscount = Math.Round(maxDiscount, 2);
                        slipItem.Discount = maxDiscount;

                        decimal tax = (slipItem.SubtotalButAL - maxDiscount) * Convert.ToDecimal((itemCategories[1].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);

                        decimal Env = (slipItem.SubtotalButAL - maxDiscount) * Convert.ToDecimal((itemCategories[1].EnvRate * 0.01));
                        Env = Math.Round(Env, 2);

                        slipItem.Tax = tax;
                        slipItem.Env = Env;
                        slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - maxDiscount) + tax + Env;
                    }
                    else if (slipItem.ItemCode.Contains('P') && customer.DiscountPO > 0)
                    {
                        decimal maxDiscount = slipItem.SubtotalButAL * customer.DiscountPO * 0.01M;
                        maxDiscount = Math.Round(maxDiscount, 2);
                        slipItem.Discount = maxDiscount;

                        decimal tax = (slipItem.SubtotalButAL - maxDiscount) * Convert.ToDecimal((itemCategories[3].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);

                        decimal Env = (slipItem.SubtotalButAL - maxDiscount) * Convert.ToDecimal((itemCategories[3].EnvRate * 0.01));
                        Env = Math.Round(Env, 2);

                        slipItem.Tax = tax;
                        slipItem.Env = Env;
                        slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - maxDiscount) + tax + Env;
                    }
                    else if (slipItem.ItemCode.Contains('O') && customer.DiscountOT > 0)
                    {
                        decimal maxDiscount = slipItem.SubtotalButAL * customer.DiscountOT * 0.01M;
                        maxDiscount = Math.Round(maxDiscount, 2);
                        slipItem.Discount = maxDiscount;

                        decimal tax = (slipItem.SubtotalButAL - maxDiscount) * Convert.ToDecimal((itemCategories[4].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);

                        decimal Env = (slipItem.SubtotalButAL - maxDiscount) * Convert.ToDecimal((itemCategories[4].EnvRate * 0.01));
                        Env = Math.Round(Env, 2);

                        slipItem.Tax = tax;
                        slipItem.Env = Env;
                        slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - maxDiscount) + tax + Env;
                    }
                    else if (slipItem.ItemCode.Contains('W') && customer.DiscountWF > 0)
                    {
                        // This branch discounts and taxes the whole Subtotal rather than
                        // SubtotalButAL, and its FinalPrice is built from Subtotal with no
                        // separate alteration part added.
                        decimal maxDiscount = slipItem.Subtotal * customer.DiscountWF * 0.01M;
                        maxDiscount = Math.Round(maxDiscount, 2);
                        slipItem.Discount = maxDiscount;

                        decimal tax = (slipItem.Subtotal - maxDiscount) * Convert.ToDecimal((itemCategories[4].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);

                        decimal Env = (slipItem.SubtotalButAL - maxDiscount) * Convert.ToDecimal((itemCategories[4].EnvRate * 0.01));
                        Env = Math.Round(Env, 2);

                        slipItem.Tax = tax;
                        slipItem.Env = Env;
                        slipItem.FinalPrice = slipItem.Subtotal - maxDiscount + tax + Env;
                    }

                    // Not part of the else-if chain: an item that already went through a category
                    // branch keeps that result, and its alteration discount, tax and fee are added
                    // to it with +=.
                    if (slipItem.ItemCode.Contains('A') && customer.DiscountAL > 0)
                    {
                        decimal maxDiscount = slipItem.SubtotalAL * customer.DiscountAL * 0.01M;
                        maxDiscount = Math.Round(maxDiscount, 2);
                        // An item with no other category letter starts from its non-alteration part
                        // alone, priced as reCalculateDiscountTaxEnv prices it (no discount,
                        // dry-cleaning rates).
                        if (slipItem.ItemCode.IndexOfAny(new[] { 'D', 'L', 'P', 'O', 'W' }) < 0)
                        {
                            slipItem.Discount = 0;
                            slipItem.Tax = slipItem.SubtotalButAL > 0 ? Math.Round(slipItem.SubtotalButAL * Convert.ToDecimal((itemCategories[0].TaxRate * 0.01)), 2) : 0;
                            slipItem.Env = slipItem.SubtotalButAL > 0 ? Math.Round(slipItem.SubtotalButAL * Convert.ToDecimal((itemCategories[0].EnvRate * 0.01)), 2) : 0;
                        }
                        // Example: SubtotalAL 10.00 with DiscountAL 20 adds 2.00 to Discount, and
                        // tax at rate 13 adds (10.00 − 2.00) × 0.13 = 1.04.
                        slipItem.Discount += maxDiscount;

                        decimal tax = (slipItem.SubtotalAL - maxDiscount) * Convert.ToDecimal((itemCategories[2].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);

                        decimal Env = (slipItem.SubtotalAL - maxDiscount) * Convert.ToDecimal((itemCategories[2].EnvRate * 0.01));
                        Env = Math.Round(Env, 2);

                        slipItem.Tax += tax;
                        slipItem.Env += Env;
                        // FinalPrice is rebuilt from the accumulated totals, so it covers both the
                        // alteration part and any category part the item has.
                        slipItem.FinalPrice = slipItem.SubtotalAL + slipItem.SubtotalButAL - slipItem.Discount + slipItem.Tax + slipItem.Env;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop at the failing item, leaving earlier items with
                // their new amounts and later ones untouched.
                GlobalModules.writeMessageToFile("r - Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message);
                MessageBox.Show("r - Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message);
            }
        }

        /// <summary>
        /// Ticking "all" ticks every category box, but unticking it leaves the individual boxes as
        /// they are.
        /// </summary>
        private void cbAllDC_Click(object sender, RoutedEventArgs e)
        {
            if (cbAllDC.IsChecked == true)
            {
                cbDCDC.IsChecked = true;
                cbLDDC.IsChecked = true;
                cbALDC.IsChecked = true;
                cbPODC.IsChecked = true;
                cbOTDC.IsChecked = true;
                cbWFDC.IsChecked = true;
            }
        }

        private void btnGroup2_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnGroup2_Click_OLD(object sender, RoutedEventArgs e)
        {
            String TargetPath = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "zSaleItems.exe");

            if (System.Diagnostics.Process.GetProcessesByName("zSaleItems").Length == 0)
            {
                System.Diagnostics.Process.Start(TargetPath);
            }
            else
            {
                System.Diagnostics.Process[] runningProcess = System.Diagnostics.Process.GetProcessesByName("zSaleItems");

                System.Diagnostics.Process current =
                       System.Diagnostics.Process.GetCurrentProcess();

                int currentProcessIndex = 0;

                if (runningProcess[0].Id == current.Id)
                    currentProcessIndex = 1;

                IntPtr handle = runningProcess[currentProcessIndex].MainWindowHandle;

                if (IsIconic(handle))
                {
                    ShowWindowAsync(handle, 9);
                }
                SetForegroundWindow(handle);
            }
        }

        /// <summary>
        /// Number pad of the by-pound panel. The key is the clicked button's Name without its first
        /// four characters, and a remaining "P" becomes a decimal point. The key goes to the weight
        /// box, to the price box, or, when no text box is targeted, to the price of the selected
        /// extra line.
        /// </summary>
        private void WNumberPad_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                var visibilityCheck = grdPrePay.Visibility;

                var content = (sender as Button).Name.ToString().Substring(4).ToString();

                if (content == "P")
                    content = ".";

                // A null target means the last click was on a row of lvByPound, so the key is
                // appended as text to that line's Price. With no row selected, the key is dropped.
                if (_currentTextbox == null)
                {
                    if (lvByPound.SelectedIndex >= 0)
                    {
                        int iIdx = lvByPound.SelectedIndex;
                        ((ByPoundItem)lvByPound.SelectedItem).Price += content;

                        // Clearing and then resetting ItemsSource makes the list redraw the
                        // changed Price. Rebinding loses the selection, which is why the index is
                        // restored afterwards.
                        lvByPound.ItemsSource = null;//배열 변경해주기
                        lvByPound.ItemsSource = byPoundItems;

                        lvByPound.SelectedIndex = iIdx;
                        calculateWFTotal();
                    }

                    return;
                }

                // The key is appended first and the whole text is then re-parsed, so the price
                // follows every digit typed. Text that does not parse throws, and the catch below
                // reports it.
                if (_currentTextbox.Name == "txtByPound")
                {
                    _currentTextbox.Text += content;

                    // The weight already counted from getSoFarPound is set to 0 for two business
                    // names and when Options.ScaleAccumulationWay is 1, so each weight is then
                    // priced as if it opened a fresh tier.
                    decimal dSoFarPound = getSoFarPound();
                    decimal dQty = Convert.ToDecimal(txtByPound.Text);

                    // The tier comes from the cboByPound selection. If nothing is selected, the
                    // index is -1 and the lookup throws into the catch.
                    decimal dLimitPound = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs);

                    //limit 없는 것으로 변경
                    if (BusinessInfo.BusinessName.ToUpper().Contains("SAMPLE STORE ONE"))
                        dSoFarPound = 0;

                    if (BusinessInfo.BusinessName.ToUpper().Contains("SAMPLE STORE TWO"))
                        dSoFarPound = 0;

                    if (Options.ScaleAccumulationWay == 1)
                        dSoFarPound = 0;

                    // Example tier: limit 10 lbs, UpToPrice 15.00, AdditionalPrice 1.50. For 6 lbs
                    // with 0 counted the price is 15.00. For 6 lbs with 5 counted it is 6 × 1.50 =
                    // 9.00. For 12 lbs with 0 counted it is 15.00 + 2 × 1.50 = 18.00. For 12 lbs
                    // with 10 counted it is 12 × 1.50 = 18.00.
                    if (dQty == 0)
                    {
                        txtByPoundPrice.Text = "0.00";
                        txtByPoundTotal.Text = txtByPoundPrice.Text;
                    }
                    else if (dQty < dLimitPound)
                    {
                        if (dSoFarPound + dQty >= dLimitPound)
                        {
                            // Amounts are written with the invariant culture so that
                            // calculateWFTotal, which parses the price box invariantly, reads them
                            // back exactly.
                            txtByPoundPrice.Text = (Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice) * dQty).ToString("0.00", CultureInfo.InvariantCulture);
                            // Here the total shows the weight price alone, because extra lines are
                            // added only when calculateWFTotal runs.
                            txtByPoundTotal.Text = txtByPoundPrice.Text;
                        }
                        else
                        {
                            txtByPoundPrice.Text = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice).ToString("0.00", CultureInfo.InvariantCulture);
                            txtByPoundTotal.Text = txtByPoundPrice.Text;
                        }
                    }
                    else
                    {
                        decimal dAddPrice = 0;
                        decimal dTotal = 0;

                        if (dSoFarPound < dLimitPound)
                        {
                            dAddPrice = (dQty - dLimitPound) * Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice);
                            dTotal = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice) + dAddPrice;
                        }
                        else
                        {
                            dAddPrice = dQty * Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice);
                            dTotal = dAddPrice;
                        }

                        txtByPoundPrice.Text = dTotal.ToString("0.00", CultureInfo.InvariantCulture);
                        txtByPoundTotal.Text = txtByPoundPrice.Text;
                    }
                }
                else if (_currentTextbox.Name == "txtByPoundPrice")
                {
                    // When the whole text is selected, the key replaces it; otherwise it is
                    // appended.
                    if (_currentTextbox.SelectedText == _currentTextbox.Text)
                        _currentTextbox.Text = (content == "" ? "" : content);
                    else
                        _currentTextbox.Text += content;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Reprices the weight box with the same tier rules as the number pad, but it ignores
        /// Options.ScaleAccumulationWay. It does nothing unless the weight box is the current
        /// target and its text parses as a decimal.
        /// </summary>
        private void calculatePrice()
        {
            if (_currentTextbox != null)
            {
                if (_currentTextbox.Name == "txtByPound")
                {
                    decimal dSoFarPound = getSoFarPound();
                    decimal dQty;

                    if (txtByPound.Text == "")
                        return;

                    if (!decimal.TryParse(txtByPound.Text, out dQty))
                        return;

                    dQty = Convert.ToDecimal(txtByPound.Text);

                    //limit 없는 것으로 변경
                    if (BusinessInfo.BusinessName.ToUpper().Contains("SAMPLE STORE TWO"))
                        dSoFarPound = 0;

                    //limit 없는 것으로 변경
                    if (BusinessInfo.BusinessName.ToUpper().Contains("SAMPLE STORE ONE"))
                        dSoFarPound = 0;

                    decimal dLimitPound = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs);

                    if (dQty < dLimitPound)
                    {
                        if (dQty == 0)
                        {
                            // A zero weight sets only the price box here, leaving the total box as
                            // it was.
                            txtByPoundPrice.Text = "0.00";
                        }
                        else
                        {
                            if (dSoFarPound + dQty >= dLimitPound)
                            {
                                txtByPoundPrice.Text = (Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice) * dQty).ToString("0.00", CultureInfo.InvariantCulture);
                                txtByPoundTotal.Text = txtByPoundPrice.Text;
                            }
                            else
                            {
                                if (dSoFarPound == 0)
                                    txtByPoundPrice.Text = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice).ToString("0.00", CultureInfo.InvariantCulture);
                                else
                                    txtByPoundPrice.Text = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice).ToString("0.00", CultureInfo.InvariantCulture);

                                txtByPoundTotal.Text = txtByPoundPrice.Text;
                            }
                        }
                    }
                    else
                    {
                        decimal dAddPrice = 0;
                        decimal dTotal = 0;

                        if (dSoFarPound < dLimitPound)
                        {
                            dAddPrice = (dQty - dLimitPound) * Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice);

                            dTotal = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice) + dAddPrice;
                        }
                        else
                        {
                            dAddPrice = dQty * Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice);
                            dTotal = dAddPrice;
                        }

                        txtByPoundPrice.Text = dTotal.ToString("0.00", CultureInfo.InvariantCulture);
                        txtByPoundTotal.Text = txtByPoundPrice.Text;
                    }
                }
            }
        }

        /// <summary>
        /// With a text box targeted, this clears the weight, resets price and total to 0.00 and
        /// puts focus back in the weight box. Otherwise it empties the selected extra line's price
        /// and re-totals.
        /// </summary>
        private void btnWClear_Click(object sender, RoutedEventArgs e)
        {
            if (_currentTextbox != null)
            {
                _currentTextbox.Text = "";
                txtByPound.Text = "";
                txtByPoundPrice.Text = "0.00";

                txtByPoundTotal.Text = "0.00";

                txtByPound.Focus();
                return;
            }

            if (lvByPound.SelectedIndex >= 0)
            {
                int iIdx = lvByPound.SelectedIndex;

                ((ByPoundItem)lvByPound.SelectedItem).Price = "";

                lvByPound.ItemsSource = null;//배열 변경해주기
                lvByPound.ItemsSource = byPoundItems;

                lvByPound.SelectedIndex = iIdx;

                calculateWFTotal();
            }
        }

        /// <summary>
        /// Stores the text box that just lost keyboard focus, so number-pad keys go to the box the
        /// user last left.
        /// </summary>
        private void txtByPound_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _currentTextbox = e.Source as TextBox;
        }

        /// <summary>
        /// Adds the clicked upcharge as a new extra line and re-totals. An empty weight is first
        /// set to 0 with zeroed price and total, so the check that follows always passes.
        /// </summary>
        private void lbByPoundUpcharges_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (txtByPound.Text == "")
            {
                txtByPound.Text = "0";
                txtByPoundPrice.Text = "0.00";
                txtByPoundTotal.Text = "0.00";
            }

            try
            {
                if (txtByPound.Text != "")
                {
                    // ContainerFromElement finds the list item under the click. Clicks outside any
                    // item return null and add nothing, while repeated clicks on one item add it
                    // again each time.
                    var item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
                    if (item != null)
                    {
                        lvByPound.ItemsSource = null;

                        var byPoundItem = new ByPoundItem(); //배열 변경해주기

                        byPoundItem.Id = ((ItemUpcharge)item.Content).ID;

                        // Only the text before the first '@' of the upcharge description is kept
                        // for the line.
                        var r = ((ItemUpcharge)item.Content).Description.Split('@');
                        byPoundItem.Description = r[0];

                        byPoundItem.Price = ((ItemUpcharge)item.Content).Price;
                        byPoundItem.ExtraPieces = ((ItemUpcharge)item.Content).ExtraPieces;

                        byPoundItems.Add(byPoundItem);

                        lvByPound.ItemsSource = byPoundItems;

                        calculateWFTotal();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Total = weight price + the price of every extra line, where an empty price counts as 0.
        /// Example: weight price 18.00 with extra lines "3.50" and "" gives 21.50.
        /// </summary>
        private void calculateWFTotal()
        {
            decimal dPoundTotal = (txtByPoundPrice.Text == "" ? 0 : Convert.ToDecimal(txtByPoundPrice.Text, CultureInfo.InvariantCulture));
            decimal dExtraItemTotal = 0;

            if (byPoundItems.Count > 0)
            {
                foreach (ByPoundItem item in byPoundItems)
                {
                    dExtraItemTotal += Convert.ToDecimal((item.Price == "" ? "0" : item.Price));
                }
            }

            txtByPoundTotal.Text = (dPoundTotal + dExtraItemTotal).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A click on a row makes the row the number-pad target by clearing _currentTextbox. A
        /// click on empty space in the list leaves the target unchanged.
        /// </summary>
        private void lvByPound_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var item = ItemsControl.ContainerFromElement(sender as ListView, e.OriginalSource as DependencyObject) as ListViewItem;
            if (item != null)
            {
                _currentTextbox = null;
            }
        }

        /// <summary>
        /// Removes the selected extra line, rebinds the list so it drops the row, and re-totals.
        /// With no selection it does nothing.
        /// </summary>
        private void btnWDelete_Click(object sender, RoutedEventArgs e)
        {
            if (lvByPound.SelectedIndex < 0)
                return;

            byPoundItems.Remove(((ByPoundItem)lvByPound.SelectedItem));

            lvByPound.ItemsSource = null;
            lvByPound.ItemsSource = byPoundItems;

            calculateWFTotal();
        }

        private void txtItemDCTotal_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (!GlobalModules.isNumeric(txtItemDCTotal.Text, System.Globalization.NumberStyles.Integer))
                return;

            int iPercent;
            int.TryParse(txtItemDCTotal.Text, out iPercent);
        }

        /// <summary>
        /// Fills the colour buttons with the descriptions of the "Color" upcharge templates in
        /// DisplayOrder. At least 17 such templates must exist, or indexing the list throws.
        /// </summary>
        private void btnWFColorNext_Click(object sender, RoutedEventArgs e)
        {
            var i = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Color")
                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);

            var l = new List<ItemUpchargeTemplate>();
            l = i.ToList();

            if (btnWFColor1.Content.ToString() != l[0].Description.ToString())
            {
                btnWFColor1.Content = l[0].Description.ToString();
                btnWFColor2.Content = l[1].Description.ToString();
                btnWFColor3.Content = l[2].Description.ToString();
                btnWFColor4.Content = l[3].Description.ToString();
                btnWFColor5.Content = l[4].Description.ToString();
                btnWFColor6.Content = l[5].Description.ToString();
                btnWFColor7.Content = l[6].Description.ToString();
                btnWFColor8.Content = l[7].Description.ToString();
                btnWFColor9.Content = l[8].Description.ToString();
                btnWFColor10.Content = l[9].Description.ToString();
                btnWFColor11.Content = l[10].Description.ToString();
                btnWFColor12.Content = l[11].Description.ToString();
                btnWFColor13.Content = l[12].Description.ToString();
                btnWFColor14.Content = l[13].Description.ToString();
                btnWFColor15.Content = l[14].Description.ToString();
                btnWFColor16.Content = l[15].Description.ToString();
                btnWFColor17.Content = l[16].Description.ToString();
            }
            else
            {
                btnWFColor1.Content = l[0].Description.ToString();
                btnWFColor2.Content = l[1].Description.ToString();
                btnWFColor3.Content = l[2].Description.ToString();
                btnWFColor4.Content = l[3].Description.ToString();
                btnWFColor5.Content = l[4].Description.ToString();
                btnWFColor6.Content = l[5].Description.ToString();
                btnWFColor7.Content = l[6].Description.ToString();
                btnWFColor8.Content = l[7].Description.ToString();
                btnWFColor9.Content = l[8].Description.ToString();
                btnWFColor10.Content = l[9].Description.ToString();
                btnWFColor11.Content = l[10].Description.ToString();
                btnWFColor12.Content = l[11].Description.ToString();
                btnWFColor13.Content = l[12].Description.ToString();
                btnWFColor14.Content = l[13].Description.ToString();
                btnWFColor15.Content = l[14].Description.ToString();
                btnWFColor16.Content = l[15].Description.ToString();
                btnWFColor17.Content = l[16].Description.ToString();

            }
        }

        /// <summary>
        /// Adds a bag line named after the clicked colour button. It has Id "-1" and price 0.00, so
        /// it adds nothing to the total, and calculateWFTotal is not called.
        /// </summary>
        private void WFColor_Clicked(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            var byPoundItem = new ByPoundItem(); //배열 변경해주기

            byPoundItem.Id = "-1";

            byPoundItem.Description = button.Content.ToString() + " BAG ";

            byPoundItem.Price = "0.00";

            byPoundItems.Add(byPoundItem);

            lvByPound.ItemsSource = null;
            lvByPound.ItemsSource = byPoundItems;
        }
    }
}
