/*
 * Turns the shared slipItems list into the invoice grid's display rows and keeps that list's money
 * fields in step when the user deletes an entry or adds a unit. reOrganizeInVoiceGrid rebuilds
 * gridItems from slipItems. It formats each price cell, wraps each item's option text and sums
 * totals into two sets of labels. It also sets slip.InvoiceStatusCode. The delete and plus
 * handlers change subtotal, discount, tax and pieces on a slip item, or on one of its options in
 * edit-detail mode, then call reOrganizeInVoiceGrid (and reOrganizeUpchargeGrid for options) so
 * grid and totals follow the data. The selection handler stores Page_intCurrentGridIndex, which
 * those handlers index by, and replays button clicks to show the selected item's group and
 * item-button page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MainModule.Common;
using MainModule.Model;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Globalization;
using Microsoft.VisualBasic;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        #region General Functions
        /// <summary>
        /// Arrange slipItem Datagrid list information
        /// </summary>
        public void reOrganizeInVoiceGrid()
        {
            try
            {
                // Running sums over every slip item; each is added to once per item inside the
                // loop below.
                int TotalPieces = 0;
                decimal SubTotal = 0.00M;
                decimal SubTotalUpcharge = 0.00M;
                decimal SubTotalDiscount = 0.00M;
                decimal SubTotalAfterDiscount = 0.00M;
                decimal SubTotalTax = 0.00M;
                // The rows are rebuilt from scratch each call, so slipItems is the only source of
                // truth and any edit made straight to a grid row is lost here.
                gridItems.Clear();
                resetTotalLabels();
                // Reset to 0, then raised to 1 or 2 by items priced later. No item clears it
                // again, so the value left is the one set by the last flagged item in list order.
                slip.InvoiceStatusCode = 0;
                foreach (SlipItem slipItem in slipItems)
                {
                    GridItem gridItem = new GridItem();

                    // The trailing newline separates the item name from the option text appended
                    // below; getItemName depends on it to recover the name.
                    gridItem.Description = slipItem.ItemDescription + Environment.NewLine;
                    gridItem.Quantity = slipItem.Quantity.ToString();
                    // Item codes containing 'A' get a two-line price: the non-alteration amount,
                    // then the alteration amount or "A: LATER". PadLeft(10) right-aligns each
                    // line, so "$12.50" (6 chars) gets four leading spaces.
                    if (slipItem.ItemCode.Contains('A'))
                    {
                        if (slipItem.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
                        {
                            // Any alteration option flagged isFuturePrice marks the whole item as
                            // priced later and sets status 2.
                            gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: LATER").PadLeft(10);
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else
                    {
                        // Items without 'A' in the code show either "LATER" (status 1) or their
                        // full Subtotal.
                        if (slipItem.IsFuturePrice == true)
                        {
                            gridItem.Price = ("LATER").PadLeft(10);
                            slip.InvoiceStatusCode = 1;
                        }
                        else
                        {
                            gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }

                    // Letter shown in the Kinds column for the item's group; see
                    // getCurrentGroupCode.
                    gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);

                    // Totals use the stored item fields as they are; nothing here recomputes
                    // discount or tax, so the plus and delete handlers must leave those fields
                    // correct before calling this method.
                    TotalPieces = TotalPieces + slipItem.Pieces;
                    SubTotal = SubTotal + slipItem.Subtotal;
                    SubTotalDiscount = SubTotalDiscount + slipItem.Discount;
                    SubTotalAfterDiscount = SubTotalAfterDiscount + slipItem.FinalPrice;
                    SubTotalUpcharge = SubTotalUpcharge + slipItem.Upcharge;
                    SubTotalTax = SubTotalTax + slipItem.Tax;

                    // Builds one text block from the item's options, joining them with ", " and
                    // starting a new line when the current line would cross a 35-character
                    // boundary.
                    if (slipItem.listSlipItemOptions != null)
                    {
                        int index = 0;
                        string itemOptionListDescription = "";

                        const int presentLength = 35;
                        foreach (SlipItemOption item in slipItem.listSlipItemOptions)
                        {
                            int presentLines, nextLines;
                            // Only the text after the last '\n' counts as the current line, so
                            // earlier wrapped lines do not count toward the length test.
                            string lastLine = itemOptionListDescription.Split(new char[] { '\n' }).LastOrDefault();
                            // presentLines and nextLines are the count of whole 35-char blocks
                            // before and after appending. With lastLine of 25 chars and ", 1
                            // Press" added, the length is 34: 34/35 = 0 = 0, so the option stays
                            // on this line. At 35 or more the count becomes 1 and the option goes
                            // on a new line. The estimate uses the untrimmed comment and always
                            // includes the quantity.
                            presentLines = lastLine.Length / presentLength;
                            if (item.Comment.Equals(""))
                            { nextLines = (lastLine + ", " + item.Quantity.ToString() + " " + item.Description).Length / presentLength; }
                            else
                            { nextLines = (lastLine + ", " + item.Quantity.ToString() + " " + item.Description + "[" + item.Comment + "]").Length / presentLength; }

                            string myComment;

                            if (item.Comment.Equals(""))
                                myComment = item.Description;
                            else
                                myComment = item.Description + "[" + item.Comment.Trim() + "]";

                            // The first option is never preceded by a separator and skips the
                            // 35-char test. It uses its own 30-char split instead.
                            if (index == 0)
                            {
                                // A first option longer than 30 chars is broken after char 29. A
                                // 40-char text becomes 29 chars, a newline, and the remaining 11.
                                if (myComment.Length > 30)
                                { myComment = myComment.Substring(0, 29) + Environment.NewLine + myComment.Substring(29); }

                                // Options whose Quantity is 0 are listed by text alone, without
                                // the count in front.
                                if (item.Quantity != 0)
                                {
                                    itemOptionListDescription = item.Quantity.ToString() + " " + myComment;
                                }
                                else
                                {
                                    itemOptionListDescription = myComment;
                                }

                            }
                            else
                            {
                                // The wrap branch starts a new line with Environment.NewLine; the
                                // else branch joins onto the current line with ", ".
                                if (nextLines > presentLines)
                                {
                                    if (item.Quantity != 0)
                                    {
                                        itemOptionListDescription = itemOptionListDescription + Environment.NewLine + item.Quantity.ToString() + " " + myComment;
                                    }
                                    else
                                    {
                                        itemOptionListDescription = itemOptionListDescription + Environment.NewLine + myComment;
                                    }
                                }
                                else
                                {
                                    if (item.Quantity != 0)
                                    {
                                        itemOptionListDescription = itemOptionListDescription + ", " + item.Quantity.ToString() + " " + myComment;
                                    }
                                    else
                                    {
                                        itemOptionListDescription = itemOptionListDescription + ", " + myComment;
                                    }
                                }
                            }
                            index++;
                        }
                        // The option block goes after the newline added with the item name, so the
                        // row shows name on top and options below.
                        gridItem.Description = gridItem.Description + itemOptionListDescription;
                    }
                    gridItems.Add(gridItem);

                    // Labels are rewritten on every pass of the loop, so after the last item they
                    // hold the full totals. With an empty slipItems they keep whatever
                    // resetTotalLabels left.
                    lblTotalPcs.Content = TotalPieces;
                    lblSubtotal.Content = SubTotal.ToString("0.00", CultureInfo.InvariantCulture);
                    lblDiscount.Content = SubTotalDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                    lblTax.Content = SubTotalTax.ToString("0.00", CultureInfo.InvariantCulture);
                    // Grand total = subtotal + upcharge - discount + tax. Subtotal 20.00, upcharge
                    // 2.00, discount 2.00 and tax 1.60 give $21.60.
                    lblTotalAmt.Content = "$" + (SubTotal + SubTotalUpcharge - SubTotalDiscount + SubTotalTax).ToString("0.00", CultureInfo.InvariantCulture);
                    // The second label set mirrors the first, so both views show the same figures.
                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;
                    btnAlterationWithService.IsEnabled = true;
                }
                // Scrolling and selection only run while the grid is collapsed, which is when the
                // expand button still reads "Expand +".
                if (dgInvoice.Items.Count > 0)
                {
                    // Until the user touches the grid, each rebuild selects the newest row. Once
                    // Page_boGridInvoiceTouched is set, the row at Page_intCurrentGridIndex is
                    // reselected instead.
                    if (btnExpand.Content.ToString() == "Expand +")
                    {
                        dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));
                        if (!this.Page_boGridInvoiceTouched)
                        {
                            dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                        }
                        if (Page_intCurrentGridIndex == (dgInvoice.Items.Count - 1) && !Page_boGridInvoiceTouched)
                        {
                            // ContainerFromIndex returns null when the row has no generated
                            // container, such as a virtualized row off screen; the null check
                            // skips the focus move then.
                            DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                            if (row != null)
                                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                        else if (Page_boGridInvoiceTouched)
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
                // Any exception is written to the log file and shown in a message box. Steps after
                // the failing one are skipped, so grid and labels can be left partly rebuilt.
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
            }
        }
        private string getCurrentGroupCode(int parGroupID)
        {
            // Starts at "D", so group IDs outside 1–5 show as "D", the same as group 1.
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
        #endregion General Functions
        #region Events
        /// <summary>
        /// Remove selected item from datagrid and slipitem object
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // In invoice mode a whole slip item is removed. In edit-detail mode only the
                // option selected in the upcharge grid is removed from the selected item.
                if (!Page_boEditDetailMode)
                {
                    // Nothing to delete when the grid is empty or no row is selected
                    // (SelectedIndex -1).
                    if (dgInvoice.Items.Count < 1 || dgInvoice.SelectedIndex == -1)
                    {
                        return;
                    }

                    // The prompt names the item by the first line of its row description, that is
                    // its ItemDescription without the options.
                    dlgYesNo dlg = new dlgYesNo { MyQuestion = "Do you want to Delete \" " + getItemName(gridItems[dgInvoice.SelectedIndex].Description) + " \" ?" };
                    dlg.ShowDialog();
                    if (dlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // gridItems rows are built in slipItems order, so the grid index is also
                        // the slipItems index.
                        slipItems.RemoveAt(dgInvoice.SelectedIndex);
                        reOrganizeInVoiceGrid();
                    }
                }
                else
                {
                    // Only emptiness is checked here; dgInvoice and dgUpcharge selections are used
                    // as list indexes below.
                    if (dgUpcharge.Items.Count < 1)
                    {
                        return;
                    }

                    dlgYesNo dlg = new dlgYesNo { MyQuestion = "Do you want to Delete \" " + getItemName(gridItemOptions[dgUpcharge.SelectedIndex].Description) + " \" ?" };
                    dlg.ShowDialog();
                    if (dlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // In edit-detail mode, the option's amount and pieces come out of the
                        // parent item before RemoveAt, because those lines read the option by its
                        // index. Subtotal is then rebuilt as SubtotalButAL + SubtotalAL. The
                        // option's discount and tax come off the item at the rates btnMinus uses.
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].IsAlteration)
                        {
                            slipItems[dgInvoice.SelectedIndex].SubtotalAL = slipItems[dgInvoice.SelectedIndex].SubtotalAL - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                            slipItems[dgInvoice.SelectedIndex].listAlterationItemOptions.RemoveAt(dgUpcharge.SelectedIndex);
                        }
                        else
                        {
                            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = slipItems[dgInvoice.SelectedIndex].SubtotalButAL - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                        }
                        bool boAlteration = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].IsAlteration;
                        // Discount to take back for this option. Alteration options use the
                        // customer's DiscountAL percent, others getDicsountRate(). DiscountAL 10
                        // on a 15.00 option gives 1.50. Strings.FormatNumber rounds to 2 decimals
                        // and Convert.ToDecimal turns the string back into a value.
                        decimal discountPrice = Convert.ToDecimal(Strings.FormatNumber((boAlteration ? customer.DiscountAL * 0.01M : getDicsountRate()) * slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal, 2));
                        if (Options.Rounding == 1)
                        {
                            discountPrice = treatRounding(discountPrice);
                        }
                        slipItems[dgInvoice.SelectedIndex].Discount = slipItems[dgInvoice.SelectedIndex].Discount - discountPrice;
                        slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL + slipItems[dgInvoice.SelectedIndex].SubtotalAL;
                        slipItems[dgInvoice.SelectedIndex].FinalPrice = slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].Discount;
                        // Tax rate as a fraction from the item's button percent, indexed from 1:
                        // TaxRate 8 gives 0.08. Items with intButtonIndex 0 or below get 0.
                        Page_currentItemTaxRate = slipItems[dgInvoice.SelectedIndex].intButtonIndex > 0 ? Convert.ToDecimal(itemButtons[slipItems[dgInvoice.SelectedIndex].intButtonIndex - 1].TaxRate) * 0.01M : 0M;
                        // Tax removed is (option subtotal - discount) × rate, and the new item tax
                        // is rounded to cents. 15.00 - 1.50 = 13.50, and 13.50 × 0.08 = 1.08.
                        slipItems[dgInvoice.SelectedIndex].Tax = Math.Round(slipItems[dgInvoice.SelectedIndex].Tax - ((slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal - discountPrice) * (boAlteration ? getTaxRateForAlter(slipItems[dgInvoice.SelectedIndex].ItemDescription) : Page_currentItemTaxRate)), 2);
                        slipItems[dgInvoice.SelectedIndex].Pieces = slipItems[dgInvoice.SelectedIndex].Pieces - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Pieces;
                        slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(dgUpcharge.SelectedIndex);
                        // Both grids are rebuilt from the changed item; the invoice rebuild also
                        // refreshes the totals labels.
                        reOrganizeUpchargeGrid(slipItems[dgInvoice.SelectedIndex]);
                        reOrganizeInVoiceGrid();
                        // The invoice row selection is set back from Page_intCurrentGridIndex
                        // after the rebuild.
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                    }
                }
                // Runs after either branch, whether or not the user confirmed, but not after the
                // early returns above.
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnDelete_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnDelete_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the text before the first Environment.NewLine, or the whole string when there is
        /// none. The string must not be null.
        /// </summary>
        private string getItemName(string parFullDescription)
        {
            string[] descriptions;
            descriptions = parFullDescription.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
            return descriptions[0];
        }
        /// <summary>
        /// Expand datagrid box and displays more items.
        /// </summary>
        private void btnExpand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgInvoice.Visibility = Visibility.Visible;
                // The clicked button's caption, read before it is changed below, decides which
                // layout to switch to.
                var currentExpandBtnIndex = (sender as Button).Content;

                // Leaving edit-detail mode is done by replaying its own click, so that handler's
                // clean-up runs before the grid is resized.
                if (btnEditDetail.IsChecked == true)
                    btnEditDetail.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

                Page_boEditDetailMode = false;
                // "Expand +" switches to the tall layout (grid 523, container 660) and hides the
                // totals labels. Any other caption switches back to the short layout (165/214) and
                // shows them.
                if (currentExpandBtnIndex.ToString() == "Expand +")
                {
                    // Expanding always starts from grid page 1.
                    intCurrentGridPageNo = 1;
                    grdInvoice.Height = 660;
                    dgInvoice.Height = 523;
                    lbl01.Visibility = Visibility.Hidden;
                    lbl02.Visibility = Visibility.Hidden;
                    lbl03.Visibility = Visibility.Hidden;
                    lbl04.Visibility = Visibility.Hidden;
                    lblTotalPcs.Visibility = Visibility.Hidden;
                    lblSubtotal.Visibility = Visibility.Hidden;
                    lblMisc.Visibility = Visibility.Hidden;
                    lblDiscount.Visibility = Visibility.Hidden;
                    lblTax.Visibility = Visibility.Hidden;
                    lblTotalAmt.Visibility = Visibility.Hidden;
                    btnExpand.Content = "Collapse -";

                    // Focus is moved from the last row only when there are at least two rows.
                    if (dgInvoice.Items.Count > 0)
                    {
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);

                        if (dgInvoice.Items.Count > 1)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
                else
                {
                    dgInvoice.Height = 165;
                    grdInvoice.Height = 214;
                    // Forces a layout pass after shrinking the grid, before the selected row is
                    // scrolled into view.
                    dgInvoice.UpdateLayout();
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
                    btnExpand.Content = "Expand +";
                    // Only a selection at index 2 or later is scrolled back into view after
                    // collapsing.
                    if (dgInvoice.Items.Count > 0 && dgInvoice.SelectedIndex > 1)
                    {
                        dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex);
                        if (dgInvoice.Items.Count > 1)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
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
        /// Select the datagrid row and fill the item if any option selected.
        /// </summary>
        private void dgInvoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared selection (-1) keeps the last stored index, so code reading
                // Page_intCurrentGridIndex still points at the previous row.
                if (dgInvoice.SelectedIndex >= 0)
                {
                    Page_intCurrentGridIndex = dgInvoice.SelectedIndex;
                }

                // Heights above 600 only occur in the expanded layout (660), the only layout where
                // btnMinus state is set here.
                if (grdInvoice.Height > 600)
                {
                    if (dgInvoice.Items.Count > 0)
                    {
                        // Minus is enabled and red only when the row's quantity is above 1, so a
                        // quantity cannot be taken below 1 from here.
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
                }
                if (dgInvoice.SelectedIndex >= 0)
                {
                    // Replays the click on the group button matching the item's GroupID, so the
                    // item panel shows that group; unknown IDs fall back to btnDC.
                    switch (slipItems[Page_intCurrentGridIndex].GroupID)
                    {
                        case 1:
                            btnDC.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            break;
                        case 2:
                            btnLD.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            break;
                        case 3:
                            btnAL.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            break;
                        case 4:
                            btnPO.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            break;
                        case 5:
                            btnOT.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            break;
                        default:
                            btnDC.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            break;
                    }
                    // Button indexes past itemButtons.Count are reached by paging forward with
                    // btnNext.
                    if (slipItems[Page_intCurrentGridIndex].intButtonIndex > itemButtons.Count)
                    {
                        // Number of pages to advance, assuming 24 buttons per page. Index 30 with
                        // 24 buttons gives (6/24)+1 = 1 click; index 50 gives (26/24)+1 = 2
                        // clicks.
                        int page = ((this.slipItems[Page_intCurrentGridIndex].intButtonIndex - itemButtons.Count) / 24) + 1;
                        for (int i = 0; i < page; i++)
                        {
                            btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        }
                    }
                    reorganizeEveryUpchargePanelButtons(this.slipItems[Page_intCurrentGridIndex].intButtonIndex);

                    // Only setting "2" opens a panel, the color panel; "0", "1", "3" and any other
                    // value leave the panels as they are.
                    switch (Options.DefaultUpchargePanel)
                    {
                        case "0":
                            break;
                        case "1":
                            break;
                        case "2":
                            btnColor.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            break;
                        case "3":
                            break;
                    }

                    // Stores the selected item's ID in currentSLipItemGUid.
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
        /// Moves the focus to the last row of the datagrid.
        /// </summary>
        private void hightCurrentRow()
        {
            try
            {
                // Focus moves on from the last row only when the grid holds at least two rows.
                DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                if (dgInvoice.Items.Count > 1)
                {
                    row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-hightCurrentRow() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-hightCurrentRow() : " + ex.Message.ToString());
            }
        }
        #region btnPlus_Click
        /// <summary>
        ///Increase the quantity of item selected in datagrid
        /// </summary>
        private void btnPlus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // In invoice mode one more unit of the whole item is added. In edit-detail mode
                // one more unit of the selected option is added.
                if (!Page_boEditDetailMode) // invoice mode
                {
                    // Quantity is read from the grid row's text; Convert.ToInt16 throws for
                    // non-numeric text, which lands in the catch below.
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 0 && Page_intCurrentGridIndex >= 0)
                    {
                        slipItems[Page_intCurrentGridIndex].Quantity++;
                        // One unit's price goes into both Subtotal and the non-alteration
                        // SubtotalButAL.
                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal + slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL + slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces + slipItems[Page_intCurrentGridIndex].UnitPieces;

                        // Discount is computed for one unit only and added to the item's running
                        // discount. UnitPrice 10.00 at a rate of 0.10 gives 1.00.
                        decimal discountPrice = getDicsountRate() * slipItems[Page_intCurrentGridIndex].UnitPrice;
                        discountPrice = Convert.ToDecimal(Strings.FormatNumber(discountPrice, 2));

                        if (Options.Rounding == 1)
                        {
                            discountPrice = treatRounding(discountPrice);
                        }
                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount + discountPrice;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;

                        // Item button percent as a fraction, indexed from 1; TaxRate 8 gives 0.08.
                        Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[this.slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01M;
                        // Tax for one unit is charged on the discounted price: (10.00 - 1.00) ×
                        // 0.08 = 0.72.
                        decimal taxAmount = (slipItems[Page_intCurrentGridIndex].UnitPrice - discountPrice) * Page_currentItemTaxRate;
                        taxAmount = Math.Round(taxAmount, 2);

                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax + taxAmount;
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        // FinalPrice becomes Subtotal - Discount plus the item's whole rounded
                        // tax, then is rounded to cents.
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);

                        reOrganizeInVoiceGrid();
                    }
                }
                else //Edit detail mode
                {
                    // The option row is found by Page_intCurrentUpchargeGridIndex, which must
                    // match the same index in listSlipItemOptions and, for alterations,
                    // listAlterationItemOptions.
                    if (Convert.ToInt16(gridItemOptions[this.Page_intCurrentUpchargeGridIndex].Quantity) > 0 && this.Page_intCurrentUpchargeGridIndex >= 0)
                    {
                        bool boAlteration = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].IsAlteration;
                        decimal dcUnitPrice = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPrice;
                        int intUnitPiece = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPiece;

                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal + dcUnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces + intUnitPiece;

                        // Alteration options add to SubtotalAL and also raise quantity and price
                        // on the entry at the same index in listAlterationItemOptions. Other
                        // options add to SubtotalButAL.
                        if (boAlteration)
                        {
                            slipItems[Page_intCurrentGridIndex].SubtotalAL = slipItems[Page_intCurrentGridIndex].SubtotalAL + dcUnitPrice;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity++;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price + dcUnitPrice;
                        }
                        else
                        {
                            slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL + dcUnitPrice;
                        }

                        // Same discount rule as in delete: DiscountAL percent for alterations,
                        // getDicsountRate() for the rest, rounded to 2 decimals.
                        decimal discountPrice = (boAlteration ? customer.DiscountAL * 0.01M : getDicsountRate()) * dcUnitPrice;
                        discountPrice = Convert.ToDecimal(Strings.FormatNumber(discountPrice, 2));

                        if (Options.Rounding == 1)
                        {
                            discountPrice = treatRounding(discountPrice);
                        }
                        slipItems[Page_intCurrentGridIndex].Discount = slipItems[Page_intCurrentGridIndex].Discount + discountPrice;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].Discount;

                        Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[this.slipItems[Page_intCurrentGridIndex].intButtonIndex - 1].TaxRate) * 0.01M;
                        // Alterations are taxed at getTaxRateForAlter for the item description;
                        // other options are taxed at the item button's rate.
                        slipItems[Page_intCurrentGridIndex].Tax = slipItems[Page_intCurrentGridIndex].Tax + (dcUnitPrice - discountPrice) * (boAlteration ? getTaxRateForAlter(slipItems[Page_intCurrentGridIndex].ItemDescription) : Page_currentItemTaxRate);
                        slipItems[Page_intCurrentGridIndex].Tax = Math.Round(slipItems[Page_intCurrentGridIndex].Tax, 2);
                        slipItems[Page_intCurrentGridIndex].FinalPrice = slipItems[Page_intCurrentGridIndex].FinalPrice + slipItems[Page_intCurrentGridIndex].Tax;
                        slipItems[Page_intCurrentGridIndex].FinalPrice = Math.Round(slipItems[Page_intCurrentGridIndex].FinalPrice, 2);
                        // The option's own quantity, subtotal and pieces change only after the
                        // item totals, which were computed from the saved unit values.
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity++;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal + dcUnitPrice;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces + intUnitPiece;

                        // The upcharge grid is rebuilt first, then the invoice grid and totals,
                        // then the invoice selection is set back to the edited item.
                        reOrganizeUpchargeGrid(slipItems[Page_intCurrentGridIndex]);

                        reOrganizeInVoiceGrid();
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                    }
                }

            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one logs and shows the full exception text,
                // stack trace included.
                GlobalModules.writeMessageToFile("DropOff - btnPlus_Click() : " + ex.ToString());
                MessageBox.Show("DropOff - btnPlus_Click() : " + ex.ToString());
            }
        }
        #endregion btnPlus_Click
        #endregion Events
    }
}
