/*
 * Turns a click on an item button into a line in slipItems and refreshes the invoice grid around
 * it. Depending on the toggles, the line is built from an alteration dialog, created new, or
 * merged into an existing line, with subtotal, discount, tax and a per-group amount computed from
 * the button's price and tax rate and the customer's discounts. Helpers map the customer's starch
 * code to a description, template ID and price, turn a discount percent into a rate, and refill
 * the upcharge panels for the chosen item, with item upcharges paged fifteen to a button panel.
 * Order matters in places: Page_currentItemDescription must be set before getDicsountRate reads
 * it, and getStarchID must run before decStarchPrice is read.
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
    /// Interaction logic for zDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// Handles a click on any of the page's item buttons. Three paths follow: alteration mode
        /// returns early after its own line is added, and otherwise a new line is created or the
        /// count is merged into an existing line. Every path reads the quantity from lblCount, and
        /// resetCount puts it back to 1 afterwards. Any exception is logged and shown, so a partly
        /// built line may already be in slipItems.
        /// </summary>
        private void ItemButton_Clicked(object sender, RoutedEventArgs e)
        {
            // The characters after the seventh in the button's Name are parsed as its 1-based
            // position on the current page; a Name with a non-numeric tail throws before the try
            // block.
            int buttonIndex = Convert.ToInt16((sender as Button).Name.ToString().Substring(7));
            // Converts the page position to a position across all pages, 24 buttons to a page. For
            // example, page 2, button 5 gives 24 + 5 = 29, which is then read as itemButtons[28].
            int buttonRealIndex = (intCurrentItemPageNo - 1) * 24 + buttonIndex;
            Page_boGridInvoiceTouched = false;
            int count = 1;
            // Set before any call to getDicsountRate, which reads it to choose between the shirt
            // and laundry discounts in group 2.
            Page_currentItemDescription = itemButtons[buttonRealIndex - 1].LabelDescription.Text.ToString();
            try
            {
                // If the panel is expanded, which the button's label shows, a Click is raised on
                // btnExpand so it runs its own collapse handler.
                if (btnExpand.Content.ToString() == "Collapse -")
                {
                    btnExpand.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }

                // Alteration mode builds the line from the dialog's options. It returns without
                // touching the merge toggle, the grid selection or Page_IntButtonIndex.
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

                    // The dialog result is compared with the Windows Forms DialogResult. When the
                    // dialog is not confirmed, nothing is added and the method returns.
                    if (alteration.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        reorganizeEveryUpchargePanelButtons(buttonRealIndex);
                        count = Convert.ToInt16(lblCount.Content);

                        decimal unitPrice = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].LabelPrice.Content);

                        SlipItem alterationItem = new SlipItem();
                        alterationItem.IsFuturePrice = alteration.IsAlterFuturePrice;
                        // A future-priced alteration sets the whole slip's InvoiceStatusCode to 1,
                        // not just this line.
                        if (alteration.IsAlterFuturePrice)
                        {
                            slip.InvoiceStatusCode = 1;
                        }
                        alterationItem.ID = Guid.NewGuid();
                        currentSLipItemGUid = alterationItem.ID;
                        alterationItem.SerialNo = slipItems.Count + 1;
                        alterationItem.ItemID = itemButtons[buttonRealIndex - 1].ItemID;
                        alterationItem.ItemDescription = itemButtons[buttonRealIndex - 1].LabelDescription.Text;
                        alterationItem.listSlipItemOptions = new List<SlipItemOption>();
                        alterationItem.Quantity = count;
                        alterationItem.Pieces = itemButtons[buttonRealIndex - 1].Pieces * count;
                        alterationItem.UnitPieces = itemButtons[buttonRealIndex - 1].Pieces;
                        alterationItem.Subtotal = unitPrice * count;
                        // The line starts with its whole price counted as alteration (SubtotalAL)
                        // and none as non-alteration (SubtotalButAL), the reverse of a regular
                        // line.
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
                        // Alteration lines are always marked separate, so the merge lookup below
                        // never finds them and every alteration click adds a new line.
                        alterationItem.IsSeperate = true;
                        alterationItem.ItemCode = "A";
                        alterationItem.intButtonIndex = buttonRealIndex;

                        // Discount, tax and FinalPrice are recomputed from the running Subtotal on
                        // each pass, so only the last pass's values remain. With an empty option
                        // grid the loop never runs: Discount stays 0, Tax is not set and
                        // FinalPrice stays unitPrice times count.
                        foreach (AlterationOption alterationOption in alteration.GridAlterationOptions)
                        {
                            SlipItemOption option = new SlipItemOption();
                            // Links each option to the new line through the ID set just above.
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

                            // The button's TaxRate is a percent; for example, 8 becomes 0.08.
                            Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].TaxRate) * 0.01m;
                            alterationItem.Tax = Math.Round((alterationItem.Subtotal - alterationItem.Discount) * Page_currentItemTaxRate, 2);
                            alterationItem.FinalPrice = Math.Round(alterationItem.FinalPrice + alterationItem.Tax, 2);
                        }

                        alterationItem.listAlterationItemOptions = alteration.GridAlterationOptions;
                        // ALAmount is the only group amount set on an alteration line, whatever
                        // Page_intCurrentGroup is.
                        alterationItem.ALAmount = alterationItem.FinalPrice;
                        slipItems.Add(alterationItem);
                        reOrganizeInVoiceGrid();
                        resetCount();
                    }
                    return;
                }

                // Refills the upcharge panels for the clicked item before its line is added or
                // merged.
                reorganizeEveryUpchargePanelButtons(buttonRealIndex);

                // Only the first line with this item ID in the current group that is not a separate
                // line is found; when merging, the count is added to that line.
                SlipItem slipItem = slipItems.Find(x => x.ItemID == itemButtons[buttonRealIndex - 1].ItemID && x.GroupID == Page_intCurrentGroup && !x.IsSeperate);

                // A new line is made when no mergeable line exists or when the merge toggle is
                // off, which is separate mode.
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
                    slipItem.Subtotal = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].LabelPrice.Content) * count;
                    slipItem.SubtotalButAL = slipItem.Subtotal;
                    slipItem.SubtotalAL = 0m;

                    // Group 2 lines get a starch option built from the customer's StarchInfo code.
                    if (Page_intCurrentGroup == 2)
                    {
                        SlipItemOption starchOption = new SlipItemOption();
                        starchOption.InvoiceItemID = slipItem.ID;
                        starchOption.UpchargeGroupCode = "ST";
                        starchOption.Description = getStarchDesc(customer.StarchInfo);
                        // The case-sensitive checks skip the trimming for any description
                        // containing "Shirt" or "SHIRT"; other casings are trimmed.
                        if (!slipItem.ItemDescription.Contains("Shirt") && !slipItem.ItemDescription.Contains("SHIRT")
                            && !slipItem.ItemDescription.Contains("Shirts") && !slipItem.ItemDescription.Contains("SHIRTS"))
                        {
                            int boxIndex = starchOption.Description.IndexOf("BOX");
                            // Cuts the description just before "BOX". For example, "Light Starch,
                            // BOX" has "BOX" at index 14 and becomes "Light Starch, ".
                            if (boxIndex > 1)
                            {
                                starchOption.Description = starchOption.Description.Substring(0, boxIndex);
                            }
                            // The starch description is then cut at the index where "Box" appears
                            // in the item's own description, when that index is above 1.
                            boxIndex = slipItem.ItemDescription.IndexOf("Box");
                            if (boxIndex > 1)
                            {
                                starchOption.Description = starchOption.Description.Substring(0, boxIndex);
                            }
                        }
                        // getStarchID also sets decStarchPrice, so it must run before the price is
                        // read on the next lines. With no matching template, decStarchPrice keeps
                        // whatever value it held before.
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
                        // Starch adds no pieces, so the line's Pieces count only the garment.
                        starchOption.Pieces = 0;
                        starchOption.Subtotal = count * decStarchPrice;

                        // Starch is added to Subtotal and SubtotalButAL before the discount, so it
                        // is both discounted and taxed with the garment.
                        slipItem.Subtotal += starchOption.Subtotal;
                        slipItem.SubtotalButAL += starchOption.Subtotal;
                        slipItem.listSlipItemOptions.Add(starchOption);
                    }

                    decimal discountRate = getDicsountRate();
                    // Example: a subtotal of 20 at a 10 percent discount gives Discount 2. At a
                    // tax rate of 8, Tax is round(18 × 0.08, 2) = 1.44, and FinalPrice is 19.44.
                    slipItem.Discount = discountRate * slipItem.Subtotal;
                    slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;

                    Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].TaxRate) * 0.01m;
                    slipItem.Tax = Math.Round((slipItem.Subtotal - slipItem.Discount) * Page_currentItemTaxRate, 2);
                    slipItem.FinalPrice = Math.Round(slipItem.FinalPrice + slipItem.Tax, 2);

                    // Copies FinalPrice into the amount field for the current group; a group
                    // outside 1 to 5 sets none. ShirtAmount uses a case-sensitive "Shirt" test,
                    // while the discount choice upper-cases the description.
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
                    // A line created in separate mode is marked IsSeperate, which keeps it out of
                    // later merge lookups.
                    slipItem.IsSeperate = Page_intMergeOrSeperate == 1;

                    slipItems.Add(slipItem);
                    currentSLipItemGUid = slipItem.ID;
                }
                else
                {
                    count = Convert.ToInt16(lblCount.Content);

                    // Merging adds the new count to the existing quantity and pieces, and the
                    // price of the added units to both subtotals.
                    slipItem.Quantity += count;
                    slipItem.Pieces += itemButtons[buttonRealIndex - 1].Pieces * count;

                    decimal addedSubtotal = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].LabelPrice.Content) * count;
                    slipItem.Subtotal += addedSubtotal;
                    slipItem.SubtotalButAL += addedSubtotal;

                    decimal addedStarch = 0m;
                    if (Page_intCurrentGroup == 2)
                    {
                        // The return value is discarded; the call only updates decStarchPrice. The
                        // added starch below is priced from the existing option's own UnitPrice.
                        getStarchID(customer.StarchInfo);
                        // Takes the line's first option as its starch option. A group 2 line
                        // created above gets its starch option as its first entry.
                        SlipItemOption starchOption = slipItem.listSlipItemOptions[0];
                        int starchCount = Convert.ToInt16(lblCount.Content);
                        addedStarch = starchOption.UnitPrice * starchCount;
                        starchOption.Quantity += starchCount;
                        starchOption.Subtotal += addedStarch;
                        slipItem.Subtotal += addedStarch;
                        slipItem.SubtotalButAL += addedStarch;
                    }

                    // The added garment subtotal and any added starch are discounted and taxed.
                    decimal addedDiscount = getDicsountRate() * (addedSubtotal + addedStarch);
                    // Only the added amount is discounted, so the line keeps its earlier Discount
                    // and Tax and adds to them.
                    slipItem.Discount += addedDiscount;
                    slipItem.FinalPrice += addedSubtotal + addedStarch - addedDiscount;

                    Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[buttonRealIndex - 1].TaxRate) * 0.01m;
                    // Example: a line at Subtotal 20, Discount 2, Tax 1.44 and FinalPrice 19.44
                    // has one more unit at 20 merged in, at 10 percent off and tax rate 8.
                    // addedDiscount is 2 and FinalPrice becomes 37.44. addedTax is 1.44, so Tax
                    // becomes 2.88 and FinalPrice becomes 38.88.
                    decimal addedTax = (addedSubtotal + addedStarch - addedDiscount) * Page_currentItemTaxRate;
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

                // Stores the position on the page, not the position across all pages.
                Page_IntButtonIndex = buttonIndex;
                btnAlterationWithService.IsEnabled = true;
                // Puts the toggle back to merge after each regular click, so separate mode lasts
                // for a single item.
                btnMerge.IsChecked = true;
                btnMerge.Content = "Merge";
                Page_intMergeOrSeperate = 0;

                reOrganizeInVoiceGrid();

                // Finds the added or merged line by reference. If it is not found, the index ends
                // at slipItems.Count.
                int selectedIndex = 0;
                for (; selectedIndex < slipItems.Count; selectedIndex++)
                {
                    if (ReferenceEquals(slipItem, slipItems[selectedIndex]))
                    {
                        break;
                    }
                }
                dgInvoice.SelectedIndex = selectedIndex;

                DataGridRow row;
                // With rows present, the container is looked up by the selected index; otherwise
                // it is looked up by the selected item.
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
                    // Moves keyboard focus from the selected row onward when its container exists.
                    row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }

                resetCount();
            }
            catch (Exception ex)
            {
                // Each method here logs the method name and the message, then shows the same text
                // in a message box.
                GlobalModules.writeMessageToFile("Drop Off - ItemButton_Clicked() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ItemButton_Clicked() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps the customer's two-digit starch code to a display text. A leading 1 adds ", BOX" to
        /// the same starch level, and an unknown or null code returns an empty string.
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
        /// Besides returning the template ID, this sets decStarchPrice. Codes with a first digit of
        /// 1 use the template for their starch level. Unknown codes leave strDesc empty, which only
        /// matches templates with an empty description.
        /// </summary>
        private int getStarchID(string parStarchInfo)
        {
            string strDesc = "";
            int starchID = 0;
            try
            {
                switch (parStarchInfo)
                {
                    case "00":
                    case "10":
                        strDesc = "No Starch";
                        break;
                    case "01":
                    case "11":
                        strDesc = "Light Starch";
                        break;
                    case "02":
                    case "12":
                        strDesc = "Medium Starch";
                        break;
                    case "03":
                    case "13":
                        strDesc = "Heavy Starch";
                        break;
                    case "04":
                    case "14":
                        strDesc = "Extra Heavy Starch";
                        break;
                }

                // Takes the matching template with the lowest DisplayOrder. If none match, the
                // method returns 0 and leaves decStarchPrice unchanged.
                List<ItemUpchargeTemplate> starchTemplates = itemUpchargesTemplate
                    .Where(itemUpchargeTemplate => itemUpchargeTemplate.Description == strDesc)
                    .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                    .ToList();

                if (starchTemplates.Count > 0)
                {
                    starchID = Convert.ToInt32(starchTemplates[0].ID);
                    decStarchPrice = Convert.ToDecimal(starchTemplates[0].Price);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getStarchID : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getStarchID : " + ex.Message.ToString());
            }
            return starchID;
        }

        /// <summary>
        /// Returns the current group's customer discount as a fraction; for example, a DiscountDC
        /// of 10 gives 0.10. In group 2 the description set by the click handler decides between
        /// shirt and laundry, in any casing. Groups outside 1 to 5 get 0.
        /// </summary>
        private decimal getDicsountRate()
        {
            decimal discount = 0m;
            try
            {
                switch (Page_intCurrentGroup)
                {
                    case 1:
                        discount = customer.DiscountDC;
                        break;
                    case 2:
                        if (Page_currentItemDescription.ToUpper().Contains("SHIRT"))
                        {
                            discount = customer.DiscountShirt;
                        }
                        else
                        {
                            discount = customer.DiscountLD;
                        }
                        break;
                    case 3:
                        discount = customer.DiscountAL;
                        break;
                    case 4:
                        discount = customer.DiscountPO;
                        break;
                    case 5:
                        discount = customer.DiscountOT;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getDicsountRate : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getDicsountRate : " + ex.Message.ToString());
            }
            return discount * 0.01m;
        }

        /// <summary>
        /// Puts the quantity back to 1 and clears the keypad flag, so the next item starts from a
        /// default count.
        /// </summary>
        private void resetCount()
        {
            lblCount.Content = "1";
            Page_keyPadClickStarted = false;
        }

        /// <summary>
        /// Rebuilds each upcharge panel for one item, given its position across all pages. A
        /// position of 0 or less does nothing. Each Read call runs before the filter for its own
        /// category.
        /// </summary>
        private void reorganizeEveryUpchargePanelButtons(int parButtonIndex)
        {
            try
            {
                if (parButtonIndex <= 0)
                {
                    return;
                }
                reorganizieUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadColorUpcharges();
                reorganizieColorUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadFabricUpcharges();
                reorganizieFabricUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadBrandUpcharges();
                reorganizieBrandUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadStarchPatternUpcharges();
                reorganizieStarchUpchargesButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                reorganizieBothItemUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Paints the 24 item buttons of a page with one fixed opaque color, ARGB(255, 153, 153,
        /// 102).
        /// </summary>
        private void resetItemButtonColor()
        {
            try
            {
                for (int index = 0; index < 24; index++)
                {
                    itemButtons[index].ButtonControl.Background = new SolidColorBrush(Color.FromArgb(255, 153, 153, 102));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Keeps the item upcharges whose DropItemID, stored as text, equals the item ID as text,
        /// sorted by DisplayOrder, then shows the first page.
        /// </summary>
        private void reorganizieUpchargeButtonByItem(int intItemID)
        {
            try
            {
                itemUpchargesByItem = itemUpcharges
                    .Where(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString())
                    .OrderBy(itemUpcharge => itemUpcharge.DisplayOrder)
                    .ToList();
                assignItemUpchargeToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the first page of the filtered upcharges, at most 15 buttons. It leaves
        /// intCurrentItemUpchargeMaxNum at the number of buttons filled.
        /// </summary>
        private void assignItemUpchargeToButton()
        {
            try
            {
                intCurrentItemUpchargeMaxNum = 0;
                intItemUpchargeCurrentPageNo = 1;
                // Integer division gives 1 page for 0 to 15 upcharges and 2 pages for 16 to 30.
                // For 0, (−1) / 15 truncates to 0, which gives 1 page.
                intItemUpchargeTotalPageNo = (itemUpchargesByItem.Count - 1) / 15 + 1;

                foreach (ItemUpcharge itemUpcharge in itemUpchargesByItem)
                {
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelDescription.Text = itemUpcharge.Description.ToString();
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelPrice.Content = itemUpcharge.Price.ToString();
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].UpchargeID = Convert.ToInt32(itemUpcharge.ID);
                    intCurrentItemUpchargeMaxNum++;
                    if (intCurrentItemUpchargeMaxNum >= 15)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignItemUpchargeToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignItemUpchargeToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Steps the item upcharge panel forward one page. On the last page it clears the buttons
        /// and goes back to the first page through assignItemUpchargeToButton.
        /// </summary>
        private void btnNext_ItemUpcharge_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intItemUpchargeTotalPageNo == intItemUpchargeCurrentPageNo)
                {
                    initializeItemUpchargeButton();
                    assignItemUpchargeToButton();
                    return;
                }

                intItemUpchargeCurrentPageNo++;
                initializeItemUpchargeButton();

                // A page is full when 15 times its number does not exceed the count. For example,
                // with 30 upcharges page 2 shows items 15 to 29, and the counter ends at 30.
                if (15 * intItemUpchargeCurrentPageNo <= itemUpchargesByItem.Count)
                {
                    intCurrentItemUpchargeMaxNum = (intItemUpchargeCurrentPageNo - 1) * 15;
                    for (int index = 0; index < 15; index++)
                    {
                        itemUpchargeButtons[index].LabelDescription.Text = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Description.ToString();
                        itemUpchargeButtons[index].LabelPrice.Content = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Price.ToString();
                        itemUpchargeButtons[index].UpchargeID = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ID);
                        intCurrentItemUpchargeMaxNum++;
                    }
                }
                else
                {
                    // On a partial last page only the remaining buttons are filled. For example,
                    // with 20 upcharges page 2 fills buttons 0 to 4 from items 15 to 19; the
                    // counter reaches 20 and is then stepped back to 19.
                    int remaining = itemUpchargesByItem.Count - (intItemUpchargeCurrentPageNo - 1) * 15;
                    intCurrentItemUpchargeMaxNum = (intItemUpchargeCurrentPageNo - 1) * 15;
                    for (int index = 0; index < remaining; index++)
                    {
                        itemUpchargeButtons[index].LabelDescription.Text = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Description.ToString();
                        itemUpchargeButtons[index].LabelPrice.Content = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Price.ToString();
                        itemUpchargeButtons[index].UpchargeID = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ID);
                        intCurrentItemUpchargeMaxNum++;
                    }
                    intCurrentItemUpchargeMaxNum--;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_ItemUpcharge_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemUpcharge_Click : " + ex.Message.ToString());
            }
        }
    }
}
