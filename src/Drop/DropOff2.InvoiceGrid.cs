/*
 * Rebuilds the drop-off invoice grid rows and its footer totals from the slip item list, and
 * handles the delete, plus, minus, expand and row-selection events that change that list. Each
 * handler first edits the running money fields of a slipItems entry (Subtotal, its two split
 * subtotals, Discount, Tax, FinalPrice, Pieces) and then calls reOrganizeInVoiceGrid, after
 * reOrganizeUpchargeGrid when an option changed, so that gridItems and the labels are redrawn from
 * the model. A row index in dgInvoice is used as the same index in gridItems and slipItems, and an
 * index in dgUpcharge as the same index in the item's option lists. Page_boEditDetailMode decides
 * whether the buttons act on the whole item or on the selected option.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data.SqlClient;
using MainModule.Common;
using zRCustomerList;
using Microsoft.VisualBasic;
using System.Globalization;
using MainModule.Model;


namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Rebuilds gridItems from scratch on every call, so it can run after any edit to
        /// slipItems. It also sets slip.InvoiceStatusCode and the footer labels, then scrolls to
        /// and focuses a row when the grid is in its collapsed layout.
        /// </summary>
        public void reOrganizeInVoiceGrid()
        {
            try
            {
                int intCurrentPiece = 0;
                decimal decPrice = 0;
                decimal decUpchangePrice = 0;
                decimal decDiscount = 0;
                decimal decFinalPrice = 0;
                decimal decTax = 0;
                // The grid and labels are rebuilt from zero, so nothing from an earlier call is
                // carried over.
                gridItems.Clear();
                resetTotalLabels();
                // Starts at 0 and is overwritten by each later item that has a deferred price. The
                // final value comes from the last such item in the loop: an 'A' item with a
                // future-price option followed by a plain future-price item ends at 1.
                slip.InvoiceStatusCode = 0; 
                foreach (SlipItem item in slipItems)
                {
                    GridItem _item = new GridItem();
                    // The trailing newline keeps the item name alone on the first line;
                    // getItemName splits on it to get the name back for the delete prompt.
                    _item.Description = item.ItemDescription + System.Environment.NewLine;
                    _item.Quantity = item.Quantity.ToString();
                    // Item codes containing 'A' show two stacked price lines: SubtotalButAL on top
                    // and an "A:" line below for SubtotalAL, or "A: LATER" when any option is a
                    // future price.
                    if (item.ItemCode.Contains('A'))
                    {
                        if (item.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
                        {
                            // Each line is padded to width 10 so the prices right-align in the
                            // column.
                            _item.Price = ("$" + item.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: LATER").PadLeft(10);
                            slip.InvoiceStatusCode = 2; 
                        }
                        else
                        {
                            _item.Price = ("$" + item.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else if (item.IsFuturePrice)
                    {
                        // A whole-item future price shows only "LATER" and sets status 1. Its
                        // Subtotal is still added to the totals below.
                        _item.Price = ("LATER").PadLeft(10);
                        slip.InvoiceStatusCode = 1; 
                    }
                    else
                    {
                        // Invariant culture keeps the dot separator whatever the machine locale
                        // is. For example, 12.5 becomes "$12.50", which is padded left to "
                        // $12.50".
                        _item.Price = ("$" + item.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    // Fills the Kinds column with a one-letter group code.
                    _item.Kinds = getCurrentGroupCode(item.GroupID);
                    // Running totals are kept for every item, whichever price branch above was
                    // taken.
                    intCurrentPiece = intCurrentPiece + item.Pieces;
                    decPrice = decPrice + item.Subtotal;
                    decDiscount = decDiscount + item.Discount;
                    decFinalPrice = decFinalPrice + item.FinalPrice;
                    decUpchangePrice = decUpchangePrice + item.Upcharge;
                    decTax = decTax + item.Tax;

                    // The option summary is only built when the option list exists. With a null
                    // list the description is just the item name and a newline.
                    if (item.listSlipItemOptions != null)
                    {
                        int intLoopCnt1 = 0;
                        int intCurrentLength = 0;
                        int intCurrentLength1 = 0;
                        string comment1 = "";
                        string lastRowText = "";
                        string comment2 = "";
                        int optionCount = item.listSlipItemOptions.Count;
                        // Options are joined with ", " on one row, and a new row starts when the
                        // next option would push the row past a multiple of 35 characters.
                        int MaxLength = 35;

                        foreach (SlipItemOption itemOption in item.listSlipItemOptions)
                        {
                            // Only the text after the last '\n' counts toward the current row
                            // length. Earlier rows are already finished.
                            lastRowText = comment1.Split('\n').LastOrDefault();
                            // This uses integer division, so it is the count of whole 35-character
                            // blocks. A 30-character row gives 0 and a 40-character row gives 1.
                            intCurrentLength = lastRowText.Length / MaxLength;
                            if (itemOption.Comment == "")
                            {
                                // The candidate length always counts the quantity, and it uses the
                                // untrimmed comment.
                                intCurrentLength1 = (lastRowText + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description).Length / MaxLength;
                            }
                            else
                            {
                                intCurrentLength1 = (lastRowText + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description + "[" + itemOption.Comment + "]").Length / MaxLength;
                            }
                            if (itemOption.Comment == "")
                            {
                                comment2 = itemOption.Description;
                            }
                            else
                            {
                                comment2 = (itemOption.Description + "[" + itemOption.Comment.Trim() + "]");
                            }
                            // The first option starts the text. Any later option goes on a new row
                            // if adding it raises the block count, and otherwise on the same row
                            // after a comma.
                            if (intLoopCnt1 == 0)
                            {
                                // A first option longer than 30 characters is broken after
                                // character 29. A 40-character text becomes 29 characters, a
                                // newline, then the remaining 11.
                                if (comment2.Length > 30)
                                {
                                    string tempDescription = comment2.Substring(0, 29) + System.Environment.NewLine + comment2.Substring(29);
                                    comment2 = tempDescription;
                                }
                                // A zero quantity is left out, so only the description (and any
                                // bracketed comment) is shown.
                                if (itemOption.Quantity != 0)
                                {
                                    comment1 = itemOption.Quantity.ToString() + " " + comment2;
                                }
                                else
                                {
                                    comment1 = comment2;
                                }
                            }
                            else if (intCurrentLength1 >intCurrentLength)
	                        {
                                // Example: the last row has 30 characters (block 0), and ", 1
                                // Starch" would make it 40 (block 1). Because 1 > 0, the option
                                // starts a new row.
                                if (itemOption.Quantity != 0)
                                {
                                    comment1 = comment1 + System.Environment.NewLine + itemOption.Quantity.ToString() + " " + comment2;
                                }
                                else
                                {
                                    comment1 = comment1 + System.Environment.NewLine + comment2;
                                }
	                        }
                            else
                            {
                                // The block count did not change, so the option stays on the
                                // current row after a comma.
                                if (itemOption.Quantity != 0)
                                {
                                    comment1 = comment1 + ", " + itemOption.Quantity.ToString() + " " + comment2;
                                }
                                else
                                {
                                    comment1 = comment1 + ", " + comment2;
                                }
                            }

                            intLoopCnt1++;
                        }
                        // The options text goes below the name line that was added at the start of
                        // the loop.
                        _item.Description = _item.Description + comment1;
                    }
                    gridItems.Add(_item);
                    
                    // The labels are rewritten on every pass, so after the loop they show the full
                    // totals. With an empty slipItems the loop body never runs, so the labels keep
                    // what resetTotalLabels set and the alteration button is left as it was.
                    lblTotalPcs.Content = intCurrentPiece;
                    lblSubtotal.Content = decPrice.ToString("0.00", CultureInfo.InvariantCulture);
                    lblDiscount.Content = decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                    lblTax.Content = decTax.ToString("0.00", CultureInfo.InvariantCulture);
                    // Total = subtotal + upcharge − discount + tax. For example, 20.00 + 0 − 2.00
                    // + 1.44 gives "$19.44".
                    lblTotalAmt.Content = "$" + (decPrice + decUpchangePrice - decDiscount + decTax).ToString("0.00", CultureInfo.InvariantCulture);

                    // The second label set mirrors the first, so both stay the same after every
                    // rebuild.
                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;
                    btnAlterationWithService.IsEnabled = true;
                }

                // "Expand +" on the button means the grid is in its collapsed layout. Only then is
                // the last row scrolled into view and focused.
                if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
                {
                    dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));

                    // Until the user has touched the grid, the selection follows the newest row.
                    // After that, the index they chose is restored.
                    if (Page_boGridInvoiceTouched == false)
                    {
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                    }
                    if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && Page_boGridInvoiceTouched == false)
                    {
                        DataGridRow DR = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        // ContainerFromIndex returns null for a row that has not been generated
                        // yet, so the focus move is skipped in that case.
                        if (DR != null)
                        {
                            DR.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    else if (Page_boGridInvoiceTouched == true)
                    {
                        // Restores the row the user last selected. Page_intCurrentGridIndex is
                        // kept by dgInvoice_SelectionChanged.
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                        DataGridRow DR = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
                        if (DR != null)
                        {
                            DR.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the log file and also shown to the user. The grid may be
                // left partly rebuilt.
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Maps group IDs 1 to 5 to one-letter codes. Any other ID, including 0 or a negative
        /// number, falls through to "D", the same code as 1.
        /// </summary>
        private string getCurrentGroupCode(int parGroupID)
        {
            string result = "D";
            try
            {
                switch (parGroupID)
                {
                    case 1:
                        result = "D";
                        break;
                    case 2:
                        result = "L";
                        break;
                    case 3:
                        result = "A";
                        break;
                    case 4:
                        result = "P";
                        break;
                    case 5:
                        result = "O";
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getCurrentGroupCode() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getCurrentGroupCode() : " + ex.Message.ToString());
            }

            return result;
        }
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Outside edit-detail mode the whole selected item is deleted. Inside it, only the
                // selected option row of dgUpcharge is deleted.
                if (Page_boEditDetailMode == false)
                {
                    // Does nothing when the grid is empty or no row is selected, so the index
                    // lookups below stay in range.
                    if (dgInvoice.Items.Count < 1 || dgInvoice.SelectedIndex == -1)
                    {
                        return;
                    }
                    dlgYesNo dlgDeleteConfirm = new dlgYesNo();
                    // The prompt shows only the first line of the row description, which is the
                    // item name.
                    dlgDeleteConfirm.MyQuestion = "Do you want to Delete \" " + getItemName(gridItems[dgInvoice.SelectedIndex].Description) + " \" ?";
                    dlgDeleteConfirm.ShowDialog();
                    if (dlgDeleteConfirm.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Removes the model item and then rebuilds. gridItems is never edited
                        // directly.
                        slipItems.RemoveAt(dgInvoice.SelectedIndex);
                        
                        reOrganizeInVoiceGrid();
                    }
                }
                else
                {
                    // This checks only that dgUpcharge has rows. A SelectedIndex of -1 would still
                    // reach the list lookups below.
                    if (dgUpcharge.Items.Count < 1)
                    {
                        return;
                    }
                    dlgYesNo dlgDeleteConfirm = new dlgYesNo();
                    dlgDeleteConfirm.MyQuestion = "Do you want to Delete \" " + getItemName(gridItemOptions[dgUpcharge.SelectedIndex].Description) + " \" ?";
                    dlgDeleteConfirm.ShowDialog();
                    if (dlgDeleteConfirm.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The option's subtotal is taken from whichever split subtotal it was
                        // added to. Alteration options come from SubtotalAL and all others from
                        // SubtotalButAL.
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].IsAlteration == true)
                        {
                            slipItems[dgInvoice.SelectedIndex].SubtotalAL = slipItems[dgInvoice.SelectedIndex].SubtotalAL - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                        }
                        else
                        {
                            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = slipItems[dgInvoice.SelectedIndex].SubtotalButAL - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                        }
                        bool boAlteration = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].IsAlteration;
                        // Reverses the discount that was given for this option. Alteration options
                        // use the customer's DiscountAL percent and others use getDicsountRate(),
                        // rounded to 2 places. For example, 10.00 at a 15% rate takes 1.50 off
                        // Discount.
                        decimal discountPrice = Convert.ToDecimal(Strings.FormatNumber((boAlteration ? customer.DiscountAL * 0.01m : getDicsountRate()) * slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal, 2));
                        if (MainModule.Common.Options.Rounding == 1)
                        {
                            discountPrice = treatRounding(discountPrice);
                        }
                        slipItems[dgInvoice.SelectedIndex].Discount = slipItems[dgInvoice.SelectedIndex].Discount - discountPrice;
                        // Subtotal is recomputed as the sum of the two split subtotals instead of
                        // being reduced directly. FinalPrice here is Subtotal minus Discount,
                        // without tax.
                        slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL + slipItems[dgInvoice.SelectedIndex].SubtotalAL;
                        slipItems[dgInvoice.SelectedIndex].FinalPrice = slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].Discount;
                        // The item's tax rate is the TaxRate percent of its item button, which is
                        // 1-based through intButtonIndex. An index of 0 or less gives a rate of 0.
                        Page_currentItemTaxRate = slipItems[dgInvoice.SelectedIndex].intButtonIndex > 0 ? Convert.ToDecimal(itemButtons[slipItems[dgInvoice.SelectedIndex].intButtonIndex - 1].TaxRate) * 0.01m : 0m;
                        // Takes away the tax that was charged on the option's discounted amount.
                        // For example, (10.00 − 1.50) × 0.08 = 0.68 is subtracted and the result
                        // is rounded to 2 places. Alteration options use getTaxRateForAlter on the
                        // item description.
                        slipItems[dgInvoice.SelectedIndex].Tax = Math.Round(slipItems[dgInvoice.SelectedIndex].Tax - ((slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal - discountPrice) * (boAlteration ? getTaxRateForAlter(slipItems[dgInvoice.SelectedIndex].ItemDescription) : Page_currentItemTaxRate)), 2);
                        // Takes the option's pieces off the item, so the Pcs total drops when the
                        // grid is rebuilt.
                        slipItems[dgInvoice.SelectedIndex].Pieces = slipItems[dgInvoice.SelectedIndex].Pieces - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Pieces;

                        // listAlterationItemOptions is treated as index-parallel to
                        // listSlipItemOptions. It must be trimmed first, because this test reads
                        // IsAlteration from the option before that option is removed on the next
                        // step.
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].IsAlteration == true && slipItems[dgInvoice.SelectedIndex].listAlterationItemOptions != null && slipItems[dgInvoice.SelectedIndex].listAlterationItemOptions.Count > dgUpcharge.SelectedIndex)
                        {
                            slipItems[dgInvoice.SelectedIndex].listAlterationItemOptions.RemoveAt(dgUpcharge.SelectedIndex);
                        }
                        slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(dgUpcharge.SelectedIndex);
                        
                        // The upcharge grid is rebuilt before the invoice grid, because the
                        // invoice rebuild can move the selection.
                        reOrganizeUpchargeGrid(slipItems[dgInvoice.SelectedIndex]);
                        reOrganizeInVoiceGrid();
                        // Puts the selection back on the edited item after the rebuild.
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                    }
                }
                // resetCount runs after either branch and also after an early cancel at the
                // prompt.
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnDelete_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnDelete_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Returns everything before the first Environment.NewLine. "Shirt" + NewLine + "1 Starch"
        /// gives "Shirt", and a description with no newline is returned whole.
        /// </summary>
        private String getItemName(String parFullDescription)
        {
            string[] intent = parFullDescription.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            return intent[0];
        }
        private void btnExpand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String action = (sender as Button).Content.ToString();
                // Clicks the edit-detail button to leave that mode, then forces the flag off, so
                // expand and collapse always leave the grid in item mode.
                if (btnEditDetail.IsChecked == true)
                {
                    btnEditDetail.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
                Page_boEditDetailMode = false;
                if (action == "Expand +")
                {
                    // Expanded layout: the grid grows to 660/523 and the total labels are shown.
                    // The 660 height is what dgInvoice_SelectionChanged tests with "> 600".
                    intCurrentGridPageNo = 1;
                    grdInvoice.Height = 660;
                    dgInvoice.Height = 523;
                    lbl01.Visibility = Visibility.Visible;
                    lbl02.Visibility = Visibility.Visible;
                    lbl03.Visibility = Visibility.Visible;
                    lbl04.Visibility = Visibility.Visible;
                    lblTotalPcs.Visibility = Visibility.Visible;
                    lblSubtotal.Visibility = Visibility.Visible;
                    lblMisc.Visibility = Visibility.Visible;
                    lblDiscount.Visibility = Visibility.Visible;
                    lblTax.Visibility = Visibility.Visible;
                    lblTotalAmt.Visibility = Visibility.Visible;
                    btnExpand.Content = "Collapse -";
                    // The cast container can be null for a row that has not been generated yet.
                    if (dgInvoice.Items.Count > 0)
                    {
                        DataGridRow DR = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                        if (dgInvoice.Items.Count > 1)
                        {
                            DR.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
                else
                {
                    // Collapsed layout: the grid shrinks to 214/165 and the total labels are
                    // hidden.
                    dgInvoice.Height = 165;
                    grdInvoice.Height = 214;
                    // Layout is updated first so that scrolling and container lookup use the new,
                    // smaller height.
                    dgInvoice.UpdateLayout();
                    lbl01.Visibility = Visibility.Collapsed;
                    lbl02.Visibility = Visibility.Collapsed;
                    lbl03.Visibility = Visibility.Collapsed;
                    lbl04.Visibility = Visibility.Collapsed;
                    lblTotalPcs.Visibility = Visibility.Collapsed;
                    lblSubtotal.Visibility = Visibility.Collapsed;
                    lblMisc.Visibility = Visibility.Collapsed;
                    lblDiscount.Visibility = Visibility.Collapsed;
                    lblTax.Visibility = Visibility.Collapsed;
                    lblTotalAmt.Visibility = Visibility.Collapsed;
                    btnExpand.Content = "Expand +";
                    // Only re-scrolls when the selection is beyond the second row. With a
                    // selection at index 0 or 1 the grid is left where it is.
                    if (dgInvoice.Items.Count > 0 && dgInvoice.SelectedIndex > 1)
                    {
                        dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
                        DataGridRow DR = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex);
                        if (dgInvoice.Items.Count > 1)
                        {
                            DR.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }

                resetCount();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnExpand_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnExpand_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Records the selected row and sets the minus button state. It also brings the item button
        /// of the selected item onto the page, rebuilds the upcharge panel for it and stores the
        /// selected item's ID.
        /// </summary>
        private void dgInvoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared selection (-1) keeps the previous index, so the later lookups still
                // point at a valid item.
                if (dgInvoice.SelectedIndex >= 0)
                {
                    Page_intCurrentGridIndex = dgInvoice.SelectedIndex;
                }
                // "> 600" means the grid is expanded. Only in that layout is the minus button
                // updated: red and enabled when the quantity is above 1, grey and disabled
                // otherwise.
                if (grdInvoice.Height > 600 && dgInvoice.Items.Count > 0)
                {
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 1)
                    {
                        btnMinus.IsEnabled = true;
                        BrushConverter bc = new BrushConverter();
                        btnMinus.Foreground = (Brush)bc.ConvertFrom("#FFFF0000");
                    }
                    else
                    {
                        btnMinus.IsEnabled = false;
                        BrushConverter bc = new BrushConverter();
                        btnMinus.Foreground = (Brush)bc.ConvertFrom("#FFB8B0B0");
                    }
                }
                if (dgInvoice.SelectedIndex >= 0)
                {
                    // Clicks btnNext until the item's button index is reachable. With
                    // itemButtons.Count 24 and index 30, (30 − 24) / 24 + 1 gives 1 click. With
                    // index 50, 26 / 24 + 1 gives 2 clicks.
                    if (slipItems[Page_intCurrentGridIndex].intButtonIndex > itemButtons.Count)
                    {
                        int temp = (slipItems[Page_intCurrentGridIndex].intButtonIndex - itemButtons.Count) / 24;
                        temp++;
                        for (int iLp = 0; iLp < temp; iLp++)
                        {
                            btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        }
                    }

                    // The upcharge panel is rebuilt for the selected item's button.
                    reorganizeEveryUpchargePanelButtons(slipItems[Page_intCurrentGridIndex].intButtonIndex);
                    // Of the DefaultUpchargePanel values, only "2" does anything here: it opens
                    // the color panel by raising btnColor's click.
                    if (MainModule.Common.Options.DefaultUpchargePanel == "0")
                    {
                        //do nothing
                    }
                    else if (MainModule.Common.Options.DefaultUpchargePanel == "1")
                    {
                    }
                    else if (MainModule.Common.Options.DefaultUpchargePanel == "2") //color
                    {
                        btnColor.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }
                    else if (MainModule.Common.Options.DefaultUpchargePanel == "3")
                    {
                    }
                    // The ID of the selected slip item is stored in currentSLipItemGUid.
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
        /// Moves keyboard focus on from the last row's container, and only when the grid has more
        /// than one row.
        /// </summary>
        private void hightCurrentRow()
        {
            try
            {
                DataGridRow DR = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                if (dgInvoice.Items.Count > 1)
                {
                    DR.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-hightCurrentRow() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-hightCurrentRow() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Adds one unit, either of the selected item or, in edit-detail mode, of the selected
        /// option. Discount, tax and final price are updated by the same unit step, and the grid is
        /// then rebuilt.
        /// </summary>
        private void btnPlus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Page_boEditDetailMode == false)
                {
                    // Quantity is read back from the grid's text column with Convert.ToInt16. The
                    // item button index must be 1 or more for the tax-rate lookup below.
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 0 && Page_intCurrentGridIndex >= 0)
                    {
                        slipItems[Page_intCurrentGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].Quantity + 1;
                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal + slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL + slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces + slipItems[Page_intCurrentGridIndex].UnitPieces;
                        // The discount for one unit is rounded to 2 places and then passed through
                        // treatRounding when the Rounding option is 1. For example, UnitPrice 5.00
                        // at a 10% rate adds 0.50 to Discount.
                        decimal discountPrice = getDicsountRate() * slipItems[Page_intCurrentGridIndex].UnitPrice;

                        discountPrice = Convert.ToDecimal(Strings.FormatNumber(discountPrice, 2));
                        if (MainModule.Common.Options.Rounding == 1)
                        {
                            discountPrice = treatRounding(discountPrice);
                        }
                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount + discountPrice;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;
                        Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01m;
                        // The tax for one unit is charged on the discounted price. (5.00 − 0.50) ×
                        // 0.08 = 0.36, rounded to 2 places.
                        decimal taxPrice = (slipItems[Page_intCurrentGridIndex].UnitPrice - discountPrice) * Page_currentItemTaxRate;
                        taxPrice = Math.Round(taxPrice, 2);

                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax + taxPrice;
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        // FinalPrice ends as Subtotal − Discount + Tax, rounded to 2 places.
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;

                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);

                        reOrganizeInVoiceGrid();
                    }
                }
                else
                {
                    // Edit-detail mode: one unit of the selected option is added to both the
                    // parent item's totals and the option's own totals.
                    if (Convert.ToInt16(gridItemOptions[Page_intCurrentUpchargeGridIndex].Quantity) > 0 && Page_intCurrentUpchargeGridIndex >= 0)
                    {
                        bool tempIsAlteration = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].IsAlteration;
                        decimal optionUnitPrice = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPrice;
                        int tempPiece = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPiece;

                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal + optionUnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces + tempPiece;
                        if (tempIsAlteration == true)
                        {
                            slipItems[Page_intCurrentGridIndex].SubtotalAL = slipItems[Page_intCurrentGridIndex].SubtotalAL + optionUnitPrice;
                            // Alteration options also raise Quantity and Price in
                            // listAlterationItemOptions at the same index, which keeps the two
                            // lists in step.
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity + 1;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price + optionUnitPrice;
                        }
                        else
                        {
                            slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL + optionUnitPrice;
                        }

                        // Alteration options are discounted at the customer's DiscountAL percent
                        // and other options at getDicsountRate().
                        decimal discountPrice = (tempIsAlteration ? customer.DiscountAL * 0.01m : getDicsountRate()) * optionUnitPrice;

                        discountPrice = Convert.ToDecimal(Strings.FormatNumber(discountPrice, 2));
                        if (MainModule.Common.Options.Rounding == 1)
                        {
                            discountPrice = treatRounding(discountPrice);
                        }
                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount + discountPrice;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;
                        Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01m;
                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax + ((optionUnitPrice - discountPrice) * (tempIsAlteration ? getTaxRateForAlter(slipItems[Page_intCurrentGridIndex].ItemDescription) : Page_currentItemTaxRate));
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;

                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);

                        // The option's own quantity, subtotal and pieces are raised after the item
                        // totals, and are then shown by reOrganizeUpchargeGrid.
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity + 1;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal + optionUnitPrice;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces + tempPiece;

                        // The upcharge grid is rebuilt first, then the invoice grid, and finally
                        // the item selection is restored.
                        reOrganizeUpchargeGrid(slipItems[Page_intCurrentGridIndex]);
                        reOrganizeInVoiceGrid();
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one logs and shows the full exception text,
                // including the stack trace.
                GlobalModules.writeMessageToFile("DropOff - btnPlus_Click() : " + ex.ToString());
                MessageBox.Show("DropOff - btnPlus_Click() : " + ex.ToString());
            }
        }
        /// <summary>
        /// Mirrors btnPlus_Click and removes one unit of the item or option, reversing the same
        /// discount and tax steps.
        /// </summary>
        private void btnMinus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Page_boEditDetailMode == false)
                {
                    // Requires a quantity above 1, so this button never takes an item below one
                    // unit. Deleting the whole item is done with btnDelete_Click.
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 1 && Page_intCurrentGridIndex >= 0)
                    {
                        slipItems[Page_intCurrentGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].Quantity - 1;
                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL - slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces - slipItems[Page_intCurrentGridIndex].UnitPieces;
                        decimal discountPrice = getDicsountRate() * slipItems[Page_intCurrentGridIndex].UnitPrice;

                        discountPrice = Convert.ToDecimal(Strings.FormatNumber(discountPrice, 2));
                        if (MainModule.Common.Options.Rounding == 1)
                        {
                            discountPrice = treatRounding(discountPrice);
                        }
                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount - discountPrice;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;
                        Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01m;

                        // The tax for one unit is subtracted without rounding first. The running
                        // Tax is then rounded to 2 places.
                        decimal taxPrice = (slipItems[Page_intCurrentGridIndex].UnitPrice - discountPrice) * Page_currentItemTaxRate;

                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax - taxPrice;
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;

                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);

                        reOrganizeInVoiceGrid();
                    }
                }
                else
                {
                    // Edit-detail mode: the option quantity must also stay at 1 or more.
                    if (Convert.ToInt16(gridItemOptions[Page_intCurrentUpchargeGridIndex].Quantity) > 1 && Page_intCurrentUpchargeGridIndex >= 0)
                    {
                        bool tempIsAlteration = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].IsAlteration;
                        decimal optionUnitPrice = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPrice;
                        int tempPiece = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPiece;

                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal - optionUnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces - tempPiece;
                        if (tempIsAlteration == true)
                        {
                            // Alteration options also lower the Quantity and Price in
                            // listAlterationItemOptions at the same index.
                            slipItems[Page_intCurrentGridIndex].SubtotalAL = slipItems[Page_intCurrentGridIndex].SubtotalAL - optionUnitPrice;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity - 1;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price - optionUnitPrice;
                        }
                        else
                        {
                            slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL - optionUnitPrice;
                        }

                        decimal discountPrice = (tempIsAlteration ? customer.DiscountAL * 0.01m : getDicsountRate()) * optionUnitPrice;

                        discountPrice = Convert.ToDecimal(Strings.FormatNumber(discountPrice, 2));
                        if (MainModule.Common.Options.Rounding == 1)
                        {
                            discountPrice = treatRounding(discountPrice);
                        }
                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount - discountPrice;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;
                        Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01m;
                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax - ((optionUnitPrice - discountPrice) * (tempIsAlteration ? getTaxRateForAlter(slipItems[Page_intCurrentGridIndex].ItemDescription) : Page_currentItemTaxRate));
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;

                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);

                        // Lowers the option's own quantity, subtotal and pieces to match the item
                        // totals that were taken off above.
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity - 1;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal - optionUnitPrice;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces - tempPiece;

                        // Rebuilds the upcharge grid and then the invoice grid, and restores the
                        // item selection as in btnPlus_Click.
                        reOrganizeUpchargeGrid(slipItems[Page_intCurrentGridIndex]);
                        reOrganizeInVoiceGrid();
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                // As in btnPlus_Click, the full exception text is logged and shown.
                GlobalModules.writeMessageToFile("DropOff - btnMinus_Click() : " + ex.ToString());
                MessageBox.Show("DropOff - btnMinus_Click() : " + ex.ToString());
            }
        }
    }
}
