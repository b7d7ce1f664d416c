/*
 * Builds the pickup detail grid from the invoices selected in grdInventory and runs the pay screen
 * of the pickup control. The showDetails methods clear gridItems, gather each selected invoice's
 * slip items in serial-number order, format pieces, balance and option text per item, then select
 * every resulting row in grdDetails. The number pad and clear button edit txtPay and copy its
 * parsed value into whichever shared Page_ amount Page_Cursor points at. btnPay_Click reads those
 * amounts, validates them, may run the card terminal dialog, records the payment, then handles the
 * drawer, change, receipt and logs.
 */
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyalTwo : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Rebuilds gridItems with one GridItem per slip item of every invoice selected in
        /// grdInventory, in selection order and then by SerialNo within each invoice. Each row also
        /// copies invoice-level balance, credit, pieces and drop date from its GridPickupInvoice,
        /// so the detail grid carries invoice totals alongside item data.
        /// </summary>
        private void showDetails()
        {
            try
            {
                // Clearing first makes each call a full rebuild, so with no invoice selected the
                // grid is left empty, and grdDetails.SelectAll then has nothing to select.
                gridItems.Clear();

                if (grdInventory.SelectedItems.Count > 0)
                {
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        // Every selected row must be a GridPickupInvoice; any other item throws an
                        // InvalidCastException, which the catch below logs and shows, leaving
                        // gridItems with only the rows added so far.
                        GridPickupInvoice selectedInvoice = (GridPickupInvoice)grdInventory.SelectedItems[i];

                        string invoiceGuid = selectedInvoice.InvoiceGuid.ToString();

                        // The query is deferred, so the sort over all slipItems runs again for
                        // each selected invoice and again for both the Count() and the foreach
                        // below.
                        var rsltSlip = from SlipItem item in slipItems orderby item.SerialNo select item;

                        // Items are matched to the invoice by comparing GUID strings, so an item
                        // whose InvoiceID differs from InvoiceGuid is never shown.
                        var innerRslt = rsltSlip.Where(item => item.InvoiceID.ToString() == invoiceGuid);

                        if (innerRslt.Count() > 0)
                        {
                            foreach (var it in innerRslt)
                            {
                                GridItem p = new GridItem();

                                p.ItemID = it.ID;
                                p.ItemCode = it.ItemCode;
                                p.Description = it.ItemDescription + Environment.NewLine;
                                if (it.Pieces.ToString().Length == 1)
                                {
                                    // Pieces shows the remaining count on both sides of the slash,
                                    // so RemainPieces 3 gives "3/3".
                                    p.Pieces = it.RemainPieces.ToString() + "/" + it.RemainPieces.ToString();
                                }
                                else
                                {
                                    p.Pieces = it.RemainPieces.ToString() + "/" + it.RemainPieces.ToString();
                                }
                                p.Quantity = it.RemainPieces.ToString();
                                p.InvoiceNo = it.InvoiceNo;
                                // Kinds is the one-letter group code from getCurrentGroupCode,
                                // which falls back to "D" for an unknown GroupID.
                                p.Kinds = getCurrentGroupCode(it.GroupID);
                                p.InvoiceID = it.InvoiceID;
                                p.InvoiceBalance = selectedInvoice.Balance;
                                p.InvoiceRemainPieces = selectedInvoice.RemainPieces;

                                // Only this method fills InvoiceCredit, InvoiceTotalPieces,
                                // InvoiceDropDate and ItemCode; showDetails_2016_0424 and
                                // showDetails_2016_0423 leave them at their defaults.
                                p.InvoiceCredit = selectedInvoice.Credit;
                                p.InvoiceTotalPieces = selectedInvoice.PiecesRemaining;
                                p.InvoiceDropDate = selectedInvoice.DropDateDueDate;

                                // Price becomes two lines here: the item balance, then an "A:"
                                // line for SubtotalAL. Any payment left over after the item price
                                // is carried into the second line.
                                if (it.SubtotalAL < -9999999)
                                {
                                    string p1 = "", p2 = "";
                                    decimal payment_amt = 0;
                                    // Example: FinalPrice 20.00 and Payment 25.00 give p1 "0.00"
                                    // padded to 8 characters and carry 5.00 forward; Payment 15.00
                                    // gives p1 "5.00" padded and carries nothing.
                                    if (it.Payment >= it.FinalPrice)
                                    {
                                        p1 = "0.00".PadLeft(8);
                                        payment_amt = it.Payment - it.FinalPrice;
                                    }
                                    else
                                    {
                                        p1 = (it.FinalPrice - it.Payment).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                                        payment_amt = 0;
                                    }
                                    // The carried amount is applied to SubtotalAL the same way: if
                                    // it covers SubtotalAL the line reads 0.00 and the rest
                                    // carries on, otherwise the difference is shown.
                                    if (payment_amt >= it.SubtotalAL)
                                    {
                                        p2 = "0.00".PadLeft(8);
                                        payment_amt = payment_amt - it.SubtotalAL;
                                    }
                                    else
                                    {
                                        p2 = (it.SubtotalAL - payment_amt).ToString("0.00", CultureInfo.InvariantCulture);
                                        payment_amt = 0;
                                    }
                                    // The "A:" prefix is added before padding, so the second line
                                    // is right-aligned with the prefix included and lines up under
                                    // p1 only while both fit in 8 characters.
                                    p.Price = p1 + "\n" + ("A:" + p2).PadLeft(8);
                                }
                                else
                                {
                                    // The balance can come out negative: FinalPrice 20.00 with
                                    // Payment 25.00 shows "-5.00".
                                    p.Price = (it.FinalPrice - it.Payment).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                                }
                                // Options are appended after the item description as "quantity
                                // description[comment]" entries, joined by ", " and wrapped onto a
                                // new line whenever the current line would cross a 20-character
                                // boundary.
                                if (it.listSlipItemOptions != null)
                                {
                                    int option_index = 0;
                                    string str_size_quantity = "";
                                    foreach (SlipItemOption option in it.listSlipItemOptions)
                                    {
                                        // Splitting the empty starting string still yields one
                                        // empty element, so LastOrDefault is "" and not null on
                                        // the first option, and later it is always the text after
                                        // the last newline.
                                        var list_item = str_size_quantity.Split('\n');
                                        int per_line_max_length_limit_size_quantity_bundle = 20;
                                        // Wrapping compares which 20-character block the last line
                                        // ends in now and after the next option. Example: last
                                        // line "2 Small, 3 Large" (16 chars, block 0) plus ",
                                        // 1Medium" gives 25 chars, block 1, so the option starts a
                                        // new line.
                                        int str_size_quantity_item_length = list_item.LastOrDefault().Length / per_line_max_length_limit_size_quantity_bundle;
                                        int str_size_quantity_max_length;
                                        if (option.Comment == "")
                                        {
                                            // The length estimate leaves out the space between
                                            // quantity and description, so it can be one character
                                            // shorter than the text actually appended.
                                            str_size_quantity_max_length = (list_item.LastOrDefault() + ", " + option.Quantity.ToString() + option.Description).Length / per_line_max_length_limit_size_quantity_bundle;
                                        }
                                        else
                                        {
                                            str_size_quantity_max_length = (list_item.LastOrDefault() + ", " + option.Quantity.ToString() + option.Description + "[" + option.Comment + "]").Length / per_line_max_length_limit_size_quantity_bundle;
                                        }

                                        string str_item_description;
                                        // A non-empty comment is trimmed and put in square
                                        // brackets after the description, such as "Shirt[starch]".
                                        if (option.Comment == "")
                                        {
                                            str_item_description = option.Description;
                                        }
                                        else
                                        {
                                            str_item_description = option.Description + "[" + option.Comment.Trim() + "]";
                                        }

                                        // The first option starts the text with no separator, so
                                        // wrapping is never tested for it.
                                        if (option_index == 0)
                                        {
                                            str_size_quantity = option.Quantity.ToString() + " " + str_item_description;
                                        }
                                        else
                                        {
                                            // If both lengths fall in the same block, the option
                                            // joins the current line with ", "; for example "2
                                            // Small" (7 chars) plus ", 3Large" (15 chars) stays in
                                            // block 0 and is appended.
                                            if (str_size_quantity_max_length > str_size_quantity_item_length)
                                            {
                                                str_size_quantity = str_size_quantity + Environment.NewLine + option.Quantity.ToString() + " " + str_item_description;
                                            }
                                            else
                                            {
                                                str_size_quantity = str_size_quantity + ", " + option.Quantity.ToString() + " " + str_item_description;
                                            }
                                        }
                                        option_index++;
                                    }

                                    // The option text follows the newline already added after
                                    // ItemDescription, so it appears as a second line of the
                                    // Description cell.
                                    p.Description += str_size_quantity;
                                }

                                gridItems.Add(p);
                            }
                        }
                    }
                }
                // Every rebuilt row starts selected, so the details grid opens with all items
                // marked until the user toggles them.
                grdDetails.SelectAll();
            }
            catch (Exception exc)
            {
                // Errors are both written to the log file and shown to the user. The label names
                // showDetails() for all three builders.
                GlobalModules.writeMessageToFile(" Pickup - showDetails() : " + exc.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - showDetails() : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the same detail rows as showDetails, but Pieces is a two-line value and ItemCode,
        /// InvoiceCredit, InvoiceTotalPieces and InvoiceDropDate are not set.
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
                        GridPickupInvoice selectedInvoice = (GridPickupInvoice)grdInventory.SelectedItems[i];

                        string invoiceGuid = selectedInvoice.InvoiceGuid.ToString();

                        var rsltSlip = from SlipItem item in slipItems orderby item.SerialNo select item;

                        var innerRslt = rsltSlip.Where(item => item.InvoiceID.ToString() == invoiceGuid);

                        if (innerRslt.Count() > 0)
                        {
                            foreach (var it in innerRslt)
                            {
                                GridItem p = new GridItem();

                                p.ItemID = it.ID;

                                p.Description = it.ItemDescription + Environment.NewLine;
                                if (it.Pieces.ToString().Length == 1)
                                {
                                    // Line one is Pieces, indented one space when it is a single
                                    // character and two spaces otherwise; line two is the
                                    // remaining count twice. Pieces 3 with RemainPieces 2 gives "
                                    // 3\n2/2".
                                    p.Pieces = " " + it.Pieces.ToString() + "\n" + it.RemainPieces.ToString() + "/" + it.RemainPieces.ToString();
                                }
                                else
                                {
                                    p.Pieces = "  " + it.Pieces.ToString() + "\n" + it.RemainPieces.ToString() + "/" + it.RemainPieces.ToString();
                                }
                                p.Quantity = it.RemainPieces.ToString();
                                p.InvoiceNo = it.InvoiceNo;
                                p.Kinds = getCurrentGroupCode(it.GroupID);
                                p.InvoiceID = it.InvoiceID;
                                p.InvoiceBalance = selectedInvoice.Balance;
                                p.InvoiceRemainPieces = selectedInvoice.RemainPieces;

                                // Price formatting matches showDetails: two lines with an "A:"
                                // balance for SubtotalAL below -9999999, otherwise FinalPrice
                                // minus Payment.
                                if (it.SubtotalAL < -9999999)
                                {
                                    string p1 = "", p2 = "";
                                    decimal payment_amt = 0;
                                    if (it.Payment >= it.FinalPrice)
                                    {
                                        p1 = "0.00".PadLeft(8);
                                        payment_amt = it.Payment - it.FinalPrice;
                                    }
                                    else
                                    {
                                        p1 = (it.FinalPrice - it.Payment).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                                        payment_amt = 0;
                                    }
                                    if (payment_amt >= it.SubtotalAL)
                                    {
                                        p2 = "0.00".PadLeft(8);
                                        payment_amt = payment_amt - it.SubtotalAL;
                                    }
                                    else
                                    {
                                        p2 = (it.SubtotalAL - payment_amt).ToString("0.00", CultureInfo.InvariantCulture);
                                        payment_amt = 0;
                                    }
                                    p.Price = p1 + "\n" + ("A:" + p2).PadLeft(8);
                                }
                                else
                                {
                                    p.Price = (it.FinalPrice - it.Payment).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                                }
                                if (it.listSlipItemOptions != null)
                                {
                                    int option_index = 0;
                                    string str_size_quantity = "";
                                    // Options wrap by the same 20-character block test used in
                                    // showDetails.
                                    foreach (SlipItemOption option in it.listSlipItemOptions)
                                    {
                                        var list_item = str_size_quantity.Split('\n');
                                        int per_line_max_length_limit_size_quantity_bundle = 20;
                                        int str_size_quantity_item_length = list_item.LastOrDefault().Length / per_line_max_length_limit_size_quantity_bundle;
                                        int str_size_quantity_max_length;
                                        if (option.Comment == "")
                                        {
                                            str_size_quantity_max_length = (list_item.LastOrDefault() + ", " + option.Quantity.ToString() + option.Description).Length / per_line_max_length_limit_size_quantity_bundle;
                                        }
                                        else
                                        {
                                            str_size_quantity_max_length = (list_item.LastOrDefault() + ", " + option.Quantity.ToString() + option.Description + "[" + option.Comment + "]").Length / per_line_max_length_limit_size_quantity_bundle;
                                        }

                                        string str_item_description;
                                        if (option.Comment == "")
                                        {
                                            str_item_description = option.Description;
                                        }
                                        else
                                        {
                                            str_item_description = option.Description + "[" + option.Comment.Trim() + "]";
                                        }

                                        if (option_index == 0)
                                        {
                                            str_size_quantity = option.Quantity.ToString() + " " + str_item_description;
                                        }
                                        else
                                        {
                                            if (str_size_quantity_max_length > str_size_quantity_item_length)
                                            {
                                                str_size_quantity = str_size_quantity + Environment.NewLine + option.Quantity.ToString() + " " + str_item_description;
                                            }
                                            else
                                            {
                                                str_size_quantity = str_size_quantity + ", " + option.Quantity.ToString() + " " + str_item_description;
                                            }
                                        }
                                        option_index++;
                                    }

                                    p.Description += str_size_quantity;
                                }

                                gridItems.Add(p);
                            }
                        }
                    }
                }
                // All rebuilt rows are selected, as in showDetails.
                grdDetails.SelectAll();
            }
            catch (Exception exc)
            {
                // The message names showDetails() rather than this method, so log entries from
                // either method look the same.
                GlobalModules.writeMessageToFile(" Pickup - showDetails() : " + exc.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - showDetails() : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the same rows as showDetails_2016_0424, with the same Pieces, Price and option
        /// formatting and the same invoice fields left unset.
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
                        GridPickupInvoice selectedInvoice = (GridPickupInvoice)grdInventory.SelectedItems[i];

                        string invoiceGuid = selectedInvoice.InvoiceGuid.ToString();

                        var rsltSlip = from SlipItem item in slipItems orderby item.SerialNo select item;

                        var innerRslt = rsltSlip.Where(item => item.InvoiceID.ToString() == invoiceGuid);

                        if (innerRslt.Count() > 0)
                        {
                            foreach (var it in innerRslt)
                            {
                                GridItem p = new GridItem();

                                p.ItemID = it.ID;

                                p.Description = it.ItemDescription + Environment.NewLine;
                                if (it.Pieces.ToString().Length == 1)
                                {
                                    p.Pieces = " " + it.Pieces.ToString() + "\n" + it.RemainPieces.ToString() + "/" + it.RemainPieces.ToString();
                                }
                                else
                                {
                                    p.Pieces = "  " + it.Pieces.ToString() + "\n" + it.RemainPieces.ToString() + "/" + it.RemainPieces.ToString();
                                }
                                p.Quantity = it.RemainPieces.ToString();
                                p.InvoiceNo = it.InvoiceNo;
                                p.Kinds = getCurrentGroupCode(it.GroupID);
                                p.InvoiceID = it.InvoiceID;
                                p.InvoiceBalance = selectedInvoice.Balance;
                                p.InvoiceRemainPieces = selectedInvoice.RemainPieces;

                                // The two-line price with the "A:" balance is used only for
                                // SubtotalAL below -9999999; other items show FinalPrice minus
                                // Payment.
                                if (it.SubtotalAL < -9999999)
                                {
                                    string p1 = "", p2 = "";
                                    decimal payment_amt = 0;
                                    if (it.Payment >= it.FinalPrice)
                                    {
                                        p1 = "0.00".PadLeft(8);
                                        payment_amt = it.Payment - it.FinalPrice;
                                    }
                                    else
                                    {
                                        p1 = (it.FinalPrice - it.Payment).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                                        payment_amt = 0;
                                    }
                                    if (payment_amt >= it.SubtotalAL)
                                    {
                                        p2 = "0.00".PadLeft(8);
                                        payment_amt = payment_amt - it.SubtotalAL;
                                    }
                                    else
                                    {
                                        p2 = (it.SubtotalAL - payment_amt).ToString("0.00", CultureInfo.InvariantCulture);
                                        payment_amt = 0;
                                    }
                                    p.Price = p1 + "\n" + ("A:" + p2).PadLeft(8);
                                }
                                else
                                {
                                    p.Price = (it.FinalPrice - it.Payment).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8); 
                                }
                                if (it.listSlipItemOptions != null)
                                {
                                    int option_index = 0;
                                    string str_size_quantity = "";
                                    // Options are wrapped into Description as in the other two
                                    // builders.
                                    foreach (SlipItemOption option in it.listSlipItemOptions)
                                    {
                                        var list_item = str_size_quantity.Split('\n');
                                        int per_line_max_length_limit_size_quantity_bundle = 20;
                                        int str_size_quantity_item_length = list_item.LastOrDefault().Length / per_line_max_length_limit_size_quantity_bundle;
                                        int str_size_quantity_max_length;
                                        if (option.Comment == "")
                                        {
                                            str_size_quantity_max_length = (list_item.LastOrDefault() + ", " + option.Quantity.ToString() + option.Description).Length / per_line_max_length_limit_size_quantity_bundle;
                                        }
                                        else
                                        {
                                            str_size_quantity_max_length = (list_item.LastOrDefault() + ", " + option.Quantity.ToString() + option.Description + "[" + option.Comment + "]").Length / per_line_max_length_limit_size_quantity_bundle;
                                        }

                                        string str_item_description;
                                        if (option.Comment == "")
                                        {
                                            str_item_description = option.Description;
                                        }
                                        else
                                        {
                                            str_item_description = option.Description + "[" + option.Comment.Trim() + "]";
                                        }

                                        if (option_index == 0)
                                        {
                                            str_size_quantity = option.Quantity.ToString() + " " + str_item_description;
                                        }
                                        else
                                        {
                                            if (str_size_quantity_max_length > str_size_quantity_item_length)
                                            {
                                                str_size_quantity = str_size_quantity + Environment.NewLine + option.Quantity.ToString() + " " + str_item_description;
                                            }
                                            else
                                            {
                                                str_size_quantity = str_size_quantity + ", " + option.Quantity.ToString() + " " + str_item_description;
                                            }
                                        }
                                        option_index++;
                                    }

                                    p.Description += str_size_quantity;
                                }

                                gridItems.Add(p);
                            }
                        }
                    }
                }
                // The rebuilt rows all start selected.
                grdDetails.SelectAll();
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile(" Pickup - showDetails() : " + exc.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - showDetails() : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Maps a numeric group ID to its one-letter code. IDs 1 to 5 each get their own letter;
        /// any other ID, including 0 or a negative one, returns the default "D", the same as ID 1.
        /// </summary>
        private string getCurrentGroupCode(int parGroupID)
        {
            string parGroupCode = "D";
            try
            {
                switch (parGroupID)
                {
                    case 1:
                        parGroupCode = "D";
                        break;
                    case 2:
                        parGroupCode = "L";
                        break;
                    case 3:
                        parGroupCode = "A";
                        break;
                    case 4:
                        parGroupCode = "P";
                        break;
                    case 5:
                        parGroupCode = "O";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile(" Pickup - getCurrentGroupCode() : " + exc.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - getCurrentGroupCode() : " + exc.Message.ToString());
            }
            return parGroupCode;
        }

        /// <summary>
        /// Makes a plain click toggle one row's selection in grdDetails, so several rows can be
        /// picked without holding Control.
        /// </summary>
        private void grdDetails_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The row under the pointer is looked up before the grid handles the click; a
                // click outside any row finds null and passes through unchanged.
                var row = CommonModule.TryFindFromPoint<DataGridRow>(grdDetails, e.GetPosition(grdDetails));
                System.Windows.Input.ModifierKeys modifiers = System.Windows.Input.Keyboard.PrimaryDevice.Modifiers;
                {
                    if (row != null)
                    {

                        // Both tests check the Control key, so only an unmodified or Shift click
                        // is toggled here; Control clicks go to the DataGrid's own selection
                        // handling.
                        if (((modifiers & System.Windows.Input.ModifierKeys.Control) == 0) & ((modifiers & System.Windows.Input.ModifierKeys.Control) == 0))
                        {
                            row.IsSelected = !row.IsSelected;
                            // Marking the event handled stops the DataGrid from replacing the
                            // selection with this single row after the toggle.
                            e.Handled = true;
                        }
                    }

                }
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdDetails_PreviewMouseLeftButtonDown() : " + exc.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - grdDetails_PreviewMouseLeftButtonDown() : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Gives grdInventory the same toggle-on-click selection. Its SelectedItems are what
        /// showDetails and btnPay_Click read as the invoices being picked up.
        /// </summary>
        private void grdInventory_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Clicks on headers or empty space find no row and keep the grid's default
                // behaviour.
                var row = CommonModule.TryFindFromPoint<DataGridRow>(grdInventory, e.GetPosition(grdInventory));
                System.Windows.Input.ModifierKeys modifiers = System.Windows.Input.Keyboard.PrimaryDevice.Modifiers;
                {
                    if (row != null)
                    {

                        // Only clicks without Control are toggled; with Control held, the DataGrid
                        // selects as usual.
                        if (((modifiers & System.Windows.Input.ModifierKeys.Control) == 0) & ((modifiers & System.Windows.Input.ModifierKeys.Control) == 0))
                        {
                            row.IsSelected = !row.IsSelected;
                            e.Handled = true;
                        }
                    }

                }
            }
            catch (Exception exc)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdInventory_PreviewMouseLeftButtonDown() : " + exc.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - grdInventory_PreviewMouseLeftButtonDown() : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Appends a digit or a decimal point to txtPay, then stores the parsed text in the amount
        /// chosen by Page_Cursor.
        /// </summary>
        private void NumberPad_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The key is read from the button name after its first three characters. A sender that
            // is not a Button, or a name shorter than three characters, throws, and this handler
            // has no try block.
            string entered_digit = (sender as Button).Name.Substring(3);
            if (entered_digit == "P")
            {
                entered_digit = ".";
                // "P" stands for the decimal point. An empty box becomes "0.", and a second point
                // is ignored, but the value is still parsed again below.
                if (txtPay.Text == "")
                {
                    txtPay.Text = "0.";
                }
                else if (!txtPay.Text.Contains("."))
                {
                    txtPay.Text = txtPay.Text + ".";
                }
            }
            else
            {
                txtPay.Text = txtPay.Text + entered_digit;
            }


            // Page_Cursor picks the target amount: 1 cash, 2 card, 3 check, 10 discount. Case 4
            // and any other value leave every amount unchanged. Example: txtPay "12" plus key 5
            // gives "125", so Page_Cash becomes 125.
            switch (Page_Cursor)
            {
                case 1:
                    // Convert.ToDecimal uses the current culture. Text that doesn't parse throws,
                    // and there is no handler here.
                    Page_Cash = Convert.ToDecimal(txtPay.Text);
                    // C2 formatting follows the current culture, and btnPay_Click later strips the
                    // first character of lblCard as a currency symbol.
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
                // Pressing keys with cursor 4 only edits txtPay; no Page_ amount changes.
                case 4:
                    break;
                case 10:
                    // The discount is shown with the plain decimal ToString, not currency
                    // formatting, so 5.5 shows as "5.5".
                    Page_Discount = Convert.ToDecimal(txtPay.Text);
                    txtDiscount.Text = Page_Discount.ToString();
                    break;
            }
        }

        /// <summary>
        /// Resets txtPay and the amount selected by Page_Cursor to zero. Other amounts keep their
        /// values.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            switch (Page_Cursor)
            {
                case 1:
                    txtPay.Text = "";
                    Page_Cash = 0;
                    lblCash.Text = String.Format("{0:C2}", Page_Cash);

                    break;
                case 2:
                    txtPay.Text = "";
                    Page_Card = 0;
                    lblCard.Text = String.Format("{0:C2}", Page_Card);
                    break;
                case 3:
                    txtPay.Text = "";
                    Page_Check = 0;
                    lblCheck.Text = String.Format("{0:C2}", Page_Check);
                    break;
                // With cursor 4, neither txtPay nor any amount changes.
                case 4:
                    break;
                case 10:
                    txtPay.Text = "";
                    Page_Discount = 0;
                    // The discount box is set to "0" directly, matching the unformatted way the
                    // number pad writes it.
                    txtDiscount.Text = "0";
                    break;
            }
        }

        private void checkNadjustDiscount()
        {
        }

        private void payButtonClicked()
        {

        }

        /// <summary>
        /// Validates the entered tenders against Page_AmountDue, settles negative cash or card
        /// amounts, runs the card terminal dialog when integration is on, records the payment and
        /// finishes the pickup. Any return before the try block leaves nothing recorded.
        /// </summary>
        private void btnPay_Click(object sender, RoutedEventArgs e)
        {
            // checkWashNFold runs before every other step, even when no invoice is selected and
            // the method returns at once.
            checkWashNFold();
            #region checkPayed

            // Without a selected invoice there is nothing to pay, so the click does nothing.
            if (grdInventory.SelectedItems.Count == 0)
                return;

            // A payment type must be toggled when money is owed; with Page_AmountDue zero or
            // below, no type is needed.
            if (btnCard.IsChecked == false && btnCash.IsChecked == false && btnCheck.IsChecked == false && btnCharge.IsChecked == false && btnCredit.IsChecked == false)
                if (Page_AmountDue > 0)
                {
                    new MainModule.Common.dlgOK() { StrInformation = "PLease select payment type first!" }.ShowDialog();
                    return;
                }

            // Toggling a type is not enough: if every tender plus the discount sums to zero while
            // money is owed, the same message is shown.
            if (Page_Card + Page_Cash + Page_Check + Page_Charge + Page_Credit + Page_Discount == 0 && Page_AmountDue > 0)
            {
                new MainModule.Common.dlgOK() { StrInformation = "PLease select payment type first!" }.ShowDialog();
                return;
            }
            // A short payment needs confirmation only when nothing is charged. Example: due 50.00,
            // cash 30.00, discount 0 asks the question, and any answer other than "Yes" stops the
            // payment.
            if (Page_Charge == 0 && Page_AmountDue > 0)
            {
                if (Page_Card + Page_Cash + Page_Check + Page_Charge + Page_Credit + Page_Discount < Page_AmountDue)
                {
                    WindowYesNo yesno_dialog = new WindowYesNo() { MyQuestion = "Not Enough Money \nDo you want to continue?\n" };
                    yesno_dialog.ShowDialog();
                    if (yesno_dialog.DialogResult != "Yes")
                        return;
                }
            }
            #endregion

            #region check card, cash
            // A negative cash amount is moved onto card, or onto check if card is not positive.
            // Cash -5.00 with card 50.00 becomes card 45.00 and cash 0.
            if (Page_Cash < 0)
            {
                if (Page_Card > 0)
                {
                    Page_Card = Page_Card + Page_Cash;
                    Page_Cash = 0;
                }
                else if (Page_Check > 0)
                {
                    Page_Check = Page_Check + Page_Cash;
                    Page_Cash = 0;
                }
            }
            // A negative card amount is settled the same way, against cash first and then check.
            // If neither is positive, the negative amount stays where it is.
            if (Page_Card < 0)
            {
                if (Page_Cash > 0)
                {
                    Page_Cash = Page_Cash + Page_Card;
                    Page_Card = 0;
                }
                else if (Page_Check > 0)
                {
                    Page_Check = Page_Check + Page_Card;
                    Page_Card = 0;
                }
            }

            #endregion

            // Page_Total leaves out credit and discount; it is the tendered total passed to
            // PaymentProcess.
            decimal Page_Total = Page_Cash + Page_Check + Page_Card + Page_Charge;

            // The card surcharge is a percentage of the card amount, rounded half away from zero
            // to cents, as the drop-off computes it. At 3%, 45.25 on card gives 1.36.
            decZeropay = Math.Round(Page_Card * _zeropayRate * 0.01M, 2, MidpointRounding.AwayFromZero);
            // The surcharge label always uses invariant two-decimal formatting, so it parses back
            // in the card dialog step below.
            lblZeropay.Text = decZeropay.ToString("0.00", CultureInfo.InvariantCulture);

            // The terminal step runs only for a positive card amount with integration set to "1";
            // otherwise card payments are recorded without a terminal dialog.
            if ((Page_Card > 0) && (SettingInfo.CCIntegration == "1"))
            {
                // Without the license the payment stops here, before anything is recorded.
                if (Options.edcLicense == false)
                {
                    (new MainModule.Common.dlgOK() { StrInformation = "EDC License is not registered." }).ShowDialog();
                    return;
                }

                // Only communication type "1" opens the SP30 dialog; any other type falls through
                // and records the payment without a terminal dialog.
                if (SettingInfo.SP30CommType == "1")
                {
                    MainModule.Drop.dlgPaymentSP30 dlg = new MainModule.Drop.dlgPaymentSP30();
                    dlg.TokenNo = this.tokenNo;
                    dlg.CustomerProfileId = this.customerProfileId;
                    dlg.CustomerPaymentProfileId = this.customerPaymentProfileId;
                    dlg.CustomerShippingProfileID = this.customerShippingProfileID;
                    dlg.CardExpDate = this.cardExpDate;

                    // With no surcharge rate, the amount sent is lblCard without its first
                    // character, the currency symbol written by C2.
                    if (Options.ZeroPayRate == "" || Options.ZeroPayRate == "0")
                    {
                        dlg.Total = lblCard.Text.Substring(1);
                        dlg.decZeropay = 0;

                    }
                    else
                    {
                        // The card and surcharge amounts are read back from their labels; "$" is
                        // removed, so the parse works only when the label's currency symbol is "$"
                        // or absent.
                        decimal decPayInution = Convert.ToDecimal(lblCard.Text.ToString().Replace("$", ""));
                        decimal decZeropay = Convert.ToDecimal(lblZeropay.Text.ToString().Replace("$", ""));
                        // The terminal total includes the surcharge. Card 45.25 with surcharge
                        // 1.36 gives 46.61, formatted with "C" and stripped of its first
                        // character.
                        dlg.Total = (decPayInution + decZeropay).ToString("C").Substring(1);
                        dlg.decZeropay = decZeropay;
                    }
                    dlg.PickupAmt = 0;
                    // PrepayOrPickup 2 and PickupAmt 0 tell the dialog this is a pickup payment.
                    dlg.PrepayOrPickup = 2;
                    dlg.CustomerName = customer.LastName + ", " + customer.FirstName;
                    dlg.CustomerID = customerID;
                    dlg.AccountInfo = "";
                    dlg.AddressZipcode = "";
                    // The dialog receives the invoice numbers from getInvoiceNos.
                    dlg.InvoiceNos = getInvoiceNos();
                    dlg.ShowDialog();
                    // Unless the terminal dialog returns OK, the method ends before the payment is
                    // recorded.
                    if (dlg.DialogResult != System.Windows.Forms.DialogResult.OK)
                        return;
                }
            }

            try
            {
                // lblTotalPcs is expected to read like "3/3". Without a '/', and with text before
                // it, s[1] throws, and the catch below reports it.
                string[] s = lblTotalPcs.Content.ToString().Split('/');
                // The second character of StrCustomerInfo selects account handling: "1" charges
                // the customer's own account, "2" charges the group account when groupAccountID is
                // set. Either applies only when no cash, card or check was entered.
                if (StrCustomerInfo.Substring(1, 1) == "1" && (Page_Cash + Page_Card + Page_Check) == 0) //if customer is a CHARGE account customer
                    processChargeAccount(1);
                else if (StrCustomerInfo.Substring(1, 1) == "2" && groupAccountID > 0 && (Page_Cash + Page_Card + Page_Check) == 0) //if customer belongs to a group account
                    processChargeAccount(2);
                else if (s[0] != "" && s[0].Trim() == s[1].Trim())
                {
                    // When both sides of lblTotalPcs match, PaymentProcess is called whether or
                    // not the tenders plus credit cover the amount due less discount.
                    if (Page_Cash + Page_Card + Page_Check + Page_Credit >= Page_AmountDue - Page_Discount)
                        PaymentProcess(Page_AmountDue, Page_Total, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                    else if (Page_Cash + Page_Card + Page_Check + Page_Credit < Page_AmountDue)
                    {
                        PaymentProcess(Page_AmountDue, Page_Total, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                    }

                }
                else if (Page_Cash + Page_Card + Page_Check >= Page_AmountDue)
                    PaymentProcess(Page_AmountDue, Page_Total, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                else if (Page_Cash + Page_Card + Page_Check < Page_AmountDue)
                {
                    PaymentProcess(Page_AmountDue, Page_Total, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);

                }
                // A picture is taken only when the camera option is 1 and cameraExist finds a
                // camera.
                if (MainModule.Common.Options.WebCamera == 1)
                {
                    if (cameraExist() == true)
                    {
                        takeDropPicture();
                    }
                }               
                // The cash drawer opens only when money was owed and nothing was charged.
                if (Page_AmountDue > 0)
                {
                    if (Page_Charge == 0)
                    {
                        string output = "";
                        // For a particular business name, a card-only payment with no cash skips
                        // the drawer.
                        if (BusinessInfo.BusinessName.ToUpper().Contains("SAMPLE CLEANERS") == true && Page_Card > 0 && Page_Cash == 0)
                        {
                        }
                        else
                        {
                            output += RawPrinterHelper.escDrawer;
                            RawPrinterHelper.SendStringToPrinter(PrinterName, output);
                        }
                    }
                }

                // Change is cash beyond what remains after card, check, credit and discount.
                // Example: due 30.00, card 0, discount 0, cash 50.00 shows "Change : $20.00", but
                // only when RPickupReturnScreen is 0.
                if (Page_Cash > Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount)
                {
                    if (MainModule.Common.Options.RPickupReturnScreen == 0)
                    new MainModule.Common.dlgOK() { StrInformation = "Change : $" + (Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount)).ToString("0.00", CultureInfo.InvariantCulture) }.ShowDialog();
                }
                if (Page_AmountDue > 0)
                    if (Options.CouponCountMethod != "0")   // if it's Visit method
                        updateCustomerVisitTimes();

                // The receipt prints automatically only when the auto-receipt box is ticked.
                if (chkAutoReceipt.IsChecked == true)
                {
                    printReceipt();
                }

                // The history line is built from the label texts, so it shows the amounts as
                // displayed, after the cash and card settling above.
                GlobalModules.writeHistoryToFile(20, "Pickup  - Total : " + lblAmount.Text.PadLeft(8) + " => " + lblCash.Text.PadLeft(8) + " / " + lblCard.Text.PadLeft(8) + " / " + lblCheck.Text.PadLeft(8) + lblCharge.Text.ToString().PadLeft(8) + " " + CustomerID.ToString() + " : " + CustomerName);
                // writeCustomerID receives the customer's ID with code 2.
                GlobalModules.writeCustomerID(customer.ID.ToString(), 2);

                // finalReturnOption runs only when every earlier step in the try block succeeded.
                finalReturnOption();

            }
            catch (Exception exc)
            {
                // Failures here show the full exception text and are not written to the log file,
                // unlike the other handlers in this file.
                MessageBox.Show(" r - pickup - Pay_Clicked - " + exc.ToString());
            }

        }
    }
}
