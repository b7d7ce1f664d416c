/*
 * Handles the keypad, paging and alteration controls of the drop-off screen and keeps the slip
 * items' money fields in step. The paging buttons and the edit-detail toggle switch between the
 * invoice grid dgInvoice and the upcharge grid, which is filled from the current item's options,
 * while the numeric keypad builds a count in lblCount. The alteration handlers open dlgAlteration
 * for the chosen item, replace its alteration options with the dialog's choices, recompute
 * subtotal, discount, tax and FinalPrice, and then refresh the invoice grid. Other methods clear
 * the whole slip, format the due date, maintain an environmental charge line and total the
 * dry-cleaning amounts, all working on the shared slipItems list, the current slip, customer and
 * Common.Options. Many methods catch exceptions, write them to the log file and show them in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MainModule.Drop
{
    public partial class DropOff2 : UserControl
    {
        //---------------------------------------------------------
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Paging is skipped in edit-detail mode, where btnEditDetail_Click hides dgInvoice
                // and shows the upcharge grid in its place.
                if (!Page_boEditDetailMode)
                {
                    // The ScrollViewer inside dgInvoice is looked up once and cached in
                    // _scrollViewer, which btnDown_Click shares. If the visual tree has none yet,
                    // the press does nothing and the lookup is tried again on the next press.
                    if (_scrollViewer == null)
                    {
                        _scrollViewer = Common.GlobalModules.GetVisualChild<ScrollViewer>(dgInvoice);
                    }
                    if (_scrollViewer == null)
                        return;

                    _scrollViewer.PageUp();
                }
            }
            catch (Exception ex)
            {
                // Errors are both written to the log file and shown to the user, the pattern used
                // across this file.
                Common.GlobalModules.writeMessageToFile("DropOff-btnUp_Click() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-btnUp_Click() : " + ex.Message.ToString());
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirrors btnUp_Click but pages down; the same edit-detail guard and the same
                // cached ScrollViewer apply.
                if (!Page_boEditDetailMode)
                {
                    if (_scrollViewer == null)
                    {
                        _scrollViewer = Common.GlobalModules.GetVisualChild<ScrollViewer>(dgInvoice);
                    }
                    if (_scrollViewer == null)
                        return;


                    _scrollViewer.PageDown();
                }
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("DropOff-btnDown_Click() : " + ex.Message.ToString());
                MessageBox.Show("DropOff-btnDown_Click() : " + ex.Message.ToString());
            }
        }

        private void btnEditDetail_Click(object sender, RoutedEventArgs e)
        {
            // The toggle is forced back off when no invoice row is current or when its item has no
            // option list, so the button does not stay checked when there is nothing to list.
            if (Page_intCurrentGridIndex < 0 || Page_intCurrentGridIndex >= slipItems.Count)
            {
                btnEditDetail.IsChecked = false;
                return;
            }
            Model.SlipItem item = slipItems[Page_intCurrentGridIndex];
            if (item.listSlipItemOptions == null)
            {
                btnEditDetail.IsChecked = false;
                return;
            }

            // Leaving edit-detail mode shows the invoice grid again and moves dgUpcharge back to
            // its lower position below it.
            if (Page_boEditDetailMode == true)
            {
                Page_boEditDetailMode = false;
                btnEditDetail.IsChecked = false;
                dgInvoice.Visibility = Visibility.Visible;
                dgUpcharge.Margin = new Thickness(1, 830, 0, -691);
            }
            else
            {
                // Entering edit-detail mode clears the option rows first and resets the upcharge
                // index to -1, so no index left over from a previous item is kept.
                gridItemOptions.Clear();
                Page_boEditDetailMode = true;
                btnEditDetail.IsChecked = true;
                Page_intCurrentUpchargeGridIndex = -1;
                try
                {
                    if (item.listSlipItemOptions == null)
                        return;

                    // The invoice grid is hidden and dgUpcharge is moved to the top to take its
                    // place, before the option rows are filled from the current item.
                    dgInvoice.Visibility = Visibility.Hidden;
                    dgUpcharge.Margin = new Thickness(-2, 1, 0, 0);
                    reOrganizeUpchargeGrid(item);

                }
                catch (Exception ex)
                {
                    Common.GlobalModules.writeMessageToFile("Drop Off-btnEditDetail_Click : " + ex.Message.ToString());
                    MessageBox.Show("Drop Off-btnEditDetail_Click : " + ex.Message.ToString());
                }
            }
        }
        //---------------------------------------------------------
        private void reOrganizeUpchargeGrid(Model.SlipItem slipItem)
        {
            try
            {
                // Rebuilds gridItemOptions from scratch, one display row per SlipItemOption in
                // list order, with quantity and price turned into text. A null option list raises
                // an exception that is logged and shown.
                gridItemOptions.Clear();
                foreach (Model.SlipItemOption ano in slipItem.listSlipItemOptions)
                {
                    Model.GridItemOption gi = new Model.GridItemOption();
                    gi.Quantity = ano.Quantity.ToString();
                    gi.Description = ano.Description;
                    gi.Price = String.Format("{0:0.00}", ano.Subtotal.ToString());
                    gridItemOptions.Add(gi);
                }
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off-reOrganizeUpchargeGrid : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-reOrganizeUpchargeGrid : " + ex.Message.ToString());
            }
        }

        private void dgUpcharge_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A negative index means no row is selected, so neither the stored index nor the
                // minus button is changed.
                if (this.dgUpcharge.SelectedIndex < 0)
                    return;

                Page_intCurrentUpchargeGridIndex = dgUpcharge.SelectedIndex;
                // The minus button is enabled and drawn red only when the selected option's
                // quantity text parses to more than 1; a quantity of 1 or less disables it and
                // turns it grey. Quantity text that does not parse throws and is caught below.
                if (Convert.ToInt16(gridItemOptions[dgUpcharge.SelectedIndex].Quantity) > 1)
                {
                    btnMinus.IsEnabled = true;
                    BrushConverter bc = new BrushConverter();
                    btnMinus.Foreground = (Brush)bc.ConvertFrom("#FFFF0000");

                }
                else
                {
                    btnMinus.IsEnabled = false;
                    BrushConverter bc = new BrushConverter();
                    btnMinus.Foreground = (Brush)bc.ConvertFrom("#FFB8B0B0");
                }
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - dgUpcharge_SelectionChanged : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - dgUpcharge_SelectionChanged : " + ex.Message.ToString());
            }
        }
        ////---------------------------------------------------------------------


        private void dgInvoice_TouchDown(object sender, TouchEventArgs e)
        {
            // Touch and mouse-up both set Page_boGridInvoiceTouched, so either input marks the
            // invoice grid as touched.
            Page_boGridInvoiceTouched = true;
        }

        private void dgInvoice_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Page_boGridInvoiceTouched = true;
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Resets the count to 1 and ends the current keypad entry, so the next digit in
            // NumberPad_Clicked replaces the label instead of appending to it.
            lblCount.Content = "1";
            Page_keyPadClickStarted = false;
            Page_OneCopyFlag = false;
            // The two pound text boxes are cleared only while grdWF is visible.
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
                // The digit comes from the button's name after its first three characters, e.g. a
                // button named "btn7" gives "7". A sender that is not a Button throws and is
                // caught below.
                string btnNumber = (sender as Button).Name.ToString().Substring(3);

                // The first press after a clear replaces the label and starts an entry; later
                // presses append, so pressing 1 then 2 shows "12".
                if (Page_keyPadClickStarted)
                {
                    lblCount.Content = lblCount.Content?.ToString() + btnNumber;
                }
                else
                {
                    lblCount.Content = btnNumber;
                    Page_keyPadClickStarted = true;
                }
                // While grdWF is visible, the whole number entered so far is copied into
                // txtByPound on each press.
                if (grdWF.Visibility == Visibility.Visible)
                {
                    txtByPound.Text = lblCount.Content.ToString();

                }
                else
                {
                    // Otherwise any press of 1 sets Page_OneCopyFlag when PrintOneOption is 1,
                    // including a 1 that is not the first digit, as in "21". Later digits do not
                    // clear the flag; btnClear_Click does.
                    if (btnNumber == "1" && Common.Options.PrintOneOption == 1)
                        Page_OneCopyFlag = true;

                }
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - NumberPad_Clicked : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - NumberPad_Clicked : " + ex.Message.ToString());
            }
        }
        private void btnDC_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void btnAlterationWithService_Click_New(object sender, RoutedEventArgs e)
        {
            try
            {
                Model.SlipItem slipItem;
                // When the current grid index is the last row, the last item is taken; otherwise
                // the item is picked by dgInvoice.SelectedIndex, not by Page_intCurrentGridIndex.
                if (Page_intCurrentGridIndex == (slipItems.Count - 1))
                {
                    slipItem = slipItems.LastOrDefault();
                }
                else
                {
                    slipItem = slipItems[dgInvoice.SelectedIndex];
                }
                // The dialog is seeded with the item's ID, name, image, current subtotal and
                // quantity, plus any alteration options chosen earlier so that it opens with them.
                var dlg = new dlgAlteration();
                dlg.ItemID = slipItem.ItemID;
                dlg.ConnectionString = connectionString;
                dlg.ItemName = slipItem.ItemDescription;

                // This catalog lookup uses the ItemID unchanged, without the group 4 adjustment
                // made in btnAlterationWithService_Click.
                Model.Item item = items.Find(x => x.ItemID == dlg.ItemID);
                dlg.ItemImagePath = item.ImagePath;
                dlg.BoDcTogether = true;
                dlg.StrDcPrice = (slipItem.Subtotal).ToString();
                dlg.totalPieces = slipItem.Quantity;
                if (slipItem.listAlterationItemOptions != null)
                    dlg.GridAlterationOptions = slipItem.listAlterationItemOptions;
                dlg.ShowDialog();

                // Nothing on the item changes unless the dialog returns OK, but the invoice grid
                // is rebuilt and the count is reset in either case.
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // A future-price alteration marks the item and sets the slip's
                    // InvoiceStatusCode to 1; otherwise the item flag is cleared and the slip
                    // status is left as it was.
                    slipItem.IsFuturePrice = dlg.IsAlterFuturePrice;
                    if (dlg.IsAlterFuturePrice)
                        slip.InvoiceStatusCode = 1;

                    // Before the alteration lines are replaced, the discount each existing
                    // alteration option added is recomputed with getRemovedAlterationDiscount and
                    // taken off; a 10% DiscountAL on a 12.50 option removes 1.25. This matches the
                    // amount added earlier only while the customer's rate and the rounding option
                    // are unchanged.
                    slipItem.Discount = slipItem.Discount - slipItem.listSlipItemOptions.Where(o => o.IsAlteration == true).Sum(o => getRemovedAlterationDiscount(o.Subtotal));
                    // With no options at all, the new alteration lines are appended and Subtotal
                    // is not reset, so they add to the item's existing subtotal. Otherwise the
                    // else branch first removes the old alteration lines.
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        foreach (Model.AlterationOption gia in dlg.GridAlterationOptions)
                        {
                            Model.SlipItemOption sio = new Model.SlipItemOption();
                            sio.InvoiceItemID = currentSLipItemGUid;
                            sio.UpchargeGroupCode = "SU";
                            sio.Description = gia.Description;
                            sio.ItemOptionID = gia.OptionID;
                            sio.Comment = gia.Comment;
                            sio.IsStarch = false;
                            sio.IsAlteration = true;
                            sio.UnitPiece = 0;
                            sio.UnitPrice = gia.UnitPrice;
                            sio.Quantity = gia.Quantity;
                            sio.CreateDate = DateTime.Now;
                            sio.CreateEmpID = Common.SettingInfo.EmployeeID;
                            sio.Pieces = 0;
                            sio.Subtotal = gia.Price;
                            sio.isFuturePrice = gia.IsFuturePrice;
                            slipItem.listSlipItemOptions.Add(sio);

                            // The A prefix is applied only to a one-character code that is not
                            // already A. After the first pass the code has two characters, so
                            // later options leave it alone.
                            if (slipItem.ItemCode.Length == 1 && slipItem.ItemCode.Substring(0, 1) != "A")
                                slipItem.ItemCode = "A" + slipItem.ItemCode;
                            // listAlterationItemOptions ends up referring to the dialog's own
                            // list, which is passed back in as the starting grid the next time the
                            // dialog opens.
                            slipItem.listAlterationItemOptions = new List<Model.AlterationOption>();
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;

                            // Each option's price is added to both the full Subtotal and the
                            // alteration-only SubtotalAL; SubtotalButAL, the non-alteration part,
                            // stays as it is.
                            slipItem.Subtotal = slipItem.Subtotal + sio.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + sio.Subtotal;


                            // The alteration discount is DiscountAL percent of this option's
                            // price, rounded to two places by FormatNumber and parsed back. For
                            // example, 15% of 8.99 is 1.3485 and is stored as 1.35, and
                            // treatRounding is applied on top when the Rounding option is 1.
                            decimal disRate = customer.DiscountAL * 0.01m;
                            decimal discounttemp2;
                            discounttemp2 = disRate * sio.Subtotal;
                            discounttemp2 = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discounttemp2, 2));
                            if (Common.Options.Rounding == 1)
                            {
                                discounttemp2 = treatRounding(discounttemp2);
                            }
                            slipItem.Discount = slipItem.Discount + discounttemp2;
                            // Tax is recomputed on each pass from the whole SubtotalAL, not just
                            // this option, so after the last option it covers every alteration
                            // line: a SubtotalAL of 20.00 at a rate of 0.0825 gives 1.65. The rate
                            // is also saved as text in the item's Comment.
                            decimal taxRate = getTaxRateForAlter(slipItem.ItemDescription);
                            slipItem.Tax = slipItem.SubtotalAL * taxRate;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            slipItem.Comment = taxRate.ToString();

                            // FinalPrice is Subtotal minus Discount plus Tax, rounded to cents,
                            // e.g. 30.00 − 2.00 + 1.65 = 29.65.
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);

                            // ALAmount is the alteration subtotal less the same percentage,
                            // without the per-option rounding used for Discount: 20.00 at 15%
                            // gives 17.00.
                            slipItem.ALAmount = slipItem.SubtotalAL - (disRate * slipItem.SubtotalAL);
                        }
                    }
                    else
                    {
                        // unchargeSection is the insert position for new alteration lines, so they
                        // go to the front of the option list in dialog order, ahead of the
                        // remaining non-alteration options.
                        int unchargeSection = 0;

                        // remove previous alteration charges
                        for (int i = 0; i < slipItem.listSlipItemOptions.Count; i++)
                        {
                            // After RemoveAt, the next element moves into index i, so i is stepped
                            // back to check it as well; without that step, the second of two
                            // adjacent alteration lines would be skipped.
                            if (slipItem.listSlipItemOptions[i].IsAlteration == true)
                            {
                                slipItem.listSlipItemOptions.RemoveAt(i);
                                i--;
                            }
                        }
                        // Subtotal is rebuilt from the non-alteration part and SubtotalAL is
                        // zeroed, so the loop below re-adds only the new alteration prices.
                        slipItem.Subtotal = slipItem.SubtotalButAL;
                        slipItem.SubtotalAL = 0;

                        // add new alteration charges
                        foreach (Model.AlterationOption gia in dlg.GridAlterationOptions)
                        {

                            Model.SlipItemOption sio = new Model.SlipItemOption();
                            sio.InvoiceItemID = currentSLipItemGUid;
                            sio.UpchargeGroupCode = "SU";
                            sio.Description = gia.Description;
                            sio.ItemOptionID = gia.OptionID;
                            sio.Comment = gia.Comment;
                            sio.IsStarch = false;
                            sio.IsAlteration = true;
                            sio.UnitPiece = 0;
                            sio.UnitPrice = gia.UnitPrice;
                            sio.Quantity = gia.Quantity;
                            sio.CreateDate = DateTime.Now;
                            sio.CreateEmpID = Common.SettingInfo.EmployeeID;
                            sio.isFuturePrice = gia.IsFuturePrice;
                            sio.Pieces = 0;
                            sio.Subtotal = gia.Price;

                            slipItem.listSlipItemOptions.Insert(unchargeSection, sio);
                            unchargeSection++;

                            // Here the A prefix is added to any code of at most one character.
                            // After the first option the code is longer, so this happens at most
                            // once per call.
                            if (slipItem.ItemCode.Length <= 1)
                                slipItem.ItemCode = "A" + slipItem.ItemCode;

                            // Totals, discount, tax, FinalPrice and ALAmount are then updated per
                            // option exactly as in the append branch above.
                            slipItem.Subtotal = slipItem.Subtotal + sio.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + sio.Subtotal;


                            slipItem.listAlterationItemOptions = new List<Model.AlterationOption>();
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;
                            decimal disRate = customer.DiscountAL * 0.01m;
                            decimal discounttemp2;
                            discounttemp2 = disRate * sio.Subtotal;
                            discounttemp2 = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discounttemp2, 2));
                            if (Common.Options.Rounding == 1)
                            {
                                discounttemp2 = treatRounding(discounttemp2);
                            }
                            slipItem.Discount = slipItem.Discount + discounttemp2;
                            decimal taxRate = getTaxRateForAlter(slipItem.ItemDescription);
                            slipItem.Tax = slipItem.SubtotalAL * taxRate;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            slipItem.Comment = taxRate.ToString();

                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);

                            slipItem.ALAmount = slipItem.SubtotalAL - (disRate * slipItem.SubtotalAL);
                        }
                    }
                }
                // These run after every dialog outcome, including a cancel, so the invoice grid is
                // redrawn from slipItems and resetCount runs each time.
                reOrganizeInVoiceGrid();
                resetCount();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
            }
        }
        private void btnAlterationWithService_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Picks the item the same way as btnAlterationWithService_Click_New and follows
                // the same repricing path, with the differences noted below.
                Model.SlipItem slipItem;
                if (Page_intCurrentGridIndex == (slipItems.Count - 1))
                {
                    slipItem = slipItems.LastOrDefault();
                }
                else
                {
                    slipItem = slipItems[dgInvoice.SelectedIndex];
                }
                var dlg = new dlgAlteration();
                // AlterOnly starts false here and is read back after the dialog closes.
                dlg.AlterOnly = false;

                // For group 4, the dialog and the catalog lookup use the ItemID minus 90000; other
                // groups use the ItemID unchanged.
                if (Page_intCurrentGroup == 4)
                {
                    dlg.ItemID = slipItem.ItemID - 90000;
                }
                else
                {
                    dlg.ItemID = slipItem.ItemID;
                }

                dlg.ConnectionString = connectionString;
                dlg.ItemName = slipItem.ItemDescription;

                Model.Item item = items.Find(x => x.ItemID == dlg.ItemID);
                // A missing catalog entry leaves the image path unset instead of failing.
                if (item != null)
                {
                    dlg.ItemImagePath = item.ImagePath;
                }
                dlg.BoDcTogether = true;
                dlg.StrDcPrice = (slipItem.Subtotal).ToString();
                dlg.totalPieces = slipItem.Quantity;
                if (slipItem.listAlterationItemOptions != null)
                    dlg.GridAlterationOptions = slipItem.listAlterationItemOptions;
                dlg.ShowDialog();

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    slipItem.IsFuturePrice = dlg.IsAlterFuturePrice;
                    if (dlg.IsAlterFuturePrice)
                        slip.InvoiceStatusCode = 1;

                    // As in btnAlterationWithService_Click_New, the discount from the current
                    // alteration lines is removed before those lines are replaced.
                    slipItem.Discount = slipItem.Discount - slipItem.listSlipItemOptions.Where(o => o.IsAlteration == true).Sum(o => getRemovedAlterationDiscount(o.Subtotal));
                    if (slipItem.listSlipItemOptions.Count == 0)
                    {
                        // When the dialog reports alteration only and the item has no options yet,
                        // every amount on the item is zeroed first, so its subtotal, discount, tax
                        // and FinalPrice then come from the alteration lines alone.
                        if (dlg.AlterOnly)
                        {
                            slipItem.FinalPrice = 0;
                            slipItem.Payment = 0;
                            slipItem.Discount = 0;
                            slipItem.Tax = 0;
                            slipItem.Env = 0;
                            slipItem.Subtotal = 0;
                            slipItem.SubtotalAL = 0;
                            slipItem.SubtotalButAL = 0;
                        }

                        // Each chosen option becomes an alteration SlipItemOption with group code
                        // SU and is priced into the item as described for
                        // btnAlterationWithService_Click_New.
                        foreach (Model.AlterationOption gia in dlg.GridAlterationOptions)
                        {
                            Model.SlipItemOption sio = new Model.SlipItemOption();
                            sio.InvoiceItemID = currentSLipItemGUid;
                            sio.UpchargeGroupCode = "SU";
                            sio.Description = gia.Description;
                            sio.ItemOptionID = gia.OptionID;
                            sio.Comment = gia.Comment;
                            sio.IsStarch = false;
                            sio.IsAlteration = true;
                            sio.UnitPiece = 0;
                            sio.UnitPrice = gia.UnitPrice;
                            sio.Quantity = gia.Quantity;
                            sio.CreateDate = DateTime.Now;
                            sio.CreateEmpID = Common.SettingInfo.EmployeeID;
                            sio.Pieces = 0;
                            sio.Subtotal = gia.Price;
                            sio.isFuturePrice = gia.IsFuturePrice;
                            slipItem.listSlipItemOptions.Add(sio);

                            if (slipItem.ItemCode.Length == 1 && slipItem.ItemCode.Substring(0, 1) != "A")
                                slipItem.ItemCode = "A" + slipItem.ItemCode;
                            slipItem.listAlterationItemOptions = new List<Model.AlterationOption>();
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;

                            slipItem.Subtotal = slipItem.Subtotal + sio.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + sio.Subtotal;


                            decimal disRate = customer.DiscountAL * 0.01m;
                            decimal discounttemp2;
                            discounttemp2 = disRate * sio.Subtotal;
                            discounttemp2 = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discounttemp2, 2));
                            if (Common.Options.Rounding == 1)
                            {
                                discounttemp2 = treatRounding(discounttemp2);
                            }
                            slipItem.Discount = slipItem.Discount + discounttemp2;
                            decimal taxRate = getTaxRateForAlter(slipItem.ItemDescription);
                            slipItem.Tax = slipItem.SubtotalAL * taxRate;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            slipItem.Comment = taxRate.ToString();

                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);

                            slipItem.ALAmount = slipItem.SubtotalAL - (disRate * slipItem.SubtotalAL);
                        }
                    }
                    else
                    {
                        // This branch removes the old alteration lines, restores Subtotal to
                        // SubtotalButAL and inserts the new lines at the front, matching the first
                        // alteration handler.
                        int unchargeSection = 0;

                        // remove previous alteration charges
                        for (int i = 0; i < slipItem.listSlipItemOptions.Count; i++)
                        {
                            if (slipItem.listSlipItemOptions[i].IsAlteration == true)
                            {
                                slipItem.listSlipItemOptions.RemoveAt(i);
                                i--;
                            }
                        }
                        slipItem.Subtotal = slipItem.SubtotalButAL;
                        slipItem.SubtotalAL = 0;

                        // add new alteration charges
                        foreach (Model.AlterationOption gia in dlg.GridAlterationOptions)
                        {

                            Model.SlipItemOption sio = new Model.SlipItemOption();
                            sio.InvoiceItemID = currentSLipItemGUid;
                            sio.UpchargeGroupCode = "SU";
                            sio.Description = gia.Description;
                            sio.ItemOptionID = gia.OptionID;
                            sio.Comment = gia.Comment;
                            sio.IsStarch = false;
                            sio.IsAlteration = true;
                            sio.UnitPiece = 0;
                            sio.UnitPrice = gia.UnitPrice;
                            sio.Quantity = gia.Quantity;
                            sio.CreateDate = DateTime.Now;
                            sio.CreateEmpID = Common.SettingInfo.EmployeeID;
                            sio.isFuturePrice = gia.IsFuturePrice;
                            sio.Pieces = 0;
                            sio.Subtotal = gia.Price;

                            slipItem.listSlipItemOptions.Insert(unchargeSection, sio);
                            unchargeSection++;

                            // This prefix check looks at length only, as in the insert branch of
                            // btnAlterationWithService_Click_New.
                            if (slipItem.ItemCode.Length <= 1)
                                slipItem.ItemCode = "A" + slipItem.ItemCode;

                            slipItem.Subtotal = slipItem.Subtotal + sio.Subtotal;
                            slipItem.SubtotalButAL = slipItem.SubtotalButAL;
                            slipItem.SubtotalAL = slipItem.SubtotalAL + sio.Subtotal;


                            slipItem.listAlterationItemOptions = new List<Model.AlterationOption>();
                            slipItem.listAlterationItemOptions = dlg.GridAlterationOptions;
                            decimal disRate = customer.DiscountAL * 0.01m;
                            decimal discounttemp2;
                            discounttemp2 = disRate * sio.Subtotal;
                            discounttemp2 = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discounttemp2, 2));
                            if (Common.Options.Rounding == 1)
                            {
                                discounttemp2 = treatRounding(discounttemp2);
                            }
                            slipItem.Discount = slipItem.Discount + discounttemp2;
                            decimal taxRate = getTaxRateForAlter(slipItem.ItemDescription);
                            slipItem.Tax = slipItem.SubtotalAL * taxRate;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            slipItem.Comment = taxRate.ToString();

                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                            slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                            slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);

                            slipItem.ALAmount = slipItem.SubtotalAL - (disRate * slipItem.SubtotalAL);
                        }
                    }
                }
                // The grid refresh and count reset run whether or not the dialog returned OK.
                reOrganizeInVoiceGrid();
                resetCount();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnAlterationWithService_Click : " + ex.Message.ToString());
            }
        }

        private void btnClearAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns the screen to group 1 and merge mode, with no current invoice row and
                // the alteration button disabled.
                Page_intCurrentGroup = 1;

                // Raising the Click routed event on btnDC runs its click handlers as if the user
                // had pressed it, before the toggle states below are set.
                btnDC.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                reorganizeToggleButton(1);
                Page_intMergeOrSeperate = 0;
                btnMerge.IsChecked = true;
                Page_intCurrentGridIndex = -1;
                btnAlterationWithService.IsEnabled = false;
                // Every per-category piece counter is zeroed for the new slip.
                Page_intLaundryPcs = 0;
                Page_intShirtPcs = 0;
                Page_intBoxPcs = 0;
                Page_intHHPcs = 0;
                Page_intDryCleaningPcs = 0;
                Page_intAlterationPcs = 0;
                Page_intHouseHoldPcs = 0;
                Page_intOthersPcs = 0;

                // A new slip GUID and a fresh Slip object replace the previous ones; of the old
                // state, only the customer ID is set on the new slip.
                slipGuid = Guid.NewGuid();
                resetTotalLabels();
                slip = new Model.Slip();

                //--Customer information
                slip.CustomerID = Page_customerID;



                // In edit mode the stored invoice is loaded after the new slip exists. The
                // defaults set below come after that call, so Balance, IsStorage, AccountBalance,
                // IsTextService and Upcharge end up with these values whatever the call did.
                if (Page_boEditMode)
                {
                    getInvoiceInfoFromDB(Page_intInvoicePID);
                }

                //--Invoice information
                slip.Balance = 0;
                slip.IsStorage = false;
                slip.AccountBalance = 0;
                slip.IsTextService = false;
                slip.Upcharge = 0;


                //--Slip items clear--------
                slipItems.Clear();
                // The item, option and grid collections are emptied last.
                slipItemOptions.Clear();
                gridItems.Clear();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - btnClearAll_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnClearAll_Click : " + ex.Message.ToString());
            }
        }

        private string getPickupDate_OLD()
        {
            // The due date is today plus dueDay days and is stored in the dtDue field. Its time of
            // day is then replaced by the configured due time, using a separate time setting when
            // that day is a Saturday.
            dtDue = DateTime.Now.AddDays(Common.SettingInfo.dueDay);

            DayOfWeek dow = dtDue.DayOfWeek;
            try
            {
                if (dow == DayOfWeek.Saturday)
                {
                    // The date text and the time setting are joined and parsed. If the result does
                    // not parse, the error is logged and shown, and dtDue keeps the current time
                    // of day.
                    dtDue = DateTime.Parse(dtDue.ToShortDateString() + " " + Common.SettingInfo.dueDayTime_Sat);
                }
                else
                {
                    dtDue = DateTime.Parse(dtDue.ToShortDateString() + " " + Common.SettingInfo.dueDayTime);
                }
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - getPickupDate_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getPickupDate_OLD : " + ex.Message.ToString());
            }

            // Returns the abbreviated day name followed by the general date and long time, both in
            // the current culture.
            return string.Format("{0:ddd}", dtDue) + " " + string.Format("{0:G}", dtDue);
        }

        private string getPickupDate()
        {
            // Uses the same format as getPickupDate_OLD but reads Page_DueDateTime and does not
            // change it.
            return string.Format("{0:ddd}", Page_DueDateTime) + " " + string.Format("{0:G}", Page_DueDateTime);
        }

        private string getPickupDateElite()
        {
            string dueTime;
            string strDue = "";

            // The 12-hour hour is taken as two digits and a leading zero is dropped, so 09 becomes
            // 9 while 12 stays 12.
            dueTime = string.Format("{0:hh}", Page_DueDateTime);
            if (dueTime.Substring(0, 1) == "0")
            {
                dueTime = dueTime.Substring(1);
            }

            // The text is the upper-case abbreviated day, the hour without minutes joined to the
            // culture's AM/PM designator, and the date as MM/dd/yy.
            if (string.Format("{0:mm}", Page_DueDateTime) == "00")
            {
                strDue = string.Format("{0:ddd}", Page_DueDateTime).ToUpper() + " " + dueTime + string.Format("{0:tt}", Page_DueDateTime) + " " + Page_DueDateTime.ToString("MM/dd/yy");
            }
            else
            {
                strDue = string.Format("{0:ddd}", Page_DueDateTime).ToUpper() + " " + dueTime + string.Format("{0:tt}", Page_DueDateTime) + " " + Page_DueDateTime.ToString("MM/dd/yy");
            }

            // boSameDayService is set as a side effect, true only when the due date is today, by
            // comparing the short date text of both dates.
            if (Page_DueDateTime.ToShortDateString() == DateTime.Today.ToShortDateString())
            {
                boSameDayService = true;
            }
            else
            {
                boSameDayService = false;
            }

            return strDue;
        }

        private void checkEnvironmetalCharge()
        {
            // EnvOption 0 turns the charge off. Of the other values only 90 is handled here; any
            // other value does nothing.
            if (Common.Options.EnvOption == 0)
                return;

            var sli = new List<Model.SlipItem>();


            if (Common.Options.EnvOption == 90)
            {
                
                // The base is the SubtotalButAL of every item except charge lines, matched on the
                // description in any case, so the charge line is left out of its own base.
                decimal SubtotalButAL = 0;
                for (int i = 0; i < slipItems.Count; i++)
                {

                    if (!slipItems[i].ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE"))
                        SubtotalButAL += slipItems[i].SubtotalButAL;
                }

                // With no base amount the method returns before touching any existing charge line
                // or refreshing the grid, so an earlier charge keeps its amount.
                if (SubtotalButAL == 0)
                {
                    return;
                }


                sli = slipItems.Where(slipItem => slipItem.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE")).ToList<Model.SlipItem>();

                // Only the first existing charge line is updated in place. Its amount is dEnvRate
                // percent of the base, so a base of 50.00 at a rate of 3 gives 1.50, and its
                // FinalPrice keeps the line's current discount and tax.
                if (sli.Count > 0)
                {
                    sli[0].SubtotalButAL = SubtotalButAL * Convert.ToDecimal(Common.Options.dEnvRate * 0.01);
                    sli[0].Subtotal = sli[0].SubtotalButAL;
                    sli[0].FinalPrice = Math.Round(sli[0].Subtotal - sli[0].Discount + sli[0].Tax, 2);
                    sli[0].UnitPrice = sli[0].Subtotal;
                }

                else
                {
                    // Otherwise a new charge line is appended with zero quantity, pieces, discount
                    // and tax. It is numbered after the last item and tagged with the current
                    // group and merge setting.
                    Model.SlipItem slipItem = new Model.SlipItem();
                    slipItem.ID = Guid.NewGuid();
                    slipItem.SerialNo = slipItems.Count + 1;
                    slipItem.ItemID = 9999991;
                    slipItem.ItemDescription = "Environmental Charge";
                    slipItem.listSlipItemOptions = new List<Model.SlipItemOption>();
                    slipItem.Quantity = 0;
                    slipItem.Pieces = 0;
                    slipItem.UnitPieces = 0;
                    slipItem.Subtotal = SubtotalButAL * Convert.ToDecimal(Common.Options.dEnvRate * 0.01);
                    slipItem.SubtotalButAL = slipItem.Subtotal;
                    slipItem.SubtotalAL = 0;
                    slipItem.Discount = 0;
                    slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                    slipItem.Tax = 0;
                    slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                    slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                    slipItem.UnitPrice = slipItem.Subtotal;
                    slipItem.IsFuturePrice = false;
                    slipItem.IsPictureTaken = false;
                    slipItem.IsSplit = false;
                    // Converting a null string gives DateTime.MinValue, so both dates are left at
                    // the minimum value.
                    slipItem.PickupDate = Convert.ToDateTime((string)null);
                    slipItem.EditDate = Convert.ToDateTime((string)null);
                    slipItem.CreateDate = DateTime.Now;
                    slipItem.CreateEmpID = Common.SettingInfo.EmployeeID;
                    slipItem.GroupID = Page_intCurrentGroup;
                    slipItem.ItemCode = getCurrentGroupCode(Page_intCurrentGroup);
                    slipItem.intButtonIndex = -1;
                    if (Page_intMergeOrSeperate == 1)
                        slipItem.IsSeperate = true;
                    else
                        slipItem.IsSeperate = false;

                    slipItems.Add(slipItem);
                }
                // The invoice grid is refreshed after either the update or the insert.
                reOrganizeInVoiceGrid();
            }
        }

        private decimal getRemovedAlterationDiscount(decimal subtotal)
        {
            // Uses the same formula as the alteration repricing loops: DiscountAL percent of the
            // subtotal, rounded to two places, then treatRounding when Rounding is 1. Subtracting
            // the result therefore undoes the discount those loops added for a line of that
            // subtotal.
            decimal discount = Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(customer.DiscountAL * 0.01m * subtotal, 2));
            if (Common.Options.Rounding == 1)
                discount = treatRounding(discount);
            return discount;
        }

        private void collectDCAmount()
        {
            // The total is reset first so that repeated calls do not add up; it then sums the
            // SubtotalButAL of items with a positive DCAmount.
            DryCleanTotalAmtForDiscount = 0;
            foreach (Model.SlipItem slipItem in slipItems)
            {
                bool boLeather = false;
                // An item with any option whose description contains LEATHER, in any case, is left
                // out. For example, two items of 10.00 and 15.00, both with DCAmount above 0 and
                // the second with a leather option, give 10.00.
                if (slipItem.listSlipItemOptions.Count > 0)
                {
                    foreach (Model.SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                    {
                        if (slipItemOption.Description.ToUpper().Contains("LEATHER"))
                        {
                            boLeather = true;
                            break;
                        }
                    }
                }
                if (boLeather == false && slipItem.DCAmount > 0)
                {
                    DryCleanTotalAmtForDiscount = DryCleanTotalAmtForDiscount + slipItem.SubtotalButAL;
                }
            }
        }
    }
}
