/*
 * Handles the drop-off screen's per-line and whole-ticket actions for the ticket held in
 * slipItems, with each action working on the row selected in dgInvoice. The actions mark a line as
 * no charge, open the discount and total discount panels, toggle the storage and delivery flags on
 * slip, apply starch choices, and apply dollar or percent discounts to the line's non-alteration
 * and alteration amounts. Three actions print quick drop, pickup slip or name tag receipts as raw
 * escape strings and then switch to DropSearch. Page_NumberPadForWHAT records which field the
 * shared number pad feeds (21, 22 or 23 for the discount boxes). Every line edit follows the same
 * order: change the slipItems entry, call reOrganizeInVoiceGrid, then reselect the saved row and
 * scroll it into view. Totals keep Subtotal = SubtotalButAL + SubtotalAL and FinalPrice = Subtotal
 * - Discount + Tax + Env.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MainModule;
using MainModule.Common;
using MainModule.Model;
using System.Drawing.Printing;
using Microsoft.Reporting.WinForms;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Resources;
using System.Security.Policy;
using System.Management;
using System.Management.Instrumentation;
using System.Windows.Media.Animation;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// DropOffRoyal.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropOffRoyal: UserControl
    {
        /// <summary>
        /// Zeroes the non-alteration amount of the selected line and keeps its alteration amount,
        /// so a line of 12.00 + 4.00 alterations ends with a Subtotal of 4.00. The marker text is
        /// appended on every call, so calling twice adds it twice.
        /// </summary>
        private void NoCharge()
        {
            // A selection of -1 means no row is chosen, and every slipItems index below would
            // throw.
            if (dgInvoice.SelectedIndex < 0)
                return;

            int idx = 0;

            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription + " *NO CHARGE*";

            // The row index is saved because the selection is set again after the grid call.
            idx = dgInvoice.SelectedIndex;

            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = 0.00M;
            slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalAL + slipItems[dgInvoice.SelectedIndex].SubtotalButAL;

            // Discount, tax and the other totals are left to reCalculateDiscountTaxEnv, which runs
            // after Subtotal has its new value.
            reCalculateDiscountTaxEnv(slipItems[dgInvoice.SelectedIndex]);

            reOrganizeInVoiceGrid();

            dgInvoice.SelectedIndex = idx;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));

            // Points the number pad at target 1 once the line has been zeroed.
            Page_NumberPadForWHAT = 1;
        }

        /// <summary>
        /// Swaps the action panel for the line discount panel and aims the number pad at txtItemDC
        /// (target 21). A row must be selected: with SelectedIndex -1 the slipItems indexer throws.
        /// </summary>
        private void Discount()
        {
            // The same off-screen margin and Hidden state are used by every handler here that
            // closes grdWF.
            grdWF.Margin = new Thickness(323, 1040, 0, -544);
            grdWF.Visibility = Visibility.Hidden;

            grdDiscount.Margin = new Thickness(390, -310, 0, 0);
            grdDiscount.Visibility = Visibility.Visible;
            btnP.IsEnabled = true;
            lblInputCount.Content = "";
            Page_NumberPadForWHAT = 21;

            // The alteration discount part is shown only when the selected line has at least one
            // option flagged IsAlteration.
            if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.IsAlteration == true) == null)
                grdAlteration.Visibility = Visibility.Hidden;
            else
                grdAlteration.Visibility = Visibility.Visible;

        }

        private void Coupon()
        {
            grdWF.Margin = new Thickness(323, 1040, 0, -544);
            grdWF.Visibility = Visibility.Hidden;
              
            // Opens the coupon dialog modally, so this method does not return until the dialog
            // closes.
            dlgCoupon dlgCoupon = new dlgCoupon();
            dlgCoupon.ShowDialog();
        }

        /// <summary>
        /// Toggles storage on the ticket, keeping Page_Storage, slip.IsStorage and the "STORAGE"
        /// prefix on the order note in step.
        /// </summary>
        private void Storage()
        {
            if (Page_Storage == true)
            {
                Page_Storage = false;
                slip.IsStorage = false;
                // Replace removes every "STORAGE" in the note, including any that other code put
                // there.
                lblOrderNote.Content = lblOrderNote.Content.ToString().Replace("STORAGE", "");
            }
            else
            {
                Page_Storage = true;
                slip.IsStorage = true;
                lblOrderNote.Content = "STORAGE" + lblOrderNote.Content.ToString();
                // Turning storage on moves the due date to one year from now. Turning it off
                // leaves DueDate as it is.
                slip.DueDate = System.DateTime.Now.AddYears(1);
            }
        }

        /// <summary>
        /// Works like Storage with boDelivery, slip.IsDelivery and a "DELIVERY" note prefix, but it
        /// does not touch the due date.
        /// </summary>
        private void Delivery()
        {
            if (boDelivery == true)
            {
                boDelivery = false;
                slip.IsDelivery = false;
                lblOrderNote.Content = lblOrderNote.Content.ToString().Replace("DELIVERY", "");
            }
            else
            {
                boDelivery = true;
                slip.IsDelivery = true;
                lblOrderNote.Content = "DELIVERY" + lblOrderNote.Content.ToString();
            }
        }

        /// <summary>
        /// Builds a quick drop receipt, saves the invoice, prints the receipt NoOfQuickCopies
        /// times, and then goes to DropSearch.
        /// </summary>
        private void QuickDrop()
        {
            try
            {
                System.DateTime now = System.DateTime.Now;

                string s = "";
                // The same invoice number is printed as text and as a barcode.
                Page_invoiceNo = getInvoiceNo();

                // Each line starts with escape codes for alignment and character size, and
                // escClear resets the printer's formatting before the next block.
                s = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
                s = s + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                s = s + now.ToString(MainModule.Common.GeneralFormat.dateTimeFormatStandard);
                s = s + "\n\n";
                s = s + RawPrinterHelper.escBigCharOn + "* QUCIK DROP * \n\n";

                //get condensed Customer name with last name first and comma
                string customerLFG = Common.GlobalModules.UppercaseWords(customer.LastName + ", " + customer.FirstName);

                s = s + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn + customerLFG;
                s = s + "\n";
                s = s + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
                s = s + "\n\n";

                s = s + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString(); // 같은 값
                s = s + "\n";
                // The barcode is framed by escBarcodeBegin and escBarcodeEnd, with its height set
                // first.
                s = s + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + Page_invoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                s = s + "\n";
                s = s + "\n==========================================";

                string s2 = "";
                s2 = s2 + "\n\n\n";
                s2 = s2 + RawPrinterHelper.escClear + "------------------------------------------";
                s2 = s2 + "\n";
                s2 = s2 + "\n";

                string s7 = "";
                // Delivery is compared as the string "True", so any other value, null included,
                // leaves the delivery block out.
                if (customer.Delivery == "True")
                {
                    s7 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn 
                        + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address  + "\n";
                    s2 = s2 + s7;
                }

                s2 = s2 + "\n\n\n";
                // The cut command comes after the blank feed lines so the paper is cut below the
                // printed text.
                s2 = s2 + RawPrinterHelper.escCutPaperAfterFeed;
                s2 = s2 + "\n";

                string sAppend = s + "\n" + s2 + "\n";

                // The flag is set before saveInvoice runs.
                bPressedQuickDrop = true;

                // The invoice is saved before any copy prints, so an exception in saveInvoice
                // skips printing and goes to the catch.
                saveInvoice();

                // QuickCopy Print
                for (int i = 0; i < Common.Options.NoOfQuickCopies; i++)
                {
                    // With NoOfQuickCopies at zero or below, the loop prints nothing.
                    RawPrinterHelper.PrintString(PrinterName, sAppend);
                }
            }
            catch (Exception r)
            {
                // The error is written to the log file and also shown to the user. Execution then
                // falls through to the window jump.
                Common.GlobalModules.writeMessageToFile("dlgQuickDrop -btnPrint_Click() : " + r.Message.ToString());
                MessageBox.Show("dlgQuickDrop -btnPrint_Click() : " + r.Message.ToString());
            }

            // Runs after both success and a caught error, so the screen always switches to
            // DropSearch.
            MainModule.Common.GlobalModules.JumpToWindow<Drop.DropSearch>(this);
        }


        /// <summary>
        /// Prints a pickup slip with the current date and time, the customer's name, phone and
        /// address, and a blank comment area to the invoice printer, then switches to DropSearch.
        /// </summary>
        private void PickupSlip()
        {
            string s = "";

            s = s + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "* PICKUP SLIP *\n";
            // Uses the current culture: ddd gives the abbreviated day name (upper-cased here), d
            // the short date and T the long time. DateTime.Now is read three separate times.
            s = s + RawPrinterHelper.escClear + RawPrinterHelper.escRight + string.Format("{0:ddd}", System.DateTime.Now).ToUpper() + " " + string.Format("{0:d}", System.DateTime.Now) + " " + string.Format("{0:T}", System.DateTime.Now) + "\n";
            s = s + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + customer.LastName + ", " + customer.FirstName + "\n";
            s = s + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n";
            s = s + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn + customer.Address + " " + customer.Address2 + "\n";
            s = s + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Comment : " + "\n\n\n";

            s = s + RawPrinterHelper.escCutPaperAfterFeed + "\n\n";

            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, s);

            MainModule.Common.GlobalModules.JumpToWindow<Drop.DropSearch   >(this);

        }

        /// <summary>
        /// Prints a name tag with name, phone and full address to the invoice printer, then
        /// switches to DropSearch.
        /// </summary>
        private void NameTag()
        {
            string s = "";

            s = s + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + customer.LastName + ", " + customer.FirstName + "\n\n";
            // escEmpOn sets emphasis for the phone number. It is never turned off, so the address
            // lines print the same way.
            s = s + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n\n";
            s = s + customer.Address + " " + customer.Address2 + "\n";
            s = s + customer.City + ", " + customer.State + " " + customer.Zipcode;
            s = s + "\n\n\n\n";

            s = s + RawPrinterHelper.escCutPaperAfterFeed + "\n\n";

            RawPrinterHelper.PrintString(Common.SettingInfo.InvoicePrinterName, s);

            MainModule.Common.GlobalModules.JumpToWindow<Drop.DropSearch>(this);
        }
        #region Starch
        /// <summary>
        /// Opens the starch dialog for the selected line, starting from the line's current setting,
        /// and writes the choice back to option 0. It only acts when ItemCode contains 'L' (the
        /// LINQ Contains over the string's characters).
        /// </summary>
        private void btnStarch_Click(object sender, RoutedEventArgs e)
        {
            if (dgInvoice.SelectedIndex < 0 || !( slipItems[dgInvoice.SelectedIndex].ItemCode.Contains('L')))
                return;

            int idx = 0;

            idx = dgInvoice.SelectedIndex;
            string initSelectedIndex = "";
            // The dialog code has two characters: the first is 1 when the description mentions
            // BOX, else 0. The second is the starch level 0 to 4. For example, "Box Light Starch"
            // gives "11".
            if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("BOX"))
                initSelectedIndex = "1";
            else
                initSelectedIndex = "0";
            // Checks run in this order, so the first keyword found wins. "NO STARCH" is tested
            // first, and a description with none of the keywords falls back to level 0.
            if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                initSelectedIndex = initSelectedIndex + "0";
            else if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT"))
                initSelectedIndex = initSelectedIndex + "1";
            else if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM"))
                initSelectedIndex = initSelectedIndex + "2";
            else if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY"))
                initSelectedIndex = initSelectedIndex + "3";
            else if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("EXT"))
                initSelectedIndex = initSelectedIndex + "4";
            else
                initSelectedIndex = initSelectedIndex + "0";

            // The code that comes back from the dialog drives both the new description and the
            // option ID, so those two always stay matched.
            initSelectedIndex = this.popUpStarchDialog(initSelectedIndex);
            
            // Option 0 must exist. On an empty option list the indexer throws, and this handler
            // does not catch it.
            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = this.getStarchBoxDesc(initSelectedIndex);
            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].ItemOptionID = this.getStarchID(initSelectedIndex);

            reOrganizeInVoiceGrid();

            dgInvoice.SelectedIndex = idx;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
        }

        private void btnBox_Click(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Sets option 0 of an 'L' line to heavy starch by description only. The ItemOptionID is
        /// not changed. The other starch buttons below work the same way.
        /// </summary>
        private void btnHeavy_Click(object sender, RoutedEventArgs e)
        {
            if (dgInvoice.SelectedIndex < 0)
                return;

            int idx = 0;

            if (slipItems[dgInvoice.SelectedIndex].ItemCode.Contains('L'))
                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = "Heavy Starch";

            idx = dgInvoice.SelectedIndex;

            // The grid call runs even when the line is not an 'L' line and nothing changed.
            reOrganizeInVoiceGrid();

            dgInvoice.SelectedIndex = idx;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
        }

        private void btnMedium_Click(object sender, RoutedEventArgs e)
        {
            if (dgInvoice.SelectedIndex < 0)
                return;

            int idx = 0;

            if (slipItems[dgInvoice.SelectedIndex].ItemCode.Contains('L'))
                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = "Medium Starch";

            idx = dgInvoice.SelectedIndex;

            reOrganizeInVoiceGrid();

            dgInvoice.SelectedIndex = idx;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
        }

        private void btnLight_Click(object sender, RoutedEventArgs e)
        {
            if (dgInvoice.SelectedIndex < 0)
                return;

            int idx = 0;

            if (slipItems[dgInvoice.SelectedIndex].ItemCode.Contains('L'))
            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = "Light Starch";

            idx = dgInvoice.SelectedIndex;

            reOrganizeInVoiceGrid();

            dgInvoice.SelectedIndex = idx;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
        }

        private void btnNoStarch_Click(object sender, RoutedEventArgs e)
        {
            if (dgInvoice.SelectedIndex < 0)
                return;

            int idx = 0;

            if (slipItems[dgInvoice.SelectedIndex].ItemCode.Contains('L'))
            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = "No Starch";

            idx = dgInvoice.SelectedIndex;

            reOrganizeInVoiceGrid();

            dgInvoice.SelectedIndex = idx;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
        }
        #endregion Starch

        #region Discount
        /// <summary>
        /// Empties the line discount box and the input count label.
        /// </summary>
        private void btnDiscountClear_Click(object sender, RoutedEventArgs e)
        {
            txtItemDC.Text = "";
            lblInputCount.Content = "";
        }

        private void btnDiscountALClear_Click(object sender, RoutedEventArgs e)
        {
            txtItemALDC.Text = "";
            lblInputCount.Content = "";
        }

        /// <summary>
        /// Moves the discount panel off screen, clears both discount boxes, and turns off number
        /// pad input and the P button.
        /// </summary>
        private void btnDiscountCancel_Click(object sender, RoutedEventArgs e)
        {
            grdDiscount.Margin = new Thickness(1088, 298, -463, 0);
            grdDiscount.Visibility = Visibility.Hidden;

            txtItemDC.Text = "";
            txtItemALDC.Text = "";
            Page_NumberPadForWHAT = 0;
            lblInputCount.Content = "";
            btnP.IsEnabled = false;
  
        }

        /// <summary>
        /// Applies a fixed dollar discount to the selected line's non-alteration amount. Any
        /// earlier discount is replaced, not added to. Convert.ToDecimal throws on text that is not
        /// a number, and the catch reports it.
        /// </summary>
        private void btnItemDCDollar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int idx = dgInvoice.SelectedIndex;

                decimal dc = Convert.ToDecimal(txtItemDC.Text);

                // A line carries at most one discount option, found by the "DC" upcharge group
                // code. When it is missing, a new one is created and added at the end of the
                // options.
                SlipItemOption dcOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.UpchargeGroupCode == "DC");

                // Adds back the existing discount to get the pre-discount amount. With
                // SubtotalButAL 15.00 and an existing option at -5.00, originSubTotal is 20.00.
                decimal originSubTotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL - (dcOption == null ? 0.00M : dcOption.Subtotal);

                if (dcOption == null)
                {
                    dcOption = new SlipItemOption();
                    dcOption.InvoiceItemID = currentSLipItemGUid;
                    dcOption.UpchargeGroupCode = "DC";
                    // For a first discount of 5 on 20.00 the description reads "D/C $5 (
                    // 15.00=20.00-5.00)".
                    dcOption.Description = "D/C $" + txtItemDC.Text + " ( " + (originSubTotal-dc).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "=" + originSubTotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "-" + dc.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")";
                    dcOption.ItemOptionID = -1;
                    dcOption.Comment = "Discount";
                    dcOption.IsStarch = false;
                    dcOption.IsAlteration = false;

                    dcOption.UnitPiece = 1;
                    dcOption.UnitPrice = dc;
                    dcOption.CreateDate = System.DateTime.Now;
                    dcOption.CreateEmpID = Common.SettingInfo.EmployeeID;
                    dcOption.isFuturePrice = false;

                    dcOption.Quantity = 1;
                    dcOption.Pieces = 1;
                    // The option's Subtotal is the negative of the discount, which is what the
                    // originSubTotal step above adds back on a later call.
                    dcOption.Subtotal = dc * decimal.MinusOne;

                    // Adding at the end keeps the option at index 0 in place.
                    // The starch handlers read and write listSlipItemOptions[0].
                    slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Add(dcOption);
                    // On a first discount the option's Subtotal was 0 before, so SubtotalButAL -
                    // dc gives the same result as originSubTotal - dc.
                    slipItems[dgInvoice.SelectedIndex].SubtotalButAL = slipItems[dgInvoice.SelectedIndex].SubtotalButAL - dc;
                    slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL + slipItems[dgInvoice.SelectedIndex].SubtotalAL;
                    slipItems[dgInvoice.SelectedIndex].FinalPrice = slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].Discount + slipItems[dgInvoice.SelectedIndex].Tax + slipItems[dgInvoice.SelectedIndex].Env;
                }
                else
                {
                    dcOption.Description = "Discount $" + dc.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    dcOption.CreateDate = System.DateTime.Now;
                    dcOption.CreateEmpID = Common.SettingInfo.EmployeeID;

                    dcOption.Subtotal = dc * decimal.MinusOne;

                    // Starting from the restored amount keeps the discounts from stacking:
                    // entering 3 after 5 on a 20.00 line gives 17.00, not 12.00.
                    slipItems[dgInvoice.SelectedIndex].SubtotalButAL = originSubTotal - dc;
                    slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL + slipItems[dgInvoice.SelectedIndex].SubtotalAL;
                    slipItems[dgInvoice.SelectedIndex].FinalPrice = slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].Discount + slipItems[dgInvoice.SelectedIndex].Tax + slipItems[dgInvoice.SelectedIndex].Env;
                }

                reOrganizeInVoiceGrid();

                dgInvoice.SelectedIndex = idx;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));



                // A successful discount closes the action panel and enables btnCancel. The
                // discount panel itself stays open.
                grdWF.Margin = new Thickness(323, 1040, 0, -544);
                grdWF.Visibility = Visibility.Hidden;
                btnCancel.IsEnabled = true;
            }
            catch (Exception r)
            {
                MessageBox.Show("dropoff - btnItemDCDollar_Click - r - " + r.ToString());
            }
        }

        /// <summary>
        /// Percent form of the line discount. The percent is taken of the pre-discount
        /// non-alteration amount and replaces any earlier discount.
        /// </summary>
        private void btnItemDCPercent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int idx = dgInvoice.SelectedIndex;

                // Input that is not an integer, or is outside 0 to 100, is selected and given
                // focus for retyping, and nothing changes.
                if (Common.GlobalModules.isNumeric(txtItemDC.Text, System.Globalization.NumberStyles.Integer) == false)
                {
                    txtItemDC.SelectAll();
                    txtItemDC.Focus();
                    return;
                }

                // Convert.ToInt16 throws OverflowException past short range, which the catch
                // reports.
                int dcPercent = Convert.ToInt16(txtItemDC.Text);
                if (dcPercent < 0 || dcPercent > 100)
                {
                    txtItemDC.SelectAll();
                    txtItemDC.Focus();
                    return;
                }

                SlipItemOption dcOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.UpchargeGroupCode == "DC");

                decimal originSubTotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL - (dcOption == null ? 0.00M : dcOption.Subtotal);

                // For example, 10% of an originSubTotal of 20.00 gives a realDC of 2.00, leaving
                // SubtotalButAL at 18.00.
                decimal realDC = dcPercent * 0.01M * originSubTotal;

                if (dcOption == null)
                {
                    dcOption = new SlipItemOption();
                    dcOption.InvoiceItemID = currentSLipItemGUid;
                    dcOption.UpchargeGroupCode = "DC";
                    dcOption.Description = "D/C " + txtItemDC.Text + "% ( " + (originSubTotal - realDC).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "=" + originSubTotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "-" + realDC.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " )";
                    dcOption.ItemOptionID = -1;
                    dcOption.Comment = "Discount";
                    dcOption.IsStarch = false;
                    dcOption.IsAlteration = false;

                    dcOption.UnitPiece = 1;
                    dcOption.UnitPrice = realDC;
                    dcOption.CreateDate = System.DateTime.Now;
                    dcOption.CreateEmpID = Common.SettingInfo.EmployeeID;
                    dcOption.isFuturePrice = false;

                    dcOption.Quantity = 1;
                    dcOption.Pieces = 1;
                    dcOption.Subtotal = realDC * decimal.MinusOne;

                    slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Add(dcOption);
                    slipItems[dgInvoice.SelectedIndex].SubtotalButAL = slipItems[dgInvoice.SelectedIndex].SubtotalButAL - realDC;
                    slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL + slipItems[dgInvoice.SelectedIndex].SubtotalAL;
                    slipItems[dgInvoice.SelectedIndex].FinalPrice = slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].Discount + slipItems[dgInvoice.SelectedIndex].Tax + slipItems[dgInvoice.SelectedIndex].Env;
                }
                else
                {
                    dcOption.Description = "Discount " + txtItemDC.Text + "% $" + realDC.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    dcOption.CreateDate = System.DateTime.Now;
                    dcOption.CreateEmpID = Common.SettingInfo.EmployeeID;

                    dcOption.Subtotal = realDC * decimal.MinusOne;

                    // Starting from originSubTotal replaces the old discount: a 10% discount
                    // followed by 20% on 20.00 gives 16.00.
                    slipItems[dgInvoice.SelectedIndex].SubtotalButAL = originSubTotal - realDC;
                    slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL + slipItems[dgInvoice.SelectedIndex].SubtotalAL;
                    slipItems[dgInvoice.SelectedIndex].FinalPrice = slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].Discount + slipItems[dgInvoice.SelectedIndex].Tax + slipItems[dgInvoice.SelectedIndex].Env;
                }

                reOrganizeInVoiceGrid();

                dgInvoice.SelectedIndex = idx;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));

                grdWF.Margin = new Thickness(323, 1040, 0, -544);
                grdWF.Visibility = Visibility.Hidden;
                btnCancel.IsEnabled = true;
            }
            catch (Exception r)
            {
                MessageBox.Show("dropoff - btnItemDCPercent_Click - r - " + r.ToString());
            }

        }

        private void btnDiscount_Click(object sender, RoutedEventArgs e)
        {

        }

        private void txtItemDC_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (Common.GlobalModules.isNumeric(txtItemDC.Text, System.Globalization.NumberStyles.Integer) == false)
                return;

            short parsedPercent;
            int dcPercent = short.TryParse(txtItemDC.Text, out parsedPercent) ? parsedPercent : 0;
        }

        private void btnDiscountReturn_Click(object sender, RoutedEventArgs e)
        {
            Page_NumberPadForWHAT = 0;
            lblInputCount.Content = "";
            btnP.IsEnabled = false;
        }

        private void txtItemALDC_SelectionChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Takes a percent off every alteration option of the selected line and then rebuilds
        /// SubtotalAL from those options.
        /// </summary>
        private void btnItemALDCPercent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int idx = dgInvoice.SelectedIndex;

                if (Common.GlobalModules.isNumeric(txtItemALDC.Text, System.Globalization.NumberStyles.Integer) == false)
                {
                    txtItemALDC.SelectAll();
                    txtItemALDC.Focus();
                    return;
                }

                int dcPercent = Convert.ToInt16(txtItemALDC.Text);
                if (dcPercent < 0 || dcPercent > 100)
                {
                    txtItemALDC.SelectAll();
                    txtItemALDC.Focus();
                    return;
                }

                decimal subtotal_AL;
                subtotal_AL = 0.00M;

                int cnt = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count;
                for (int i = 0; i < cnt; i++)
                {
                    SlipItemOption item = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i];

                    if (item.IsAlteration == true)
                    {
                        // Each call works on the option's current, already reduced subtotal: 20.00
                        // at 10% gives 18.00, and a second 10% gives 16.20.
                        decimal realDC = item.Subtotal * dcPercent * 0.01M;
                        item.Subtotal = item.Subtotal - realDC;

                        // A description that already has a discount note is cut at " - DISC" and
                        // gets a new note. That path works on the upper-cased text, so the kept
                        // part comes out in capitals.
                        if (item.Description.ToUpper().Contains("DISC") == false)
                            item.Description = item.Description + " - Disc. " + txtItemALDC.Text + "% $" + realDC.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        else
                        {
                            string[] sTemp = item.Description.ToUpper().Split(new string[] { " - DISC" }, StringSplitOptions.None);
                            item.Description = sTemp[0] + " - Disc. " + txtItemALDC.Text + "% $" + realDC.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        }

                        subtotal_AL = subtotal_AL + item.Subtotal;
                    }
                }

                // SubtotalAL becomes the sum of the alteration options only, so amounts on the
                // line from anything else are dropped from it.
                slipItems[dgInvoice.SelectedIndex].SubtotalAL = subtotal_AL;
                slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL + slipItems[dgInvoice.SelectedIndex].SubtotalAL;
                slipItems[dgInvoice.SelectedIndex].FinalPrice = slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].Discount + slipItems[dgInvoice.SelectedIndex].Tax + slipItems[dgInvoice.SelectedIndex].Env;
                
                reOrganizeInVoiceGrid();

                dgInvoice.SelectedIndex = idx;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));



                grdWF.Margin = new Thickness(323, 1040, 0, -544);
                grdWF.Visibility = Visibility.Hidden;
            }
            catch (Exception r)
            {
                MessageBox.Show("dropoff - btnItemDCPercent_Click - r - " + r.ToString());
            }
        }

        /// <summary>
        /// Spreads a dollar discount over the alteration options in list order, reducing each until
        /// the amount is used up.
        /// </summary>
        private void btnItemALDCDollar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int idx = dgInvoice.SelectedIndex;

                // dc is the amount still to apply, and original_AL_Subtotal keeps the amount typed
                // in.
                decimal dc = Convert.ToDecimal(txtItemALDC.Text);

                decimal original_AL_Subtotal = dc;

                int cnt = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count;
                for (int i = 0; i < cnt; i++)
                {
                    SlipItemOption item = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i];

                    if (item.IsAlteration == true)
                    {
                        // If this option can take the rest, it is reduced by that rest and dc
                        // drops to 0, so later options are left alone.
                        if (item.Subtotal >= dc && dc > 0)
                        {
                            item.Subtotal = item.Subtotal - dc;

                            if (item.Description.ToUpper().Contains("DISC") == false)
                                item.Description = item.Description + " - Disc. $" + dc.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            else
                            {
                                string[] sTemp = item.Description.ToUpper().Split(new string[] { " - DISC" }, StringSplitOptions.None);

                                item.Description = sTemp[0] + " - Disc. $" + dc.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            }

                            dc = 0.00M;
                        }
                        else if (dc > 0)
                        {
                            if (item.Description.ToUpper().Contains("DISC") == false)
                                item.Description = item.Description + " - Disc. $" + item.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            else
                            {
                                string[] sTemp = item.Description.ToUpper().Split(new string[] { " - DISC" }, StringSplitOptions.None);

                                item.Description = sTemp[0] + " - Disc. $" + dc.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // dc is reduced before the option's subtotal is zeroed, because the
                            // reduction uses that subtotal.
                            dc = dc - item.Subtotal;
                            item.Subtotal = 0.00M;
                        }
                    }
                }

                // The alteration subtotal is reduced by what the loop applied to the alteration
                // lines, which is the amount typed less any remainder left in dc.
                slipItems[dgInvoice.SelectedIndex].SubtotalAL = slipItems[dgInvoice.SelectedIndex].SubtotalAL - (original_AL_Subtotal - dc);
                slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalButAL + slipItems[dgInvoice.SelectedIndex].SubtotalAL;
                slipItems[dgInvoice.SelectedIndex].FinalPrice = slipItems[dgInvoice.SelectedIndex].Subtotal - slipItems[dgInvoice.SelectedIndex].Discount + slipItems[dgInvoice.SelectedIndex].Tax + slipItems[dgInvoice.SelectedIndex].Env;

                reOrganizeInVoiceGrid();

                dgInvoice.SelectedIndex = idx;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));

                grdWF.Margin = new Thickness(323, 1040, 0, -544);
                grdWF.Visibility = Visibility.Hidden;
            }
            catch (Exception r)
            {
                MessageBox.Show("dropoff - btnItemDCDollar_Click - r - " + r.ToString());
            }
        }
        /// <summary>
        /// Preview events reach the handler before the text box does, so the number pad target
        /// switches as soon as the box is pressed (21 for the line discount box).
        /// </summary>
        private void txtItemDC_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Page_NumberPadForWHAT = 21;
        }

        private void txtItemALDC_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Target 22 sends number pad input to the alteration discount box.
            Page_NumberPadForWHAT = 22;
        }



        #region Total Discount
        private void btnDiscountItemClearTotal_Click(object sender, RoutedEventArgs e)
        {
            txtItemDCTotal.Text = "";
            lblInputCount.Content = "";
        }

        private void txtItemDCTotal_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Target 23 sends number pad input to the total discount box.
            Page_NumberPadForWHAT = 23;
        }

        private void btnTotalDiscount_Click(object sender, RoutedEventArgs e)
        {
            TotalDiscount();
        }

        /// <summary>
        /// Closes the action panel and opens the total discount panel at the same position used by
        /// the line discount panel. It checks cbDCDC by default and focuses txtItemDCTotal with the
        /// number pad set to target 23.
        /// </summary>
        private void TotalDiscount()
        {
            grdWF.Margin = new Thickness(323, 1040, 0, -544);
            grdWF.Visibility = Visibility.Hidden;

            grdTotalDiscount.Margin = new Thickness(390, -310, 0, 0);
            grdTotalDiscount.Visibility = Visibility.Visible;
            btnP.IsEnabled = true;
            lblInputCount.Content = "";

            cbDCDC.IsChecked = true;

            Page_NumberPadForWHAT = 23;
            txtItemDCTotal.Focus();

        }
        #endregion Total Discount

        #endregion Discount

    }

}
