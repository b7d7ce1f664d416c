/*
 * Backs the drop-off screen's keypad, upcharge and invoice grids, alteration dialog, clear-all,
 * due-date text, environmental charge and discount-pool steps for the invoice being built. The
 * methods share page state: the current slip, the slipItems list, the Page_ counters and flags,
 * and the selected grid indexes. The alteration handlers open dlgAlteration for the selected slip
 * item. On OK they rebuild that item's alteration options and amounts from the dialog's list, then
 * call reOrganizeInvoiceGrid and resetCount to redraw the screen. checkEnvironmentalCharge and
 * collectDCAmount recompute their totals from slipItems on every call, so they reflect whatever
 * the list holds at that moment. Handlers that wrap their work in try/catch write the error text
 * to the log file and show it in a message box instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Printing;
using System.Diagnostics; // Debug
using System.Windows.Media; // Getting Color form String
using System.Windows.Input; // MouseButtonEventArgs
using Microsoft.VisualBasic;

using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
#region
        /// <summary>
        /// Keeps the minus button in step with the selected upcharge row. The button is enabled and
        /// drawn red only while that row's quantity is at least 2; otherwise it is disabled and
        /// drawn grey.
        /// </summary>
        private void dgUpcharge_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the grid has no selection, for example while its rows
                // are being replaced. Returning here leaves the stored index and the button state
                // as they were.
                if (dgUpcharge.SelectedIndex < 0)
                {
                    return;
                }
                // Stored in page state so later steps work on the row chosen here, even after the
                // grid loses its selection.
                Page_intCurrentUpchargeGridIndex = dgUpcharge.SelectedIndex;

                // The grid's row index is used directly on gridItemOptions, so the grid rows must
                // stay in the same order as that list. Quantity goes through Convert.ToInt16: a
                // quantity of 3 enables the button, while 1 or 0 disables it.
                if (System.Convert.ToInt16(gridItemOptions[dgUpcharge.SelectedIndex].Quantity) > 1)
                {
                    btnMinus.IsEnabled = true;
                    var bc = new BrushConverter();
                    btnMinus.Foreground = (System.Windows.Media.Brush)bc.ConvertFrom("#FFFF0000");
                }
                else
                {
                    btnMinus.IsEnabled = false;
                    var bc = new BrushConverter();
                    btnMinus.Foreground = (System.Windows.Media.Brush)bc.ConvertFrom("#FFB8B0B0");
                }
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("Drop Off - dgUpcharge_SelectionChanged : " + err.Message.ToString());
                MessageBox.Show("Drop Off - dgUpcharge_SelectionChanged : " + err.Message.ToString());
            }
        }

        private void dgInvoice_TouchDown(object sender, TouchEventArgs e)
        {
            // A touch and a mouse-up both set the same flag, so either kind of input counts as the
            // user having touched the invoice grid.
            Page_boGridInvoiceTouched = true;
        }

        private void dgInvoice_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Page_boGridInvoiceTouched = true;
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Puts the count back to its default of 1. Clearing Page_keyPadClickStarted makes the
            // next keypad digit replace this value instead of being appended to it.
            lblCount.Content = "1";
            Page_keyPadClickStarted = false;
            Page_OneCopyFlag = false;
            // While the by-the-pound panel is showing, the weight and price boxes are cleared too,
            // so the count and the weight can't disagree.
            if (grdWF.Visibility == Visibility.Visible)
            {
                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
            }
        }

        private void NumberPad_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The digit is whatever follows the first three characters of the button's name,
                // so a button named "btn7" yields "7". A name of three characters or fewer makes
                // Substring throw, and that lands in the catch below.
                string stData = (sender as Button).Name.ToString().Substring(3);

                // The first press after a clear replaces the default "1"; later presses append.
                // For example, pressing 1 and then 2 gives "12", not "112".
                if (Page_keyPadClickStarted)
                {
                    this.lblCount.Content = lblCount.Content?.ToString() + stData;
                }
                else
                {
                    this.lblCount.Content = stData;
                    Page_keyPadClickStarted = true;
                }
                // In by-the-pound mode the typed number is the weight, so it is copied into
                // txtByPound on every press.
                if (grdWF.Visibility == Visibility.Visible)
                {
                   txtByPound.Text = this.lblCount.Content.ToString();
                }
                else if (stData == "1" && Options.PrintOneOption == 1)
                {
                    // Set whenever the key pressed is "1" and the one-copy print option is on.
                    // This also happens when 1 is the second digit of a longer number such as
                    // "21". Only btnClear turns the flag off again.
                    Page_OneCopyFlag = true;
                }
            }
            catch (System.Exception err)
            {
                GlobalModules.writeMessageToFile("Drop Off - NumberPad_Clicked : " + err.Message.ToString());
                MessageBox.Show("Drop Off - NumberPad_Clicked : " + err.Message.ToString());
            }
        }

        private void btnDC_Checked(object sender, RoutedEventArgs e)
        {
            // Do nothing  -  I need this event because I added btnDC.RaiseEvent(new RoutedEventArgs(Button.ClickEvent)); in userControl Loaded Event
        }

        /// <summary>
        /// Opens the alteration dialog for the selected invoice line and, on OK, replaces that
        /// line's alteration options with the dialog's list. It also adds each option's price to
        /// the line's Subtotal and SubtotalAL, and sets ALAmount. No discount or tax is applied in
        /// this handler.
        /// </summary>
        private void btnAlterationWithService_Click_New(object sender, RoutedEventArgs e)
        {
            SlipItem slipItem;
            try
            {
                // If the stored grid index points at the last slip item, the last item is taken.
                // Otherwise the invoice grid's current selection is used, which must be a valid
                // index into slipItems.
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    slipItem = slipItems.LastOrDefault();
                }
                else
                {
                    slipItem = slipItems[dgInvoice.SelectedIndex];
                }
                // The dialog is given the item's ID, its description and the connection string, so
                // it can look up the alteration options for that item.
                dlgAlteration dlg = new dlgAlteration()
                {
                    ItemID = slipItem.ItemID,
                    ConnectionString = connectionString,
                    ItemName = slipItem.ItemDescription,
                };

                // List.Find returns null when no catalogue item has this ID. The ImagePath read on
                // the next line then throws, and the catch below reports it.
                MainModule.Model.Item myItem = items.Find(x => x.ItemID == dlg.ItemID);
                dlg.ItemImagePath = myItem.ImagePath;
                dlg.BoDcTogether = true;
                // The line's current Subtotal is passed as text so the dialog can price future
                // alterations relative to it.
                dlg.StrDcPrice = slipItem.Subtotal.ToString();// ***20150528 : Now Alteraion Future Price has different price depending on drycclean price
                dlg.totalPieces = slipItem.Quantity;

                // Reopening the dialog on a line that already has alterations pre-fills the dialog
                // with them, so the user edits the existing choices instead of starting over.
                if(slipItem.listAlterationItemOptions != null ) dlg.GridAlterationOptions = slipItem.listAlterationItemOptions;
                dlg.ShowDialog();

                // Any result other than OK leaves the slip item unchanged. The grid is still
                // redrawn below.
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    slipItem.IsFuturePrice = dlg.IsAlterFuturePrice;
                    // When the dialog marks the alteration as future-priced, the whole slip's
                    // InvoiceStatusCode is set to 2, not only this line.
                    if (dlg.IsAlterFuturePrice)
                    {
                        slip.InvoiceStatusCode = 2;
                    }
                    // An item with no options at all gets the alteration options appended. An item
                    // that already has options goes to the else branch, which removes the old
                    // alteration options and rebuilds them.
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        foreach (AlterationOption alterationOption in dlg.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = currentSLipItemGUid;
                            slipItemOption.UpchargeGroupCode = "SU";
                            slipItemOption.Description = alterationOption.Description;
                            slipItemOption.ItemOptionID = alterationOption.OptionID;
                            slipItemOption.Comment = alterationOption.Comment;
                            slipItemOption.IsStarch = false; // 20141027 : A,D,AD Extra shirts NO Starch    20141112 Shirts extra NO Starch
                            slipItemOption.IsAlteration = true;
                            slipItemOption.UnitPiece = Convert.ToInt32(0);
                            slipItemOption.UnitPrice = alterationOption.UnitPrice;
                            slipItemOption.Quantity = alterationOption.Quantity;
                            slipItemOption.CreateDate = DateTime.Now;
                            slipItemOption.CreateEmpID = MainModule.Common.SettingInfo.EmployeeID;
                            slipItemOption.Pieces = Convert.ToInt32(0);
                            slipItemOption.Subtotal = alterationOption.Price;
                            slipItemOption.isFuturePrice = alterationOption.IsFuturePrice;

                            slipItem.listSlipItemOptions.Add(slipItemOption);

                            // A one-letter code gets an "A" prefix, so "D" becomes "AD"; a code
                            // that is already "A" stays as it is. After the first option the code
                            // has two letters, so later options in the loop leave it alone.
                            if (slipItem.ItemCode.Length == 1 && slipItem.ItemCode.Substring(0, 1) != "A")  // If Item Code is A, there is no sign +/- flag for discount
                            {
                                slipItem.ItemCode = "A" + slipItem.ItemCode; // Without this code, There is no Virtex Draw for alteration if it's HCI items
                            }
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;
                            // Running sums: with a Subtotal of 10 and options priced 5 and 7,
                            // Subtotal ends at 22 and SubtotalAL at 12. SubtotalButAL stays 10,
                            // holding the non-alteration part.
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;

                            decimal discountRateAL = 0M;
                            discountRateAL = 0;

                            // With the rate fixed at 0, ALAmount ends up equal to SubtotalAL after
                            // each option.
                            slipItem.ALAmount = (slipItem.SubtotalAL * 1) - discountRateAL * slipItemOption.Subtotal;
                        }
                    }
                    else
                    {
                        // Remove every Alteration type options.
                        int optionCounter = 0;
                        // RemoveAt shifts the later entries down by one, so i is stepped back to
                        // check the entry that has just moved into slot i. Without that, two
                        // alteration options in a row would leave the second one behind.
                        for (int i = 0; i < slipItem.listSlipItemOptions.Count; i++)
                        {
                            if (slipItem.listSlipItemOptions[i].IsAlteration)
                            {
                                slipItem.listSlipItemOptions.RemoveAt(i);
                                i--;
                            }
                        }
                        // Dropping back to the non-alteration part first, and zeroing SubtotalAL,
                        // means the loop below re-adds alteration prices from zero instead of on
                        // top of the previous ones.
                        slipItem.Subtotal = slipItem.SubtotalButAL;   //36.4  // Alteration!!!= >  I added slipItem.SubtotalButAl  in order to calculate alter price excluding price!!
                        slipItem.SubtotalAL = 0;
                        foreach (AlterationOption alterationOption in dlg.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = currentSLipItemGUid;
                            slipItemOption.UpchargeGroupCode = "SU";
                            slipItemOption.Description = alterationOption.Description;
                            slipItemOption.ItemOptionID = alterationOption.OptionID;
                            slipItemOption.Comment = alterationOption.Comment;
                            slipItemOption.IsStarch = false; // 20141027 : A,D,AD Extra shirts NO Starch    20141112 Shirts extra NO Starch
                            slipItemOption.IsAlteration = true;
                            slipItemOption.UnitPiece = Convert.ToInt32(0);
                            slipItemOption.UnitPrice = alterationOption.UnitPrice;
                            slipItemOption.Quantity = alterationOption.Quantity;
                            slipItemOption.CreateDate = DateTime.Now;
                            slipItemOption.CreateEmpID = MainModule.Common.SettingInfo.EmployeeID;
                            slipItemOption.isFuturePrice = alterationOption.IsFuturePrice;
                            slipItemOption.Pieces = Convert.ToInt32(0);
                            slipItemOption.Subtotal = alterationOption.Price;
                            // Inserting at a rising index puts the alteration options ahead of the
                            // item's other options, in the dialog's order. Options 1 and 2 land at
                            // slots 0 and 1.
                            slipItem.listSlipItemOptions.Insert(optionCounter, slipItemOption);   //20141304
                            optionCounter++;

                            // Codes of length 0 or 1 get the "A" prefix here, so "" becomes "A"
                            // and "A" becomes "AA". Two-letter codes are left as they are.
                            if (slipItem.ItemCode.Length <= 1)  // If if is 'L,D, O'
                            {
                                slipItem.ItemCode = "A" + slipItem.ItemCode; // Without this code, There is no Virtex Draw for alteration if it's HCI items
                            }
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;

                            // ALAmount equals SubtotalAL, because the discount term is multiplied
                            // by zero.
                            slipItem.ALAmount = (slipItem.SubtotalAL * 1) - 0 * slipItemOption.Subtotal;
                        }
                    }
                }
                // The grid and the keypad count are refreshed whether or not the dialog returned
                // OK.
                reOrganizeInvoiceGrid();
                resetCount();
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnAlterationWithService_Click : " + err.Message.ToString());
                MessageBox.Show("Drop Off - btnAlterationWithService_Click : " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Same dialog flow as btnAlterationWithService_Click_New, with three differences. This
        /// version honours the dialog's alter-only choice. It also applies the group-3 discount
        /// rate and the alteration tax to each new option when the item has no options yet.
        /// Finally, it switches the screen back to the dry-clean group.
        /// </summary>
        private void btnAlterationWithService_Click(object sender, RoutedEventArgs e)
        {
            SlipItem slipItem;
            try
            {
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    slipItem = slipItems.LastOrDefault();
                }
                else
                {
                    slipItem = slipItems[dgInvoice.SelectedIndex];
                }

                // AlterOnly starts false; the dialog can change it, and the result is read back
                // from dlg.AlterOnly after ShowDialog.
                dlgAlteration dlg = new dlgAlteration()
                {
                    AlterOnly = false,
                    ItemID = slipItem.ItemID,
                    ConnectionString = connectionString,
                    ItemName = slipItem.ItemDescription,
                  
                };

                MainModule.Model.Item myItem = items.Find(x => x.ItemID == dlg.ItemID);
                dlg.ItemImagePath = myItem.ImagePath;
                dlg.BoDcTogether = true;
                dlg.StrDcPrice = slipItem.Subtotal.ToString();// ***20150528 : Now Alteraion Future Price has different price depending on drycclean price
                dlg.totalPieces = slipItem.Quantity;

                if (slipItem.listAlterationItemOptions != null) dlg.GridAlterationOptions = slipItem.listAlterationItemOptions;
                dlg.ShowDialog();

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    slipItem.IsFuturePrice = dlg.IsAlterFuturePrice;
                    if (dlg.IsAlterFuturePrice)
                    {
                        slip.InvoiceStatusCode = 2;
                    }

                    // Some Allter Only laundry is not feasable to process... 
                    // If you only have "Starch by the lb" it should not be qualify as "webLimitedClean"
                    if (dlg.AlterOnly && slipItem.ItemCode == "L" && slipItem.listSlipItemOptions.Count > 0 && slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("STARCH"))
                    {
                        // For an alter-only laundry item whose first option is a starch option,
                        // that option is removed first. An item whose only option was starch then
                        // counts as having no options and takes the branch below.
                        slipItem.listSlipItemOptions.RemoveAt(0);
                    }

                    // No options left means the alteration prices are priced here with discount
                    // and tax. Otherwise the else branch rebuilds the alteration options without
                    // recalculating discount or tax.
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        if (dlg.AlterOnly)
                        {
                            // Alter-only drops every cleaning amount and turns the line into a
                            // plain "A" item in group 3. Its totals then come only from the
                            // alteration options added below.
                            slipItem.FinalPrice = 0;
                            slipItem.Payment = 0;
                            slipItem.Discount = 0;
                            slipItem.Tax = 0;
                            slipItem.Env = 0;
                            slipItem.Subtotal = 0;
                            slipItem.SubtotalAL = 0;
                            slipItem.SubtotalButAL = 0;
                            slipItem.ItemCode = "A";
                            slipItem.GroupID = 3;
                        }
                        

                        foreach (AlterationOption alterationOption in dlg.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = currentSLipItemGUid;
                            slipItemOption.UpchargeGroupCode = "SU";
                            slipItemOption.Description = alterationOption.Description;
                            slipItemOption.ItemOptionID = alterationOption.OptionID;
                            slipItemOption.Comment = alterationOption.Comment;
                            slipItemOption.IsStarch = false; // 20141027 : A,D,AD Extra shirts NO Starch    20141112 Shirts extra NO Starch
                            slipItemOption.IsAlteration = true;
                            slipItemOption.UnitPiece = Convert.ToInt32(0);
                            slipItemOption.UnitPrice = alterationOption.UnitPrice;
                            slipItemOption.Quantity = alterationOption.Quantity;
                            slipItemOption.CreateDate = DateTime.Now;
                            slipItemOption.CreateEmpID = MainModule.Common.SettingInfo.EmployeeID;
                            slipItemOption.Pieces = Convert.ToInt32(0);
                            slipItemOption.Subtotal = alterationOption.Price;
                            slipItemOption.isFuturePrice = alterationOption.IsFuturePrice;

                            slipItem.listSlipItemOptions.Add(slipItemOption);

                            if (slipItem.ItemCode.Length == 1 && slipItem.ItemCode.Substring(0, 1) != "A")  // If Item Code is A, there is no sign +/- flag for discount
                            {
                                slipItem.ItemCode = "A" + slipItem.ItemCode; // Without this code, There is no Virtex Draw for alteration if it's HCI items
                            }
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;

                            decimal discountRateAL = 0M;
                            discountRateAL = 0;
                            // getDicsountRate is called after Page_intCurrentGroup is set to 3, so
                            // the rate it returns is taken for group 3.
                            Page_intCurrentGroup = 3;
                            discountRateAL = getDicsountRate(0M);  // getDicsountRate(itemGroup) : 3: LaundryDown, 6: AlterationDown

                            var tempDiscount = discountRateAL * slipItemOption.Subtotal;
                            // The discount is cut to two decimals through a formatted string, then
                            // rounded further when the rounding option is 1, and then added to the
                            // item's Discount.
                            tempDiscount = System.Convert.ToDecimal(Strings.FormatNumber(tempDiscount, 2));
                            if (Options.Rounding == 1)
                            {
                                tempDiscount = treatRounding(tempDiscount);
                            }
                            slipItem.Discount = slipItem.Discount + tempDiscount;

                            // To calculate tax for alteration, (Should Discounted value)
                            decimal alterTax = Convert.ToDecimal(itemCategories.Where(itemCategory => itemCategory.CategoryID == "30").ToList().First().TaxRate);
                            // The category's TaxRate is a percentage, so 8.875 becomes 0.08875.
                            // First throws if no category has ID "30", and the catch below reports
                            // it.
                            alterTax *= 0.01M;

                            // Tax is added per option and rounded each time. With a rate of
                            // 0.08875, a 20.00 option adds 1.775, and Math.Round's default to-even
                            // rule stores 1.78.
                            if (slipItem.SubtotalAL > 0)
                            {
                                slipItem.Tax = slipItem.Tax + slipItemOption.Subtotal * alterTax;
                                slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            }
                            // FinalPrice is rebuilt from all the item's totals after each option:
                            // Subtotal 20, Discount 2 and Tax 1.78 give a FinalPrice of 19.78.
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);

                            // ALAmount is the alteration part net of the rate: a SubtotalAL of 20
                            // at a rate of 0.1 gives 18.
                            slipItem.ALAmount = (slipItem.SubtotalAL * 1) - discountRateAL * slipItem.SubtotalAL;

                        }
                    }
                    else
                    {
                        // Options exist in this branch, so the reset happens when the dialog was
                        // switched to alter-only. In that case the existing cleaning amounts are
                        // dropped before the alteration options are rebuilt.
                        if (dlg.AlterOnly || slipItem.listSlipItemOptions.Count == 0)
                        {
                            slipItem.FinalPrice = 0;
                            slipItem.Payment = 0;
                            slipItem.Discount = 0;
                            slipItem.Tax = 0;
                            slipItem.Env = 0;
                            slipItem.Subtotal = 0;
                            slipItem.SubtotalAL = 0;
                            slipItem.SubtotalButAL = 0;
                            slipItem.ItemCode = "A";
                            slipItem.GroupID = 3;
                        }
                        
                        // Remove every Alteration type options.
                        int optionCounter = 0;
                        // Stepping i back after RemoveAt keeps adjacent alteration options from
                        // being skipped.
                        for (int i = 0; i < slipItem.listSlipItemOptions.Count; i++)
                        {
                            if (slipItem.listSlipItemOptions[i].IsAlteration)
                            {
                                slipItem.listSlipItemOptions.RemoveAt(i);
                                i--;
                            }
                        }
                        // Restoring Subtotal to SubtotalButAL removes the old alteration prices;
                        // after an alter-only reset both values are 0.
                        slipItem.Subtotal = slipItem.SubtotalButAL;   //36.4  // Alteration!!!= >  I added slipItem.SubtotalButAl  in order to calculate alter price excluding price!!
                        slipItem.SubtotalAL = 0;
                        foreach (AlterationOption alterationOption in dlg.GridAlterationOptions)
                        {
                            SlipItemOption slipItemOption = new SlipItemOption();
                            slipItemOption.InvoiceItemID = currentSLipItemGUid;
                            slipItemOption.UpchargeGroupCode = "SU";
                            slipItemOption.Description = alterationOption.Description;
                            slipItemOption.ItemOptionID = alterationOption.OptionID;
                            slipItemOption.Comment = alterationOption.Comment;
                            slipItemOption.IsStarch = false; // 20141027 : A,D,AD Extra shirts NO Starch    20141112 Shirts extra NO Starch
                            slipItemOption.IsAlteration = true;
                            slipItemOption.UnitPiece = Convert.ToInt32(0);
                            slipItemOption.UnitPrice = alterationOption.UnitPrice;
                            slipItemOption.Quantity = alterationOption.Quantity;
                            slipItemOption.CreateDate = DateTime.Now;
                            slipItemOption.CreateEmpID = MainModule.Common.SettingInfo.EmployeeID;
                            slipItemOption.isFuturePrice = alterationOption.IsFuturePrice;
                            slipItemOption.Pieces = Convert.ToInt32(0);
                            slipItemOption.Subtotal = alterationOption.Price;
                            // Alteration options go to the front, in the dialog's order, ahead of
                            // the item's other options.
                            slipItem.listSlipItemOptions.Insert(optionCounter, slipItemOption);   //20141304
                            optionCounter++;

                            if (slipItem.ItemCode.Length <= 1)  // If if is 'L,D, O'
                            {
                                slipItem.ItemCode = "A" + slipItem.ItemCode; // Without this code, There is no Virtex Draw for alteration if it's HCI items
                                // An alter-only item is already "A", and the prefix would make it
                                // "AA". This collapses it back, so an alter-only line keeps the
                                // single code "A".
                                if (slipItem.ItemCode == "AA") slipItem.ItemCode = "A";
                            }
                            slipItem.Subtotal = slipItem.Subtotal + slipItemOption.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + slipItemOption.Subtotal;
                            slipItem.listAlterationItemOptions = new List<AlterationOption>();
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;

                            // No discount is taken on this path, so ALAmount is simply SubtotalAL.
                            slipItem.ALAmount = (slipItem.SubtotalAL * 1) - 0 * slipItemOption.Subtotal;
                        }
                    }
                }
                reOrganizeInvoiceGrid();
                resetCount();

                // Raising btnDC's click after every alteration edit returns the screen to the
                // dry-clean group. btnDC_Checked is the handler that exists for this raised event.
                btnDC.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnAlterationWithService_Click : " + err.Message.ToString());
                MessageBox.Show("Drop Off - btnAlterationWithService_Click : " + err.Message.ToString());
            }
        }

        /// <summary>
        /// After a Yes confirmation, empties the invoice being built. It resets the group, merge
        /// mode, piece counters and per-category discounts, starts a new slip GUID and Slip, and
        /// clears the item, option and grid lists.
        /// </summary>
        private void btnClearAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WindowYesNo dlgYesNo = new WindowYesNo()
                {
                    MyQuestion = "Do you want to delete everything?",
                };
                dlgYesNo.ShowDialog();
                // WindowYesNo reports its answer as a string, so anything other than exactly
                // "Yes", including closing the window, leaves the invoice untouched.
                if (dlgYesNo.DialogResult != "Yes") return;

                Page_intCurrentGroup = 1; //groupDC // groupLaundry

                // Group 1 is set before the dry-clean click is raised, and the toggle buttons are
                // then redrawn for group 1, so the screen opens on the first group.
                btnDC.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                reorganizeToggleButton(1);
                Page_intMergeOrSeperate = 0;   //14.8
                btnMerge.Content = "Merge";

                // With no current row, the alteration button is disabled until a line is chosen
                // again.
                Page_intCurrentGridIndex = -1; //26.2
                btnAlterationWithService.IsEnabled = false;
                Page_intLaundryPcs = 0;
                Page_intShirtPcs = 0;
                Page_intBoxPcs = 0;
                Page_intHHPcs = 0;
                Page_intDryCleaningPcs = 0; // = 0;
                Page_intAlterationPcs = 0; // = 0;
                Page_intHouseHoldPcs = 0; // = 0;
                Page_intOthersPcs = 0; // = 0;

                Page_DiscountDC = 0;
                Page_DiscountLD = 0;
                Page_DiscountPO = 0;
                Page_DiscountAL = 0;
                Page_DiscountOT = 0;

                // A fresh GUID and a fresh Slip mean nothing from the cleared invoice carries
                // over, apart from the customer ID copied in next.
                slipGuid = Guid.NewGuid();
                resetTotalLabels();

                slip = new Slip();
                slip.CustomerID = Page_customerID;
                // In edit mode the invoice's stored details are reloaded for the same invoice PID.
                // The balance and surcharge assignments below run after that reload, so they apply
                // to whichever Slip `slip` refers to once it returns.
                if (Page_boEditMode)
                {
                    getInvoiceInfoFromDB(Page_intInvoicePID);
                }

                slip.Balance = 0;
                slip.IsStorage = false;
                slip.AccountBalance = 0;
                slip.IsTextService = false;
                slip.Upcharge = 0;
                slip.Surcharge1 = 0;
                slip.Surcharge1Status = 0;
                slip.Surcharge2 = 0;
                slip.Surcharge2Status = 0;
                slip.Surcharge3 = 0;
                slip.Surcharge3Status = 0;
                
                // The lists are cleared in place, not replaced, so anything holding a reference to
                // them sees them empty.
                slipItems.Clear();
                slipItemOptions.Clear();
                gridItems.Clear();
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnClearAll_Click : " + err.Message.ToString());
                MessageBox.Show("Drop Off - btnClearAll_Click : " + err.Message.ToString());
            }
        }

        private string getPickupDate_OLD()
        {
            // The due date is today plus the configured number of due days, keeping the current
            // time of day until the parse below replaces the time.
            dtDue = DateTime.Now.AddDays(Convert.ToDouble(MainModule.Common.SettingInfo.dueDay));
            var dayInDueData = dtDue.DayOfWeek;  // = System.DayOfWeek
            try
            {
                // A Saturday due date gets the Saturday pickup time; every other day uses the
                // normal pickup time.
                if (dayInDueData == DayOfWeek.Saturday)
                {
                    dtDue = DateTime.Parse(dtDue.ToShortDateString() + " " + MainModule.Common.SettingInfo.dueDayTime_Sat);
                }
                else
                {
                    // The date part is rebuilt as "short date + configured time" and parsed back.
                    // If the parse fails, dtDue keeps the time of day it was created with, and the
                    // error is logged.
                    dtDue = DateTime.Parse(dtDue.ToShortDateString() + " " + MainModule.Common.SettingInfo.dueDayTime);
                }
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("Drop Off - getPickupDate_OLD : " + err.Message.ToString());
                MessageBox.Show("Drop Off - getPickupDate_OLD : " + err.Message.ToString());
            }
            // Returns the abbreviated day name followed by the general date/time pattern, both in
            // the current culture.
            return string.Format("{0:ddd}", dtDue) + " " + string.Format("{0:G}", dtDue);
        }

        private string getPickupDate()
        {
            // Same text shape as getPickupDate_OLD, but from the stored Page_DueDateTime, without
            // recomputing the date.
            return string.Format("{0:ddd}", this.Page_DueDateTime) + " " + string.Format("{0:G}", this.Page_DueDateTime);
        }

        private string getPickupDateElite()
        {
            string due = "";
            // "hh" is a zero-padded 12-hour value, so "09" is cut to "9"; "12" and "10" are left
            // alone.
            string dtHour = string.Format("{0:hh}", this.Page_DueDateTime);
            if (dtHour.Substring(0, 1) == "0") dtHour = dtHour.Substring(1);
            // With a 9:00 AM due time the result has the form "MON 9AM MM/dd/yy". Only the day
            // name is upper-cased, and the minutes are not shown on either branch.
            if (string.Format("{0:mm}", this.Page_DueDateTime) == "00")
                due = string.Format("{0:ddd}", this.Page_DueDateTime).ToUpper() + " " + dtHour + string.Format("{0:tt}", this.Page_DueDateTime) + " " + this.Page_DueDateTime.ToString("MM/dd/yy");
            else
                due = string.Format("{0:ddd}", this.Page_DueDateTime).ToUpper() + " " + dtHour + string.Format("{0:tt}", this.Page_DueDateTime) + " " + this.Page_DueDateTime.ToString("MM/dd/yy");

            // boSameDayService is set when the due date is today
            if (Page_DueDateTime.ToShortDateString() == DateTime.Today.ToShortDateString())
                boSameDayService = true;
            else boSameDayService = false;

            return due;
        }

        /// <summary>
        /// Adds or updates an "Environmental Charge" line priced at Options.dEnvRate percent of the
        /// eligible items' SubtotalButAL. Which items are eligible depends on Options.EnvOption.
        /// </summary>
        private void checkEnvironmentalCharge()
        {
            // EnvOption 0 means the charge is off, and an existing charge line is not touched.
            if (Options.EnvOption == 0) // This is environment charge feature Off
            {
                return;
            }
            List<SlipItem> _environmentItem = new List<SlipItem>();
            if (Options.EnvOption != 0)
            {
                decimal environmentCharge = 0M;
                environmentCharge = 0M;
                int i = 0;
                // 90 counts every item; 10 counts codes containing D; 20 counts D or L; 30 counts
                // D or O; 40 counts D, L or O. Contains matches prefixed codes too, so "AD" counts
                // under 10. Any other value counts nothing.
                for (i = 0; i < slipItems.Count; i++)
                {
                    switch (Options.EnvOption)
                    {
                        case 90:
                            // Lines whose description holds the charge's own name or a same-day
                            // surcharge are skipped, so the charge is never computed on itself or
                            // on that surcharge.
                            if (!(slipItems[i].ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE") ) &&
                               !(slipItems[i].ItemDescription.ToString().ToUpper().Contains("SAMEDAY SURCHARGE")))
                            {
                                // SubtotalButAL is summed, so alteration prices on a line are
                                // never charged for.
                                environmentCharge = environmentCharge + slipItems[i].SubtotalButAL;
                            }
                            break;
                        case 10:
                            if (slipItems[i].ItemCode.Contains("D"))
                            {
                                if (!(slipItems[i].ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE")) &&
                                    !(slipItems[i].ItemDescription.ToString().ToUpper().Contains("SAMEDAY SURCHARGE")))
                                {
                                    environmentCharge = environmentCharge + slipItems[i].SubtotalButAL;
                                }
                            }
                            break;
                        case 20:
                            if (slipItems[i].ItemCode.Contains("D") || slipItems[i].ItemCode.Contains("L"))
                            {
                                if (!(slipItems[i].ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE")) &&
                                   !(slipItems[i].ItemDescription.ToString().ToUpper().Contains("SAMEDAY SURCHARGE")))
                                {
                                    environmentCharge = environmentCharge + slipItems[i].SubtotalButAL;
                                }
                            }
                            break;
                        case 30:
                            if (slipItems[i].ItemCode.Contains("D") || slipItems[i].ItemCode.Contains("O"))
                            {
                                if (!(slipItems[i].ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE")) &&
                                   !(slipItems[i].ItemDescription.ToString().ToUpper().Contains("SAMEDAY SURCHARGE")))
                                {
                                    environmentCharge = environmentCharge + slipItems[i].SubtotalButAL;
                                }
                            }
                            break;
                        case 40:
                            if (slipItems[i].ItemCode.Contains("D") || slipItems[i].ItemCode.Contains("L") || slipItems[i].ItemCode.Contains("O"))
                            {
                                if (!(slipItems[i].ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE")) &&
                                   !(slipItems[i].ItemDescription.ToString().ToUpper().Contains("SAMEDAY SURCHARGE")))
                                {
                                    environmentCharge = environmentCharge + slipItems[i].SubtotalButAL;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }

                // A zero total returns early. An existing charge line then keeps the amount it had
                // before, and none is created.
                if (environmentCharge == 0)
                {
                    return;
                }

                // Found by description, not by ID; only the first match is updated.
                _environmentItem = slipItems.Where(slipItem => slipItem.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE")).ToList();
                if (_environmentItem.Count > 0)
                {
                    // The base times the rate as a fraction: a base of 50.00 with dEnvRate 2.5
                    // gives 1.25.
                    _environmentItem[0].SubtotalButAL = environmentCharge * System.Convert.ToDecimal(Options.dEnvRate * 0.01);
                    _environmentItem[0].Subtotal = _environmentItem[0].SubtotalButAL;
                    // FinalPrice keeps the line's existing Discount and Tax, rounded to cents with
                    // midpoints away from zero.
                    _environmentItem[0].FinalPrice = Math.Round(_environmentItem[0].Subtotal - _environmentItem[0].Discount + _environmentItem[0].Tax, 2, MidpointRounding.AwayFromZero);
                    _environmentItem[0].UnitPrice = _environmentItem[0].Subtotal;
                }
                else
                {
                    // New charge line: quantity 0, no options, no discount or tax, and unit price
                    // equal to its subtotal.
                    SlipItem slipItem = new SlipItem();
                    slipItem.ID = Guid.NewGuid();
                    slipItem.SerialNo = 0;
                    slipItem.ItemID = 9999991;
                    slipItem.ItemDescription = "Environmental Charge";
                    slipItem.listSlipItemOptions = new List<SlipItemOption>();
                    slipItem.Quantity = 0;
                    slipItem.Pieces = 0;
                    slipItem.UnitPieces = 0;
                    slipItem.Subtotal = environmentCharge * System.Convert.ToDecimal(Options.dEnvRate * 0.01);
                    slipItem.SubtotalButAL = slipItem.Subtotal;
                    slipItem.SubtotalAL = 0;
                    slipItem.Discount = 0;
                    slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                    slipItem.Tax = 0;
                    slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                    slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2, MidpointRounding.AwayFromZero);

                    slipItem.UnitPrice = slipItem.Subtotal;
                    slipItem.IsFuturePrice = false;
                    slipItem.IsPictureTaken = false;
                    slipItem.IsSplit = false;
                    // Convert.ToDateTime(null) returns DateTime.MinValue, so both dates start at
                    // that value.
                    slipItem.PickupDate = Convert.ToDateTime(null);
                    slipItem.EditDate = Convert.ToDateTime(null);
                    slipItem.CreateDate = DateTime.Now;
                    slipItem.CreateEmpID = MainModule.Common.SettingInfo.EmployeeID;
                    // Takes whichever group is current when the charge is created.
                    slipItem.GroupID = Page_intCurrentGroup; // DC
                    slipItem.ItemCode = "U"; // --- Category ALTERATION : A ( Use U)
                    slipItem.intButtonIndex = -1;
                    // The line follows the current merge/separate setting: mode 1 marks it as
                    // separate.
                    if (this.Page_intMergeOrSeperate == 1)
                    {
                        slipItem.IsSeperate = true;
                    }
                    else
                    {
                        slipItem.IsSeperate = false;
                    }
                    // Inserted at the top, then every SerialNo, the new line's included, goes up
                    // by 1. The new line goes from 0 to 1 and the existing lines shift down one
                    // place.
                    slipItems.Insert(0, slipItem);
                    slipItems.ForEach(item => item.SerialNo = item.SerialNo + 1);
                }
            }
        }

        /// <summary>
        /// Rebuilds the per-category amounts that customer discounts are taken on. Each category
        /// counts an item only when the customer has that discount, the item's category amount is
        /// positive and its code matches.
        /// </summary>
        private void collectDCAmount()
        {
            DryCleanTotalAmtForDiscount = 0;
            LaundryTotalAmtForDiscount = 0;
            ShirtTotalAmtForDiscount = 0;
            AlterationAmtForDiscount = 0;
            HouseholdAmtForDiscount = 0;
            PressOnlyAmtForDiscount = 0;
            LeatherAmtForDiscount = 0;
            foreach (SlipItem slipItem in slipItems)
            {
                bool isLeatherItems = false;
                // A line with any option whose description contains "LEATHER" is left out of every
                // discount pool.
                if (slipItem.listSlipItemOptions.Count > 0)
                {
                    foreach (var slipItemOption in slipItem.listSlipItemOptions)
                    {
                        if (slipItemOption.Description.ToUpper().Contains("LEATHER"))
                        {
                            isLeatherItems = true;
                            break;
                        }
                    }
                }

                if (customer.DiscountDC > 0 && !isLeatherItems)
                {
                    // Both the plain code and its alteration-prefixed form count. Only
                    // SubtotalButAL is added, so alteration prices stay out of the cleaning pools.
                    if (slipItem.DCAmount > 0)
                    {
                        if (slipItem.ItemCode == "D" || slipItem.ItemCode == "AD")
                        {
                            DryCleanTotalAmtForDiscount = DryCleanTotalAmtForDiscount + slipItem.SubtotalButAL;
                        }
                    }
                }

                if(customer.DiscountLD > 0 && !isLeatherItems)
                {
                    if (slipItem.LDAmount > 0)
                    {
                        if (slipItem.ItemCode == "L" || slipItem.ItemCode == "AL")
                        {
                            // Laundry lines are split by description: lines containing "SHIRT" go
                            // to the shirt pool below, and all others to the laundry pool.
                            if (!(slipItem.ItemDescription.ToUpper().Contains("SHIRT")))
                            {
                                LaundryTotalAmtForDiscount = LaundryTotalAmtForDiscount + slipItem.SubtotalButAL;
                            }
                        }
                    }
                }

                if(customer.DiscountShirt > 0 && !isLeatherItems)
                {
                    if(slipItem.LDAmount > 0)
                    {
                        if(slipItem.ItemCode == "L" || slipItem.ItemCode == "AL")
                        {
                            if(slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                ShirtTotalAmtForDiscount = ShirtTotalAmtForDiscount + slipItem.SubtotalButAL;
                            }
                        }
                    }
                }

                if (customer.DiscountPO > 0 && !isLeatherItems)
                {
                    // Press-only lines are gated on LDAmount, the same amount used for laundry and
                    // shirts.
                    if (slipItem.LDAmount > 0)
                    {
                        if (slipItem.ItemCode == "P" || slipItem.ItemCode == "AP")
                        {
                            PressOnlyAmtForDiscount = PressOnlyAmtForDiscount + slipItem.SubtotalButAL;
                        }
                    }
                }

                if (customer.DiscountOT > 0 && !isLeatherItems)
                {
                    if (slipItem.OTAmount > 0)
                    {
                        if (slipItem.ItemCode == "O" || slipItem.ItemCode == "AO")
                        {
                            HouseholdAmtForDiscount = HouseholdAmtForDiscount + slipItem.SubtotalButAL;
                        }
                    }
                }

                if(customer.DiscountAL > 0 && !isLeatherItems)
                {
                    // Every alteration-carrying code feeds this pool with SubtotalAL, the
                    // alteration part only. Unlike the other pools, no per-category amount is
                    // checked first.
                    if (slipItem.ItemCode == "A" || slipItem.ItemCode == "AA" || slipItem.ItemCode == "AD" || slipItem.ItemCode == "AL" || slipItem.ItemCode == "AP" || slipItem.ItemCode == "AO")
                    {
                        AlterationAmtForDiscount = AlterationAmtForDiscount + slipItem.SubtotalAL;
                    }   
                }
            }
        }

        private void adjustAmount()
        {
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // SeperateInvoice is a string, and any "1" in it selects separate printing outside
            // edit mode; in edit mode printNoSeperate is always used.
            if (Options.SeperateInvoice.Contains("1") && !Page_boEditMode)  // On normal mode !(payment_page)
            {
                PrintSeperate();
            }
            else printNoSeperate();
        }

        #endregion
    }
}
