/*
 * Handles the drop-off screen's extra-option panel, its number pad and the invoice grid's scroll
 * and delete buttons. A click on an option button adds a SlipItemOption to the selected invoice
 * row, or raises the quantity of a matching one. It then adds one unit's price and pieces to that
 * row, recalculates the row and rebuilds the grid. Function buttons bypass all of this and go
 * through runMoreFunctions by their label text. Page_NumberPadForWHAT is set by option clicks (2,
 * or 3 for alterations) and by temporaryItems (1), and it decides what NumberPad_Clicked changes.
 * lblInputCount holds the digits typed so far and is cleared on each option click.
 * btnMoreCancel_Click resets the per-category page counters that option clicks read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;

using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Windows.Input;
using MainModule.Drop;


namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {

        #region UpchargeMoreOption_Clicked
        /// <summary>
        /// Handles a click on one of the option buttons for the selected invoice row. The category
        /// comes from Page_MoreUpchargeMode and the button from its name. The option is found by ID
        /// in the row's list or created new, then the row's subtotals and pieces grow by one unit.
        /// The grid is rebuilt and the earlier selection is restored. dgInvoice must have a row
        /// selected: with index -1 the lookups throw and the catch reports it.
        /// </summary>
        private void UpchargeMoreOption_Clicked(object sender, RoutedEventArgs e)
        {

            int intButtonIndex;
            int MorePageIndex;
            int intItemOptionID;
            int lintQty;

            int pintSelectedGridCurrentCell;
            lintQty = 1;

            // Clearing the label starts a fresh number-pad entry. Mode 2 makes the next digits set
            // the quantity of the last option in the row's list; the alteration case switches this
            // to 3.
            lblInputCount.Content = "";
            Page_NumberPadForWHAT = 2;


            try
            {

                string pstrButtonName;
                pstrButtonName = (sender as Button).Name.ToString();
                pstrButtonName.Substring(0, 8);

                string lstrGroupCode;
                lstrGroupCode = "";

                intItemOptionID = 0;
                string loLabelText;
                loLabelText = "";

                decimal loLabelPrice;
                loLabelPrice = 0;

                bool lboStarch;
                lboStarch = false;


                bool lboAlteration;
                lboAlteration = false;

                int lintExtraPieces;
                lintExtraPieces = 0;
                Page_OneCopyFlag = false;

                pintSelectedGridCurrentCell = 0;
                // Saved so the same row can be selected again once reOrganizeInVoiceGrid has
                // rebuilt the grid at the end.
                pintSelectedGridCurrentCell = this.dgInvoice.SelectedIndex;

                SlipItemOption lselectedOption = null;


                MorePageIndex = 0;

                // Each category case sets a two-letter group code, which is stored on the option
                // as UpchargeGroupCode. It also reads the option ID, description, price and extra
                // pieces from the clicked button's entry in itemMoreButtons.
                switch (Page_MoreUpchargeMode)
                {
                    case 4: // alteration

                        if (intAlterCurrentPageNo == 1)
                        {
                            MorePageIndex = 0;

                        }
                        else if (intAlterCurrentPageNo >= 2)
                        {
                            MorePageIndex = intAlterCurrentPageNo * 22;
                        }

                        // The text after the first 15 characters of the button's name is read as
                        // its 1-based number. A suffix of "3" reads itemMoreButtons[2]. A suffix
                        // that is not a number throws, and the catch reports it.
                        intButtonIndex = Convert.ToInt16(pstrButtonName.Substring(15));


                        // As in the other categories, the button number alone picks from
                        // itemMoreButtons, so the page offset computed above is not used.
                        lselectedOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemMoreButtons[intButtonIndex - 1].UpchargeID);

                        lstrGroupCode = "AL";
                        intItemOptionID = itemMoreButtons[intButtonIndex - 1].UpchargeID;
                        // A negative UpchargeID ends the click before anything is added or
                        // totalled.
                        if (intItemOptionID < 0) { return; }


                        loLabelText = itemMoreButtons[intButtonIndex - 1].LabelDescription.Text;
                        loLabelPrice = Convert.ToDecimal(itemMoreButtons[intButtonIndex - 1].LabelPrice.Content);
                        // This sets the button's ExtraPieces to 0 and uses that 0, so an
                        // alteration option adds no pieces to the row.
                        lintExtraPieces = itemMoreButtons[intButtonIndex - 1].ExtraPieces = 0;

                        lboAlteration = true;


                        // Mode 3 makes the number pad find the option by Page_AlterationID instead
                        // of taking the list's last entry. New alterations are inserted after
                        // earlier alterations, not appended, so the last entry may be a different
                        // option.
                        Page_NumberPadForWHAT = 3;

                        Page_AlterationID = intItemOptionID;

                        // Appends 'A' to the item code only when the code has no 'A' yet, so
                        // repeated alteration clicks add it once.
                        if (slipItems[dgInvoice.SelectedIndex].ItemCode.Contains('A') == false) { slipItems[dgInvoice.SelectedIndex].ItemCode = slipItems[dgInvoice.SelectedIndex].ItemCode + "A"; }


                        // When the popup setting is 1, the dialog opens with the button's
                        // description and price. Only an OK result replaces them. A price text
                        // that is not a decimal throws into the catch before anything is added.
                        if (Options.RAlterationPopup == 1)
                        {
                            dlgAlterDesc lAlterDialog = new dlgAlterDesc();

                            lAlterDialog.Price = loLabelPrice.ToString();
                            lAlterDialog.Description = loLabelText;
                            lAlterDialog.FuturePrice = false;
                            lAlterDialog.NoCharge = false;

                            lAlterDialog.ShowDialog();


                            if (lAlterDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                            {
                                loLabelText = lAlterDialog.Description;
                                loLabelPrice = Convert.ToDecimal(lAlterDialog.Price);
                            }
                        }

                        break;


                    case 1: // fabric

                        if (intFabricCurrentPageNo == 1)
                        {
                            MorePageIndex = 0;

                        }
                        else if (intFabricCurrentPageNo >= 2)
                        {
                            MorePageIndex = intFabricCurrentPageNo * 22;
                        }

                        intButtonIndex = Convert.ToInt16(pstrButtonName.Substring(15));

                        // If the selected row already has an option with this button's upcharge
                        // ID, the click raises that option's quantity instead of adding a second
                        // one.
                        lselectedOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemMoreButtons[intButtonIndex - 1].UpchargeID);

                        lstrGroupCode = "FB";
                        intItemOptionID = itemMoreButtons[intButtonIndex - 1].UpchargeID;
                        if (intItemOptionID < 0) { return; }

                        loLabelText = itemMoreButtons[intButtonIndex - 1].LabelDescription.Text;

                        loLabelPrice = Convert.ToDecimal(itemMoreButtons[intButtonIndex - 1].LabelPrice.Content);
                        // Fabric, color, miscellaneous and other options take the button's
                        // ExtraPieces, which are later added to the row's piece count.
                        lintExtraPieces = itemMoreButtons[intButtonIndex - 1].ExtraPieces;

                        break;

                    case 2: // color

                        if (intColorCurrentPageNo == 1)
                        {
                            MorePageIndex = 0;

                        }
                        else if (intColorCurrentPageNo >= 2)
                        {
                            MorePageIndex = intColorCurrentPageNo * 22;
                        }

                        intButtonIndex = Convert.ToInt16(pstrButtonName.Substring(15));

                        lselectedOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemMoreButtons[intButtonIndex - 1].UpchargeID);

                        lstrGroupCode = "CO";
                        intItemOptionID = itemMoreButtons[intButtonIndex - 1].UpchargeID;
                        if (intItemOptionID < 0) { return; }

                        loLabelText = itemMoreButtons[intButtonIndex - 1].LabelDescription.Text;

                        loLabelPrice = Convert.ToDecimal(itemMoreButtons[intButtonIndex - 1].LabelPrice.Content);
                        lintExtraPieces = itemMoreButtons[intButtonIndex - 1].ExtraPieces;
                        break;

                    case 3: // miscellaneous

                        if (intMisceCurrentPageNo == 1)
                        {
                            MorePageIndex = 0;

                        }
                        else if (intMisceCurrentPageNo >= 2)
                        {
                            MorePageIndex = intMisceCurrentPageNo * 22;
                        }

                        intButtonIndex = Convert.ToInt16(pstrButtonName.Substring(15));

                        lselectedOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemMoreButtons[intButtonIndex - 1].UpchargeID);

                        lstrGroupCode = "MI";
                        intItemOptionID = itemMoreButtons[intButtonIndex - 1].UpchargeID;
                        if (intItemOptionID < 0) { return; }

                        loLabelText = itemMoreButtons[intButtonIndex - 1].LabelDescription.Text;
                        loLabelPrice = Convert.ToDecimal(itemMoreButtons[intButtonIndex - 1].LabelPrice.Content);
                        lintExtraPieces = itemMoreButtons[intButtonIndex - 1].ExtraPieces;

                        break;

                    case 5: // others

                        if (intBrandCurrentPageNo == 1)
                        {
                            MorePageIndex = 0;

                        }
                        else if (intBrandCurrentPageNo >= 2)
                        {
                            MorePageIndex = intBrandCurrentPageNo * 22;
                        }

                        intButtonIndex = Convert.ToInt16(pstrButtonName.Substring(15));

                        lselectedOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemMoreButtons[intButtonIndex - 1].UpchargeID);

                        lstrGroupCode = "OT";
                        intItemOptionID = itemMoreButtons[intButtonIndex - 1].UpchargeID;

                        if (intItemOptionID < 0) { return; }

                        loLabelText = itemMoreButtons[intButtonIndex - 1].LabelDescription.Text;
                        loLabelPrice = Convert.ToDecimal(itemMoreButtons[intButtonIndex - 1].LabelPrice.Content);
                        lintExtraPieces = itemMoreButtons[intButtonIndex - 1].ExtraPieces;

                        break;


                    case 6: // functions

                        if (intBrandCurrentPageNo == 1)
                        {
                            MorePageIndex = 0;

                        }
                        else if (intBrandCurrentPageNo >= 2)
                        {
                            MorePageIndex = intBrandCurrentPageNo * 22;
                        }

                        intButtonIndex = Convert.ToInt16(pstrButtonName.Substring(15));

                        lstrGroupCode = "FC";
                        intItemOptionID = 999;
                        if (intItemOptionID < 0) { return; }

                        // Function buttons run the action named by the button's label text and
                        // return here. No option is created and no total is changed.
                        runMoreFunctions(itemMoreButtons[intButtonIndex - 1].LabelDescription.Text);
                        return;
                }


                // A new option starts at quantity 1, and its Pieces and Subtotal are unit values
                // times that quantity. Price 4.00 with 2 extra pieces gives Subtotal 4.00 and
                // Pieces 2.
                if (lselectedOption == null)
                {
                    lintQty = 1;
                    lselectedOption = new SlipItemOption();

                    // Links the option to the GUID in currentSLipItemGUid; temporaryItems sets
                    // this to the row it adds.
                    lselectedOption.InvoiceItemID = currentSLipItemGUid;
                    lselectedOption.UpchargeGroupCode = lstrGroupCode;
                    lselectedOption.Description = loLabelText;
                    lselectedOption.ItemOptionID = intItemOptionID;
                    lselectedOption.Comment = "";
                    lselectedOption.IsStarch = lboStarch;
                    lselectedOption.IsAlteration = lboAlteration;

                    lselectedOption.UnitPiece = lintExtraPieces;
                    lselectedOption.UnitPrice = loLabelPrice;

                    lselectedOption.CreateDate = System.DateTime.Now;
                    lselectedOption.CreateEmpID = MainModule.Common.SettingInfo.EmployeeID;
                    lselectedOption.isFuturePrice = false;
                    lselectedOption.Quantity = lintQty;
                    lselectedOption.Pieces = lintExtraPieces * lintQty;
                    lselectedOption.Subtotal = loLabelPrice * lintQty;
                }
                else
                {
                    lintQty = 1;
                    // An existing option gains one unit. Its Subtotal is recomputed as the current
                    // label price times the new quantity: going from 2 to 3 at 4.00 gives 12.00.
                    // If the label price changed since the earlier clicks, those units are
                    // repriced as well.
                    lselectedOption.Quantity = lselectedOption.Quantity + lintQty;
                    lselectedOption.Pieces = lselectedOption.Pieces + (lintExtraPieces * lintQty);
                    lselectedOption.Subtotal = loLabelPrice * lselectedOption.Quantity;
                }


                // When the selected row is the last one it is reached through LastOrDefault,
                // otherwise by index. Both branches then apply the same update to that row.
                if (dgInvoice.SelectedIndex == slipItems.Count - 1)
                {


                    SlipItem lslipItems = (slipItems.LastOrDefault());

                    decimal lbValue;
                    int lintExtraPiece;
                    // Only one unit's worth is added to the row, matching the option's quantity
                    // rising by one. At 4.00 the row's Subtotal rises by 4.00 even when the
                    // option's own Subtotal is now 12.00.
                    lbValue = loLabelPrice * lintQty;
                    lintExtraPiece = lintExtraPieces * lintQty;



                    // Alteration value goes to SubtotalAL and other value to SubtotalButAL. Both
                    // are also added to Subtotal, so Subtotal stays the sum of the two.
                    if (lselectedOption.IsAlteration == false)
                    {
                        lslipItems.Subtotal = lslipItems.Subtotal + lbValue;
                        lslipItems.SubtotalButAL = lslipItems.SubtotalButAL + lbValue;
                    }
                    else
                    {

                        lslipItems.Subtotal = lslipItems.Subtotal + lbValue;
                        lslipItems.SubtotalAL = lslipItems.SubtotalAL + lbValue;
                    }
                    lslipItems.Pieces = lslipItems.Pieces + lintExtraPiece;



                    if (lslipItems.listSlipItemOptions.Count == 0)
                    {
                        lslipItems.listSlipItemOptions.Add(lselectedOption);
                    }
                    else
                    {
                        // The lookup returns the same object found before the switch, because it
                        // is the same list searched by the same ID. Copying Quantity and Subtotal
                        // onto it keeps that entry as computed above. A null result means the
                        // option is new and must be placed in the list.
                        SlipItemOption tmpItemOption = lslipItems.listSlipItemOptions.Where(x => x.ItemOptionID == intItemOptionID).FirstOrDefault();
                        if (tmpItemOption == null)
                        {
                            if (Page_MoreUpchargeMode == 4)
                            {
                                // New alterations go right after the last existing alteration.
                                // With [AL, AL, FB], the last alteration is at index 1, so both
                                // paths insert at 2. With no alteration present, an item code
                                // containing 'L' inserts at 1 (after the first option) and any
                                // other code inserts at 0.
                                int idxStartInsert = 0;
                                if (lslipItems.ItemCode.Contains('L')) // if exist last cloth
                                {
                                    for (int i = 0; i < lslipItems.listSlipItemOptions.Count; i++)
                                    {
                                        if (lslipItems.listSlipItemOptions[i].IsAlteration)
                                            idxStartInsert = i;
                                    }

                                    lslipItems.listSlipItemOptions.Insert(idxStartInsert + 1, lselectedOption);
                                }
                                else
                                {
                                    for (int i = 0; i < lslipItems.listSlipItemOptions.Count; i++)
                                    {
                                        if (lslipItems.listSlipItemOptions[i].IsAlteration)
                                            idxStartInsert = i + 1;
                                    }

                                    lslipItems.listSlipItemOptions.Insert(idxStartInsert, lselectedOption);
                                }
                            }
                            else
                            {
                                // Other categories append to the end, which is the entry
                                // number-pad mode 2 edits through LastOrDefault.
                                lslipItems.listSlipItemOptions.Add(lselectedOption);
                            }
                        }
                        else
                        {
                            tmpItemOption.Quantity = lselectedOption.Quantity;
                            tmpItemOption.Subtotal = lselectedOption.Subtotal;
                        }
                    }

                    // FinalPrice is set from the updated Subtotal, Tax, Env and Discount before
                    // the row is passed to reCalculateDiscountTaxEnv.
                    lslipItems.FinalPrice = lslipItems.Subtotal + lslipItems.Tax + lslipItems.Env - lslipItems.Discount;

                    reCalculateDiscountTaxEnv(lslipItems);

                }
                else
                {



                    // Same update for a selected row that is not the last one.
                    SlipItem lslipItems = slipItems[dgInvoice.SelectedIndex];

                    decimal lbValue;
                    int lintExtraPiece;
                    lbValue = loLabelPrice * lintQty;
                    lintExtraPiece = lintExtraPieces * lintQty;



                    if (lselectedOption.IsAlteration == false)
                    {
                        lslipItems.Subtotal = lslipItems.Subtotal + lbValue;
                        lslipItems.SubtotalButAL = lslipItems.SubtotalButAL + lbValue;
                    }
                    else
                    {

                        lslipItems.Subtotal = lslipItems.Subtotal + lbValue;
                        lslipItems.SubtotalAL = lslipItems.SubtotalAL + lbValue;
                    }
                    lslipItems.Pieces = lslipItems.Pieces + lintExtraPiece;



                    if (lslipItems.listSlipItemOptions.Count == 0)
                    {
                        lslipItems.listSlipItemOptions.Add(lselectedOption);
                    }
                    else
                    {
                        SlipItemOption tmpItemOption = lslipItems.listSlipItemOptions.Where(x => x.ItemOptionID == intItemOptionID).FirstOrDefault();
                        if (tmpItemOption == null)
                        {
                            // Uses the same alteration placement rule as the last-row branch.
                            if (Page_MoreUpchargeMode == 4)
                            {
                                int idxStartInsert = 0;
                                if (lslipItems.ItemCode.Contains('L')) // if exist last cloth
                                {
                                    for (int i = 0; i < lslipItems.listSlipItemOptions.Count; i++)
                                    {
                                        if (lslipItems.listSlipItemOptions[i].IsAlteration)
                                            idxStartInsert = i;
                                    }

                                    lslipItems.listSlipItemOptions.Insert(idxStartInsert + 1, lselectedOption);
                                }
                                else
                                {
                                    for (int i = 0; i < lslipItems.listSlipItemOptions.Count; i++)
                                    {
                                        if (lslipItems.listSlipItemOptions[i].IsAlteration)
                                            idxStartInsert = i + 1;
                                    }

                                    lslipItems.listSlipItemOptions.Insert(idxStartInsert, lselectedOption);
                                }
                            }
                            else
                            {
                                lslipItems.listSlipItemOptions.Add(lselectedOption);
                            }
                        }
                        else
                        {
                            tmpItemOption.Quantity = lselectedOption.Quantity;
                            tmpItemOption.Subtotal = lselectedOption.Subtotal;
                        }
                    }

                    lslipItems.FinalPrice = lslipItems.Subtotal + lslipItems.Tax + lslipItems.Env - lslipItems.Discount;

                    reCalculateDiscountTaxEnv(lslipItems);


                }


                // Rebuilds the grid from slipItems. The saved index is then selected again and its
                // item scrolled into view.
                reOrganizeInVoiceGrid();



                dgInvoice.SelectedIndex = pintSelectedGridCurrentCell;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));

            }
            catch (Exception ex)
            {
                // Every exception is written to the log file and shown in a message box, for
                // example from a missing selection or an unreadable price. Changes made before the
                // exception are kept.
                GlobalModules.writeMessageToFile("Drop Off - UpchargeMoreOption_Clicked : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - UpchargeMoreOption_Clicked : " + ex.Message.ToString());
            }
        }
        #endregion


        #region run more functions
        /// <summary>
        /// Maps a function button's label text to its action by exact, case-sensitive match. "Temp
        /// Items" must keep its mixed case, while the other labels are upper case. Text that
        /// matches no case does nothing.
        /// </summary>
        private void runMoreFunctions(string parFunctionName)
        {
            switch (parFunctionName)
            {
                #region temp items
                case "Temp Items":
                    temporaryItems();
                    break;
                #endregion

                #region prepay
                case "PREPAY":
                    prePay();
                    break;
                #endregion

                #region Discount
                case "ITEM DISC":
                    Discount();
                    break;
                #endregion

                #region Total discount
                case "TOTAL DISC":
                    TotalDiscount();
                    break;
                #endregion


                #region Redo
                case "REDO":
                    Redo();
                    break;
                #endregion

                #region No Charge
                case "NO CHARGE":
                    NoCharge();
                    break;
                #endregion

                #region sales
                case "SALES":
                    Sales();
                    break;
                #endregion

                #region kids
                case "KIDS":
                    Kids();
                    break;
                #endregion

                #region storage
                case "STORAGE":
                    Storage();
                    break;
                #endregion

                #region Delivery
                case "DELIVERY":
                    Delivery();
                    break;
                #endregion

                #region pickup slip
                case "PICK UP SLIP":
                    PickupSlip();
                    break;
                #endregion 

                #region Coupon
                case "COUPON":
                    Coupon();
                    break;
                #endregion

                #region NameTag
                case "NAME TAG":
                    NameTag();
                    break;
                #endregion

                #region QuickDrop
                case "QUICK DROP":
                    QuickDrop();
                    break;
                    #endregion

            }
        }


        /// <summary>
        /// Adds a free-form item from dlgTemporaryItem as a new invoice row with ItemID -1,
        /// discounted by the customer's rate for the chosen group, then selects and focuses it. If
        /// the dialog is not confirmed with OK, nothing changes.
        /// </summary>
        private void temporaryItems()
        {
            string invoiceDescription = "";
            decimal invoiceItemPrice = 0;
            int itemPieces = 1;
            int itemQty = 1;
            int itemGroup = 1;

            try
            {
                dlgTemporaryItem dlg = new dlgTemporaryItem();
                dlg.ShowDialog();

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Mode 1 makes later number-pad digits set this row's quantity.
                    this.Page_NumberPadForWHAT = 1;
                    invoiceDescription = dlg.Description;
                    invoiceItemPrice = dlg.Price;
                    itemPieces = dlg.Pieces;
                    itemQty = dlg.Quantity;
                    itemGroup = dlg.Group;

                    reorganizeEveryUpchargePanelButtons(-1);


                    SlipItem lCurrentSlipItem = null;
                    
                    if (lCurrentSlipItem == null)
                    {
                        lCurrentSlipItem = new SlipItem();
                        lCurrentSlipItem.ID = Guid.NewGuid();
                        // SerialNo is the row's 1-based position at the time it is added.
                        lCurrentSlipItem.SerialNo = slipItems.Count + 1;
                        lCurrentSlipItem.ItemID = -1;
                        lCurrentSlipItem.ItemDescription = invoiceDescription;

                        lCurrentSlipItem.listSlipItemOptions = new List<SlipItemOption>();

                        lCurrentSlipItem.Quantity = itemQty;
                        // Pieces is pieces per unit times quantity, so 2 pieces with quantity 3
                        // gives 6.
                        lCurrentSlipItem.Pieces = itemPieces * itemQty;
                        lCurrentSlipItem.UnitPieces = itemPieces;
                        lCurrentSlipItem.UnitPrice = invoiceItemPrice;
                        lCurrentSlipItem.GroupID = itemGroup;

                        decimal lsubTotal = invoiceItemPrice * itemQty;
                        lCurrentSlipItem.Subtotal = lsubTotal;
                        // The whole subtotal is also stored as SubtotalAL for the alteration
                        // group, or as SubtotalButAL for any other group.
                        if (itemGroup != (int)EnumItemOptionGroup.ALTERATION)
                        {
                            lCurrentSlipItem.SubtotalButAL = lCurrentSlipItem.Subtotal;
                        }
                        else
                        {
                            lCurrentSlipItem.SubtotalAL = lCurrentSlipItem.Subtotal;
                        }

                        // The rate comes back as a fraction. At price 4.50, quantity 2 and a
                        // stored discount of 10, Subtotal is 9.00, Discount is 0.90 and FinalPrice
                        // is 8.10.
                        decimal tmpDiscountRate = getDicsountRate(itemGroup, invoiceDescription);
                        lCurrentSlipItem.Discount = tmpDiscountRate * lCurrentSlipItem.Subtotal;
                        lCurrentSlipItem.FinalPrice = lCurrentSlipItem.Subtotal - lCurrentSlipItem.Discount;

                        decimal lTaxRate = 0;
                        lTaxRate = 0; //item Tax all deleted

                        // With the rate fixed at 0, Tax is 0 and FinalPrice stays Subtotal minus
                        // Discount, rounded to two decimals.
                        lCurrentSlipItem.Tax = (lCurrentSlipItem.Subtotal - lCurrentSlipItem.Discount) * lTaxRate;
                        lCurrentSlipItem.Tax = Math.Round(lCurrentSlipItem.Tax, 2);

                        lCurrentSlipItem.FinalPrice = lCurrentSlipItem.FinalPrice + lCurrentSlipItem.Tax;
                        lCurrentSlipItem.FinalPrice = Math.Round(lCurrentSlipItem.FinalPrice, 2);


                        // Copies FinalPrice into the amount field for the row's group. A group
                        // with no case here sets none of them.
                        switch (itemGroup)
                        {
                            case (int)EnumItemOptionGroup.DC:
                                lCurrentSlipItem.DCAmount = lCurrentSlipItem.FinalPrice;
                                break;
                            case (int)EnumItemOptionGroup.LD:
                                lCurrentSlipItem.LDAmount = lCurrentSlipItem.FinalPrice;

                                // ToUpper makes the "SHIRT" and "BOX" checks ignore case. A
                                // laundry item whose description has both also sets Page_boBox.
                                if (lCurrentSlipItem.ItemDescription.ToUpper().Contains("SHIRT") == true)
                                {
                                    lCurrentSlipItem.ShirtAmount = lCurrentSlipItem.FinalPrice;
                                    if (lCurrentSlipItem.ItemDescription.ToUpper().Contains("BOX") == true)
                                    {
                                        Page_boBox = true;
                                    }
                                }
                                break;
                            case (int)EnumItemOptionGroup.ALTERATION:
                                lCurrentSlipItem.ALAmount = lCurrentSlipItem.FinalPrice;
                                break;
                            case (int)EnumItemOptionGroup.POWASHING:
                                lCurrentSlipItem.POAmount = lCurrentSlipItem.FinalPrice;
                                break;
                            case (int)EnumItemOptionGroup.OTHERS:
                                lCurrentSlipItem.OTAmount = lCurrentSlipItem.FinalPrice;
                                break;
                        }



                        lCurrentSlipItem.IsFuturePrice = false;
                        lCurrentSlipItem.IsPictureTaken = false;
                        lCurrentSlipItem.IsSplit = false;

                        lCurrentSlipItem.PickupDate = Convert.ToDateTime(null);
                        lCurrentSlipItem.EditDate = Convert.ToDateTime(null);
                        lCurrentSlipItem.CreateDate = DateTime.Now;
                        lCurrentSlipItem.CreateEmpID = MainModule.Common.SettingInfo.EmployeeID;
                        lCurrentSlipItem.GroupID = itemGroup;
                        lCurrentSlipItem.ItemCode = getCurrentGroupCode(itemGroup * SW_SHOWDEFAULT);
                        lCurrentSlipItem.IsSeperate = true;


                        // The row is appended, and its ID becomes currentSLipItemGUid. New options
                        // from UpchargeMoreOption_Clicked record that ID as their InvoiceItemID.
                        slipItems.Add(lCurrentSlipItem);

                        currentSLipItemGUid = lCurrentSlipItem.ID;

                    }




                    reOrganizeInVoiceGrid();


                    SlipItem lLatestSlipItem = new SlipItem();
                    lLatestSlipItem = lCurrentSlipItem;

                    reOrganizeInVoiceGrid();

                    // Finds the new row by reference in slipItems. If it is not found, the
                    // selection falls back to index 0.
                    int foundWantedRecord = 0;
                    for (int i = 0; i < slipItems.Count; i++)
                    {
                        if (lLatestSlipItem == slipItems[i])
                        {
                            foundWantedRecord = i;
                            break;
                        }
                    }
                    dgInvoice.SelectedIndex = foundWantedRecord;



                    // ContainerFromIndex and ContainerFromItem return null when the row's
                    // container has not been generated, so focus moves only when a row is
                    // returned.
                    if (dgInvoice.Items.Count > 0)
                    {
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex);
                        if (row != null)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    else
                    {
                        DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromItem(dgInvoice.SelectedItem);
                        if (row != null)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : TemporaryItem_Clicked() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : TemporaryItem_Clicked() " + ex.Message.ToString());
            }
        }




        /// <summary>
        /// Runs SelectPrepay. Then, when Options.onlyWashNFold is positive and grdWF's top margin
        /// is 323, it gives grdWF a new margin and hides it.
        /// </summary>
        private void prePay()
        {
            SelectPrepay();

            if (Options.onlyWashNFold > 0)
            {
                if (grdWF.Margin.Top == 323)
                {
                    grdWF.Margin = new Thickness(323, 1040, 0, -544);
                    grdWF.Visibility = Visibility.Hidden;
                }
            }
        }

        #endregion


        #region getDicsountRate
        /// <summary>
        /// Returns the customer's discount for the group as a fraction: the stored value times
        /// 0.01, so 15 gives 0.15. A laundry item whose description contains SHIRT in any case uses
        /// DiscountShirt instead of DiscountLD. A group with no case returns 0. An exception is
        /// logged and shown, and the method returns whatever rate was set before it.
        /// </summary>
        private decimal getDicsountRate(int parItemGroup, string parDescription)
        {
            decimal ldoubleRate;
            ldoubleRate = 0m;


            try
            {

                switch (parItemGroup)
                {
                    case (int)EnumItemOptionGroup.DC:

                        ldoubleRate = customer.DiscountDC;
                        break;
                    case (int)EnumItemOptionGroup.LD:
                        if (parDescription.ToUpper().Contains("SHIRT"))
                        {
                            ldoubleRate = customer.DiscountShirt;
                        }
                        else
                        {
                            ldoubleRate = customer.DiscountLD;
                        }

                        break;
                    case (int)EnumItemOptionGroup.ALTERATION:
                        ldoubleRate = customer.DiscountAL;
                        break;
                    case (int)EnumItemOptionGroup.POWASHING:
                        ldoubleRate = customer.DiscountPO;
                        break;
                    case (int)EnumItemOptionGroup.OTHERS:
                        ldoubleRate = customer.DiscountOT;
                        break;
                }


            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getDicsountRate : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getDicsountRate : " + ex.Message.ToString());
            }

            return ldoubleRate * 0.01m;
        }

        #endregion


        #region UP the hole
        /// <summary>
        /// Scrolls the invoice grid one page up. The ScrollViewer inside dgInvoice is looked up
        /// once and cached in _scrollViewer, which btnDown_Click shares. If none is found yet, the
        /// click does nothing.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null)
                {
                    _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(this.dgInvoice);
                }

                if (_scrollViewer == null)
                { return; }

                _scrollViewer.PageUp();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" r - Drop off - btnUp_Click : " + ex.Message.ToString());
                MessageBox.Show(" r - drop off - btnUp_Click : " + ex.Message.ToString());
            }

        }
        #endregion

        #region DOWN the hole
        /// <summary>
        /// Pages the invoice grid down, using the same cached ScrollViewer lookup as btnUp_Click.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null)
                {
                    _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(this.dgInvoice);
                }

                if (_scrollViewer == null)
                { return; }

                _scrollViewer.PageDown();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" r - Drop off  - btnDown_Click : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop off  - btnDown_Click : " + ex.Message.ToString());
            }
        }
        #endregion

        #region btnDelete_Click
        /// <summary>
        /// Removes the selected invoice row; with no selection (index below 0) it does nothing.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.dgInvoice.SelectedIndex < 0) { return; }


                // The row is removed by its grid index, which relies on the grid rows being in the
                // same order as slipItems.
                this.slipItems.RemoveAt(this.dgInvoice.SelectedIndex);
                this.lvByPound.ItemsSource = null;

                reOrganizeInVoiceGrid();

                // After the rebuild, the last row is selected, not the row next to the deleted
                // one. When no rows are left, the selection is not set.
                if (this.slipItems.Count > 0)
                {
                    this.dgInvoice.SelectedIndex = this.slipItems.Count - 1;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - btnDelete_Click : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off - btnDelete_Click : " + ex.Message.ToString());
            }
        }
        #endregion

        #region NumberPad click
        /// <summary>
        /// Number-pad key handler. The typed text is applied according to Page_NumberPadForWHAT: to
        /// the selected row's quantity, to an option's quantity, or to a payment or discount text
        /// box. For the three row modes (1 to 3) and any value with no branch, the row's subtotals,
        /// pieces and final price are recalculated from its options.
        /// </summary>
        private void NumberPad_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The characters after the first three of the button's name give the key, and "P"
                // stands for the decimal point. Each key appends to lblInputCount, so pressing 1
                // and then 2 gives "12".
                string btnValue = (sender as Button).Name.ToString().Substring(3);

                if (btnValue == "P")
                {
                    btnValue = ".";
                }
                this.lblInputCount.Content = this.lblInputCount.Content?.ToString() + btnValue;
                int pintSelectedGridCurrentCell;
                pintSelectedGridCurrentCell = 0;

                pintSelectedGridCurrentCell = this.dgInvoice.SelectedIndex;

                // With no row selected, or an entry that is empty or just "0", only modes 9 and 11
                // to 14 go on. Every other mode returns here, which keeps a quantity from being
                // set to 0.
                if (pintSelectedGridCurrentCell < 0 || (lblInputCount.Content.ToString() == "" || lblInputCount.Content.ToString() == "0"))
                {
                    if (Page_NumberPadForWHAT != 9 && Page_NumberPadForWHAT != 11 && Page_NumberPadForWHAT != 12 && Page_NumberPadForWHAT != 13 && Page_NumberPadForWHAT != 14)
                    {
                        return;
                    }
                }


                int pintInputCount = 0;
                string pstrAmountInput = "";
                // Modes 9, 11 to 14 and 21 to 23 keep the entry as text. Every other mode parses
                // it with Convert.ToInt16, so "12" becomes 12, and an entry containing a point
                // throws into the catch.
                if (Page_NumberPadForWHAT != 9 && Page_NumberPadForWHAT != 11 && Page_NumberPadForWHAT != 12
                    && Page_NumberPadForWHAT != 13 && Page_NumberPadForWHAT != 14
                    && Page_NumberPadForWHAT != 21 && Page_NumberPadForWHAT != 22 && Page_NumberPadForWHAT != 23)
                {
                    pintInputCount = Convert.ToInt16(lblInputCount.Content.ToString());
                }
                else
                {
                    pstrAmountInput = Convert.ToString(lblInputCount.Content.ToString());
                }


                // Mode 1 sets the row's quantity and multiplies it by the pieces per unit. A
                // UnitPrice of 0 is first filled in from the current totals, so the later
                // recalculation keeps the row's value.
                if (Page_NumberPadForWHAT == 1)
                {

                    if (this.slipItems[this.dgInvoice.SelectedIndex].UnitPrice == 0)
                    {
                        // A unit price of 0 is filled in from Subtotal divided by Quantity. This
                        // divides by zero when Quantity is 0.
                        this.slipItems[this.dgInvoice.SelectedIndex].UnitPrice = this.slipItems[this.dgInvoice.SelectedIndex].Subtotal / this.slipItems[this.dgInvoice.SelectedIndex].Quantity;
                    }
                    this.slipItems[this.dgInvoice.SelectedIndex].Quantity = pintInputCount;
                    this.slipItems[this.dgInvoice.SelectedIndex].Pieces = pintInputCount * this.slipItems[this.dgInvoice.SelectedIndex].UnitPieces;
                }
                else if (Page_NumberPadForWHAT == 2)
                {
                    // Mode 2 edits the last option in the row's list, which is where an option
                    // click appends. Pieces and Subtotal become the unit values times the new
                    // count. An empty list gives null here, and the exception goes to the catch.
                    SlipItemOption lucDetail = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions.LastOrDefault();

                    lucDetail.Quantity = pintInputCount;
                    lucDetail.Pieces = pintInputCount * lucDetail.UnitPiece;
                    lucDetail.Subtotal = pintInputCount * lucDetail.UnitPrice;
                }
                else if (Page_NumberPadForWHAT == 3)
                {
                    // Mode 3 finds the alteration by the ID saved at the click. If no option has
                    // that ID, nothing is edited but the row is still recalculated below.
                    SlipItemOption lucDetail = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == Page_AlterationID);
                    if (lucDetail != null)
                    {
                        lucDetail.Quantity = pintInputCount;
                        lucDetail.Pieces = pintInputCount * lucDetail.UnitPiece;
                        lucDetail.Subtotal = pintInputCount * lucDetail.UnitPrice;
                    }
                }
                else if (Page_NumberPadForWHAT == 9)
                {
                    // Mode 9 only builds up the label text and changes nothing else.
                    return;

                }



                else if (Page_NumberPadForWHAT == 11) /*--cash--*/
                {
                    // The payment modes copy the whole typed text into their box and return,
                    // without recalculating the row.
                    txtCash.Text = pstrAmountInput;
                    return;
                }
                else if (Page_NumberPadForWHAT == 12) /*--card--*/
                {
                    txtCard.Text = pstrAmountInput;
                    return;
                }
                else if (Page_NumberPadForWHAT == 13) /*--check--*/
                {
                    txtCheck.Text = pstrAmountInput;
                    return;
                }
                else if (Page_NumberPadForWHAT == 14) /* -- credit -- */
                {
                    // Credit entry cannot exceed the current credit. With current credit 20 and
                    // txtCredit "15", typing a further 0 makes "150", which is rejected. The label
                    // goes back to "15", so the next key appends to the last accepted value.
                    if (Convert.ToDecimal(pstrAmountInput) > Convert.ToDecimal(this.txtCurrentCredit.Text))
                    {
                        lblInputCount.Content = txtCredit.Text;
                        return;
                    }
                    else
                    {
                        txtCredit.Text = pstrAmountInput;
                    }
                    return;
                }
                else if (Page_NumberPadForWHAT == 21) /*--- DC ---*/
                {
                    txtItemDC.Text = pstrAmountInput;
                    return;
                }
                else if (Page_NumberPadForWHAT == 22) /*--- ALDC ---*/
                {
                    txtItemALDC.Text = pstrAmountInput;
                    return;
                }
                else if (Page_NumberPadForWHAT == 23) /*--- Total DC ---*/
                {
                    txtItemDCTotal.Text = pstrAmountInput;
                    return;
                }

                else if(Page_NumberPadForWHAT == 10)
                {
                    // Mode 10 asks for a payment type to be chosen and changes nothing.
                    var dlg = new MainModule.Common.dlgOK();
                    dlg.StrInformation = "Please Select Payment Type.";
                    dlg.ShowDialog();

                    return;
                }




                // Rebuilds the row's totals from scratch. Alteration options are summed into one
                // total, all other options into another, and all option pieces are counted.
                decimal TotalSubTotal;
                decimal TotalAlterationSubtotal;
                int TotalPieces;

                TotalSubTotal = 0;
                TotalAlterationSubtotal = 0;
                TotalPieces = 0;

                foreach (SlipItemOption lucDetail in slipItems[dgInvoice.SelectedIndex].listSlipItemOptions)
                {
                    if (lucDetail.IsAlteration)
                    {
                        TotalAlterationSubtotal += lucDetail.Subtotal;
                    }
                    else
                    {
                        TotalSubTotal += lucDetail.Subtotal;
                    }
                    TotalPieces += lucDetail.Pieces;
                }

                var lslipItems = slipItems[dgInvoice.SelectedIndex];
                lslipItems.Pieces = lslipItems.Quantity * lslipItems.UnitPieces;
                // SubtotalButAL is the item's own price plus the other options, and SubtotalAL the
                // alterations. With quantity 2 at 3.00, a fabric option of 1.00 and an alteration
                // of 5.00, this gives 7.00, 5.00 and Subtotal 12.00.
                lslipItems.SubtotalButAL = (lslipItems.Quantity * lslipItems.UnitPrice) + TotalSubTotal;
                lslipItems.SubtotalAL = TotalAlterationSubtotal;
                lslipItems.Subtotal = lslipItems.SubtotalButAL + lslipItems.SubtotalAL;

                // At this call, Pieces covers only the item's own units; the option pieces are
                // added after it returns.
                reCalculateDiscountTaxEnv(lslipItems);

                lslipItems.Pieces = lslipItems.Pieces + TotalPieces;


                // FinalPrice is Subtotal minus Discount plus Tax and Env, using the values present
                // once reCalculateDiscountTaxEnv returns.
                lslipItems.FinalPrice = lslipItems.Subtotal - lslipItems.Discount + lslipItems.Tax + lslipItems.Env;


                reOrganizeInVoiceGrid();
                // Restores the row selected before the grid was rebuilt.
                this.dgInvoice.SelectedIndex = pintSelectedGridCurrentCell;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - drop off - NumberPad_Clicked : " + ex.Message.ToString());
                MessageBox.Show("r - drop off - NumberPad_Clicked : " + ex.Message.ToString());
            }
        }
        #endregion

        #region btnMoreCancel_Click
        /// <summary>
        /// Closes the option panel: the invoice grid gets its height back and grdMore is given a
        /// new margin.
        /// </summary>
        private void btnMoreCancel_Click(object sender, RoutedEventArgs e)
        {

            this.dgInvoice.Height = 511;


            
            this.grdMore.Margin = new Thickness(2, 767, 0, -422);

           
            // All five category page counters go back to 0. A page number of 0 passes neither the
            // ==1 nor the >=2 check in UpchargeMoreOption_Clicked, so MorePageIndex stays 0 there.
            intFabricCurrentPageNo = 0;
            intColorCurrentPageNo = 0;
            intAlterCurrentPageNo = 0;
            intMisceCurrentPageNo = 0;
            intBrandCurrentPageNo = 0;
        }

        #endregion
    }
}
