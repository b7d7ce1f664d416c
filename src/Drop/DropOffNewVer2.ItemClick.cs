/*
 * Handles clicks on the drop-off screen. The starch and brand buttons move their upcharge panel
 * into place, and an item button either adds a line to slipItems or merges into an existing one.
 * Only one upcharge panel is placed at a time: Page_intCurrentUpchargePanel records which one (0
 * to 5), and hideCurrentUpchargePanel parks it by margin before another is moved in.
 * ItemButton_Clicked prices a line as button price plus shirt box and starch upcharges, minus a
 * discount, plus tax, and files the result under the group's amount field. It then rebuilds the
 * invoice grid, selects the affected row and resets the count; alteration mode and Wash and Fold
 * items branch off earlier.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Model;
using Microsoft.VisualBasic;

namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Shows the starch panel and makes it the current upcharge panel (code 4), parking
        /// whichever panel was current before.
        /// </summary>
        private void btnStarch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // hideCurrentUpchargePanel only changes margins, so a panel stays Visible once
                // shown here and is hidden only by being parked.
                grdStarch.Visibility = System.Windows.Visibility.Visible;

                // Must run before Page_intCurrentUpchargePanel is set to 4 below, because it reads
                // the old code to decide which panel to park. If starch was already current, it is
                // parked and then moved straight back by the next line.
                hideCurrentUpchargePanel();
                //Change Margin of Starch panel
                grdStarch.Margin = new Thickness(492,292,0,0);
                // Recording the code lets the next panel button or hideCurrentUpchargePanel call
                // park the starch panel.
                Page_intCurrentUpchargePanel = 4;
                //Add textblock to keep the caption wrapped.
                btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                // Errors are written to the log file and shown in a message box. They are not
                // rethrown, so the click ends quietly after the message.
                GlobalModules.writeMessageToFile("Drop Off - btnStarch_Click : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnStarch_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same steps as btnStarch_Click for the brand panel, which is recorded as code 5.
        /// </summary>
        private void btnBrand_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                grdBrand.Visibility = System.Windows.Visibility.Visible;

                // Reads the code of the panel shown before, so it has to come before the
                // assignment of 5 below.
                hideCurrentUpchargePanel();
                //Change Margin of Brand panel
                grdBrand.Margin = new Thickness(492, 292, 0, 0);
                // Code 5 maps to grdBrand in hideCurrentUpchargePanel.
                Page_intCurrentUpchargePanel = 5;
                //Add textblock to keep the caption wrapped.
                btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnBrand_Click : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnBrand_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Parks the panel named by Page_intCurrentUpchargePanel by moving it to one shared margin.
        /// It does not change Visibility or the stored code, so callers set the new code
        /// themselves.
        /// </summary>
        private void hideCurrentUpchargePanel()
        {
            try
            {
                // Codes map as follows: 0 grdUpchargeBoth, 1 grdItemUpcharge, 2 grdColor, 3
                // grdFabric, 4 grdStarch, 5 grdBrand. Any other value parks nothing.
                switch (Page_intCurrentUpchargePanel)
                {
                    case 0:
                        // Every case uses the same parking margin (-49, 808, 0, -418), so a panel
                        // moved here is out of its working position until a button gives it a new
                        // margin.
                        grdUpchargeBoth.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 1:
                        grdItemUpcharge.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 2:
                        grdColor.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 3:
                        grdFabric.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 4:
                        grdStarch.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 5:
                        grdBrand.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and shown, and the caller continues as if the panel had been
                // parked.
                GlobalModules.writeMessageToFile("Drop Off - hideCurrentUpchargePanel : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - hideCurrentUpchargePanel : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds a slip line for the clicked item button or adds to a matching one, prices it, and
        /// refreshes the invoice grid. Alteration mode (btnAL checked) and "Wash and Fold" items
        /// take separate routes and return early.
        /// </summary>
        private void ItemButton_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The memo and the one-copy flag are cleared for every item click, including the Wash
            // and Fold and alteration routes.
            strItemMemo = "";
            Page_OneCopyFlag = false;
            // Everything after the first seven characters of the button's Name is parsed as the
            // button's 1-based position on the current page. This runs before the try block, so a
            // non-numeric name throws out of the handler instead of reaching the catch below.
            int intClickedIndex = Convert.ToInt16(((System.Windows.Controls.Button)sender).Name.ToString().Substring(7));

            // Turns the page position into a position across all pages of 24 buttons. For example,
            // page 2, button 5 gives (2 - 1) * 24 + 5 = 29, and itemButtons[28] is read.
            int ButtonRealIndex = (this.intCurrentItemPageNo - 1) * 24 + intClickedIndex;
            Page_boGridInvoiceTouched = false;

            int Qty = 1;

            // itemButtons is 0-based, so every lookup below uses ButtonRealIndex - 1.
            Page_currentItemDescription = itemButtons[ButtonRealIndex - 1].LabelDescription.Text.ToString();
            // Exact, case-sensitive match. Such an item opens the wash-and-fold panel and no line
            // is added here.
            if (Page_currentItemDescription == "Wash and Fold")
            {
                WashAndFold(ButtonRealIndex);
                return;
            }
            // With MergeOption 1, merge is switched off before each click, so the check further
            // down always creates a new line. MergeOption 0 switches merge back on after the
            // click.
            if (Options.MergeOption == 1)
                btnMerge.IsChecked = false;
            try
            {
                // When btnExpand's caption reads "Collapse -", its Click is raised as if the user
                // had pressed it.
                if (btnExpand.Content.ToString() == "Collapse -")
                {

                    btnExpand.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }

                // Alteration mode: the line is built from what the user chooses in dlgAlteration.
                // This route ends with a return whether or not the dialog is confirmed, so the
                // normal pricing below never runs for it.
                if (btnAL.IsChecked == true)
                {
                    dlgAlteration dlgAlteration = new dlgAlteration();
                    dlgAlteration.ItemID = itemButtons[ButtonRealIndex - 1].ItemID;
                    dlgAlteration.ConnectionString = connectionString;
                    dlgAlteration.ItemName = itemButtons[ButtonRealIndex - 1].LabelDescription.Text.ToString();
                    dlgAlteration.ItemImagePath = itemButtons[ButtonRealIndex - 1].ButtonImagePath;
                    // The piece count passed to the dialog is the current quantity in lblCount,
                    // which must hold a number that fits in Int16.
                    dlgAlteration.totalPieces = Convert.ToInt16(this.lblCount.Content);
                    //To handle add alteration only.
                    if (btnAL.IsChecked == true)
                    {
                        // This inner check repeats the outer one, so in this branch the dialog
                        // always gets BoDcTogether false and the button's price.
                        dlgAlteration.BoDcTogether = false;
                        dlgAlteration.StrDcPrice = this.itemButtons[ButtonRealIndex-1].LabelPrice.Content.ToString();
                    }

                    dlgAlteration.ShowDialog();

                    // Only an OK result adds a line; any other result leaves slipItems unchanged.
                    if (dlgAlteration.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        reorganizeEveryUpchargePanelButtons(ButtonRealIndex);

                        // The quantity is read again after the dialog closes, so the line uses
                        // whatever lblCount shows at that moment.
                        Qty = Convert.ToInt16(this.lblCount.Content);


                        // The alteration line starts from the button price times quantity, all of
                        // it counted as SubtotalAL. The option loop below then adds to it.
                        SlipItem newSlipItem = new SlipItem();

                        //Alteration Feature of Future Price
                        newSlipItem.IsFuturePrice = dlgAlteration.IsAlterFuturePrice;
                        //if a alteration item contais feature, the slip status become future price
                        if (dlgAlteration.IsAlterFuturePrice == true)
                        {
                            // One future-price alteration marks the whole slip with status code 1.
                            slip.InvoiceStatusCode = 1;
                        }


                        newSlipItem.ID = Guid.NewGuid();
                        // The new line's ID is stored before the loop because every option below
                        // links to its line through currentSLipItemGUid.
                        currentSLipItemGUid = newSlipItem.ID;
                        // SerialNo is the 1-based position the line will take when appended to
                        // slipItems.
                        newSlipItem.SerialNo = this.slipItems.Count + 1;
                        newSlipItem.ItemID = itemButtons[ButtonRealIndex - 1].ItemID;
                        newSlipItem.ItemDescription = itemButtons[ButtonRealIndex - 1].LabelDescription.Text;
                        newSlipItem.listSlipItemOptions = new List<SlipItemOption>();
                        newSlipItem.Quantity = Qty;
                        // Pieces is the button's pieces per unit times the quantity. For example,
                        // 2 pieces per unit and quantity 3 gives 6, with UnitPieces kept at 2.
                        newSlipItem.Pieces = itemButtons[ButtonRealIndex - 1].Pieces * Qty;
                        newSlipItem.UnitPieces = itemButtons[ButtonRealIndex - 1].Pieces;
                        newSlipItem.Subtotal = Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) * Qty;
                        newSlipItem.SubtotalButAL = decimal.Zero;
                        // On an alteration line the whole base price counts as altered, so
                        // SubtotalAL equals Subtotal and SubtotalButAL stays zero.
                        newSlipItem.SubtotalAL = newSlipItem.Subtotal;
                        newSlipItem.Discount = decimal.Zero;
                        newSlipItem.FinalPrice = Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) * Qty;
                        newSlipItem.UnitPrice = Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content);
                        newSlipItem.DCAmount = decimal.Zero;
                        newSlipItem.LDAmount = decimal.Zero;
                        newSlipItem.ALAmount = decimal.Zero;
                        newSlipItem.POAmount = decimal.Zero;
                        newSlipItem.OTAmount = decimal.Zero;
                        newSlipItem.IsPictureTaken = false;
                        newSlipItem.IsSplit = false;
                        // Convert.ToDateTime(null) gives DateTime.MinValue, so both the pickup
                        // date and the edit date start at that value.
                        newSlipItem.PickupDate = Convert.ToDateTime(null);
                        newSlipItem.EditDate = Convert.ToDateTime(null);
                        newSlipItem.CreateDate = DateTime.Now;
                        newSlipItem.CreateEmpID = SettingInfo.EmployeeID;
                        newSlipItem.GroupID = Page_intCurrentGroup;
                        newSlipItem.IsSeperate = true;
                        // Alteration lines get the fixed item code "A" and are always kept
                        // separate, whatever the merge setting.
                        newSlipItem.ItemCode = "A";
                        newSlipItem.intButtonIndex = ButtonRealIndex;
                        // Each chosen option becomes an "SU" option on the line. Subtotal,
                        // discount, tax and final price are recomputed on every pass, so after the
                        // loop they reflect all options. With no options the line keeps the plain
                        // price and a zero discount.
                        foreach (AlterationOption x in ((System.Collections.Generic.List<AlterationOption>)(dlgAlteration.GridAlterationOptions)))
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = currentSLipItemGUid;
                            // Every option from the dialog is stored with the upcharge group code
                            // "SU" and flagged as an alteration, not as starch.
                            slipItemOption.UpchargeGroupCode = "SU";
                            slipItemOption.Description = x.Description;
                            slipItemOption.ItemOptionID = x.OptionID;
                            slipItemOption.Comment = x.Comment;
                            slipItemOption.IsStarch = false;
                            slipItemOption.IsAlteration = true;
                            slipItemOption.UnitPiece = 1;
                            slipItemOption.UnitPrice = x.Price;
                            slipItemOption.Quantity = x.Quantity;
                            slipItemOption.CreateDate = DateTime.Now;
                            slipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                            slipItemOption.Pieces = x.Quantity;
                            // The option adds its Price once, whatever its Quantity.
                            slipItemOption.Subtotal = x.Price;
                            slipItemOption.isFuturePrice = x.IsFuturePrice;
                            newSlipItem.listSlipItemOptions.Add(slipItemOption);
                            newSlipItem.Subtotal = newSlipItem.Subtotal + slipItemOption.Subtotal;
                            newSlipItem.SubtotalAL = newSlipItem.SubtotalAL + slipItemOption.Subtotal;
                            newSlipItem.SubtotalButAL = decimal.Zero;
                            // The discount is computed from the running Subtotal, then rounded to
                            // two decimals by formatting and parsing it back. It is passed through
                            // treatRounding only when Options.Rounding is 1.
                            decimal dlbRetDiscount = getDicsountRate() * newSlipItem.Subtotal;
                            dlbRetDiscount = Convert.ToDecimal(Strings.FormatNumber(dlbRetDiscount, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                            if (Options.Rounding == 1)
                            {
                                dlbRetDiscount = treatRounding(dlbRetDiscount);
                            }
                            newSlipItem.Discount = dlbRetDiscount;
                            // For example, price 10, quantity 2 and one option at 5 give Subtotal
                            // 25. A discount rate of 0.1 gives Discount 2.50 and a price before
                            // tax of 22.50.
                            newSlipItem.FinalPrice = newSlipItem.Subtotal - newSlipItem.Discount;

                            // The button's TaxRate is a percentage, so it is scaled by 0.01. For
                            // example, 8 becomes 0.08, and 22.50 then gives Tax 1.80 and
                            // FinalPrice 24.30.
                            Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].TaxRate) * 0.01M;
                            newSlipItem.Tax = (newSlipItem.Subtotal - newSlipItem.Discount) * Page_currentItemTaxRate;
                            // Math.Round with two places uses banker's rounding, so a midpoint
                            // such as 0.125 becomes 0.12.
                            newSlipItem.Tax = Math.Round(newSlipItem.Tax, 2);
                            // The line's Comment field holds the tax fraction computed above, as
                            // text.
                            newSlipItem.Comment = Page_currentItemTaxRate.ToString();


                            newSlipItem.FinalPrice = newSlipItem.FinalPrice + newSlipItem.Tax;
                            newSlipItem.FinalPrice = Math.Round(newSlipItem.FinalPrice, 2);
                        }
                        newSlipItem.listAlterationItemOptions = new List<AlterationOption>();

                        // The line keeps the dialog's option list, replacing the empty list
                        // created on the line above.
                        newSlipItem.listAlterationItemOptions = dlgAlteration.GridAlterationOptions;

                        // The whole final price, tax included, is booked as the alteration amount.
                        newSlipItem.ALAmount = newSlipItem.FinalPrice;



                        // The line is appended, the grid is rebuilt from slipItems, and the count
                        // is reset.
                        this.slipItems.Add(newSlipItem);
                        reOrganizeInVoiceGrid();
                        resetCount();
                    }

                    // Ends alteration mode here on every dialog result.
                    return;
                }

                // From here on is the normal route, for items added without alteration mode.
                reorganizeEveryUpchargePanelButtons(ButtonRealIndex);

                // Only option "2" has an effect here: it raises btnColor's Click. The other listed
                // values do nothing at this point.
                switch (Options.DefaultUpchargePanel)
                {
                    case "0":
                        break;
                    case "1":
                        break;
                    case "2":
                        btnColor.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                        break;
                    case "3":
                        break;
                }

                // Finds the first existing line with the same item ID in the same group. It is
                // merged into only when btnMerge is checked.
                SlipItem item = slipItems.Find(x => x.ItemID == itemButtons[ButtonRealIndex - 1].ItemID && x.GroupID == Page_intCurrentGroup); 

                // A new line is made when there is no match or merge is off. An indeterminate
                // (null) IsChecked is not equal to false, so with a match it merges.
                if (item == null || btnMerge.IsChecked == false)
                {

                    // The quantity comes from lblCount, which must hold a number that fits in
                    // Int16.
                    Qty = Convert.ToInt16(this.lblCount.Content);


                    item = new SlipItem();
                    item.ID = Guid.NewGuid();

                    item.SerialNo = this.slipItems.Count + 1;
                    item.ItemID = itemButtons[ButtonRealIndex - 1].ItemID;
                    item.ItemDescription = itemButtons[ButtonRealIndex - 1].LabelDescription.Text;
                    item.listSlipItemOptions = new List<SlipItemOption>();
                    item.Quantity = Qty;
                    item.Pieces = itemButtons[ButtonRealIndex - 1].Pieces * Qty;
                    item.UnitPieces = itemButtons[ButtonRealIndex - 1].Pieces;
                    // Starts from the button price times quantity. A shirt on the first button of
                    // group 2, without "BOX" in its name, also gets Page_ShirtBoxUpcharge per unit
                    // when the first StarchInfo character is "1". For example, (2.50 + 0.75) * 3 =
                    // 9.75.
                    decimal ItemsStarchCost = 0;
                    if (customer.StarchInfo.Substring(0, 1) == "1" && Page_intCurrentGroup == 2 && item.ItemDescription.ToUpper().Contains("SHIRT") && ButtonRealIndex == 1 && !(item.ItemDescription.ToUpper().Contains("BOX")))
                    {
                        ItemsStarchCost = (Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) + Page_ShirtBoxUpcharge) * Qty;
                    }
                    else
                    {
                        ItemsStarchCost = Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) * Qty;
                    }
                    // For shirts in group 2, the second StarchInfo character picks a per-unit
                    // starch upcharge. The character "0" to "4" maps to the No, LI, MD, HV or EH
                    // field, and any other character adds nothing. StarchInfo needs at least two
                    // characters, or Substring throws and the catch below reports it.
                    if (Page_intCurrentGroup == 2 && item.ItemDescription.ToUpper().Contains("SHIRT"))
                    {
                        decimal CostOfStarchPrice = 0;
                        if (customer.StarchInfo.Substring(1, 1) == "0")
                        {
                            CostOfStarchPrice = Page_ShirtNoStarchUp * Qty;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "1")
                        {
                            CostOfStarchPrice = Page_ShirtLIStarchUp * Qty;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "2")
                        {
                            CostOfStarchPrice = Page_ShirtMDStarchUp * Qty;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "3")
                        {
                            CostOfStarchPrice = Page_ShirtHVStarchUp * Qty;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "4")
                        {
                            CostOfStarchPrice = Page_ShirtEHStarchUp * Qty;
                        }
                        ItemsStarchCost = ItemsStarchCost + CostOfStarchPrice;
                    }

                    // The subtotal now holds the item price and its upcharges, none of it counted
                    // as alteration. SubtotalButAL therefore equals Subtotal, and SubtotalAL is
                    // zero.
                    item.Subtotal = ItemsStarchCost;
                    item.SubtotalButAL = item.Subtotal;
                    item.SubtotalAL = decimal.Zero;
                    if (Page_intCurrentGroup == 2)
                    {
                        // The first two buttons of group 2, across pages, get a starch option even
                        // when their description does not say shirt. Golf items never get one.
                        if (ButtonRealIndex <= 2 || item.ItemDescription.ToUpper().Contains("SHIRT"))
                        {
                            if (!(item.ItemDescription.ToUpper().Contains("GOLF")))
                            {
                                // The starch option is priced at decStarchPrice per unit with zero
                                // pieces, so it adds cost but no piece count.
                                SlipItemOption newItemOptionStarch = new SlipItemOption();
                                newItemOptionStarch.InvoiceItemID = item.ID;
                                newItemOptionStarch.UpchargeGroupCode = "ST";
                                newItemOptionStarch.Description = getStarchDesc(customer.StarchInfo);
                                // This test is case-sensitive, so an item whose name carries
                                // "shirt" only in another case still enters this branch. In this
                                // branch the starch description is cut just before "BOX". For
                                // example, "Light Box" gives "Light ". A "BOX" at position 0 or 1
                                // is left uncut.
                                if (!(item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT") || item.ItemDescription.Contains("Shirts") || item.ItemDescription.Contains("SHIRTS")))
                                {
                                    int intIsContainStar = newItemOptionStarch.Description.ToUpper().IndexOf("BOX");
                                    if (intIsContainStar > 1)
                                        newItemOptionStarch.Description = newItemOptionStarch.Description.Substring(0, intIsContainStar);
                                    // The cut position is searched again in the starch
                                    // description itself, so it always lies within that text.
                                    intIsContainStar = newItemOptionStarch.Description.ToUpper().IndexOf("BOX");
                                    if (intIsContainStar > 1)
                                        newItemOptionStarch.Description = newItemOptionStarch.Description.Substring(0, intIsContainStar);

                                    // Page_boBox is set for boxed items here and again in the
                                    // group switch below.
                                    if(item.ItemDescription.ToUpper().Contains("BOX"))
                                        Page_boBox = true;
                                }

                                newItemOptionStarch.ItemOptionID = getStarchID(customer.StarchInfo);
                                newItemOptionStarch.Comment = "";
                                newItemOptionStarch.IsStarch = true;
                                newItemOptionStarch.IsAlteration = false;
                                newItemOptionStarch.UnitPiece = 1;
                                newItemOptionStarch.UnitPrice = decStarchPrice;
                                newItemOptionStarch.Quantity = Qty;
                                newItemOptionStarch.CreateDate = DateTime.Now;
                                newItemOptionStarch.CreateEmpID = SettingInfo.EmployeeID;
                                newItemOptionStarch.isFuturePrice = false;
                                newItemOptionStarch.Pieces = 0;
                                newItemOptionStarch.Subtotal = Qty * decStarchPrice;
                                // The starch cost goes into Subtotal and SubtotalButAL, so the
                                // discount and tax below include it.
                                item.Subtotal = item.Subtotal + newItemOptionStarch.Subtotal;
                                item.SubtotalButAL = item.SubtotalButAL + newItemOptionStarch.Subtotal;
                                item.listSlipItemOptions.Add(newItemOptionStarch);
                            }
                        }
                    }

                    // The discount rate applies to the full subtotal. The result is rounded to two
                    // decimals through text formatting, then through treatRounding only when
                    // Options.Rounding is 1.
                    decimal dblRetDiscount = getDicsountRate() * item.Subtotal;
                    dblRetDiscount = Convert.ToDecimal(Strings.FormatNumber(dblRetDiscount, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                    if (Options.Rounding == 1)
                    {
                        dblRetDiscount = treatRounding(dblRetDiscount);
                    }
                    item.Discount = dblRetDiscount;
                    item.FinalPrice = item.Subtotal - item.Discount;
                    Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].TaxRate) * 0.01M;
                    // A button tax rate of zero falls back to the category whose CategoryID is the
                    // group number times ten, as text. For example, group 2 looks up "20". First
                    // throws if no such category exists, and the catch below reports it.
                    if (Page_currentItemTaxRate != decimal.Zero)
                    {
                        item.Tax = (item.Subtotal - item.Discount) * Page_currentItemTaxRate;
                        item.Tax = Math.Round(item.Tax, 2);
                    }
                    else
                    {
                        // The category rate is also a percentage and is scaled by 0.01 on the next
                        // line.
                        decimal decTaxAmount = Convert.ToDecimal(itemCategories.Where(itemCategory => itemCategory.CategoryID == (Page_intCurrentGroup * 10).ToString()).ToList().First<ItemCategory>().TaxRate);
                        decTaxAmount *= 0.01M;
                        // For example, SubtotalButAL 12.00 with discount 1.20 at 8 percent gives
                        // 0.864, which rounds to a tax of 0.86.
                        item.Tax = (item.SubtotalButAL - item.Discount) * decTaxAmount;
                        item.Tax = Math.Round(item.Tax, 2);
                        // For lines built here SubtotalAL is always zero, so this branch does not
                        // run. itemCategories[2].TaxRate is scaled by 0.01 like the other rates.
                        if (item.SubtotalAL > 0)
                        {
                            item.Tax = item.Tax + item.SubtotalAL * Convert.ToDecimal(this.itemCategories[2].TaxRate * 0.01);
                            item.Tax = Math.Round(item.Tax, 2);
                        }
                    }
                    // Continuing the example, FinalPrice 10.80 plus Tax 0.86 gives 11.66.
                    item.FinalPrice = item.FinalPrice + item.Tax;
                    item.FinalPrice = Math.Round(item.FinalPrice, 2);

                    //DC cost Upcharge
                    switch (Page_intCurrentGroup)
                    {
                        case 1:
                            // The group decides which amount field gets the final price: 1 DC, 2
                            // LD (plus ShirtAmount for shirts), 3 AL, 4 PO, 5 OT. Other groups
                            // fill none.
                            item.DCAmount = item.FinalPrice;
                            break;
                        case 2:
                            item.LDAmount = item.FinalPrice;
                            if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                item.ShirtAmount = item.FinalPrice;
                                if (item.ItemDescription.ToUpper().Contains("BOX"))
                                    Page_boBox = true;
                            }
                            break;
                        case 3:
                            item.ALAmount = item.FinalPrice;
                            break;
                        case 4:
                            // Group 4 lines get " * P/O *" appended to their description once,
                            // when created. The merge route does not append it again.
                            item.ItemDescription = item.ItemDescription + " * P/O *";
                            item.POAmount = item.FinalPrice;
                            break;
                        case 5:
                            item.OTAmount = item.FinalPrice;
                            break;
                    }

                    // UnitPrice is the plain button price, without upcharges, discount or tax.
                    item.UnitPrice = Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content);
                    item.IsFuturePrice = false;
                    item.IsPictureTaken = false;
                    item.IsSplit = false;
                    item.PickupDate = Convert.ToDateTime(null);
                    item.EditDate = Convert.ToDateTime(null);
                    item.CreateDate = DateTime.Now;
                    item.CreateEmpID = SettingInfo.EmployeeID;
                    item.GroupID = Page_intCurrentGroup;
                    // Unlike alteration lines, which always use "A", the item code comes from the
                    // group.
                    item.ItemCode = getCurrentGroupCode(Page_intCurrentGroup);
                    item.intButtonIndex = ButtonRealIndex;
                    //Globalize for seperate or merge options.
                    if (Page_intMergeOrSeperate == 1)
                        item.IsSeperate = true;
                    else
                        item.IsSeperate = false;

                    this.slipItems.Add(item);
                    // Records the new line as the current one, for later steps that act on it.
                    currentSLipItemGUid = item.ID;
                }
                else
                {
                    // Merging adds only the new quantity's amounts to the existing line. Discount,
                    // tax and final price are increased by amounts computed from ItemStarchCost,
                    // not recomputed from the whole subtotal.
                    Qty = Convert.ToInt16(this.lblCount.Content);
                    item.Quantity = item.Quantity + Qty;
                    item.Pieces = item.Pieces + (itemButtons[ButtonRealIndex - 1].Pieces * Qty);
                    decimal ItemStarchCost = 0;
                    // The box upcharge test uses the clicked ButtonRealIndex together with the
                    // stored line's description.
                    if (customer.StarchInfo.Substring(0, 1) == "1" && Page_intCurrentGroup == 2 && item.ItemDescription.ToUpper().Contains("SHIRT") && ButtonRealIndex == 1 && !(item.ItemDescription.ToUpper().Contains("BOX")))
                    {
                        ItemStarchCost = (Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) + Page_ShirtBoxUpcharge) * Qty;
                    }
                    else
                    {
                        ItemStarchCost = Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) * Qty;
                    }
                    if (Page_intCurrentGroup == 2 && item.ItemDescription.ToUpper().Contains("SHIRT"))
                    {
                        decimal CostOfStarchPrice = 0;
                        if (customer.StarchInfo.Substring(1, 1) == "0")
                        {
                            CostOfStarchPrice = Page_ShirtNoStarchUp * Qty;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "1")
                        {
                            CostOfStarchPrice = Page_ShirtLIStarchUp * Qty;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "2")
                        {
                            CostOfStarchPrice = Page_ShirtMDStarchUp * Qty;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "3")
                        {
                            CostOfStarchPrice = Page_ShirtHVStarchUp * Qty;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "4")
                        {
                            CostOfStarchPrice = Page_ShirtEHStarchUp * Qty;
                        }
                        ItemStarchCost = ItemStarchCost + CostOfStarchPrice;
                    }
                    // SubtotalAL gets zero added, so merged clicks never add to the alteration
                    // part.
                    item.Subtotal = item.Subtotal + ItemStarchCost;
                    item.SubtotalButAL = item.SubtotalButAL + ItemStarchCost;
                    item.SubtotalAL = item.SubtotalAL + decimal.Zero;
                    if (Page_intCurrentGroup == 2)
                    {
                        if (ButtonRealIndex <= 2 || item.ItemDescription.ToUpper().Contains("SHIRT"))
                        {
                            if (!(item.ItemDescription.ToUpper().Contains("GOLF")))
                            {
                                getStarchID(customer.StarchInfo);
                                // The first option of the matched line is taken to be its starch
                                // option. An empty option list throws here, and the catch below
                                // reports it.
                                SlipItemOption newItemOptionStarch = item.listSlipItemOptions[0];
                                int intTempQty = Convert.ToInt16(lblCount.Content);
                                // Starch added on merge uses the stored unit price and the
                                // lblCount quantity. It goes into Subtotal and into
                                // ItemStarchCost, so the discount and tax below include it.
                                decimal CostOfStarch = newItemOptionStarch.UnitPrice * intTempQty;
                                newItemOptionStarch.Quantity = newItemOptionStarch.Quantity + intTempQty;
                                newItemOptionStarch.Subtotal = newItemOptionStarch.Subtotal + CostOfStarch;
                                item.Subtotal = item.Subtotal + CostOfStarch;
                                item.SubtotalButAL = item.SubtotalButAL + CostOfStarch;
                                ItemStarchCost = ItemStarchCost + CostOfStarch;
                            }
                        }
                    }

                    // The discount covers only the added amount. For example, adding one unit at
                    // 10.00 with 2.00 starch at a rate of 0.1 gives ItemStarchCost 12.00 and a
                    // discount of 1.20, so FinalPrice rises by 10.80.
                    decimal dblRetDiscount = getDicsountRate() * ItemStarchCost;
                    dblRetDiscount = Convert.ToDecimal(Strings.FormatNumber(dblRetDiscount, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                    if (Options.Rounding == 1)
                    {
                        dblRetDiscount = treatRounding(dblRetDiscount);
                    }
                    item.Discount = item.Discount + dblRetDiscount;
                    item.FinalPrice = item.FinalPrice + (ItemStarchCost - dblRetDiscount);
                    Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].TaxRate) * 0.01M;
                    decimal decTax = decimal.Zero;
                    if (Page_currentItemTaxRate != decimal.Zero)
                    {
                        // Continuing the example at 8 percent, decTax is 0.864. Tax is rounded
                        // after the addition, but FinalPrice gets the unrounded 0.864 and is
                        // rounded only afterwards: 11.66 + 10.80 + 0.864 = 23.324, which becomes
                        // 23.32.
                        decTax = (ItemStarchCost - dblRetDiscount) * Page_currentItemTaxRate;
                        item.Tax = item.Tax + decTax;
                        item.Tax = Math.Round(item.Tax, 2);
                    }
                    else
                    {
                        // Same category fallback as for a new line, applied to the added amount
                        // less its discount.
                        decimal decTaxAmount = Convert.ToDecimal(itemCategories.Where(itemCategory => itemCategory.CategoryID == (Page_intCurrentGroup * 10).ToString()).ToList().First<ItemCategory>().TaxRate);
                        decTaxAmount *= 0.01M;
                        decTax = (ItemStarchCost - dblRetDiscount) * decTaxAmount;
                        item.Tax = item.Tax + decTax;
                        item.Tax = Math.Round(item.Tax, 2);
                    }
                    item.FinalPrice = item.FinalPrice + decTax;
                    item.FinalPrice = Math.Round(item.FinalPrice, 2);
                    // The amount field is overwritten with the new total, so it follows FinalPrice
                    // after each merge.
                    switch (Page_intCurrentGroup)
                    {
                        case 1:
                            item.DCAmount = item.FinalPrice;
                            break;
                        case 2:
                            item.LDAmount = item.FinalPrice;
                            if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                item.ShirtAmount = item.FinalPrice;
                                if (item.ItemDescription.ToUpper().Contains("BOX"))
                                    Page_boBox = true;
                            }
                            break;
                        case 3:
                            item.ALAmount = item.FinalPrice;
                            break;
                        case 4:
                            item.POAmount = item.FinalPrice;
                            break;
                        case 5:
                            item.OTAmount = item.FinalPrice;
                            break;
                    }

                    item.IsFuturePrice = false;
                    item.IsPictureTaken = false;
                    item.IsSplit = false;
                    currentSLipItemGUid = item.ID;
                }

                // This stores the page-relative position, not ButtonRealIndex.
                this.Page_IntButtonIndex = intClickedIndex;

                this.btnAlterationWithService.IsEnabled = true;


                // With MergeOption 0, merge is switched on after every click, so the next click on
                // the same item in the same group adds to the matched line.
                if (Options.MergeOption == 0)
                {
                    btnMerge.IsChecked = true;
                    btnMerge.Content = "Merge";
                }

                SlipItem recentItem = new SlipItem();
                // recentItem refers to the line just added or merged, so it can be found again
                // after the grid is rebuilt.
                recentItem = item;


                // The grid is rebuilt before the row is selected, so the selection applies to the
                // refreshed rows.
                reOrganizeInVoiceGrid();

                int intCounter = 0;
                // Finds the line's position in slipItems. If it is not found, intCounter ends
                // equal to slipItems.Count.
                for (; intCounter < slipItems.Count; ++intCounter)
                {
                    if (recentItem == slipItems[intCounter])
                    {
                        break;
                    }
                }


                {
                    // The position in slipItems is used directly as the grid's row index.
                    dgInvoice.SelectedIndex = intCounter;


                    // Get the DataGrid row for the recently added item

                    if (dgInvoice.Items.Count > 0)
                    {
                        // ContainerFromIndex returns null for a row with no generated container,
                        // for example one scrolled out of view, and then focus is not moved.
                        var selectRow = (System.Windows.Controls.DataGridRow)dgInvoice.
                            ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex);
                        if (selectRow != null)
                            selectRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        // With no rows, the container is looked up from the selected item instead,
                        // and focus moves only if one is found.
                        var selectRow = (System.Windows.Controls.DataGridRow)dgInvoice.
                            ItemContainerGenerator.ContainerFromItem(dgInvoice.SelectedItem);

                        if (selectRow != null)
                            selectRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }

                }



                // Clears the quantity entry once the line has been added or merged.
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ItemButton_Clicked() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - ItemButton_Clicked() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Selects the row at rowIndex as the only selected item and moves keyboard focus from it
        /// to the next element. It needs FullRow selection and an index from 0 to Items.Count - 1,
        /// and throws ArgumentException otherwise.
        /// </summary>
        public static void SelectRowByIndex(System.Windows.Controls.DataGrid dataGrid, int rowIndex)
        {
            if (!dataGrid.SelectionUnit.Equals(DataGridSelectionUnit.FullRow))
            {
                throw new ArgumentException("The SelectionUnit of the DataGrid must be set to FullRow.");
            }
            if (rowIndex < 0 || rowIndex > (dataGrid.Items.Count - 1))
            {
                throw new ArgumentException(string.Format("{0} is an invalid row index.", rowIndex));
            }
            dataGrid.SelectedItems.Clear();
            object item = dataGrid.Items[rowIndex];
            dataGrid.SelectedItem = item;
            // If the row's container is not yet generated, the row is scrolled into view and the
            // lookup is tried once more. If it is still null, the row stays selected but focus is
            // not moved.
            DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            if (row == null)
            {
                dataGrid.ScrollIntoView(item);
                row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            }
            if (row != null)
            {

                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }


        /// <summary>
        /// Returns how much more the box shirt costs than the plain shirt, among active items in
        /// category "20" ordered by DisplayOrder. It returns 0 when the first item is not a shirt,
        /// when no box item is found, or when the box costs less than the shirt.
        /// </summary>
        private decimal getBoxUpchargeCost()
        {
            decimal decResult = 0;
            IOrderedEnumerable<Item> lstResult = from item in items
                                                 where item.CategoryID == "20" && item.Active == true
                                                 orderby item.DisplayOrder
                                                 select item;
            List<Item> lstItemList = new List<Item>();
            lstItemList = lstResult.ToList();
            if (lstItemList.Count > 0)
            {
                decimal decFirstItemPrice = 0;
                decimal decBoxItemPrice = 0;
                if (lstItemList[0].Description.ToUpper().Contains("SHIRT"))
                {
                    decFirstItemPrice = Convert.ToDecimal(lstItemList[0].Price);
                    // The box item is searched at position 1, then position 2, then the last
                    // position, and the first that contains "BOX" is used. For example, shirt 2.50
                    // and box 3.25 give 0.75.
                    if (lstItemList.Count > 1 && lstItemList[1].Description.ToUpper().Contains("BOX"))
                    {
                        decBoxItemPrice = Convert.ToDecimal(lstItemList[1].Price);
                        if (decBoxItemPrice >= decFirstItemPrice)
                        {
                            decResult = decBoxItemPrice - decFirstItemPrice;
                        }
                    }
                    else if (lstItemList.Count > 2 && lstItemList[2].Description.ToUpper().Contains("BOX"))
                    {
                        decBoxItemPrice = Convert.ToDecimal(lstItemList[2].Price);
                        if (decBoxItemPrice >= decFirstItemPrice)
                        {
                            decResult = decBoxItemPrice - decFirstItemPrice;
                        }
                    }
                    else if (lstItemList[lstItemList.Count - 1].Description.ToUpper().Contains("BOX"))
                    {
                        decBoxItemPrice = Convert.ToDecimal(lstItemList[lstItemList.Count - 1].Price);
                        if (decBoxItemPrice >= decFirstItemPrice)
                        {
                            decResult = decBoxItemPrice - decFirstItemPrice;
                        }
                    }
                }
            }
            return decResult;
        }

        /// <summary>
        /// Wash and Fold, Page_IntButtonIndex
        /// </summary>
        /// <param name="parButtonRealIndex"></param>
        private void WashAndFold(int parButtonRealIndex)
        {
            //Open Wash and Fold parameter panel
            this.grdWF.Margin = new Thickness(200, 295, 0, 0);
            // The panel is placed by margin before it is shown. No slip line is created here; the
            // real index is passed on through lblButtonRealIndex.
            this.grdWF.Visibility = System.Windows.Visibility.Visible;
            //Pass Index to global variable named lblButtonRealIndex
            lblButtonRealIndex.Content = parButtonRealIndex.ToString();
            //Focus on textbox in Wash and Fold parameter panel
            txtByPound.Focus();
            //Read 'Default By Pound Value' and fill into textbox
            readByPoundFromDB();
            //initialize 'Pressed Key Pad' checker
            Page_keyPadClickStarted = false;
        }
    }
}
