/*
 * Price, redo, memo and hold handlers for the drop-off invoice screen, each working on one
 * SlipItem taken from slipItems. Every picker uses the last item when Page_intCurrentGridIndex
 * points at the end of the list, and the grid's selected row otherwise. btnChangePrice_Click
 * reprices a line from dlgChangePrice and recomputes its discount, tax and final price.
 * btnRedo_Click zeroes a line's amounts, and btnMemo_Click collects memo text that MemoSelected
 * attaches as a zero-price option. The change-price, redo and memo paths finish by calling
 * reOrganizeInVoiceGrid and resetCount, while btnHold_Click saves the invoice and moves to
 * DropMain.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using System.Globalization;
using System.Windows.Controls.Primitives;
using MainModule.Model;
using System.Data;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        #region "Change Price"
        private void btnChangePrice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With an empty list, Count - 1 is -1, so an index of -1 makes LastOrDefault
                // return null and the first property read below lands in the catch block.
                SlipItem slipItem = null;
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    slipItem = slipItems.LastOrDefault();
                }
                else
                {
                    slipItem = slipItems[dgInvoice.SelectedIndex];
                }
                dlgChangePrice f = new dlgChangePrice();
                // The invariant "0.00" format always gives the dialog a dot decimal separator,
                // e.g. 12.5 becomes "12.50" whatever the machine culture.
                f.OriginalPrice = slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture);
                f.TotalQty = slipItem.Quantity.ToString();
                f.TotalQtyOnly = slipItem.Quantity;
                f.Description = slipItem.ItemDescription;
                f.ShowDialog();
                // A cancelled dialog skips every edit below, but the grid refresh after this block
                // still runs.
                if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    slipItem.ItemDescription = f.Description;
                    if (f.boDescriptionChanged)
                    {
                        // A changed description turns the line into a custom item whose ItemID is
                        // 99999 plus the total piece count; the dialog price then becomes the unit
                        // price unless it is NC or PL.
                        slipItem.ItemID = 99999 + Convert.ToInt16(lblTotalPcs.Content);
                        if (f.ChangePrice != "NC" && f.ChangePrice != "PL")
                        {
                            slipItem.UnitPrice = Convert.ToDecimal(f.ChangePrice);
                        }
                    }
                    // Pieces follow quantity through UnitPieces, e.g. a new quantity of 3 with
                    // UnitPieces 2 gives 6 pieces.
                    if (f.TotalQtyOnly != slipItem.Quantity)
                    {
                        slipItem.Quantity = f.TotalQtyOnly;
                        slipItem.Pieces = f.TotalQtyOnly * slipItem.UnitPieces;
                    }
                    switch (f.ChangePrice)
                    {
                        // NO CHARGE zeroes the non-AL subtotal, discount, tax and final price.
                        // Subtotal keeps any SubtotalAL, so Subtotal can be non-zero while
                        // FinalPrice is 0.
                        case "NC":
                            slipItem.ItemDescription = slipItem.ItemDescription + " - NO CHARGE";
                            slipItem.SubtotalButAL = 0;
                            slipItem.Discount = 0;
                            slipItem.Tax = 0;
                            slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                            slipItem.FinalPrice = 0;
                            break;
                        // PRICE LATER zeroes the same amounts as NC, but also flags the item as a
                        // future price and sets the slip's InvoiceStatusCode to 1.
                        case "PL":
                            slipItem.ItemDescription = slipItem.ItemDescription + " - PRICE LATER";
                            slipItem.SubtotalButAL = 0;
                            slipItem.FinalPrice = 0;
                            slipItem.Discount = 0;
                            slipItem.Tax = 0;
                            slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                            slipItem.IsFuturePrice = true;
                            slip.InvoiceStatusCode = 1;
                            break;
                        default:
                            // The dialog text is taken as the whole non-AL subtotal, not
                            // multiplied by quantity; text that does not parse as a decimal in the
                            // current culture throws and ends in the catch block.
                            decimal priceButAL = Convert.ToDecimal(f.ChangePrice);
                            slipItem.SubtotalButAL = priceButAL;

                            // Page_intCurrentGroup holds the item's group only for the
                            // getDicsountRate call and is restored right after, so the page's
                            // current group is the same after the price change.
                            int OrgitemGroup = Page_intCurrentGroup;
                            Page_intCurrentGroup = slipItem.GroupID;
                            decimal rate = getDicsountRate();
                            Page_intCurrentGroup = OrgitemGroup;

                            decimal discNew = rate * slipItem.SubtotalButAL;
                            // FormatNumber with 2 digits rounds the discount through a string,
                            // e.g. rate 0.1 on 12.345 gives 1.2345, formatted as "1.23" and parsed
                            // back to 1.23.
                            discNew = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discNew, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                            if (Options.Rounding == 1)
                            {
                                discNew = treatRounding(discNew);
                            }

                            slipItem.Discount = discNew;
                            slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;

                            // Custom lines (ItemID -1) and lines without a button (intButtonIndex
                            // 0) take a zero rate here; other lines read the button's percent,
                            // e.g. "8.25" becomes 0.0825. intButtonIndex is 1-based into
                            // itemButtons.
                            if (slipItem.ItemID == -1
                                || slipItem.intButtonIndex == 0)
                            {
                                Page_currentItemTaxRate = 0;
                            }
                            else
                            {
                                Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[slipItem.intButtonIndex - 1].TaxRate) * 0.01M;
                            }

                            // A button rate of exactly zero also falls through to the category
                            // rate. Example: subtotal 20, discount 2, rate 0.0825 gives 18 ×
                            // 0.0825 = 1.485, which Math.Round's default to-even rounding turns
                            // into 1.48.
                            if (Page_currentItemTaxRate != 0)
                            {
                                slipItem.Tax = (slipItem.Subtotal - slipItem.Discount) * Page_currentItemTaxRate;
                                slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            }
                            else
                            {
                                // The category is found by a CategoryID equal to GroupID × 10 as
                                // text, e.g. group 3 looks for "30". If none matches, First throws
                                // and the catch block reports it. Here only SubtotalButAL less the
                                // discount is taxed.
                                decimal taxRate = Convert.ToDecimal(itemCategories.Where(itemCategory => itemCategory.CategoryID == (slipItem.GroupID * 10).ToString()).ToList().First().TaxRate);
                                taxRate *= 0.01M;

                                slipItem.Tax = (slipItem.SubtotalButAL - slipItem.Discount) * taxRate;
                                slipItem.Tax = Math.Round(slipItem.Tax, 2);
                                if (slipItem.SubtotalAL > 0)
                                {
                                    // This rate is multiplied by 0.01 as the other rates are
                                    // before it is applied to SubtotalAL.
                                    slipItem.Tax += slipItem.SubtotalAL * Convert.ToDecimal(itemCategories[2].TaxRate) * 0.01M;
                                    slipItem.Tax = Math.Round(slipItem.Tax, 2);
                                }
                            }
                            slipItem.IsFuturePrice = false;
                            // FinalPrice already holds Subtotal minus Discount, so adding tax
                            // completes it; in the 1.485 example it becomes 18 + 1.48 = 19.48.
                            slipItem.FinalPrice += slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                            // The final price is copied into the per-code amount for D, O, L or P.
                            // Any other ItemCode leaves all four amounts as they were.
                            switch (slipItem.ItemCode)
                            {
                                case "D":
                                    slipItem.DCAmount = slipItem.FinalPrice;
                                    break;
                                case "O":
                                    slipItem.OTAmount = slipItem.FinalPrice;
                                    break;
                                case "L":
                                    slipItem.LDAmount = slipItem.FinalPrice;
                                    break;
                                case "P":
                                    slipItem.POAmount = slipItem.FinalPrice;
                                    break;
                            }
                            break;
                    }
                }
                // The grid and counts are rebuilt after both OK and cancel, so edited SlipItem
                // fields are reflected on screen.
                reOrganizeInVoiceGrid();
                resetCount();
            }
            catch (Exception Ex)
            {
                // Every failure inside the handler is logged to file and shown to the user,
                // leaving any fields already assigned as they were.
                GlobalModules.writeMessageToFile("Drop-Off : btnChangePrice_Click() " + Ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnChangePrice_Click() " + Ex.Message.ToString());
            }
        }
        #endregion

        #region "Memo"
        /// <summary>
        /// Redo zeroes the money fields but leaves Quantity, Pieces, ItemID and SubtotalAL alone.
        /// </summary>
        private void btnRedo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Change button will make subtotal 0
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    SlipItem SlipItem = slipItems.LastOrDefault();
                    // The suffix is appended on each click, so a second click on the same line
                    // gives " - REDO - REDO".
                    SlipItem.ItemDescription = SlipItem.ItemDescription + " - REDO";
                    SlipItem.Subtotal = 0;
                    SlipItem.SubtotalButAL = 0;
                    SlipItem.Discount = 0;
                    SlipItem.FinalPrice = 0;
                    SlipItem.Tax = 0;
                    SlipItem.FinalPrice += SlipItem.Tax;
                }
                else
                {
                    SlipItem SlipItem = slipItems[dgInvoice.SelectedIndex];
                    SlipItem.ItemDescription = SlipItem.ItemDescription + " - REDO";
                    SlipItem.Subtotal = 0;
                    SlipItem.SubtotalButAL = 0;
                    SlipItem.Discount = 0;
                    SlipItem.FinalPrice = 0;
                    SlipItem.Tax = 0;
                    SlipItem.FinalPrice = 0;
                }
                reOrganizeInVoiceGrid();
                resetCount();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : btnRedo_Click() " + Ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnRedo_Click() " + Ex.Message.ToString());
            }
        }

        private void btnMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgMemo f = new dlgMemo();
                f.ShowDialog();
                // The result is the Windows Forms DialogResult, read after ShowDialog returns.
                if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The item memo is replaced on each OK while invoice memos accumulate; a
                    // cancelled dialog keeps the earlier item memo, and nothing is added below.
                    strItemMemo = f.StrItemMemo ?? "";
                    strInvoiceMemo += f.StrInvoiceMemo;
                }
                // MemoSelected runs only after OK with a non-empty item memo. An OK with only an
                // invoice memo stores that text but adds no option to the line.
                if (f.DialogResult != System.Windows.Forms.DialogResult.OK || strItemMemo == "")
                {
                    return;
                }
                MemoSelected();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : btnMemo_Click() " + Ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnMemo_Click() " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds a memo option (upcharge group "MO", ItemOptionID -1, quantity 1, zero price and
        /// pieces) for currentSLipItemGUid and merges it into the chosen line. The line's totals
        /// are then recomputed.
        /// </summary>
        private void MemoSelected()
        {
            try
            {
                decimal subtotal = 0;
                SlipItemOption itemOption = null;

                if (itemOption == null)
                {
                    itemOption = new SlipItemOption();
                    itemOption.InvoiceItemID = currentSLipItemGUid;
                    itemOption.UpchargeGroupCode = "MO";
                    itemOption.ItemOptionID = -1;
                    itemOption.Description = strItemMemo;
                    itemOption.Comment = "";
                    // The match is case-sensitive, so "starch" in lower case leaves IsStarch
                    // false.
                    if (strItemMemo.Contains("Starch"))
                    {
                        itemOption.IsStarch = true;
                    }
                    else
                    {
                        itemOption.IsStarch = false;
                    }
                    itemOption.UnitPiece = SharedInt.ZERO;
                    itemOption.UnitPrice = 0;
                    itemOption.Quantity = SharedInt.ONE;
                    itemOption.CreateDate = System.DateTime.Now;
                    itemOption.CreateEmpID = SettingInfo.EmployeeID;
                    itemOption.isFuturePrice = false;
                    itemOption.Pieces = SharedInt.ZERO;
                    itemOption.Subtotal = 0;
                }

                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    SlipItem SlipItem = slipItems.LastOrDefault();
                    SlipItem.Subtotal += subtotal;
                    SlipItem.SubtotalButAL += subtotal;
                    SlipItem.Pieces += itemOption.Pieces;

                    // The option subtotal is 0, so the added discount and tax are both 0 and the
                    // line's money only changes through the recomputed FinalPrice.
                    decimal discNew = getDicsountRate() * itemOption.Subtotal;
                    discNew = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discNew, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                    if (Options.Rounding == 1)
                    {
                        discNew = treatRounding(discNew);
                    }
                    SlipItem.Discount += discNew;

                    // FinalPrice is rebuilt from the stored totals rather than adjusted, e.g.
                    // Subtotal 10, Discount 1 and Tax 0.81 give 9.81.
                    SlipItem.FinalPrice = SlipItem.Subtotal - SlipItem.Discount;

                    // A line with no button (intButtonIndex zero) takes a zero rate.
                    Page_currentItemTaxRate = SlipItem.intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[SlipItem.intButtonIndex - 1].TaxRate) * 0.01M;

                    SlipItem.Tax += (itemOption.Subtotal - discNew) * Page_currentItemTaxRate;
                    SlipItem.Tax = Math.Round(SlipItem.Tax, 2);
                    SlipItem.FinalPrice += SlipItem.Tax;
                    SlipItem.FinalPrice = Math.Round(SlipItem.FinalPrice, 2);

                    // Memos are merged by exact Description. Sending the same memo twice leaves
                    // one option with Quantity 2, and a different text adds a new option.
                    if (SlipItem.listSlipItemOptions.Count == 0)
                    {
                        SlipItem.listSlipItemOptions.Add(itemOption);
                    }
                    else
                    {
                        SlipItemOption theMemo = SlipItem.listSlipItemOptions.Where(x => x.Description == strItemMemo).FirstOrDefault();
                        if (theMemo == null)
                        {
                            SlipItem.listSlipItemOptions.Add(itemOption);
                        }
                        else
                        {
                            theMemo.Quantity += itemOption.Quantity;
                            theMemo.Subtotal += itemOption.Subtotal;
                        }
                    }
                }
                else
                {
                    // This branch is the same as the last-item branch except that it works on the
                    // grid's selected row.
                    SlipItem SlipItem = slipItems[dgInvoice.SelectedIndex];
                    SlipItem.Subtotal += itemOption.Subtotal;
                    SlipItem.SubtotalButAL += itemOption.Subtotal;
                    SlipItem.Pieces += itemOption.Pieces;

                    decimal discNew = getDicsountRate() * itemOption.Subtotal;
                    discNew = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discNew, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                    if (Options.Rounding == 1)
                    {
                        discNew = treatRounding(discNew);
                    }
                    SlipItem.Discount += discNew;

                    SlipItem.FinalPrice = SlipItem.Subtotal - SlipItem.Discount;

                    Page_currentItemTaxRate = SlipItem.intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[SlipItem.intButtonIndex - 1].TaxRate) * 0.01M;

                    SlipItem.Tax += (itemOption.Subtotal - discNew) * Page_currentItemTaxRate;
                    SlipItem.Tax = Math.Round(SlipItem.Tax, 2);
                    SlipItem.FinalPrice += SlipItem.Tax;
                    SlipItem.FinalPrice = Math.Round(SlipItem.FinalPrice, 2);

                    if (SlipItem.listSlipItemOptions.Count == 0)
                    {
                        SlipItem.listSlipItemOptions.Add(itemOption);
                    }
                    else
                    {
                        SlipItemOption theMemo = SlipItem.listSlipItemOptions.Where(x => x.Description == strItemMemo).FirstOrDefault();
                        if (theMemo == null)
                        {
                            SlipItem.listSlipItemOptions.Add(itemOption);
                        }
                        else
                        {
                            theMemo.Quantity += itemOption.Quantity;
                            theMemo.Subtotal += itemOption.Subtotal;
                        }
                    }
                }

                reOrganizeInVoiceGrid();
                resetCount();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - MemoSelected : " + Ex.Message.ToString());
                MessageBox.Show("Drop Off - MemoSelected : " + Ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Puts the current invoice on hold
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHold_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A hold is refused while the page is editing an existing invoice or already
                // holding one, without any message.
                if (Page_boEditMode || Page_boHoldMode)
                {
                    return;
                }

                // The slip object is rebuilt first, so the piece label checked next and the saved
                // hold reflect the current grid.
                reOrganizeSlipObject();

                // The label text must be exactly "0" to block the hold; the user is told that no
                // items were selected and nothing is saved.
                if (this.lblTotalPcs.Content.ToString() == "0")
                {
                    MainModule.Common.dlgOK dlg = new MainModule.Common.dlgOK();
                    dlg.StrInformation = "You didn't select any items!";
                    dlg.ShowDialog();
                    return;
                }

                // The invoice number is fetched before saving, so saveHoldInvoice stores the hold
                // under Page_invoiceNo.
                Page_invoiceNo = getInvoiceNo();
                saveHoldInvoice();

                // After saving, the screen is replaced by DropMain for the same customer, with 1
                // passed as its second argument.
                DropMain main = new DropMain(Page_customerID, 1);
                GlobalModules.JumpToWindow(this, main);
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnHold_Click : " + Ex.Message.ToString());
                MessageBox.Show("Drop Off - btnHold_Click : " + Ex.Message.ToString());
                return;
            }
        }


    }
}
