/*
 * Handles the drop-off screen's invoice-editing buttons: lowering a quantity, paging the invoice
 * grid, switching to the upcharge detail view, the count keypad, adding alteration options to an
 * item, and clearing the whole slip. Each money change works on the SlipItem in slipItems at
 * Page_intCurrentGridIndex, keeping Subtotal, Discount, Tax and FinalPrice in step. Afterwards it
 * calls reOrganizeInVoiceGrid, and in detail mode also reOrganizeUpchargeGrid, to rebuild the
 * displayed rows from the model. Page_boEditDetailMode decides whether btnMinus acts on the item
 * or on its selected option: btnEditDetail_Click sets that mode and resets
 * Page_intCurrentUpchargeGridIndex to -1, and dgUpcharge_SelectionChanged later sets the index.
 * Most handlers catch any exception, write it to the log file and show it in a message box.
 */
using MainModule.Common;
using MainModule.Model;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Removes one unit from the selected invoice item, or from the selected upcharge option in
        /// detail mode. Subtotal, discount, tax and final price are reduced by that unit's share
        /// rather than recomputed from scratch. Values changed before an exception are not rolled
        /// back; the catch only logs and shows the error.
        /// </summary>
        private void btnMinus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Outside detail mode the whole item loses one unit; inside it, only the option
                // selected in dgUpcharge does.
                if (!Page_boEditDetailMode)
                {
                    // The quantity is read from the displayed grid row's text. A value of 1 or
                    // less stops here, so this button never takes an item below one unit.
                    if (Page_intCurrentGridIndex < 0 || Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) <= 1)
                        return;
                    // One unit comes off Quantity and UnitPrice comes off both Subtotal and
                    // SubtotalButAL. For example, Quantity 3 at UnitPrice 5.00 with Subtotal 15.00
                    // becomes Quantity 2 and Subtotal 10.00, and Pieces falls by UnitPieces.
                    --slipItems[Page_intCurrentGridIndex].Quantity;
                    slipItems[Page_intCurrentGridIndex].Subtotal -= slipItems[Page_intCurrentGridIndex].UnitPrice;
                    slipItems[Page_intCurrentGridIndex].SubtotalButAL -= slipItems[Page_intCurrentGridIndex].UnitPrice;
                    slipItems[Page_intCurrentGridIndex].Pieces -= slipItems[Page_intCurrentGridIndex].UnitPieces;
                    // The discount taken off is the current discount rate applied to a single unit
                    // price. For example, a rate of 0.10 on 5.00 gives 0.50, which is then
                    // subtracted from the item's Discount.
                    decimal rawUnitDiscount = this.getDicsountRate() * slipItems[Page_intCurrentGridIndex].UnitPrice;
                    // Strings.FormatNumber rounds to two decimals and returns text, which
                    // Convert.ToDecimal parses back, so the discount removed is already at cents
                    // precision.
                    decimal unitDiscount = Convert.ToDecimal(Strings.FormatNumber(rawUnitDiscount, 2));
                    // When Options.Rounding is 1 the per-unit discount also goes through
                    // treatRounding, matching how the discount was rounded when the unit was
                    // added.
                    if (Options.Rounding == 1)
                        unitDiscount = this.treatRounding(unitDiscount);
                    slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount - unitDiscount;
                    // The final price is rebuilt from the item's subtotal less its whole discount,
                    // and the remaining tax is added back on below.
                    slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;
                    // The item's button index is 1-based, so itemButtons is read at intButtonIndex
                    // - 1. Multiplying by 0.01 turns a
                    // percent into a fraction. For example, a TaxRate of 8.875 becomes 0.08875.
                    this.Page_currentItemTaxRate = Convert.ToDecimal(this.itemButtons[slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01M;
                    // This is the tax that was charged on one discounted unit. It comes off Tax,
                    // and the remaining Tax is added to FinalPrice.
                    decimal unitTax = (slipItems[Page_intCurrentGridIndex].UnitPrice - unitDiscount) * this.Page_currentItemTaxRate;
                    // Continuing the example, (5.00 - 0.50) * 0.08 = 0.36 comes off Tax. Tax is
                    // then rounded to two places.
                    this.slipItems[Page_intCurrentGridIndex].Tax = this.slipItems[Page_intCurrentGridIndex].Tax - unitTax;
                    this.slipItems[Page_intCurrentGridIndex].Tax = Math.Round(this.slipItems[Page_intCurrentGridIndex].Tax, 2);
                    // FinalPrice is now Subtotal - Discount + Tax, rounded to cents. With Subtotal
                    // 10.00, Discount 1.00 and Tax 0.72 it becomes 9.72.
                    this.slipItems[Page_intCurrentGridIndex].FinalPrice = this.slipItems[Page_intCurrentGridIndex].FinalPrice + this.slipItems[Page_intCurrentGridIndex].Tax;
                    this.slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(this.slipItems[Page_intCurrentGridIndex].FinalPrice, 2);
                    // Rebuilds the invoice grid rows so the lowered quantity and totals show.
                    this.reOrganizeInVoiceGrid();
                }
                else
                {
                    // Same guard as above, but on the selected upcharge row. It returns while
                    // Page_intCurrentUpchargeGridIndex is still -1 from entering detail mode, and
                    // while the option's quantity is 1 or less.
                    if (this.Page_intCurrentUpchargeGridIndex < 0 || Convert.ToInt16(this.gridItemOptions[this.Page_intCurrentUpchargeGridIndex].Quantity) <= 1)
                        return;
                    // The upcharge grid index is used directly as an index into the item's
                    // listSlipItemOptions, because reOrganizeUpchargeGrid builds one grid row per
                    // option in list order.
                    bool isAlteration = this.slipItems[this.Page_intCurrentGridIndex].listSlipItemOptions[this.Page_intCurrentUpchargeGridIndex].IsAlteration;
                    decimal unitPrice = this.slipItems[this.Page_intCurrentGridIndex].listSlipItemOptions[this.Page_intCurrentUpchargeGridIndex].UnitPrice;
                    int unitPiece = this.slipItems[this.Page_intCurrentGridIndex].listSlipItemOptions[this.Page_intCurrentUpchargeGridIndex].UnitPiece;
                    this.slipItems[this.Page_intCurrentGridIndex].Subtotal = this.slipItems[this.Page_intCurrentGridIndex].Subtotal - unitPrice;
                    this.slipItems[this.Page_intCurrentGridIndex].Pieces = this.slipItems[this.Page_intCurrentGridIndex].Pieces - unitPiece;
                    // Alteration options are removed from SubtotalAL and from the matching entry
                    // in listAlterationItemOptions, found at the same index. The alteration
                    // handlers insert alteration options at the start of listSlipItemOptions in
                    // the order of that list, and this lines them up.
                    if (isAlteration)
                    {
                        this.slipItems[this.Page_intCurrentGridIndex].SubtotalAL = this.slipItems[this.Page_intCurrentGridIndex].SubtotalAL - unitPrice;
                        this.slipItems[this.Page_intCurrentGridIndex].listAlterationItemOptions[this.Page_intCurrentUpchargeGridIndex].Quantity = this.slipItems[this.Page_intCurrentGridIndex].listAlterationItemOptions[this.Page_intCurrentUpchargeGridIndex].Quantity - 1;
                        this.slipItems[this.Page_intCurrentGridIndex].listAlterationItemOptions[this.Page_intCurrentUpchargeGridIndex].Price = this.slipItems[this.Page_intCurrentGridIndex].listAlterationItemOptions[this.Page_intCurrentUpchargeGridIndex].Price - unitPrice;
                    }
                    else
                        this.slipItems[this.Page_intCurrentGridIndex].SubtotalButAL = this.slipItems[this.Page_intCurrentGridIndex].SubtotalButAL - unitPrice;
                    // Alteration options are discounted at the customer's DiscountAL percent.
                    // Other options use the general discount rate. For example, DiscountAL 15 on a
                    // 10.00 option gives 1.50.
                    decimal rawUnitDiscount = (isAlteration ? this.customer.DiscountAL * 0.01M : this.getDicsountRate()) * unitPrice;
                    decimal unitDiscount = Convert.ToDecimal(Strings.FormatNumber(rawUnitDiscount, 2));
                    if (Options.Rounding == 1)
                        unitDiscount = this.treatRounding(unitDiscount);
                    this.slipItems[this.Page_intCurrentGridIndex].Discount = this.slipItems[this.Page_intCurrentGridIndex].Discount - unitDiscount;
                    // FinalPrice is rebuilt from the reduced subtotal and discount, then the
                    // option's tax is removed and Tax added back below.
                    this.slipItems[this.Page_intCurrentGridIndex].FinalPrice = this.slipItems[this.Page_intCurrentGridIndex].Subtotal - this.slipItems[this.Page_intCurrentGridIndex].Discount;
                    this.Page_currentItemTaxRate = Convert.ToDecimal(this.itemButtons[this.slipItems[this.Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01M;
                    // Tax on the removed unit uses getTaxRateForAlter for alteration options and
                    // the item button's tax rate for others. The amount taxed is UnitPrice less
                    // the unit discount.
                    this.slipItems[this.Page_intCurrentGridIndex].Tax = this.slipItems[this.Page_intCurrentGridIndex].Tax - (unitPrice - unitDiscount) * (isAlteration ? this.getTaxRateForAlter(this.slipItems[this.Page_intCurrentGridIndex].ItemDescription) : this.Page_currentItemTaxRate);
                    this.slipItems[this.Page_intCurrentGridIndex].Tax = Math.Round(this.slipItems[this.Page_intCurrentGridIndex].Tax, 2);
                    this.slipItems[this.Page_intCurrentGridIndex].FinalPrice = this.slipItems[this.Page_intCurrentGridIndex].FinalPrice + this.slipItems[this.Page_intCurrentGridIndex].Tax;
                    this.slipItems[this.Page_intCurrentGridIndex].FinalPrice = Math.Round(this.slipItems[this.Page_intCurrentGridIndex].FinalPrice, 2);
                    // The option row itself loses one unit, its unit price and its unit pieces, so
                    // the upcharge grid shows the new count.
                    this.slipItems[this.Page_intCurrentGridIndex].listSlipItemOptions[this.Page_intCurrentUpchargeGridIndex].Quantity = this.slipItems[this.Page_intCurrentGridIndex].listSlipItemOptions[this.Page_intCurrentUpchargeGridIndex].Quantity - 1;
                    this.slipItems[this.Page_intCurrentGridIndex].listSlipItemOptions[this.Page_intCurrentUpchargeGridIndex].Subtotal = this.slipItems[this.Page_intCurrentGridIndex].listSlipItemOptions[this.Page_intCurrentUpchargeGridIndex].Subtotal - unitPrice;
                    this.slipItems[this.Page_intCurrentGridIndex].listSlipItemOptions[this.Page_intCurrentUpchargeGridIndex].Pieces = this.slipItems[this.Page_intCurrentGridIndex].listSlipItemOptions[this.Page_intCurrentUpchargeGridIndex].Pieces - unitPiece;
                    // Both grids are rebuilt, and the invoice selection is set back to the edited
                    // item's row.
                    this.reOrganizeUpchargeGrid(this.slipItems[this.Page_intCurrentGridIndex]);
                    this.reOrganizeInVoiceGrid();
                    this.dgInvoice.SelectedIndex = this.Page_intCurrentGridIndex;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff - btnMinus_Click() : " + ex.ToString());
                MessageBox.Show("DropOff - btnMinus_Click() : " + ex.ToString());
            }
        }

        /// <summary>
        /// Scrolls the invoice grid up one page. It does nothing in detail mode, where dgInvoice is
        /// hidden.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.Page_boEditDetailMode)
                    return;
                // The ScrollViewer inside dgInvoice's template is looked up once and cached in
                // _scrollViewer for later clicks.
                if (this._scrollViewer == null)
                    this._scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(this.dgInvoice);
                // The lookup can find nothing, for example before the grid's template is applied;
                // the click is then ignored and the next click tries again.
                if (this._scrollViewer == null)
                    return;
                this._scrollViewer.PageUp();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-btnUp_Click() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-btnUp_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Scrolls the invoice grid down one page, with the same detail-mode check and cached
        /// ScrollViewer lookup as btnUp_Click.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.Page_boEditDetailMode)
                    return;
                if (this._scrollViewer == null)
                    this._scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(this.dgInvoice);
                if (this._scrollViewer == null)
                    return;
                this._scrollViewer.PageDown();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-btnDown_Click() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-btnDown_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles between the invoice grid and the upcharge detail grid for the selected item. The
        /// toggle button's IsChecked is set by hand on every path so it always mirrors
        /// Page_boEditDetailMode.
        /// </summary>
        private void btnEditDetail_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no invoice row is selected (index -1) or the index is past the
            // last item, for example after the last item was deleted.
            if (this.Page_intCurrentGridIndex < 0 || this.Page_intCurrentGridIndex >= this.slipItems.Count)
            {
                this.btnEditDetail.IsChecked = false;
                return;
            }
            SlipItem slipItem = this.slipItems[this.Page_intCurrentGridIndex];
            // An item with no option list cannot enter detail mode. The button is unchecked and
            // the mode is left as it was.
            if (slipItem.listSlipItemOptions == null)
            {
                this.btnEditDetail.IsChecked = false;
            }
            else
            {
                // Leaving detail mode shows dgInvoice again and moves dgUpcharge back to its lower
                // position.
                if (this.Page_boEditDetailMode)
                {
                    this.Page_boEditDetailMode = false;
                    this.btnEditDetail.IsChecked = false;
                    this.dgInvoice.Visibility = Visibility.Visible;
                    this.dgUpcharge.Margin = new Thickness(1.0, 830.0, 0.0, -691.0);
                }
                else
                {
                    // Entering detail mode empties the upcharge rows first so no rows from a
                    // previous item remain.
                    this.gridItemOptions.Clear();
                    this.Page_boEditDetailMode = true;
                    this.btnEditDetail.IsChecked = true;
                    // No option is selected yet, so btnMinus returns early until
                    // dgUpcharge_SelectionChanged sets this index.
                    this.Page_intCurrentUpchargeGridIndex = -1;
                    try
                    {
                        if (slipItem.listSlipItemOptions == null)
                            return;
                        // dgInvoice is hidden and dgUpcharge is moved up into its place before the
                        // option rows are filled.
                        this.dgInvoice.Visibility = Visibility.Hidden;
                        this.dgUpcharge.Margin = new Thickness(-2.0, 1.0, 0.0, 0.0);
                        this.reOrganizeUpchargeGrid(slipItem);
                    }
                    catch (Exception ex)
                    {
                        GlobalModules.writeMessageToFile("Drop Off-btnEditDetail_Click : " + ex.Message.ToString());
                        MessageBox.Show("Drop Off-btnEditDetail_Click : " + ex.Message.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the upcharge grid's bound collection with one row per option of the given item,
        /// in list order. This keeps grid row indexes equal to listSlipItemOptions indexes.
        /// </summary>
        private void reOrganizeUpchargeGrid(SlipItem slipItem)
        {
            try
            {
                this.gridItemOptions.Clear();
                foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                {
                    GridItemOption gridItemOption = new GridItemOption();
                    gridItemOption.Quantity = slipItemOption.Quantity.ToString();
                    gridItemOption.Description = slipItemOption.Description;
                    gridItemOption.Price = string.Format("{0:0.00}", slipItemOption.Subtotal.ToString());
                    this.gridItemOptions.Add(gridItemOption);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-reOrganizeUpchargeGrid : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-reOrganizeUpchargeGrid : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Records the selected upcharge row and enables btnMinus, drawn in red, only when that
        /// option's quantity is above 1. Otherwise the button is disabled and drawn in grey. This
        /// matches btnMinus's own guard.
        /// </summary>
        private void dgUpcharge_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the selection is cleared, for example while
                // gridItemOptions is emptied and refilled; the previous index is then kept.
                if (this.dgUpcharge.SelectedIndex < 0)
                    return;
                this.Page_intCurrentUpchargeGridIndex = this.dgUpcharge.SelectedIndex;
                if (Convert.ToInt16(this.gridItemOptions[this.dgUpcharge.SelectedIndex].Quantity) > 1)
                {
                    this.btnMinus.IsEnabled = true;
                    this.btnMinus.Foreground = (Brush)new BrushConverter().ConvertFrom("#FFFF0000");
                }
                else
                {
                    this.btnMinus.IsEnabled = false;
                    this.btnMinus.Foreground = (Brush)new BrushConverter().ConvertFrom("#FFB8B0B0");
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - dgUpcharge_SelectionChanged : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - dgUpcharge_SelectionChanged : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Marks that the user touched the invoice grid directly.
        /// </summary>
        private void dgInvoice_TouchDown(object sender, TouchEventArgs e) => this.Page_boGridInvoiceTouched = true;

        /// <summary>
        /// A mouse release on the invoice grid sets the same flag as a touch.
        /// </summary>
        private void dgInvoice_MouseUp(object sender, MouseButtonEventArgs e) => this.Page_boGridInvoiceTouched = true;
        
        /// <summary>
        /// Resets the keypad count to 1 and ends the current entry, so the next digit replaces the
        /// count instead of appending to it. The one-copy flag is cleared as well.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.lblCount.Content = "1";
            this.Page_keyPadClickStarted = false;
            this.Page_OneCopyFlag = false;
            // The weight fields are cleared only while grdWF is shown.
            if (this.grdWF.Visibility != Visibility.Visible)
                return;
            this.txtByPound.Text = "";
            this.txtByPoundPrice.Text = "";
        }

        /// <summary>
        /// Handles every digit button of the count keypad. The first press after a reset replaces
        /// the count and later presses append to it, for example pressing 1 then 2 gives "12".
        /// </summary>
        private void NumberPad_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The digit comes from the button's name after its first three characters, so a
                // button named "btn7" yields "7". Digit buttons must keep a three-character prefix
                // in their names.
                string digit = (sender as Button).Name.ToString().Substring(3);
                if (this.Page_keyPadClickStarted)
                {
                    this.lblCount.Content = this.lblCount.Content?.ToString() + digit;
                }
                else
                {
                    this.lblCount.Content = digit;
                    this.Page_keyPadClickStarted = true;
                }
                // While grdWF is visible the typed count is mirrored into txtByPound. Otherwise a
                // press of "1" sets the one-copy flag when Options.PrintOneOption is 1.
                if (this.grdWF.Visibility == Visibility.Visible)
                    this.txtByPound.Text = this.lblCount.Content.ToString();
                else if (digit == "1" && Options.PrintOneOption == 1)
                    this.Page_OneCopyFlag = true;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - NumberPad_Clicked : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - NumberPad_Clicked : " + ex.Message.ToString());
            }
        }

        private void btnDC_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Computes the alteration discount for an amount the same way it is added: the DiscountAL
        /// percent, rounded to two decimals, then treatRounding when Options.Rounding is 1. For
        /// example, 15 percent of 12.50 is 1.875, which becomes 1.88. Using the same steps lets a
        /// removal subtract exactly what was added, as long as DiscountAL and the rounding option
        /// are unchanged.
        /// </summary>
        private decimal getAlterationDiscount(decimal amount)
        {
            decimal discount = Convert.ToDecimal(Strings.FormatNumber(this.customer.DiscountAL * 0.01M * amount, 2));
            if (Options.Rounding == 1)
                discount = this.treatRounding(discount);
            return discount;
        }

        /// <summary>
        /// Opens the alteration dialog for the selected item and, on OK, replaces the item's
        /// alteration options with the dialog's list, then recalculates the item's totals. Here Tax
        /// is recomputed from the whole SubtotalAL on each option rather than accumulated.
        /// </summary>
        private void btnAlterationWithService_Click_New(object sender, RoutedEventArgs e)
        {
            SlipItem slipItem;
            try
            {
                // When the current index is the last item, that item is used; otherwise the grid's
                // selected row is used. A SelectedIndex of -1 throws and ends in the catch.
                if (this.Page_intCurrentGridIndex == this.slipItems.Count - 1)
                    slipItem = this.slipItems.LastOrDefault<SlipItem>();
                else
                    slipItem = this.slipItems[this.dgInvoice.SelectedIndex];
                // The dialog receives the item's id, name and current subtotal. Its list of
                // alteration choices is filled from the item's earlier choices when there are any.
                dlgAlteration dlgAlteration = new dlgAlteration()
                {
                    ItemID = slipItem.ItemID,
                    ConnectionString = this.connectionString,
                    ItemName = slipItem.ItemDescription
                };
                // The item must be found in items. If it is not, matchingItem is null and reading
                // ImagePath throws into the catch below.
                Model.Item matchingItem = this.items.Find(x => x.ItemID == dlgAlteration.ItemID);
                dlgAlteration.ItemImagePath = matchingItem.ImagePath;
                dlgAlteration.BoDcTogether = true;
                // StrDcPrice passes the item's subtotal as text, and totalPieces passes its
                // quantity.
                dlgAlteration.StrDcPrice = slipItem.Subtotal.ToString();
                dlgAlteration.totalPieces = slipItem.Quantity;
                // Earlier choices are handed back so that reopening the dialog shows them for
                // editing.
                if (slipItem.listAlterationItemOptions != null)
                    dlgAlteration.GridAlterationOptions = slipItem.listAlterationItemOptions;
                // ShowDialog blocks until the dialog closes. Its result is a Windows Forms
                // DialogResult, and only OK changes the item.
                dlgAlteration.ShowDialog();
                if (dlgAlteration.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    slipItem.IsFuturePrice = dlgAlteration.IsAlterFuturePrice;
                    // A future-priced alteration sets the slip's InvoiceStatusCode to 1; this
                    // handler never sets it back.
                    if (dlgAlteration.IsAlterFuturePrice)
                        this.slip.InvoiceStatusCode = 1;
                    // With no existing options, every chosen alteration is simply appended.
                    // Otherwise the old alteration options are removed and the new ones are
                    // inserted at the front.
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        foreach (AlterationOption alterationOption in dlgAlteration.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = this.currentSLipItemGUid;
                            slipItemOption.UpchargeGroupCode = "SU";
                            slipItemOption.Description = alterationOption.Description;
                            slipItemOption.ItemOptionID = alterationOption.OptionID;
                            slipItemOption.Comment = alterationOption.Comment;
                            slipItemOption.IsStarch = false;
                            slipItemOption.IsAlteration = true;
                            slipItemOption.UnitPiece = 0;
                            slipItemOption.UnitPrice = alterationOption.UnitPrice;
                            slipItemOption.Quantity = alterationOption.Quantity;
                            slipItemOption.CreateDate = DateTime.Now;
                            slipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                            slipItemOption.Pieces = 0;
                            slipItemOption.Subtotal = alterationOption.Price;
                            slipItemOption.isFuturePrice = alterationOption.IsFuturePrice;
                            slipItem.listSlipItemOptions.Add(slipItemOption);
                            // A one-letter item code gets an "A" prefix, for example "D" becomes
                            // "AD". An item whose code is already "A" is left as is. After the
                            // first prefix the code has two letters, so later options in the loop
                            // do not prefix it again.
                            if (slipItem.ItemCode.Length == 1 && slipItem.ItemCode.Substring(0, 1) != "A")
                                slipItem.ItemCode = "A" + slipItem.ItemCode;
                            // The item keeps the dialog's whole list as its alteration choices, so
                            // the next opening of the dialog can show them.
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            slipItem.listAlterationItemOptions = dlgAlteration.GridAlterationOptions;
                            // Each option's price is added to Subtotal and SubtotalAL, while
                            // SubtotalButAL keeps its value. This keeps Subtotal equal to
                            // SubtotalButAL + SubtotalAL.
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;
                            // The option's discount is DiscountAL percent of its price, rounded to
                            // cents. For example, DiscountAL 10 on 20.00 adds 2.00 to Discount.
                            decimal alterationDiscountRate = this.customer.DiscountAL * 0.01M;
                            decimal rawOptionDiscount = alterationDiscountRate * slipItemOption.Subtotal;
                            decimal optionDiscount = Convert.ToDecimal(Strings.FormatNumber(rawOptionDiscount, 2));
                            if (Options.Rounding == 1)
                                optionDiscount = this.treatRounding(optionDiscount);
                            slipItem.Discount = slipItem.Discount + optionDiscount;
                            decimal taxRateForAlter = this.getTaxRateForAlter(slipItem.ItemDescription);
                            // Tax is set from the full alteration subtotal, not added to. With
                            // SubtotalAL 30.00 and a rate of 0.08 it becomes 2.40.
                            slipItem.Tax = slipItem.SubtotalAL * taxRateForAlter;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            // The item's Comment is set to the alteration tax rate as text.
                            slipItem.Comment = taxRateForAlter.ToString();
                            // FinalPrice is Subtotal - Discount + Tax, rounded to cents,
                            // recomputed after each option so it is current when the loop ends.
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                            // ALAmount is SubtotalAL less the DiscountAL share of this option's
                            // price alone.
                            slipItem.ALAmount = slipItem.SubtotalAL - alterationDiscountRate * slipItemOption.Subtotal;
                        }
                    }
                    else
                    {
                        // Each existing alteration option is removed and its discount is taken
                        // back out of Discount. Stepping index back after RemoveAt re-checks the
                        // element that moved into the freed slot. For example, with [alt, alt,
                        // other], both alterations are removed and "other" remains at index 0.
                        int insertIndex = 0;
                        for (int index = 0; index < slipItem.listSlipItemOptions.Count; ++index)
                        {
                            if (slipItem.listSlipItemOptions[index].IsAlteration)
                            {
                                slipItem.Discount = slipItem.Discount - this.getAlterationDiscount(slipItem.listSlipItemOptions[index].Subtotal);
                                slipItem.listSlipItemOptions.RemoveAt(index);
                                --index;
                            }
                        }
                        // Subtotal is reset to the non-alteration part and SubtotalAL to zero, so
                        // the loop below rebuilds both from the new choices alone.
                        slipItem.Subtotal = slipItem.SubtotalButAL;
                        slipItem.SubtotalAL = 0M;
                        foreach (AlterationOption alterationOption in dlgAlteration.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = this.currentSLipItemGUid;
                            slipItemOption.UpchargeGroupCode = "SU";
                            slipItemOption.Description = alterationOption.Description;
                            slipItemOption.ItemOptionID = alterationOption.OptionID;
                            slipItemOption.Comment = alterationOption.Comment;
                            slipItemOption.IsStarch = false;
                            slipItemOption.IsAlteration = true;
                            slipItemOption.UnitPiece = 0;
                            slipItemOption.UnitPrice = alterationOption.UnitPrice;
                            slipItemOption.Quantity = alterationOption.Quantity;
                            slipItemOption.CreateDate = DateTime.Now;
                            slipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                            slipItemOption.isFuturePrice = alterationOption.IsFuturePrice;
                            slipItemOption.Pieces = 0;
                            slipItemOption.Subtotal = alterationOption.Price;
                            // New alteration options go in at the front of the list in dialog
                            // order. This keeps their positions equal to their positions in
                            // listAlterationItemOptions, which btnMinus relies on.
                            slipItem.listSlipItemOptions.Insert(insertIndex, slipItemOption);
                            ++insertIndex;
                            // Here any code of one letter or less gets the prefix, including "A",
                            // which becomes "AA".
                            if (slipItem.ItemCode.Length <= 1)
                                slipItem.ItemCode = "A" + slipItem.ItemCode;
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            slipItem.listAlterationItemOptions = dlgAlteration.GridAlterationOptions;
                            decimal alterationDiscountRate = this.customer.DiscountAL * 0.01M;
                            decimal rawOptionDiscount = alterationDiscountRate * slipItemOption.Subtotal;
                            decimal optionDiscount = Convert.ToDecimal(Strings.FormatNumber(rawOptionDiscount, 2));
                            if (Options.Rounding == 1)
                                optionDiscount = this.treatRounding(optionDiscount);
                            slipItem.Discount = slipItem.Discount + optionDiscount;
                            decimal taxRateForAlter = this.getTaxRateForAlter(slipItem.ItemDescription);
                            slipItem.Tax = slipItem.SubtotalAL * taxRateForAlter;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            slipItem.Comment = taxRateForAlter.ToString();
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                            slipItem.ALAmount = slipItem.SubtotalAL - alterationDiscountRate * slipItemOption.Subtotal;
                        }
                    }
                }
                // The invoice grid is rebuilt and the keypad count reset even when the dialog was
                // cancelled.
                this.reOrganizeInVoiceGrid();
                this.resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the alteration dialog like btnAlterationWithService_Click_New, with two
        /// differences. It supports the dialog's alteration-only result. Tax is adjusted per
        /// option, with removed alteration tax subtracted and new alteration tax added, rather than
        /// being recomputed from SubtotalAL.
        /// </summary>
        private void btnAlterationWithService_Click(object sender, RoutedEventArgs e)
        {
            SlipItem slipItem;
            try
            {
                if (this.Page_intCurrentGridIndex == this.slipItems.Count - 1)
                    slipItem = this.slipItems.LastOrDefault<SlipItem>();
                else
                    slipItem = this.slipItems[this.dgInvoice.SelectedIndex];
                // AlterOnly starts false, so it is true afterwards only if the dialog sets it.
                dlgAlteration dlgAlteration = new dlgAlteration();
                dlgAlteration.AlterOnly = false;
                dlgAlteration.ItemID = slipItem.ItemID;
                dlgAlteration.ConnectionString = this.connectionString;
                dlgAlteration.ItemName = slipItem.ItemDescription;
                Model.Item matchingItem = this.items.Find(x => x.ItemID == dlgAlteration.ItemID);
                dlgAlteration.ItemImagePath = matchingItem.ImagePath;
                dlgAlteration.BoDcTogether = true;
                dlgAlteration.StrDcPrice = slipItem.Subtotal.ToString();
                dlgAlteration.totalPieces = slipItem.Quantity;
                if (slipItem.listAlterationItemOptions != null)
                    dlgAlteration.GridAlterationOptions = slipItem.listAlterationItemOptions;
                dlgAlteration.ShowDialog();
                if (dlgAlteration.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    slipItem.IsFuturePrice = dlgAlteration.IsAlterFuturePrice;
                    if (dlgAlteration.IsAlterFuturePrice)
                        this.slip.InvoiceStatusCode = 1;
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        // For an alteration-only item that has no options yet, every money field
                        // is zeroed first, ItemCode becomes "A" and GroupID becomes 3. The item's
                        // totals then come only from the alterations added below.
                        if (dlgAlteration.AlterOnly == true)
                        {
                            slipItem.FinalPrice = 0;
                            slipItem.Payment = 0;
                            slipItem.Discount = 0;
                            slipItem.Tax = 0;
                            slipItem.Env = 0;
                            slipItem.Subtotal = 0;
                            slipItem.SubtotalAL = 0;
                            slipItem.SubtotalButAL = 0;
                            slipItem.ItemCode = "A";
                            slipItem.GroupID = 3;
                        }
                        foreach (AlterationOption alterationOption in dlgAlteration.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = this.currentSLipItemGUid;
                            slipItemOption.UpchargeGroupCode = "SU";
                            slipItemOption.Description = alterationOption.Description;
                            slipItemOption.ItemOptionID = alterationOption.OptionID;
                            slipItemOption.Comment = alterationOption.Comment;
                            slipItemOption.IsStarch = false;
                            slipItemOption.IsAlteration = true;
                            slipItemOption.UnitPiece = 0;
                            slipItemOption.UnitPrice = alterationOption.UnitPrice;
                            slipItemOption.Quantity = alterationOption.Quantity;
                            slipItemOption.CreateDate = DateTime.Now;
                            slipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                            slipItemOption.Pieces = 0;
                            slipItemOption.Subtotal = alterationOption.Price;
                            slipItemOption.isFuturePrice = alterationOption.IsFuturePrice;
                            slipItem.listSlipItemOptions.Add(slipItemOption);
                            if (slipItem.ItemCode.Length == 1 && slipItem.ItemCode.Substring(0, 1) != "A")
                                slipItem.ItemCode = "A" + slipItem.ItemCode;
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            slipItem.listAlterationItemOptions = dlgAlteration.GridAlterationOptions;
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;
                            decimal alterationDiscountRate = this.customer.DiscountAL * 0.01M;
                            decimal rawOptionDiscount = alterationDiscountRate * slipItemOption.Subtotal;
                            decimal optionDiscount = Convert.ToDecimal(Strings.FormatNumber(rawOptionDiscount, 2));
                            if (Options.Rounding == 1)
                                optionDiscount = this.treatRounding(optionDiscount);
                            slipItem.Discount = slipItem.Discount + optionDiscount;
                            decimal taxRateForAlter = this.getTaxRateForAlter(slipItem.ItemDescription);
                            // The option's tax is added onto the existing Tax. For example, a
                            // 20.00 option at 0.08 adds 1.60.
                            slipItem.Tax = slipItem.Tax + slipItemOption.Subtotal * taxRateForAlter;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            slipItem.Comment = taxRateForAlter.ToString();
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                            // ALAmount is the alteration subtotal after the DiscountAL percent.
                            // For example, SubtotalAL 30.00 with DiscountAL 10 gives 27.00.
                            slipItem.ALAmount = slipItem.SubtotalAL - alterationDiscountRate * slipItem.SubtotalAL;
                        }
                    }
                    else
                    {
                        int insertIndex = 0;
                        for (int index = 0; index < slipItem.listSlipItemOptions.Count; ++index)
                        {
                            if (slipItem.listSlipItemOptions[index].IsAlteration)
                            {
                                slipItem.Discount = slipItem.Discount - this.getAlterationDiscount(slipItem.listSlipItemOptions[index].Subtotal);
                                // Each removed alteration option also takes back its tax at the
                                // current alteration rate, rounded to cents, so the new options'
                                // tax can be added onto a Tax that no longer includes the old
                                // ones.
                                slipItem.Tax = Math.Round(slipItem.Tax - slipItem.listSlipItemOptions[index].Subtotal * this.getTaxRateForAlter(slipItem.ItemDescription), 2);
                                slipItem.listSlipItemOptions.RemoveAt(index);
                                --index;
                            }
                        }
                        slipItem.Subtotal = slipItem.SubtotalButAL;
                        slipItem.SubtotalAL = 0M;
                        foreach (AlterationOption alterationOption in dlgAlteration.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = this.currentSLipItemGUid;
                            slipItemOption.UpchargeGroupCode = "SU";
                            slipItemOption.Description = alterationOption.Description;
                            slipItemOption.ItemOptionID = alterationOption.OptionID;
                            slipItemOption.Comment = alterationOption.Comment;
                            slipItemOption.IsStarch = false;
                            slipItemOption.IsAlteration = true;
                            slipItemOption.UnitPiece = 0;
                            slipItemOption.UnitPrice = alterationOption.UnitPrice;
                            slipItemOption.Quantity = alterationOption.Quantity;
                            slipItemOption.CreateDate = DateTime.Now;
                            slipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                            slipItemOption.isFuturePrice = alterationOption.IsFuturePrice;
                            slipItemOption.Pieces = 0;
                            slipItemOption.Subtotal = alterationOption.Price;
                            slipItem.listSlipItemOptions.Insert(insertIndex, slipItemOption);
                            ++insertIndex;
                            // A code of "A" would become "AA", and that case is turned back into
                            // "A". Any other single letter still gets the "A" prefix.
                            if (slipItem.ItemCode.Length <= 1)
                            {
                                slipItem.ItemCode = "A" + slipItem.ItemCode;
                                if (slipItem.ItemCode == "AA")
                                    slipItem.ItemCode = "A";
                            }
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            slipItem.listAlterationItemOptions = dlgAlteration.GridAlterationOptions;
                            decimal alterationDiscountRate = this.customer.DiscountAL * 0.01M;
                            decimal rawOptionDiscount = alterationDiscountRate * slipItemOption.Subtotal;
                            decimal optionDiscount = Convert.ToDecimal(Strings.FormatNumber(rawOptionDiscount, 2));
                            if (Options.Rounding == 1)
                                optionDiscount = this.treatRounding(optionDiscount);
                            slipItem.Discount = slipItem.Discount + optionDiscount;
                            decimal taxRateForAlter = this.getTaxRateForAlter(slipItem.ItemDescription);
                            slipItem.Tax = slipItem.Tax + slipItemOption.Subtotal * taxRateForAlter;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            slipItem.Comment = taxRateForAlter.ToString();
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                            slipItem.ALAmount = slipItem.SubtotalAL - alterationDiscountRate * slipItem.SubtotalAL;
                        }
                    }
                }
                this.reOrganizeInVoiceGrid();
                this.resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Starts a fresh slip. It returns the screen to group 1 and merge mode, clears the
        /// selection and piece counters, and empties every item, option and grid collection.
        /// </summary>
        private void btnClearAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Page_intCurrentGroup = 1;
                // Raising ClickEvent on btnDC runs its Click handlers as if the button were
                // pressed.
                this.btnDC.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                this.reorganizeToggleButton(1);
                this.Page_intMergeOrSeperate = 0;
                this.btnMerge.IsChecked = true;
                // With no row selected, btnMinus and btnEditDetail_Click return early until a new
                // item is chosen.
                this.Page_intCurrentGridIndex = -1;
                this.btnAlterationWithService.IsEnabled = false;
                this.Page_intLaundryPcs = 0;
                this.Page_intShirtPcs = 0;
                this.Page_intBoxPcs = 0;
                this.Page_intHHPcs = 0;
                this.Page_intDryCleaningPcs = 0;
                this.Page_intAlterationPcs = 0;
                this.Page_intHouseHoldPcs = 0;
                this.Page_intOthersPcs = 0;
                // A new slipGuid and a new Slip object mean nothing from the previous slip carries
                // over.
                this.slipGuid = Guid.NewGuid();
                this.resetTotalLabels();
                this.slip = new Slip();
                this.slip.CustomerID = this.Page_customerID;
                // In edit mode the invoice's stored details are fetched again for
                // Page_intInvoicePID.
                if (this.Page_boEditMode)
                    this.getInvoiceInfoFromDB(this.Page_intInvoicePID);
                // These fields are set after that reload call, so they end up with these values
                // whatever the reload did.
                this.slip.Balance = 0M;
                this.slip.IsStorage = false;
                this.slip.AccountBalance = 0M;
                this.slip.IsTextService = false;
                this.slip.Upcharge = 0M;
                // The item, option and grid collections are emptied last.
                this.slipItems.Clear();
                this.slipItemOptions.Clear();
                this.gridItems.Clear();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnClearAll_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnClearAll_Click : " + ex.Message.ToString());
            }
        }
    }
}
