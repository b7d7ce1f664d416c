/*
 * Manages the garment lines and options on the drop-off invoice screen. It fills the option
 * buttons from the current item's upcharge and color lists. It adds the option a button stands for
 * to the selected line and adjusts that line's running subtotal, discount, tax, pieces and final
 * price. It deletes whole lines or single options. Every change edits `slipItems` first and then
 * calls `reOrganizeInVoiceGrid`, which rebuilds `gridItems` and all total labels from `slipItems`,
 * so callers re-set `dgInvoice.SelectedIndex` afterwards when the rebuild must not move it.
 * `lblCount` supplies how many units each option click adds.
 */
using MainModule.Common;
using MainModule.Model;
using Spire.Pdf;
using POSLink;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing.Printing;
using System.Printing;
using System.Media;

namespace MainModule.Drop
{
    ///
    /// Interaction logic for zDropTest.xaml
    /// 
    public partial class zDropTest : UserControl
    {
        #region Assign BothItemUpcharge To Button

        /// <summary>
        /// Copies `itemUpchargesByItem` onto `itemBothItemUpchargeButtons` and
        /// `colorUpchargesByItem` onto `itemBothItemColorButtons`, one entry per button in list
        /// order. Each button gets a description, a price and an `UpchargeID`. Buttons past the
        /// last entry keep whatever they showed before, since nothing here clears them.
        /// </summary>
        private void assignBothItemUpchargeToButton()
        {
            int rowIndex = 0;
            try
            {
                rowIndex = 0;
                // Both loops share `rowIndex` as the button slot, and it is reset to 0 before the
                // second loop.
                foreach (Model.ItemUpcharge itemUpcharge in itemUpchargesByItem)
                {
                    itemBothItemUpchargeButtons[rowIndex].LabelDescription.Text = itemUpcharge.Description.ToString();

                    itemBothItemUpchargeButtons[rowIndex].LabelPrice.Content = itemUpcharge.Price.ToString();
                    itemBothItemUpchargeButtons[rowIndex].UpchargeID = Convert.ToInt32(itemUpcharge.ID);
                    rowIndex++;
                    // The break follows the increment, so slots 0 through 7 are filled at most and
                    // any ninth or later entry is dropped.
                    if (rowIndex >= 8)
                    {
                        break;
                    }
                }

                rowIndex = 0;
                // Lists the public static properties of the WPF `Colors` class, one per named
                // color, so a color description can be matched against a known color name.
                PropertyInfo[] Properties = typeof(System.Windows.Media.Colors).GetProperties(BindingFlags.Public | BindingFlags.Static);

                foreach (ItemUpchargeTemplate itemUpchageTemplate in colorUpchargesByItem)
                {
                    itemBothItemColorButtons[rowIndex].LabelDescription.Text = itemUpchageTemplate.Description.ToString();
                    itemBothItemColorButtons[rowIndex].LabelPrice.Content = itemUpchageTemplate.Price.ToString();
                    BrushConverter bc = new BrushConverter();

                    // Convert for Panel
                    if (Properties.Any(s => s.Name.ToLower().Equals(itemUpchageTemplate.Description.ToString().ToLower())))
                    {
                        // This runs only when the description equals a `Colors` property name
                        // ignoring case. For a description such as "Red", the swatch panel gets a
                        // solid red brush.
                        SolidColorBrush brush = bc.ConvertFromString(itemUpchageTemplate.Description.ToString()) as SolidColorBrush;
                        itemBothItemColorButtons[rowIndex].PanelColor.Background = brush;
                    }
                    else
                    {
                        // An unmatched description clears the swatch, so a color shown for an
                        // earlier item does not stay on the button.
                        itemBothItemColorButtons[rowIndex].PanelColor.Background = null;
                    }
                    // `Convert.ToInt32` throws if the ID cannot be converted. The catch below then
                    // ends the fill partway, and the slots already written keep their new values.
                    itemBothItemColorButtons[rowIndex].UpchargeID = Convert.ToInt32(itemUpchageTemplate.ID);
                    rowIndex++;
                    if (rowIndex >= 8)
                    {
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                // This method only logs a failure to file. The other handlers here also show it in
                // a message box.
                GlobalModules.writeMessageToFile("Drop Off - assignBothItemUpchargeToButton : " + ex.Message.ToString());

                BrushConverter bc = new BrushConverter();
            }
        }

        #endregion

        #region reorganizie BothItemUpcharge(A) ButtonA By Item 

        /// <summary>
        /// Refills the "A" button set by calling `assignBothItemUpchargeA_ToButton`. `intItemID` is
        /// not read. Failures are logged and shown to the user.
        /// </summary>
        private void reorganizieBothItemUpchargeButtonA_ByItem(int intItemID)
        {
            try
            {
                assignBothItemUpchargeA_ToButton();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBothItemUpchargeButtonA_ByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBothItemUpchargeButtonA_ByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Works like `assignBothItemUpchargeToButton` but fills the
        /// `itemBothItemUpchargeA_Buttons` and `itemBothItemColorA_Buttons` sets. It fills up to 12
        /// slots per set and sets no color swatch.
        /// </summary>
        private void assignBothItemUpchargeA_ToButton()
        {
            int rowIndex = 0;
            try
            {
                rowIndex = 0;
                foreach (Model.ItemUpcharge itemUpcharge in itemUpchargesByItem)
                {
                    itemBothItemUpchargeA_Buttons[rowIndex].LabelDescription.Text = itemUpcharge.Description.ToString();

                    itemBothItemUpchargeA_Buttons[rowIndex].LabelPrice.Content = itemUpcharge.Price.ToString();
                    itemBothItemUpchargeA_Buttons[rowIndex].UpchargeID = Convert.ToInt32(itemUpcharge.ID);
                    rowIndex++;
                    // The break follows the increment, so at most 12 entries (slots 0 to 11) are
                    // shown.
                    if (rowIndex >= 12)
                    {
                        break;
                    }
                }

                // Color slots start again at 0, independent of how many upcharge slots were
                // filled.
                rowIndex = 0;
                foreach (ItemUpchargeTemplate itemUpchageTemplate in colorUpchargesByItem)
                {
                    itemBothItemColorA_Buttons[rowIndex].LabelDescription.Text = itemUpchageTemplate.Description.ToString();
                    itemBothItemColorA_Buttons[rowIndex].LabelPrice.Content = itemUpchageTemplate.Price.ToString();

                    itemBothItemColorA_Buttons[rowIndex].UpchargeID = Convert.ToInt32(itemUpchageTemplate.ID);
                    rowIndex++;
                    if (rowIndex >= 12)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignBothItemUpchargeA_ToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignBothItemUpchargeA_ToButton : " + ex.Message.ToString());
            }
        }

        #endregion

        #region Merge Or Seperate Button Click

        /// <summary>
        /// Switches `Page_intMergeOrSeperate` between 0 ("Individual" after the click) and 1
        /// ("Merge" after the click), and updates the button caption to match.
        /// </summary>
        private void btnMerge_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the values 0 and 1 are handled. Any other value leaves the flag, the
                // caption and the checked state untouched.
                if (Page_intMergeOrSeperate == 0)
                {
                    Page_intMergeOrSeperate = 1;

                    // `IsChecked` is assigned here rather than left to the click, so the button's
                    // checked look always follows the flag.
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
                GlobalModules.writeMessageToFile("Drop Off - btnMerge_Click : " + ex.Message.ToString());

                MessageBox.Show("Drop Off - btnMerge_Click : " + ex.Message.ToString());
            }
        }

        #endregion Merge button click


        #region Upcharge Option_Clicked

        /// <summary>
        /// Handles every option button. The button name picks the option family and the button
        /// slot. The handler finds or builds a matching `SlipItemOption` for the line selected in
        /// `dgInvoice` and merges it in. It then adds the price and pieces of `lblCount` units to
        /// the line's totals and rebuilds the grid.
        /// </summary>
        private void UpchargeOption_Clicked(object sender, RoutedEventArgs e)
        {
            int upchargeCount = 1;
            int upchargeButtonIndex = 0;

            int currentIndex = 0;

            int itemOptionID = 0;
            try
            {
                // Read text from a upcharge option button.
                string buttonName = ((Button)sender).Name.ToString().Substring(0, 12);
                string upchargeGroupCode = "";
                itemOptionID = 0;
                string optionDescription = "";

                decimal unitPrice = 0;
                bool isStarch = false;
                int unitPiece = 0;


                // The selection is saved here because `reOrganizeInVoiceGrid` can move it to the
                // last row. It is restored after the rebuild.
                currentIndex = dgInvoice.SelectedIndex;
                Model.SlipItemOption slipItemOption = null;

                // The first 12 characters of the name pick the family. The digits after the full
                // prefix are the 1-based slot number. For a button named "btnItemColor3",
                // `Substring(12)` gives "3`, and `itemColorButtons[2]` is read.
                switch (buttonName)
                {
                    case "btnBothItemU":
                        if (((Button)sender).Name.ToString().Substring(19) == "A")
                        {
                            upchargeButtonIndex = Convert.ToInt16(((Button)sender).Name.ToString().Substring(20));
                        } 
                        else
                        {
                            upchargeButtonIndex = Convert.ToInt16(((Button)sender).Name.ToString().Substring(19));
                        }

                        // The slot number is 1-based, so one is subtracted to index the button
                        // array.
                        itemOptionID = itemBothItemUpchargeButtons[upchargeButtonIndex - 1].UpchargeID;
                        // `Find` returns the line's option with the same `ItemOptionID`, or null.
                        // A null makes the code below build a new option.
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemOptionID);

                        // The group code is stored on a new option and marks which family it came
                        // from: SU, CO, ST, PA, FB or BR.
                        upchargeGroupCode = "SU";
                        optionDescription = itemBothItemUpchargeButtons[upchargeButtonIndex - 1].LabelDescription.Text;

                        unitPrice = Convert.ToDecimal(itemBothItemUpchargeButtons[upchargeButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemBothItemUpchargeButtons[upchargeButtonIndex - 1].ExtraPieces;
                        break;
                    case "btnBothItemC":
                        if (((Button)sender).Name.ToString().Substring(16) == "A")
                        {
                            upchargeButtonIndex = Convert.ToInt16(((Button)sender).Name.ToString().Substring(17));
                        }
                        else
                        {
                            upchargeButtonIndex = Convert.ToInt16(((Button)sender).Name.ToString().Substring(16));
                        }

                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemBothItemColorButtons[upchargeButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "CO";
                        itemOptionID = itemBothItemColorButtons[upchargeButtonIndex - 1].UpchargeID;
                        optionDescription = itemBothItemColorButtons[upchargeButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemBothItemColorButtons[upchargeButtonIndex - 1].LabelPrice.Content);

                        unitPiece = itemBothItemColorButtons[upchargeButtonIndex - 1].ExtraPieces;
                        break;
                    // Plain upcharge buttons follow the same pattern. The slot digits start after
                    // the 15-character prefix.
                    case "btnItemUpcha":
                        upchargeButtonIndex = Convert.ToInt16(((Button)sender).Name.ToString().Substring(15));
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemUpchargeButtons[upchargeButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "SU";
                        itemOptionID = itemUpchargeButtons[upchargeButtonIndex - 1].UpchargeID;
                        optionDescription = itemUpchargeButtons[upchargeButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemUpchargeButtons[upchargeButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemUpchargeButtons[upchargeButtonIndex - 1].ExtraPieces;
                        break;
                    case "btnItemStarc":
                        upchargeButtonIndex = Convert.ToInt16(((Button)sender).Name.ToString().Substring(13));

                        // Choosing a starch button while the line's first option is already a
                        // starch replaces that option in place, so a garment holds only one starch
                        // choice. A line without options gets a fresh starch option instead.
                        if (itemStarchPatternButtons[upchargeButtonIndex - 1].LabelDescription.Text.ToUpper().Contains("STARCH"))
                        {
                            if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count > 0 && slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("STARCH"))
                            {
                                // The old starch is taken out of the line totals and the units kept
                                // are put back at the new price; the lblCount units are added below.
                                Model.SlipItem starchSlipItem = slipItems[dgInvoice.SelectedIndex];
                                Model.SlipItemOption oldStarchOption = starchSlipItem.listSlipItemOptions[0];
                                // Example: the old starch has `Quantity` 2 and `Subtotal` 2.00,
                                // the new price is 1.50, and `lblCount` is 1. `keptStarchCount` is
                                // 1 and `starchChange` is 1.50 − 2.00 = −0.50. The line later
                                // gains 1.50, a net change of +1.00. That matches the option's
                                // final subtotal of 1.50 × 2 = 3.00.
                                int keptStarchCount = oldStarchOption.Quantity - 1;
                                int newStarchPieces = itemStarchPatternButtons[upchargeButtonIndex - 1].ExtraPieces;
                                // The change removes the whole old subtotal and puts the kept
                                // units back at the new button price.
                                Decimal starchChange = Convert.ToDecimal(itemStarchPatternButtons[upchargeButtonIndex - 1].LabelPrice.Content) * keptStarchCount - oldStarchOption.Subtotal;
                                // Discount and tax on the change use the same rate formulas as an
                                // ordinary addition, so a negative change lowers both.
                                Decimal starchChangeDiscount = getDicsountRate() * starchChange;
                                starchSlipItem.Subtotal = starchSlipItem.Subtotal + starchChange;
                                starchSlipItem.SubtotalButAL = starchSlipItem.SubtotalButAL + starchChange;
                                starchSlipItem.Discount = starchSlipItem.Discount + starchChangeDiscount;
                                starchSlipItem.Tax = starchSlipItem.Tax + (starchChange - starchChangeDiscount) * (starchSlipItem.intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[starchSlipItem.intButtonIndex - 1].TaxRate) * 0.01M);
                                // The old option's pieces leave the line, and the kept units
                                // return at the new button's piece count.
                                starchSlipItem.Pieces = starchSlipItem.Pieces - oldStarchOption.Pieces + newStarchPieces * keptStarchCount;
                                oldStarchOption.Pieces = newStarchPieces * keptStarchCount;
                                oldStarchOption.UnitPiece = newStarchPieces;
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].ItemOptionID = itemStarchPatternButtons[upchargeButtonIndex - 1].UpchargeID;
                                // `Quantity` drops by one here and `lblCount` is added back
                                // further down. A one-unit count therefore keeps the quantity
                                // unchanged while the starch is replaced.
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity - 1;
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = itemStarchPatternButtons[upchargeButtonIndex - 1].LabelDescription.Text;
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].UnitPrice = Convert.ToDecimal(itemStarchPatternButtons[upchargeButtonIndex - 1].LabelPrice.Content);
                                // This subtotal is replaced further down by `UnitPrice` ×
                                // `Quantity` once `lblCount` has been added.
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Subtotal = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].UnitPrice * slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Pieces;
                                slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0];
                            }
                            else
                            {
                                // The first option is not a starch, so a new option is built. The
                                // merge below still matches on `ItemOptionID`.
                                slipItemOption = null;
                            }
                        }
                        else
                        {
                            // For buttons whose description lacks "STARCH", the option is found by
                            // ID like the other families.
                            slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemStarchPatternButtons[upchargeButtonIndex - 1].UpchargeID);
                        }
                        // Slots 1 to 5 count as starch (ST, `IsStarch` true). Slot 6 and higher
                        // use group code PA.
                        if (upchargeButtonIndex > 5)
                        {
                            upchargeGroupCode = "PA";
                        }
                        else
                        {
                            upchargeGroupCode = "ST";
                            isStarch = true;
                        }
                        itemOptionID = itemStarchPatternButtons[upchargeButtonIndex - 1].UpchargeID;
                        optionDescription = itemStarchPatternButtons[upchargeButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemStarchPatternButtons[upchargeButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemStarchPatternButtons[upchargeButtonIndex - 1].ExtraPieces;
                        break;
                    case "btnItemFabri":
                        upchargeButtonIndex = Convert.ToInt16(((Button)sender).Name.ToString().Substring(13));
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemFabricButtons[upchargeButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "FB";
                        itemOptionID = itemFabricButtons[upchargeButtonIndex - 1].UpchargeID;
                        optionDescription = itemFabricButtons[upchargeButtonIndex - 1].LabelDescription.Text;

                        unitPrice = Convert.ToDecimal(itemFabricButtons[upchargeButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemFabricButtons[upchargeButtonIndex - 1].ExtraPieces;
                        break;
                    case "btnItemColor":
                        upchargeButtonIndex = Convert.ToInt16(((Button)sender).Name.ToString().Substring(12));
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemColorButtons[upchargeButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "CO";
                        itemOptionID = itemColorButtons[upchargeButtonIndex - 1].UpchargeID;
                        optionDescription = itemColorButtons[upchargeButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemColorButtons[upchargeButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemColorButtons[upchargeButtonIndex - 1].ExtraPieces;
                        break;
                    case "btnItemBrand":
                        upchargeButtonIndex = Convert.ToInt16(((Button)sender).Name.ToString().Substring(12));
                        slipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemBrandButtons[upchargeButtonIndex - 1].UpchargeID);
                        upchargeGroupCode = "BR";
                        itemOptionID = itemBrandButtons[upchargeButtonIndex - 1].UpchargeID;
                        optionDescription = itemBrandButtons[upchargeButtonIndex - 1].LabelDescription.Text;
                        unitPrice = Convert.ToDecimal(itemBrandButtons[upchargeButtonIndex - 1].LabelPrice.Content);
                        unitPiece = itemBrandButtons[upchargeButtonIndex - 1].ExtraPieces;
                        break;
                    default:
                        break;
                }

                // No existing option matched, so a new option is made for this line and holds
                // exactly the `lblCount` units just chosen.
                if (slipItemOption == null)
                {
                    // `lblCount` holds the unit count. Text that `Convert.ToInt16` cannot parse
                    // throws, and the catch reports it.
                    upchargeCount = Convert.ToInt16(lblCount.Content);

                    slipItemOption = new SlipItemOption();
                    // `currentSLipItemGUid` ties the new option to its invoice line.
                    slipItemOption.InvoiceItemID = currentSLipItemGUid;
                    slipItemOption.UpchargeGroupCode = upchargeGroupCode;

                    slipItemOption.Description = optionDescription;
                    slipItemOption.ItemOptionID = itemOptionID;
                    slipItemOption.Comment = "";
                    slipItemOption.IsStarch = isStarch;

                    slipItemOption.UnitPiece = unitPiece;
                    slipItemOption.UnitPrice = unitPrice;

                    slipItemOption.CreateDate = DateTime.Now;
                    slipItemOption.CreateEmpID = SettingInfo.EmployeeID;

                    slipItemOption.Quantity = upchargeCount;
                    slipItemOption.isFuturePrice = false;
                    // Example: `unitPiece` 2 and count 3 give 6 pieces. `unitPrice` 1.25 and count
                    // 3 give a subtotal of 3.75.
                    slipItemOption.Pieces = unitPiece * upchargeCount;
                    slipItemOption.Subtotal = unitPrice * upchargeCount;
                }
                else
                {
                    upchargeCount = Convert.ToInt16(lblCount.Content);

                    // An existing option gains the new units. Its subtotal is recomputed as the
                    // current button price times the whole quantity. For example, 2 units at 1.00
                    // plus 1 more at 1.00 gives quantity 3 and subtotal 3.00.
                    slipItemOption.Quantity = slipItemOption.Quantity + upchargeCount;
                    slipItemOption.Pieces = slipItemOption.Pieces + unitPiece * upchargeCount;
                    slipItemOption.Subtotal = unitPrice * slipItemOption.Quantity;
                }


                // When the current grid index is the last line, the totals go to `slipItems`' last
                // entry. Otherwise they go to the line selected in `dgInvoice`.
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    Model.SlipItem currentSlipItem = slipItems.LastOrDefault();
                    // Only the units added by this click are priced here, so the line totals grow
                    // by the change, not by the option's full subtotal.
                    Decimal tempSubtotal = unitPrice * upchargeCount;
                    int tempPieces = unitPiece * upchargeCount;


                    currentSlipItem.Subtotal = currentSlipItem.Subtotal + tempSubtotal;
                    currentSlipItem.SubtotalButAL = currentSlipItem.SubtotalButAL + tempSubtotal;
                    currentSlipItem.Pieces = currentSlipItem.Pieces + tempPieces;

                    // Example: with a discount rate of 0.10 and a change of 6.00, the discount
                    // grows by 0.60.
                    Decimal tempDisCurrentItem = getDicsountRate() * tempSubtotal;
                    currentSlipItem.Discount = currentSlipItem.Discount + tempDisCurrentItem;
                    // `FinalPrice` is rebuilt from the running subtotal and discount, and then the
                    // running tax is added.
                    currentSlipItem.FinalPrice = currentSlipItem.Subtotal - currentSlipItem.Discount;

                    // The tax rate comes from the item button the line was made from, given as a
                    // percent. `intButtonIndex` 0 means no button and no tax. A rate of 8 becomes
                    // 0.08, so a 6.00 change with a 0.60 discount adds 0.432 tax before rounding.
                    Page_currentItemTaxRate = currentSlipItem.intButtonIndex == 0 ? 0 : (Convert.ToDecimal(itemButtons[currentSlipItem.intButtonIndex - 1].TaxRate) * 0.01M);
                    currentSlipItem.Tax = currentSlipItem.Tax + (tempSubtotal - tempDisCurrentItem) * Page_currentItemTaxRate;
                    // Tax and `FinalPrice` are both rounded to cents. Tax is rounded first, so the
                    // final price includes the rounded tax.
                    currentSlipItem.Tax = Math.Round(currentSlipItem.Tax, 2);
                    currentSlipItem.FinalPrice = currentSlipItem.FinalPrice + currentSlipItem.Tax;
                    currentSlipItem.FinalPrice = Math.Round(currentSlipItem.FinalPrice, 2);

                    if (currentSlipItem.listSlipItemOptions.Count == 0)
                    {
                        currentSlipItem.listSlipItemOptions.Add(slipItemOption);
                    }
                    else
                    {
                        // The option is matched by `ItemOptionID` again in this line's own list.
                        Model.SlipItemOption currentSlipItemOption = currentSlipItem.listSlipItemOptions.Where(x => x.ItemOptionID == itemOptionID).FirstOrDefault();

                        if(currentSlipItemOption == null)
                        {
                            currentSlipItem.listSlipItemOptions.Add(slipItemOption);
                        }
                        else
                        {
                            // If the option was found earlier in this same list, it is the same
                            // object and these copies change nothing. Otherwise the stored option
                            // takes the new option's quantity and subtotal.
                            currentSlipItemOption.Quantity = slipItemOption.Quantity;
                            currentSlipItemOption.Subtotal = slipItemOption.Subtotal;
                        }
                    }
                }
                else
                {
                    // Same arithmetic as the last-line branch, applied to the line selected in
                    // `dgInvoice`.
                    Model.SlipItem curSlipItem = slipItems[dgInvoice.SelectedIndex];
                    Decimal tempSubtotal = unitPrice * upchargeCount;
                    int tempPieces = unitPiece * upchargeCount;


                    curSlipItem.Subtotal = curSlipItem.Subtotal + tempSubtotal;
                    curSlipItem.SubtotalButAL = curSlipItem.SubtotalButAL + tempSubtotal;
                    curSlipItem.Pieces = curSlipItem.Pieces + tempPieces;

                    Decimal tempDisCurrentItem = getDicsountRate() * tempSubtotal;
                    curSlipItem.Discount = curSlipItem.Discount + tempDisCurrentItem;
                    curSlipItem.FinalPrice = curSlipItem.Subtotal - curSlipItem.Discount;

                    Page_currentItemTaxRate = curSlipItem.intButtonIndex == 0 ? 0 : (Convert.ToDecimal(itemButtons[curSlipItem.intButtonIndex - 1].TaxRate) * 0.01M);
                    curSlipItem.Tax = curSlipItem.Tax + (tempSubtotal - tempDisCurrentItem) * Page_currentItemTaxRate;
                    curSlipItem.Tax = Math.Round(curSlipItem.Tax, 2);
                    curSlipItem.FinalPrice = curSlipItem.FinalPrice + curSlipItem.Tax;
                    curSlipItem.FinalPrice = Math.Round(curSlipItem.FinalPrice, 2);

                    if (curSlipItem.listSlipItemOptions.Count == 0)
                    {
                        curSlipItem.listSlipItemOptions.Add(slipItemOption);
                    }
                    else
                    {
                        Model.SlipItemOption currentSlipItemOption = curSlipItem.listSlipItemOptions.Where(x => x.ItemOptionID == itemOptionID).FirstOrDefault();

                        if (currentSlipItemOption == null)
                        {
                            curSlipItem.listSlipItemOptions.Add(slipItemOption);
                        }
                        else
                        {
                            currentSlipItemOption.Quantity = slipItemOption.Quantity;
                            currentSlipItemOption.Subtotal = slipItemOption.Subtotal;
                        }
                    }

                }

                // The rebuild redraws the grid and totals from `slipItems`. `resetCount` follows,
                // and then the selection saved at the start is put back.
                reOrganizeInVoiceGrid();
                resetCount();
                dgInvoice.SelectedIndex = currentIndex;

                // `GetItemAt` with a selection of -1 throws, and the catch below reports it.
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
            }
        }

        #endregion

        #region GetDataGridRows

        /// <summary>
        /// Yields the generated `DataGridRow` for each item in the grid's `ItemsSource`. If
        /// `ItemsSource` is null or not enumerable, it yields exactly one null and stops, so
        /// callers must allow for a null element.
        /// </summary>
        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid)
        {
            var itemsSource = grid.ItemsSource as System.Collections.IEnumerable;
            if (null == itemsSource)
            {
                yield return null;
                yield break;
            }
            foreach (var item in itemsSource)
            {
                // `ContainerFromItem` returns null for items whose row has not been generated, for
                // example rows scrolled out of view under virtualization. Those items are skipped.
                var row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (null != row) yield return row;
            }
        }

        #endregion

        #region reorganizeInVoiceGrid

        /// <summary>
        /// Rebuilds `gridItems` from `slipItems` and recomputes every total label. It sets
        /// `slip.InvoiceStatusCode` from pending-price lines and then adjusts selection, scroll and
        /// focus on `dgInvoice`.
        /// </summary>
        public void reOrganizeInVoiceGrid()
        {
            try
            {
                int rowIndex = 0;
                Decimal tempSubtotal = 0;
                Decimal tempUpCharge = 0;
                Decimal tempDiscount = 0;
                Decimal tempSubTotalAfterDiscount = 0;
                Decimal tempTax = 0;
                // Everything is rebuilt from scratch, so the status code starts at 0 and only
                // pending-price lines raise it.
                gridItems.Clear();
                resetTotalLabels();
                slip.InvoiceStatusCode = 0;

                foreach (Model.SlipItem slipItem in slipItems)
                {
                    Model.GridItem gridItem = new Model.GridItem();
                    // The first line of `Description` is the item name. `getItemName` relies on
                    // this when it asks before a delete.
                    gridItem.Description = slipItem.ItemDescription + Environment.NewLine;
                    gridItem.Quantity = slipItem.Quantity.ToString();

                    // Item codes containing 'A' show two price lines: `SubtotalButAL`, and under
                    // it either `SubtotalAL` or "A: LATER". Each line is padded to 10 characters.
                    if (slipItem.ItemCode.Contains('A'))
                    {
                        // One option with `isFuturePrice` set is enough to show "A: LATER" and set
                        // status 2.
                        if (slipItem.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
                        {
                            gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n"
                                + "A: LATER".PadLeft(10);
                            // InvoiceStatusCode starts at 0 before the loop and only lines with a
                            // pending price set it, so the last pending line decides the value.
                            slip.InvoiceStatusCode = 2;
                        }
                        else
                        {
                            gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n"
                                + ("A: $" + slipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                        }
                    }
                    else if (slipItem.IsFuturePrice)
                    {
                        // For other items, a future price on the line itself shows "A: LATER" and
                        // sets status 1.
                        gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + "A: LATER".PadLeft(10); ;
                        slip.InvoiceStatusCode = 1;
                    }
                    else
                    {
                        gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    // Maps the line's `GroupID` to a one-letter code for the Kinds column.
                    gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);






                    // `rowIndex` adds up pieces, not rows, and feeds `lblTotalPcs`.
                    rowIndex = rowIndex + slipItem.Pieces;
                    tempSubtotal = tempSubtotal + slipItem.Subtotal;
                    tempDiscount = tempDiscount + slipItem.Discount;
                    tempSubTotalAfterDiscount = tempSubTotalAfterDiscount + slipItem.FinalPrice;
                    tempUpCharge = tempUpCharge + slipItem.Upcharge;
                    tempTax = tempTax + slipItem.Tax;

                    if (slipItem.listSlipItemOptions != null)
                    {
                        int count = 0;
                        string tempDescription = "";
                        // Option text wraps at 35 characters. A new line starts when adding an
                        // option would carry the current last line into the next 35-character
                        // block.
                        int widthOfPage = 35;

                        foreach (Model.SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                        {
                            int tempDescLength;
                            int tempNewDescriptionLength;
                            string tempAddDes;

                            string lastLine = tempDescription.Split(new Char[] { '\n' }).LastOrDefault();
                            // Example: a last line of 30 characters is in block 0 (30/35). An
                            // addition of 16 characters makes 46, which is block 1, so that option
                            // starts on a new line. An addition of 4 characters makes 34, still
                            // block 0, so it is appended after ", ".
                            tempDescLength = (lastLine.Length / widthOfPage);

                            if (slipItemOption.Comment == "")
                            {
                                tempNewDescriptionLength = ((lastLine + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description).Length / widthOfPage);
                            }
                            else
                            {
                                tempNewDescriptionLength = ((lastLine + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / widthOfPage);
                            }

                            if (slipItemOption.Comment == "")
                            {
                                tempAddDes = slipItemOption.Description;
                            }
                            else
                            {
                                tempAddDes = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";
                            }

                            // The first option starts the text with no leading comma.
                            if (count == 0)
                            {
                                // A quantity of 0 leaves out the count prefix, so only the
                                // description and any bracketed comment are shown.
                                if (slipItemOption.Quantity != 0)
                                {
                                    tempDescription = slipItemOption.Quantity.ToString() + " " + tempAddDes;
                                }
                                else
                                {
                                    tempDescription = tempAddDes;
                                }
                            }
                            else if (tempNewDescriptionLength > tempDescLength)
                            {
                                if (slipItemOption.Quantity != 0)
                                {
                                    tempDescription = tempDescription + Environment.NewLine + slipItemOption.Quantity.ToString() + " " + tempAddDes;
                                }
                                else
                                {
                                    tempDescription = tempDescription + Environment.NewLine + tempAddDes;
                                }
                            }
                            else
                            {
                                if (slipItemOption.Quantity != 0)
                                {
                                    tempDescription = tempDescription + ", " + slipItemOption.Quantity.ToString() + " " + tempAddDes;
                                }
                                else
                                {
                                    tempDescription = tempDescription + ", " + tempAddDes;
                                }
                            }
                            count++;

                        }
                        gridItem.Description = gridItem.Description + tempDescription;
                    }

                    // The labels are written inside the loop. With no lines, the labels stay as
                    // `resetTotalLabels` left them and `btnAlterationWithService` is not enabled.
                    gridItems.Add(gridItem);
                    lblTotalPcs.Content = rowIndex;
                    lblSubtotal.Content = tempSubtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblDiscount.Content = tempDiscount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblTax.Content = tempTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    // Total = subtotal + upcharge − discount + tax. For example, 20.00 + 0 − 2.00
                    // + 1.44 shows "$19.44".
                    lblTotalAmt.Content = "$" + (tempSubtotal + tempUpCharge - tempDiscount + tempTax).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                    // The second set of labels mirrors the first.
                    lblTotalPcs2.Content = lblTotalPcs.Content;
                    lblSubtotal2.Content = lblSubtotal.Content;
                    lblDiscount2.Content = lblDiscount.Content;
                    lblTax2.Content = lblTax.Content;
                    lblTotalAmt2.Content = lblTotalAmt.Content;

                    btnAlterationWithService.IsEnabled = true;
                }
                // Scrolling and reselection happen only when the grid has rows and `btnExpand`
                // reads "Expand +".
                if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
                {
                    dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));
                    // Until the user touches the grid, the selection follows the newest (last)
                    // row.
                    if (!Page_boGridInvoiceTouched)
                    {
                        dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
                    }

                    if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && !Page_boGridInvoiceTouched)
                    {
                        // `ContainerFromIndex` gives null when the row has not been generated yet,
                        // hence the check before moving focus.
                        DataGridRow rw = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);

                        if (rw != null)
                        {
                            rw.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    else if (Page_boGridInvoiceTouched)
                    {
                        // After the user has touched the grid, their chosen row is selected again
                        // instead of the last one.
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                        DataGridRow rw = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
                        if (rw != null)
                        {
                            rw.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Maps group IDs 1 to 5 to D, L, A, P and O. Any other ID returns "D", the starting value.
        /// </summary>
        private String getCurrentGroupCode(int parGroupID)
        {
            String groupCode = "D";
            try
            {
                switch (parGroupID)
                {
                    case 1:
                        groupCode = "D";
                        break;
                    case 2:
                        groupCode = "L";
                        break;
                    case 3:
                        groupCode = "A";
                        break;
                    case 4:
                        groupCode = "P";
                        break;
                    case 5:
                        groupCode = "O";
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
            return groupCode;
        }

        #endregion reorganizeInVoiceGrid

        #region btnDelete_Click button click

        /// <summary>
        /// Deletes either the selected invoice line or, in edit-detail mode, the selected option of
        /// that line, after a yes/no confirmation.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Page_boEditDetailMode == false)
                {
                    // Returns with nothing selected or no rows, before the dialog opens and
                    // without calling `resetCount`.
                    if (dgInvoice.Items.Count < 1 || dgInvoice.SelectedIndex == -1)
                        return;
                    dlgYesNo dialog = new dlgYesNo();
                    // Only the first line of the grid description, the item name, appears in the
                    // question.
                    dialog.MyQuestion = "Do you want to Delete \" " + getItemName(gridItems[dgInvoice.SelectedIndex].Description) + " \" ?";
                    dialog.ShowDialog();

                    if (dialog.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Removing the line and rebuilding recomputes all totals from the lines
                        // that remain.
                        slipItems.RemoveAt(dgInvoice.SelectedIndex);
                        reOrganizeInVoiceGrid();
                    }
                }

                else
                {
                    // Option mode checks only that `dgUpcharge` has rows.
                    if (dgUpcharge.Items.Count < 1)
                        return;
                    dlgYesNo dialog = new dlgYesNo();

                    dialog.MyQuestion = "Do you want to Delete \" " + getItemName(gridItemOptions[dgUpcharge.SelectedIndex].Description) + " \" ?";
                    dialog.ShowDialog();

                    if (dialog.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Removing an option subtracts its subtotal, pieces, discount and tax from
                        // the line, and the line's final price is worked out again.
                        slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                        slipItems[dgInvoice.SelectedIndex].Pieces = slipItems[dgInvoice.SelectedIndex].Pieces - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Pieces;
                        // The discount removed is worked out again from the current rate times the
                        // option's subtotal.
                        decimal deDiscount = getDicsountRate() * slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                        slipItems[dgInvoice.SelectedIndex].Discount = slipItems[dgInvoice.SelectedIndex].Discount - deDiscount;
                        Page_currentItemTaxRate = slipItems[dgInvoice.SelectedIndex].intButtonIndex > 0 ? Convert.ToDecimal(itemButtons[slipItems[dgInvoice.SelectedIndex].intButtonIndex - 1].TaxRate) * 0.01m : 0m;
                        // Example: option subtotal 5.00, discount 0.50, tax rate 0.08. The tax
                        // drops by 0.36 and is rounded to cents.
                        slipItems[dgInvoice.SelectedIndex].Tax = Math.Round(slipItems[dgInvoice.SelectedIndex].Tax - ((slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal - deDiscount) * Page_currentItemTaxRate), 2);
                        // An alteration option is taken off `SubtotalAL`, and any other option off
                        // `SubtotalButAL`.
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].IsAlteration)
                        {
                            slipItems[dgInvoice.SelectedIndex].SubtotalAL = slipItems[dgInvoice.SelectedIndex].SubtotalAL - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                        }
                        else
                        {
                            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = slipItems[dgInvoice.SelectedIndex].SubtotalButAL - slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].Subtotal;
                        }
                        // `FinalPrice` is recomputed in full from the new subtotal, discount and
                        // tax rather than adjusted by a difference.
                        slipItems[dgInvoice.SelectedIndex].FinalPrice = Math.Round(slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].Discount + slipItems[dgInvoice.SelectedIndex].Tax, 2);
                        // The alteration entry at the same index is removed only when the option
                        // is an alteration and `listAlterationItemOptions` has an entry at that
                        // index. This treats the two lists as lined up by position.
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[dgUpcharge.SelectedIndex].IsAlteration && slipItems[dgInvoice.SelectedIndex].listAlterationItemOptions != null && slipItems[dgInvoice.SelectedIndex].listAlterationItemOptions.Count > dgUpcharge.SelectedIndex)
                        {
                            slipItems[dgInvoice.SelectedIndex].listAlterationItemOptions.RemoveAt(dgUpcharge.SelectedIndex);
                        }
                        // The option is removed last because every step above reads it by
                        // `dgUpcharge.SelectedIndex`.
                        slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(dgUpcharge.SelectedIndex);
                        reOrganizeUpchargeGrid(slipItems[dgInvoice.SelectedIndex]);
                        reOrganizeInVoiceGrid();
                        // The rebuild may have selected the last row, so the line being edited is
                        // selected again.
                        dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
                    }
                }
                // Runs after either branch, whether or not the user confirmed.
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnDelete_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnDelete_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the text before the first `Environment.NewLine`, or the whole string when it has
        /// none.
        /// </summary>
        private String getItemName(String parFullDescription)
        {
            return parFullDescription.Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[0];
        }

        #endregion btnDelete_Click button click
    } // dropoff
}
