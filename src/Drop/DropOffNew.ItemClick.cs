/*
 * Handles the drop-off screen's upcharge-panel buttons and its item buttons. The starch and brand
 * buttons bring their panel into view after hideCurrentUpchargePanel moves the panel that was
 * shown before; that panel is found through the shared Page_intCurrentUpchargePanel code.
 * ItemButton_Clicked turns a tapped item button into an invoice line in slipItems. It can refuse
 * the tap while the last line has no option, sends Wash and Fold and alteration mode down their
 * own paths, and otherwise either adds a new line or merges the count into a matching one. Each
 * path sets base price, shirt box and starch upcharges, discount, tax and group amount, then
 * redraws the invoice grid, selects the line and resets the count. Last, the configured default
 * upcharge panel is opened by raising its button's Click event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Model;
using Microsoft.VisualBasic;
using AuthorizeNet;
using System.Windows.Threading;
using System.ComponentModel;
using Spire.Pdf;
using System.Data.Common;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Drawing.Printing;
using Microsoft.Reporting.WinForms;
using System.Net.Mail;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Shows the starch panel. Order matters: the panel is made visible, then the panel that
        /// was active is moved away using the old Page_intCurrentUpchargePanel value, then this
        /// panel gets its on-screen margin, and only after that is the code set to 4. Setting the
        /// code before hideCurrentUpchargePanel would move grdStarch itself and leave the previous
        /// panel where it was.
        /// </summary>
        private void btnStarch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                grdStarch.Visibility = Visibility.Visible;
                hideCurrentUpchargePanel();
                // This margin is the shown position. hideCurrentUpchargePanel puts panels back at
                // (-49, 808, 0, -418), so the two margins must stay in step for the swap to work.
                grdStarch.Margin = new Thickness(499, 292, 0, 0);
                Page_intCurrentUpchargePanel = 4;
                // Opening another panel resets the upcharge button caption to "Basic Upcharge".
                // The caption is a TextBlock so the text can wrap and stay centered.
                btnItemUpcharge.Content = new TextBlock() { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                // Errors are written to the log file and shown in a message box. The handler then
                // returns, so the panel state may be only partly updated.
                GlobalModules.writeMessageToFile("Drop Off - btnStarch_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnStarch_Click : " + ex.Message.ToString());
                return;
            }
        }

        /// <summary>
        /// Same steps as btnStarch_Click for the brand panel, with panel code 5. The same order of
        /// steps applies.
        /// </summary>
        private void btnBrand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                grdBrand.Visibility = Visibility.Visible;
                hideCurrentUpchargePanel();
                grdBrand.Margin = new Thickness(499, 292, 0, 0);
                Page_intCurrentUpchargePanel = 5;
                btnItemUpcharge.Content = new TextBlock() { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnBrand_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnBrand_Click : " + ex.Message.ToString());
                return;
            }
        }

        /// <summary>
        /// Moves the panel that Page_intCurrentUpchargePanel marks as active to the parking margin.
        /// Codes 0 to 5 stand for the both, item, color, fabric, starch and brand panels. Any other
        /// code matches no case and nothing moves. Only the margin changes; Visibility is left as
        /// it was.
        /// </summary>
        private void hideCurrentUpchargePanel()
        {
            try
            {
                switch (Page_intCurrentUpchargePanel)
                {
                    case 0:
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
                GlobalModules.writeMessageToFile("Drop Off - hideCurrentUpchargePanel : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - hideCurrentUpchargePanel : " + ex.Message.ToString());
                return;
            }
        }

        /// <summary>
        /// Main handler for the item buttons. Its results are a new or changed entry in slipItems,
        /// an updated currentSLipItemGUid, the grid selection and the count label.
        /// </summary>
        private void ItemButton_Clicked(object sender, RoutedEventArgs e)
        {
            // With OptionClickForce set to 1, a new item is refused while the most recent line has
            // no options. An empty invoice passes this check. This check, the index parsing and
            // the Wash and Fold branch sit before the try block, so their exceptions are not
            // caught by this handler's catch.
            if (Options.OptionClickForce == 1)
            {
                if (slipItems.Count > 0)
                {
                    if (slipItems[slipItems.Count - 1].listSlipItemOptions.Count == 0)
                    {
                        WindowOK _WindowOK = new WindowOK() { StrInformation = "You must choose an option." };
                        _WindowOK.ShowDialog();
                        return;
                    }
                }
            }

            strItemMemo = "";
            Page_OneCopyFlag = false;
            // The button's position on its page is the part of its name after the first seven
            // characters, parsed as Int16. For example, a suffix of "5" gives ButtonIndex 5. A
            // non-numeric suffix throws before the try block.
            int ButtonIndex = System.Convert.ToInt16((sender as Button).Name.ToString().Substring(7));
            // Each page holds 24 buttons, so the page index becomes a 1-based position across all
            // pages. For example, page 3, button 5 gives (3-1)*24+5 = 53, which reads
            // itemButtons[52].
            int ButtonRealIndex = (intCurrentItemPageNo - 1) * 24 + ButtonIndex;

            Page_boGridInvoiceTouched = false;

            int itemCount = 1;
            // The description text on the button decides the Wash and Fold route below. The
            // comparison is exact and case-sensitive.
            Page_currentItemDescription = itemButtons[ButtonRealIndex - 1].LabelDescription.Text.ToString();

            if (Page_currentItemDescription == "Wash and Fold")
            {
                // Print stays disabled while WashAndFold runs. The method then returns, so none of
                // the merge, pricing, grid or panel steps below run for this item.
                btnPrint.IsEnabled = false;
                WashAndFold(ButtonRealIndex);
                btnPrint.IsEnabled = true;
                return;
            }

            // With MergeOption 1, the merge button caption is set to "Seperate" before every item.
            // The merge test below treats that caption as a demand for a new line.
            if (Options.MergeOption == 1)
            {
                btnMerge.Content = "Seperate";
            }

            try
            {
                // If the view is expanded, it is collapsed first by raising the expand button's
                // Click event, so that button's own handler does the work.
                if ((btnExpand.Content).ToString() == "Collapse -")
                {
                    btnExpand.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
                // Alteration mode. The item goes through dlgAlteration and becomes a line of its
                // own with ItemCode "A". The return at the end of this block runs whether the
                // dialog was confirmed or not, so the normal path never runs in this mode.
                if (btnAL.IsChecked == true)
                {
                    dlgAlteration _dlg = new dlgAlteration();
                    _dlg.ItemID = itemButtons[ButtonRealIndex - 1].ItemID;
                    _dlg.ConnectionString = connectionString;
                    _dlg.ItemName = itemButtons[ButtonRealIndex - 1].LabelDescription.Text.ToString();
                    _dlg.ItemImagePath = itemButtons[ButtonRealIndex - 1].ButtonImagePath;
                    // The piece count is parsed from the lblCount text. A non-numeric label
                    // throws, and the catch reports it.
                    _dlg.totalPieces = System.Convert.ToInt16(lblCount.Content);
                    if (btnAL.IsChecked == true)
                    {
                        _dlg.BoDcTogether = false;
                        _dlg.StrDcPrice = itemButtons[ButtonRealIndex - 1].LabelPrice.Content.ToString();
                    }
                    _dlg.ShowDialog();

                    // Only an OK result adds a line; cancelling leaves slipItems unchanged.
                    if (_dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        reorganizeEveryUpchargePanelButtons(ButtonRealIndex);

                        #region applyUpchargeToTheItem()
                        {
                            itemCount = System.Convert.ToInt16(lblCount.Content);
                            SlipItem item = new SlipItem();
                            item.IsFuturePrice = _dlg.IsAlterFuturePrice;
                            if (_dlg.IsAlterFuturePrice)
                            {
                                // Any future-priced alteration puts the whole slip in status code
                                // 2.
                                slip.InvoiceStatusCode = 2;
                            }
                            item.ID = Guid.NewGuid();
                            currentSLipItemGUid = item.ID;
                            // SerialNo is 1-based and counts lines before the add. For example,
                            // with 4 lines already present the new line gets 5.
                            item.SerialNo = slipItems.Count + 1;
                            item.ItemID = itemButtons[ButtonRealIndex - 1].ItemID;
                            item.ItemDescription = itemButtons[ButtonRealIndex - 1].LabelDescription.Text;
                            item.listSlipItemOptions = new List<SlipItemOption>();
                            item.Quantity = itemCount;
                            item.Pieces = itemButtons[ButtonRealIndex - 1].Pieces * itemCount;
                            item.UnitPieces = itemButtons[ButtonRealIndex - 1].Pieces;
                            item.Subtotal = 0;
                            item.SubtotalButAL = 0;
                            item.SubtotalAL = 0;
                            item.Discount = 0;
                            item.FinalPrice = 0;
                            item.UnitPrice = 0;
                            item.DCAmount = 0;
                            item.LDAmount = 0;
                            item.ALAmount = 0;
                            item.POAmount = 0;
                            item.OTAmount = 0;
                            item.IsPictureTaken = false;
                            item.IsSplit = false;
                            // Convert.ToDateTime(null) gives DateTime.MinValue, which stands for
                            // "no date" in the pickup and edit fields.
                            item.PickupDate = System.Convert.ToDateTime(null);
                            item.EditDate = System.Convert.ToDateTime(null);
                            item.CreateDate = DateTime.Now;
                            item.CreateEmpID = SettingInfo.EmployeeID;
                            item.GroupID = Page_intCurrentGroup;
                            // Alteration lines are always marked separate, so the merge lookup
                            // below never picks them.
                            item.IsSeperate = true;
                            item.ItemCode = "A";
                            item.intButtonIndex = ButtonRealIndex;

                            // Each chosen alteration becomes an "SU" option flagged as alteration.
                            // Discount, tax and final price are recomputed from the running totals
                            // on every pass, so only the values from the last pass are kept.
                            foreach (AlterationOption _alterationOption in _dlg.GridAlterationOptions)
                            {
                                SlipItemOption itemOption = new SlipItemOption();
                                itemOption.InvoiceItemID = currentSLipItemGUid;
                                itemOption.UpchargeGroupCode = "SU";
                                itemOption.Description = _alterationOption.Description;
                                itemOption.ItemOptionID = _alterationOption.OptionID;
                                itemOption.Comment = _alterationOption.Comment;

                                itemOption.IsStarch = false;
                                itemOption.IsAlteration = true;

                                itemOption.UnitPiece = 1;
                                itemOption.UnitPrice = _alterationOption.Price;
                                itemOption.Quantity = _alterationOption.Quantity;
                                itemOption.CreateDate = DateTime.Now;
                                itemOption.CreateEmpID = SettingInfo.EmployeeID;
                                itemOption.Pieces = _alterationOption.Quantity;
                                // The option subtotal takes the option price as given and does not
                                // multiply it by Quantity.
                                itemOption.Subtotal = _alterationOption.Price;

                                itemOption.isFuturePrice = _alterationOption.IsFuturePrice;

                                item.listSlipItemOptions.Add(itemOption);
                                item.Subtotal += itemOption.Subtotal;
                                item.SubtotalAL += itemOption.Subtotal;
                                // SubtotalButAL stays 0 because every part of an alteration line
                                // is alteration.
                                item.SubtotalButAL = 0;
                                // The discount rate is fetched with an argument of 0 and applied
                                // to the running subtotal, then formatted to two decimals. For
                                // example, a rate of 0.10 on 25.00 gives 2.50.
                                decimal percent = getDicsountRate(0) * item.Subtotal;
                                percent = System.Convert.ToDecimal(Strings.FormatNumber(percent, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                                // With Options.Rounding set to 1, treatRounding adjusts the
                                // discount further before it is stored.
                                if (Options.Rounding == 1)
                                {
                                    percent = treatRounding(percent);
                                }
                                item.Discount = percent;
                                item.FinalPrice = item.Subtotal - item.Discount;
                                // The button's TaxRate is a percent, so 8.25 becomes 0.0825. A
                                // nonzero item rate takes priority over the group's category rate.
                                Page_currentItemTaxRate = System.Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].TaxRate) * (decimal).01;

                                if (Page_currentItemTaxRate != 0)
                                {
                                    item.Tax = (item.Subtotal - item.Discount) * Page_currentItemTaxRate;

                                    item.Tax = Math.Round(item.Tax, 2);
                                }
                                else
                                {
                                    decimal taxrate = 0;
                                    // The fallback uses the category whose CategoryID equals the
                                    // group number times 10, as text; group 3 looks up "30".
                                    // First() throws if no category matches. Page_NoTax zeroes
                                    // only this fallback rate and never a nonzero item rate.
                                    taxrate = System.Convert.ToDecimal(itemCategories.Where(itemCatogory => itemCatogory.CategoryID == (Page_intCurrentGroup * (10)).ToString()).ToList().First().TaxRate);
                                    taxrate *= (decimal).01;
                                    if (Page_NoTax == true)
                                    {
                                        taxrate = 0;
                                    }
                                    // For example, 25.00 minus a 2.50 discount is 22.50. At 0.0825
                                    // that gives 1.85625, rounded to 1.86, so the final price is
                                    // 24.36.
                                    item.Tax = (item.SubtotalAL - item.Discount) * taxrate;

                                    item.Tax = Math.Round(item.Tax, 2);
                                }

                                // Comment holds the item tax rate as text, as a fraction such as
                                // 0.0825, and is overwritten on every pass.
                                item.Comment = Page_currentItemTaxRate.ToString();

                                item.FinalPrice += item.Tax;
                                item.FinalPrice = Math.Round(item.FinalPrice, 2);
                            }

                            item.listAlterationItemOptions = new List<AlterationOption>();
                            item.listAlterationItemOptions = _dlg.GridAlterationOptions;
                            // ALAmount records the full taxed final price, whatever group is
                            // current.
                            item.ALAmount = item.FinalPrice;

                            slipItems.Add(item);

                            // The grid is refreshed and the count reset here, because the return
                            // below skips the normal path's refresh.
                            reOrganizeInvoiceGrid();
                            resetCount();
                        }
                        #endregion
                    }
                    return;
                }

                // From here the normal path runs; alteration mode never reaches this point.
                reorganizeEveryUpchargePanelButtons(ButtonRealIndex);

                // A line matches only on the same item and the same group, and lines kept
                // separate (including alteration lines) are never merged into.
                SlipItem invoiceItem = slipItems.Find(delegate (SlipItem x)
                {
                    return (x.ItemID == itemButtons[ButtonRealIndex - 1].ItemID && x.GroupID == Page_intCurrentGroup && !x.IsSeperate);
                });

                // A new line is added when no line can be merged into, or when the merge button
                // reads "Seperate". Otherwise the else branch adds to the line that was found.
                if (invoiceItem == null || (btnMerge.Content).ToString() == "Seperate")
                {
                    itemCount = System.Convert.ToInt16(lblCount.Content);
                    invoiceItem = new SlipItem();
                    invoiceItem.ID = Guid.NewGuid();
                    invoiceItem.SerialNo = slipItems.Count + 1;
                    invoiceItem.ItemID = itemButtons[ButtonRealIndex - 1].ItemID;
                    invoiceItem.ItemDescription = itemButtons[ButtonRealIndex - 1].LabelDescription.Text;
                    invoiceItem.listSlipItemOptions = new List<SlipItemOption>();
                    invoiceItem.Quantity = itemCount;
                    invoiceItem.Pieces = itemButtons[ButtonRealIndex - 1].Pieces * itemCount;
                    invoiceItem.UnitPieces = itemButtons[ButtonRealIndex - 1].Pieces;

                    decimal subtotal = 0;
                    // StarchInfo must be at least two characters long, because its first and
                    // second characters are read with Substring. The shirt box upcharge applies
                    // only to the first button overall, in group 2, when the description has SHIRT
                    // but not BOX and the first character is "1". For example, price 2.50 plus
                    // upcharge 0.50 at count 3 gives 9.00.
                    if (customer.StarchInfo.Substring(0, 1) == "1" && Page_intCurrentGroup == 2 && invoiceItem.ItemDescription.ToUpper().Contains("SHIRT")
                        && ButtonRealIndex == 1 && !invoiceItem.ItemDescription.ToUpper().Contains("BOX"))
                    {
                        subtotal = (System.Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) + Page_ShirtBoxUpcharge) * itemCount;
                    }
                    else
                    {
                        subtotal = System.Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) * itemCount;
                    }

                    if (Page_intCurrentGroup == 2)
                    {
                        // The second character of StarchInfo chooses the per-shirt starch
                        // upcharge: digit 2 uses Page_ShirtMDStarchUp, and so on. A character
                        // outside 0 to 4 adds nothing.
                        if (invoiceItem.ItemDescription.ToUpper().Contains("SHIRT") || invoiceItem.ItemDescription.ToUpper().Contains("SHIRTS"))
                        {
                            decimal starchUpchargePrice = 0;
                            #region starchUpPrice
                            if (customer.StarchInfo.Substring(1, 1) == "0")
                            {
                                starchUpchargePrice = Page_ShirtNoStarchUp * itemCount;
                            }
                            else if (customer.StarchInfo.Substring(1, 1) == "1")
                            {
                                starchUpchargePrice = Page_ShirtLIStarchUp * itemCount;
                            }
                            else if (customer.StarchInfo.Substring(1, 1) == "2")
                            {
                                starchUpchargePrice = Page_ShirtMDStarchUp * itemCount;
                            }
                            else if (customer.StarchInfo.Substring(1, 1) == "3")
                            {
                                starchUpchargePrice = Page_ShirtHVStarchUp * itemCount;
                            }
                            else if (customer.StarchInfo.Substring(1, 1) == "4")
                            {
                                starchUpchargePrice = Page_ShirtEHStarchUp * itemCount;
                            }
                            #endregion

                            subtotal += starchUpchargePrice;
                        }
                    }

                    // A new line has no alteration part, so SubtotalButAL equals Subtotal and
                    // SubtotalAL is 0.
                    invoiceItem.Subtotal = subtotal;
                    invoiceItem.SubtotalButAL = invoiceItem.Subtotal;
                    invoiceItem.SubtotalAL = 0;

                    if (Page_intCurrentGroup == 2)
                    {
                        // ButtonRealIndex counts across pages, so only the first two buttons overall
                        // get a starch option even if they are not shirts.
                        if (ButtonRealIndex <= 2 || invoiceItem.ItemDescription.ToUpper().Contains("SHIRT"))
                        {
                            // Items with GOLF in the description get no starch option.
                            if (!invoiceItem.ItemDescription.ToUpper().Contains("GOLF"))
                            {
                                SlipItemOption itemOption = new SlipItemOption();
                                itemOption.InvoiceItemID = invoiceItem.ID;
                                itemOption.UpchargeGroupCode = "ST";

                                // Past the fifth button, the first StarchInfo character, which
                                // also controls the shirt box upcharge, is forced to "0" before
                                // the description lookup.
                                if (ButtonRealIndex > 5)
                                {
                                    itemOption.Description = getStarchDesc("0" + customer.StarchInfo.Substring(1, 1));
                                }
                                else
                                {
                                    itemOption.Description = getStarchDesc(customer.StarchInfo);
                                }

                                // For non-shirt items, the description is cut at "BOX". The second
                                // cut searches "BOX" again in the option description itself, so
                                // the position always lies within that text.
                                if (!invoiceItem.ItemDescription.Contains("Shirt")
                                    && !invoiceItem.ItemDescription.Contains("SHIRT")
                                    && !invoiceItem.ItemDescription.Contains("Shirts")
                                    && !invoiceItem.ItemDescription.Contains("SHIRTS"))
                                {
                                    int intIndexBox = itemOption.Description.ToUpper().IndexOf("BOX");
                                    if (intIndexBox > 1)
                                    {
                                        itemOption.Description = itemOption.Description.Substring(0, intIndexBox);
                                    }

                                    intIndexBox = itemOption.Description.ToUpper().IndexOf("BOX");
                                    if (intIndexBox > 1)
                                    {
                                        itemOption.Description = itemOption.Description.Substring(0, intIndexBox);
                                    }

                                    // Page_boBox is also set for a non-shirt item whose
                                    // description contains BOX.
                                    if (invoiceItem.ItemDescription.ToUpper().Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                    }
                                }

                                // The option ID is looked up from the full StarchInfo, even when
                                // the description came from the "0"-prefixed form.
                                itemOption.ItemOptionID = getStarchID(customer.StarchInfo);
                                itemOption.Comment = "";
                                itemOption.IsStarch = true;
                                itemOption.IsAlteration = false;
                                itemOption.UnitPiece = 1;
                                // decStarchPrice is read as it stands at this moment. The option
                                // subtotal, count times that price, is added to both Subtotal and
                                // SubtotalButAL, so starch is discounted and taxed with the item.
                                // The option carries zero pieces.
                                itemOption.UnitPrice = decStarchPrice;
                                itemOption.Quantity = itemCount;
                                itemOption.CreateDate = DateTime.Now;
                                itemOption.CreateEmpID = SettingInfo.EmployeeID;
                                itemOption.isFuturePrice = false;
                                itemOption.Pieces = 0;

                                itemOption.Subtotal = itemCount * decStarchPrice;
                                invoiceItem.Subtotal += itemOption.Subtotal;
                                invoiceItem.SubtotalButAL += itemOption.Subtotal;

                                invoiceItem.listSlipItemOptions.Add(itemOption);
                            }
                        }
                    }

                    // The discount is the rate for this subtotal times the subtotal, rounded to
                    // two places with Math.Round's default to-even rule. For example, a subtotal
                    // of 12.00 at a rate of 0.05 gives 0.60.
                    decimal percenttemp = getDicsountRate(invoiceItem.Subtotal) * invoiceItem.Subtotal;
                    percenttemp = Math.Round(percenttemp, 2);
                    if (Options.Rounding == 1)
                    {
                        percenttemp = treatRounding(percenttemp);
                    }
                    invoiceItem.Discount = percenttemp;
                    invoiceItem.FinalPrice = invoiceItem.Subtotal - invoiceItem.Discount;

                    // The tax rules match the alteration path, except that the taxed base here is
                    // SubtotalButAL minus the discount.
                    Page_currentItemTaxRate = System.Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].TaxRate) * (decimal).01;



                    if (Page_currentItemTaxRate != 0)
                    {
                        invoiceItem.Tax = (invoiceItem.SubtotalButAL - invoiceItem.Discount) * Page_currentItemTaxRate;

                        invoiceItem.Tax = Math.Round(invoiceItem.Tax, 2);
                    }
                    else
                    {
                        decimal taxrate = 0;
                        taxrate = System.Convert.ToDecimal(itemCategories.Where(itemCatogory => itemCatogory.CategoryID == (Page_intCurrentGroup * (10)).ToString()).ToList().First().TaxRate);
                        taxrate *= (decimal).01;
                        if (Page_NoTax == true)
                        {
                            taxrate = 0;
                        }
                        invoiceItem.Tax = (invoiceItem.SubtotalButAL - invoiceItem.Discount) * taxrate;

                        invoiceItem.Tax = Math.Round(invoiceItem.Tax, 2);

                        if (invoiceItem.SubtotalAL > 0)
                        {
                            // Alteration tax uses itemCategories[2] by position; its rate is a
                            // percent like the others. This only runs on the category-rate path.
                            invoiceItem.Tax += invoiceItem.SubtotalAL * System.Convert.ToDecimal(itemCategories[2].TaxRate) * (decimal).01;
                            invoiceItem.Tax = Math.Round(invoiceItem.Tax, 2);
                        }
                    }

                    invoiceItem.FinalPrice += invoiceItem.Tax;
                    invoiceItem.FinalPrice = Math.Round(invoiceItem.FinalPrice, 2);

                    #region changing some amounts
                    // The taxed final price is copied into the amount field for the current group.
                    // Group 4 also adds " * P/O *" to the description, but only when the line is
                    // created; the merge path does not add it again.
                    switch (Page_intCurrentGroup)
                    {
                        case 1:
                            invoiceItem.DCAmount = invoiceItem.FinalPrice;
                            break;
                        case 2:
                            invoiceItem.LDAmount = invoiceItem.FinalPrice;

                            if (invoiceItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                // In group 2, shirt lines also record ShirtAmount, and shirt lines
                                // with BOX set Page_boBox.
                                invoiceItem.ShirtAmount = invoiceItem.FinalPrice;

                                if (invoiceItem.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                }
                            }
                            break;
                        case 3:
                            invoiceItem.ALAmount = invoiceItem.FinalPrice;
                            break;
                        case 4:
                            invoiceItem.ItemDescription += " * P/O *";
                            invoiceItem.POAmount = invoiceItem.FinalPrice;
                            break;
                        case 5:
                            invoiceItem.OTAmount = invoiceItem.FinalPrice;
                            break;
                    }
                    #endregion


                    // UnitPrice is the button's base price, without the box or starch upcharges
                    // that went into Subtotal.
                    invoiceItem.UnitPrice = System.Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content);
                    invoiceItem.CreateDate = DateTime.Now;
                    invoiceItem.IsFuturePrice = false;
                    invoiceItem.IsPictureTaken = false;
                    invoiceItem.IsSplit = false;
                    invoiceItem.PickupDate = System.Convert.ToDateTime(null);
                    invoiceItem.EditDate = System.Convert.ToDateTime(null);
                    invoiceItem.CreateEmpID = SettingInfo.EmployeeID;
                    invoiceItem.GroupID = Page_intCurrentGroup;
                    invoiceItem.ItemCode = getCurrentGroupCode(Page_intCurrentGroup);
                    invoiceItem.intButtonIndex = ButtonRealIndex;

                    // IsSeperate follows Page_intMergeOrSeperate at creation. A line marked
                    // separate is never found by later merge lookups, so each later tap of that
                    // item adds a new line.
                    if (Page_intMergeOrSeperate == 1)
                    {
                        invoiceItem.IsSeperate = true;
                    }
                    else
                    {
                        invoiceItem.IsSeperate = false;
                    }

                    // currentSLipItemGUid is set only after the add, so it always names a line
                    // that is in slipItems.
                    slipItems.Add(invoiceItem);

                    currentSLipItemGUid = invoiceItem.ID;
                }
                else
                {
                    // Merge path. Quantity and pieces grow by the new count. For example, 3 shirts
                    // already on the line plus a count of 2 gives 5.
                    itemCount = System.Convert.ToInt16(lblCount.Content);
                    invoiceItem.Quantity = invoiceItem.Quantity + itemCount;
                    invoiceItem.Pieces = invoiceItem.Pieces + (itemButtons[ButtonRealIndex - 1].Pieces * itemCount);

                    // Only the increment for this tap is priced, using the same box and starch
                    // rules as a new line. It is then added to the existing totals.
                    decimal subtotal = 0;
                    if (customer.StarchInfo.Substring(0, 1) == "1" && Page_intCurrentGroup == 2 && invoiceItem.ItemDescription.ToUpper().Contains("SHIRT")
                        && ButtonRealIndex == 1 && !invoiceItem.ItemDescription.ToUpper().Contains("BOX"))
                    {
                        subtotal = (System.Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) + Page_ShirtBoxUpcharge) * itemCount;
                    }
                    else
                    {
                        subtotal = System.Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].LabelPrice.Content) * itemCount;
                    }

                    if (Page_intCurrentGroup == 2 && invoiceItem.ItemDescription.ToUpper().Contains("SHIRT"))
                    {
                        #region starchUpPrice
                        decimal starchUpchargePrice = 0;
                        if (customer.StarchInfo.Substring(1, 1) == "0")
                        {
                            starchUpchargePrice = Page_ShirtNoStarchUp * itemCount;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "1")
                        {
                            starchUpchargePrice = Page_ShirtLIStarchUp * itemCount;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "2")
                        {
                            starchUpchargePrice = Page_ShirtMDStarchUp * itemCount;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "3")
                        {
                            starchUpchargePrice = Page_ShirtHVStarchUp * itemCount;
                        }
                        else if (customer.StarchInfo.Substring(1, 1) == "4")
                        {
                            starchUpchargePrice = Page_ShirtEHStarchUp * itemCount;
                        }
                        #endregion

                        subtotal += starchUpchargePrice;
                    }

                    invoiceItem.Subtotal = invoiceItem.Subtotal + subtotal;
                    invoiceItem.SubtotalButAL = invoiceItem.SubtotalButAL + subtotal;
                    invoiceItem.SubtotalAL = invoiceItem.SubtotalAL + 0;
                    if (Page_intCurrentGroup == 2)
                    {
                        if (ButtonRealIndex <= 2 || invoiceItem.ItemDescription.ToUpper().Contains("SHIRT"))
                        {
                            if (!invoiceItem.ItemDescription.ToUpper().Contains("GOLF"))
                            {
                                getStarchID(customer.StarchInfo);
                                // The existing starch option is found by code "ST" or by "Starch"
                                // in its description. Its stored UnitPrice is reused, so the
                                // starch price from when the line was created carries on. For
                                // example, 0.50 at count 2 adds 1.00 to the option and to both
                                // subtotals.
                                SlipItemOption i_SlipItemOption = invoiceItem.listSlipItemOptions.Find(delegate (SlipItemOption y)
                                {
                                    return (y.UpchargeGroupCode == "ST" || y.Description.Contains("Starch"));
                                });

                                int intCount = System.Convert.ToInt16(lblCount.Content);

                                decimal totalUnitPrice = i_SlipItemOption.UnitPrice * intCount;
                                i_SlipItemOption.Quantity += intCount;
                                i_SlipItemOption.Subtotal += totalUnitPrice;

                                invoiceItem.Subtotal += totalUnitPrice;
                                invoiceItem.SubtotalButAL += totalUnitPrice;
                            }
                        }
                    }

                    // When the merged line's discount rate is positive, every line in slipItems
                    // gets its discount, tax and final price recomputed, not just this line. Each
                    // line uses the rate for its own subtotal.
                    decimal percents = getDicsountRate(invoiceItem.Subtotal);
                    {
                        if (percents > 0)
                        {
                            foreach (SlipItem invoiceitem in slipItems)
                            {
                                decimal percent = (Math.Round(getDicsountRate(invoiceitem.Subtotal) * invoiceitem.Subtotal, 2));
                                if (Options.Rounding == 1)
                                {
                                    percent = treatRounding(percent);
                                }
                                invoiceitem.Discount = percent;
                                invoiceitem.FinalPrice = invoiceitem.Subtotal - invoiceitem.Discount;

                                // Each line is taxed with its own item's rate and, when that is
                                // zero, with its own group's category rate.
                                Page_currentItemTaxRate = System.Convert.ToDecimal(items.FindLast(x => x.ItemID == invoiceitem.ItemID)?.TaxRate ?? 0) * (decimal).01;

                                if (Page_currentItemTaxRate != 0)
                                {
                                    invoiceitem.Tax = (invoiceitem.SubtotalButAL - invoiceitem.Discount) * Page_currentItemTaxRate;

                                    invoiceitem.Tax = Math.Round(invoiceitem.Tax, 2);
                                }
                                else
                                {
                                    decimal taxrate = 0;
                                    taxrate = System.Convert.ToDecimal(itemCategories.Where(itemCatogory => itemCatogory.CategoryID == (invoiceitem.GroupID * (10)).ToString()).ToList().First().TaxRate);
                                    taxrate *= (decimal).01;
                                    if (Page_NoTax == true)
                                    {
                                        taxrate = 0;
                                    }
                                    invoiceitem.Tax = (invoiceitem.SubtotalButAL - invoiceitem.Discount) * taxrate;

                                    invoiceitem.Tax = Math.Round(invoiceitem.Tax, 2);

                                    if (invoiceitem.SubtotalAL > 0)
                                    {
                                        invoiceitem.Tax += invoiceitem.SubtotalAL * System.Convert.ToDecimal(itemCategories[2].TaxRate) * (decimal).01;
                                        invoiceitem.Tax = Math.Round(invoiceitem.Tax, 2);
                                    }
                                }

                                invoiceitem.FinalPrice += invoiceitem.Tax;
                                invoiceitem.FinalPrice = Math.Round(invoiceitem.FinalPrice, 2);
                            }
                        }
                    }

                    // The merged line is then recomputed with the same rate, which overwrites what
                    // the loop set for it. For example, a subtotal of 20.00 at a rate of 0.10
                    // gives a 2.00 discount.
                    decimal percent1 = percents * invoiceItem.Subtotal;
                    percent1 = Math.Round(percent1, 2);
                    if (Options.Rounding == 1)
                    {
                        percent1 = treatRounding(percent1);
                    }
                    invoiceItem.Discount = percent1;
                    invoiceItem.FinalPrice = invoiceItem.Subtotal - invoiceItem.Discount;

                    // The tax rate comes from the tapped button, and the category fallback uses
                    // the current group. The line's own GroupID is not used here.
                    Page_currentItemTaxRate = System.Convert.ToDecimal(itemButtons[ButtonRealIndex - 1].TaxRate) * (decimal).01;

                    if (Page_currentItemTaxRate != 0)
                    {
                        invoiceItem.Tax = (invoiceItem.SubtotalButAL - invoiceItem.Discount) * Page_currentItemTaxRate;

                        invoiceItem.Tax = Math.Round(invoiceItem.Tax, 2);
                    }
                    else
                    {
                        decimal taxrate = 0;
                        taxrate = System.Convert.ToDecimal(itemCategories.Where(itemCatogory => itemCatogory.CategoryID == (Page_intCurrentGroup * (10)).ToString()).ToList().First().TaxRate);
                        taxrate *= (decimal).01;
                        if (Page_NoTax == true)
                        {
                            taxrate = 0;
                        }
                        invoiceItem.Tax = (invoiceItem.SubtotalButAL - invoiceItem.Discount) * taxrate;

                        invoiceItem.Tax = Math.Round(invoiceItem.Tax, 2);

                        if (invoiceItem.SubtotalAL > 0)
                        {
                            invoiceItem.Tax += invoiceItem.SubtotalAL * System.Convert.ToDecimal(itemCategories[2].TaxRate) * (decimal).01;
                            invoiceItem.Tax = Math.Round(invoiceItem.Tax, 2);
                        }
                    }

                    invoiceItem.FinalPrice += invoiceItem.Tax;
                    invoiceItem.FinalPrice = Math.Round(invoiceItem.FinalPrice, 2);

                    #region changing some amounts
                    // Same group mapping as for a new line, except that group 4 does not add the
                    // P/O tag again.
                    switch (Page_intCurrentGroup)
                    {
                        case 1:
                            invoiceItem.DCAmount = invoiceItem.FinalPrice;
                            break;
                        case 2:
                            invoiceItem.LDAmount = invoiceItem.FinalPrice;

                            if (invoiceItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                invoiceItem.ShirtAmount = invoiceItem.FinalPrice;

                                if (invoiceItem.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                }
                            }
                            break;
                        case 3:
                            invoiceItem.ALAmount = invoiceItem.FinalPrice;
                            break;
                        case 4:
                            invoiceItem.POAmount = invoiceItem.FinalPrice;
                            break;
                        case 5:
                            invoiceItem.OTAmount = invoiceItem.FinalPrice;
                            break;
                    }
                    #endregion


                    invoiceItem.IsFuturePrice = false;
                    invoiceItem.IsPictureTaken = false;
                    invoiceItem.IsSplit = false;

                    currentSLipItemGUid = invoiceItem.ID;
                }


                // Page_IntButtonIndex keeps the position on the page, not ButtonRealIndex.
                Page_IntButtonIndex = ButtonIndex;
                btnAlterationWithService.IsEnabled = true;

                // With MergeOption 0, the merge button and Page_intMergeOrSeperate go back to
                // merge mode after every item, so choosing "Seperate" affects only the next tap.
                if (Options.MergeOption == 0)
                {
                    btnMerge.Content = "Merge";
                    Page_intMergeOrSeperate = 0;
                }

                // _si refers to the line just added or updated. The loop below finds its position
                // after the grid is rebuilt; if no match is found, index ends at slipItems.Count.
                SlipItem _si = new SlipItem();
                _si = invoiceItem;

                reOrganizeInvoiceGrid();

                int index;
                for (index = 0; index < slipItems.Count; index++)
                {
                    if (_si == slipItems[index])
                    {
                        break;
                    }
                }

                // The line's row is selected. Focus then moves on from the row container, or from
                // the grid when that row has no generated container.
                dgInvoice.SelectedIndex = index;
                if (dgInvoice.Items.Count > 0)
                {
                    DataGridRow dr = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex);
                    if (dr != null)
                    {
                        dr.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        dgInvoice.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }
                else
                {
                    // With an empty grid, the row is looked up from SelectedItem instead, and
                    // focus moves only if a row is found.
                    DataGridRow dr = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromItem(dgInvoice.SelectedItem);
                    if (dr != null)
                    {
                        dr.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }

                // The count is reset only after the line has been priced with it, so the next tap
                // starts from the default count.
                resetCount();


                // DefaultUpchargePanel "1" opens fabric, "2" opens color and "3" opens the item
                // upcharge panel. Any other value opens none. Raising Click runs each button's own
                // handlers.
                switch (Options.DefaultUpchargePanel)
                {
                    case "1":
                        btnFabric.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

                        break;
                    case "2":
                        btnColor.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));


                        break;
                    case "3":
                        btnItemUpcharge.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));


                        break;
                }
            }
            catch (Exception ex)
            {
                // This catch covers every step after the try opens. It logs and shows the message,
                // and a line may already have been added or changed when the exception occurred.
                GlobalModules.writeMessageToFile("Drop Off - ItemButton_Clicked() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ItemButton_Clicked() : " + ex.Message.ToString());
                return;
            }
        }
    }
}
