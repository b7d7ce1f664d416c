/*
 * Handles the drop-off screen's price and memo buttons: adding a one-off item from a dialog,
 * repricing or zeroing the chosen item, attaching a memo, and putting the invoice on hold. Each
 * handler works on the shared slipItems list. It picks the last item when Page_intCurrentGridIndex
 * points at the last index, and otherwise the item at the grid's SelectedIndex. It then calls
 * reOrganizeInvoiceGrid and resetCount so the grid and totals show the change. Discounts come from
 * getDicsountRate with Page_intCurrentGroup briefly switched to the item's group, are cut to two
 * decimals and are optionally rounded by treatRounding. Every handler catches exceptions, writes
 * them to the log file and shows them in a message box.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace MainModule.Drop
{
    public partial class DropOffNew : System.Windows.Controls.UserControl
    {
        #region Events'

        /// <summary>
        /// Builds a new slip item from the temporary item dialog, prices it with the discount for
        /// the dialog's group and no tax, appends it to slipItems and gridItems, and selects it in
        /// the grid. Nothing is added if the dialog is not confirmed with OK.
        /// </summary>
        private void btnTemporaryItem_Click(object sender, RoutedEventArgs e)
        {
            // Cleared before the dialog opens, whether or not an item is added afterwards.
            Page_boGridInvoiceTouched = false;

            string strDescription = "";
            decimal decPrice = 0;

            // These defaults are replaced once the dialog returns OK; pDescription holds the
            // pieces per unit, not text.
            int pDescription = 1;
            int TempItemQty = 1;
            int intGroup = 1;

            try
            {
                dlgTemporaryItem dlg = new dlgTemporaryItem();
                dlg.ShowDialog();

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    strDescription = dlg.Description;
                    decPrice = dlg.Price;
                    pDescription = dlg.Pieces;
                    TempItemQty = dlg.Quantity;
                    intGroup = dlg.Group;

                    reorganizeEveryUpchargePanelButtons(-1);

                    SlipItem SelectedSlip = null;

                    if (SelectedSlip == null)
                    {
                        SelectedSlip = new SlipItem();

                        SelectedSlip.ID = Guid.NewGuid();
                        // Serial numbers are 1-based and follow list order: with two items already
                        // in slipItems, the new one gets 3.
                        SelectedSlip.SerialNo = slipItems.Count + 1;
                        // ItemID -1 marks an item with no item button; btnChangePrice and
                        // MemoSelected treat -1 as having no button tax rate.
                        SelectedSlip.ItemID = -1;
                        SelectedSlip.ItemDescription = strDescription;
                        SelectedSlip.listSlipItemOptions = new List<SlipItemOption>();
                        SelectedSlip.Quantity = TempItemQty;
                        // Pieces is the per-unit count times the quantity, e.g. 2 pieces per unit
                        // and quantity 3 give 6; UnitPieces keeps the 2 so btnChangePrice can
                        // recompute pieces when the quantity changes.
                        SelectedSlip.Pieces = pDescription * TempItemQty;
                        SelectedSlip.UnitPieces = pDescription;

                        // Example: price 12.50 and quantity 2 give a subtotal of 25.00.
                        decimal decSubtotal = decPrice * TempItemQty;
                        SelectedSlip.Subtotal = decSubtotal;
                        // Group 3 puts the subtotal into SubtotalAL and every other group into
                        // SubtotalButAL; btnChangePrice later replaces only SubtotalButAL and
                        // keeps SubtotalAL.
                        if (intGroup != 3)
                        {
                            SelectedSlip.SubtotalButAL = SelectedSlip.Subtotal;
                        }
                        else
                        {
                            SelectedSlip.SubtotalAL = SelectedSlip.Subtotal;
                        }

                        // The page group is swapped to intGroup from the dialog only while the
                        // discount rate is read, then restored.
                        int intTempCurrentRep = Page_intCurrentGroup;
                        Page_intCurrentGroup = intGroup;
                        // The rate is a fraction of the subtotal: a rate of 0.10 on 25.00 gives a
                        // discount of 2.50.
                        decimal decDiscount = getDicsountRate(0) * SelectedSlip.Subtotal;
                        Page_intCurrentGroup = intTempCurrentRep;
                        // FormatNumber with 2 digits rounds to two decimals and the string is
                        // parsed back, so 1.2345 becomes 1.23; treatRounding is applied on top
                        // only when Options.Rounding is 1.
                        decDiscount = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(decDiscount, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                        if (Options.Rounding == 1)
                        {
                            decDiscount = treatRounding(decDiscount);
                        }

                        SelectedSlip.Discount = decDiscount;
                        SelectedSlip.FinalPrice = SelectedSlip.Subtotal - SelectedSlip.Discount;

                        // This writes the shared page tax rate, so anything that reads
                        // Page_currentItemTaxRate afterwards sees 0 once a temporary item has been
                        // added.
                        Page_currentItemTaxRate = 0;  // no tax item
                        // With the rate forced to zero the tax is 0, so FinalPrice is subtotal
                        // minus discount, e.g. 25.00 - 2.50 = 22.50.
                        SelectedSlip.Tax = ((SelectedSlip.Subtotal - SelectedSlip.Discount) * Page_currentItemTaxRate);
                        SelectedSlip.Tax = Math.Round(SelectedSlip.Tax, 2);
                        SelectedSlip.FinalPrice = SelectedSlip.FinalPrice + SelectedSlip.Tax;
                        SelectedSlip.FinalPrice = Math.Round(SelectedSlip.FinalPrice, 2);

                        // The final price is copied into exactly one per-group amount field; a
                        // group outside 1 to 5 sets none of them.
                        switch (intGroup)
                        {
                            case 1:
                                SelectedSlip.DCAmount = SelectedSlip.FinalPrice;
                                break;

                            case 2:
                                SelectedSlip.LDAmount = SelectedSlip.FinalPrice;

                                // ToUpper makes the match case-insensitive: a group 2 description
                                // containing SHIRT also fills ShirtAmount, and one containing both
                                // SHIRT and BOX sets the page flag Page_boBox.
                                if (SelectedSlip.ItemDescription.ToUpper().Contains("SHIRT"))
                                {
                                    SelectedSlip.ShirtAmount = SelectedSlip.FinalPrice;

                                    if (SelectedSlip.ItemDescription.ToUpper().Contains("BOX"))
                                        Page_boBox = true;
                                }

                                break;

                            case 3:
                                SelectedSlip.ALAmount = SelectedSlip.FinalPrice;
                                break;

                            case 4:
                                SelectedSlip.POAmount = SelectedSlip.FinalPrice;
                                break;

                            case 5:
                                SelectedSlip.OTAmount = SelectedSlip.FinalPrice;
                                break;
                        }

                        SelectedSlip.IsFuturePrice = false;
                        SelectedSlip.IsPictureTaken = false;
                        SelectedSlip.IsSplit = false;
                        // Convert.ToDateTime of null returns DateTime.MinValue, so both dates
                        // start at that value.
                        SelectedSlip.PickupDate = Convert.ToDateTime(null);
                        SelectedSlip.EditDate = Convert.ToDateTime(null);
                        SelectedSlip.CreateDate = DateTime.Now;
                        SelectedSlip.CreateEmpID = SettingInfo.EmployeeID;
                        SelectedSlip.GroupID = intGroup;
                        // ItemCode comes from the group code, the same value btnChangePrice
                        // switches on to choose which amount field to update.
                        SelectedSlip.ItemCode = getCurrentGroupCode(intGroup);

                        SelectedSlip.IsSeperate = true;

                        // currentSLipItemGUid now points at the new item; MemoSelected stamps this
                        // ID on a newly created memo option.
                        slipItems.Add(SelectedSlip);  // adds to the end of list
                        currentSLipItemGUid = SelectedSlip.ID;
                    }

                    // ADD TO GRID
                    GridItem gridItem = new GridItem();
                    gridItem.Serial = SelectedSlip.SerialNo;
                    gridItem.Kinds = getCurrentGroupCode(intGroup);
                    gridItem.Pieces = SelectedSlip.Pieces.ToString();
                    gridItem.Quantity = SelectedSlip.Quantity.ToString().ToString();
                    gridItem.Description = SelectedSlip.ItemDescription + System.Environment.NewLine;
                    // The grid shows the subtotal, not the final price, right-aligned in 10
                    // characters: 25.00 becomes "$25.00" with four leading spaces.
                    gridItem.Price = (("$" + SelectedSlip.Subtotal.ToString()).PadLeft(10));
                    gridItem.IsSeperate = SelectedSlip.IsSeperate;
                    gridItem.ItemID = SelectedSlip.ID;
                    gridItem.UnitPrice = SelectedSlip.UnitPrice;
                    gridItems.Add(gridItem);

                    Page_IntButtonIndex = -1;

                    btnAlterationWithService.IsEnabled = false;
                    btnMerge.Content = "Merge";

                    dgInvoice.SelectedIndex = dgInvoice.Items.Count;

                    reOrganizeInvoiceGrid();

                    // for selecting item in grid
                    SlipItem SelectedItem = new SlipItem();
                    SelectedItem = SelectedSlip;

                    reOrganizeInvoiceGrid();

                    // Finds the new item by reference; since it was appended it ends at the last
                    // index, and if it were not found i would end at slipItems.Count.
                    int i = 0;
                    for (; i < slipItems.Count; ++i)
                    {
                        if (SelectedItem == slipItems[i])
                            break;
                    }
                    dgInvoice.SelectedIndex = i;

                    // ContainerFromIndex returns null for a row with no generated container yet,
                    // so focus moves only when a row object comes back.
                    if (dgInvoice.Items.Count > 0)
                    {
                        var row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex);
                        if (row != null) row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        var row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromItem(dgInvoice.SelectedItem);
                        if (row != null) row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }

                    resetCount();
                }
            }
            catch (Exception ex)
            {
                // If the failure happens after slipItems.Add, the item stays in the list even
                // though the grid steps may not have run.
                GlobalModules.writeMessageToFile("Drop-Off : TemporaryItem_Clicked() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : TemporaryItem_Clicked() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Lets the user edit the selected item's description, quantity and price. "NC" and "PL"
        /// zero the item's non-AL charges; any other entry is parsed as a decimal and becomes the
        /// new SubtotalButAL, after which discount, tax and final price are recomputed and copied
        /// to the group amount field.
        /// </summary>
        private void btnChangePrice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SlipItem SelectedItem = null;
                // This selection rule is shared with btnRedo, getItemMemoFromOptionList and
                // MemoSelected: when Page_intCurrentGridIndex is the last index the last item is
                // used; otherwise the grid's SelectedIndex must be a valid list index, or the
                // indexer throws into the catch block.
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                    SelectedItem = slipItems.LastOrDefault();
                else
                    SelectedItem = slipItems[dgInvoice.SelectedIndex];

                dlgChangePrice dlg = new dlgChangePrice();

                // The dialog sees only SubtotalButAL, formatted with the invariant culture so the
                // decimal separator is always a dot, e.g. "25.00".
                dlg.OriginalPrice = SelectedItem.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                dlg.TotalQty = SelectedItem.Quantity.ToString();
                dlg.TotalQtyOnly = SelectedItem.Quantity;
                dlg.Description = SelectedItem.ItemDescription;

                dlg.ShowDialog();

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    SelectedItem.ItemDescription = dlg.Description;

                    if (dlg.boDescriptionChanged)
                    {
                        // The new ItemID is 99999 plus the piece total shown in lblTotalPcs, e.g.
                        // a label reading 3 gives 100002.
                        SelectedItem.ItemID = 99999 + Convert.ToInt16(lblTotalPcs.Content);
                        // "NC" and "PL" carry no numeric price, so the unit price is set only
                        // from other values.
                        if (dlg.ChangePrice != "NC" && dlg.ChangePrice != "PL")
                            SelectedItem.UnitPrice = Convert.ToDecimal(dlg.ChangePrice);
                    }

                    // Only pieces follow a quantity change: with UnitPieces 2 and a new quantity
                    // of 4, Pieces becomes 8, while the price comes from the entered value below.
                    if (dlg.TotalQtyOnly != SelectedItem.Quantity)  // after quantity changes
                    {
                        SelectedItem.Quantity = dlg.TotalQtyOnly;
                        SelectedItem.Pieces = dlg.TotalQtyOnly * SelectedItem.UnitPieces;
                    }

                    switch (dlg.ChangePrice)
                    {
                        case "NC":
                            SelectedItem.ItemDescription = SelectedItem.ItemDescription + " - NO CHARGE";
                            SelectedItem.SubtotalButAL = 0;
                            SelectedItem.Discount = 0;
                            SelectedItem.Tax = 0;
                            // SubtotalAL is kept, so Subtotal falls back to just that part while
                            // FinalPrice is still set to 0.
                            SelectedItem.Subtotal = SelectedItem.SubtotalButAL + SelectedItem.SubtotalAL;
                            SelectedItem.FinalPrice = 0;
                            break;
                        case "PL":
                            SelectedItem.ItemDescription = SelectedItem.ItemDescription + " - PRICE LATER";
                            SelectedItem.SubtotalButAL = 0;
                            SelectedItem.FinalPrice = 0;
                            SelectedItem.Discount = 0;
                            SelectedItem.Tax = 0;
                            SelectedItem.Subtotal = SelectedItem.SubtotalButAL + SelectedItem.SubtotalAL;
                            // Unlike NC, price later also flags the item as future-priced and
                            // changes the status of the whole slip to PriceLater.
                            SelectedItem.IsFuturePrice = true;
                            slip.InvoiceStatusCode = (int)InvoiceStatusCode.PriceLater;
                            break;
                        default:
                            // A value that is not a number makes Convert.ToDecimal throw; the
                            // catch block reports it, and the description and quantity changes
                            // made above stay on the item.
                            decimal NewPrice = Convert.ToDecimal(dlg.ChangePrice);

                            // The entered amount replaces the whole SubtotalButAL; it is not
                            // multiplied by the quantity.
                            SelectedItem.SubtotalButAL = NewPrice;

                            // This is the same swap used for temporary items: the discount rate is
                            // read for the item's own group, then the page group is restored so
                            // later code sees the original group.
                            int intTempCurrentRep = Page_intCurrentGroup;
                            Page_intCurrentGroup = SelectedItem.GroupID;
                            decimal decTentativeDiscount = getDicsountRate(0);
                            Page_intCurrentGroup = intTempCurrentRep;

                            // The discount applies to SubtotalButAL only, e.g. a rate of 0.10 on
                            // 20.00 gives 2.00, followed by the same two-decimal cut and optional
                            // treatRounding as elsewhere.
                            decimal decDiscount = decTentativeDiscount * SelectedItem.SubtotalButAL;
                            decDiscount = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(decDiscount, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));

                            if (Options.Rounding == 1)
                            {
                                decDiscount = treatRounding(decDiscount);
                            }
                            SelectedItem.Discount = decDiscount;
                            SelectedItem.Subtotal = SelectedItem.SubtotalButAL + SelectedItem.SubtotalAL;
                            // FinalPrice starts as Subtotal minus Discount, so any SubtotalAL part
                            // is included before tax is added.
                            SelectedItem.FinalPrice = SelectedItem.Subtotal - SelectedItem.Discount;

                            // Items without a button (temporary items have ItemID -1) or with
                            // button index 0 get no button tax rate; index n maps to itemButtons[n
                            // - 1]. TaxRate is a percentage, so 8.25 becomes 0.0825.
                            if (SelectedItem.ItemID == -1 || SelectedItem.intButtonIndex == 0)
                            {
                                Page_currentItemTaxRate = 0;
                            }
                            else
                            {
                                Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[SelectedItem.intButtonIndex - 1].TaxRate) * 0.01m;
                            }

                            // A nonzero button rate taxes the whole Subtotal minus Discount,
                            // SubtotalAL included, and Page_NoTax is not checked on this path.
                            if (Page_currentItemTaxRate != 0)
                            {
                                SelectedItem.Tax = ((SelectedItem.Subtotal - SelectedItem.Discount) * Page_currentItemTaxRate);
                                SelectedItem.Tax = Math.Round(SelectedItem.Tax, 2);
                            }
                            else
                            {
                                // When the button rate is zero, the rate comes from the category
                                // whose CategoryID is the group number times ten, as text, e.g.
                                // group 2 looks up "20". First throws if no category matches,
                                // which lands in the catch block.
                                decimal taxRate = Convert.ToDecimal(itemCategories.Where(itemCatogory => itemCatogory.CategoryID == (SelectedItem.GroupID * 10).ToString()).ToList().First().TaxRate);

                                taxRate = taxRate * 0.01m;

                                if (Page_NoTax == true)
                                    taxRate = 0; // tax exemption

                                // This tax covers only SubtotalButAL minus the discount, e.g.
                                // (20.00 - 2.00) * 0.0825 = 1.485, which Math.Round's default
                                // banker's rounding turns into 1.48.
                                SelectedItem.Tax = ((SelectedItem.SubtotalButAL) - SelectedItem.Discount) * taxRate;
                                SelectedItem.Tax = Math.Round(SelectedItem.Tax, 2);

                                // Any SubtotalAL part is taxed separately at the rate of the third
                                // entry of itemCategories, and Page_NoTax zeroes that rate too.
                                if (SelectedItem.SubtotalAL > 0)
                                {
                                    decimal alTaxRate = Convert.ToDecimal(itemCategories[2].TaxRate) * 0.01m;
                                    if (Page_NoTax == true)
                                        alTaxRate = 0; // tax exemption

                                    SelectedItem.Tax = SelectedItem.Tax + (SelectedItem.SubtotalAL * alTaxRate);
                                    SelectedItem.Tax = Math.Round(SelectedItem.Tax, 2);
                                }
                            }

                            SelectedItem.IsFuturePrice = false;
                            // Example: 20.00 - 2.00 + 1.48 gives a final price of 19.48.
                            SelectedItem.FinalPrice = SelectedItem.FinalPrice + SelectedItem.Tax;
                            SelectedItem.FinalPrice = Math.Round(SelectedItem.FinalPrice, 2);

                            // Only the codes D, L, P and O update an amount field here; any other
                            // code leaves the stored group amounts unchanged.
                            switch (SelectedItem.ItemCode)
                            {
                                case "D":
                                    SelectedItem.DCAmount = SelectedItem.FinalPrice;
                                    break;

                                case "L":
                                    SelectedItem.LDAmount = SelectedItem.FinalPrice;
                                    break;

                                case "P":
                                    SelectedItem.POAmount = SelectedItem.FinalPrice;
                                    break;

                                case "O":
                                    SelectedItem.OTAmount = SelectedItem.FinalPrice;
                                    break;
                            }

                            break;
                    }

                    reOrganizeInvoiceGrid();

                    resetCount();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : btnChangePrice_Click() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnChangePrice_Click() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Marks the selected item as a redo: the description gets " - REDO" and its subtotal,
        /// SubtotalButAL, discount, tax and final price are set to 0. SubtotalAL and the per-group
        /// amount fields are not changed, and each click appends the suffix again.
        /// </summary>
        private void btnRedo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    SlipItem SelectedItem = slipItems.LastOrDefault();
                    SelectedItem.ItemDescription = SelectedItem.ItemDescription + " - REDO";
                    SelectedItem.Subtotal = 0;
                    SelectedItem.SubtotalButAL = 0;
                    SelectedItem.Discount = 0;
                    SelectedItem.FinalPrice = 0;
                    SelectedItem.Tax = 0;
                    SelectedItem.FinalPrice = SelectedItem.FinalPrice + SelectedItem.Tax;
                }
                else
                {
                    SlipItem SelectedItem = slipItems[dgInvoice.SelectedIndex];
                    SelectedItem.ItemDescription = SelectedItem.ItemDescription + " - REDO";
                    SelectedItem.Subtotal = 0;
                    SelectedItem.SubtotalButAL = 0;
                    SelectedItem.Discount = 0;
                    SelectedItem.FinalPrice = 0;
                    SelectedItem.Tax = 0;
                    SelectedItem.FinalPrice = 0;
                }

                reOrganizeInvoiceGrid();

                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : btnRedo_Click() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnRedo_Click() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the text of the selected item's memo option, which is the first option with
        /// ItemOptionID -10, as its Description followed by its Comment. It returns an empty string
        /// when there is no such option or when the selection fails.
        /// </summary>
        private string getItemMemoFromOptionList()
        {
            string strResult = "";

            SlipItem SelectedItem = null;

            try
            {
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                    SelectedItem = slipItems.LastOrDefault();
                else
                    SelectedItem = slipItems[dgInvoice.SelectedIndex];

                for (int nOptionCounter = 0; nOptionCounter < SelectedItem.listSlipItemOptions.Count; ++nOptionCounter)
                {
                    if (SelectedItem.listSlipItemOptions[nOptionCounter].ItemOptionID == -10)
                    {
                        strResult = SelectedItem.listSlipItemOptions[nOptionCounter].Description +
                                    SelectedItem.listSlipItemOptions[nOptionCounter].Comment;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : btnMemo_Click() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnMemo_Click() " + ex.Message.ToString());
            }

            return strResult;
        }

        /// <summary>
        /// Shows the memo dialog prefilled with the selected item's memo and the invoice memo. On
        /// OK the invoice memo is always stored, and the item memo is applied through MemoSelected
        /// only when it is not empty.
        /// </summary>
        private void btnMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgMemo dlg = new dlgMemo();

                dlg.StrItemMemo = getItemMemoFromOptionList();
                dlg.StrInvoiceMemo = strInvoiceMemo;

                dlg.ShowDialog();

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // A cancelled dialog leaves strItemMemo at its previous value, and nothing is
                    // applied below.
                    strItemMemo = dlg.StrItemMemo == null ? "" : dlg.StrItemMemo;
                    // strInvoiceMemo is taken exactly as returned, null included, unlike the item
                    // memo, where null becomes an empty string.
                    strInvoiceMemo = dlg.StrInvoiceMemo;
                }

                // An empty item memo stops here, so clearing the memo text in the dialog does not
                // remove an existing memo option.
                if (dlg.DialogResult != System.Windows.Forms.DialogResult.OK || strItemMemo == "")
                    return;

                // MemoSelected reads strItemMemo from the field rather than from a parameter, so
                // the field must be set before this call.
                MemoSelected();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : btnMemo_Click() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnMemo_Click() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Puts strItemMemo on the selected item as its memo option (ItemOptionID -10), reusing the
        /// existing option or creating a new zero-priced one. For the last item it only adds the
        /// option; for another selected item it also adds the memo's subtotal, discount and tax to
        /// the item's totals.
        /// </summary>
        private void MemoSelected()
        {
            try
            {
                SlipItem SelectedItem = null;
                SlipItemOption SelectedMemo = null;

                #region Previous Memo

                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                    SelectedItem = slipItems.LastOrDefault();
                else
                    SelectedItem = slipItems[dgInvoice.SelectedIndex];

                for (int nOptionCounter = 0; nOptionCounter < SelectedItem.listSlipItemOptions.Count; ++nOptionCounter)
                {
                    if (SelectedItem.listSlipItemOptions[nOptionCounter].ItemOptionID == -10)
                    {
                        SelectedMemo = SelectedItem.listSlipItemOptions[nOptionCounter];
                        break;
                    }
                }

                // A new memo has zero price, pieces and subtotal, so adding it to an item's totals
                // changes none of the item's money fields.
                if (SelectedMemo == null)
                {
                    SelectedMemo = new SlipItemOption();
                    SelectedMemo.InvoiceItemID = currentSLipItemGUid;
                    SelectedMemo.UpchargeGroupCode = "MO";
                    SelectedMemo.ItemOptionID = -10;
                    SelectedMemo.Description = strItemMemo;
                    SelectedMemo.Comment = "";
                    // Contains is case-sensitive: "Starch" marks the memo as starch, while
                    // "starch" does not.
                    if (strItemMemo.Contains("Starch"))
                        SelectedMemo.IsStarch = true;
                    else
                        SelectedMemo.IsStarch = false;
                    SelectedMemo.UnitPiece = 0;
                    SelectedMemo.UnitPrice = 0m;
                    SelectedMemo.Quantity = 1;
                    SelectedMemo.CreateDate = DateTime.Now;
                    SelectedMemo.CreateEmpID = SettingInfo.EmployeeID;
                    SelectedMemo.isFuturePrice = false;
                    SelectedMemo.Pieces = 0;
                    SelectedMemo.Subtotal = 0;
                }
                else
                {
                    // An existing memo is updated in place; because its Description now equals
                    // strItemMemo, the description checks below find it.
                    SelectedMemo.Description = strItemMemo;
                    SelectedMemo.Comment = "";
                    SelectedMemo.Quantity = 1;
                }
                #endregion

                #region Selected Item Clothing Memo

                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    SlipItem slipItem_2 = slipItems.LastOrDefault();
                    if (slipItem_2.listSlipItemOptions.Count == 0)
                    {
                        slipItem_2.listSlipItemOptions.Add(SelectedMemo);
                    }
                    else
                    {
                        // The option is added only when no option already has the same
                        // description, so a memo already on the item is not added a second time.
                        if (slipItem_2.listSlipItemOptions
                            .Where(x => x.Description == strItemMemo).FirstOrDefault<SlipItemOption>() == null)
                        {
                            slipItem_2.listSlipItemOptions.Add(SelectedMemo);
                        }
                    }
                }
                else
                {
                    // The item at SelectedIndex is repriced: the memo subtotal is added to
                    // Subtotal and SubtotalButAL, and the memo pieces are added to Pieces.
                    SlipItem SelectedItem2 = slipItems[dgInvoice.SelectedIndex];
                    SelectedItem2.Subtotal = SelectedItem2.Subtotal + SelectedMemo.Subtotal;
                    SelectedItem2.SubtotalButAL = SelectedItem2.SubtotalButAL + SelectedMemo.Subtotal;
                    SelectedItem2.Pieces = SelectedItem2.Pieces + SelectedMemo.Pieces;

                    // The discount is computed on the memo subtotal alone, using the current page
                    // group, and is added to the item's existing discount.
                    decimal decDiscount = getDicsountRate(0) * SelectedMemo.Subtotal;
                    decDiscount = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(decDiscount, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));

                    if (Options.Rounding == 1)
                    {
                        decDiscount = treatRounding(decDiscount);
                    }
                    SelectedItem2.Discount = SelectedItem2.Discount + decDiscount;
                    SelectedItem2.FinalPrice = SelectedItem2.Subtotal - SelectedItem2.Discount;
                    if (SelectedItem2.ItemID == -1 || SelectedItem2.intButtonIndex == 0)
                        Page_currentItemTaxRate = 0;
                    else
                        Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[SelectedItem2.intButtonIndex - 1].TaxRate) * 0.01m;

                    // Tax for the memo part is added to the existing tax, and FinalPrice is
                    // rebuilt as Subtotal minus Discount plus the new total tax.
                    SelectedItem2.Tax = SelectedItem2.Tax + ((SelectedMemo.Subtotal - decDiscount) * Page_currentItemTaxRate);
                    SelectedItem2.Tax = Math.Round(SelectedItem2.Tax, 2);
                    SelectedItem2.FinalPrice = SelectedItem2.FinalPrice + SelectedItem2.Tax;
                    SelectedItem2.FinalPrice = Math.Round(SelectedItem2.FinalPrice, 2);

                    if (SelectedItem2.listSlipItemOptions.Count == 0)
                    {
                        SelectedItem2.listSlipItemOptions.Add(SelectedMemo);
                    }
                    else
                    {
                        // When an option has a matching description, its quantity and subtotal are
                        // increased by the memo's values instead of a second entry being added.
                        SlipItemOption alreadyExistsMemo = SelectedItem2.listSlipItemOptions.Where(x => x.Description == strItemMemo).FirstOrDefault<SlipItemOption>();

                        if (alreadyExistsMemo == null)
                        {
                            SelectedItem2.listSlipItemOptions.Add(SelectedMemo);
                        }
                        else
                        {
                            alreadyExistsMemo.Quantity = alreadyExistsMemo.Quantity + SelectedMemo.Quantity;
                            alreadyExistsMemo.Subtotal = alreadyExistsMemo.Subtotal + SelectedMemo.Subtotal;
                        }
                    }
                }
                #endregion

                reOrganizeInvoiceGrid();

                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - MemoSelected : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - MemoSelected : " + ex.Message.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Saves the current invoice as a hold and opens DropMain for the same customer. It does
        /// nothing in edit or hold mode, and it shows a notice instead of saving when the piece
        /// total reads "0".
        /// </summary>
        private void btnHold_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((Page_boEditMode || Page_boHoldMode))
                    return;

                reOrganizeInvoiceGrid();

                // An empty invoice is not held: the notice explains why and the drop-off screen
                // stays open.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    WindowOK dlg = new WindowOK();
                    dlg.StrInformation = "You didn't select any items!";
                    dlg.ShowDialog();
                    return;
                }

                // Page_invoiceNo is set before saveHoldInvoice is called; if either call throws,
                // the catch block reports it and the screen does not switch to DropMain.
                Page_invoiceNo = getInvoiceNo();
                saveHoldInvoice();

                DropMain dm = new DropMain(Page_customerID, 1); // current customer
                GlobalModules.JumpToWindow(this, dm);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnHold_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnHold_Click : " + ex.Message.ToString());
            }
        }
    }
}
