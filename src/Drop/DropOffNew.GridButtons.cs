/*
 * Builds the drop-off invoice grid from the list of slip items, and handles the buttons that
 * delete, add to, subtract from, page through and expand those items or their extras. The slip
 * items hold the data; each handler changes quantities, subtotals and pieces on a slip item or its
 * options, then asks for the grids to be rebuilt from them. Grid rows are regenerated in slip
 * order, so a row index is also a slip-item index. The Page_boEditDetailMode flag switches the
 * plus, minus and delete buttons from the selected invoice row to the selected extra in the
 * upcharge grid. The selection handler stores Page_intCurrentGridIndex, which most other handlers
 * then read.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MainModule.Common;
using MainModule.Model;
using zRCustomerList;
using System.Timers;
using POSLink;
using Spire.Pdf;
using Microsoft.WindowsAPICodePack.Dialogs;
using WinForms = System.Windows.Forms;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        #region Private Method

        /// <summary>
        /// Regenerates every invoice row and both sets of total labels from slipItems. Each slip
        /// item gives one row: its name, then its options wrapped underneath, and a price text
        /// chosen by the item code and future-price flags. It also sets slip.InvoiceStatusCode. The
        /// code starts at 0 and becomes 2 or 1 when a price is shown as LATER, so the last such
        /// item decides the value. Exceptions are logged and shown in a message box, not rethrown.
        /// </summary>
        public void reOrganizeInvoiceGrid_1205_2020()
        {
            try
            {
                // These are running totals over all slip items, filled in the loop and written to
                // the labels after it.
                int TotalPiecesCur = 0;
                decimal TotalSubtotalCur = 0;
                decimal TotalDiscountCur = 0;
                decimal TotalFinalPriceCur = 0;
                decimal TotalUpchargeCur = 0;
                decimal TotalTaxCur = 0;

                // Clearing first keeps the grid an exact mirror of slipItems. Rows are added in
                // slip order, which keeps row index and slip index equal.
                gridItems.Clear();
                resetTotalLabels();
                slip.InvoiceStatusCode = 0;

                checkEnvironmentalCharge();
                decimal EnvCharge = this.Page_EnvChargeFee;

                // Both checks run before any slip item is summed, so any change they make to
                // slipItems shows up in this rebuild's rows and totals.
                checkSurcharge();

                foreach (SlipItem slipItem in slipItems)
                {
                    // While an edit is in its initial processing, the discount and tax stored on
                    // each item are kept as loaded. Otherwise they are recalculated for every item
                    // before it is summed.
                    if (!boEdit_InitialProcessing)
                    {
                        calculateDiscount_TaxForSlipItem(slipItem, 0);
                    }

                    GridItem gridItem = new GridItem();

                    // The trailing newline puts the options on the line below. It also lets
                    // getItemName cut the item name back off at the first newline.
                    gridItem.Description = slipItem.ItemDescription + Environment.NewLine;

                    gridItem.Quantity = slipItem.Quantity.ToString();

                    // Items whose code contains "A" show two price lines: the part outside the
                    // alteration (SubtotalButAL) and the alteration part (SubtotalAL).
                    if (slipItem.ItemCode.Contains("A"))
                    {
                        // One option flagged as a future price is enough to print "A: LATER" in
                        // place of the alteration amount.
                        int intPrice = slipItem.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice == true).Count();

                        if (intPrice > 0)
                        {
                            // Each line is padded to 10 characters so amounts right-align in the
                            // column. For example, 12.5 becomes "$12.50" and is padded to "
                            // $12.50".
                            gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine +
                                                  "A: LATER".PadLeft(10);

                            // Status 2 marks an invoice whose alteration price is still to come. A
                            // later item can overwrite it with 1.
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine +
                                                  ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else
                    {
                        // Other items check the item's own IsFuturePrice flag instead of their
                        // options, and show only "LATER" without an amount.
                        if (slipItem.IsFuturePrice == true)
                        {
                            gridItem.Price = "LATER".PadLeft(10);
                            slip.InvoiceStatusCode = 1;
                        }
                        else
                        {
                            gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }


                    // Turns the group ID into the one-letter kind shown in the grid; see
                    // getCurrentGroupCode.
                    gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);

                    // Totals take Subtotal, Discount, Upcharge and Tax whether or not the price
                    // column shows LATER, so a future-priced item still adds its stored amounts.
                    TotalPiecesCur = TotalPiecesCur + slipItem.Pieces;
                    TotalSubtotalCur = TotalSubtotalCur + slipItem.Subtotal;
                    TotalDiscountCur = TotalDiscountCur + slipItem.Discount;
                    TotalFinalPriceCur = TotalFinalPriceCur + slipItem.FinalPrice;
                    TotalUpchargeCur = TotalUpchargeCur + slipItem.Upcharge;

                    TotalTaxCur = TotalTaxCur + slipItem.Tax;

                    // With no option list, the description stays as the item name plus its
                    // newline.
                    if (slipItem.listSlipItemOptions != null)
                    {
                        int intLoop = 0;
                        string curDescription = "";
                        // Wrapping works by integer division of line length by 35. A line moves to
                        // a new row when appending an option would carry its length past the next
                        // multiple of 35.
                        int maxLength = 35; // per line;


                        foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                        {
                            // Only the last line written so far is measured. On the first option
                            // curDescription is empty, so templine is "" and curlines is 0.
                            string templine = curDescription.Split('\n').LastOrDefault();
                            // Worked example: the last line is 30 characters, so curlines = 0.
                            // Appending ", 1 Starch" makes 40 characters, so newLineNumbers = 40/35
                            // = 1. Because 1 > 0, "1 Starch" goes on a new line.
                            int curlines = templine.Length / maxLength;

                            int newLineNumbers;
                            // newLineNumbers is computed as if the option were appended with ", "
                            // plus its quantity and description, and its comment in brackets when
                            // there is one.
                            if (slipItemOption.Comment == "")
                            {
                                newLineNumbers = (templine + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description).Length / maxLength;
                            }
                            else
                            {
                                newLineNumbers = (templine + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / maxLength;
                            }

                            // curitem is the text actually appended: the description, plus the
                            // trimmed comment in brackets when the comment isn't empty.
                            string curitem;
                            if (slipItemOption.Comment == "")
                            {
                                curitem = slipItemOption.Description;
                            }
                            else
                            {
                                curitem = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";
                            }


                            // The first option has no leading separator. If its text is longer
                            // than 30 characters it is split after character 29; for example, 40
                            // characters become 29, a newline, then 11. A quantity of 0 leaves out
                            // the count prefix.
                            if (intLoop == 0)
                            {
                                if (curitem.Length > 30)
                                    curitem = curitem.Substring(0, 29) + Environment.NewLine + curitem.Substring(29);

                                if (slipItemOption.Quantity != 0)
                                    curDescription = slipItemOption.Quantity.ToString() + " " + curitem;
                                else
                                    curDescription = curitem;
                            }
                            else
                            {
                                // The option goes on a new line when appending it would cross a
                                // 35-character boundary. Otherwise it is joined to the current
                                // line with a comma.
                                if (newLineNumbers > curlines)
                                {
                                    if (slipItemOption.Quantity != 0)
                                        curDescription = curDescription + Environment.NewLine + slipItemOption.Quantity.ToString() + " " + curitem;
                                    else
                                        curDescription = curDescription + Environment.NewLine + curitem;
                                }
                                else
                                {
                                    if (slipItemOption.Quantity != 0)
                                        curDescription = curDescription + ", " + slipItemOption.Quantity.ToString() + " " + curitem;
                                    else
                                        curDescription = curDescription + ", " + curitem;
                                }
                            }

                            intLoop = intLoop + 1;
                        }
                        // Option lines are added after the item name's newline, so the first line
                        // of the description remains the bare item name.
                        gridItem.Description = gridItem.Description + curDescription;
                    }

                    gridItems.Add(gridItem);

                    // The discount and tax totals are rounded half away from zero after each item
                    // is added, so 0.125 becomes 0.13. The subtotal and upcharge totals are not
                    // rounded.
                    TotalDiscountCur = Math.Round(TotalDiscountCur, 2, MidpointRounding.AwayFromZero);
                    TotalTaxCur = Math.Round(TotalTaxCur, 2, MidpointRounding.AwayFromZero);
                }

                lblTotalPcs.Content = TotalPiecesCur;
                lblSubtotal.Content = TotalSubtotalCur.ToString("0.00", CultureInfo.InvariantCulture);
                lblDiscount.Content = TotalDiscountCur.ToString("0.00", CultureInfo.InvariantCulture);
                lblTax.Content = TotalTaxCur.ToString("0.00", CultureInfo.InvariantCulture);
                // Total = subtotal + upcharge − discount + tax. For example, 20.00 + 2.00 − 1.00 +
                // 1.60 gives "$22.60".
                lblTotalAmt.Content = "$" + (TotalSubtotalCur + TotalUpchargeCur - TotalDiscountCur + TotalTaxCur).ToString("0.00", CultureInfo.InvariantCulture);

                // The second label set copies the first, so both show the same values.
                lblTotalPcs2.Content = lblTotalPcs.Content;
                lblSubtotal2.Content = lblSubtotal.Content;
                lblDiscount2.Content = lblDiscount.Content;
                lblTax2.Content = lblTax.Content;
                lblTotalAmt2.Content = lblTotalAmt.Content;

                btnAlterationWithService.IsEnabled = true;

                // A button reading "Expand +" means the grid is in its short form. In that view
                // the last row is scrolled into view.
                if (dgInvoice.Items.Count > 0)
                {
                    if (btnExpand.Content.ToString() == "Expand +")
                    {
                        dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));

                        // Until the user has touched the grid, the newest (last) row is selected
                        // after each rebuild.
                        if (Page_boGridInvoiceTouched == false)
                        {
                            dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                        }

                        if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && Page_boGridInvoiceTouched == false)
                        {
                            // ContainerFromIndex returns null when the row has not been generated,
                            // for example when it is off screen. The null check skips the focus
                            // move in that case.
                            DataGridRow selectedRow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
                            if (selectedRow != null)
                            {
                                selectedRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            }
                        }
                        else if (Page_boGridInvoiceTouched == true)
                        {
                            // Once the user has touched the grid, the remembered row is selected
                            // and focused again instead of the last one.
                            dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                            DataGridRow selectedRow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
                            if (selectedRow != null)
                            {
                                selectedRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInvoiceGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInvoiceGrid() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps group IDs 1 to 5 to D, L, A, P and O. Any other ID keeps the starting value "D".
        /// </summary>
        private string getCurrentGroupCode(int parGroupID)
        {
            string strReturn = "D";

            try
            {
                switch (parGroupID)
                {
                    case 1:
                        strReturn = "D";
                        break;
                    case 2:
                        strReturn = "L";
                        break;
                    case 3:
                        strReturn = "A";
                        break;
                    case 4:
                        strReturn = "P";
                        break;
                    case 5:
                        strReturn = "O";
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getCurrentGroupCode() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getCurrentGroupCode() : " + ex.Message.ToString());
            }

            return strReturn;
        }

        #endregion Private Method

        #region Event Handler
        /// <summary>
        /// Asks for confirmation and then deletes. In normal mode the selected invoice row's slip
        /// item is deleted; in edit-detail mode the selected extra of that item is deleted. Both
        /// use dgInvoice.SelectedIndex directly as the slip-item index, so rows and slip items must
        /// stay in the same order.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Page_boEditDetailMode == false)
                {
                    // Nothing happens with an empty grid or no selected row.
                    if (dgInvoice.Items.Count < 1 || dgInvoice.SelectedIndex == -1)
                    {
                        return;
                    }

                    WindowYesNo win = new WindowYesNo();
                    // Only the first line of the row description, the item name, is shown in the
                    // question.
                    win.MyQuestion = "Do you want to Delete \" " + getItemName(gridItems[dgInvoice.SelectedIndex].Description) + " \" ?";
                    win.ShowDialog();

                    if (win.DialogResult == "Yes")
                    {
                        this.slipItems.RemoveAt(dgInvoice.SelectedIndex);

                        // If only one item is left and its description contains "ENVIRONMENTAL
                        // CHARGE" in any letter case, it is removed too, so the charge is never
                        // left on its own.
                        if (this.slipItems.Count == 1)
                        {
                            if (this.slipItems[0].ItemDescription.ToUpper().Contains("ENVIRONMENTAL CHARGE"))
                            {
                                this.slipItems.RemoveAt(0);
                            }
                        }

                        this.reOrganizeInvoiceGrid();
                    }
                }
                else
                {
                    // In edit-detail mode the only check is that the upcharge grid has rows.
                    if (dgUpcharge.Items.Count < 1)
                    {
                        return;
                    }

                    WindowYesNo win = new WindowYesNo();
                    win.MyQuestion = "Do you want to Delete \" " + getItemName(gridItemOptions[dgUpcharge.SelectedIndex].Description) + " \" ?";
                    win.ShowDialog();

                    if (win.DialogResult == "Yes")
                    {
                        // Removing an extra subtracts its subtotal from the alteration part when it
                        // is an alteration, otherwise from the non-alteration part.
                        // The item subtotal is then rebuilt as SubtotalButAL + SubtotalAL, and the
                        // final price as subtotal − discount. The pieces are lowered before the
                        // option is removed, because its values are read at that index.
                        if (this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].IsAlteration == true)
                        {
                            this.slipItems[dgInvoice.SelectedIndex].SubtotalAL = this.slipItems[dgInvoice.SelectedIndex].SubtotalAL - this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                            // The alteration list holds only the alteration options, in the same
                            // order, so its index is the number of alterations before this row.
                            this.slipItems[dgInvoice.SelectedIndex].listAlterationItemOptions.RemoveAt(this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Take(dgUpcharge.SelectedIndex).Count(x => x.IsAlteration));
                        }
                        else
                        {
                            this.slipItems[dgInvoice.SelectedIndex].SubtotalButAL = this.slipItems[dgInvoice.SelectedIndex].SubtotalButAL - this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                        }
                        // Example: SubtotalButAL 15, SubtotalAL 10 and discount 1. Removing an
                        // alteration extra with subtotal 4 leaves SubtotalAL 6, Subtotal 21 and
                        // FinalPrice 20.
                        this.slipItems[dgInvoice.SelectedIndex].Subtotal = this.slipItems[dgInvoice.SelectedIndex].SubtotalButAL + this.slipItems[dgInvoice.SelectedIndex].SubtotalAL;
                        this.slipItems[dgInvoice.SelectedIndex].FinalPrice = this.slipItems[dgInvoice.SelectedIndex].Subtotal - this.slipItems[dgInvoice.SelectedIndex].Discount;
                        this.slipItems[dgInvoice.SelectedIndex].Pieces = this.slipItems[dgInvoice.SelectedIndex].Pieces - this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Pieces;
                        this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(dgUpcharge.SelectedIndex);

                        // The upcharge grid is rebuilt before the invoice grid. The invoice row is
                        // then selected again because the rebuild clears the grid and its
                        // selection.
                        this.reOrganizeUpchargeGrid(this.slipItems[dgInvoice.SelectedIndex]);
                        this.reOrganizeInvoiceGrid();
                        this.dgInvoice.SelectedIndex = this.Page_intCurrentGridIndex;
                    }
                }

                // Runs whenever no early return happened, whether the user answered Yes or not.
                this.resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnDelete_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnDelete_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the text before the first Environment.NewLine, which is the item name in a row
        /// description. A string with no newline is returned whole.
        /// </summary>
        private string getItemName(string parFullDescription)
        {
            return parFullDescription.Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[0];
        }

        /// <summary>
        /// Switches the invoice grid between a tall form (totals hidden) and a short form (totals
        /// shown). The button's own text picks the branch, and the grid rebuild reads the same
        /// text, so "Expand +" and "Collapse -" must stay exactly as written.
        /// </summary>
        private void btnExpand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgInvoice.Visibility = Visibility.Visible;
                string sCurValue = (sender as Button).Content.ToString();

                // If edit-detail is on, raising its Click runs btnEditDetail_Click, which leaves
                // that mode and shows dgInvoice again. The flag is then cleared in every case.
                if (btnEditDetail.IsChecked == true)
                {
                    btnEditDetail.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
                Page_boEditDetailMode = false;

                // Expanding sets the grid back to page 1 and gives it 660/523 of height. The
                // selection handler uses a height over 600 to recognise this view.
                if (sCurValue == "Expand +")
                {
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

                    if (dgInvoice.Items.Count > 0)
                    {
                        DataGridRow selectedRow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);

                        // With only one row the focus stays where it is, so the move runs only
                        // when there are at least two rows.
                        if (dgInvoice.Items.Count > 1)
                        {
                            selectedRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
                else
                {
                    dgInvoice.Height = 165;
                    grdInvoice.Height = 214;
                    // Forces a layout pass at the new heights before the selected row is scrolled
                    // into view and its container is looked up.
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

                    // The selected row is scrolled back into view only when it is the third row or
                    // later (index above 1).
                    if (dgInvoice.Items.Count > 0 && dgInvoice.SelectedIndex > 1)
                    {
                        dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));

                        DataGridRow selectedRow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex);

                        if (dgInvoice.Items.Count > 1)
                        {
                            selectedRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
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
        /// Keeps Page_intCurrentGridIndex in step with the grid. A selection of −1, as happens
        /// while the grid is cleared, leaves the last value in place. It then sets the minus button
        /// and, by raising clicks, opens the category, item page and upcharge panel that match the
        /// selected item.
        /// </summary>
        private void dgInvoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (dgInvoice.SelectedIndex >= 0)
                {
                    Page_intCurrentGridIndex = dgInvoice.SelectedIndex;
                }

                // The minus button is turned on only in the tall view and only for quantities
                // above 1. Red means it is available and grey means it is not, matching the rule
                // in btnMinus_Click.
                if (grdInvoice.Height > 600 && dgInvoice.Items.Count > 0)
                {
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 1)
                    {
                        btnMinus.IsEnabled = true;
                        BrushConverter converter = new BrushConverter();
                        btnMinus.Foreground = (System.Windows.Media.Brush)converter.ConvertFrom("#FFFF0000");
                    }
                    else
                    {
                        btnMinus.IsEnabled = false;
                        BrushConverter converter = new BrushConverter();
                        btnMinus.Foreground = (System.Windows.Media.Brush)converter.ConvertFrom("#FFB8B0B0");
                    }
                }

                if (dgInvoice.SelectedIndex >= 0)
                {
                    // Opens the category button for the item's group. Group 4 is skipped when
                    // Options.PressOnlyMethod is 1, and unknown groups go to btnDC.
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
                            if (Options.PressOnlyMethod != 1)
                            {
                                btnPO.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            }
                            break;
                        case 5:
                            btnOT.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            break;
                        default:
                            btnDC.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            break;
                    }

                    // An item button index past the buttons currently listed triggers Next clicks.
                    // Example: with 24 buttons, index 30 gives (30 − 24) / 24 + 1 = 1 click, and
                    // index 50 gives 26 / 24 + 1 = 2 clicks.
                    if (slipItems[Page_intCurrentGridIndex].intButtonIndex > itemButtons.Count)
                    {
                        int intPage = (slipItems[Page_intCurrentGridIndex].intButtonIndex - itemButtons.Count) / 24;
                        intPage = intPage + 1;

                        for (int i = 0; i < intPage; i++)
                        {
                            btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        }
                    }

                    reorganizeEveryUpchargePanelButtons(slipItems[Page_intCurrentGridIndex].intButtonIndex);

                    // When the default upcharge panel option is "2", the color panel is opened
                    // after the item's panel buttons are set up.
                    if (Options.DefaultUpchargePanel == "2")
                    {
                        btnColor.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }

                    // Stores the selected slip item's ID for other handlers.
                    this.currentSLipItemGUid = slipItems[Page_intCurrentGridIndex].ID;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-dgInvoice_SelectionChanged() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-dgInvoice_SelectionChanged() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Moves keyboard focus on from the last row's container, but only when there are at least
        /// two rows, like the expand and rebuild code.
        /// </summary>
        private void hightCurrentRow()
        {
            try
            {
                DataGridRow selectedRow = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);

                if (dgInvoice.Items.Count > 1)
                {
                    selectedRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-hightCurrentRow() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-hightCurrentRow() : " + ex.Message.ToString());

            }
        }

        /// <summary>
        /// Adds one unit. In normal mode the selected item gets Quantity + 1, Subtotal and
        /// SubtotalButAL + UnitPrice, and Pieces + UnitPieces; for example, UnitPrice 5 on Subtotal
        /// 10 gives 15. In edit-detail mode the selected extra's unit price and unit piece are
        /// added to that extra and to the item. Any exception is logged and shown with its full
        /// text.
        /// </summary>
        private void btnPlus_Click(object sender, RoutedEventArgs e)  // + button 
        {
            try
            {
                if (Page_boEditDetailMode == false)
                {
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 0 && Page_intCurrentGridIndex >= 0)
                    {
                        slipItems[Page_intCurrentGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].Quantity + 1;
                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal + slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL + slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces + slipItems[Page_intCurrentGridIndex].UnitPieces;

                        this.reOrganizeInvoiceGrid();
                    }
                }
                else
                {
                    // Nothing happens until an extra is picked: entering edit-detail mode sets
                    // this index to −1.
                    if (Page_intCurrentUpchargeGridIndex >= 0 && Convert.ToInt16(gridItemOptions[Page_intCurrentUpchargeGridIndex].Quantity) > 0)
                    {
                        // The unit values are read once, before any field changes, so every total
                        // below moves by the same amount.
                        bool boIsAlteration = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].IsAlteration;
                        decimal decUnitPrice = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPrice;
                        int intUnitPiece = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPiece;

                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal + decUnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces + intUnitPiece;

                        // Alteration extras add to SubtotalAL and update the entry at the same
                        // index in listAlterationItemOptions (quantity + 1, price + unit price).
                        // Other extras add to SubtotalButAL. Either way, Subtotal stays equal to
                        // SubtotalButAL + SubtotalAL.
                        if (boIsAlteration == true)
                        {
                            slipItems[Page_intCurrentGridIndex].SubtotalAL = slipItems[Page_intCurrentGridIndex].SubtotalAL + decUnitPrice;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity + 1;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price + decUnitPrice;
                        }
                        else
                        {
                            slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL + decUnitPrice;
                        }

                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity + 1;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal + decUnitPrice;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces + intUnitPiece;

                        // The upcharge grid is rebuilt first, then the invoice grid. The current
                        // row is then selected again because the rebuild clears the grid.
                        this.reOrganizeUpchargeGrid(slipItems[Page_intCurrentGridIndex]);
                        this.reOrganizeInvoiceGrid();
                        this.dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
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
        /// Mirrors btnPlus_Click with subtraction. The quantity must be above 1, so this button
        /// never takes an item or extra below one; removing it entirely is done with Delete.
        /// </summary>
        private void btnMinus_Click(object sender, RoutedEventArgs e)   // - button 
        {
            try
            {
                if (Page_boEditDetailMode == false)
                {
                    if (Convert.ToInt16(gridItems[Page_intCurrentGridIndex].Quantity) > 1 && Page_intCurrentGridIndex >= 0)
                    {
                        slipItems[Page_intCurrentGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].Quantity - 1;
                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal - slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL - slipItems[Page_intCurrentGridIndex].UnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces - slipItems[Page_intCurrentGridIndex].UnitPieces;

                        this.reOrganizeInvoiceGrid();
                    }
                }
                else
                {
                    // As in btnPlus_Click, an extra must be selected, and here its quantity must
                    // be above 1.
                    if (Page_intCurrentUpchargeGridIndex >= 0 && Convert.ToInt16(gridItemOptions[Page_intCurrentUpchargeGridIndex].Quantity) > 1)
                    {
                        bool boIsAlteration = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].IsAlteration;
                        decimal decUnitPrice = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPrice;
                        int intUnitPiece = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].UnitPiece;

                        slipItems[Page_intCurrentGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].Subtotal - decUnitPrice;
                        slipItems[Page_intCurrentGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].Pieces - intUnitPiece;

                        if (boIsAlteration == true)
                        {
                            slipItems[Page_intCurrentGridIndex].SubtotalAL = slipItems[Page_intCurrentGridIndex].SubtotalAL - decUnitPrice;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Quantity - 1;
                            slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price = slipItems[Page_intCurrentGridIndex].listAlterationItemOptions[Page_intCurrentUpchargeGridIndex].Price - decUnitPrice;
                        }
                        else
                        {
                            slipItems[Page_intCurrentGridIndex].SubtotalButAL = slipItems[Page_intCurrentGridIndex].SubtotalButAL - decUnitPrice;
                        }

                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Quantity - 1;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Subtotal - decUnitPrice;
                        slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces = slipItems[Page_intCurrentGridIndex].listSlipItemOptions[Page_intCurrentUpchargeGridIndex].Pieces - intUnitPiece;

                        // The same rebuild order and reselection as in btnPlus_Click, so both
                        // grids show the new amounts.
                        this.reOrganizeUpchargeGrid(slipItems[Page_intCurrentGridIndex]);
                        this.reOrganizeInvoiceGrid();
                        this.dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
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
        /// Scrolls the invoice grid up one page. The grid's inner ScrollViewer is found on first
        /// use and cached in _scrollViewer. Nothing happens in edit-detail mode or when no
        /// ScrollViewer is found.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Page_boEditDetailMode == false)
                {
                    if (_scrollViewer == null)
                    {
                        _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(dgInvoice);
                    }

                    if (_scrollViewer == null)
                    {
                        return;
                    }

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
        /// Same as btnUp_Click but scrolls one page down, sharing the same cached ScrollViewer.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Page_boEditDetailMode == false)
                {
                    if (_scrollViewer == null)
                    {
                        _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(dgInvoice);
                    }

                    if (_scrollViewer == null)
                    {
                        return;
                    }

                    _scrollViewer.PageDown();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropOff-btnDown_Click() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-btnDown_Click() : " + ex.Message.ToString());
            }
        }

        #region Edit Detail Section

        /// <summary>
        /// Switches edit-detail mode for the selected slip item. If the stored index is out of
        /// range, or the item has no option list, the toggle is unchecked and the mode stays as it
        /// was. The check runs outside the try block.
        /// </summary>
        private void btnEditDetail_Click(object sender, RoutedEventArgs e)
        {
            if (Page_intCurrentGridIndex < 0 || Page_intCurrentGridIndex >= slipItems.Count)
            {
                btnEditDetail.IsChecked = false;
                return;
            }

            SlipItem slipItem = slipItems[Page_intCurrentGridIndex];

            if (slipItem.listSlipItemOptions == null)
            {
                btnEditDetail.IsChecked = false;
                return;
            }

            // Leaving the mode shows the invoice grid again and moves dgUpcharge back down out of
            // view by its margin.
            if (this.Page_boEditDetailMode == true)
            {
                Page_boEditDetailMode = false;
                btnEditDetail.IsChecked = false;
                dgInvoice.Visibility = Visibility.Visible;
                dgUpcharge.Margin = new Thickness(1, 830, 0, -691);
            }
            else
            {
                gridItemOptions.Clear();

                Page_boEditDetailMode = true;
                btnEditDetail.IsChecked = true;
                // Setting the index to −1 keeps plus and minus inactive until an extra is picked
                // in the upcharge grid.
                Page_intCurrentUpchargeGridIndex = -1;

                try
                {
                    if (slipItem.listSlipItemOptions == null)
                    {
                        return;
                    }

                    // The invoice grid is hidden and the upcharge grid is moved to the top, into
                    // the space the invoice grid used.
                    dgInvoice.Visibility = Visibility.Hidden;
                    dgUpcharge.Margin = new Thickness(-2, 1, 0, 0);

                    reOrganizeUpchargeGrid(slipItem);
                }
                catch (Exception ex)
                {
                    GlobalModules.writeMessageToFile("Drop Off-btnEditDetail_Click : " + ex.Message.ToString());
                    MessageBox.Show("Drop Off-btnEditDetail_Click : " + ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Regenerates gridItemOptions with one row per option, in list order, so an upcharge row
        /// index equals its option index. The delete, plus and minus handlers index
        /// listSlipItemOptions by that row index. Exceptions are logged and shown.
        /// </summary>
        private void reOrganizeUpchargeGrid(SlipItem slipItem)
        {
            try
            {
                gridItemOptions.Clear();

                foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                {
                    GridItemOption gridItemOption = new GridItemOption();
                    gridItemOption.Quantity = slipItemOption.Quantity.ToString();
                    gridItemOption.Description = slipItemOption.Description;
                    // The price column shows the option's subtotal, not its unit price, so it
                    // grows as plus is pressed.
                    gridItemOption.Price = string.Format("{0:0.00}", slipItemOption.Subtotal.ToString());
                    gridItemOptions.Add(gridItemOption);
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-reOrganizeUpchargeGrid : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-reOrganizeUpchargeGrid : " + ex.Message.ToString());
            }
        }

        #endregion Edit Detail Section


        #endregion Event Handler


    }
}
