/*
 * Runs the prepay step of a drop-off ticket. It raises the customer's discounts to the configured
 * prepay rates on allowed weekdays, opens the prepay dialog with totals read back from the
 * on-screen labels, and books what the dialog returns. Before changing anything, btnPrepay_Click
 * copies the slip items and the customer's ten discount fields, so a cancel or a partial deposit
 * can put them back. After an OK it records hold amounts in GlobalValue, settles selected pickup
 * invoices in the database, writes Income rows, spreads credit and deposit over the slip items,
 * then triggers printing.
 */
#region

using MainModule.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Management;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Microsoft.Reporting.WinForms;
using System.Globalization;
using MainModule.Model;

#endregion

namespace MainModule.Drop
{
    /// <summary>
    ///     DropOffNewVer2.xaml에 대한 상호 작용 논리 Drop Off
    /// </summary>
    public partial class DropOffNewVer2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raises the customer's discounts to the prepay rates in Discount when prepay discounts
        /// are on (boPrepayDiscount) and today is an allowed day. A customer with any fixed
        /// discount amount gets amounts (rate percent of the slip's category amount); any other
        /// customer gets percentages. A category changes only when the prepay value beats the
        /// current one, and its code is then appended to discountCategory for display. Errors are
        /// shown in a message box and not rethrown.
        /// </summary>
        void calculatePrepayDiscount()
        {
            try
            {

                bool boApplyDiscount = false;
                // Cleared on every call, even when no discount ends up applied; btnPrepay_Click
                // sets it again later from the discount label.
                decCurrentDiscountAmt = 0;
                // boEveryday overrides the weekday flags; otherwise only the flag for today's
                // weekday decides.
                if (Discount.boEveryday) { boApplyDiscount = true; }
                else
                {
                    // DayOfWeek.ToString() returns the enum name, which is English whatever the
                    // culture, so the seven case labels cover every day.
                    switch (DateTime.Now.DayOfWeek.ToString())
                    {
                        case "Sunday":
                            if (Discount.boSunday) boApplyDiscount = true; else boApplyDiscount = false;
                            break;
                        case "Monday":
                            if (Discount.boMonday) boApplyDiscount = true; else boApplyDiscount = false;
                            break;
                        case "Tuesday":
                            if (Discount.boTuesday) boApplyDiscount = true; else boApplyDiscount = false;
                            break;
                        case "Wednesday":
                            if (Discount.boWednesday) boApplyDiscount = true; else boApplyDiscount = false;
                            break;
                        case "Thursday":
                            if (Discount.boThursday) boApplyDiscount = true; else boApplyDiscount = false;
                            break;
                        case "Friday":
                            if (Discount.boFriday) boApplyDiscount = true; else boApplyDiscount = false;
                            break;
                        case "Saturday":
                            if (Discount.boSaturday) boApplyDiscount = true; else boApplyDiscount = false;

                            break;


                    }
                }



                // Unless prepay discounts are enabled and today qualifies, the customer's
                // discounts and discountCategory are left exactly as they were.
                if (boPrepayDiscount)
                {
                    if (boApplyDiscount)
                    {

                        // A positive sum of the five fixed amounts selects amount mode; the
                        // percentage fields are used only when that sum is zero or less.
                        if (customer.DiscountDCAmt + customer.DiscountLDAmt + customer.DiscountPOAmt + customer.DiscountOTAmt + customer.DiscountALAmt > 0)
                        {

                            // Example: DCPrepay 10 and slip.DCAmt 50.00 give 10 * 0.01 * 50.00 =
                            // 5.00. A current DiscountDCAmt of 3.00 is replaced by 5.00 and " DC"
                            // is appended; a current 6.00 is kept and nothing is appended.
                            if ((Discount.DCPrepay * 0.01M * slip.DCAmt) > customer.DiscountDCAmt)
                            {
                                customer.DiscountDCAmt = Discount.DCPrepay * 0.01M * slip.DCAmt;
                                discountCategory = discountCategory + " DC";
                            }
                            if ((Discount.LDPrepay * 0.01M * slip.LDAmt) > customer.DiscountLDAmt)
                            {
                                customer.DiscountLDAmt = Discount.LDPrepay * 0.01M * slip.LDAmt;
                                discountCategory = discountCategory + " LD";

                            }
                            if ((Discount.POPrepay * 0.01M * slip.POAmt) > customer.DiscountPOAmt)
                            {
                                customer.DiscountPOAmt = Discount.POPrepay * 0.01M * slip.POAmt;
                                discountCategory = discountCategory + " PO";

                            }
                            if ((Discount.ALPrepay * 0.01M * slip.ALAmt) > customer.DiscountALAmt)
                            {
                                customer.DiscountALAmt = Discount.ALPrepay * 0.01M * slip.ALAmt;
                                discountCategory = discountCategory + " AL";

                            }
                            if ((Discount.OTPrepay * 0.01M * slip.OTAmt) > customer.DiscountOTAmt)
                            {
                                customer.DiscountOTAmt = Discount.OTPrepay * 0.01M * slip.OTAmt;
                                discountCategory = discountCategory + " OT";

                            }
                            // Each raised category adds a leading space, so trimming the start
                            // leaves codes such as "DC LD".
                            discountCategory = discountCategory.TrimStart();
                        }
                        else
                        {
                            // Example: DCPrepay 15 over a customer DiscountDC of 10 sets
                            // DiscountDC to 15. discountPrepayPercent ends up holding the rate of
                            // the last category raised in DC, LD, PO, AL, OT order, so when
                            // several are raised only that one's rate is shown.
                            if (Discount.DCPrepay > customer.DiscountDC)
                            {
                                customer.DiscountDC = Discount.DCPrepay;
                                discountCategory = discountCategory + " DC";
                                discountPrepayPercent = customer.DiscountDC.ToString();
                            }
                            if (Discount.LDPrepay > customer.DiscountLD)
                            {
                                customer.DiscountLD = Discount.LDPrepay;
                                discountCategory = discountCategory + " LD";

                                discountPrepayPercent = customer.DiscountLD.ToString();
                            }
                            if (Discount.POPrepay > customer.DiscountPO)
                            {
                                customer.DiscountPO = Discount.POPrepay;
                                discountCategory = discountCategory + " PO";
                                discountPrepayPercent = customer.DiscountPO.ToString();

                            }
                            if (Discount.ALPrepay > customer.DiscountAL)
                            {
                                customer.DiscountAL = Discount.ALPrepay;
                                discountCategory = discountCategory + " AL";
                                discountPrepayPercent = customer.DiscountAL.ToString();

                            }
                            if (Discount.OTPrepay > customer.DiscountOT)
                            {
                                customer.DiscountOT = Discount.OTPrepay;
                                discountCategory = discountCategory + " OT";
                                discountPrepayPercent = customer.DiscountOT.ToString();

                            }
                            discountCategory = discountCategory.TrimStart();
                            // The invoice grid is rebuilt with the new percentages only when some
                            // percentage is above zero; the amount branch goes straight to
                            // resetCount.
                            if (customer.DiscountDC + customer.DiscountLD + customer.DiscountAL + customer.DiscountPO + customer.DiscountOT > 0)
                            {
                                reOrganizeInVoiceDiscountPercentAndGrid();

                            }

                        }
                        // Runs after either branch, whenever the discount was applied.
                        resetCount();
                    }
                }
            }
            catch (Exception err)
            {
                // The whole exception text is shown. The caller then carries on with whatever
                // discount fields were already changed.
                System.Windows.MessageBox.Show(err.ToString());
            }

        }
        /// <summary>
        /// Filled from the prepay dialog after it returns OK; a cancel leaves the previous value.
        /// </summary>
        public string DisplayChange { get; set; }
        /// <summary>
        /// Prepay button handler. The order matters: the item snapshots and old discounts are taken
        /// before calculatePrepayDiscount, the grid and environmental charge are refreshed so the
        /// labels show discounted figures, and only then are the labels read into the dialog. On OK
        /// the payment is booked; on any other result every discount field, the discount labels and
        /// the items are put back and the grid is rebuilt.
        /// </summary>
        private void btnPrepay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reset on every click; after an OK it is replaced by the dialog's list, so a
                // cancel leaves it empty.
                InvoiceNosList = new List<string>();
                List<MainModule.Model.SlipItem> slipItemsOld = new List<MainModule.Model.SlipItem>();
                for (int i = 0; i < slipItems.Count; i++)
                {
                    // Snapshots taken through CloneClass.CloneObject before any discount change.
                    // They are written back by index on cancel or partial deposit, which relies on
                    // slipItems keeping the same count and order in between.
                    slipItemsOld.Add(CloneClass.CloneObject<Model.SlipItem>(slipItems[i]));
                }
                // Kept so a cancel can write the pre-discount figure back into both discount
                // labels.
                decimal decOldDiscount = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);
                var oldDiscountDC = customer.DiscountDC;
                var oldDiscountLD = customer.DiscountLD;
                var oldDiscountPO = customer.DiscountPO;
                var oldDiscountAL = customer.DiscountAL;
                var oldDiscountOT = customer.DiscountOT;
                var oldDiscountDCAmt = customer.DiscountDCAmt;
                var oldDiscountLDAmt = customer.DiscountLDAmt;
                var oldDiscountPOAmt = customer.DiscountPOAmt;
                var oldDiscountALAmt = customer.DiscountALAmt;
                var oldDiscountOTAmt = customer.DiscountOTAmt;
                // Changes the customer's discounts, discountCategory and discountPrepayPercent;
                // the values saved above are what undo it.
                calculatePrepayDiscount();
                Decimal depositCalculated = 0;
                // Stays null unless a partial deposit drops the prepay discount; in that case the
                // final balance uses it instead of dlg.Total.
                decimal? decRestoredTotal = null;

                //refresh Invoice and ReCalculate from slipITems
                reOrganizeInVoiceGrid();

                checkEnvironmetalCharge();

                dlgPrePayNew dlg = new dlgPrePayNew();
                dlg.CustomerID = this.Page_customerID;
                dlg.CustomerName = customer.LastName + ", " + customer.FirstName;
                // These card profile values are the page fields that getTokenNo fills from the
                // newest active CCToken row.
                dlg.CustomerProfileId = customerProfileId;
                dlg.CustomerPaymentProfileId = customerPaymentProfileId;
                dlg.CustomerShippingProfileID = customerShippingProfileID;
                dlg.CardExpDate = this.CardExpDate;
                // All labels are parsed with the invariant culture, so they must hold plain
                // numbers with a dot separator; a label that does not parse throws, and the catch
                // at the end reports it.
                dlg.Subtotal = Convert.ToDecimal(lblSubtotal.Content.ToString(), CultureInfo.InvariantCulture);
                dlg.Discount = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);
                dlg.Upcharge = Convert.ToDecimal(lblMisc.Content.ToString(), CultureInfo.InvariantCulture);
                // The dialog's tax is the tax label plus Page_EnvChargeFee.
                dlg.Tax = Convert.ToDecimal(lblTax.Content.ToString(), CultureInfo.InvariantCulture) + Page_EnvChargeFee;
                // Substring(1) drops the first character of the total label, so the number must
                // follow exactly one leading symbol.
                dlg.Total = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1), CultureInfo.InvariantCulture);
                // Below Discount.MinAmount the dialog is given a discount of 0.
                if (Convert.ToDecimal(lblSubtotal.Content.ToString(), CultureInfo.InvariantCulture) < Discount.MinAmount)
                {
                    dlg.Discount = 0;
                    dlg.Total = dlg.Total + dlg.Discount;
                }
                if (Options.PrepayHold == 1)
                {
                    dlg.Credit = Convert.ToDecimal(customer.Credit);
                }
                else
                {
                    dlg.Credit = Convert.ToDecimal(customer.Credit);
                }
                dlg.boEditInvoice = this.Page_boEditMode;
                dlg.InvoiceNo = this.Page_invoiceNo.ToString();
                dlg.DiscountNumber = discountPrepayPercent;
                dlg.DiscountItem = discountCategory;
                // PickupAmt comes from the first pickup invoice's PickupGrandTotal only, while the
                // numbers of all of them are joined with single spaces. Starting from an empty or
                // null value, invoices 1001 and 1002 give "1001 1002".
                if (invoicesForPickup.Count > 0)
                {

                    dlg.PickupAmt = invoicesForPickup[0].PickupGrandTotal;
                    for (int i = 0; i < invoicesForPickup.Count; i++)
                    {
                        dlg.PickupInvoiceNos = dlg.PickupInvoiceNos + " " + invoicesForPickup[i].InvoiceNo;

                    }
                    dlg.PickupInvoiceNos = dlg.PickupInvoiceNos.TrimStart();
                }
                else
                {
                    dlg.PickupAmt = 0;
                }


                // Only an invoice being edited carries its earlier prepaid amount into the dialog.
                if (Page_boEditMode)
                {
                    dlg.Prepaid = Page_PrepaidAmount;
                }
                else
                {
                    dlg.Prepaid = 0;
                }

                // Set from the discount label after the recalculation, just before the dialog
                // opens; a cancel restores the earlier figure.
                decCurrentDiscountAmt = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);
                dlg.ShowDialog();
                // dlgPrePayNew returns a Windows Forms DialogResult; anything but OK takes the
                // restore path at the end.
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    InvoiceNosList = dlg.InvoiceNosList;
                    DisplayChange = dlg.DisplayChange;
                    // Hold path: only the part above the amount already held is charged now.
                    // Example: with 30.00 held and a total of 100.00, dlg.Total becomes 70.00, the
                    // pay-type field gets 70.00, and PrepayHoldAmount becomes 100.00 for the next
                    // hold.
                    if (dlg.boHoldPrepay)
                    {
                        decimal decTotal = dlg.Total;
                        dlg.Total = dlg.Total - GlobalValue.PrepayHoldAmount;

                        // Pay types are 1 cash, 2 credit card and 3 check; any other value fills
                        // none of the three fields.
                        switch (dlg.PayType)
                        {
                            case 1:
                                dlg.Cash = dlg.Total;
                                break;
                            case 2:
                                dlg.CreditCard = dlg.Total;
                                break;
                            case 3:
                                dlg.Check = dlg.Total;
                                break;

                        }
                        GlobalValue.PrepayHoldAmount = decTotal;
                        GlobalValue.PrepayHoldPayType = dlg.PayType;
                        GlobalValue.boPrepayHold = true;
                    }
                    else
                    {
                        // A partial deposit loses the prepay discount. The customer discounts
                        // are restored and the items are restored from the clones taken before
                        // calculatePrepayDiscount, then the grid is recomputed.
                        if (dlg.Deposit < dlg.Total && (discountPrepayPercent != "" || !String.IsNullOrEmpty(discountCategory)))
                        {
                            // The discounted total must be read before the restore, because the
                            // rebuilt grid rewrites the same label.
                            decimal decDiscountedTotal = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1), CultureInfo.InvariantCulture);
                            customer.DiscountDC = oldDiscountDC;
                            customer.DiscountLD = oldDiscountLD;
                            customer.DiscountPO = oldDiscountPO;
                            customer.DiscountAL = oldDiscountAL;
                            customer.DiscountOT = oldDiscountOT;
                            customer.DiscountDCAmt = oldDiscountDCAmt;
                            customer.DiscountLDAmt = oldDiscountLDAmt;
                            customer.DiscountPOAmt = oldDiscountPOAmt;
                            customer.DiscountALAmt = oldDiscountALAmt;
                            customer.DiscountOTAmt = oldDiscountOTAmt;
                            for (int i = 0; i < slipItems.Count; i++)
                            {
                                slipItems[i] = CloneClass.CloneObject<Model.SlipItem>(slipItemsOld[i]);

                            }
                            reOrganizeInVoiceDiscountPercentAndGrid();
                            resetCount();
                            // The label difference is added to the dialog total. Example:
                            // dlg.Total 90.00, discounted label 90.00 and restored label 100.00
                            // give decRestoredTotal 100.00.
                            decRestoredTotal = dlg.Total + Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1), CultureInfo.InvariantCulture) - decDiscountedTotal;
                        }
                        
                        // When a held prepay is finalised, the whole total goes into the field for
                        // the chosen pay type.
                        if (dlg.boHoldPrepayFinalTr)
                        {
                            switch (dlg.PayType)
                            {
                                case 1:
                                    dlg.Cash = dlg.Total;
                                    break;
                                case 2:
                                    dlg.CreditCard = dlg.Total;
                                    break;
                                case 3:
                                    dlg.Check = dlg.Total;
                                    break;

                            }
                        }
                        // Called on every OK that is not a hold.
                        GlobalPrepayValueReset();
                    }
                    // "-1" or an empty string keeps the current Page_invoiceNo; any other value
                    // must parse as an integer, or the catch below reports it.
                    if (!(dlg.InvoiceNo == "-1") && !String.IsNullOrEmpty(dlg.InvoiceNo))
                    {
                        this.Page_invoiceNo = Convert.ToInt32(dlg.InvoiceNo);
                    }

                    //apply pickup amount from spcial character
                    if (dlg.PickupAmt > 0 && dlg.Total >= 0)
                    {
                        // Pickup invoices are paid together with the prepay only when the total is
                        // not negative and the prepay was not held.
                        if (!dlg.boHoldPrepay)
                        {
                            makePickupPayWithPrepay(dlg.PickupAmt, dlg.PayType);
                        }
                    }

                    // Settles each pickup invoice in the dialog's list, then treats the full total
                    // as the deposit and puts it into the pay-type field.
                    if (dlg.boPaywithPickup && InvoiceNosList != null && InvoiceNosList.Count > 0)
                    {

                        makePrepayWithPickup(dlg.PayType);
                        dlg.Deposit = dlg.Total;
                        switch (dlg.PayType)
                        {
                            case 1:
                                dlg.Cash = dlg.Total;
                                break;
                            case 2:
                                dlg.CreditCard = dlg.Total;
                                break;
                            case 3:
                                dlg.Check = dlg.Total;
                                break;

                        }
                    }
                    // Card payments are not written to Income here when card integration is on
                    // (CCIntegration "1"); cash and check payments always are. The Income amount
                    // is dlg.Total, while the cash, card and check columns carry the split.
                    if (!(dlg.CreditCard > 0 && SettingInfo.CCIntegration == "1"))
                    {
                        saveDepositToIncomTB(dlg.Total, Page_invoiceNo, dlg.PayType, dlg.Cash, dlg.CreditCard, dlg.Check, 1);
                    }
                    // In edit mode the deposit is added to the running prepaid amount that the
                    // next dialog receives.
                    depositCalculated = dlg.Deposit;
                    if (Page_boEditMode)
                    {
                        Page_PrepaidAmount += depositCalculated;
                    }

                    slip.Credit = dlg.Credit;
                    // Credit equal to the balance pays every item in full; otherwise the credit is
                    // spread over the items in list order.
                    if (dlg.Credit == slip.Balance)
                    {
                        slip.Credit = dlg.Credit;
                        slip.Balance = 0.0m;
                        foreach (Model.SlipItem si in slipItems)
                        {
                            si.Payment = si.FinalPrice;
                        }
                    }
                    else
                    {
                        slip.Credit = dlg.Credit;
                        slip.Balance = slip.Amount - slip.Credit;
                        decimal creditTemp = slip.Credit;
                        // Example: credit 25.00 over items priced 10.00 and 20.00. The first gets
                        // payment 10.00 and 15.00 remains; 15.00 is not above 20.00, so the
                        // second's payment grows by 15.00, and later items get 0 added. A credit
                        // exactly equal to an item's price falls into the else branch and is added
                        // to that item's existing payment.
                        foreach (Model.SlipItem si in slipItems)
                        {
                            if (creditTemp > si.FinalPrice)
                            {
                                si.Payment = si.FinalPrice;
                                creditTemp = creditTemp - si.FinalPrice;
                            }
                            else
                            {
                                si.Payment = si.Payment + creditTemp;
                                creditTemp = 0.0m;
                            }
                        }

                    }
                    slip.DepositType = dlg.PayType;
                    slip.DepositCash = slip.DepositCash + dlg.Cash;
                    slip.DepositCredit = slip.DepositCredit + dlg.CreditCard;
                    slip.DepositCheck = slip.DepositCheck + dlg.Check;
                    // The deposit then fills each item's unpaid part in order. Example: deposit
                    // 30.00, a first item priced 20.00 with 5.00 paid, and a second priced 40.00
                    // with 0 paid. The first takes 15.00 and is fully paid; the second gets the
                    // remaining 15.00.
                    foreach (Model.SlipItem si in slipItems)
                    {
                        if (depositCalculated >= si.FinalPrice - si.Payment)
                        {
                            depositCalculated = depositCalculated - (si.FinalPrice - si.Payment);
                            si.Payment = si.FinalPrice;
                        }
                        else
                        {
                            si.Payment = si.Payment + depositCalculated;
                            depositCalculated = 0; ;
                        }
                    }
                    // The balance is recomputed from the total (the restored one when the prepay
                    // discount was dropped) and overrides the balance set in the credit branch above.
                    slip.Balance = (decRestoredTotal ?? dlg.Total) - dlg.Deposit;



                  
                        // Sends RawPrinterHelper.escDrawer raw to the invoice printer, then raises
                        // the Print button's Click event so its handler runs as if it were
                        // pressed.
                        string invoicePrinterName = SettingInfo.InvoicePrinterName;
                        string prn2 = "";
                        prn2 += RawPrinterHelper.escDrawer;
                        RawPrinterHelper.PrintString(invoicePrinterName, prn2);
                        btnPrint.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));

                }
                else
                {
                    // Cancel path: the saved discount fields, the discount amount and both
                    // discount labels are restored, the items are written back from their
                    // snapshots, and the grid is rebuilt.
                    customer.DiscountDC = oldDiscountDC;
                    customer.DiscountLD = oldDiscountLD;
                    customer.DiscountPO = oldDiscountPO;
                    customer.DiscountAL = oldDiscountAL;
                    customer.DiscountOT = oldDiscountOT;
                    customer.DiscountDCAmt = oldDiscountDCAmt;
                    customer.DiscountLDAmt = oldDiscountLDAmt;
                    customer.DiscountPOAmt = oldDiscountPOAmt;
                    customer.DiscountALAmt = oldDiscountALAmt;
                    customer.DiscountOTAmt = oldDiscountOTAmt;

                    decCurrentDiscountAmt =decOldDiscount;
                    // Both labels get the old discount with two decimals and a dot, so 5 becomes
                    // "5.00".
                    lblDiscount2.Content=lblDiscount.Content = decOldDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                    for (int i = 0; i < slipItems.Count; i++)
                    {
                        slipItems[i] = CloneClass.CloneObject<Model.SlipItem>(slipItemsOld[i]);

                    }
                    reOrganizeInVoiceDiscountPercentAndGrid();
                    resetCount();
                }
            }
            catch (Exception err)
            {
                // Any exception in this handler stops the rest of the booking and is logged and
                // shown. That includes one from makePrepayWithPickup or from parsing a label.
                // Changes already made to the customer, the slip or the database stay.
                GlobalModules.writeMessageToFile("Drop Off-btnPrepay_Click() : " + err.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-btnPrepay_Click() : " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Marks every invoice in InvoiceNosList as paid and picked up. For each '@'-separated
        /// entry, the Invoice row gets the paid amount added to the column for the pay type, a zero
        /// balance and zero remaining pieces. Every InvoiceItem row of that invoice is paid, and an
        /// Income row of kind 2 is written. The statements share no transaction, so invoices
        /// processed before a failure stay updated.
        /// </summary>
        private void makePrepayWithPickup(int payType)
        {
            SqlConnection Conn = new SqlConnection(connectionString);
            try
            {
                // One connection is opened for all entries and closed in the finally block.
                Conn.Open();
                for (int i = 0; i < InvoiceNosList.Count; i++)
                {

                    // tempArr[1] is the paid amount and tempArr[2] is the invoice number given to
                    // the Income row. An entry with fewer than three parts, or an id that is not a
                    // GUID, throws, and the caller's catch reports it.
                    string[] tempArr = InvoiceNosList[i].Split('@');
                    // tempArr[0] is the row id used for both Invoice.ID and InvoiceItem.InvoiceID.
                    string tempInvoiceId = tempArr[0];
                    string tempPaidAmount = tempArr[1];

                    // Only the column matching payType receives the amount; the other two and
                    // Credit add 0, while Balance and RemainPieces are overwritten with 0.
                    SqlCommand CmdInsertInv = Conn.CreateCommand();
                    CmdInsertInv.CommandText =
                                "update Invoice SET PaymentType=@PaymentType, PaymentCash=PaymentCash+@PaymentCash, PaymentCheck=PaymentCheck+@PaymentCheck, Balance=@Balance, Credit=Credit+@Credit, RemainPieces=@RemainPieces,  PaymentCredit= PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, StrCom4=StrCom4+@StrCom4 WHERE ID = @ID;";

                    CmdInsertInv.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                    CmdInsertInv.Parameters.Add("@PaymentCash", SqlDbType.Money);
                    CmdInsertInv.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                    CmdInsertInv.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                    CmdInsertInv.Parameters.Add("@Balance", SqlDbType.Money);
                    CmdInsertInv.Parameters.Add("@Credit", SqlDbType.Money);
                    CmdInsertInv.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    CmdInsertInv.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    CmdInsertInv.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                    CmdInsertInv.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    CmdInsertInv.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);



                    CmdInsertInv.Parameters["@PickupDate"].Value = DateTime.Now;
                    CmdInsertInv.Parameters["@PickupEmpID"].Value = MainModule.Common.SettingInfo.EmployeeID;
                    CmdInsertInv.Parameters["@ID"].Value = new Guid(tempInvoiceId);

                    CmdInsertInv.Parameters["@PaymentType"].Value = payType;
                    CmdInsertInv.Parameters["@PaymentCash"].Value = 0.0M;
                    CmdInsertInv.Parameters["@PaymentCheck"].Value = 0.0M;
                    CmdInsertInv.Parameters["@PaymentCredit"].Value = 0.0M;
                    CmdInsertInv.Parameters["@Balance"].Value = 0.00M;
                    CmdInsertInv.Parameters["@RemainPieces"].Value = 0;
                    // Appended to whatever StrCom4 already holds rather than replacing it.
                    CmdInsertInv.Parameters["@StrCom4"].Value = "PrepayWithPickup";

                    CmdInsertInv.Parameters["@Credit"].Value = 0.0M;

                    // CI1, PC1 and PC2 carry the same amount into the Income row's cash, card and
                    // check columns; two of them stay 0.
                    decimal CI1 = 0;
                    decimal PC1 = 0;
                    decimal PC2 = 0;
                    switch (payType)
                    {
                        case 1:
                            // Convert.ToDecimal here uses the current culture, unlike the
                            // invariant parsing of the labels in btnPrepay_Click.
                            CmdInsertInv.Parameters["@PaymentCash"].Value = CI1 = Convert.ToDecimal(tempPaidAmount);
                            break;
                        case 2:
                            CmdInsertInv.Parameters["@PaymentCredit"].Value = PC1 = Convert.ToDecimal(tempPaidAmount);
                            break;
                        case 3:
                            CmdInsertInv.Parameters["@PaymentCheck"].Value = PC2 = Convert.ToDecimal(tempPaidAmount);
                            break;

                    }

                    CmdInsertInv.ExecuteNonQuery();

                    SqlCommand CmdInsertInvItem = Conn.CreateCommand();
                    // Every item row of the invoice gets its FinalPrice added to Payment, with
                    // pickup date, employee and zero remaining pieces.
                    CmdInsertInvItem.CommandText =
                             "update InvoiceItem SET Payment = Payment + FinalPrice, PickupDate =@PickupDate, PickupEmpID=@PickupEmpID,  RemainPieces=@RemainPieces  WHERE InvoiceID = @ID;";
                    CmdInsertInvItem.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    CmdInsertInvItem.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    CmdInsertInvItem.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    CmdInsertInvItem.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    CmdInsertInvItem.Parameters["@ID"].Value = new Guid(tempInvoiceId);
                    CmdInsertInvItem.Parameters["@PickupDate"].Value = DateTime.Now;
                    CmdInsertInvItem.Parameters["@PickupEmpID"].Value = MainModule.Common.SettingInfo.EmployeeID;
                    CmdInsertInvItem.Parameters["@RemainPieces"].Value = 0;
                    CmdInsertInvItem.ExecuteNonQuery();


                    // tempArr[2] must parse as an integer. saveDepositToIncomTB catches its own
                    // errors, so a failed Income insert is only shown, and the loop goes on to the
                    // next invoice.
                    saveDepositToIncomTB(Convert.ToDecimal(tempPaidAmount), Convert.ToInt32(tempArr[2]), payType, CI1, PC1, PC2, 2);



                }
            }
            finally
            {
                // On an exception the loop stops and the error reaches the caller, whose catch
                // then skips booking the deposit; the connection is still closed.
                Conn.Close();
            }


        }

        /// <summary>
        /// Loads the customer's newest active CCToken row by CreatedDate and stores its
        /// CustomerKey, Token1, Token2 and Exp in the page fields. It returns Token1 trimmed, or an
        /// empty string when the customer has no active row. Fill opens and closes the connection
        /// itself, and Convert.ToString turns a DB null into an empty string.
        /// </summary>
        string getTokenNo()
        {
            string tokenNo = "";
            //get customer creadentials
            System.Data.SqlClient.SqlConnection myConn4 = new System.Data.SqlClient.SqlConnection(connectionString);
            SqlCommand cmdToken = new SqlCommand(@"Select * From CCToken where (" +
                "CustomerID = @CustomerID) and " +
                "( Active = 'True' ) order by CreatedDate Desc;", myConn4);
            cmdToken.CommandType = CommandType.Text;
            cmdToken.Parameters.Add("@CustomerID", SqlDbType.Int).Value = this.Page_customerID;
            SqlDataAdapter sqlQty4 = new SqlDataAdapter(cmdToken);
            DataSet ds4 = new DataSet();
            sqlQty4.Fill(ds4);



            if (ds4.Tables[0].Rows.Count > 0)
            {
                customerProfileId = Convert.ToString(ds4.Tables[0].Rows[0]["CustomerKey"]);
                customerPaymentProfileId = Convert.ToString(ds4.Tables[0].Rows[0]["Token1"]);
                customerShippingProfileID = Convert.ToString(ds4.Tables[0].Rows[0]["Token2"]);
                cardExpDate = Convert.ToString(ds4.Tables[0].Rows[0]["Exp"]);
                tokenNo = customerPaymentProfileId;
            }
            myConn4.Close();
            return tokenNo.Trim();
        }
        /// <summary>
        /// Follows the same dialog flow as btnPrepay_Click with fewer steps. Labels are parsed with
        /// the current culture, reOrganizeSlipObject refreshes the figures, and credit is 0. There
        /// is no partial-deposit restore, no pay-with-pickup step and no credit spreading. A "-1"
        /// or empty invoice number takes a new one from getInvoiceNo, and a cancel sets the
        /// customer percentages to 0 instead of restoring them.
        /// </summary>
        private void btnPrepay_Click_05112016(object sender, RoutedEventArgs e)
        {
            try
            {
                List<MainModule.Model.SlipItem> slipItemsOld = new List<MainModule.Model.SlipItem>();
                for (int i = 0; i < slipItems.Count; i++)
                {
                    slipItemsOld.Add(CloneClass.CloneObject<Model.SlipItem>(slipItems[i]));
                }
                calculatePrepayDiscount();
                Decimal depositCalculated = 0;

                //refresh Invoice and ReCalculate from slipITems
                reOrganizeSlipObject();




                dlgPrePayNew dlg = new dlgPrePayNew();
                dlg.CustomerID = this.Page_customerID;
                dlg.CustomerName = customer.LastName + ", " + customer.FirstName;
                dlg.Subtotal = Convert.ToDecimal(lblSubtotal.Content.ToString());
                dlg.Discount = Convert.ToDecimal(lblDiscount.Content.ToString());
                dlg.Upcharge = Convert.ToDecimal(lblMisc.Content.ToString());
                dlg.Tax = Convert.ToDecimal(lblTax.Content.ToString());
                // As in btnPrepay_Click, the first character of the total label is dropped before
                // parsing.
                dlg.Total = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1));
                dlg.Credit =  0.0M;
                dlg.DiscountNumber = discountPrepayPercent;
                dlg.DiscountItem = discountCategory;
                if (invoicesForPickup.Count > 0)
                {

                    dlg.PickupAmt = invoicesForPickup[0].PickupGrandTotal;
                    for (int i = 0; i < invoicesForPickup.Count; i++)
                    {
                        dlg.PickupInvoiceNos = dlg.PickupInvoiceNos + " " + invoicesForPickup[i].InvoiceNo;

                    }
                    dlg.PickupInvoiceNos = dlg.PickupInvoiceNos.TrimStart();
                }
                else
                {
                    dlg.PickupAmt = 0;
                }


                if (Page_boEditMode)
                {
                    dlg.Prepaid = Page_PrepaidAmount;
                }
                else
                {
                    dlg.Prepaid = 0;
                }
                dlg.ShowDialog();
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    if (dlg.boHoldPrepay)
                    {
                        decimal decTotal = dlg.Total;
                        dlg.Total = dlg.Total - GlobalValue.PrepayHoldAmount;

                        switch (dlg.PayType)
                        {
                            case 1:
                                dlg.Cash = dlg.Total;
                                break;
                            case 2:
                                dlg.CreditCard = dlg.Total;
                                break;
                            case 3:
                                dlg.Check = dlg.Total;
                                break;

                        }
                        GlobalValue.PrepayHoldAmount = decTotal;
                        GlobalValue.PrepayHoldPayType = dlg.PayType;
                        GlobalValue.boPrepayHold = true;
                    }
                    else
                    {
                        if (dlg.boHoldPrepayFinalTr)
                        {
                            switch (dlg.PayType)
                            {
                                case 1:
                                    dlg.Cash = dlg.Total;
                                    break;
                                case 2:
                                    dlg.CreditCard = dlg.Total;
                                    break;
                                case 3:
                                    dlg.Check = dlg.Total;
                                    break;

                            }
                        }
                        GlobalPrepayValueReset();
                    }
                    if (dlg.InvoiceNo == "-1" || String.IsNullOrEmpty(dlg.InvoiceNo))
                    {
                        this.Page_invoiceNo = getInvoiceNo();
                    }
                    else
                    {
                        this.Page_invoiceNo = Convert.ToInt32(dlg.InvoiceNo);
                    }


                    //apply pickup amount from spcial character
                    if (dlg.PickupAmt > 0 && dlg.Total >= 0)
                    {
                        if (!dlg.boHoldPrepay)
                        {
                            makePickupPayWithPrepay(dlg.PickupAmt, dlg.PayType);
                        }
                    }

                    if (!(dlg.CreditCard > 0 && SettingInfo.CCIntegration == "1"))
                    {
                        saveDepositToIncomTB(dlg.Total, Page_invoiceNo, dlg.PayType, dlg.Cash, dlg.CreditCard, dlg.Check, 1);
                    }
                    depositCalculated = dlg.Deposit;
                    slip.DepositType = dlg.PayType;
                    slip.DepositCash = slip.DepositCash + dlg.Cash;
                    slip.DepositCredit = slip.DepositCredit + dlg.CreditCard;
                    slip.DepositCheck = slip.DepositCheck + dlg.Check;

                    // Here a partly covered item's Payment is set to the remaining deposit rather
                    // than increased. Example: a deposit of 10.00 on an item priced 20.00 with
                    // 5.00 paid leaves Payment at 10.00, and later items that are not fully paid
                    // are set to 0.
                    foreach (Model.SlipItem si in slipItems)
                    {
                        if (depositCalculated >= si.FinalPrice - si.Payment)
                        {
                            depositCalculated = depositCalculated - (si.FinalPrice - si.Payment);
                            si.Payment = si.FinalPrice;
                        }
                        else
                        {
                            si.Payment = depositCalculated;
                            depositCalculated = 0; ;
                        }
                    }
                    slip.Balance = dlg.Total - dlg.Deposit;



                  
                        string invoicePrinterName = SettingInfo.InvoicePrinterName;
                        string prn2 = "";
                        prn2 += RawPrinterHelper.escDrawer;
                        RawPrinterHelper.PrintString(invoicePrinterName, prn2);
                        btnPrint.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
               }
                else
                {
                    // Sets all five percentages to 0 and leaves the amount fields as
                    // calculatePrepayDiscount left them.
                    customer.DiscountDC = 0;
                    customer.DiscountLD = 0;
                    customer.DiscountPO = 0;
                    customer.DiscountAL = 0;
                    customer.DiscountOT = 0;
                    for (int i = 0; i < slipItems.Count; i++)
                    {
                        slipItems[i] = CloneClass.CloneObject<Model.SlipItem>(slipItemsOld[i]);

                    }
                    reOrganizeInVoiceDiscountPercentAndGrid();
                    resetCount();
                }
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnPrepay_Click() : " + err.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-btnPrepay_Click() : " + err.Message.ToString());
            }
        }
        /// <summary>
        /// Inserts one Income row: the invoice number as text, the amount, the cash, check and card
        /// split, the current time, the logged-in employee, the customer ID in ExtraInfo and this
        /// machine's ID as station. Callers pass parKinds 1 for the prepay on the current invoice
        /// and 2 for each pickup invoice. Errors are logged and shown but not rethrown, so callers
        /// continue.
        /// </summary>
        private void saveDepositToIncomTB(decimal parAmount, int parInvoice, int parPayType, decimal parCash, decimal parCard, decimal parCheck, int parKinds)
        {
            try
            {
                SqlConnection Conn = new SqlConnection(connectionString);
                Conn.Open();
                SqlCommand CmdInsertInv = Conn.CreateCommand();
                CmdInsertInv.CommandText =
                            "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType, ExtraInfo, StationNo )   values ( @InvoiceNo, @Amount, @PayCash, @PayCheck, @PayCreditCard, @PaidDate, @EmpID, @Kinds, @PayType, @ExtraInfo, @StationNo  )";
                CmdInsertInv.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50);
                CmdInsertInv.Parameters.Add("@Amount", SqlDbType.Decimal);
                CmdInsertInv.Parameters.Add("@PayCash", SqlDbType.Decimal);
                CmdInsertInv.Parameters.Add("@PayCheck", SqlDbType.Decimal);
                CmdInsertInv.Parameters.Add("@PayCreditCard", SqlDbType.Decimal);
                CmdInsertInv.Parameters.Add("@PaidDate", SqlDbType.DateTime);
                CmdInsertInv.Parameters.Add("@EmpID", SqlDbType.Int);
                CmdInsertInv.Parameters.Add("@Kinds", SqlDbType.SmallInt);
                CmdInsertInv.Parameters.Add("@PayType", SqlDbType.SmallInt);
                CmdInsertInv.Parameters.Add("@ExtraInfo", SqlDbType.VarChar, 50);
                CmdInsertInv.Parameters.Add("@StationNo", SqlDbType.VarChar, 5);

                CmdInsertInv.Parameters["@InvoiceNo"].Value = parInvoice.ToString();
                CmdInsertInv.Parameters["@Amount"].Value = parAmount;
                CmdInsertInv.Parameters["@PayCash"].Value = parCash;
                // SqlParameterCollection finds names without regard to case, so these match
                // @PayCreditCard and @PayCheck.
                CmdInsertInv.Parameters["@payCreditCard"].Value = parCard;
                CmdInsertInv.Parameters["@payCheck"].Value = parCheck;
                CmdInsertInv.Parameters["@PaidDate"].Value = DateTime.Now;
                CmdInsertInv.Parameters["@EmpID"].Value = MainModule.Common.SettingInfo.EmployeeID;
                CmdInsertInv.Parameters["@ExtraInfo"].Value = customer.ID;
                if (parKinds == 1)
                {
                    CmdInsertInv.Parameters["@Kinds"].Value = 1;
                }
                else if (parKinds == 2)
                {
                    CmdInsertInv.Parameters["@Kinds"].Value = 2;
                }
                CmdInsertInv.Parameters["@PayType"].Value = parPayType;
                CmdInsertInv.Parameters["@StationNo"].Value = localSettingInfo.machineID;
                CmdInsertInv.ExecuteNonQuery();
                Conn.Close();
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("Drop-Off : saveDepositToIncomTB() " + err.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : saveDepositToIncomTB() " + err.Message.ToString());
            }
        }
        




    }
}
