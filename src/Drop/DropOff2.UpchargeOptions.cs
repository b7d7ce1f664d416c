/*
 * Applies the option button a user clicked (upcharge, color, fabric, brand, starch or pattern) to
 * an invoice line in the drop-off grid, and adds what it costs to that line's totals.
 * UpchargeOption_Clicked reads the clicked button's name to choose a button array and a 1-based
 * index. It then finds or creates the matching SlipItemOption and adds price, pieces, discount and
 * tax for the count shown in lblCount to a SlipItem. For items with code L, a hanger choice calls
 * removeBoxOptions and a box choice calls removeHangerOptions, so the two exclude each other. The
 * grid is then rebuilt and its saved selection restored. GetDataGridRows separately yields the row
 * containers a DataGrid has generated.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using Microsoft.VisualBasic;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Handles clicks from every option button group; the first 12 characters of the button's
        /// Name choose the case. Every failure, such as a non-numeric index, no selected row or a
        /// missing tax category, is caught at the end. Changes already made to the slip items
        /// before the failure stay in place.
        /// </summary>
        private void UpchargeOption_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Overwritten from lblCount before use; the initial 1 is never used in any
            // calculation.
            int intCount = 1;
            // Saved here so the grid's selection can be restored once reOrganizeInVoiceGrid has
            // rebuilt the rows.
            int intDGSelectedIndex = 0;
            try
            {
                string textName = (sender as System.Windows.Controls.Button).Name.ToString();
                // Substring(0, 12) throws if the name is shorter than 12 characters; the catch
                // block then reports it.
                string str = textName.Substring(0, 12);

                string upchargeGrpCode = "";
                int intItemOptionID = 0;
                string optDesc = "";
                decimal decItemOptUnitPrc = 0m;
                decimal decStarchtPrice = 0m;
                bool isStarch = false;
                int intExtraPieces = 0;
                bool isLeatherFlag = false;
                // Cleared on every option click, before any case runs.
                this.Page_OneCopyFlag = false;
                intDGSelectedIndex = dgInvoice.SelectedIndex;

                int intButtonIndex;
                Model.SlipItemOption cItemOption = null;

                switch (str)
                {
                    case "btnBothItemU":
                        // The button number starts at character 19, optionally preceded by an "A"
                        // that is skipped. For example, characters "A3" or "3" there both give
                        // button 3.
                        if (textName.Substring(19, 1) == "A")
                        {
                            // Convert.ToInt16 throws on a non-digit suffix. The result is 1-based,
                            // hence the "- 1" on every array access below.
                            intButtonIndex = Convert.ToInt16(textName.Substring(20));
                        }
                        else
                        {
                            intButtonIndex = Convert.ToInt16(textName.Substring(19));
                        }

                        intItemOptionID = this.itemBothItemUpchargeButtons[intButtonIndex - 1].UpchargeID;

                        // The search looks only in the selected row's options. A match means the
                        // option is already on that line and its quantity will be increased rather
                        // than a second copy added.
                        cItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == intItemOptionID);

                        upchargeGrpCode = "SU";
                        optDesc = this.itemBothItemUpchargeButtons[intButtonIndex - 1].LabelDescription.Text;
                        decItemOptUnitPrc = Convert.ToDecimal(this.itemBothItemUpchargeButtons[intButtonIndex - 1].LabelPrice.Content);
                        intExtraPieces = this.itemBothItemUpchargeButtons[intButtonIndex - 1].ExtraPieces;

                        // Only items with code L get this rule. A hanger option strips box wording
                        // from the item description and removes the box option. Replace is
                        // case-sensitive, so each spelling variant needs its own call.
                        if (optDesc.ToUpper().Contains("HANGER") && this.slipItems[dgInvoice.SelectedIndex].ItemCode == "L")
                        {
                            this.slipItems[dgInvoice.SelectedIndex].ItemDescription = this.slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("-BOX", "");
                            this.slipItems[dgInvoice.SelectedIndex].ItemDescription = this.slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("-box", "");
                            this.slipItems[dgInvoice.SelectedIndex].ItemDescription = this.slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("-Box", "");
                            this.slipItems[dgInvoice.SelectedIndex].ItemDescription = this.slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("BOX", "");
                            this.slipItems[dgInvoice.SelectedIndex].ItemDescription = this.slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("box", "");
                            this.slipItems[dgInvoice.SelectedIndex].ItemDescription = this.slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("Box", "");
                            this.slipItems[dgInvoice.SelectedIndex].ItemDescription = this.slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("- BOX", "");
                            this.slipItems[dgInvoice.SelectedIndex].ItemDescription = this.slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("- box", "");
                            this.slipItems[dgInvoice.SelectedIndex].ItemDescription = this.slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("- Box", "");
                            removeBoxOptions();
                            reOrganizeInVoiceGrid();
                        }
                        // The reverse rule: a box option on an L item removes the first hanger
                        // option. The grid is rebuilt so the change shows at once.
                        if (optDesc.ToUpper().Contains("BOX") && this.slipItems[dgInvoice.SelectedIndex].ItemCode == "L")
                        {
                            removeHangerOptions();
                            reOrganizeInVoiceGrid();
                        }
                        break;

                    case "btnBothItemC":
                        // The same name parsing as the upcharge case, but the number starts at
                        // character 16, with an optional "A" there.
                        if (textName.Substring(16, 1) == "A")
                        {
                            intButtonIndex = Convert.ToInt16(textName.Substring(17));
                        }
                        else
                        {
                            intButtonIndex = Convert.ToInt16(textName.Substring(16));
                        }

                        cItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemBothItemColorButtons[intButtonIndex - 1].UpchargeID);

                        upchargeGrpCode = "CO";
                        intItemOptionID = this.itemBothItemColorButtons[intButtonIndex - 1].UpchargeID;
                        optDesc = this.itemBothItemColorButtons[intButtonIndex - 1].LabelDescription.Text;
                        decItemOptUnitPrc = Convert.ToDecimal(this.itemBothItemColorButtons[intButtonIndex - 1].LabelPrice.Content);
                        intExtraPieces = this.itemBothItemColorButtons[intButtonIndex - 1].ExtraPieces;
                        break;



                    case "btnItemUpcha":
                        // The plain item buttons have no optional letter; the number is everything
                        // from character 15 on.
                        intButtonIndex = Convert.ToInt16(textName.Substring(15));
                        cItemOption = this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == this.itemUpchargeButtons[intButtonIndex - 1].UpchargeID);
                        upchargeGrpCode = "SU";
                        intItemOptionID = this.itemUpchargeButtons[intButtonIndex - 1].UpchargeID;
                        optDesc = this.itemUpchargeButtons[intButtonIndex - 1].LabelDescription.Text;
                        decItemOptUnitPrc = Convert.ToDecimal(this.itemUpchargeButtons[intButtonIndex - 1].LabelPrice.Content);
                        intExtraPieces = this.itemUpchargeButtons[intButtonIndex - 1].ExtraPieces;
                        break;


                    // Starch and pattern buttons share one array. Buttons 1 to 5 are treated as
                    // starch levels (group ST) and later buttons as patterns (group PA), as
                    // decided further down.
                    case "btnItemStarc":
                        intButtonIndex = Convert.ToInt16(textName.Substring(13));
                        // For a starch button the code assumes the line's first option holds its
                        // current starch level. It rewrites that option in place, so a line never
                        // gets a second starch option.
                        if (itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text.ToUpper().Contains("STARCH"))
                        {
                            if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("STARCH"))
                            {
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].ItemOptionID = itemStarchPatternButtons[intButtonIndex - 1].UpchargeID;
                                // Quantity is lowered by one here because the shared update after
                                // the switch adds lblCount back. With a count of 1 the option
                                // keeps its original quantity.
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity - 1;
                                string starchTypeDesc = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description;
                                string tempStarchTypeDesc = itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text;
                                // The current level's text is replaced by the new button's text.
                                // The price charged is the new button's price minus the price of
                                // the button at the fixed index that matches the old level text
                                // (indexes 0 to 4).
                                if (starchTypeDesc.ToUpper().Contains("NO STARCH"))
                                {
                                    starchTypeDesc = starchTypeDesc.ToUpper().Replace("NO STARCH", tempStarchTypeDesc);
                                    decStarchtPrice = (System.Convert.ToDecimal(this.itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - System.Convert.ToDecimal(this.itemStarchPatternButtons[0].LabelPrice.Content));
                                }
                                else if (starchTypeDesc.ToUpper().Contains("LIGHT STARCH"))
                                {
                                    starchTypeDesc = starchTypeDesc.ToUpper().Replace("LIGHT STARCH", tempStarchTypeDesc);
                                    decStarchtPrice = (System.Convert.ToDecimal(this.itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - Convert.ToDecimal(this.itemStarchPatternButtons[1].LabelPrice.Content));
                                }
                                else if (starchTypeDesc.ToUpper().Contains("MEDIUM STARCH"))
                                {
                                    starchTypeDesc = starchTypeDesc.ToUpper().Replace("MEDIUM STARCH", tempStarchTypeDesc);
                                    decStarchtPrice = (System.Convert.ToDecimal(this.itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - Convert.ToDecimal(this.itemStarchPatternButtons[2].LabelPrice.Content));
                                }
                                else if (starchTypeDesc.ToUpper().Contains("EXTRA HEAVY STARCH"))
                                {
                                    starchTypeDesc = starchTypeDesc.ToUpper().Replace("EXTRA HEAVY STARCH", tempStarchTypeDesc);
                                    decStarchtPrice = (System.Convert.ToDecimal(this.itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - Convert.ToDecimal(this.itemStarchPatternButtons[4].LabelPrice.Content));
                                }
                                else if (starchTypeDesc.ToUpper().Contains("HEAVY STARCH"))
                                {
                                    starchTypeDesc = starchTypeDesc.ToUpper().Replace("HEAVY STARCH", tempStarchTypeDesc);
                                    decStarchtPrice = (System.Convert.ToDecimal(this.itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - Convert.ToDecimal(this.itemStarchPatternButtons[3].LabelPrice.Content));
                                }
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = starchTypeDesc;
                                // The option now stores the new level's full unit price. The
                                // shared update later recomputes Subtotal as UnitPrice times the
                                // restored quantity, so the subtotal set on the next line is
                                // replaced there.
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].UnitPrice = Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content);
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Subtotal = this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].UnitPrice * Convert.ToDecimal(this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity);
                                cItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0];
                            }
                            else
                            {
                                // The first option is not a starch option. A new option is created
                                // below, and its price comes from decStarchtPrice, which stays
                                // zero on this path.
                                cItemOption = null;
                            }
                        }
                        else
                        {
                            // Pattern buttons, and buttons with no "STARCH" in their text, use the
                            // ordinary search by option ID.
                            cItemOption = this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == this.itemStarchPatternButtons[intButtonIndex - 1].UpchargeID);
                        }
                        // Only this branch sets isStarch. That flag makes the existing-option
                        // update use the stored UnitPrice instead of decItemOptUnitPrc.
                        if (intButtonIndex > 5)
                        {
                            upchargeGrpCode = "PA";
                            intItemOptionID = this.itemStarchPatternButtons[intButtonIndex - 1].UpchargeID;
                            optDesc = this.itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text;
                            decItemOptUnitPrc = Convert.ToDecimal(this.itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content);
                            intExtraPieces = this.itemStarchPatternButtons[intButtonIndex - 1].ExtraPieces;
                        }
                        else
                        {
                            upchargeGrpCode = "ST";
                            isStarch = true;
                            intItemOptionID = this.itemStarchPatternButtons[intButtonIndex - 1].UpchargeID;
                            optDesc = this.itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text;
                            // Quantity + 1 undoes the earlier decrement, giving the price
                            // difference for every piece on the option. For example, 3 pieces
                            // moving from a level priced 0.00 to one priced 0.50: the difference
                            // is 0.50, and 0.50 * (2 + 1) gives 1.50 to add to the line.
                            decItemOptUnitPrc = decStarchtPrice * Convert.ToDecimal(this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity + 1);
                            intExtraPieces = this.itemStarchPatternButtons[intButtonIndex - 1].ExtraPieces;
                        }
                        break;


                    case "btnItemFabri":
                        intButtonIndex = Convert.ToInt16(textName.Substring(13));
                        cItemOption = this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == this.itemFabricButtons[intButtonIndex - 1].UpchargeID);
                        upchargeGrpCode = "FB";
                        intItemOptionID = this.itemFabricButtons[intButtonIndex - 1].UpchargeID;
                        optDesc = this.itemFabricButtons[intButtonIndex - 1].LabelDescription.Text;
                        decItemOptUnitPrc = Convert.ToDecimal(this.itemFabricButtons[intButtonIndex - 1].LabelPrice.Content);
                        intExtraPieces = this.itemFabricButtons[intButtonIndex - 1].ExtraPieces;
                        break;

                    case "btnItemColor":
                        intButtonIndex = Convert.ToInt16(textName.Substring(12));
                        cItemOption = this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == this.itemColorButtons[intButtonIndex - 1].UpchargeID);
                        upchargeGrpCode = "CO";
                        intItemOptionID = this.itemColorButtons[intButtonIndex - 1].UpchargeID;
                        optDesc = this.itemColorButtons[intButtonIndex - 1].LabelDescription.Text;
                        decItemOptUnitPrc = Convert.ToDecimal(this.itemColorButtons[intButtonIndex - 1].LabelPrice.Content);
                        intExtraPieces = this.itemColorButtons[intButtonIndex - 1].ExtraPieces;
                        break;

                    case "btnItemBrand":
                        intButtonIndex = Convert.ToInt16(textName.Substring(12));
                        cItemOption = this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find((SlipItemOption x) => x.ItemOptionID == this.itemBrandButtons[intButtonIndex - 1].UpchargeID);
                        upchargeGrpCode = "BR";
                        intItemOptionID = this.itemBrandButtons[intButtonIndex - 1].UpchargeID;
                        optDesc = this.itemBrandButtons[intButtonIndex - 1].LabelDescription.Text;
                        decItemOptUnitPrc = Convert.ToDecimal(this.itemBrandButtons[intButtonIndex - 1].LabelPrice.Content);
                        intExtraPieces = this.itemBrandButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    default:
                        break;
                }
                // Any option whose description contains LEATHER, from any group, turns off the
                // discount for the whole line in both total branches below.
                if (optDesc.ToUpper().Contains("LEATHER"))
                {
                    isLeatherFlag = true;
                }
                // No existing option matched, so a new one is built for the count in lblCount. It
                // is linked to the current line through currentSLipItemGUid, and its pieces and
                // subtotal are per-unit values times that count.
                if (cItemOption == null)
                {
                    intCount = Convert.ToInt16(lblCount.Content);
                    cItemOption = new Model.SlipItemOption();
                    cItemOption.InvoiceItemID = currentSLipItemGUid;
                    cItemOption.UpchargeGroupCode = upchargeGrpCode;
                    cItemOption.Description = optDesc;
                    cItemOption.ItemOptionID = intItemOptionID;
                    cItemOption.Comment = "";
                    cItemOption.IsStarch = isStarch;
                    cItemOption.UnitPiece = intExtraPieces;
                    cItemOption.UnitPrice = decItemOptUnitPrc;
                    cItemOption.CreateDate = DateTime.Now;
                    cItemOption.CreateEmpID = SettingInfo.EmployeeID;
                    cItemOption.Quantity = intCount;
                    cItemOption.isFuturePrice = false;
                    cItemOption.Pieces = intExtraPieces * intCount;
                    cItemOption.Subtotal = decItemOptUnitPrc * Convert.ToDecimal(intCount);
                }
                else
                {
                    // Adds the count to an existing option. Pieces grow by the button's extra
                    // pieces per unit, so an option with 2 extra pieces clicked with a count of 3
                    // gains 6 pieces.
                    intCount = Convert.ToInt16(lblCount.Content);
                    cItemOption.Quantity = cItemOption.Quantity + intCount;
                    cItemOption.Pieces = cItemOption.Pieces + (intExtraPieces * intCount);
                    // Subtotal is recomputed over the whole quantity. For starch the stored level
                    // price is used, since decItemOptUnitPrc is an already-multiplied difference.
                    // The line totals below therefore add only the amount from this click.
                    cItemOption.Subtotal = (isStarch ? cItemOption.UnitPrice : decItemOptUnitPrc) * Convert.ToDecimal(cItemOption.Quantity);
                }
                // Two branches follow: one for the last line on the ticket, one for the row
                // selected in the grid. In both branches a leather option clears the line's
                // discount.
                if (Page_intCurrentGridIndex == this.slipItems.Count - 1)
                {
                    // The line is taken as the last one in slipItems, matching the condition
                    // above. The option found earlier came from the selected row.
                    Model.SlipItem slipItem = this.slipItems.LastOrDefault();
                    // Only this click's amount is added. For an ordinary button priced 2.00 with a
                    // count of 3, this gives 6.00; for starch it is the difference computed in the
                    // switch.
                    decimal currentItemSubTotal = decItemOptUnitPrc * Convert.ToDecimal(intCount);
                    int currentItemPieces = intExtraPieces * intCount;
                    slipItem.Subtotal += currentItemSubTotal;
                    slipItem.SubtotalButAL += currentItemSubTotal;
                    slipItem.Pieces += currentItemPieces;
                    // The discount rate is applied to this click's amount only. The result is
                    // added to the line's running Discount, never recomputed from the whole
                    // subtotal.
                    decimal dctRate = this.getDicsountRate();
                    if (isLeatherFlag)
                    {
                        dctRate = 0m;
                    }
                    decimal currentItemDisc;
                    currentItemDisc = dctRate * currentItemSubTotal;
                    object formattedDiscount;
                    // Rounds the discount to two decimals by formatting it as text and parsing it
                    // back with Convert.ToDecimal.
                    formattedDiscount = Microsoft.VisualBasic.Strings.FormatNumber(currentItemDisc, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault);
                    currentItemDisc = Convert.ToDecimal(formattedDiscount);
                    // When Options.Rounding is 1, treatRounding adjusts the already two-decimal
                    // discount further.
                    if (Options.Rounding == 1)
                    {
                        currentItemDisc = treatRounding(currentItemDisc);
                    }
                    if (!isLeatherFlag)
                    {
                        slipItem.Discount += currentItemDisc;
                        slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                    }
                    else
                    {
                        // A leather option clears any discount the line had built up earlier, not
                        // just the one for this click.
                        slipItem.Discount = 0m;
                        slipItem.FinalPrice = slipItem.Subtotal;
                    }
                    // intButtonIndex is 1-based into itemButtons. A value of 0 means no item
                    // button, so the tax falls through to the category rate below.
                    if (slipItem.intButtonIndex != 0)
                    {
                        // TaxRate is a percentage, so 8.25 becomes 0.0825.
                        Page_currentItemTaxRate = Convert.ToDecimal(this.itemButtons[slipItem.intButtonIndex - 1].TaxRate) * 0.01m;
                    }
                    else
                    {
                        Page_currentItemTaxRate = 0m;
                    }
                    // A zero rate from the item button also falls back to the category rate, not
                    // only a missing button.
                    if (Page_currentItemTaxRate != 0m)
                    {
                        // Tax is charged on this click's amount after its discount and added to
                        // the line's running tax. The total is rounded to cents after each
                        // addition.
                        slipItem.Tax = slipItem.Tax + (currentItemSubTotal - currentItemDisc) * Page_currentItemTaxRate;
                        slipItem.Tax = Math.Round(slipItem.Tax, 2);
                    }
                    else
                    {
                        // The category is looked up by ID equal to the current group times ten as
                        // a string, so group 3 looks for "30". First throws if no category
                        // matches, and the catch block reports it.
                        decimal decCatTaxRate = Convert.ToDecimal(this.itemCategories.Where((ItemCategory itemCatogory) => itemCatogory.CategoryID == (this.Page_intCurrentGroup * 10).ToString()).ToList<ItemCategory>().First<ItemCategory>().TaxRate);
                        decCatTaxRate *= 0.01m;
                        slipItem.Tax = slipItem.Tax + (currentItemSubTotal - currentItemDisc) * decCatTaxRate;
                        slipItem.Tax = Math.Round(slipItem.Tax, 2);
                    }
                    // FinalPrice was set to Subtotal minus Discount above; the line's whole
                    // accumulated Tax is added on top. For example, subtotal 10.00, discount 1.00
                    // and tax 0.72 give 9.72.
                    slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                    slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                    // Ensures the option is in this line's list. If an option with the same ID is
                    // already there, only its Quantity and Subtotal are copied from cItemOption,
                    // and its Pieces are left as they are.
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        slipItem.listSlipItemOptions.Add(cItemOption);
                    }
                    else
                    {
                        Model.SlipItemOption cSlipItemOption = slipItem.listSlipItemOptions.Where((SlipItemOption x) => x.ItemOptionID == intItemOptionID).FirstOrDefault<SlipItemOption>();


                        if (cSlipItemOption == null)
                        {
                            slipItem.listSlipItemOptions.Add(cItemOption);
                        }
                        else
                        {
                            cSlipItemOption.Quantity = cItemOption.Quantity;
                            cSlipItemOption.Subtotal = cItemOption.Subtotal;
                        }
                    }
                }
                else
                {
                    // When the current grid index is not the last line, the row selected in
                    // dgInvoice receives the totals. The arithmetic matches the branch above,
                    // written more compactly.
                    Model.SlipItem slipItem = this.slipItems[dgInvoice.SelectedIndex];
                    decimal currentItemSubTotal = decItemOptUnitPrc * Convert.ToDecimal(intCount);
                    int currentItemPieces = intExtraPieces * intCount;
                    slipItem.Subtotal += currentItemSubTotal;
                    slipItem.SubtotalButAL += currentItemSubTotal;
                    slipItem.Pieces += currentItemPieces;
                    // For leather the rate is zero, so currentItemDisc is zero and the tax below
                    // is charged on the full amount of this click.
                    decimal currentItemDisc = (isLeatherFlag ? 0m : this.getDicsountRate()) * currentItemSubTotal;
                    object formattedDiscount = Microsoft.VisualBasic.Strings.FormatNumber(currentItemDisc, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault);
                    currentItemDisc = Convert.ToDecimal(formattedDiscount);
                    if (Options.Rounding == 1)
                    {
                        currentItemDisc = treatRounding(currentItemDisc);
                    }
                    // As in the other branch, leather clears the line's whole accumulated discount
                    // rather than adding zero.
                    slipItem.Discount = isLeatherFlag ? 0m : slipItem.Discount + currentItemDisc;
                    slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                    if (slipItem.intButtonIndex != 0)
                    {
                        Page_currentItemTaxRate = Convert.ToDecimal(this.itemButtons[slipItem.intButtonIndex - 1].TaxRate) * 0.01m;
                    }
                    else
                    {
                        Page_currentItemTaxRate = 0m;
                    }
                    if (Page_currentItemTaxRate != 0m)
                    {
                        slipItem.Tax = slipItem.Tax + (currentItemSubTotal - currentItemDisc) * this.Page_currentItemTaxRate;
                        slipItem.Tax = Math.Round(slipItem.Tax, 2);
                    }
                    else
                    {
                        // The same category fallback as the other branch: the ID is the current
                        // group times ten as a string, and First throws when nothing matches.
                        decimal decCatTaxRate2 = Convert.ToDecimal(new List<ItemCategory>(this.itemCategories.Where((ItemCategory itemCatogory) => itemCatogory.CategoryID == (this.Page_intCurrentGroup * 10).ToString())).First().TaxRate);
                        decCatTaxRate2 *= 0.01m;
                        slipItem.Tax = slipItem.Tax + (currentItemSubTotal - currentItemDisc) * decCatTaxRate2;
                        slipItem.Tax = Math.Round(slipItem.Tax, 2);
                    }
                    // The running tax is added to Subtotal minus Discount, then rounded to cents.
                    slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                    slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        slipItem.listSlipItemOptions.Add(cItemOption);
                    }
                    else
                    {
                        // Options are matched by ItemOptionID. When the option came from this same
                        // list the match is the same object, so the copy changes nothing.
                        Model.SlipItemOption cSlipItemOption2 = slipItem.listSlipItemOptions.Where((SlipItemOption x) => x.ItemOptionID == intItemOptionID).FirstOrDefault<SlipItemOption>();

                        if (cSlipItemOption2 == null)
                        {
                            slipItem.listSlipItemOptions.Add(cItemOption);
                        }
                        else
                        {
                            cSlipItemOption2.Quantity = cItemOption.Quantity;
                            cSlipItemOption2.Subtotal = cItemOption.Subtotal;
                        }
                    }
                }
                // The grid is rebuilt from slipItems before the count is reset, so the new totals
                // and options are shown.
                reOrganizeInVoiceGrid();
                resetCount();

                // do not change the selected index of grid.
                dgInvoice.SelectedIndex = intDGSelectedIndex;
                // Scrolls to the restored row. GetItemAt throws if the restored index is -1, and
                // the catch block reports that as an error even though the totals were already
                // updated.
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
            }
            catch (System.Exception ex)
            {
                // Writes the message to the log file and shows it in a message box. The exception
                // is not rethrown.
                GlobalModules.writeMessageToFile("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Removes at most one option, the first whose description contains HANGER in any letter
        /// case. The break after RemoveAt also stops the loop before the shifted list could be
        /// indexed past its end. The line's subtotal is not changed here.
        /// </summary>
        private void removeHangerOptions()
        {
            // No row is selected, so there is no line to change.
            if (dgInvoice.SelectedIndex < 0)
            {
                return;
            }
            int count = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count;
            if (count > 0)
            {
                for (int intCountOption = 0; intCountOption < count; intCountOption++)
                {
                    if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.ToUpper().Contains("HANGER"))
                    {
                        slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(intCountOption);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Finds the first option whose description contains BOX in any letter case, then takes the
        /// box charge off the line's Subtotal and SubtotalButAL.
        /// </summary>
        private void removeBoxOptions()
        {
            if (dgInvoice.SelectedIndex < 0)
            {
                return;
            }
            int count = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count;
            if (count > 0)
            {
                // Both stay zero when no option matches, so the subtraction at the end then
                // changes nothing.
                decimal unitProceBox;
                unitProceBox = 0m;
                int numberOfUnits = 0;
                for (int intCountOption = 0; intCountOption < count; intCountOption++)
                {
                    if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.ToUpper().Contains("BOX"))
                    {
                        unitProceBox = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].UnitPrice;
                        // An option priced at zero is charged at Page_ShirtBoxUpcharge instead, so
                        // that amount is what gets subtracted.
                        if (unitProceBox == 0m)
                        {
                            unitProceBox = this.Page_ShirtBoxUpcharge;
                        }
                        numberOfUnits = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Quantity;
                        // A description longer than 8 characters is treated as a combined option:
                        // only the box wording is stripped and the option is kept. For example,
                        // "STARCH, BOX" becomes "STARCH". Shorter descriptions remove the whole
                        // option.
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.Length > 8)
                        {
                            // Forms with a leading separator are replaced before the bare word, so
                            // the comma or space goes with it. Doing "BOX" first would leave a
                            // trailing ", ".
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.Replace(", BOX", "");
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.Replace(",BOX", "");
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.Replace(" BOX", "");
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.Replace("BOX", "");
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.Replace(", Box", "");
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.Replace(",Box", "");
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.Replace(" Box", "");
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[intCountOption].Description.Replace("Box", "");
                            break;
                        }
                        else
                        {
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(intCountOption);
                            break;
                        }
                    }
                }
                // Subtracts unit price times quantity. For example, 3 boxes at 0.50 take 1.50 off
                // both subtotals. Discount, tax and FinalPrice are left unchanged.
                slipItems[dgInvoice.SelectedIndex].Subtotal -= unitProceBox * numberOfUnits;
                slipItems[dgInvoice.SelectedIndex].SubtotalButAL -= unitProceBox * numberOfUnits;
            }
        }

        /// <summary>
        /// Yields lazily, walking the grid's ItemsSource and returning the row container generated
        /// for each item.
        /// </summary>
        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid)
        {


            var itemsSource = grid.ItemsSource as System.Collections.IEnumerable;
            if (null == itemsSource)
            {
                // With no ItemsSource the sequence holds a single null rather than being empty, so
                // callers must expect a null element.
                yield return null;
                yield break;
            }
            foreach (var item in itemsSource)
            {
                // ContainerFromItem returns null for items that have no generated row, such as
                // rows scrolled out of view under virtualization. Those rows are skipped, so the
                // sequence can be shorter than the item count.
                var row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (null != row) yield return row;
            }

        }
    }
}
