/*
 * Runs the prepay step of a drop-off slip. btnPrepay_Click first snapshots the slip items and the
 * customer's five category discounts, applies the prepay discount, and opens dlgPrePayNew with
 * totals parsed back from the on-screen labels. On OK it settles pending pickup invoices through
 * makePickupPayWithPrepay, writes an Income row through saveDepositToIncomTB, spreads credit and
 * deposit over the items' Payment values, sends a drawer string to the invoice printer and raises
 * the Print button's click. On cancel the snapshots are put back. GlobalValue's prepay-hold fields
 * carry a held total between calls, so a later hold charges only the difference.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    public partial class DropOff2 : UserControl
    {
        #region Drop off Orgainze Slip

        /// <summary>
        /// Reads its figures from labels that calculatePrepayDiscount and reOrganizeSlipObject
        /// refresh, so those two calls must run before the dialog fields are filled. Any exception
        /// is logged and shown, and whatever was already saved or changed before it stays as it is.
        /// </summary>
        private void btnPrepay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each item is copied through CloneClass.CloneObject before the prepay discount is
                // applied, so a later restore can bring back the earlier item state. The restore
                // works by index, so it relies on slipItems still having the same count when the
                // dialog closes.
                List<SlipItem> tempslipItems = new List<SlipItem>();

                for (int i = 0; i < slipItems.Count; i++)
                {
                    tempslipItems.Add(CloneClass.CloneObject<SlipItem>(slipItems[i]));
                }

                // This is the discount as shown before the prepay discount is applied. It is used
                // only on cancel, to put back decCurrentDiscountAmt and both discount labels.
                decimal tempDiscount = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);
                // The five category discounts are saved before calculatePrepayDiscount runs. They
                // are written back on cancel, or when the deposit falls short while a prepay
                // discount is active.
                var oldDiscountDC = customer.DiscountDC;
                var oldDiscountLD = customer.DiscountLD;
                var oldDiscountPO = customer.DiscountPO;
                var oldDiscountAL = customer.DiscountAL;
                var oldDiscountOT = customer.DiscountOT;

                calculatePrepayDiscount();

                // Set from the dialog's Deposit later, then used up item by item as it is spread
                // over the slip items.
                decimal deposit = 0;

                reOrganizeSlipObject();

                dlgPrePayNew tempWindow = new dlgPrePayNew();

                tempWindow.CustomerID = Page_customerID;
                // The customer name is passed as "Last, First".
                tempWindow.CustomerName = customer.LastName + ", " + customer.FirstName;
                tempWindow.Subtotal = Convert.ToDecimal(lblSubtotal.Content.ToString(), CultureInfo.InvariantCulture);
                tempWindow.Discount = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);
                tempWindow.Upcharge = Convert.ToDecimal(lblMisc.Content.ToString(), CultureInfo.InvariantCulture);
                tempWindow.Tax = Convert.ToDecimal(lblTax.Content.ToString(), CultureInfo.InvariantCulture);
                // The total label's first character is dropped before parsing, so that label must
                // carry exactly one leading non-numeric character. The other labels are parsed as
                // plain numbers with the invariant culture.
                tempWindow.Total = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1), CultureInfo.InvariantCulture);

                if (Options.PrepayHold == 1)
                {
                    tempWindow.Credit = Convert.ToDecimal(customer.Credit);
                }
                else
                {
                    tempWindow.Credit = Convert.ToDecimal(customer.Credit);
                }

                tempWindow.boEditInvoice = Page_boEditMode;
                tempWindow.InvoiceNo = Page_invoiceNo.ToString();
                // An empty discountPrepayPercent means no prepay discount is active, which the
                // shortfall check after the dialog relies on.
                tempWindow.DiscountNumber = discountPrepayPercent;
                tempWindow.DiscountItem = discountCategory;

                // Only the first invoice's PickupGrandTotal becomes the pickup amount. The invoice
                // numbers are joined with spaces: starting from null, invoices 101 and 102 give "
                // 101 102", which TrimStart turns into "101 102".
                if (invoicesForPickup.Count > 0) // Make pickup
                {
                    tempWindow.PickupAmt = invoicesForPickup[0].PickupGrandTotal;
                    for (int i = 0; i < invoicesForPickup.Count; i++)
                    {
                        tempWindow.PickupInvoiceNos = tempWindow.PickupInvoiceNos + " " + invoicesForPickup[i].InvoiceNo;
                    }
                    tempWindow.PickupInvoiceNos = tempWindow.PickupInvoiceNos.TrimStart();
                }
                else
                {
                    tempWindow.PickupAmt = 0;
                }

                // In edit mode the dialog is told how much this invoice had already prepaid; a new
                // slip starts at zero.
                if (Page_boEditMode)
                {
                    tempWindow.Prepaid = Page_PrepaidAmount;
                }
                else
                {
                    tempWindow.Prepaid = 0;
                }

                // Records the discount after the prepay recalculation, unlike tempDiscount, which
                // holds the value from before it.
                decCurrentDiscountAmt = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);

                // The dialog is modal, so the code continues only after it closes. Its result is
                // compared against the WinForms DialogResult enum.
                tempWindow.ShowDialog();

                if (tempWindow.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    DisplayChange = tempWindow.DisplayChange;

                    string ESC;

                    // Hold path: the amount taken now is the dialog total minus the total held
                    // earlier. For example, a Total of 100 with PrepayHoldAmount 40 puts 60 into
                    // the column for the pay type (1 cash, 2 card, 3 check). saveAmount keeps the
                    // full 100 because tempWindow.Total is overwritten first. A pay type outside 1
                    // to 3 leaves all three amounts as the dialog set them.
                    if (tempWindow.boHoldPrepay)
                    {
                        decimal saveAmount;

                        saveAmount = tempWindow.Total;

                        tempWindow.Total = tempWindow.Total - GlobalValue.PrepayHoldAmount;
                        switch (tempWindow.PayType)
                        {
                            case 1:
                                tempWindow.Cash = tempWindow.Total;
                                break;

                            case 2:
                                tempWindow.CreditCard = tempWindow.Total;
                                break;

                            case 3:
                                tempWindow.Check = tempWindow.Total;
                                break;
                        }
                        // Stores the full total rather than the difference, so the next hold
                        // subtracts everything held so far; in the example above PrepayHoldAmount
                        // becomes 100.
                        GlobalValue.PrepayHoldAmount = saveAmount;
                        GlobalValue.PrepayHoldPayType = tempWindow.PayType;
                        GlobalValue.boPrepayHold = true;
                    }
                    else
                    {
                        // If the customer pays less than the total while a prepay discount is
                        // active, that discount is withdrawn. The customer's category discounts
                        // are restored and the items are restored from the snapshot. The slip
                        // itself is still saved and printed afterwards.
                        if (tempWindow.Deposit < tempWindow.Total && discountPrepayPercent != "")
                        {
                            customer.DiscountDC = oldDiscountDC;
                            customer.DiscountLD = oldDiscountLD;
                            customer.DiscountPO = oldDiscountPO;
                            customer.DiscountAL = oldDiscountAL;
                            customer.DiscountOT = oldDiscountOT;
                            for (int i = 0; i < slipItems.Count; i++)
                            {
                                slipItems[i] = CloneClass.CloneObject<SlipItem>(tempslipItems[i]);
                            }
                            reOrganizeInVoiceDiscountPercentAndGrid();
                            resetCount();
                        }
                        // On the final transaction of a held prepay, the whole remaining total
                        // goes into the pay-type column, replacing whatever amount the dialog had
                        // put there.
                        if (tempWindow.boHoldPrepayFinalTr)
                        {
                            switch (tempWindow.PayType)
                            {
                                case 1:
                                    tempWindow.Cash = tempWindow.Total;
                                    break;

                                case 2:
                                    tempWindow.CreditCard = tempWindow.Total;
                                    break;

                                case 3:
                                    tempWindow.Check = tempWindow.Total;
                                    break;
                            }
                        }

                        // Runs on every non-hold OK, after any final-transaction amounts have been
                        // set.
                        GlobalPrepayValueReset();
                    }

                    // A "-1" or empty invoice number from the dialog means none is assigned yet,
                    // so a new one comes from getInvoiceNo. Otherwise the dialog's text is parsed,
                    // and non-numeric text throws into the catch below.
                    if (tempWindow.InvoiceNo == "-1" || string.IsNullOrEmpty(tempWindow.InvoiceNo))
                    {
                        Page_invoiceNo = getInvoiceNo();
                    }
                    else
                    {
                        Page_invoiceNo = Convert.ToInt32(tempWindow.InvoiceNo);
                    }

                    //Save Deposit
                    if (tempWindow.PickupAmt > 0 && tempWindow.Total >= 0 && !tempWindow.boHoldPrepay)
                    {
                        // Pickups are settled only when there is a pickup amount, the total is not
                        // negative and this is not a hold. They are written before the slip's own
                        // Income row.
                        makePickupPayWithPrepay(tempWindow.PickupAmt, tempWindow.PayType);
                    }
                    // When a card amount is present and the CCIntegration setting is "1", no
                    // Income row is written here. Otherwise one row with Kinds 1 records Total
                    // plus the cash, card and check split.
                    if (!(tempWindow.CreditCard > 0 && SettingInfo.CCIntegration == "1"))
                    {
                        saveDepositToIncomTB(tempWindow.Total, Page_invoiceNo, tempWindow.PayType, tempWindow.Cash, tempWindow.CreditCard, tempWindow.Check, 1);
                    }

                    deposit = tempWindow.Deposit;
                    if (Page_boEditMode)
                    {
                        // Edit mode adds to what was already prepaid: 20 before and 30 now gives
                        // 50.
                        Page_PrepaidAmount = Page_PrepaidAmount + deposit;
                    }
                    //slip Balance and DepositType setting
                    slip.Credit = tempWindow.Credit;
                    // Credit exactly equal to the balance settles the slip. The balance becomes 0
                    // and each item's Payment is set to its FinalPrice.
                    if (tempWindow.Credit == slip.Balance)
                    {
                        slip.Credit = tempWindow.Credit;
                        slip.Balance = 0;

                        foreach (SlipItem p in slipItems)
                        {
                            p.Payment = p.FinalPrice;
                        }
                    }
                    else
                    {
                        slip.Credit = tempWindow.Credit;
                        slip.Balance = slip.Amount - slip.Credit;

                        // Otherwise the credit fills items in order. For example, credit 30 over
                        // items priced 20 and 25 gives Payment 20, then adds the remaining 10 to
                        // the second item. Because the test is a strict >, credit exactly equal to
                        // an item's price is added to that item's existing Payment, and every
                        // later item gets +0.
                        decimal remainingCredit = slip.Credit;

                        foreach (SlipItem p in slipItems)
                        {
                            if (remainingCredit > p.FinalPrice)
                            {
                                p.Payment = p.FinalPrice;
                                remainingCredit = remainingCredit - p.FinalPrice;
                            }
                            else
                            {
                                p.Payment = p.Payment + remainingCredit;
                                remainingCredit = 0;
                            }
                        }
                    }
                    //end

                    slip.DepositType = tempWindow.PayType;
                    // The deposit amounts are added to what the slip already recorded, so repeated
                    // prepays on one slip accumulate.
                    slip.DepositCash = slip.DepositCash + tempWindow.Cash;
                    slip.DepositCredit = slip.DepositCredit + tempWindow.CreditCard;
                    slip.DepositCheck = slip.DepositCheck + tempWindow.Check;

                    // The deposit fills each item's unpaid part (FinalPrice - Payment) in list
                    // order. For example, deposit 50 over items priced 20 (paid 5) and 40 (paid 0)
                    // leaves Payments of 20 and 35 and a deposit of 0. Every item after that gets
                    // +0.
                    foreach (SlipItem p in slipItems)
                    {
                        if (deposit >= p.FinalPrice - p.Payment)
                        {
                            deposit = deposit - (p.FinalPrice - p.Payment);
                            p.Payment = p.FinalPrice;
                        }
                        else
                        {
                            p.Payment = p.Payment + deposit;
                            deposit = 0;
                        }
                    }
                    // Replaces the balance set in the credit step above with the dialog total
                    // minus the deposit.
                    slip.Balance = tempWindow.Total - tempWindow.Deposit;

                    string printerName = SettingInfo.InvoicePrinterName;

                    ESC = "";
                    ESC = ESC + RawPrinterHelper.escDrawer;
                    // Sends RawPrinterHelper.escDrawer raw to the invoice printer. Printing itself
                    // then happens by raising the Print button's Click, so the print handler works
                    // on the slip as updated above.
                    RawPrinterHelper.PrintString(printerName, ESC);
                    // End

                    btnPrint.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
                else
                {
                    // On cancel, the customer's discounts, the labels, current discount amount
                    // and items are put back to their pre-prepay values.
                    customer.DiscountDC = oldDiscountDC;
                    customer.DiscountLD = oldDiscountLD;
                    customer.DiscountPO = oldDiscountPO;
                    customer.DiscountAL = oldDiscountAL;
                    customer.DiscountOT = oldDiscountOT;
                    decCurrentDiscountAmt = tempDiscount;
                    // Both discount labels get the saved value in the invariant "0.00" format,
                    // which matches how the labels are parsed before the dialog opens.
                    lblDiscount2.Content = lblDiscount.Content = tempDiscount.ToString("0.00", CultureInfo.InvariantCulture);

                    for (int i = 0; i < slipItems.Count; i++)
                    {
                        // Items are restored by index from the snapshot taken at the start.
                        slipItems[i] = CloneClass.CloneObject<SlipItem>(tempslipItems[i]);
                    }
                    // The grid and the counts are rebuilt from the restored items.
                    reOrganizeInVoiceDiscountPercentAndGrid();
                    resetCount();
                }
            }
            catch (Exception ex)
            {
                // The same text goes to the log file and to a message box.
                GlobalModules.writeMessageToFile("Drop Off-btnPrepay_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-btnPrepay_Click() : " + ex.Message.ToString());
            }
        }

        #region OLD 05/11/2016

        /// <summary>
        /// Follows the same path as btnPrepay_Click with these differences: labels are parsed with
        /// the current culture, Credit is always 0, and there is no shortfall restore, credit
        /// spread or edit-mode prepaid total. On cancel the five category discounts are set to 0
        /// instead of being restored.
        /// </summary>
        private void btnPrepay_Click_05112016(object sender, RoutedEventArgs e)
        {
            try
            {
                List<SlipItem> tempslipItems = new List<SlipItem>();

                for (int i = 0; i < slipItems.Count; i++)
                {
                    tempslipItems.Add(CloneClass.CloneObject<SlipItem>(slipItems[i]));
                }

                // Items are snapshotted before this call; the customer's discounts are not.
                calculatePrepayDiscount();

                decimal deposit = 0;

                reOrganizeSlipObject();

                dlgPrePayNew tempWindow = new dlgPrePayNew();

                tempWindow.CustomerID = Page_customerID;
                tempWindow.CustomerName = customer.LastName + ", " + customer.FirstName;
                tempWindow.Subtotal = Convert.ToDecimal(lblSubtotal.Content.ToString());
                tempWindow.Discount = Convert.ToDecimal(lblDiscount.Content.ToString());
                tempWindow.Upcharge = Convert.ToDecimal(lblMisc.Content.ToString());
                tempWindow.Tax = Convert.ToDecimal(lblTax.Content.ToString());
                // The first character of the total label is dropped here as well.
                tempWindow.Total = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1));
                tempWindow.Credit = 0;
                tempWindow.DiscountNumber = discountPrepayPercent;
                tempWindow.DiscountItem = discountCategory;
                if (invoicesForPickup.Count > 0) // Make pickup
                {
                    tempWindow.PickupAmt = invoicesForPickup[0].PickupGrandTotal;
                    for (int i = 0; i < invoicesForPickup.Count; i++)
                    {
                        tempWindow.PickupInvoiceNos = tempWindow.PickupInvoiceNos + " " + invoicesForPickup[i].InvoiceNo;
                    }
                    tempWindow.PickupInvoiceNos = tempWindow.PickupInvoiceNos.TrimStart();
                }
                else
                {
                    tempWindow.PickupAmt = 0;
                }

                if (Page_boEditMode)
                {
                    tempWindow.Prepaid = Page_PrepaidAmount;
                }
                else
                {
                    tempWindow.Prepaid = 0;
                }

                tempWindow.ShowDialog();

                if (tempWindow.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    string ESC;

                    // The hold arithmetic is the same: the dialog total minus the held total is
                    // charged now, and the full total is stored for next time.
                    if (tempWindow.boHoldPrepay)
                    {
                        decimal saveAmount = tempWindow.Total;

                        tempWindow.Total = tempWindow.Total - GlobalValue.PrepayHoldAmount;
                        switch (tempWindow.PayType)
                        {
                            case 1:
                                tempWindow.Cash = tempWindow.Total;
                                break;

                            case 2:
                                tempWindow.CreditCard = tempWindow.Total;
                                break;

                            case 3:
                                tempWindow.Check = tempWindow.Total;
                                break;
                        }
                        GlobalValue.PrepayHoldAmount = saveAmount;
                        GlobalValue.PrepayHoldPayType = tempWindow.PayType;
                        GlobalValue.boPrepayHold = true;
                    }
                    else
                    {
                        // On the final transaction, the remaining total goes into the pay-type
                        // column.
                        if (tempWindow.boHoldPrepayFinalTr)
                        {
                            switch (tempWindow.PayType)
                            {
                                case 1:
                                    tempWindow.Cash = tempWindow.Total;
                                    break;

                                case 2:
                                    tempWindow.CreditCard = tempWindow.Total;
                                    break;

                                case 3:
                                    tempWindow.Check = tempWindow.Total;
                                    break;
                            }
                        }

                        GlobalPrepayValueReset();
                    }

                    if (tempWindow.InvoiceNo == "-1" || string.IsNullOrEmpty(tempWindow.InvoiceNo))
                    {
                        Page_invoiceNo = getInvoiceNo();
                    }
                    else
                    {
                        Page_invoiceNo = Convert.ToInt32(tempWindow.InvoiceNo);
                    }

                    //Save Deposit
                    if (tempWindow.PickupAmt > 0 && tempWindow.Total >= 0 && !tempWindow.boHoldPrepay)
                    {
                        makePickupPayWithPrepay(tempWindow.PickupAmt, tempWindow.PayType);
                    }
                    if (!(tempWindow.CreditCard > 0 && SettingInfo.CCIntegration == "1"))
                    {
                        saveDepositToIncomTB(tempWindow.Total, Page_invoiceNo, tempWindow.PayType, tempWindow.Cash, tempWindow.CreditCard, tempWindow.Check, 1);
                    }

                    deposit = tempWindow.Deposit;

                    slip.DepositType = tempWindow.PayType;
                    slip.DepositCash = slip.DepositCash + tempWindow.Cash;
                    slip.DepositCredit = slip.DepositCredit + tempWindow.CreditCard;
                    slip.DepositCheck = slip.DepositCheck + tempWindow.Check;

                    // Unlike the current handler, the item the deposit falls short on has its
                    // Payment set to the remaining deposit rather than increased by it. An item
                    // priced 40 with 5 already paid and a deposit of 10 ends at 10. Items after it
                    // get Payment 0.
                    foreach (SlipItem p in slipItems)
                    {
                        if (deposit >= p.FinalPrice - p.Payment)
                        {
                            deposit = deposit - (p.FinalPrice - p.Payment);
                            p.Payment = p.FinalPrice;
                        }
                        else
                        {
                            p.Payment = deposit;
                            deposit = 0;
                        }
                    }
                    // The balance is the dialog total minus the deposit taken now.
                    slip.Balance = tempWindow.Total - tempWindow.Deposit;

                    string printerName = SettingInfo.InvoicePrinterName;

                    ESC = "";
                    ESC = ESC + RawPrinterHelper.escDrawer;
                    RawPrinterHelper.PrintString(printerName, ESC);
                    // End

                    btnPrint.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
                else
                {
                    // Cancel here zeroes every category discount and restores only the items.
                    customer.DiscountDC = 0;
                    customer.DiscountLD = 0;
                    customer.DiscountPO = 0;
                    customer.DiscountAL = 0;
                    customer.DiscountOT = 0;
                    for (int i = 0; i < slipItems.Count; i++)
                    {
                        slipItems[i] = CloneClass.CloneObject<SlipItem>(tempslipItems[i]);
                    }
                    reOrganizeInVoiceDiscountPercentAndGrid();
                    resetCount();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnPrepay_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-btnPrepay_Click() : " + ex.Message.ToString());
            }
        }

        #endregion OLD 05/11/2016

        /// <summary>
        /// Inserts one Income row per call with parameterized values, stamped with DateTime.Now and
        /// SettingInfo.EmployeeID; the invoice number is stored as text. In this document, Kinds 1
        /// is passed for slip deposits and Kinds 2 for pickup payments. Errors are logged and shown
        /// but not rethrown, so callers carry on as if the row were written.
        /// </summary>
        private void saveDepositToIncomTB(decimal parAmount, int parInvoice, int parPayType, decimal parCash, decimal parCard, decimal parCheck, int parKinds)
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);

                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText =
                "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType )   values ( @InvoiceNo, @Amount, @PayCash, @PayCheck, @PayCreditCard, @PaidDate, @EmpID, @Kinds, @PayType  ) ";
                cmd.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@Amount", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCash", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCheck", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCreditCard", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PaidDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@EmpID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@Kinds", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@PayType", System.Data.SqlDbType.SmallInt);

                cmd.Parameters["@InvoiceNo"].Value = parInvoice.ToString();
                cmd.Parameters["@Amount"].Value = parAmount;
                cmd.Parameters["@PayCash"].Value = parCash;
                cmd.Parameters["@payCreditCard"].Value = parCard;
                cmd.Parameters["@payCheck"].Value = parCheck;
                cmd.Parameters["@PaidDate"].Value = DateTime.Now;
                cmd.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;

                // Only 1 and 2 are mapped into @Kinds.
                if (parKinds == 1)
                {
                    cmd.Parameters["@Kinds"].Value = 1;
                }
                else if (parKinds == 2)
                {
                    cmd.Parameters["@Kinds"].Value = 2;
                }
                cmd.Parameters["@PayType"].Value = parPayType;

                cmd.ExecuteNonQuery();

                conn.Close();
            }
            catch (Exception ex)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : saveDepositToIncomTB() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : saveDepositToIncomTB() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Settles each pickup invoice on one open connection. Its items are updated first, then
        /// the invoice, then an Income row with Kinds 2 is written.
        /// </summary>
        private void makePickupPayWithPrepay(decimal parPickupAmt, int parPayType)
        {
            // With an empty list no connection is opened.
            if (invoicesForPickup.Count > 0)
            {
                SqlConnection conn;
                SqlDataAdapter adapterLocal = new SqlDataAdapter();

                string strCmd = null;
                conn = new SqlConnection(connectionString);
                conn.Open();
                foreach (InvoiceForPickup i in invoicesForPickup)
                {
                    decimal subtotalPayment = 0;
                    int Qty = 0;

                    // Each item gets its ThisTimePayment added to its stored Payment, today's
                    // date, the employee, RemainPieces 0 and isSplit cleared. A failing item only
                    // shows the exception, and the loop moves on to the next item.
                    foreach (ItemForPickup j in i.itemsForPickup)
                    {
                        strCmd = "update invoiceItem set Payment = Payment + @Payment, PickupDate = @PickupDate, PickupEmpID = @PickupEmpID, RemainPieces = 0, isSplit = 'false' Where ID = @ID";
                        subtotalPayment += j.ThisTimePayment;
                        // The pieces picked up this time are summed so the invoice's RemainPieces
                        // can be reduced by that amount.
                        Qty += j.ThisTimePickedupPcs;

                        try
                        {
                            // A fresh command for each item keeps parameters from piling up on the
                            // reused adapter.
                            adapterLocal.UpdateCommand = conn.CreateCommand();
                            adapterLocal.UpdateCommand.CommandText = strCmd;
                            adapterLocal.UpdateCommand.Parameters.AddWithValue("@Payment", j.ThisTimePayment);
                            adapterLocal.UpdateCommand.Parameters.AddWithValue("@PickupDate", System.DateTime.Today);
                            adapterLocal.UpdateCommand.Parameters.AddWithValue("@PickupEmpID", SettingInfo.EmployeeID);
                            adapterLocal.UpdateCommand.Parameters.AddWithValue("@ID", j.ID.ToString());
                            adapterLocal.UpdateCommand.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.MessageBox.Show(ex.ToString());
                        }
                    }

                    // The invoice's whole Balance goes into one column chosen by the pay type, and
                    // the other two stay 0. A type outside 1 to 3 leaves all three at 0, so the
                    // Income row records 0.
                    decimal moneyCash = 0, moneyCredit = 0, moneyCheck = 0;

                    switch (parPayType)
                    {
                        case 1:
                            moneyCash = i.Balance;
                            break;

                        case 2:
                            moneyCredit = i.Balance;
                            break;

                        case 3:
                            moneyCheck = i.Balance;
                            break;
                    }
                    //UPDATE INVOICE
                    strCmd = "update invoice set PaymentType = @PaymentType" +
                                                           ", PaymentCash = PaymentCash + @MoneyCash" +
                                                           ", PaymentCredit = PaymentCredit + @MoneyCredit" +
                                                           ", PaymentCheck = PaymentCheck + @MoneyCheck" +
                                                           ", Balance = 0 " +
                                                           ", RemainPieces = RemainPieces - @Qty" +
                                                           ", PickupDate = @PickupDate" +
                                                           ", PickupEmpID = @PickupEmpID" +
                                                           ", SplitPieces = 0" +
                                                            " Where ID = @ID";

                    // Adds the amounts to the invoice's payment columns, sets Balance and
                    // SplitPieces to 0, subtracts Qty from RemainPieces and stamps DateTime.Now
                    // (the items got only the date).
                    try
                    {
                        adapterLocal.UpdateCommand = conn.CreateCommand();
                        adapterLocal.UpdateCommand.CommandText = strCmd;
                        adapterLocal.UpdateCommand.Parameters.AddWithValue("@PaymentType", parPayType);
                        adapterLocal.UpdateCommand.Parameters.AddWithValue("@MoneyCash", moneyCash);
                        adapterLocal.UpdateCommand.Parameters.AddWithValue("@MoneyCredit", moneyCredit);
                        adapterLocal.UpdateCommand.Parameters.AddWithValue("@MoneyCheck", moneyCheck);
                        adapterLocal.UpdateCommand.Parameters.AddWithValue("@Qty", Qty);
                        adapterLocal.UpdateCommand.Parameters.AddWithValue("@PickupDate", System.DateTime.Now);
                        adapterLocal.UpdateCommand.Parameters.AddWithValue("@PickupEmpID", SettingInfo.EmployeeID);
                        adapterLocal.UpdateCommand.Parameters.AddWithValue("@ID", i.ID.ToString());
                        adapterLocal.UpdateCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        GlobalModules.writeMessageToFile("Drop-Off : makePickupPayWithPrepay() " + ex.Message.ToString());
                        System.Windows.MessageBox.Show("Drop-Off : makePickupPayWithPrepay() " + ex.Message.ToString());
                        // If the invoice update fails, continue skips that invoice's Income row,
                        // while its item updates stay applied.
                        continue;
                    }

                    //SAVE DEPOSIT..
                    decimal totalMoney = moneyCash + moneyCheck + moneyCredit;
                    // InvoiceNo is parsed as an int. Text that is not numeric throws out of this
                    // method, which has no catch of its own here, into btnPrepay_Click's handler.
                    // The amounts are passed in the cash, card, check order that
                    // saveDepositToIncomTB expects.
                    saveDepositToIncomTB(totalMoney, Convert.ToInt32(i.InvoiceNo), parPayType, moneyCash, moneyCredit, moneyCheck, 2);
                }
                // The shared connection is closed only after all invoices are processed.
                conn.Close();
            }
        }

        #endregion Drop off Orgainze Slip
    }
}
