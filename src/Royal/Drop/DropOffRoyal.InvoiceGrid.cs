/*
 * Turns the list of slip items into the rows of the invoice grid and keeps the on-screen totals
 * and the slip object in step with it. getStarchID maps a short starch code to an upcharge
 * template ID and leaves the matching price, plus any box upcharge, in the shared decStarchPrice
 * field. UpchargeOption_Clicked adds an alteration, fabric, color, miscellaneous or other option
 * to the selected slip item, or increments one it already has, updates that item's subtotals and
 * pieces, and then calls reOrganizeInVoiceGrid. That method rebuilds gridItems from slipItems,
 * lays out each row's multi-line description and price text, and writes the summed totals to the
 * labels and to slip. Each method catches its own exceptions, logs them to file and shows them in
 * a message box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using MainModule.Common;
using MainModule.Model;
using AuthorizeNet;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;
using System.Globalization;
using System.Printing;
using System.Windows.Documents;
using System.Net.Mail;
using System.Collections.Generic;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Returns the ID of the starch upcharge template for parStarchInfo and also sets the
        /// decStarchPrice field, so callers must read that field after the call. The first
        /// character is a box flag and the rest is the starch level. For example, "13" becomes "03"
        /// and selects "Heavy Starch"; because it starts with "1", the newest BOX upcharge price
        /// for the item on itemButtons[6] is added as well. Returns 0 when no template matches or
        /// when an exception is caught, such as one from a null argument.
        /// </summary>
        int getStarchID(string parStarchInfo)
        {
            string strDesc = "";
            int intStarchID = 0;
            // Reset on every call so that a previous lookup's price never carries into this one.
            decStarchPrice = 0;

            try
            {
                // Prefixing "0" to everything after the first character turns levels 0 to 4 into
                // the case labels. Any other code leaves strDesc at its initial value, and the
                // query below runs with that.
                switch ("0" + parStarchInfo.Substring(1))
                {
                    case "00":
                        strDesc = "No Starch";
                        break;
                    case "01":
                        strDesc = "Light Starch";
                        break;
                    case "02":
                        strDesc = "Medium Starch";
                        break;
                    case "03":
                        strDesc = "Heavy Starch";
                        break;
                    case "04":
                        strDesc = "Extra Heavy Starch";
                        break;
                }
                // Several templates may share a description. Ordering by DisplayOrder and taking
                // the first one makes the choice repeatable.
                var starchQuery = from x in itemUpchargesTemplate
                                    where x.Description == strDesc
                                    orderby x.DisplayOrder
                                    select x;

                List<ItemUpchargeTemplate> itemUpchargeTemplateList = new List<ItemUpchargeTemplate>();

                itemUpchargeTemplateList = starchQuery.ToList();

                // With no match, the ID stays 0 and decStarchPrice stays 0, although the box
                // upcharge below may still add to the price.
                if (itemUpchargeTemplateList.Count > 0)
                {
                    intStarchID = Convert.ToInt32(itemUpchargeTemplateList[0].ID);
                    decStarchPrice = Convert.ToDecimal(itemUpchargeTemplateList[0].Price);
                }

                // The box upcharge applies only when the flag character is "1". Its price is added
                // on top of the starch price, while the returned ID stays the starch template's.
                if (parStarchInfo.Substring(0, 1) == "1")
                {   // Box Upcharge
                    // Matches BOX regardless of case, only for the item on button slot 6. The
                    // descending ItemUpchargeID order makes the highest ID win when several
                    // templates match.
                    var boxQuery = (from x in itemUpchargesTemplate
                                    where x.Description.ToUpper() == "BOX" && x.DropItemID == itemButtons[6].ItemID.ToString()
                                    orderby x.ItemUpchargeID descending
                                    select x);

                    List<ItemUpchargeTemplate> itemUpchargeTemplateList1 = new List<ItemUpchargeTemplate>();

                    itemUpchargeTemplateList1 = boxQuery.ToList();

                    if (itemUpchargeTemplateList1.Count > 0)
                    {
                        decStarchPrice += Convert.ToDecimal(itemUpchargeTemplateList1[0].Price);
                    }
                }
            }
            catch (Exception ex)
            {   GlobalModules.writeMessageToFile("Drop Off - getStarchID : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - getStarchID : " + ex.Message.ToString());
            }
            // An ID found before an exception was raised is still returned.
            return intStarchID;
        }

        /// <summary>
        /// Refresh InvoiceGrid
        /// </summary>
        public void reOrganizeInVoiceGrid()
        {
            try
            {
                // Running sums over all slip items. decAlter collects item payments and is shown
                // as the deposit.
                int intPcs = 0;
                decimal decSubtotal = 0;
                decimal decAlter = 0;
                decimal decMisce = 0;
                decimal decDiscount = 0;
                decimal decTax = 0;
                decimal decEnv = 0;
                decimal decTotal = 0;

                // History entries tagged 1, 2, 3 and ** record each stage of the rebuild, together
                // with the customer's phone and name.
                GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => reOrganizeInvoiceGrid : 1");

                // gridItems is rebuilt from scratch on every call, so slipItems alone decides the
                // rows. If slipItems is empty, only the cleared grid and resetTotalLabels take
                // effect, because labels and slip are written only inside the loop below.
                gridItems.Clear();

                resetTotalLabels();

                foreach (SlipItem slipItem in slipItems)
                {
                    GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => reOrganizeInvoiceGrid : 2 - " + slipItem.ItemDescription);
                    GridItem gridItem = new GridItem();
                    gridItem.Quantity = slipItem.Quantity.ToString();

                    gridItem.Description = slipItem.ItemDescription;
                    // The first line of the Price column uses SubtotalButAL, the item amount
                    // without alterations. Each alteration adds its own price line further down.
                    gridItem.Price = string.Format("{0:C}", slipItem.SubtotalButAL).PadLeft(6);

                    gridItem.Kinds = slipItem.ItemCode;
                    gridItem.Kinds = slipItem.ItemCode;
                    gridItem.NoPriceOption = "";

                    // For laundry items (code starting with "L") whose first option is a starch,
                    // ItemDescription also carries the starch name. An empty ItemCode throws here
                    // and ends in the catch.
                    if (slipItem.ItemCode.Substring(0, 1) == "L" && slipItem.listSlipItemOptions.Count > 0)
                    {
                        if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("STARCH"))
                        {
                            gridItem.ItemDescription = slipItem.ItemDescription + " " + slipItem.listSlipItemOptions[0].Description;
                        }
                        else
                        {
                            gridItem.ItemDescription = slipItem.ItemDescription;
                        }
                    }
                    else
                        gridItem.ItemDescription = slipItem.ItemDescription;

                    // A "W" item counts as one piece whatever its Pieces value is; every other
                    // item adds its Pieces.
                    if (slipItem.ItemCode == "W")
                    {
                        intPcs = intPcs + 1;
                    }
                    else
                    {
                        intPcs = intPcs + slipItem.Pieces;
                    }

                    decSubtotal = decSubtotal + slipItem.Subtotal;
                    decDiscount = decDiscount + slipItem.Discount;
                    decAlter = decAlter + slipItem.Payment;
                    decTotal = decTotal + slipItem.FinalPrice;
                    decMisce = decMisce + slipItem.Upcharge;
                    decTax = decTax + slipItem.Tax;
                    decEnv = decEnv + slipItem.Env;

                    // Options are appended to the row description in list order. This is why
                    // UpchargeOption_Clicked inserts new alterations at chosen positions.
                    if (slipItem.listSlipItemOptions != null && slipItem.listSlipItemOptions.Count > 0)
                    {
                        int i = 0;
                        string strDes = "";
                        bool bdFirst = false;

                        foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                        {
                            // The first option is separated from the text before it by two spaces,
                            // later options by one.
                            if (i == 0)
                            {
                                strDes = "  ";
                            }
                            else
                            {
                                strDes = " ";
                            }

                            // A starch option in first place joins the item's own line in upper
                            // case, with no quantity and no price line. For example, "Shirt" with
                            // "Heavy Starch" gives "Shirt  HEAVY STARCH".
                            if (i == 0 && slipItemOption.UpchargeGroupCode == "ST")
                            {
                                gridItem.Description = gridItem.Description + strDes + slipItemOption.Description.ToUpper();
                            }
                            else if (slipItemOption.IsAlteration) //Alteration前換行
                            {
                                // Each alteration starts a new indented line, and Price and
                                // NoPriceOption each gain a matching line so the alteration's
                                // price sits beside it. Descriptions containing DISC omit the
                                // "*quantity" suffix.
                                if (slipItemOption.Description.ToUpper().Contains("DISC")) //discount不 append qty
                                    gridItem.Description = gridItem.Description + "\n  " + slipItemOption.Description;
                                else
                                    gridItem.Description = gridItem.Description + "\n  " + slipItemOption.Description + "*" + slipItemOption.Quantity.ToString();

                                gridItem.Price = gridItem.Price + "\n" + string.Format("{0:C}", slipItemOption.Subtotal).PadLeft(6);
                                
                                // NoPriceOption holds one line per alteration with its
                                // NoPrintPrice flag, parallel to the extra Price lines.
                                gridItem.NoPriceOption = gridItem.NoPriceOption + "\n" + slipItemOption.NoPrintPrice.ToString();

                                // Records that the last option was an alteration, so the next
                                // non-alteration option starts on a fresh line instead of
                                // continuing the alteration's line.
                                bdFirst = true;
                            }
                            else
                            {
                                // The width check uses only the last line built so far, since
                                // earlier lines are already finished.
                                string strLastLine = gridItem.Description.Split('\n').LastOrDefault(); //拿出最後一行
                                int intLineCount = gridItem.Description.Split('\n').Length;

                                if (bdFirst)
                                    gridItem.Description = gridItem.Description + "\n ";
                                // Wraps when the last line, the option description and the digit
                                // count of Pieces together exceed 26 characters. For example,
                                // "Shirt  HEAVY STARCH" (19) with "Button" (6) and Pieces 1 (1)
                                // totals 26 and stays on the line, while "Buttons" would wrap.
                                if ((strLastLine.Length + slipItemOption.Description.Length + slipItemOption.Pieces.ToString().Length) > 26)
                                {
                                    gridItem.Description = gridItem.Description + "\n ";
                                    if (i == 0)
                                    {
                                        // On a wrapped first option, an ItemOptionID of 9999999
                                        // also suppresses the quantity suffix, just as a
                                        // description containing DISC does.
                                        if (slipItemOption.Description.ToUpper().Contains("DISC")) //discount不 append qty
                                            gridItem.Description = gridItem.Description + strDes + slipItemOption.Description;
                                        else if (slipItemOption.ItemOptionID == 9999999)
                                            gridItem.Description = gridItem.Description + strDes + slipItemOption.Description;
                                        else
                                            gridItem.Description = gridItem.Description + strDes + slipItemOption.Description + "*" + slipItemOption.Quantity.ToString();
                                    }
                                    else
                                    {
                                        if (slipItemOption.Description.ToUpper().Contains("DISC")) //discount不 append qty
                                            gridItem.Description = gridItem.Description + strDes + slipItemOption.Description;
                                        else
                                            gridItem.Description = gridItem.Description + strDes + slipItemOption.Description + "*" + slipItemOption.Quantity.ToString();
                                    }
                                }
                                else
                                {
                                    if (slipItemOption.Description.ToUpper().Contains("DISC")) //discount不 append qty
                                        gridItem.Description = gridItem.Description + strDes + slipItemOption.Description;
                                    else
                                        gridItem.Description = gridItem.Description + strDes + slipItemOption.Description + "*" + slipItemOption.Quantity.ToString();
                                }

                                // Cleared after any non-alteration option, so only the option
                                // directly after an alteration is forced onto a new line.
                                bdFirst = false;
                                // Whenever this option added lines to the description,
                                // NoPriceOption gains one empty line, so it grows as the
                                // description wraps.
                                if (gridItem.Description.Split('\n').Length > intLineCount)
                                    gridItem.NoPriceOption = gridItem.NoPriceOption + "\n";
                            }

                            i++;
                        }
                    }

                    GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => reOrganizeInvoiceGrid : 3 - " + gridItem.Description);

                    // Falls back to the plain item description if the text built above ended up
                    // empty.
                    if (gridItem.Description == "")
                    {
                        gridItem.Description = slipItem.ItemDescription;
                        GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => reOrganizeInvoiceGrid : ** -" + gridItem.Description);
                    }

                    // The row is added and the grid rebound once per slip item. The totals block
                    // below also runs once per item, so the labels and slip hold running sums
                    // until the last item has been processed.
                    gridItems.Add(gridItem);
                    dgInvoice.ItemsSource = gridItems;

                    // In edit mode with an amount already prepaid, that amount is spread over all
                    // slip items in list order, each taking up to its FinalPrice. For example, 30
                    // prepaid with items at 20 and 15 gives payments of 20 and 10, and nothing is
                    // left over.
                    if (Page_boEditMode == true && Page_PrepaidAmount > 0)
                    {
                        decimal PrepaidAmount = Page_PrepaidAmount;
                        foreach (SlipItem paidItem in slipItems)
                        {
                            paidItem.Payment = 0;
                            // When the remainder equals FinalPrice, the else branch gives the item
                            // the whole remainder, which is the same amount.
                            if (PrepaidAmount > paidItem.FinalPrice)
                            {
                                paidItem.Payment = paidItem.FinalPrice;
                                PrepaidAmount = PrepaidAmount - paidItem.Payment;
                            }
                            else
                            {
                                paidItem.Payment = PrepaidAmount;
                                PrepaidAmount = 0;
                            }
                        }

                        // In this mode the deposit is the full prepaid amount, replacing the
                        // payment sum collected above.
                        decAlter = Page_PrepaidAmount;

                        lblTotalPcs.Content = intPcs;
                        lblSubtotal.Content = decSubtotal.ToString("0.00", CultureInfo.InvariantCulture);
                        lblDiscount.Content = decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                        lblTax.Content = decTax.ToString("0.00", CultureInfo.InvariantCulture);
                        lblEnv.Content = decEnv.ToString("0.00", CultureInfo.InvariantCulture);
                        lblDeposit.Content = decAlter.ToString("0.00", CultureInfo.InvariantCulture);
                        lblTotal.Content = decTotal.ToString("0.00", CultureInfo.InvariantCulture);
                        // The balance due is total minus deposit and shows a dollar sign. The
                        // other labels are plain two-decimal numbers in invariant culture.
                        lblFinal.Content = "$" + (decTotal - decAlter).ToString("0.00", CultureInfo.InvariantCulture);

                        slip.Pieces = intPcs;
                        slip.Subtotal = decSubtotal;
                        slip.Discount = decDiscount;
                        slip.Tax = decTax;
                        slip.EnvCharge = decEnv;
                        slip.Amount = decTotal;
                        // slip mirrors the labels: Amount is the total and Balance is what is
                        // still owed after the deposit.
                        slip.Balance = decTotal - decAlter;
                    }
                    else if (Page_boEditMode == true && Page_PrepaidAmount == 0)
                    {
                        // Edit mode with nothing prepaid uses the summed item payments as the
                        // deposit.
                        lblTotalPcs.Content = intPcs;
                        lblSubtotal.Content = decSubtotal.ToString("0.00", CultureInfo.InvariantCulture);
                        lblDiscount.Content = decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                        lblTax.Content = decTax.ToString("0.00", CultureInfo.InvariantCulture);
                        lblEnv.Content = decEnv.ToString("0.00", CultureInfo.InvariantCulture);
                        lblDeposit.Content = decAlter.ToString("0.00", CultureInfo.InvariantCulture);
                        lblTotal.Content = decTotal.ToString("0.00", CultureInfo.InvariantCulture);
                        lblFinal.Content = "$" + (decTotal - decAlter).ToString("0.00", CultureInfo.InvariantCulture);

                        slip.Pieces = intPcs;
                        slip.Subtotal = decSubtotal;
                        slip.Discount = decDiscount;
                        slip.Tax = decTax;
                        slip.EnvCharge = decEnv;
                        slip.Amount = decTotal;
                        slip.Balance = decTotal - decAlter;
                    }
                    else if (Page_boEditMode == false)
                    {
                        // New slips, outside edit mode, follow the same rule as edit mode without
                        // prepayment.
                        lblTotalPcs.Content = intPcs;
                        lblSubtotal.Content = decSubtotal.ToString("0.00", CultureInfo.InvariantCulture);
                        lblDiscount.Content = decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                        lblTax.Content = decTax.ToString("0.00", CultureInfo.InvariantCulture);
                        lblEnv.Content = decEnv.ToString("0.00", CultureInfo.InvariantCulture);
                        lblDeposit.Content = decAlter.ToString("0.00", CultureInfo.InvariantCulture);
                        lblTotal.Content = decTotal.ToString("0.00", CultureInfo.InvariantCulture);
                        lblFinal.Content = "$" + (decTotal - decAlter).ToString("0.00", CultureInfo.InvariantCulture);

                        slip.Pieces = intPcs;
                        slip.Subtotal = decSubtotal;
                        slip.Discount = decDiscount;
                        slip.Tax = decTax;
                        slip.EnvCharge = decEnv;
                        slip.Amount = decTotal;
                        slip.Balance = decTotal - decAlter;
                    }
                }

            }
            catch (Exception ex)
            {   GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Adds one unit of an upcharge option to the slip item selected in dgInvoice, depending on
        /// which button raised the event. The first eight characters of the button name pick the
        /// group, and the digits after them give a 1-based slot in the matching button array. If
        /// the item already holds that option its quantity rises by one; otherwise a new option is
        /// created. Either way the price goes into the item's subtotals before the grid is rebuilt
        /// and the selection is restored.
        /// </summary>
        private void UpchargeOption_Clicked(object sender, RoutedEventArgs e)
        {
            int intButtonIndex = 0;
            int intItemOptionID;
            int intQuantity = 1;
            int lastSelectIndex = 0;

            // The input count and number-pad mode are reset before the selection check, so they
            // change even when no row is selected.
            lblInputCount.Content = "";

            Page_NumberPadForWHAT = 2;
            try
            {
                // sender must be a Button. A name shorter than eight characters or with a
                // non-numeric suffix throws, and the catch handles it.
                string speChar = (sender as Button).Name.ToString();  //choose which button of alteration on
                string uct = speChar.Substring(0, 8);
                string strUpchargeGroupCode = "";
                intItemOptionID = 0;

                string strDesc = "";
                decimal decPrice = 0;
                bool bdIsStarch = false;
                bool bdIsAlteration = false;
                int intUpchargePcs = 0;

                Page_OneCopyFlag = false;

                // Saved because reOrganizeInVoiceGrid rebinds the grid; the selection is restored
                // from this value at the end.
                lastSelectIndex = dgInvoice.SelectedIndex;

                SlipItemOption foundSlipItemOption = null;

                if (dgInvoice.SelectedIndex < 0)
                    return;

                // The first pass finds whether the selected item already holds the option and
                // reads the template ID. A negative UpchargeID marks a slot with no upcharge, and
                // the click is then ignored.
                switch (uct)
                {
                    case ("btnAlter"):
                        // For example, "btnAlter3" gives slot 3, which is read from
                        // itemAlterButtons[2].
                        intButtonIndex = Convert.ToInt16(speChar.Substring(8));

                        foundSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemAlterButtons[intButtonIndex - 1].UpchargeID);

                        strUpchargeGroupCode = "AL";
                        intItemOptionID = itemAlterButtons[intButtonIndex - 1].UpchargeID;
                        if (intItemOptionID < 0) return;
                        break;
                    case ("btnFabri"):
                        // For this group the number is read from the tenth character on, one
                        // position past the eight-character prefix.
                        intButtonIndex = Convert.ToInt16(speChar.Substring(9));

                        foundSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemFabricButtons[intButtonIndex - 1].UpchargeID);
                        strUpchargeGroupCode = "FB";
                        intItemOptionID = itemFabricButtons[intButtonIndex - 1].UpchargeID;
                        if (intItemOptionID < 0) return;
                        break;
                    case ("btnColor"):
                        intButtonIndex = Convert.ToInt16(speChar.Substring(8));

                        foundSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemColorButtons[intButtonIndex - 1].UpchargeID);
                        strUpchargeGroupCode = "CO";
                        intItemOptionID = itemColorButtons[intButtonIndex - 1].UpchargeID;
                        if (intItemOptionID < 0) return;
                        break;
                    case ("btnMisce"):
                        intButtonIndex = Convert.ToInt16(speChar.Substring(8));

                        foundSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemMisceButtons[intButtonIndex - 1].UpchargeID);
                        strUpchargeGroupCode = "MI";
                        intItemOptionID = itemMisceButtons[intButtonIndex - 1].UpchargeID;
                        if (intItemOptionID < 0) return;
                        break;
                    case ("btnOther"):
                        intButtonIndex = Convert.ToInt16(speChar.Substring(8));

                        foundSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemOtherButtons[intButtonIndex - 1].UpchargeID);
                        strUpchargeGroupCode = "OT";
                        intItemOptionID = itemOtherButtons[intButtonIndex - 1].UpchargeID;
                        if (intItemOptionID < 0) return;
                        break;
                    default:
                        break;
                }

                // The second pass reads the description label, the price label and the extra
                // pieces from the same button.
                switch (uct)
                {
                    case ("btnAlter"):
                        strDesc = itemAlterButtons[intButtonIndex - 1].LabelDescription.Text;
                        decPrice = Convert.ToDecimal(itemAlterButtons[intButtonIndex - 1].LabelPrice.Content);
                        // Alterations add no pieces: this sets both the button's ExtraPieces and
                        // intUpchargePcs to 0.
                        intUpchargePcs = itemAlterButtons[intButtonIndex - 1].ExtraPieces = 0;
                        bdIsAlteration = true;

                        // Alterations switch the number pad to mode 3 and store the chosen
                        // alteration's ID in Page_AlterationID.
                        Page_NumberPadForWHAT = 3;
                        Page_AlterationID = intItemOptionID;

                        // Adds "A" to the item code only once. This happens before the dialog, so
                        // the code keeps the "A" even if the dialog is cancelled.
                        if (!slipItems[dgInvoice.SelectedIndex].ItemCode.Contains('A'))
                        {
                            slipItems[dgInvoice.SelectedIndex].ItemCode = slipItems[dgInvoice.SelectedIndex].ItemCode + "A";
                        }

                        // When RAlterationPopup is 1, the user may edit the description and price.
                        // Only an OK result replaces the button's values, and a non-numeric price
                        // throws into the catch.
                        if (Options.RAlterationPopup == 1)
                        {
                            dlgAlterDesc dlgAlterDesc = new dlgAlterDesc();
                            dlgAlterDesc.Price = decPrice.ToString();
                            dlgAlterDesc.Description = strDesc;
                            dlgAlterDesc.FuturePrice = false;
                            dlgAlterDesc.NoCharge = false;
                            dlgAlterDesc.ShowDialog();
                            if (dlgAlterDesc.DialogResult == System.Windows.Forms.DialogResult.OK)
                            {
                                strDesc = dlgAlterDesc.Description;
                                decPrice = Convert.ToDecimal(dlgAlterDesc.Price);
                            }
                        }

                        break;
                    case ("btnFabri"):
                        strDesc = itemFabricButtons[intButtonIndex - 1].LabelDescription.Text;
                        decPrice = Convert.ToDecimal(itemFabricButtons[intButtonIndex - 1].LabelPrice.Content);
                        intUpchargePcs = itemFabricButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    case ("btnColor"):
                        strDesc = itemColorButtons[intButtonIndex - 1].LabelDescription.Text;
                        decPrice = Convert.ToDecimal(itemColorButtons[intButtonIndex - 1].LabelPrice.Content);
                        intUpchargePcs = itemColorButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    case ("btnMisce"):
                        strDesc = itemMisceButtons[intButtonIndex - 1].LabelDescription.Text;
                        decPrice = Convert.ToDecimal(itemMisceButtons[intButtonIndex - 1].LabelPrice.Content);
                        intUpchargePcs = itemMisceButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    case ("btnOther"):
                        strDesc = itemOtherButtons[intButtonIndex - 1].LabelDescription.Text;
                        decPrice = Convert.ToDecimal(itemOtherButtons[intButtonIndex - 1].LabelPrice.Content);
                        intUpchargePcs = itemOtherButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    default:
                        break;
                }

                // The existing per-unit price is Subtotal divided by Quantity. A zero Quantity
                // would raise DivideByZeroException into the catch.
                decimal decUnitPrice = foundSlipItemOption == null ? 0 : decimal.Divide(foundSlipItemOption.Subtotal, foundSlipItemOption.Quantity);

                // A new option starts at quantity 1, tagged with currentSLipItemGUid and the
                // current employee. Its pieces and subtotal equal one unit's extra pieces and
                // price.
                if (foundSlipItemOption == null)
                {
                    intQuantity = 1;

                    foundSlipItemOption = new SlipItemOption();
                    foundSlipItemOption.InvoiceItemID = currentSLipItemGUid;
                    foundSlipItemOption.UpchargeGroupCode = strUpchargeGroupCode;
                    foundSlipItemOption.Description = strDesc;
                    foundSlipItemOption.ItemOptionID = intItemOptionID;
                    foundSlipItemOption.Comment = "";
                    foundSlipItemOption.IsStarch = bdIsStarch;
                    foundSlipItemOption.IsAlteration = bdIsAlteration;
                    foundSlipItemOption.UnitPiece = intUpchargePcs;
                    foundSlipItemOption.UnitPrice = decPrice;
                    foundSlipItemOption.CreateDate = DateTime.Now;
                    foundSlipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                    foundSlipItemOption.isFuturePrice = false;
                    foundSlipItemOption.Quantity = intQuantity;
                    foundSlipItemOption.Pieces = intUpchargePcs * intQuantity;
                    foundSlipItemOption.Subtotal = decPrice * intQuantity;
                }
                else
                {
                    // An existing option gains exactly one unit: quantity +1, pieces plus the
                    // button's extra pieces, and subtotal plus the current price. For example, two
                    // clicks at 5.00 give quantity 2 and subtotal 10.00.
                    intQuantity = 1;
                    foundSlipItemOption.Quantity = foundSlipItemOption.Quantity + intQuantity;
                    foundSlipItemOption.Pieces = foundSlipItemOption.Pieces + intUpchargePcs * intQuantity;
                    foundSlipItemOption.Subtotal = foundSlipItemOption.Subtotal + decPrice;
                }

                // Both branches do the same bookkeeping. This one takes the last slip item through
                // LastOrDefault, which here is the selected item.
                if (dgInvoice.SelectedIndex == (slipItems.Count - 1))
                {
                    SlipItem sli = slipItems.LastOrDefault();

                    decimal decSubtotal = decPrice * intQuantity;
                    int intPieces = intUpchargePcs * intQuantity;
                    // Non-alteration prices go into SubtotalButAL, which the grid shows on the
                    // item's first line, while alteration prices go into SubtotalAL. Both also
                    // raise Subtotal.
                    if(foundSlipItemOption.IsAlteration == false)
                    {
                        sli.Subtotal = sli.Subtotal + decSubtotal;
                        sli.SubtotalButAL = sli.SubtotalButAL + decSubtotal;
                    }
                    else
                    {
                        sli.Subtotal = sli.Subtotal + decSubtotal;
                        sli.SubtotalAL = sli.SubtotalAL + decSubtotal;
                    }
                    sli.Pieces = sli.Pieces + intPieces;

                    // An empty list simply receives the option.
                    if (sli.listSlipItemOptions.Count == 0)
                    {
                        sli.listSlipItemOptions.Add(foundSlipItemOption);
                    }
                    else
                    {
                        // Looks the option up by ItemOptionID again. If it is found, the quantity
                        // and subtotal computed above are written back to it.
                        SlipItemOption sio = sli.listSlipItemOptions.Where(x => x.ItemOptionID == intItemOptionID).FirstOrDefault();
                        if (sio == null)
                        {
                            if (uct == "btnAlter")
                            {
                                // The position of a new alteration decides where it prints in the
                                // grid, because the grid lists options in order.
                                int dgInvoiceAlterationFirstIndex = 0; //保存alteration在正確的位置,
                                // For laundry items, the new alteration goes right after the last
                                // existing alteration, or at index 1 when there is none, so the
                                // first option stays on the item's line. For example, [Starch,
                                // Hem, Button] puts it at index 2.
                                if (sli.ItemCode.Contains('L')) //for洗滌
                                {
                                    for (int i = 0; i < sli.listSlipItemOptions.Count; i++)
                                    {
                                        if (sli.listSlipItemOptions[i].IsAlteration)
                                            dgInvoiceAlterationFirstIndex = i;
                                    }
                                    sli.listSlipItemOptions.Insert(dgInvoiceAlterationFirstIndex + 1, foundSlipItemOption);
                                }
                                else //其他
                                {
                                    // For other items it goes after the last alteration, or at the
                                    // front when there is none. For example, [Hem, Fabric] puts it
                                    // at index 1 and [Fabric] at index 0.
                                    for (int i = 0; i < sli.listSlipItemOptions.Count; i++)
                                    {
                                        if (sli.listSlipItemOptions[i].IsAlteration)
                                            dgInvoiceAlterationFirstIndex = i + 1;
                                    }
                                    sli.listSlipItemOptions.Insert(dgInvoiceAlterationFirstIndex, foundSlipItemOption);
                                }
                            }
                            else
                                sli.listSlipItemOptions.Add(foundSlipItemOption);

                        }
                        else
                        {
                            sio.Quantity = foundSlipItemOption.Quantity;
                            sio.Subtotal = foundSlipItemOption.Subtotal;
                        }
                    }
                    // FinalPrice is recomputed from the new Subtotal before
                    // reCalculateDiscountTaxEnv is called on the item.
                    sli.FinalPrice = ((sli.Subtotal - sli.Discount) + sli.Tax + sli.Env);
                    reCalculateDiscountTaxEnv(sli);
                }
                else
                {
                    // The same steps as above, for any selected row other than the last.
                    SlipItem sli = slipItems[dgInvoice.SelectedIndex];

                    decimal decSubtotal = decPrice * intQuantity;
                    int intPieces = intUpchargePcs * intQuantity;
                    if(foundSlipItemOption.IsAlteration == false)
                    {
                        sli.Subtotal = sli.Subtotal + decSubtotal;
                        sli.SubtotalButAL = sli.SubtotalButAL + decSubtotal;
                    }
                    else
                    {
                        sli.Subtotal = sli.Subtotal + decSubtotal;
                        sli.SubtotalAL = sli.SubtotalAL + decSubtotal;
                    }

                    sli.Pieces = sli.Pieces + intPieces;

                    // An empty list simply receives the option. Otherwise the lookup below decides
                    // between inserting a new entry and updating the existing one.
                    if (sli.listSlipItemOptions.Count == 0)
                    {
                        sli.listSlipItemOptions.Add(foundSlipItemOption);
                    }
                    else
                    {
                        SlipItemOption sio = sli.listSlipItemOptions.Where(x => x.ItemOptionID == intItemOptionID).FirstOrDefault();
                        if (sio == null)
                        {
                            if (uct == "btnAlter")
                            {
                                int dgInvoiceAlterationFirstIndex = 0; //保存alteration在正確的位置,
                                if (sli.ItemCode.Contains('L')) //for洗滌
                                {
                                    for (int i = 0; i < sli.listSlipItemOptions.Count; i++)
                                    {
                                        if (sli.listSlipItemOptions[i].IsAlteration)
                                            dgInvoiceAlterationFirstIndex = i;
                                    }
                                    sli.listSlipItemOptions.Insert(dgInvoiceAlterationFirstIndex + 1, foundSlipItemOption);
                                }
                                else //其他
                                {
                                    for (int i = 0; i < sli.listSlipItemOptions.Count; i++)
                                    {
                                        if (sli.listSlipItemOptions[i].IsAlteration)
                                            dgInvoiceAlterationFirstIndex = i + 1;
                                    }
                                    sli.listSlipItemOptions.Insert(dgInvoiceAlterationFirstIndex, foundSlipItemOption);
                                }
                            }
                            else
                                sli.listSlipItemOptions.Add(foundSlipItemOption);
                        }
                        else
                        {
                            sio.Quantity = foundSlipItemOption.Quantity;
                            sio.Subtotal = foundSlipItemOption.Subtotal;
                        }
                    }

                    // FinalPrice is recomputed from the new Subtotal before
                    // reCalculateDiscountTaxEnv is called on the item.
                    sli.FinalPrice = ((sli.Subtotal - sli.Discount) + sli.Tax + sli.Env);
                    reCalculateDiscountTaxEnv(sli);
                }

                // The rebuild refreshes the row text and totals. The saved row is then reselected
                // and scrolled into view.
                reOrganizeInVoiceGrid();
                dgInvoice.SelectedIndex = lastSelectIndex;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));

            }
            catch (Exception ex)
            {   GlobalModules.writeMessageToFile("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
            }
        }
    }
}
