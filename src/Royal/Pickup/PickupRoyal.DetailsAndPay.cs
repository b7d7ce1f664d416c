/*
 * Drives the detail and payment side of the pickup screen. Invoices selected in grdInventory are
 * expanded into item rows in gridItems for grdDetails, keypad buttons fill the cash, card, check
 * or discount amount chosen by Page_Cursor, and the Pay button posts the payment. The Page_Cash,
 * Page_Card, Page_Check, Page_Discount and Page_AmountDue fields are shared: the keypad and clear
 * handlers write them, btnPay_Click may move negative entries between them, and printReceipt and
 * finalReturnOption read the final values. btnPay_Click runs in a fixed order: validation, an
 * optional card terminal dialog, PaymentProcess or processChargeAccount, cash drawer, change
 * popup, visit count, receipt, history log, then navigation through finalReturnOption. Click
 * handlers on both grids turn plain clicks into selection toggles, so several rows can be chosen
 * without modifier keys.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Model;
using System.ComponentModel;
using System.IO.Ports;
using MainModule.Drop;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyal : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Rebuilds gridItems, the detail rows shown in grdDetails, from the invoices currently
        /// selected in grdInventory. Each selected invoice adds its slip items in SerialNo order,
        /// and an empty selection leaves the details empty. Every row also carries its invoice's
        /// Balance and RemainPieces, so all items of one invoice repeat the same invoice totals.
        /// </summary>
        private void showDetails()
        {
            try
            {
                // Clearing first means a smaller selection drops the rows of invoices that are no
                // longer selected, instead of accumulating rows across calls.
                gridItems.Clear();
                if (grdInventory.SelectedItems.Count > 0)
                {
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice p = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        string invoiceGuid = p.InvoiceGuid.ToString();
                        // Invoice IDs are compared as strings on both sides, so a slip item
                        // matches only when its InvoiceID renders the same text as the grid row's
                        // InvoiceGuid.
                        var selectedSlipItems = slipItems.OrderBy(item => item.SerialNo).Where(item => item.InvoiceID.ToString() == invoiceGuid);
                        if (selectedSlipItems.Count() > 0)
                        {
                            foreach (SlipItem i2 in selectedSlipItems)
                            {
                                GridItem grdItem = new GridItem();
                                grdItem.ItemID = i2.ID;
                                grdItem.ItemCode = i2.ItemCode;
                                // The trailing newline puts the option summary, appended further
                                // down, on its own line below the item description.
                                grdItem.Description = i2.ItemDescription + Environment.NewLine;
                                // Both branches build the same text, "R/R" from RemainPieces; for
                                // RemainPieces 3 the column shows "3/3" whatever the length of
                                // Pieces.
                                if (i2.Pieces.ToString().Length == 1) grdItem.Pieces = i2.RemainPieces.ToString() + "/" + i2.RemainPieces.ToString();
                                else grdItem.Pieces = i2.RemainPieces.ToString() + "/" + i2.RemainPieces.ToString();
                                grdItem.Quantity = i2.RemainPieces.ToString();
                                grdItem.InvoiceNo = i2.InvoiceNo;
                                grdItem.Kinds = getCurrentGroupCode(i2.GroupID);
                                grdItem.InvoiceID = i2.InvoiceID;
                                grdItem.InvoiceBalance = p.Balance;
                                grdItem.InvoiceRemainPieces = p.RemainPieces;
                                // This branch runs only when SubtotalAL is below -9999999, and it
                                // applies Payment first to FinalPrice and then carries any excess
                                // to SubtotalAL. Otherwise the price is FinalPrice minus Payment,
                                // formatted with two decimals in the invariant culture and
                                // left-padded to 8. For example, 12.50 - 5.00 gives "    7.50",
                                // and an overpaid item shows a negative amount.
                                if (i2.SubtotalAL < -9999999)
                                {
                                    string strFinalPrice = "";
                                    string strSubtotalAL = "";
                                    decimal remainder = 0.00M;

                                    // Worked example: FinalPrice 12.50 with Payment 20.00 gives a
                                    // first line of "    0.00" and a remainder of 7.50; with
                                    // Payment 5.00 the first line is "    7.50" and the remainder
                                    // is 0.
                                    if (i2.Payment >= i2.FinalPrice)
                                    {
                                        strFinalPrice = "0.00".PadLeft(8);
                                        remainder = i2.Payment - i2.FinalPrice;
                                    }
                                    else
                                    {
                                        strFinalPrice = (i2.FinalPrice - i2.Payment).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);
                                        remainder = 0.00M;
                                    }

                                    // With a remainder of 7.50 and SubtotalAL below -9999999, this
                                    // test passes and strSubtotalAL becomes "0.00" padded to 8.
                                    if (remainder >= i2.SubtotalAL)
                                    {
                                        strSubtotalAL = "0.00".PadLeft(8);
                                        remainder = remainder - i2.SubtotalAL;
                                    }
                                    else
                                    {
                                        strSubtotalAL = (i2.SubtotalAL - remainder).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                                        remainder = 0.00M;
                                    }
                                    // PadLeft(8) on "A:" plus an 8-character string adds nothing,
                                    // so the second line is 10 characters, such as "A:    0.00",
                                    // while the first line is padded to 8.
                                    grdItem.Price = strFinalPrice + "\n" + ("A:" + strSubtotalAL).PadLeft(8);
                                }
                                else grdItem.Price = (i2.FinalPrice - i2.Payment).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);

                                // Each option is appended as "quantity description", plus a
                                // bracketed, trimmed comment when Comment is not empty; a null
                                // list adds nothing after the description's newline.
                                if (i2.listSlipItemOptions != null)
                                {
                                    int i3 = 0;
                                    string strOptions = "";

                                    foreach (var itemOption in i2.listSlipItemOptions)
                                    {
                                        int len1, len2;
                                        // Only the text after the last '\n' counts toward
                                        // wrapping, so each new line gets its own 20-character
                                        // budget.
                                        string sLast = strOptions.Split('\n').LastOrDefault();
                                        int maxLen = 20;
                                        // len1 and len2 count how many 20-character blocks the
                                        // current line fills before and after adding the option,
                                        // and crossing into a new block starts a new line.
                                        // Example: a last line of "2 Starch" (8 chars) plus ",
                                        // 1Extra Crease" measures 23, so len2 is 1, len1 is 0, and
                                        // the option goes on a new line. The measured text leaves
                                        // out the space after the quantity and uses the untrimmed
                                        // comment, so it can differ slightly from the text
                                        // actually appended.
                                        len1 = sLast.Length / maxLen;
                                        if (itemOption.Comment == "") len2 = (sLast + ", " + itemOption.Quantity.ToString() + itemOption.Description).Length / maxLen;
                                        else len2 = (sLast + ", " + itemOption.Quantity.ToString() + itemOption.Description + "[" + itemOption.Comment + "]").Length / maxLen;

                                        string optionComment;
                                        if (itemOption.Comment == "") optionComment = itemOption.Description;
                                        else optionComment = itemOption.Description + "[" + itemOption.Comment.Trim() + "]";

                                        // The first option gets no separator; each later one is
                                        // joined with ", " or with Environment.NewLine, depending
                                        // on the wrap test above.
                                        if (i3 == 0) strOptions = itemOption.Quantity.ToString() + " " + optionComment;
                                        else if (len2 > len1) strOptions = strOptions + Environment.NewLine + itemOption.Quantity.ToString() + " " + optionComment;
                                        else strOptions = strOptions + ", " + itemOption.Quantity.ToString() + " " + optionComment;
                                        i3++;
                                    }
                                    grdItem.Description = grdItem.Description + strOptions;
                                }
                                gridItems.Add(grdItem);
                            }
                        }
                    }
                }
                // Every detail row is selected after each rebuild, so all listed items start out
                // selected and the detail grid's click handler can then toggle single rows off.
                grdDetails.SelectAll();
            }
            catch (Exception ex)
            {
                // Errors are written to the log file and shown on screen. The message reads
                // showDetails() in all three detail builders, so a log line does not tell which of
                // them ran.
                GlobalModules.writeMessageToFile(" Pickup - showDetails() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - showDetails() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the same detail rows as showDetails, with the same invoice filtering, price and
        /// option rules. It differs in laying out the pieces column on two lines and in not
        /// assigning ItemCode.
        /// </summary>
        private void showDetails_2016_0424()
        {
            try
            {
                gridItems.Clear();
                if (grdInventory.SelectedItems.Count > 0)
                {                    
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice p = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        string invoiceGuid = p.InvoiceGuid.ToString();
                        var selectedSlipItems = slipItems.OrderBy(item => item.SerialNo).Where(item => item.InvoiceID.ToString() == invoiceGuid);
                        if (selectedSlipItems.Count() > 0)
                        {
                            foreach (SlipItem i2 in selectedSlipItems)
                            {
                                GridItem grdItem = new GridItem();
                                grdItem.ItemID = i2.ID;
                                grdItem.Description = i2.ItemDescription + Environment.NewLine;
                                // The pieces text puts Pieces on the first line and "R/R" from
                                // RemainPieces on the second; a single-digit Pieces gets one
                                // leading space, longer values get two. Example: Pieces 3 and
                                // RemainPieces 2 give " 3\n2/2".
                                if (i2.Pieces.ToString().Length == 1) grdItem.Pieces = " " + i2.Pieces.ToString() + "\n" + i2.RemainPieces.ToString() + "/" + i2.RemainPieces.ToString();
                                else grdItem.Pieces = "  " + i2.Pieces.ToString() + "\n" + i2.RemainPieces.ToString() + "/" + i2.RemainPieces.ToString();                                
                                grdItem.Quantity = i2.RemainPieces.ToString();
                                grdItem.InvoiceNo = i2.InvoiceNo;
                                grdItem.Kinds = getCurrentGroupCode(i2.GroupID);
                                grdItem.InvoiceID = i2.InvoiceID;
                                grdItem.InvoiceBalance = p.Balance;
                                grdItem.InvoiceRemainPieces = p.RemainPieces;
                                // Payment is split over FinalPrice and then SubtotalAL exactly as
                                // in showDetails; the split is taken only when SubtotalAL is below
                                // -9999999.
                                if (i2.SubtotalAL < -9999999)
                                {
                                    string strFinalPrice = "";
                                    string strSubtotalAL = "";
                                    decimal remainder = 0.00M;

                                    if (i2.Payment >= i2.FinalPrice)
                                    {
                                        strFinalPrice = "0.00".PadLeft(8);
                                        remainder = i2.Payment - i2.FinalPrice;
                                    }
                                    else
                                    {
                                        strFinalPrice = (i2.FinalPrice - i2.Payment).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);
                                        remainder = 0.00M;
                                    }

                                    if (remainder >= i2.SubtotalAL)
                                    {
                                        strSubtotalAL = "0.00".PadLeft(8);
                                        remainder = remainder - i2.SubtotalAL;
                                    }
                                    else
                                    {
                                        strSubtotalAL = (i2.SubtotalAL - remainder).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                                        remainder = 0.00M;
                                    }
                                    grdItem.Price = strFinalPrice + "\n" + ("A:" + strSubtotalAL).PadLeft(8);
                                }
                                else grdItem.Price = (i2.FinalPrice - i2.Payment).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);
                                
                                // Options are joined and wrapped at 20-character blocks by the
                                // same rule as in showDetails.
                                if(i2.listSlipItemOptions != null)
                                {
                                    int i3 = 0;
                                    string strOptions = "";

                                    foreach (var itemOption in i2.listSlipItemOptions)
                                    {
                                        int len1, len2;
                                        string sLast = strOptions.Split('\n').LastOrDefault();
                                        int maxLen = 20;
                                        len1 = sLast.Length / maxLen;
                                        if (itemOption.Comment == "") len2 = (sLast + ", " + itemOption.Quantity.ToString() + itemOption.Description).Length / maxLen;
                                        else len2 = (sLast + ", " + itemOption.Quantity.ToString() + itemOption.Description + "[" + itemOption.Comment + "]").Length / maxLen;

                                        string optionComment;
                                        if (itemOption.Comment == "") optionComment = itemOption.Description;
                                        else optionComment = itemOption.Description + "[" + itemOption.Comment.Trim() + "]";

                                        if (i3 == 0) strOptions = itemOption.Quantity.ToString() + " " + optionComment;
                                        else if (len2 > len1) strOptions = strOptions + Environment.NewLine + itemOption.Quantity.ToString() + " " + optionComment;
                                        else strOptions = strOptions + ", " + itemOption.Quantity.ToString() + " " + optionComment;
                                        i3++;
                                    }
                                    grdItem.Description = grdItem.Description + strOptions;                                    
                                }
                                gridItems.Add(grdItem);
                            }
                        }
                    }
                }
                grdDetails.SelectAll();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - showDetails() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - showDetails() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds detail rows with the same steps and layout as the builder above it: two-line
        /// pieces text, no ItemCode, and showDetails' price and option formatting.
        /// </summary>
        private void showDetails_2016_0423()
        {
            try
            {
                gridItems.Clear();
                if (grdInventory.SelectedItems.Count > 0)
                {
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice p = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        string invoiceGuid = p.InvoiceGuid.ToString();
                        var selectedSlipItems = slipItems.OrderBy(item => item.SerialNo).Where(item => item.InvoiceID.ToString() == invoiceGuid);
                        if (selectedSlipItems.Count() > 0)
                        {
                            foreach (SlipItem i2 in selectedSlipItems)
                            {
                                GridItem grdItem = new GridItem();
                                grdItem.ItemID = i2.ID;
                                grdItem.Description = i2.ItemDescription + Environment.NewLine;
                                // Example: Pieces 12 and RemainPieces 12 give "  12\n12/12", with
                                // two leading spaces for the two-digit count.
                                if (i2.Pieces.ToString().Length == 1) grdItem.Pieces = " " + i2.Pieces.ToString() + "\n" + i2.RemainPieces.ToString() + "/" + i2.RemainPieces.ToString();
                                else grdItem.Pieces = "  " + i2.Pieces.ToString() + "\n" + i2.RemainPieces.ToString() + "/" + i2.RemainPieces.ToString();

                                grdItem.Quantity = i2.RemainPieces.ToString();
                                grdItem.InvoiceNo = i2.InvoiceNo;
                                grdItem.Kinds = getCurrentGroupCode(i2.GroupID);
                                grdItem.InvoiceID = i2.InvoiceID;
                                grdItem.InvoiceBalance = p.Balance;
                                grdItem.InvoiceRemainPieces = p.RemainPieces;
                                if (i2.SubtotalAL < -9999999)
                                {
                                    string strFinalPrice = "";
                                    string strSubtotalAL = "";
                                    decimal remainder = 0.00M;

                                    if (i2.Payment >= i2.FinalPrice)
                                    {
                                        strFinalPrice = "0.00".PadLeft(8);
                                        remainder = i2.Payment - i2.FinalPrice;
                                    }
                                    else
                                    {
                                        strFinalPrice = (i2.FinalPrice - i2.Payment).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);
                                        remainder = 0.00M;
                                    }

                                    if (remainder >= i2.SubtotalAL)
                                    {
                                        strSubtotalAL = "0.00".PadLeft(8);
                                        remainder = remainder - i2.SubtotalAL;
                                    }
                                    else
                                    {
                                        strSubtotalAL = (i2.SubtotalAL - remainder).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                                        remainder = 0.00M;
                                    }
                                    grdItem.Price = strFinalPrice + "\n" + ("A:" + strSubtotalAL).PadLeft(8);
                                }
                                else grdItem.Price = (i2.FinalPrice - i2.Payment).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);

                                if (i2.listSlipItemOptions != null)
                                {
                                    int i3 = 0;
                                    string strOptions = "";

                                    foreach (var itemOption in i2.listSlipItemOptions)
                                    {
                                        int len1, len2;
                                        string sLast = strOptions.Split('\n').LastOrDefault();
                                        int maxLen = 20;
                                        len1 = sLast.Length / maxLen;
                                        if (itemOption.Comment == "") len2 = (sLast + ", " + itemOption.Quantity.ToString() + itemOption.Description).Length / maxLen;
                                        else len2 = (sLast + ", " + itemOption.Quantity.ToString() + itemOption.Description + "[" + itemOption.Comment + "]").Length / maxLen;

                                        string optionComment;
                                        if (itemOption.Comment == "") optionComment = itemOption.Description;
                                        else optionComment = itemOption.Description + "[" + itemOption.Comment.Trim() + "]";

                                        if (i3 == 0) strOptions = itemOption.Quantity.ToString() + " " + optionComment;
                                        else if (len2 > len1) strOptions = strOptions + Environment.NewLine + itemOption.Quantity.ToString() + " " + optionComment;
                                        else strOptions = strOptions + ", " + itemOption.Quantity.ToString() + " " + optionComment;
                                        i3++;
                                    }
                                    grdItem.Description = grdItem.Description + strOptions;
                                }
                                gridItems.Add(grdItem);
                            }
                        }
                    }
                }
                grdDetails.SelectAll();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - showDetails() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - showDetails() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps a numeric group ID to the one-letter Kinds code shown in the detail grid. IDs 1 to
        /// 5 map to D, L, A, P and O, and any other value, including 0 or negatives, returns the
        /// default "D".
        /// </summary>
        private string getCurrentGroupCode(int parGroupID)
        {
            string code = "D";
            try
            {
                switch (parGroupID)
                {
                    case 1:
                        code = "D";
                        break;
                    case 2:
                        code = "L";
                        break;
                    case 3:
                        code = "A";
                        break;
                    case 4:
                        code = "P";
                        break;
                    case 5:
                        code = "O";
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - getCurrentGroupCode() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - getCurrentGroupCode() : " + ex.Message.ToString());
            }
            return code;
        }

        /// <summary>
        /// Lets a plain click toggle one detail row's selection without clearing the others. When
        /// Control is held, the handler does nothing and the grid's own Ctrl-click selection
        /// applies.
        /// </summary>
        private void grdDetails_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // TryFindFromPoint gives null for clicks outside a row, such as on the header or
                // in empty space, and those clicks reach the grid unchanged.
                var row = Common.CommonModule.TryFindFromPoint<DataGridRow>(grdDetails, e.GetPosition(grdDetails));
                ModifierKeys keyboard = Keyboard.PrimaryDevice.Modifiers;
                if (row != null && ((keyboard & ModifierKeys.Control) == 0) && ((keyboard & ModifierKeys.Control) == 0))
                {
                    row.IsSelected = !row.IsSelected;
                    // Marking the preview event handled keeps the grid's default left-click
                    // handling from running, since that handling would replace the selection with
                    // the clicked row alone.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdDetails_PreviewMouseLeftButtonDown() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - grdDetails_PreviewMouseLeftButtonDown() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Gives the invoice grid the same plain-click toggle; the selection built here is what
        /// showDetails expands and what btnPay_Click checks before paying.
        /// </summary>
        private void grdInventory_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var row = Common.CommonModule.TryFindFromPoint<DataGridRow>(grdInventory, e.GetPosition(grdInventory));
                ModifierKeys keyboard = Keyboard.PrimaryDevice.Modifiers;
                if (row != null && ((keyboard & ModifierKeys.Control) == 0) && ((keyboard & ModifierKeys.Control) == 0))
                {
                    row.IsSelected = !row.IsSelected;
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdInventory_PreviewMouseLeftButtonDown() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - grdInventory_PreviewMouseLeftButtonDown() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The digit or point comes from the button name after its first three characters and is
        /// appended to txtPay. The whole txtPay text is then parsed into whichever amount
        /// Page_Cursor selects.
        /// </summary>
        private void NumberPad_Clicked(object sender, RoutedEventArgs e)
        {
            string parButtonName = (sender as Button).Name.Substring(3);

            // A button whose name ends in P adds the decimal point: an empty entry becomes "0."
            // and a second point is ignored, so "12", then P, then 5 yields "12.5".
            if (parButtonName == "P")
            {
                parButtonName = ".";
                if (txtPay.Text == "") txtPay.Text = "0.";
                else if (!txtPay.Text.Contains(".")) txtPay.Text = txtPay.Text + ".";
            }
            else
                txtPay.Text = txtPay.Text + parButtonName;

            // Page_Cursor picks the target: 1 cash, 2 card, 3 check, 10 discount; any other value
            // only changes txtPay. Example: "12.5" with cursor 1 sets Page_Cash to 12.5 and
            // lblCash to 12.50 in currency format. Convert.ToDecimal parses using the current
            // culture.
            switch (Page_Cursor)
            {
                case 1:
                    Page_Cash = Convert.ToDecimal(txtPay.Text);
                    lblCash.Text = String.Format("{0:C2}", Page_Cash);
                    break;
                case 2:
                    Page_Card = Convert.ToDecimal(txtPay.Text);
                    lblCard.Text = String.Format("{0:C2}", Page_Card);
                    break;
                case 3:
                    Page_Check = Convert.ToDecimal(txtPay.Text);
                    lblCheck.Text = String.Format("{0:C2}", Page_Check);
                    break;
                case 10:
                    Page_Discount = Convert.ToDecimal(txtPay.Text);
                    // The discount is shown as a plain decimal, not in currency format.
                    txtDiscount.Text = Page_Discount.ToString();
                    break;
            }
        }

        /// <summary>
        /// Clears txtPay and zeroes only the amount under Page_Cursor, leaving the other payment
        /// amounts as entered; for any other cursor value nothing changes, txtPay included.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            switch (Page_Cursor)
            {
                case 1:
                    txtPay.Text = "";
                    Page_Cash = 0.00M;
                    lblCash.Text = String.Format("{0:C2}", Page_Cash);
                    break;
                case 2:
                    txtPay.Text = "";
                    Page_Card = 0.00M;
                    lblCard.Text = String.Format("{0:C2}", Page_Card);
                    break;
                case 3:
                    txtPay.Text = "";
                    Page_Check = 0.00M;
                    lblCheck.Text = String.Format("{0:C2}", Page_Check);
                    break;
                case 10:
                    txtPay.Text = "";
                    Page_Discount = 0.00M;
                    // The discount display resets to "0", the same plain format used when a
                    // discount is typed.
                    txtDiscount.Text = "0";
                    break;
            }
        }

        private void checkNadjustDiscount() {
        }

        private void payButtonClicked() {
        }

        /// <summary>
        /// Pay flow: check the selection and payment type, net negative amounts against other
        /// tenders, and run the card terminal dialog when integrated card processing applies. Then
        /// it posts the payment or the charge account, opens the drawer, shows change, counts the
        /// visit, prints, logs and leaves the screen.
        /// </summary>
        private void btnPay_Click(object sender, RoutedEventArgs e)
        {
            // Recomputed first so that Page_boWashFold matches the current detail rows when the
            // payment runs.
            checkWashNFold();
            // With no invoice selected, the click does nothing and shows no message.
            if (grdInventory.SelectedItems.Count == 0)
                return;

            decimal total = 0.00M;
            // A payment type must be toggled only when something is owed; a zero or negative
            // Page_AmountDue can be paid with no type selected.
            if (btnCard.IsChecked == false && btnCash.IsChecked == false && btnCheck.IsChecked == false && btnCharge.IsChecked == false && Page_AmountDue > 0.00M) {
                dlgOK d = new dlgOK();
                d.StrInformation = "PLease select payment type first!";
                d.ShowDialog();
                return;
            }

            // A negative cash amount is moved into card first, or else into check, so that tender
            // absorbs it. Example: cash -5.00 and card 30.00 become cash 0 and card 25.00. A
            // negative card amount is then moved into cash or check the same way; a negative
            // amount with no positive tender to absorb it stays as it is.
            if (Page_Cash < 0.00M && Page_Card > 0.00M)
            {
                Page_Card += Page_Cash;
                Page_Cash = 0.00M;
            }
            else if (Page_Cash < 0.00M && Page_Check > 0.00M)
            {
                Page_Check += Page_Cash;
                Page_Cash = 0.00M;
            }
            if (Page_Card < 0.00M && Page_Cash > 0.00M)
            {
                Page_Cash += Page_Card;
                Page_Card = 0.00M;
            }
            else if (Page_Card < 0.00M && Page_Check > 0.00M)
            {
                Page_Check += Page_Card;
                Page_Card = 0.00M;
            }

            // The total passed to payment includes Page_Charge, while the paid-versus-due
            // comparisons below use only cash, card and check.
            total = Page_Cash + Page_Check + Page_Card + Page_Charge;
            // Integrated card processing runs only with a positive card amount and CCIntegration
            // "1". Without the EDC license, the click stops before anything is posted.
            if (Page_Card > 0.00M && Common.SettingInfo.CCIntegration == "1") {                
                if (MainModule.Common.Options.edcLicense == false) {
                    MainModule.Common.dlgOK d = new MainModule.Common.dlgOK();
                    d.StrInformation = "EDC License is not registered.";
                    d.ShowDialog();
                    return;
                }
                // Only SP30CommType "1" opens the terminal dialog; with other values the code goes
                // on to posting with no card dialog.
                if (Common.SettingInfo.SP30CommType == "1")
                {
                    dlgPaymentSP30 dlg = new dlgPaymentSP30();
                    dlg.TokenNo = tokenNo;
                    dlg.CustomerProfileId = customerProfileId;
                    dlg.CustomerPaymentProfileId = customerPaymentProfileId;
                    dlg.CustomerShippingProfileID = customerShippingProfileID;
                    dlg.CardExpDate = cardExpDate;
                    // The amount is lblCard's text minus its first character, which assumes a
                    // one-character currency symbol from the {0:C2} format; for example, "$25.00"
                    // becomes "25.00".
                    dlg.Total = lblCard.Text.Substring(1);
                    dlg.PickupAmt = 0.00M;
                    dlg.PrepayOrPickup = 2;
                    dlg.CustomerName = customer.LastName + ", " + customer.FirstName;
                    dlg.CustomerID = customerID;
                    dlg.AccountInfo = "";
                    dlg.AddressZipcode = "";
                    dlg.InvoiceNos = getInvoiceNos();
                    dlg.ShowDialog();
                    // Any dialog result other than OK ends the click without posting anything.
                    if (dlg.DialogResult != System.Windows.Forms.DialogResult.OK) return;
                }
            }

            try
            {
                // lblTotalPcs is expected to read "a/b". When both charge-account tests fail and
                // the label has no '/', s[1] throws and the catch below reports it.
                string[] s = lblTotalPcs.Content.ToString().Split(new char[] { '/' });
                // The second character of StrCustomerInfo selects charge handling: "1" charges the
                // customer's account, and "2" charges a group account when groupAccountID is
                // positive. Both apply only when no cash, card or check was entered. A
                // StrCustomerInfo shorter than two characters throws.
                if (StrCustomerInfo.Substring(1, 1) == "1" && (Page_Cash + Page_Card + Page_Check) == 0.00M) processChargeAccount(1);
                else if (StrCustomerInfo.Substring(1, 1) == "2" && groupAccountID > 0 && (Page_Cash + Page_Card + Page_Check) == 0.00M) processChargeAccount(2);
                else if (s[0].Trim() == s[1].Trim())
                {
                    if ((Page_Cash + Page_Card + Page_Check) >= (Page_AmountDue - Page_Discount))
                    {
                        PaymentProcess(Page_AmountDue, total, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                    }
                    else if ((Page_Cash + Page_Card + Page_Check) < Page_AmountDue)
                    {
                        PaymentProcess(Page_AmountDue, total, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                    }
                }
                else
                {
                    if ((Page_Cash + Page_Card + Page_Check) >= Page_AmountDue)
                    {
                        PaymentProcess(Page_AmountDue, total, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                    }
                    else if ((Page_Cash + Page_Card + Page_Check) < Page_AmountDue)
                    {
                        PaymentProcess(Page_AmountDue, total, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                    }
                }                

                // A drop picture is taken only when the WebCamera option is 1 and cameraExist
                // reports a camera.
                if (Common.Options.WebCamera == 1 && cameraExist())
                {
                    takeDropPicture();
                }

                // drawer open
                if (Page_AmountDue > 0) {
                    // The drawer opens only when something was owed. It goes to the employee cash
                    // drawer printer when REmployeeCashdrawer is 1 and password checking is on;
                    // otherwise it goes to the receipt printer.
                    string escSerial = "";
                    escSerial += RawPrinterHelper.escDrawer;
                    if (MainModule.Common.Options.REmployeeCashdrawer == 1 && MainModule.Common.SettingInfo.checkPassword) {
                        RawPrinterHelper.SendStringToPrinter(MainModule.Common.SettingInfo.EmployeeCashdrawer, escSerial);
                    }
                    else {
                        RawPrinterHelper.SendStringToPrinter(PrinterName, escSerial);
                    }
                }

                // Change is cash minus the share cash had to cover: the amount due, less card,
                // check and credit, less discount. Example: due 40.00, card 10.00 and discount
                // 5.00 leave 25.00 for cash, so cash of 30.00 gives 5.00 change. The popup appears
                // only for return screen 0; other settings pass the same figure to the return
                // dialog.
                if (Page_Cash > ((Page_AmountDue - Page_Card - Page_Check - Page_Credit) - Page_Discount) && MainModule.Common.Options.RPickupReturnScreen == 0)
                {
                    Common.dlgOK dlgOK = new Common.dlgOK();
                    dlgOK.StrInformation = "Change : $" + (Page_Cash - ((Page_AmountDue - Page_Card - Page_Check - Page_Credit) - Page_Discount)).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    dlgOK.ShowDialog();
                }

                
                // Visits are counted only for pickups with something owed and a CouponCountMethod
                // other than "0".
                if (Page_AmountDue > 0.00M && Common.Options.CouponCountMethod != "0") updateCustomerVisitTimes();

                if (chkAutoReceipt.IsChecked == true) printReceipt();

                // The history line records the amount, cash, card, check and charge labels, each
                // padded to 8, plus the customer ID and name; no separator comes before the charge
                // label.
                GlobalModules.writeHistoryToFile(20, "Pickup  - Total : " + lblAmount.Text.PadLeft(8) + " => " + lblCash.Text.PadLeft(8) + " / " + lblCard.Text.PadLeft(8) + " / " + lblCheck.Text.PadLeft(8) + lblCharge.Text.ToString().PadLeft(8) + " " + CustomerID.ToString() + " : " + CustomerName);
                GlobalModules.writeCustomerID(customer.ID.ToString(), 2);

                // Runs after every Page_ amount is final, because the return dialog shows change
                // computed from them.
                finalReturnOption();
                return;
            }
            catch (Exception ex)
            {
                // This catch shows the full exception and writes nothing to the log file. Steps
                // after the failing one, including navigation, are skipped, so the user stays on
                // the pickup page.
                MessageBox.Show(" r - pickup - Pay_Clicked - " + ex.ToString());
            }
            return;
        }        

        /// <summary>
        /// Builds one raw printer string from RawPrinterHelper control sequences and sends it to
        /// PrinterName. The string holds a centered business header, the right-aligned date and
        /// time, the name, invoice and amount lines, and then a feed and cut.
        /// </summary>
        private void printReceipt()
        {
            string space1 = "     ";
            string space2 = "     ";
            string text = "";
            text = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + Common.BusinessInfo.BusinessName.ToUpper() + "\n";
            text += RawPrinterHelper.escBigCharOff + Common.BusinessInfo.PhoneNo + "\n";
            text += RawPrinterHelper.escBigCharOff + Common.BusinessInfo.Address + "\n" + Common.BusinessInfo.City + " " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode + "\n";
            text += "\n";                
            // The date and time use the current culture's short date and long time patterns.
            text += RawPrinterHelper.escClear + RawPrinterHelper.escRight + string.Format("{0:d}", System.DateTime.Now) + " " + string.Format("{0:T}", System.DateTime.Now) + space2 + "\n\n";
            text += RawPrinterHelper.escLeft + space1 + "Name         : " + lblName.Content.ToString() + "\n";
            text += RawPrinterHelper.escLeft + space1 + "Invoice No   : " + strInvoiceNos.TrimStart() + "\n";
            // The amount received counts cash, card and check only, leaving out charge and credit,
            // and it is the amount tendered before any change.
            text += RawPrinterHelper.escLeft + space1 + "Amount Recvd : $" + (Page_Cash + Page_Card + Page_Check).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "\n\n";
            text += RawPrinterHelper.escCenter + "Thank you for your business.\n";
            text += "\n\n\n\n";
            text += RawPrinterHelper.escCutPaperAfterFeed;
            text += "\n\n\n";
            RawPrinterHelper.PrintString(PrinterName, text);
        }        

        /// <summary>
        /// After a payment, goes back to pickup search for the same customer when
        /// RPickupReturnScreen is 0; otherwise it shows the return dialog. Choice 0 leads to the
        /// main screen and choice 1 to a new drop-off for this customer, while any result other
        /// than OK leaves the user on this page.
        /// </summary>
        private void finalReturnOption() {
            try
            {
                /*  return option = 0 : Return to pickup search*/
                if (Common.Options.RPickupReturnScreen == 0)
                {
                    PickupSearch parPage = new PickupSearch();
                    parPage.Page_SameCustomerID = customerID;
                    Common.GlobalModules.JumpToWindow(this, parPage);
                }
                /* return option = 1 : Show popup and set up customScreen1/2/3 setting */
                else
                {
                    dlgPickupReturnRoyal dlg = new dlgPickupReturnRoyal();
                    dlg.InvoiceNos = strInvoiceNos;
                    dlg.CustomerName = lblName.Content.ToString();
                    dlg.CustomerID = customerID;
                    dlg.TotalAmount = Page_AmountDue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    // Uses the same change formula as btnPay_Click; when cash does not cover its
                    // share, the value is negative.
                    dlg.DisplayChange = (Page_Cash - ((Page_AmountDue - Page_Card - Page_Check - Page_Credit) - Page_Discount)).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    dlg.ShowDialog();
                    if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        if (dlg.ButtonChoice == 0)
                        {                        
                            if (Common.SettingInfo.checkPassword)
                            { 
                                dlg.Dispose(); 
                                Common.GlobalModules.JumpToWindow<MainR>(this); 
                            }
                            else
                            { 
                                dlg.Dispose(); 
                                Common.GlobalModules.JumpToWindow<MainR>(this); 
                            }
                        }
                        else if (dlg.ButtonChoice == 1)
                        {  
                            dlg.Dispose();
                            // CustomerID goes through Convert.ToInt32, so a non-numeric value
                            // throws and the catch below shows it.
                            MainModule.Royal.Drop.DropOffRoyal page = new MainModule.Royal.Drop.DropOffRoyal(Convert.ToInt32(CustomerID));
                            GlobalModules.JumpToWindow(this, page); 
                        }
                    }
                }
            }
            catch (Exception e) { MessageBox.Show(e.ToString()); }
        }

        /// <summary>
        /// Sets Page_boWashFold when a detail row has ItemCode "W". It scans rows in order and
        /// stops at the first row whose description contains FREE in any letter case, keeping
        /// whatever was found before that row. So W then FREE gives true, while FREE then W gives
        /// false.
        /// </summary>
        private void checkWashNFold()
        {
            try
            {
                // Reset first so a flag from an earlier selection never carries over.
                Page_boWashFold = false;
                for (int i = 0; i < gridItems.Count; i++)
                {
                    if (gridItems[i].Description.ToUpper().Contains("FREE")) return;
                    if (gridItems[i].ItemCode == "W") Page_boWashFold = true;
                }
            }
            catch (Exception e) { MessageBox.Show(e.ToString()); }
        }
    }
}
