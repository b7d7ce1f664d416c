/*
 * Turns a tap on an item button of the drop-off screen into a line on the slip. With the
 * alteration toggle on, it opens the alteration dialog and adds a separate alteration line.
 * Otherwise it either adds a new priced line or merges the count into an existing line for the
 * same item. Prices come from the button's price label, the count from lblCount, the discount from
 * getDicsountRate and the tax from the button's tax rate, and the line total is also copied into
 * the amount field of its group. After each add the invoice grid is rebuilt and the count is
 * reset. getStarchDesc maps a customer's starch code to option text, and getBoxUpchargeCost
 * derives the extra price of a boxed shirt from the item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MainModule.Common;
using MainModule.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MainModule.Drop
{
    /// <summary>
    /// The item-button handler of DropOff2 and the two lookups it and the constructors use, in
    /// the form the sibling drop-off screens hold them (zDropTest, DropOffNew).
    /// </summary>
    public partial class DropOff2
    {
        private void ItemButton_Clicked(object sender, RoutedEventArgs e)
        {
            // The button name carries its slot after a seven-character prefix, so the text from
            // index 7 onward is the 1-based slot on the current page; a name ending in 5 at that
            // point gives slot 5.
            int buttonIndex = Convert.ToInt16((sender as Button).Name.ToString().Substring(7));
            // There are 24 buttons per page, so slot 5 on page 3 gives 2*24+5 = 53. The button is
            // then itemButtons[52], which is why every lookup below subtracts 1.
            int buttonRealIndex = (intCurrentItemPageNo - 1) * 24 + buttonIndex;
            Page_boGridInvoiceTouched = false;
            int count = 1;
            Page_currentItemDescription = itemButtons[buttonRealIndex - 1].LabelDescription.Text.ToString();
            try
            {
                // An expanded panel is collapsed first by raising the Click event on btnExpand, as
                // if the user had pressed it.
                if (btnExpand.Content.ToString() == "Collapse -")
                {
                    btnExpand.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }

                // When the alteration toggle is on, the tap opens the alteration dialog for this
                // item and, on OK, adds one alteration line; nothing below this block runs.
                if (btnAL.IsChecked == true)
                {
                    dlgAlteration alteration = new dlgAlteration();
                    alteration.ItemID = itemButtons[buttonRealIndex - 1].ItemID;
                    alteration.ConnectionString = connectionString;
                    alteration.ItemName = itemButtons[buttonRealIndex - 1].LabelDescription.Text.ToString();
                    alteration.ItemImagePath = itemButtons[buttonRealIndex - 1].ButtonImagePath;
                    alteration.BoDcTogether = false;
                    alteration.StrDcPrice = Convert.ToString(itemButtons[buttonRealIndex - 1].LabelPrice.Content);
                    alteration.ShowDialog();

                    // The dialog's result is compared with the Windows Forms DialogResult, even
                    // though this screen uses WPF controls.
                    if (alteration.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        reorganizeEveryUpchargePanelButtons(buttonRealIndex);
                        // The count is read after reorganizeEveryUpchargePanelButtons runs; the
                        // line's base price is the unit price times this count.
                        count = Convert.ToInt16(lblCount.Content);

                        decimal unitPrice = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].LabelPrice.Content);

                        SlipItem alterationItem = new SlipItem();
                        alterationItem.IsFuturePrice = alteration.IsAlterFuturePrice;
                        if (alteration.IsAlterFuturePrice)
                        {
                            slip.InvoiceStatusCode = 1;
                        }
                        alterationItem.ID = Guid.NewGuid();
                        currentSLipItemGUid = alterationItem.ID;
                        // SerialNo is one more than the current number of lines, so lines are
                        // numbered 1, 2, 3 and so on in the order they are added.
                        alterationItem.SerialNo = slipItems.Count + 1;
                        alterationItem.ItemID = itemButtons[buttonRealIndex - 1].ItemID;
                        alterationItem.ItemDescription = itemButtons[buttonRealIndex - 1].LabelDescription.Text;
                        alterationItem.listSlipItemOptions = new List<SlipItemOption>();
                        alterationItem.Quantity = count;
                        alterationItem.Pieces = itemButtons[buttonRealIndex - 1].Pieces * count;
                        alterationItem.UnitPieces = itemButtons[buttonRealIndex - 1].Pieces;
                        // The whole base price counts as alteration amount: SubtotalAL starts
                        // equal to Subtotal, and SubtotalButAL starts at zero.
                        alterationItem.Subtotal = unitPrice * count;
                        alterationItem.SubtotalButAL = 0m;
                        alterationItem.SubtotalAL = alterationItem.Subtotal;
                        alterationItem.Discount = 0m;
                        alterationItem.FinalPrice = unitPrice * count;
                        alterationItem.UnitPrice = unitPrice;
                        alterationItem.DCAmount = 0m;
                        alterationItem.LDAmount = 0m;
                        alterationItem.ALAmount = 0m;
                        alterationItem.POAmount = 0m;
                        alterationItem.OTAmount = 0m;
                        alterationItem.IsPictureTaken = false;
                        alterationItem.IsSplit = false;
                        alterationItem.PickupDate = DateTime.MinValue;
                        alterationItem.EditDate = DateTime.MinValue;
                        alterationItem.CreateDate = DateTime.Now;
                        alterationItem.CreateEmpID = SettingInfo.EmployeeID;
                        alterationItem.GroupID = Page_intCurrentGroup;
                        // Alteration lines are always separate, so the merge search in later taps
                        // never adds to them.
                        alterationItem.IsSeperate = true;
                        alterationItem.ItemCode = "A";
                        alterationItem.intButtonIndex = buttonRealIndex;

                        // Each option adds its Price to Subtotal and SubtotalAL, and discount, tax
                        // and FinalPrice are recomputed from the running Subtotal on every pass,
                        // so only the last pass decides them. With a base of 10.00, one option at
                        // 5.00, a rate of 0.10 and a tax of 8, the results are Subtotal 15.00,
                        // Discount 1.50, Tax 1.08 and FinalPrice 14.58. With no options the line
                        // keeps its base price with no discount or tax.
                        foreach (AlterationOption alterationOption in alteration.GridAlterationOptions)
                        {
                            SlipItemOption option = new SlipItemOption();
                            option.InvoiceItemID = currentSLipItemGUid;
                            option.UpchargeGroupCode = "SU";
                            option.Description = alterationOption.Description;
                            option.ItemOptionID = alterationOption.OptionID;
                            option.Comment = alterationOption.Comment;
                            option.IsStarch = false;
                            option.IsAlteration = true;
                            option.UnitPiece = 1;
                            option.UnitPrice = alterationOption.Price;
                            option.Quantity = alterationOption.Quantity;
                            option.CreateDate = DateTime.Now;
                            option.CreateEmpID = SettingInfo.EmployeeID;
                            option.Pieces = alterationOption.Quantity;
                            option.Subtotal = alterationOption.Price;
                            option.isFuturePrice = alterationOption.IsFuturePrice;
                            alterationItem.listSlipItemOptions.Add(option);

                            alterationItem.Subtotal += option.Subtotal;
                            alterationItem.SubtotalAL += option.Subtotal;
                            alterationItem.SubtotalButAL = 0m;

                            decimal discountRate = getDicsountRate();
                            alterationItem.Discount = discountRate * alterationItem.Subtotal;
                            alterationItem.FinalPrice = alterationItem.Subtotal - alterationItem.Discount;

                            // TaxRate is a percentage, so a rate of 8 becomes 0.08.
                            Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].TaxRate) * 0.01m;
                            alterationItem.Tax = Math.Round((alterationItem.Subtotal - alterationItem.Discount) * Page_currentItemTaxRate, 2);
                            alterationItem.FinalPrice = Math.Round(alterationItem.FinalPrice + alterationItem.Tax, 2);
                        }

                        alterationItem.listAlterationItemOptions = alteration.GridAlterationOptions;
                        // ALAmount takes the final price from the last loop pass, so the whole
                        // line counts as alteration.
                        alterationItem.ALAmount = alterationItem.FinalPrice;
                        slipItems.Add(alterationItem);
                        reOrganizeInVoiceGrid();
                        resetCount();
                    }
                    // The alteration path ends here, so the merge toggle reset and the grid focus
                    // handling below do not run for it.
                    return;
                }

                // Regular path: the item is either merged into a line for the same item or added
                // as a new line.
                reorganizeEveryUpchargePanelButtons(buttonRealIndex);

                // Only the first line with this item ID is found, and lines kept separate
                // (including alteration lines) are never merged into.
                SlipItem slipItem = slipItems.Find(x => x.ItemID == itemButtons[buttonRealIndex - 1].ItemID && !x.IsSeperate);

                // A new line is made when no mergeable line exists or when the merge toggle is
                // off.
                if (slipItem == null || btnMerge.IsChecked == false)
                {
                    count = Convert.ToInt16(lblCount.Content);

                    slipItem = new SlipItem();
                    slipItem.ID = Guid.NewGuid();
                    slipItem.SerialNo = slipItems.Count + 1;
                    slipItem.ItemID = itemButtons[buttonRealIndex - 1].ItemID;
                    slipItem.ItemDescription = itemButtons[buttonRealIndex - 1].LabelDescription.Text;
                    slipItem.listSlipItemOptions = new List<SlipItemOption>();
                    slipItem.Quantity = count;
                    slipItem.Pieces = itemButtons[buttonRealIndex - 1].Pieces * count;
                    slipItem.UnitPieces = itemButtons[buttonRealIndex - 1].Pieces;
                    // The subtotal is the label price times the count; for example, 3.50 × 2 =
                    // 7.00, and all of it starts as non-alteration amount.
                    slipItem.Subtotal = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].LabelPrice.Content) * count;
                    slipItem.SubtotalButAL = slipItem.Subtotal;
                    slipItem.SubtotalAL = 0m;

                    // Group 2 lines get a starch option built from the customer's StarchInfo code
                    // and priced at decStarchPrice per counted item.
                    if (Page_intCurrentGroup == 2)
                    {
                        SlipItemOption starchOption = new SlipItemOption();
                        starchOption.InvoiceItemID = slipItem.ID;
                        starchOption.UpchargeGroupCode = "ST";
                        starchOption.Description = getStarchDesc(customer.StarchInfo);
                        // For items with no shirt wording in their description, the starch text is
                        // cut before "BOX", so "Light Starch, BOX" becomes "Light Starch, ".
                        if (!slipItem.ItemDescription.Contains("Shirt") && !slipItem.ItemDescription.Contains("SHIRT")
                            && !slipItem.ItemDescription.Contains("Shirts") && !slipItem.ItemDescription.Contains("SHIRTS"))
                        {
                            int boxIndex = starchOption.Description.IndexOf("BOX");
                            if (boxIndex > 1)
                            {
                                starchOption.Description = starchOption.Description.Substring(0, boxIndex);
                            }
                            boxIndex = slipItem.ItemDescription.IndexOf("Box");
                            if (boxIndex > 1)
                            {
                                starchOption.Description = starchOption.Description.Substring(0, boxIndex);
                            }
                        }
                        starchOption.ItemOptionID = getStarchID(customer.StarchInfo);
                        starchOption.Comment = "";
                        starchOption.IsStarch = true;
                        starchOption.IsAlteration = false;
                        starchOption.UnitPiece = 1;
                        starchOption.UnitPrice = decStarchPrice;
                        starchOption.Quantity = count;
                        starchOption.CreateDate = DateTime.Now;
                        starchOption.CreateEmpID = SettingInfo.EmployeeID;
                        starchOption.isFuturePrice = false;
                        starchOption.Pieces = 0;
                        // Starch is priced per counted item and adds no pieces; for example, 2
                        // items at 0.50 add 1.00 to both Subtotal and SubtotalButAL.
                        starchOption.Subtotal = count * decStarchPrice;

                        slipItem.Subtotal += starchOption.Subtotal;
                        slipItem.SubtotalButAL += starchOption.Subtotal;
                        slipItem.listSlipItemOptions.Add(starchOption);
                    }

                    decimal discountRate = getDicsountRate();
                    // The discount is the rate times the Subtotal including starch, and tax is
                    // taken after the discount and rounded to cents. A Subtotal of 20.00 with a
                    // rate of 0.10 and a tax of 8 gives Discount 2.00, Tax 1.44 and FinalPrice
                    // 19.44.
                    slipItem.Discount = discountRate * slipItem.Subtotal;
                    slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;

                    Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].TaxRate) * 0.01m;
                    slipItem.Tax = Math.Round((slipItem.Subtotal - slipItem.Discount) * Page_currentItemTaxRate, 2);
                    slipItem.FinalPrice = Math.Round(slipItem.FinalPrice + slipItem.Tax, 2);

                    // The group decides which amount field holds the line total. In group 2, a
                    // description containing "Shirt" in that exact case also sets ShirtAmount, and
                    // groups outside 1 to 5 set no amount field.
                    switch (Page_intCurrentGroup)
                    {
                        case 1:
                            slipItem.DCAmount = slipItem.FinalPrice;
                            break;
                        case 2:
                            slipItem.LDAmount = slipItem.FinalPrice;
                            if (slipItem.ItemDescription.Contains("Shirt"))
                            {
                                slipItem.ShirtAmount = slipItem.FinalPrice;
                            }
                            break;
                        case 3:
                            slipItem.ALAmount = slipItem.FinalPrice;
                            break;
                        case 4:
                            slipItem.POAmount = slipItem.FinalPrice;
                            break;
                        case 5:
                            slipItem.OTAmount = slipItem.FinalPrice;
                            break;
                    }

                    slipItem.UnitPrice = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].LabelPrice.Content);
                    slipItem.IsFuturePrice = false;
                    slipItem.IsPictureTaken = false;
                    slipItem.IsSplit = false;
                    slipItem.PickupDate = DateTime.MinValue;
                    slipItem.EditDate = DateTime.MinValue;
                    slipItem.CreateDate = DateTime.Now;
                    slipItem.CreateEmpID = SettingInfo.EmployeeID;
                    slipItem.GroupID = Page_intCurrentGroup;
                    slipItem.ItemCode = getCurrentGroupCode(Page_intCurrentGroup);
                    slipItem.intButtonIndex = buttonRealIndex;
                    // A merge mode of 1 marks the line separate, so later taps never merge into
                    // it.
                    slipItem.IsSeperate = Page_intMergeOrSeperate == 1;

                    slipItems.Add(slipItem);
                    currentSLipItemGUid = slipItem.ID;
                }
                else
                {
                    // Only the added quantity is priced here, and its discount and tax are
                    // computed from addedSubtotal and added to the line's existing totals.
                    count = Convert.ToInt16(lblCount.Content);

                    slipItem.Quantity += count;
                    slipItem.Pieces += itemButtons[buttonRealIndex - 1].Pieces * count;

                    decimal addedSubtotal = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].LabelPrice.Content) * count;
                    slipItem.Subtotal += addedSubtotal;
                    slipItem.SubtotalButAL += addedSubtotal;

                    if (Page_intCurrentGroup == 2)
                    {
                        getStarchID(customer.StarchInfo);
                        // This relies on the first option of a group 2 line being its starch
                        // option, as the new-line branch adds it first. Starch for the added count
                        // goes into Subtotal and SubtotalButAL.
                        SlipItemOption starchOption = slipItem.listSlipItemOptions[0];
                        int starchCount = Convert.ToInt16(lblCount.Content);
                        decimal addedStarch = starchOption.UnitPrice * starchCount;
                        starchOption.Quantity += starchCount;
                        starchOption.Subtotal += addedStarch;
                        slipItem.Subtotal += addedStarch;
                        slipItem.SubtotalButAL += addedStarch;
                    }

                    // The discount rate is read again at this tap, so the added quantity uses the
                    // rate that is current now, not the one used when the line was created.
                    decimal addedDiscount = getDicsountRate() * addedSubtotal;
                    slipItem.Discount += addedDiscount;
                    slipItem.FinalPrice += addedSubtotal - addedDiscount;

                    Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].TaxRate) * 0.01m;
                    decimal addedTax = (addedSubtotal - addedDiscount) * Page_currentItemTaxRate;
                    // Tax and FinalPrice are rounded to cents after each merge, so rounding
                    // happens per tap instead of once on the total.
                    slipItem.Tax = Math.Round(slipItem.Tax + addedTax, 2);
                    slipItem.FinalPrice = Math.Round(slipItem.FinalPrice + addedTax, 2);

                    switch (Page_intCurrentGroup)
                    {
                        case 1:
                            slipItem.DCAmount = slipItem.FinalPrice;
                            break;
                        case 2:
                            slipItem.LDAmount = slipItem.FinalPrice;
                            if (slipItem.ItemDescription.Contains("Shirt"))
                            {
                                slipItem.ShirtAmount = slipItem.FinalPrice;
                            }
                            break;
                        case 3:
                            slipItem.ALAmount = slipItem.FinalPrice;
                            break;
                        case 4:
                            slipItem.POAmount = slipItem.FinalPrice;
                            break;
                        case 5:
                            slipItem.OTAmount = slipItem.FinalPrice;
                            break;
                    }

                    slipItem.IsFuturePrice = false;
                    slipItem.IsPictureTaken = false;
                    slipItem.IsSplit = false;
                    currentSLipItemGUid = slipItem.ID;
                }

                // Page_IntButtonIndex keeps the slot on the page, not the overall index.
                Page_IntButtonIndex = buttonIndex;
                btnAlterationWithService.IsEnabled = true;
                // After each non-alteration add, the toggle returns to Merge and the mode to 0, so
                // a Separate choice applies to one tap only.
                btnMerge.IsChecked = true;
                btnMerge.Content = "Merge";
                Page_intMergeOrSeperate = 0;

                reOrganizeInVoiceGrid();

                // Finds the position of the added or merged line by reference; if no entry is the
                // same object, the loop ends at slipItems.Count.
                int selectedIndex = 0;
                for (; selectedIndex < slipItems.Count; selectedIndex++)
                {
                    if (ReferenceEquals(slipItem, slipItems[selectedIndex]))
                    {
                        break;
                    }
                }
                // This position is used directly as the grid's SelectedIndex, which points at the
                // same line only while the grid lists slipItems in the same order.
                dgInvoice.SelectedIndex = selectedIndex;

                DataGridRow row;
                // ContainerFromIndex can return null when no row container has been generated, for
                // example for a row scrolled out of view; the null check below then skips the
                // focus move.
                if (dgInvoice.Items.Count > 0)
                {
                    row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex);
                }
                else
                {
                    row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromItem(dgInvoice.SelectedItem);
                }
                if (row != null)
                {
                    // Moves keyboard focus from the selected row to the next element.
                    row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }

                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ItemButton_Clicked() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ItemButton_Clicked() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Codes 00 to 04 give the starch level, and 10 to 14 give the same levels followed by ",
        /// BOX". Any other code, including null, returns an empty string.
        /// </summary>
        private string getStarchDesc(string parStarchInfo)
        {
            string description = "";
            try
            {
                switch (parStarchInfo)
                {
                    case "00":
                        description = "No Starch";
                        break;
                    case "01":
                        description = "Light Starch";
                        break;
                    case "02":
                        description = "Medium Starch";
                        break;
                    case "03":
                        description = "Heavy Starch";
                        break;
                    case "04":
                        description = "Ext Heavy Starch";
                        break;
                    case "10":
                        description = "No Starch, BOX";
                        break;
                    case "11":
                        description = "Light Starch, BOX";
                        break;
                    case "12":
                        description = "Medium Starch, BOX";
                        break;
                    case "13":
                        description = "Heavy Starch, BOX";
                        break;
                    case "14":
                        description = "Ext Heavy Starch, BOX";
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getStarchDesc : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getStarchDesc : " + ex.Message.ToString());
            }
            return description;
        }


        /// <summary>
        /// Returns the boxed shirt price minus the plain shirt price, both taken from active items
        /// of category "20" in display order; for example, a shirt at 2.50 and a shirt box at 3.25
        /// give 0.75. It returns 0 when the category has no active items, when no description
        /// contains SHIRT, when no item has one of the box names, or when an exception is shown.
        /// </summary>
        private decimal getBoxUpchargeCost()
        {
            decimal decResult = 0;

            try
{
                var q1 = from item in items
                        where item.CategoryID == "20"  && item.Active == true
                        orderby item.DisplayOrder
                        select item;

                List<Item> filteredItems = new List<Item>();
                filteredItems = q1.ToList();

                if (filteredItems.Count > 0)
                {
                    //Shirt
                    decimal decShirtPrice = 0;
                    // The first active item in display order whose upper-cased description
                    // contains SHIRT supplies the plain shirt price.
                    var q2 = from item in filteredItems
                            where item.Description.ToUpper().Contains("SHIRT") == true || item.Description.ToUpper().Contains("SHIRTS") == true
                            orderby item.DisplayOrder
                            select item;
                    List<Item> tempFilterItem = new List<Item>();
                    tempFilterItem = q2.ToList();
                    if (tempFilterItem.Count > 0)
                    {
                        decShirtPrice = Convert.ToDecimal(tempFilterItem[0].Price);
                    }
                    else
                    {
                        decResult = 0;
                        return decResult;
                    }

                    // Box items are matched by their exact upper-cased name, in eight spellings
                    // that combine a hyphen or a space with singular or plural forms.
                    var q = from item in filteredItems
                            where item.Description.ToUpper() == "SHIRT-BOX" ||
                            item.Description.ToUpper() == "SHIRTS-BOX" ||
                            item.Description.ToUpper() == "SHIRT-BOXES" ||
                            item.Description.ToUpper() == "SHIRTS-BOXES" ||
                            item.Description.ToUpper() == "SHIRT BOX" ||
                            item.Description.ToUpper() == "SHIRTS BOX" ||
                            item.Description.ToUpper() == "SHIRT BOXES" ||
                            item.Description.ToUpper() == "SHIRTS BOXES"
                            orderby item.DisplayOrder
                            select item;

                    tempFilterItem = q.ToList();

                    if (tempFilterItem.Count > 0)
                    {
                        // The first matching box item in display order is used, and the result can
                        // be negative if the box costs less than the shirt.
                        decResult = Convert.ToDecimal(tempFilterItem[0].Price) - decShirtPrice;
                    }
                    else
                    {
                        decResult = 0;
                    }
                }
                else
                {
                    decResult = 0;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return decResult;
        }

    }
}
