/*
 * Handles the drop-off screen's option buttons for the line selected in the invoice grid.
 * UpchargeOption_Clicked works out which button array and which 1-based position the clicked
 * button belongs to from its name, then finds or builds a SlipItemOption. It adds that option's
 * amount to the line's subtotal, discount, tax and final price, and then rebuilds the grid and
 * reselects the row. removeHangerOptions and removeBoxOptions keep hanger and box choices apart on
 * items coded "L". btnMerge_Click switches a page flag between 0 and 1, and GetDataGridRows
 * enumerates the grid's realized rows.
 */
using MainModule.Common;
using MainModule.Model;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Toggles Page_intMergeOrSeperate and keeps the button's checked state and caption in step
        /// with it. A flag of 0 becomes 1, shown as unchecked with the caption "Individual". A flag
        /// of 1 goes back to 0, shown as checked with the caption "Merge".
        /// </summary>
        private void btnMerge_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any value other than 0 or 1 matches neither branch, so the flag and the button
                // are left unchanged.
                if (Page_intMergeOrSeperate == 0)
                {
                    Page_intMergeOrSeperate = 1;
                    btnMerge.IsChecked = false;
                    btnMerge.Content = "Individual";
                }
                else if (Page_intMergeOrSeperate == 1)
                {
                    Page_intMergeOrSeperate = 0;
                    btnMerge.IsChecked = true;
                    btnMerge.Content = "Merge";
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the log file and shown to the user, not rethrown, so the
                // click never propagates an exception.
                GlobalModules.writeMessageToFile("Drop Off - btnMerge_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnMerge_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Adds one count of an option to the selected invoice line, where the count is the number
        /// shown in lblCount. The button's name chooses the option group and the position in the
        /// matching button array. The line's money fields are changed only by the added amount, and
        /// the tax increment uses the item rate or, failing that, the category rate. Every step
        /// reads slipItems[dgInvoice.SelectedIndex], so with no selected row the index is -1 and
        /// the click ends in the catch block.
        /// </summary>
        private void UpchargeOption_Clicked(object sender, RoutedEventArgs e)
        {
            // quantity starts at 1, but both option branches overwrite it from lblCount before it
            // is used.
            int quantity = 1;
            // The selection is saved before the grid is rebuilt at the end, so that the same row
            // can be selected again and scrolled into view.
            int selectedIndexOfInvoice = 0;
            try
            {
                int intButtonIndex;
                // A sender that is not a Button makes the cast yield null, and the call on it
                // throws into the catch block.
                string buttonName = (sender as Button).Name.ToString();
                // The first 12 characters pick the switch case, and the digits after a fixed
                // position give the button number. For example, "btnItemColor3" gives the prefix
                // "btnItemColor" and index 3, which is array element 2. A name shorter than 12
                // characters throws here.
                string buttonPrefix = buttonName.Substring(0, 12);
                string upchargeGroupCode = "";
                int intItemOptionID = 0;
                string description = "";
                decimal unitPrice = decimal.Zero;
                decimal starchPriceDifference = decimal.Zero;
                bool isStarch = false;
                int unitPiece = 0;
                bool isLeatherItem = false;
                Page_OneCopyFlag = false;
                selectedIndexOfInvoice = dgInvoice.SelectedIndex;
                SlipItemOption slipItemOption = null;
                // A prefix that matches no case leaves the defaults in place, so a new option is
                // still built with ID 0, an empty description and a zero price.
                switch (buttonPrefix)
                {
                    case "btnBothItemU":
                        // When the character at position 19 is "A", the digits start one place
                        // later. Digits that are not numeric make Convert.ToInt16 throw, and the
                        // catch block handles it.
                        if (buttonName.Substring(19, 1) == "A")
                        {
                            intButtonIndex = Convert.ToInt16(buttonName.Substring(20));
                        }
                        else
                        {
                            intButtonIndex = Convert.ToInt16(buttonName.Substring(19));
                        }
                        // The selected line's options are searched by ID, so repeated clicks on
                        // the same button raise one option's quantity instead of adding
                        // duplicates.
                        intItemOptionID = itemBothItemUpchargeButtons[intButtonIndex - 1].UpchargeID;
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == intItemOptionID);
                        upchargeGroupCode = "SU";
                        description = itemBothItemUpchargeButtons[intButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemBothItemUpchargeButtons[intButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemBothItemUpchargeButtons[intButtonIndex - 1].ExtraPieces;
                        // On an "L" item, choosing a hanger removes the box wording from the item
                        // description and drops the line's first box option. Hyphenated forms are
                        // replaced before the bare word so that the hyphen is removed along with
                        // it.
                        if (description.ToUpper().Contains("HANGER") && slipItems[dgInvoice.SelectedIndex].ItemCode == "L")
                        {
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("-BOX", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("-box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("-Box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("BOX", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("Box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("- BOX", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("- box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("- Box", "");
                            // removeBoxOptions lowers the line's Subtotal and SubtotalButAL by the
                            // box amount, and the grid is then rebuilt to show the change.
                            removeBoxOptions();
                            reOrganizeInVoiceGrid();
                        }
                        // The reverse rule applies: choosing a box on an "L" item drops the first
                        // hanger option. A description containing both words runs both blocks.
                        if (description.ToUpper().Contains("BOX") && slipItems[dgInvoice.SelectedIndex].ItemCode == "L")
                        {
                            removeHangerOptions();
                            reOrganizeInVoiceGrid();
                        }
                        break;
                    // This is the color counterpart of the both-item group. Its digits start at
                    // 16, or at 17 after an "A", and it uses the color group code "CO".
                    case "btnBothItemC":
                        if (buttonName.Substring(16, 1) == "A")
                        {
                            intButtonIndex = Convert.ToInt16(buttonName.Substring(17));
                        }
                        else
                        {
                            intButtonIndex = Convert.ToInt16(buttonName.Substring(16));
                        }
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == itemBothItemColorButtons[intButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "CO";
                        intItemOptionID = itemBothItemColorButtons[intButtonIndex - 1].UpchargeID;
                        description = itemBothItemColorButtons[intButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemBothItemColorButtons[intButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemBothItemColorButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    // Plain upcharge buttons have their number starting at position 15 and use the
                    // same "SU" group code as the both-item upcharges.
                    case "btnItemUpcha":
                        intButtonIndex = Convert.ToInt16(buttonName.Substring(15));
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == itemUpchargeButtons[intButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "SU";
                        intItemOptionID = itemUpchargeButtons[intButtonIndex - 1].UpchargeID;
                        description = itemUpchargeButtons[intButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemUpchargeButtons[intButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemUpchargeButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    // Positions 1 to 5 of this array are starch levels with group code "ST", and
                    // higher positions are patterns with group code "PA". The level prices are
                    // read from fixed positions: 0 is no starch, 1 light, 2 medium, 3 heavy and 4
                    // extra heavy.
                    case "btnItemStarc":
                        {
                            intButtonIndex = Convert.ToInt16(buttonName.Substring(13));
                            if (itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text.ToUpper().Contains("STARCH"))
                            {
                                // A starch choice replaces the starch option at index 0 of the
                                // line instead of adding a new one. This assumes the line's first
                                // option holds its starch level. If the line has no options or
                                // the first option is not starch, slipItemOption stays null and a
                                // new option is created below.
                                if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count > 0 && slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("STARCH"))
                                {
                                    // The existing starch option takes the new button's ID, so the
                                    // ID lookup during attachment below finds this same object.
                                    slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].ItemOptionID = itemStarchPatternButtons[intButtonIndex - 1].UpchargeID;
                                    // The quantity is lowered by one here because the += below
                                    // adds the clicked count back. For example, 3 becomes 2, the
                                    // price factor uses 2 + 1, and the += with a count of 1
                                    // returns it to 3.
                                    slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity--;
                                    string starchDescription = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description;
                                    string newStarchLevel = itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text;
                                    // The old level is found by its text, and the whole
                                    // description is uppercased before that text is replaced with
                                    // the button's own label.
                                    if (starchDescription.ToUpper().Contains("NO STARCH"))
                                    {
                                        starchDescription = starchDescription.ToUpper().Replace("NO STARCH", newStarchLevel);
                                        // The charge is the new level's price minus the old
                                        // level's price. For example, moving from light at 0.25 to
                                        // heavy at 0.75 gives 0.50.
                                        starchPriceDifference = Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - Convert.ToDecimal(itemStarchPatternButtons[0].LabelPrice.Content);
                                    }
                                    else if (starchDescription.ToUpper().Contains("LIGHT STARCH"))
                                    {
                                        starchDescription = starchDescription.ToUpper().Replace("LIGHT STARCH", newStarchLevel);
                                        starchPriceDifference = Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - Convert.ToDecimal(itemStarchPatternButtons[1].LabelPrice.Content);
                                    }
                                    else if (starchDescription.ToUpper().Contains("MEDIUM STARCH"))
                                    {
                                        starchDescription = starchDescription.ToUpper().Replace("MEDIUM STARCH", newStarchLevel);
                                        starchPriceDifference = Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - Convert.ToDecimal(itemStarchPatternButtons[2].LabelPrice.Content);
                                    }
                                    else if (starchDescription.ToUpper().Contains("EXTRA HEAVY STARCH"))
                                    {
                                        starchDescription = starchDescription.ToUpper().Replace("EXTRA HEAVY STARCH", newStarchLevel);
                                        starchPriceDifference = Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - Convert.ToDecimal(itemStarchPatternButtons[4].LabelPrice.Content);
                                    }
                                    else if (starchDescription.ToUpper().Contains("HEAVY STARCH"))
                                    {
                                        starchDescription = starchDescription.ToUpper().Replace("HEAVY STARCH", newStarchLevel);
                                        starchPriceDifference = Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - Convert.ToDecimal(itemStarchPatternButtons[3].LabelPrice.Content);
                                    }
                                    // If none of the level phrases matched, the description is
                                    // only uppercased and starchPriceDifference stays zero. The
                                    // unit price still moves to the new level.
                                    slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = starchDescription;
                                    slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].UnitPrice = Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content);
                                    // This subtotal uses the lowered quantity. It is recomputed
                                    // from the full quantity after the += further down.
                                    slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Subtotal = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].UnitPrice * slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity;
                                    slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0];
                                }
                                else
                                {
                                    slipItemOption = null;
                                }
                            }
                            else
                            {
                                // A pattern button is matched by ID like every other group,
                                // because only labels containing "STARCH" take the
                                // replace-in-place path.
                                slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == itemStarchPatternButtons[intButtonIndex - 1].UpchargeID);
                            }
                            // The split at 5 relies on the first five buttons in the array being
                            // the starch levels.
                            if (intButtonIndex > 5)
                            {
                                upchargeGroupCode = "PA";
                                intItemOptionID = itemStarchPatternButtons[intButtonIndex - 1].UpchargeID;
                                description = itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text;
                                unitPrice = Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content);
                                unitPiece = itemStarchPatternButtons[intButtonIndex - 1].ExtraPieces;
                            }
                            else
                            {
                                upchargeGroupCode = "ST";
                                // isStarch makes the subtotal recomputation below use the option's
                                // stored level price instead of the multiplied difference.
                                isStarch = true;
                                intItemOptionID = itemStarchPatternButtons[intButtonIndex - 1].UpchargeID;
                                description = itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text;
                                // The difference is applied to every piece the option already
                                // covered. For example, 0.50 × (2 + 1) = 1.50 when three pieces
                                // move from light to heavy. When no starch option exists,
                                // starchPriceDifference is still zero and nothing is charged.
                                unitPrice = starchPriceDifference * (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count > 0 ? slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity + 1 : 1);
                                unitPiece = itemStarchPatternButtons[intButtonIndex - 1].ExtraPieces;
                            }
                            break;
                        }
                    // Fabric buttons have their number starting at position 13, under the group
                    // code "FB".
                    case "btnItemFabri":
                        intButtonIndex = Convert.ToInt16(buttonName.Substring(13));
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == itemFabricButtons[intButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "FB";
                        intItemOptionID = itemFabricButtons[intButtonIndex - 1].UpchargeID;
                        description = itemFabricButtons[intButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemFabricButtons[intButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemFabricButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    // The color, brand and fabric cases all follow the same pattern: parse the
                    // number, look up an existing option by ID, then copy the ID, label, price and
                    // extra pieces from the button.
                    case "btnItemColor":
                        intButtonIndex = Convert.ToInt16(buttonName.Substring(12));
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == itemColorButtons[intButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "CO";
                        intItemOptionID = itemColorButtons[intButtonIndex - 1].UpchargeID;
                        description = itemColorButtons[intButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemColorButtons[intButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemColorButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    // Brand buttons have their number starting at position 12, under the group
                    // code "BR".
                    case "btnItemBrand":
                        intButtonIndex = Convert.ToInt16(buttonName.Substring(12));
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == itemBrandButtons[intButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "BR";
                        intItemOptionID = itemBrandButtons[intButtonIndex - 1].UpchargeID;
                        description = itemBrandButtons[intButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemBrandButtons[intButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemBrandButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                }
                // Any option whose text contains "LEATHER" exempts the added amount from discount
                // and clears the line's discount, in both branches below.
                if (description.ToUpper().Contains("LEATHER"))
                {
                    isLeatherItem = true;
                }
                // A new option takes its count from lblCount. For example, a unit price of 2.00
                // with 2 extra pieces and a count of 3 gives Subtotal 6.00 and Pieces 6. The new
                // option is not yet on any line; it is attached further down.
                if (slipItemOption == null)
                {
                    quantity = Convert.ToInt16(lblCount.Content);
                    // CreateDate and CreateEmpID record the current time and the signed-in
                    // employee. isFuturePrice is always false for options added here.
                    slipItemOption = new SlipItemOption
                    {
                        InvoiceItemID = currentSLipItemGUid,
                        UpchargeGroupCode = upchargeGroupCode,
                        Description = description,
                        ItemOptionID = intItemOptionID,
                        Comment = "",
                        IsStarch = isStarch,
                        UnitPiece = unitPiece,
                        UnitPrice = unitPrice,
                        CreateDate = DateTime.Now,
                        CreateEmpID = SettingInfo.EmployeeID,
                        Quantity = quantity,
                        isFuturePrice = false,
                        Pieces = unitPiece * quantity,
                        Subtotal = unitPrice * quantity
                    };
                }
                else
                {
                    quantity = Convert.ToInt16(lblCount.Content);
                    // Quantity and Pieces accumulate, while Subtotal is recomputed from the full
                    // Quantity at the current unit price. For example, Quantity 2 + 1 at 3.00
                    // gives a Subtotal of 9.00. For starch the option's level price is used, since
                    // unitPrice then holds an already-multiplied difference.
                    slipItemOption.Quantity += quantity;
                    slipItemOption.Pieces += unitPiece * quantity;
                    slipItemOption.Subtotal = (isStarch ? slipItemOption.UnitPrice : unitPrice) * slipItemOption.Quantity;
                }
                // The two branches differ only in which line they update.
                // The last row is taken from the end of the list, and any other row from the
                // grid's selection.
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    SlipItem slipItem = slipItems.LastOrDefault();
                    // The added amount is unitPrice times the clicked count, whether or not the
                    // option already existed. For a starch change, unitPrice already holds the
                    // difference times the covered pieces.
                    decimal addedAmount = Convert.ToDecimal(unitPrice * quantity);
                    int addedPieces = unitPiece * quantity;
                    slipItem.Subtotal += addedAmount;
                    slipItem.SubtotalButAL += addedAmount;
                    slipItem.Pieces += addedPieces;
                    // The discount is charged on the added amount only, and it is then added to
                    // the line's existing discount.
                    decimal discountRate = getDicsountRate();
                    if (isLeatherItem)
                    {
                        discountRate = 0m;
                    }
                    decimal addedDiscount = discountRate * addedAmount;
                    // Formatting to two decimals and parsing back rounds the increment before it
                    // is added. For example, 0.10 × 3.00 gives 0.30.
                    addedDiscount = Convert.ToDecimal(Strings.FormatNumber(addedDiscount, 2, TriState.UseDefault, TriState.UseDefault));
                    // The extra rounding step applies only when Options.Rounding equals 1.
                    if (Options.Rounding == 1)
                    {
                        addedDiscount = treatRounding(addedDiscount);
                    }
                    if (!isLeatherItem)
                    {
                        slipItem.Discount += addedDiscount;
                        // FinalPrice is rebuilt from the whole Subtotal less the Discount, which
                        // gives a pre-tax figure. The line's full Tax is added to it below.
                        slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                    }
                    else
                    {
                        // A leather option wipes out the discount for the whole line, not just for
                        // the added amount.
                        slipItem.Discount = decimal.Zero;
                        slipItem.FinalPrice = slipItem.Subtotal;
                    }
                    // An intButtonIndex of 0 gives a zero item rate, so the code falls through to
                    // the category rate. Page_currentItemTaxRate is page state that this step
                    // overwrites.
                    if (slipItem.intButtonIndex == 0)
                    {
                        Page_currentItemTaxRate = 0m;
                    }
                    else
                    {
                        // TaxRate is a percentage. The factor here is 0.01, so 8.25
                        // becomes 0.0825.
                        Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[slipItem.intButtonIndex - 1].TaxRate) * 0.01M;
                    }
                    if (Page_currentItemTaxRate != decimal.Zero)
                    {
                        // Tax grows by the net added amount times the rate, and the line total is
                        // then rounded to two places. For example, 3.00 less a 0.30 discount at
                        // 0.0825 adds 0.22275 before rounding.
                        slipItem.Tax += (addedAmount - addedDiscount) * Page_currentItemTaxRate;
                        slipItem.Tax = Math.Round(slipItem.Tax, 2);
                    }
                    else
                    {
                        // The category is matched by the string of Page_intCurrentGroup × 10, so
                        // group 3 looks up "30". If no category matches, First() throws and the
                        // catch block handles it.
                        decimal categoryTaxRate = Convert.ToDecimal(itemCategories.Where((ItemCategory itemCategory) => itemCategory.CategoryID == (Page_intCurrentGroup * 10).ToString()).ToList().First().TaxRate) * 0.01M;
                        slipItem.Tax += (addedAmount - addedDiscount) * categoryTaxRate;
                        slipItem.Tax = Math.Round(slipItem.Tax, 2);
                    }
                    // The line's final value is Subtotal − Discount + Tax, rounded to two places.
                    slipItem.FinalPrice += slipItem.Tax;
                    slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                    // Attaching the option: a line that already has an option with the same ID
                    // only gets that option's Quantity and Subtotal copied across. When
                    // slipItemOption was found on this same line, it is the same object and the
                    // copy changes nothing.
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        slipItem.listSlipItemOptions.Add(slipItemOption);
                    }
                    else
                    {
                        SlipItemOption existingOption = slipItem.listSlipItemOptions.Where((SlipItemOption x) => x.ItemOptionID == intItemOptionID).FirstOrDefault();
                        if (existingOption == null)
                        {
                            slipItem.listSlipItemOptions.Add(slipItemOption);
                        }
                        else
                        {
                            existingOption.Quantity = slipItemOption.Quantity;
                            existingOption.Subtotal = slipItemOption.Subtotal;
                        }
                    }
                }
                else
                {
                    // The selected row is updated with the same steps as the last-row branch,
                    // written in a shorter form.
                    SlipItem selectedSlipItem = slipItems[dgInvoice.SelectedIndex];
                    decimal addedAmount = Convert.ToDecimal(unitPrice * quantity);
                    int addedPieces = unitPiece * quantity;
                    selectedSlipItem.Subtotal += addedAmount;
                    selectedSlipItem.SubtotalButAL += addedAmount;
                    selectedSlipItem.Pieces += addedPieces;
                    // A leather option takes a zero rate here, so addedDiscount is zero and the
                    // tax base is the whole added amount.
                    decimal addedDiscount = (isLeatherItem ? 0m : getDicsountRate()) * addedAmount;
                    addedDiscount = Convert.ToDecimal(Strings.FormatNumber(addedDiscount, 2, TriState.UseDefault, TriState.UseDefault));
                    if (Options.Rounding == 1)
                    {
                        addedDiscount = treatRounding(addedDiscount);
                    }
                    // As in the last-row branch, a leather option sets the whole line's Discount
                    // to zero.
                    selectedSlipItem.Discount = isLeatherItem ? 0m : selectedSlipItem.Discount + addedDiscount;
                    selectedSlipItem.FinalPrice = selectedSlipItem.Subtotal - selectedSlipItem.Discount;
                    if (selectedSlipItem.intButtonIndex == 0)
                    {
                        Page_currentItemTaxRate = 0m;
                    }
                    else
                    {
                        Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[selectedSlipItem.intButtonIndex - 1].TaxRate) * 0.01M;
                    }
                    if (Page_currentItemTaxRate != decimal.Zero)
                    {
                        selectedSlipItem.Tax += (addedAmount - addedDiscount) * Page_currentItemTaxRate;
                        selectedSlipItem.Tax = Math.Round(selectedSlipItem.Tax, 2);
                    }
                    else
                    {
                        // The category rate is again looked up from the current page group and not
                        // from the line. A missing category throws into the catch block.
                        decimal categoryTaxRate = Convert.ToDecimal(itemCategories.Where((ItemCategory itemCategory) => itemCategory.CategoryID == (Page_intCurrentGroup * 10).ToString()).ToList().First().TaxRate) * 0.01M;
                        selectedSlipItem.Tax += (addedAmount - addedDiscount) * categoryTaxRate;
                        selectedSlipItem.Tax = Math.Round(selectedSlipItem.Tax, 2);
                    }
                    selectedSlipItem.FinalPrice += selectedSlipItem.Tax;
                    selectedSlipItem.FinalPrice = Math.Round(selectedSlipItem.FinalPrice, 2);
                    if (selectedSlipItem.listSlipItemOptions.Count == 0)
                    {
                        selectedSlipItem.listSlipItemOptions.Add(slipItemOption);
                    }
                    else
                    {
                        // As above, a matching ID updates the existing option's Quantity and
                        // Subtotal, and a new ID appends the option.
                        SlipItemOption existingOption = selectedSlipItem.listSlipItemOptions.Where((SlipItemOption x) => x.ItemOptionID == intItemOptionID).FirstOrDefault();
                        if (existingOption == null)
                        {
                            selectedSlipItem.listSlipItemOptions.Add(slipItemOption);
                        }
                        else
                        {
                            existingOption.Quantity = slipItemOption.Quantity;
                            existingOption.Subtotal = slipItemOption.Subtotal;
                        }
                    }
                }
                // Once the totals are changed, the grid is rebuilt, the count is reset, and the
                // saved row is selected again and scrolled into view.
                reOrganizeInVoiceGrid();
                resetCount();
                dgInvoice.SelectedIndex = selectedIndexOfInvoice;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Removes the first option on the selected line whose description contains "HANGER",
        /// compared in uppercase. The line's totals are not changed. Nothing happens when no row is
        /// selected or the line has no options.
        /// </summary>
        private void removeHangerOptions()
        {
            if (dgInvoice.SelectedIndex >= 0)
            {
                int optionCount = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count;
                if (optionCount > 0)
                {
                    for (int i = 0; i < optionCount; i++)
                    {
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.ToUpper().Contains("HANGER"))
                        {
                            // The loop must stop after RemoveAt. The list shifts and optionCount is stale,
                            // so continuing could skip an entry or index past the end.
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first box option off the selected line and subtracts its amount from Subtotal
        /// and SubtotalButAL. Discount, Tax and FinalPrice are not adjusted here. Nothing happens
        /// when no row is selected or no option mentions a box.
        /// </summary>
        private void removeBoxOptions()
        {
            if (dgInvoice.SelectedIndex >= 0)
            {
                int optionCount = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count;
                if (optionCount > 0)
                {
                    for (int i = 0; i < optionCount; i++)
                    {
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                        {
                            decimal unitPrice = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].UnitPrice;
                            // An option stored with a zero price is charged back at
                            // Page_ShirtBoxUpcharge. For example, 1.50 × a quantity of 2 takes
                            // 3.00 off the line.
                            if (unitPrice == decimal.Zero)
                            {
                                unitPrice = Page_ShirtBoxUpcharge;
                            }
                            int quantity = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Quantity;
                            // A description longer than 8 characters is treated as combined
                            // wording. It keeps the option and strips only the box text, so
                            // "HANGER, BOX" becomes "HANGER". A shorter one, such as "BOX",
                            // removes the option. The comma forms are replaced before the bare
                            // word so that the separator goes with it.
                            if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Length > 8)
                            {
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(", BOX", "");
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(",BOX", "");
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(" BOX", "");
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace("BOX", "");
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(", Box", "");
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(",Box", "");
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(" Box", "");
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace("Box", "");
                            }
                            else
                            {
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(i);
                            }
                            // The amount is subtracted whether the option was trimmed or removed.
                            // unitPrice and quantity were read before either change.
                            decimal boxAmount = unitPrice * quantity;
                            slipItems[dgInvoice.SelectedIndex].Subtotal -= boxAmount;
                            slipItems[dgInvoice.SelectedIndex].SubtotalButAL -= boxAmount;
                            // Only the first box option is handled. Stopping here also avoids
                            // reading from the list after RemoveAt has shifted it.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields the row container of each item in the grid's ItemsSource. An item with no
        /// generated container, which ContainerFromItem reports as null, is skipped. Nothing runs
        /// until the result is enumerated.
        /// </summary>
        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid)
        {
            IEnumerable itemsSource = grid.ItemsSource;
            if (itemsSource != null)
            {
                foreach (object dataItem in itemsSource)
                {
                    DataGridRow item = grid.ItemContainerGenerator.ContainerFromItem(dataItem) as DataGridRow;
                    if (item != null)
                    {
                        yield return item;
                    }
                }
            }
            else
            {
                // A grid with no ItemsSource yields a single null element, not an empty sequence,
                // so callers iterating the result must check for null.
                yield return null;
            }
        }
    }
}
