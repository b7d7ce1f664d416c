/*
 * Handles editing of the drop-off invoice rows: switching the invoice grid between a tall and a
 * short layout, following the selected row, stepping quantities and money totals up or down,
 * paging the grid, and switching to an upcharge grid for one item's options. Shared state ties the
 * handlers together: slipItems holds the priced model, gridItems and gridItemOptions hold the
 * displayed rows, and Page_intCurrentGridIndex, Page_intCurrentUpchargeGridIndex and
 * Page_boEditDetailMode decide what btnPlus and btnMinus act on. The selection handlers must set
 * those indexes before the plus or minus buttons are used. btnEditDetail_Click must enter edit
 * mode before option quantities can change. A keypad builds a number in lblCount, and an
 * alteration dialog replaces an item's alteration options and reprices the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Threading;
using Microsoft.Win32;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for zDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// <buttonLabel andDescription="Expand"> <para> This button expand and collapse the table for invoice </para>
        /// <para> When the button clicked invoice expanded. When the button clicked again invoice collapsed.</para></buttonLabel>
        private void btnExpand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button's caption is the only record of the current layout; it is swapped
                // between "Expand +" and "Collapse -" below, and any other caption takes the
                // collapse branch.
                string stButtonExpand = (sender as Button).Content.ToString();
                // Raising the Click routed event runs the toggle's click handlers as if it had
                // been tapped, so an open upcharge view is closed before the layout changes.
                if (btnEditDetail.IsChecked == true)
                {
                    btnEditDetail.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
                // The flag is cleared here whether or not a handler ran, so afterwards plus and
                // minus act on invoice rows and not on upcharge options.
                Page_boEditDetailMode = false;
                if (stButtonExpand == "Expand +")
                {
                    // Expanding starts the grid paging again from page 1.
                    intCurrentGridPageNo = 1;
                    // Expanded heights; dgInvoice_SelectionChanged only updates the minus button
                    // when grdInvoice.Height is above 600, so 660 marks this layout and 214 marks
                    // the collapsed one.
                    grdInvoice.Height = 660;
                    dgInvoice.Height = 523;
                    // The total labels are hidden so the taller grid can use their space.
                    lbl01.Visibility = System.Windows.Visibility.Hidden;
                    lbl02.Visibility = System.Windows.Visibility.Hidden;
                    lbl03.Visibility = System.Windows.Visibility.Hidden;
                    lbl04.Visibility = System.Windows.Visibility.Hidden;
                    lblTotalPcs.Visibility = System.Windows.Visibility.Hidden;
                    lblSubtotal.Visibility = System.Windows.Visibility.Hidden;
                    lblMisc.Visibility = System.Windows.Visibility.Hidden;
                    lblDiscount.Visibility = System.Windows.Visibility.Hidden;
                    lblTax.Visibility = System.Windows.Visibility.Hidden;
                    lblTotalAmt.Visibility = System.Windows.Visibility.Hidden;
                    btnExpand.Content = "Collapse -";

                    //Highlight last index
                    if (dgInvoice.Items.Count > 0)
                    {
                        // The first row is scrolled into view, but the selection goes to the last
                        // row, which fires dgInvoice_SelectionChanged and updates
                        // Page_intCurrentGridIndex.
                        dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(0));
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                        // ContainerFromIndex returns null for a row whose container has not been
                        // generated yet.
                        DataGridRow dgRow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        // Focus is only moved when there are at least two rows; with a single row
                        // it stays where it is.
                        if (dgInvoice.Items.Count > 1)
                        {
                            dgRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
                else
                {
                    // Collapsed heights put the grid back under the 600 threshold, so selection
                    // changes no longer touch the minus button.
                    grdInvoice.Height = 214;
                    dgInvoice.Height = 156;

                    // The total labels come back in the collapsed layout.
                    lbl01.Visibility = System.Windows.Visibility.Visible;
                    lbl02.Visibility = System.Windows.Visibility.Visible;
                    lbl03.Visibility = System.Windows.Visibility.Visible;
                    lbl04.Visibility = System.Windows.Visibility.Visible;
                    lblTotalPcs.Visibility = System.Windows.Visibility.Visible;
                    lblSubtotal.Visibility = System.Windows.Visibility.Visible;
                    lblMisc.Visibility = System.Windows.Visibility.Visible;
                    lblDiscount.Visibility = System.Windows.Visibility.Visible;
                    lblTax.Visibility = System.Windows.Visibility.Visible;
                    lblTotalAmt.Visibility = System.Windows.Visibility.Visible;
                    btnExpand.Content = "Expand +";

                    //Highlight last index
                    if (dgInvoice.Items.Count > 0)
                    {
                        // In the short layout the last row is scrolled into view, so the row that
                        // gets selected is also visible.
                        dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                        DataGridRow dgRow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        if (dgInvoice.Items.Count > 1)
                        {
                            dgRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }

                    }
                }
                // Runs after either branch, once the layout and selection are settled.
                resetCount();
            }
            catch (Exception ex)
            {
                // Errors are written to the log file and also shown to the user; every handler
                // here uses the same pattern with its own name as prefix.
                GlobalModules.writeMessageToFile("Drop Off - btnExpand_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnExpand_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// invoice table selection changed event . (Choosing an item from the invoice)
        /// </summary>
        private void dgInvoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the selection is cleared; the stored index then keeps
                // its last value.
                if (dgInvoice.SelectedIndex >= 0)
                {
                    Page_intCurrentGridIndex = dgInvoice.SelectedIndex;
                }
                //(-) button control for selected line by calculating quantity 
                if (grdInvoice.Height > 600 && dgInvoice.Items.Count > 0)
                {
                    // The displayed quantity text is parsed; minus is only enabled above 1, so a
                    // row cannot be reduced below one unit, matching the guard in btnMinus_Click.
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 1)
                    {
                        btnMinus.IsEnabled = true;
                        BrushConverter bc = new BrushConverter();
                        // Red for an active minus button, grey (#FFB8B0B0) for a disabled one.
                        btnMinus.Foreground = (System.Windows.Media.Brush)bc.ConvertFrom("#FFFF0000");
                    }
                    else
                    {
                        btnMinus.IsEnabled = false;
                        BrushConverter bc2 = new BrushConverter();
                        btnMinus.Foreground = (System.Windows.Media.Brush)bc2.ConvertFrom("#FFB8B0B0");
                    }
                }
                if (dgInvoice.SelectedIndex >= 0)
                {
                    //To control item has 5th category > button index
                    if (slipItems[Page_intCurrentGridIndex].intButtonIndex > itemButtons.Count)
                    {
                        // intButtonIndex is 1-based over itemButtons, and a value above its count
                        // means the item sits on a later category page of 24 buttons. Example:
                        // with 96 buttons and index 110, (110 - 96) / 24 = 0 plus 1 gives one
                        // btnNext click; index 130 gives 34 / 24 = 1 plus 1, two clicks.
                        int intCat = (slipItems[Page_intCurrentGridIndex].intButtonIndex - itemButtons.Count) / 24;
                        intCat++;
                        for (int i = 0; i < intCat; i++)
                            btnNext.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                        // The item panel is redrawn for the group that the btnNext clicks moved
                        // to.
                        displayItems(Page_intCurrentGroup);
                    }
                    //Update upcharge panel buttons background
                    reorganizeEveryUpchargePanelButtons(slipItems[Page_intCurrentGridIndex].intButtonIndex);
                    // The selected item's ID is kept so alteration options created in
                    // btnAlterationWithService_Click get it as their InvoiceItemID.
                    currentSLipItemGUid = slipItems[Page_intCurrentGridIndex].ID;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-dgInvoice_SelectionChanged() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-dgInvoice_SelectionChanged() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Highligth current row
        /// </summary>
        private void hightCurrentRow()
        {
            try
            {
                // Acts on the last row, not on the selected one.
                DataGridRow dgRow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                // As in btnExpand_Click, focus is only moved when there are two or more rows.
                if (dgInvoice.Items.Count > 1)
                {
                    dgRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-hightCurrentRow() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-hightCurrentRow() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// <buttonLabel andDescription="+ Button"> <para> Increase quantity, subtotal,price and related properties.</para>
        /// </summary>
        private void btnPlus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Outside edit mode one unit of the whole item is added; in edit mode one unit of
                // the selected upcharge option is added to the item.
                if (!Page_boEditDetailMode)
                {
                    // Only rows with a positive displayed quantity are incremented.
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 0 && Page_intCurrentGridIndex >= 0)
                    {
                        // One more unit adds UnitPrice to both Subtotal and SubtotalButAL (the
                        // part without alterations) and adds UnitPieces to Pieces.
                        slipItems[Page_intCurrentGridIndex].Quantity += 1;
                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal + slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL + slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces + slipItems[Page_intCurrentGridIndex].UnitPieces;

                        // getDicsountRate() is used as a fraction of the price. Example: rate 0.10
                        // on a 5.00 unit gives 0.50 more Discount.
                        decimal deDiscount = getDicsountRate() * slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount + deDiscount;
                        // FinalPrice is rebuilt from the totals, Subtotal minus Discount, and tax
                        // is added just below.
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;

                        // TaxRate is a percentage on the item's button, looked up with
                        // intButtonIndex - 1 because the index is 1-based; index 0 means no button
                        // and no tax. Example: TaxRate 8 gives 0.08.
                        Page_currentItemTaxRate = slipItems[Page_intCurrentGridIndex].intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01m;
                        // Despite its name this is the tax on one discounted unit. Example: (5.00
                        // - 0.50) * 0.08 = 0.36 is added to Tax.
                        decimal deUnitDiscount = (slipItems[Page_intCurrentGridIndex].UnitPrice - deDiscount) * Page_currentItemTaxRate;
                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax + deUnitDiscount;
                        // Math.Round with two digits uses banker's rounding, so a midpoint such as
                        // 0.125 becomes 0.12; rounding happens on every click, not once on the
                        // final total.
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        // FinalPrice ends as Subtotal - Discount + Tax, rounded to cents.
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);

                        // Called after every model field has changed, so the grid shows the new
                        // totals.
                        reOrganizeInVoiceGrid();

                    }
                }
                //for "Edit Size/Style"
                else
                {
                    // Page_intCurrentUpchargeGridIndex comes from dgUpcharge_SelectionChanged and
                    // indexes both gridItemOptions and listSlipItemOptions, which
                    // reOrganizeUpchargeGrid keeps in the same order.
                    if (Convert.ToInt16(gridItemOptions[Page_intCurrentUpchargeGridIndex].Quantity) > 0 && Page_intCurrentUpchargeGridIndex >= 0)
                    {
                        // The option's alteration flag, unit price and unit pieces are read once
                        // and used for both the item and the option totals.
                        bool boAlteration = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].IsAlteration;
                        decimal deUnitPrice = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPrice;
                        int intUnitPiece = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPiece;

                        // One more option unit raises the parent item's Subtotal and Pieces.
                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal + deUnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces + intUnitPiece;
                        if (boAlteration)
                        {
                            // Indexing listAlterationItemOptions with the upcharge index relies on
                            // alteration options sitting first in listSlipItemOptions and in the
                            // dialog's order, which is how btnAlterationWithService_Click places
                            // them.
                            slipItems[Page_intCurrentGridIndex].SubtotalAL = slipItems[Page_intCurrentGridIndex].SubtotalAL + deUnitPrice;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity += 1;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price + deUnitPrice;
                        }
                        else
                        {
                            // Options that are not alterations count toward SubtotalButAL instead
                            // of SubtotalAL.
                            slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL + deUnitPrice;
                        }
                        // The discount on one option unit uses the same rate as whole-item units.
                        decimal deDiscount = getDicsountRate() * deUnitPrice;

                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount + deDiscount;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;

                        // The option is taxed at the parent item's button rate, the same way as in
                        // the branch above.
                        Page_currentItemTaxRate = slipItems[Page_intCurrentGridIndex].intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01m;
                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax + ((deUnitPrice - deDiscount) * Page_currentItemTaxRate);
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);


                        // The option's own quantity, subtotal and pieces are updated after the
                        // parent totals.
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity += 1;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal + deUnitPrice;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces + intUnitPiece;

                        // The upcharge rows are rebuilt from the item first, then the invoice grid
                        // is rebuilt, and the parent row is selected again, which can re-run
                        // dgInvoice_SelectionChanged.
                        reOrganizeUpchargeGrid(slipItems[Page_intCurrentGridIndex]);
                        reOrganizeInVoiceGrid();
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff - btnPlus_Click() : " + ex.ToString());
                MessageBox.Show("DropOff - btnPlus_Click() : " + ex.ToString());
            }
        }
        /// <summary>
        /// <buttonLabel andDescription="- Button"> <para> Decrease quantity, subtotal,price and related properties. </para>
        /// </summary>
        private void btnMinus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirrors btnPlus_Click and subtracts one unit instead of adding it.
                if (!Page_boEditDetailMode)
                {
                    //deccrease count of numbers in the invoice datagrid slip item
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 1 && Page_intCurrentGridIndex >= 0)
                    {
                        slipItems[Page_intCurrentGridIndex].Quantity -= 1;
                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL - slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces - slipItems[Page_intCurrentGridIndex].UnitPieces;
                        // The discount taken off is the same per-unit amount btnPlus_Click adds at
                        // the current rate.
                        decimal deDiscount = getDicsountRate() * slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount - deDiscount;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;

                        Page_currentItemTaxRate = slipItems[Page_intCurrentGridIndex].intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01m;
                        // Tax on one discounted unit, subtracted and rounded to cents the same way
                        // it is added on plus.
                        decimal deUnitDiscount = (slipItems[Page_intCurrentGridIndex].UnitPrice - deDiscount) * Page_currentItemTaxRate;
                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax - deUnitDiscount;
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        // As on plus, FinalPrice is Subtotal - Discount + Tax.
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);
                        reOrganizeInVoiceGrid();
                    }
                }
                else
                {
                    //deccrease count of numbers in the invoice datagrid upcharge options
                    if (Convert.ToInt16(gridItemOptions[Page_intCurrentUpchargeGridIndex].Quantity) > 1 && Page_intCurrentUpchargeGridIndex >= 0)
                    {
                        bool boAlteration = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].IsAlteration;
                        decimal deUnitPrice = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPrice;
                        int intUnitPiece = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPiece;
                        //normal upcharge
                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal - deUnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces - intUnitPiece;
                        if (boAlteration)
                        {
                            // Alteration options take the unit price off SubtotalAL and off the
                            // matching alteration entry, by the same index as in btnPlus_Click.
                            slipItems[Page_intCurrentGridIndex].SubtotalAL = slipItems[Page_intCurrentGridIndex].SubtotalAL - deUnitPrice;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity -= 1;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price - deUnitPrice;
                        }
                        else
                        {
                            // Other options take it off SubtotalButAL.
                            slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL - deUnitPrice;
                        }
                        // The per-unit discount comes off the parent item's Discount.
                        decimal deDiscount = getDicsountRate() * deUnitPrice;
                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount - deDiscount;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;

                        // The parent's tax drops by the tax on one discounted option unit.
                        Page_currentItemTaxRate = slipItems[Page_intCurrentGridIndex].intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01m;
                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax - ((deUnitPrice - deDiscount) * Page_currentItemTaxRate);
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);

                        // The option's own counters drop after the parent totals.
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity -= 1;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal - deUnitPrice;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces - intUnitPiece;

                        // Same rebuild and reselect order as in btnPlus_Click.
                        reOrganizeUpchargeGrid(slipItems[Page_intCurrentGridIndex]);
                        reOrganizeInVoiceGrid();
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff - btnMinus_Click() : " + ex.ToString());
                MessageBox.Show("DropOff - btnMinus_Click() : " + ex.ToString());
            }
        }
        /// <summary>
        /// Scroll up an invoice table
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Paging only applies to the invoice grid, so it is ignored in edit mode.
                if (!Page_boEditDetailMode)
                {
                    //scroll for data grid
                    if (_scrollViewer == null)
                    {
                        // The ScrollViewer inside the DataGrid template is looked up on first use
                        // and cached in _scrollViewer, which btnDown_Click shares.
                        _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(dgInvoice);
                    }
                    // If the template has not produced a ScrollViewer yet, the click does nothing
                    // and the lookup is tried again next time.
                    if (_scrollViewer == null) return;
                    // PageUp scrolls by one viewport height.
                    _scrollViewer.PageUp();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-btnUp_Click() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-btnUp_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Scroll down an invoice table
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same rule as btnUp_Click: no paging in edit mode.
                if (!Page_boEditDetailMode)
                {
                    //scroll for data grid
                    if (_scrollViewer == null)
                    {
                        // Uses the same cached ScrollViewer as btnUp_Click.
                        _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(dgInvoice);
                    }
                    if (_scrollViewer == null) return;
                    // PageDown scrolls by one viewport height.
                    _scrollViewer.PageDown();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-btnDown_Click() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-btnDown_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// button edit detail click event . Expand-Collapse upcharge table
        /// </summary>
        private void btnEditDetail_Click(object sender, RoutedEventArgs e)
        {
            // With no valid selected row the toggle is forced back off, so it is never left
            // checked without an item.
            if (Page_intCurrentGridIndex < 0 || Page_intCurrentGridIndex >= slipItems.Count)
            {
                btnEditDetail.IsChecked = false;
                return;
            }

            SlipItem slipItemTemp = slipItems[Page_intCurrentGridIndex];
            // Items without an option list cannot be edited, so the toggle is reset.
            if (slipItemTemp.listSlipItemOptions == null)
            {
                btnEditDetail.IsChecked = false;
                return;
            }
   
            // The mode flag decides the direction; the toggle's IsChecked is set explicitly in
            // both branches to match it.
            if (Page_boEditDetailMode)
            {
                Page_boEditDetailMode = false;
                btnEditDetail.IsChecked = false;
                dgInvoice.Visibility = System.Windows.Visibility.Visible;
                // Leaving edit mode shows the invoice grid again and pushes the upcharge grid down
                // by a large top margin, out of the visible area.
                dgUpcharge.Margin = new Thickness(1, 830, 0, -691);
            }
            else
            {
                // Stale option rows are cleared before the selected item's options are loaded.
                gridItemOptions.Clear();
                Page_boEditDetailMode = true;
                btnEditDetail.IsChecked = true;
                // -1 until the user picks an option row in dgUpcharge_SelectionChanged.
                Page_intCurrentUpchargeGridIndex = -1;
                try
                {
                    //check whethe available
                    if (slipItemTemp.listSlipItemOptions == null) return;
                    // The invoice grid is hidden and the upcharge grid moves to the top to take
                    // its place.
                    dgInvoice.Visibility = System.Windows.Visibility.Hidden;
                    dgUpcharge.Margin = new Thickness(-2, 1, 0, 0);
                    // Fills gridItemOptions with the selected item's options.
                    reOrganizeUpchargeGrid(slipItemTemp);
                }
                catch (Exception ex)
                {
                    GlobalModules.writeMessageToFile("Drop Off-btnEditDetail_Click : " + ex.Message.ToString());
                    MessageBox.Show("Drop Off-btnEditDetail_Click : " + ex.Message.ToString());
                }
            }
        }
        /// <summary>
        /// Reorganize Upcharge Grid
        /// </summary>
        /// <param name="slipItem">SlipItem</param>
        private void reOrganizeUpchargeGrid(SlipItem slipItem)
        {
            try
            {
                // The display list is cleared and rebuilt with one row per option in list order,
                // so a dgUpcharge index equals a listSlipItemOptions index.
                gridItemOptions.Clear();
                foreach (SlipItemOption ItemOption in slipItem.listSlipItemOptions)
                {
                    GridItemOption gridItemOption = new GridItemOption();
                    gridItemOption.Quantity = ItemOption.Quantity.ToString();
                    gridItemOption.Description = ItemOption.Description;
                    // The Price column shows the option's Subtotal, not its unit price.
                    gridItemOption.Price = string.Format("{0:0.00}", ItemOption.Subtotal.ToString());
                    gridItemOptions.Add(gridItemOption);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-reOrganizeUpchargeGrid : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-reOrganizeUpchargeGrid : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Upcharge table slection changed event
        /// </summary>
        private void dgUpcharge_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared selection, as happens when gridItemOptions is emptied, is ignored and
                // the stored index is kept.
                if (dgUpcharge.SelectedIndex < 0) return;
                // Stored for btnPlus_Click and btnMinus_Click in edit mode.
                Page_intCurrentUpchargeGridIndex = dgUpcharge.SelectedIndex;
                // Minus is only enabled above one unit, matching the guard in btnMinus_Click.
                if (Convert.ToInt16(gridItemOptions[dgUpcharge.SelectedIndex].Quantity) > 1)
                {
                    btnMinus.IsEnabled = true;
                    BrushConverter bc = new BrushConverter();
                    btnMinus.Foreground = (System.Windows.Media.Brush)bc.ConvertFrom("#FFFF0000");
                }
                else
                {
                    btnMinus.IsEnabled = false;
                    BrushConverter bc2 = new BrushConverter();
                    btnMinus.Foreground = (System.Windows.Media.Brush)bc2.ConvertFrom("#FFB8B0B0");
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - dgUpcharge_SelectionChanged : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - dgUpcharge_SelectionChanged : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// dgInvoice TouchDown Event  Trigger
        /// </summary>
        private void dgInvoice_TouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            // Touch and mouse both set the same flag, so either kind of input counts as touching
            // the grid.
            Page_boGridInvoiceTouched = true;
        }
        /// <summary>
        /// dgInvoice Mouse UP Event 
        /// </summary>
        private void dgInvoice_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The same flag as the touch handler.
            Page_boGridInvoiceTouched = true;
        }
        /// <summary>
        /// Clear numberpad
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // The count goes back to its default of 1, and clearing the flag makes the next keypad
            // digit replace it instead of being appended.
            lblCount.Content = "1";
            Page_keyPadClickStarted = false;
        }
        /// <summary>
        /// keypad for entering number values
        /// </summary>
        private void NumberPad_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The digit is the button's name with its first three characters dropped, so a
                // button named btn7 yields "7".
                string stButton = (sender as Button).Name.ToString().Substring(3);
                // The first press after a clear replaces the default text; later presses append.
                // Example: pressing 1 and then 2 gives "12".
                if (Page_keyPadClickStarted)
                {
                    lblCount.Content = lblCount.Content?.ToString() + stButton;
                }
                else
                {
                    lblCount.Content = stButton;
                    Page_keyPadClickStarted = true;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - NumberPad_Clicked : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - NumberPad_Clicked : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Item discount checked or unchecked
        /// </summary>
        private void btnDC_Checked(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// It provides alteration with service option. user can get additional amount charged for alteration service with customer
        /// </summary>
        private void btnAlterationWithService_Click(object sender, RoutedEventArgs e)
        {
            SlipItem slipItem;
            try
            {
                // When the tracked index is the last row, the last slip item is used; otherwise
                // the grid's current selection picks it.
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    slipItem = slipItems.LastOrDefault();
                }
                else
                {
                    slipItem = slipItems[this.dgInvoice.SelectedIndex];
                }

                // The dialog gets the item's ID, name, image and current subtotal; the image path
                // comes from the items list entry with the same ItemID.
                dlgAlteration dlg = new dlgAlteration();
                dlg.ItemID = slipItem.ItemID;
                dlg.ConnectionString = connectionString;
                dlg.ItemName = slipItem.ItemDescription;
                MainModule.Model.Item item = items.Find(x => x.ItemID == dlg.ItemID);
                dlg.ItemImagePath = item.ImagePath;
                dlg.BoDcTogether = true;
                dlg.StrDcPrice = slipItem.Subtotal.ToString();

                // Existing alteration options are passed in, so the dialog starts from them
                // instead of an empty list.
                if (slipItem.listAlterationItemOptions != null)
                {
                    dlg.GridAlterationOptions = slipItem.listAlterationItemOptions;
                }

                dlg.ShowDialog();
                // The dialog's result is a Windows Forms DialogResult, and only OK applies
                // changes; the grid refresh at the end runs either way.
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The future-price choice is copied to the item, and choosing it also sets the
                    // slip's InvoiceStatusCode to 1.
                    slipItem.IsFuturePrice = dlg.IsAlterFuturePrice;
                    if (dlg.IsAlterFuturePrice)
                    {
                        slip.InvoiceStatusCode = 1;
                    }
                    // With no options yet the alteration options are simply appended; otherwise
                    // the old alteration options are replaced first.
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        foreach (AlterationOption alterationOption in dlg.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = currentSLipItemGUid;
                            slipItemOption.UpchargeGroupCode = "SU";
                            // Each alteration becomes an option in group "SU", flagged as an
                            // alteration, with no pieces, and with the dialog's Price as its
                            // subtotal.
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
                            // A one-character code that is not "A" gets an "A" prefix; the result
                            // has two characters, so later passes of the loop leave it alone.
                            if (slipItem.ItemCode.Length == 1 && slipItem.ItemCode.Substring(0, 1) != "A")
                            {
                                slipItem.ItemCode = "A" + slipItem.ItemCode;
                            }
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            // The dialog's list becomes the item's alteration list, keeping its
                            // order aligned with the options added here.
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;
                            // The amount raises Subtotal and SubtotalAL, while SubtotalButAL stays
                            // the same.
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;
                            // Alterations are discounted at the customer's DiscountAL percentage.
                            // Example: DiscountAL 10 on a 20.00 alteration adds 2.00 to Discount.
                            decimal deTempDCRate = customer.DiscountAL * 0.01m;
                            slipItem.Discount = slipItem.Discount + deTempDCRate * slipItemOption.Subtotal;
                            // Tax is not recalculated here, so FinalPrice adds the existing Tax
                            // unchanged and the alteration carries no tax of its own.
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);

                            // ALAmount is the discounted alteration total, recomputed from the
                            // running SubtotalAL, so after the loop it covers every option.
                            // Example: SubtotalAL 30.00 at 10% gives 27.00.
                            slipItem.ALAmount = slipItem.SubtotalAL - deTempDCRate * slipItem.SubtotalAL;
                        }
                    }
                    else
                    {
                        // Insert position for the new alteration options, starting at the front of
                        // the list.
                        int intTempItemAl = 0;
                        // Old alteration options are removed one by one, and each one's discount
                        // is taken back first.
                        for (int i = 0; i < slipItem.listSlipItemOptions.Count; i++)
                        {
                            if (slipItem.listSlipItemOptions[i].IsAlteration)
                            {
                                slipItem.Discount = slipItem.Discount - customer.DiscountAL * 0.01m * slipItem.listSlipItemOptions[i].Subtotal;
                                slipItem.listSlipItemOptions.RemoveAt(i);
                                // Stepping the index back after RemoveAt stops the next option,
                                // which has shifted into this slot, from being skipped.
                                i--;
                            }
                        }
                        // Subtotal drops back to the non-alteration part and SubtotalAL starts
                        // again at zero before the new options are added.
                        slipItem.Subtotal = slipItem.SubtotalButAL;
                        slipItem.SubtotalAL = 0;
                        foreach (AlterationOption alterationOption in dlg.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = currentSLipItemGUid;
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
                            // New alteration options are inserted at the front in the dialog's
                            // order, so their positions match listAlterationItemOptions for
                            // btnPlus_Click and btnMinus_Click.
                            slipItem.listSlipItemOptions.Insert(intTempItemAl, slipItemOption);
                            intTempItemAl++;
                            // A code of at most one character gets an "A" prefix; for example "S"
                            // becomes "AS", after which the length test fails.
                            if (slipItem.ItemCode.Length <= 1)
                            {
                                slipItem.ItemCode = "A" + slipItem.ItemCode;
                            }
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;

                            // The same DiscountAL pricing as in the append branch: discount added,
                            // FinalPrice rebuilt with the existing Tax, and ALAmount recomputed.
                            decimal deTempDCRate = customer.DiscountAL * 0.01m;
                            slipItem.Discount = slipItem.Discount + deTempDCRate * slipItemOption.Subtotal;
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);

                            slipItem.ALAmount = slipItem.SubtotalAL - deTempDCRate * slipItem.SubtotalAL;
                        }
                    }
                }
                // The grid is refreshed and the count reset whether the dialog was accepted or
                // not.
                reOrganizeInVoiceGrid();
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
            }
        }
    }
}
