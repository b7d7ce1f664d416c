using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Model;
using Microsoft.Win32;
using Microsoft.Reporting.WinForms;
using System.Data;
using System.Windows.Threading;
using System.Printing;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Controls.Primitives;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// PickupNewVer2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PickupNewVer2 : UserControl
    {
        #region In case of click Pay Button
        /// <summary>
        /// In case of click Pay Button.
        /// </summary>
        /// <param name="parWhatButton"></param>
        /// <param name="parAmountDue"></param>
        /// <param name="parPayment"></param>
        /// <param name="parPayType"></param>
        /// <param name="parCash"></param>
        /// <param name="parCard"></param>
        /// <param name="parCheck"></param>
        /// <param name="parCredit"></param>
        /// <param name="parCheckNo"></param>
        private void PaymentProcess(string parWhatButton, decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit, string parCheckNo, decimal parZeroPay, bool parbFullAmount)
        {
            // Spreads parPayment over the selected garment rows, one unit price per row, and
            // records what each invoice received in invoicePayments. parAmountDue and parCredit
            // are used only by the guard below, parCheckNo is only appended to StrCom4, and
            // parZeroPay is only passed on to savePayToIncomTB. Nothing is written to the database
            // unless parbFullAmount is true, but savePayToIncomTB is still called unless the
            // card-integration case at the end applies.
            try
            {
                // A call with no tender of any kind while money is still owed returns without
                // doing anything. When the amount due is zero or less, the method goes on even
                // with no tender.
                if (parCash + parCard + parCheck + parCredit == 0 && parAmountDue > 0)
                {
                    return;
                }

                // invoicePayments belongs to the page. Clearing it first keeps entries from an
                // earlier call out of this one.
                invoicePayments.Clear();
                int intInputPiece = 0;
                decimal decUnitPrice = 0;
                bool bIsSplit = false;
                // The original payment is kept here because parPayment is used up row by row
                // below. This untouched total is the amount that savePayToIncomTB receives.
                decimal decParPayment = parPayment;
                // Local copies of the page's discount, credit and reward totals act as pools that
                // shrink as shortfalls are covered.
                decimal decDiscount = this.decDiscount;
                decimal decCredit = this.decCredit;
                decimal decReward = this.decReward;
                // Sums every amount drawn from the three pools during this call.
                decimal decParTotalCredit = 0;
                // Collects each invoice number once, separated by spaces. For example, " 1001
                // 1002" is trimmed to "1001 1002" before it is passed on.
                string strInv = "";

                // Rows are processed in the order SelectedItems returns them, and that order
                // decides which garments the payment covers first. For example, with 25 paid and
                // two rows at 15, the first row gets 15 and the second gets 10 plus any pool
                // cover.
                foreach (MainModule.Model.GridItem item in grdDetails.SelectedItems)
                {
                    // Several rows can belong to one invoice. They share a single InvoicePayment
                    // entry, which is created the first time its invoice is seen.
                    var exists = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);

                    if (exists == null)
                    {
                        var newPayment = new InvoicePayment()
                        {
                            InvoiceNo = item.InvoiceNo,
                            Payment = 0,
                            Credit = 0,
                            Discount = 0,
                            Reward = 0,
                            ThisTimePieces = 0,
                            PaymentType = parPayType,
                            ID = item.InvoiceID,
                            Balance = item.InvoiceBalance,
                            RemainPieces = item.InvoiceRemainPieces,
                        };
                        strInv = strInv + " " + item.InvoiceNo.ToString();
                        invoicePayments.Add(newPayment);
                        // exists now refers to the entry just added, so later rows of the same
                        // invoice accumulate into this same object.
                        exists = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);
                    }
                    // The second line of the Pieces text has the form "taken / total". For
                    // example, "2 / 3" means 2 pieces are taken now out of 3, which marks a split.
                    // A Pieces text with no second line or no slash throws and ends in the catch
                    // block.
                    var pieces = item.Pieces.Split('\n')[1].Split('/');
                    intInputPiece = System.Convert.ToInt16(pieces[0].Trim());
                    if (pieces[0].Trim() != pieces[1].Trim())
                    {
                        // bIsSplit is raised once any row is split and stays raised for the rest
                        // of the call. The per-invoice Split flag marks only the invoices that had
                        // such a row.
                        bIsSplit = true;
                        exists.Split = true;
                    }
                    // Only the first line of the Price text is parsed as the unit price. Each row
                    // is charged one unit price, whatever the number of pieces taken.
                    decUnitPrice = System.Convert.ToDecimal(item.Price.Split('\n')[0].Trim());
                    // The row is matched to its slip item by ID. A row with no matching slip item
                    // gets no payment, and its pieces are not counted.
                    var s = slipItems.Find(x => x.ID == item.ItemID);
                    if (s != null)
                    {
                        // Updated marks the slip item for the InvoiceItem write further down. Only
                        // marked items of invoices in invoicePayments are written.
                        s.Updated = true;
                        s.RemainPieces = s.RemainPieces - intInputPiece;
                        exists.ThisTimePieces = exists.ThisTimePieces + intInputPiece;
                        // When the remaining payment covers the unit price, the row is paid in
                        // full and the rest carries on to the next row.
                        if (parPayment >= decUnitPrice)
                        {
                            exists.Payment = exists.Payment + decUnitPrice;
                            s.Payment = s.Payment + decUnitPrice;
                            parPayment = parPayment - decUnitPrice;
                        }
                        else
                        {
                            // Otherwise the row takes what is left, and the gap is filled from
                            // credit, then discount, then reward. Example: price 20 with 5 left,
                            // credit 10 and discount 10. Credit covers 10 and discount covers 5,
                            // which keeps 5 of discount for later rows.
                            exists.Payment = exists.Payment + parPayment;
                            s.Payment = s.Payment + parPayment;
                            decimal tempNeedToCredit = decUnitPrice - parPayment;
                            // The payment is now used up, so every later row starts at zero and
                            // relies entirely on the pools.
                            parPayment = 0;
                            if (tempNeedToCredit > 0 && decCredit > 0)
                            {
                                if (decCredit >= tempNeedToCredit)
                                {
                                    // Pool cover is added to Payment as well as to the pool's own
                                    // column, so Payment holds the full amount covered. The tender
                                    // amounts written later subtract the pool parts back out of
                                    // Payment.
                                    exists.Payment = exists.Payment + tempNeedToCredit;
                                    exists.Credit = exists.Credit + tempNeedToCredit;
                                    s.Payment = s.Payment + tempNeedToCredit;
                                    decCredit = decCredit - tempNeedToCredit;
                                    decParTotalCredit = decParTotalCredit + tempNeedToCredit;
                                    tempNeedToCredit = 0;
                                }
                                else
                                {
                                    exists.Payment = exists.Payment + decCredit;
                                    s.Payment = s.Payment + decCredit;
                                    exists.Credit = exists.Credit + decCredit;
                                    tempNeedToCredit = tempNeedToCredit - decCredit;
                                    decParTotalCredit = decParTotalCredit + decCredit;
                                    decCredit = 0;
                                }
                            }
                            if (tempNeedToCredit > 0 && decDiscount > 0)
                            {
                                if (decDiscount >= tempNeedToCredit)
                                {
                                    exists.Payment = exists.Payment + tempNeedToCredit;
                                    exists.Discount = exists.Discount + tempNeedToCredit;
                                    s.Payment = s.Payment + tempNeedToCredit;
                                    decDiscount = decDiscount - tempNeedToCredit;
                                    decParTotalCredit = decParTotalCredit + tempNeedToCredit;
                                    tempNeedToCredit = 0;
                                }
                                else
                                {
                                    exists.Payment = exists.Payment + decDiscount;
                                    s.Payment = s.Payment + decDiscount;
                                    exists.Discount = exists.Discount + decDiscount;
                                    tempNeedToCredit = tempNeedToCredit - decDiscount;
                                    decParTotalCredit = decParTotalCredit + decDiscount;
                                    decDiscount = 0;
                                }
                            }
                            if (tempNeedToCredit > 0 && decReward > 0)
                            {
                                if (decReward >= tempNeedToCredit)
                                {
                                    // Reward cover is recorded in the entry's Discount total. The
                                    // entry's Reward field is not changed anywhere in this method.
                                    exists.Payment = exists.Payment + tempNeedToCredit;
                                    exists.Discount = exists.Discount + tempNeedToCredit;
                                    s.Payment = s.Payment + tempNeedToCredit;
                                    decReward = decReward - tempNeedToCredit;
                                    decParTotalCredit = decParTotalCredit + tempNeedToCredit;
                                    tempNeedToCredit = 0;
                                }
                                else
                                {
                                    exists.Payment = exists.Payment + decReward;
                                    s.Payment = s.Payment + decReward;
                                    exists.Discount = exists.Discount + decReward;
                                    tempNeedToCredit = tempNeedToCredit - decReward;
                                    decParTotalCredit = decParTotalCredit + decReward;
                                    decReward = 0;
                                }
                            }


                        }

                    }

                }

                // Both lists start empty. When parbFullAmount is false they stay empty, and the
                // whole database block below is skipped.
                var updatedItems = new List<SlipItem>();
                var updatedInvoices = new List<SlipItem>();
                if (parbFullAmount)
                {
                    foreach (var ip in invoicePayments)
                    {
                        // The invoice balance is reduced by everything applied to it, pool cover
                        // included. Example: balance 50 and one row priced 20, paid 5 with 15 from
                        // credit, gives Payment 20 and balance 30.
                        ip.Balance = ip.Balance - ip.Payment;

                        // Slip items of this invoice are taken in SerialNo order, and only those
                        // touched in the loop above are collected.
                        var invoiceSlipItems = slipItems.OrderBy(item => item.SerialNo).Where(item => item.InvoiceNo == ip.InvoiceNo);

                        if (invoiceSlipItems.Count() > 0)
                        {
                            foreach (var slt in invoiceSlipItems)
                            {
                                if (slt.Updated)
                                    updatedInvoices.Add(slt);
                            }
                        }
                    }
                    updatedItems = updatedInvoices;
                }
                if (updatedItems.Count() > 0)
                {
                    // One connection serves both the InvoiceItem and Invoice updates and is closed
                    // at the end of this block.
                    SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    conn.Open();
                    // A single InvoiceItem command is prepared once and run again for each slip
                    // item with new values. It sets pickup date and employee for both buttons.
                    SqlCommand sc1 = conn.CreateCommand();
                    sc1.CommandText = "update InvoiceItem SET Payment = @Payment, PickupDate =@PickupDate, PickupEmpID=@PickupEmpID,  RemainPieces=@RemainPieces, IsSplit=@IsSplit WHERE ID = @ID;";
                    sc1.Parameters.Add("@Payment", SqlDbType.Money);
                    sc1.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    sc1.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    sc1.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    sc1.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    sc1.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                    foreach (MainModule.Model.SlipItem siItem in updatedItems)
                    {
                        sc1.Parameters["@ID"].Value = siItem.ID;
                        // IsSplit takes the call-wide flag, so every written row gets 1 when any
                        // selected row was split.
                        sc1.Parameters["@IsSplit"].Value = bIsSplit;
                        sc1.Parameters["@Payment"].Value = siItem.Payment;
                        // This is the slip item's count after subtracting the pieces taken in the
                        // loop above.
                        sc1.Parameters["@RemainPieces"].Value = siItem.RemainPieces;
                        sc1.Parameters["@PickupDate"].Value = DateTime.Now;
                        sc1.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                        sc1.ExecuteNonQuery();
                    }
                    if (invoicePayments.Count > 0)
                    {


                        foreach (InvoicePayment item in invoicePayments)
                        {
                            string query = "";
                            // The test holds only for a partial pickup, where pieces were taken
                            // and some remain. With 5 remaining and 2 taken it holds (5 ≠ 3 and 3
                            // > 0). Taking all 5, or taking none, goes to the else branch.
                            if(item.RemainPieces != (item.RemainPieces - item.ThisTimePieces) && (item.RemainPieces - item.ThisTimePieces) > 0)
                            {
                                SqlCommand sc1a = conn.CreateCommand();
                                // Only "Pay" and "Pay Only" build a query. "Pay" also records
                                // pickup date, employee and the new remaining count, while "Pay
                                // Only" leaves those columns alone.
                                if (parWhatButton == "Pay")
                                {
                                    // The split update sets SplitPieces to the pieces taken now
                                    // and stamps SplitDate. It overwrites Credit, Discount and
                                    // Reward with this call's amounts, while the three tender
                                    // columns and StrCom4 add to what is already stored.
                                    query = "update Invoice SET PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash, PaymentCheck= PaymentCheck+@PaymentCheck,  Credit=@Credit, Discount=@Discount, Reward=@Reward, Balance=@Balance, RemainPieces=@RemainPieces,  PaymentCredit=PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=@SplitPieces, SplitDate=@SplitDate, StrCom4=StrCom4+@StrCom4 WHERE ID = @ID;";
                                }
                                else if (parWhatButton == "Pay Only")
                                {
                                    query = "update Invoice SET PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash, PaymentCheck= PaymentCheck+@PaymentCheck,  Credit=@Credit, Discount=@Discount, Reward=@Reward, Balance=@Balance,  PaymentCredit=PaymentCredit+@PaymentCredit, SplitPieces=@SplitPieces, SplitDate=@SplitDate, StrCom4=StrCom4+@StrCom4 WHERE ID = @ID;";
                                }
                                sc1a.CommandText = query;
                                sc1a.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                sc1a.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                sc1a.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                sc1a.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                sc1a.Parameters.Add("@Balance", SqlDbType.Money);
                                sc1a.Parameters.Add("@Credit", SqlDbType.Money);
                                sc1a.Parameters.Add("@Discount", SqlDbType.Money);
                                sc1a.Parameters.Add("@Reward", SqlDbType.Money);
                                // The pickup parameters are added only for "Pay", matching the
                                // query text chosen above.
                                if (parWhatButton == "Pay")
                                {
                                    sc1a.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                    sc1a.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                    sc1a.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                                }
                                sc1a.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                                sc1a.Parameters.Add("@SplitDate", SqlDbType.DateTime);
                                sc1a.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                                sc1a.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);

                                sc1a.Parameters["@SplitPieces"].Value = item.ThisTimePieces;
                                sc1a.Parameters["@SplitDate"].Value = DateTime.Now;
                                sc1a.Parameters["@ID"].Value = item.ID;
                                sc1a.Parameters["@PaymentType"].Value = item.PaymentType;
                                // All three tender amounts start at zero, so the two columns not
                                // chosen by the payment type add nothing.
                                sc1a.Parameters["@PaymentCash"].Value = 0;
                                sc1a.Parameters["@PaymentCheck"].Value = 0;
                                sc1a.Parameters["@PaymentCredit"].Value = 0;
                                if (parWhatButton == "Pay")
                                {
                                    sc1a.Parameters["@PickupDate"].Value = DateTime.Now;
                                    sc1a.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                    sc1a.Parameters["@RemainPieces"].Value = item.RemainPieces - item.ThisTimePieces;
                                }
                                // Balance is the value reduced in the parbFullAmount loop and is
                                // written as is, not added.
                                sc1a.Parameters["@Balance"].Value = item.Balance;
                                sc1a.Parameters["@Credit"].Value = item.Credit;
                                sc1a.Parameters["@Discount"].Value = item.Discount;
                                sc1a.Parameters["@Reward"].Value = item.Reward;
                                // Appends " C#" and the check number to the stored text, even when
                                // parCheckNo is empty.
                                sc1a.Parameters["@StrCom4"].Value = " C#" + parCheckNo;
                                // The payment type picks a single column for the whole amount: 1
                                // is cash, 2 is card (PaymentCredit), 3 is check. Store credit,
                                // discount and reward are taken out.
                                switch (item.PaymentType)
                                {
                                    case 1:
                                        // Example: Payment 20 with 15 of it covered by credit
                                        // writes 5 to PaymentCash.
                                        sc1a.Parameters["@PaymentCash"].Value = item.Payment - item.Credit - item.Discount - item.Reward;
                                        break;
                                    case 2:
                                        sc1a.Parameters["@PaymentCredit"].Value = item.Payment - item.Credit - item.Discount - item.Reward;
                                        break;
                                    case 3:
                                        sc1a.Parameters["@PaymentCheck"].Value = item.Payment - item.Credit - item.Discount - item.Reward;
                                        break;
                                }
                                // A payment type outside 1 to 3 writes no tender amount and
                                // updates only the other columns.
                                sc1a.ExecuteNonQuery();
                            }
                            else
                            {
                                // Full pickups, and invoices with no pieces taken this time, use a
                                // shorter update that has no split columns and no Discount or
                                // Reward.
                                SqlCommand sc1b = conn.CreateCommand();
                                if (parWhatButton == "Pay")
                                {

                                    query = "update Invoice SET PaymentType=@PaymentType, PaymentCash=PaymentCash+@PaymentCash, PaymentCheck=PaymentCheck+@PaymentCheck, Balance=@Balance, Credit=@Credit, RemainPieces=@RemainPieces,  PaymentCredit= PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, StrCom4=StrCom4+@StrCom4  WHERE ID = @ID;";
                                }
                                else if (parWhatButton == "Pay Only")
                                {
                                    query = "update Invoice SET PaymentType=@PaymentType, PaymentCash=PaymentCash+@PaymentCash, PaymentCheck=PaymentCheck+@PaymentCheck, Balance=@Balance, Credit=@Credit,  PaymentCredit= PaymentCredit+@PaymentCredit, StrCom4=StrCom4+@StrCom4  WHERE ID = @ID;";
                                }
                                sc1b.CommandText = query;
                                sc1b.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                sc1b.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                sc1b.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                sc1b.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                sc1b.Parameters.Add("@Balance", SqlDbType.Money);
                                sc1b.Parameters.Add("@Credit", SqlDbType.Money);
                                if (parWhatButton == "Pay")
                                {
                                    sc1b.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                    sc1b.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                    sc1b.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                                }
                                sc1b.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                                sc1b.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);

                                sc1b.Parameters["@ID"].Value = item.ID;
                                sc1b.Parameters["@PaymentType"].Value = item.PaymentType;
                                sc1b.Parameters["@PaymentCash"].Value = 0;
                                sc1b.Parameters["@PaymentCheck"].Value = 0;
                                sc1b.Parameters["@PaymentCredit"].Value = 0;
                                sc1b.Parameters["@Balance"].Value = item.Balance;
                                sc1b.Parameters["@Credit"].Value = item.Credit;
                                if (parWhatButton == "Pay")
                                {
                                    sc1b.Parameters["@PickupDate"].Value = DateTime.Now;
                                    sc1b.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                    sc1b.Parameters["@RemainPieces"].Value = (item.RemainPieces - item.ThisTimePieces);
                                }
                                sc1b.Parameters["@StrCom4"].Value = " C#" + parCheckNo;
                                // Only Credit is taken out of Payment here, so discount and reward
                                // cover stays in the tender amount. Example: Payment 20 with
                                // credit 10 and discount 5 writes 10.
                                switch (item.PaymentType)
                                {
                                    case 1:
                                        sc1b.Parameters["@PaymentCash"].Value = item.Payment - item.Credit;
                                        break;
                                    case 2:
                                        sc1b.Parameters["@PaymentCredit"].Value = item.Payment - item.Credit;
                                        break;
                                    case 3:
                                        sc1b.Parameters["@PaymentCheck"].Value = item.Payment - item.Credit;
                                        break;
                                }
                                sc1b.ExecuteNonQuery();
                            }
                        }
                    }

                    conn.Close();
                }
                // With card tender and CC integration set to "1", this method records no income
                // entry. Otherwise the original total payment, the invoice list and the tender
                // amounts go to savePayToIncomTB.
                if (parCard > 0 && SettingInfo.CCIntegration == "1")
                {
                    //  from pickup trans
                }
                else
                {
                    // CardAuthCode is the page field, passed as it currently stands.
                    savePayToIncomTB(decParPayment, strInv.Trim(), parPayType, parCash, parCard, parCheck, CardAuthCode, parZeroPay);
                }
            }
            catch (Exception ex)
            {
                // The error goes both to the log file and to a message box. Updates that already
                // ran before the error stay in place.
                MainModule.Common.GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                System.Windows.Forms.MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());
            }
        }
        #endregion

        #region In case of click Pay Button
        /// <summary>
        /// In case of click Pay Button.
        /// </summary>
        /// <param name="parWhatButton"></param>
        /// <param name="parAmountDue"></param>
        /// <param name="parPayment"></param>
        /// <param name="parPayType"></param>
        /// <param name="parCash"></param>
        /// <param name="parCard"></param>
        /// <param name="parCheck"></param>
        /// <param name="parCredit"></param>
        /// <param name="parCheckNo"></param>
        private void PaymentProcessSimple(string parWhatButton, decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit, string parCheckNo, decimal parZeroPay, decimal parDiscount = 0)
        {
            // Settles each invoice selected in grdInventory by drawing on the page's running
            // totals as pools, in a fixed order per invoice. It then writes one income record per
            // invoice, and after that updates the selected InvoiceItem rows using the total pool
            // cover.
            try
            {
                // Unlike PaymentProcess, parCredit is not counted in this guard. A call whose only
                // tender is parCredit therefore returns here when an amount is due.
                if (parCash + parCard + parCheck == 0 && parAmountDue > 0)
                {
                    return;
                }
                invoicePayments.Clear();

                bool bIsSplit = false;

                decimal decDiscount = this.decDiscount;
                decimal decCredit = this.decCredit;
                decimal decReward = this.decReward;
                decimal decCash = this.decCash;
                // The card pool excludes parZeroPay, so card amounts written per invoice are net
                // of it. Example: a page card total of 103 with parZeroPay 3 leaves 100 to spread.
                decimal decCreditcard = (this.decCreditcard - parZeroPay);
                decimal decParZeroPay = parZeroPay;
                // Hands the whole parZeroPay to the first income record only. It is zeroed after
                // that call.
                decimal decZeroPayLeft = parZeroPay;
                decimal decCheck = this.decCheck;
                decimal decParTotalCredit = 0;
                //Connect DB
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // One connection is used by both loops and is closed after the item updates.
                conn.Open();
                // Invoices are settled in the order SelectedItems returns them, so earlier
                // invoices drain the pools first.
                foreach (MainModule.Model.GridPickupInvoice item in grdInventory.SelectedItems)
                {
                    SqlCommand sc1 = conn.CreateCommand();
                    string query = "";
                    if (parWhatButton == "Pay")
                    {
                        // PaymentType is set only when the stored value is 0, so a type recorded
                        // by an earlier payment is kept. The tender, Discount and Credit columns
                        // add to the stored values, while Amount, Balance, ZeroPay and
                        // PaymentZeroPay are overwritten.
                        query = "update Invoice SET PaymentType = ( CASE WHEN ( PaymentType = 0 ) " +
                                                                                "Then @PaymentType " +
                                                                                "ELSE (PaymentType) " +
                                                                                "END ) , " +
                                                                "Amount = @Amount, " +
                                                                "PaymentCash = PaymentCash+@PaymentCash, PaymentCheck = PaymentCheck+@PaymentCheck, " +
                                                                "PaymentCredit= PaymentCredit+@PaymentCredit, " +
                                                                "Balance=@Balance, Discount = Discount+@Discount, " +
                                                                "Credit = Credit + @Credit, " +
                                                                "RemainPieces = @RemainPieces, " +
                                                                "PickupDate = @PickupDate, " +
                                                                "PickupEmpID = @PickupEmpID, " +
                                                                "StrCom4 = StrCom4+@StrCom4, ZeroPay = @ZeroPay, " +
                                                                "PaymentZeroPay = @PaymentZeroPay, " +
                                                                "SplitPieces = @SplitPieces " +
                                                                "WHERE ID = @ID;";
                    }
                    else if (parWhatButton == "Pay Only")
                    {
                        query = "update Invoice SET PaymentType = ( CASE WHEN ( PaymentType = 0 ) " +
                                                                                "Then @PaymentType " +
                                                                                "ELSE (PaymentType) " +
                                                                                "END ) , " +
                                                                "Amount = @Amount, " +
                                                                "PaymentCash = PaymentCash+@PaymentCash, PaymentCheck = PaymentCheck+@PaymentCheck, " +
                                                                "PaymentCredit= PaymentCredit+@PaymentCredit, " +
                                                                "Balance=@Balance, Discount = Discount+@Discount, " +
                                                                "Credit = Credit + @Credit, " +
                                                                "StrCom4 = StrCom4+@StrCom4, ZeroPay = @ZeroPay, " +
                                                                "PaymentZeroPay = @PaymentZeroPay, " +
                                                                "SplitPieces = @SplitPieces " +
                                                                "WHERE ID = @ID;";
                    }

                    sc1.CommandText = query;
                    sc1.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                    sc1.Parameters.Add("@Amount", SqlDbType.Money);
                    sc1.Parameters.Add("@PaymentCash", SqlDbType.Money);
                    sc1.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                    sc1.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                    sc1.Parameters.Add("@Balance", SqlDbType.Money);
                    sc1.Parameters.Add("@Discount", SqlDbType.Money);
                    sc1.Parameters.Add("@Credit", SqlDbType.Money);
                    // @Reward is not used by either query. Its value is still read back after
                    // execution to work out the income record.
                    sc1.Parameters.Add("@Reward", SqlDbType.Money);
                    if (parWhatButton == "Pay")
                    {
                        sc1.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                        sc1.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                        sc1.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                    }
                    sc1.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    sc1.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);

                    sc1.Parameters.Add("@ZeroPay", SqlDbType.Money);
                    sc1.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                    sc1.Parameters.Add("@PaymentZeroPay", SqlDbType.Decimal);

                    if (parWhatButton == "Pay")
                    {
                        sc1.Parameters["@PickupDate"].Value = DateTime.Now;
                        sc1.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                        // For "Pay", the invoice is marked as picked up with no pieces remaining.
                        sc1.Parameters["@RemainPieces"].Value = 0;
                    }
                    sc1.Parameters["@ID"].Value = item.InvoiceGuid;


                    // Every tender and pool parameter starts at zero, so the read-backs after
                    // execution see 0 for anything this invoice did not use.
                    sc1.Parameters["@PaymentCash"].Value = 0;
                    sc1.Parameters["@PaymentCheck"].Value = 0;
                    sc1.Parameters["@PaymentCredit"].Value = 0;
                    sc1.Parameters["@Discount"].Value = 0;
                    sc1.Parameters["@Credit"].Value = 0;
                    sc1.Parameters["@Reward"].Value = 0;

                    sc1.Parameters["@PaymentZeroPay"].Value = decimal.Zero;
                    // StrCom4 uses the page's Page_CheckNo rather than parCheckNo, and appends
                    // nothing when it is empty.
                    if (Page_CheckNo == "")
                        sc1.Parameters["@StrCom4"].Value = "";
                    else
                        sc1.Parameters["@StrCom4"].Value = " C#" + Page_CheckNo;

                    // decInvAmount starts at the invoice balance and shrinks as credit, discount
                    // and reward are applied in that order, each capped at what is still owed.
                    // Example: balance 30, credit 20 and discount 15. Credit 20 leaves 10, and
                    // discount covers 10 while keeping 5 for the next invoice.
                    decimal decInvAmount = item.Balance;
                    if (decCredit > 0 || decDiscount > 0 || decReward > 0)
                    {
                        if (decCredit > 0)
                        {
                            if (decInvAmount >= decCredit)
                            {
                                sc1.Parameters["@Credit"].Value = decCredit;
                                // Pool amounts applied to all invoices are summed here. The total
                                // later becomes the item discounts.
                                decParTotalCredit = decParTotalCredit + decCredit;
                                decInvAmount = decInvAmount - decCredit;
                                decCredit = decimal.Zero;
                            }
                            else
                            {
                                sc1.Parameters["@Credit"].Value = decInvAmount;
                                decParTotalCredit = decParTotalCredit + decInvAmount;
                                decCredit = decCredit - decInvAmount;
                                decInvAmount = decimal.Zero;
                            }
                        }
                        if (decDiscount > 0 && decInvAmount > 0)
                        {
                            if (decInvAmount >= decDiscount)
                            {
                                sc1.Parameters["@Discount"].Value = decDiscount;
                                decParTotalCredit = decParTotalCredit + decDiscount;
                                decInvAmount = decInvAmount - decDiscount;
                                decDiscount = decimal.Zero;
                            }
                            else
                            {
                                sc1.Parameters["@Discount"].Value = decInvAmount;
                                decParTotalCredit = decParTotalCredit + decInvAmount;
                                decDiscount = decDiscount - decInvAmount;
                                decInvAmount = decimal.Zero;
                            }
                        }
                        if (decReward > 0 && decInvAmount > 0)
                        {
                            if (decInvAmount >= decReward)
                            {
                                sc1.Parameters["@Reward"].Value = decReward;
                                decParTotalCredit = decParTotalCredit + decReward;
                                decInvAmount = decInvAmount - decReward;
                                decReward = decimal.Zero;
                            }
                            else
                            {
                                sc1.Parameters["@Reward"].Value = decInvAmount;
                                decParTotalCredit = decParTotalCredit + decInvAmount;
                                decReward = decReward - decInvAmount;
                                decInvAmount = decimal.Zero;
                            }
                        }
                    }

                    // Amount is the part of the balance left after credit, discount and reward,
                    // which is the part that cash, card and check must cover.
                    sc1.Parameters["@Amount"].Value = decInvAmount;
                    if (decInvAmount > 0)
                    {
                        // Cash is used first, then card, then check, each capped at what remains.
                        // Example: 40 owed with cash 25 and card 30. Cash gives 25 and card 15,
                        // and the other 15 of card carries to the next invoice.
                        if (decCash > 0)
                        {
                            if (decInvAmount >= decCash)
                            {
                                sc1.Parameters["@PaymentCash"].Value = decCash;
                                decInvAmount = decInvAmount - decCash;
                                decCash = decimal.Zero;
                            }
                            else
                            {
                                sc1.Parameters["@PaymentCash"].Value = decInvAmount;
                                decCash = decCash - decInvAmount;
                                decInvAmount = decimal.Zero;
                            }
                        }
                        if (decCreditcard > 0 && decInvAmount > 0)
                        {
                            if (decInvAmount >= decCreditcard)
                            {
                                sc1.Parameters["@PaymentCredit"].Value = decCreditcard;
                                decInvAmount = decInvAmount - decCreditcard;
                                // ZeroPayRate is read as a percentage of the card part, rounded to
                                // cents with halves rounded away from zero. Example: rate "3" on a
                                // 50 card charge gives 1.50. An empty or "0" rate records zero.
                                if (Common.Options.ZeroPayRate != "" && Common.Options.ZeroPayRate != "0")
                                {
                                    decimal decZP = Convert.ToDecimal(Common.Options.ZeroPayRate) * Convert.ToDecimal(0.01);

                                    if (decZP > 0)
                                        decParZeroPay = Math.Round(Convert.ToDecimal(decCreditcard) * decZP, 2, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    decParZeroPay = 0;
                                }

                                sc1.Parameters["@PaymentZeropay"].Value = decParZeroPay;

                                decCreditcard = decimal.Zero;
                            }
                            else
                            {

                                // When the card pool exceeds what is owed, only the owed amount is
                                // charged to this invoice, and the zero-pay amount is figured on
                                // that part alone.
                                sc1.Parameters["@PaymentCredit"].Value = decInvAmount;
                                decCreditcard = decCreditcard - decInvAmount;
                                if (Common.Options.ZeroPayRate != "" && Common.Options.ZeroPayRate != "0")
                                {
                                    decimal decZP = Convert.ToDecimal(Common.Options.ZeroPayRate) * Convert.ToDecimal(0.01);

                                    if (decZP > 0)
                                        decParZeroPay = Math.Round(Convert.ToDecimal(decInvAmount) * decZP, 2, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    decParZeroPay = 0;
                                }

                                sc1.Parameters["@PaymentZeropay"].Value = decParZeroPay;
                                decInvAmount = decimal.Zero;
                            }
                        }

                        if (decCheck > 0 && decInvAmount > 0)
                        {
                            if (decInvAmount >= decCheck)
                            {
                                sc1.Parameters["@PaymentCheck"].Value = decCheck;
                                decInvAmount = decInvAmount - decCheck;
                                decCheck = decimal.Zero;
                            }
                            else
                            {
                                sc1.Parameters["@PaymentCheck"].Value = decInvAmount;
                                decCheck = decCheck - decInvAmount;
                                decInvAmount = decimal.Zero;
                            }
                        }
                    }
                    else
                    {
                        // An invoice fully covered by credit, discount and reward gets no tender
                        // amounts.
                        sc1.Parameters["@PaymentCash"].Value = decimal.Zero;
                        sc1.Parameters["@PaymentCredit"].Value = decimal.Zero;
                        sc1.Parameters["@PaymentCheck"].Value = decimal.Zero;
                    }
                    sc1.Parameters["@PaymentType"].Value = parPayType;

                    // ZeroPay copies the invoice's own stored value, not the amount worked out
                    // above.
                    sc1.Parameters["@ZeroPay"].Value = item.ZeroPay;
                    sc1.Parameters["@SplitPieces"].Value = 0;

                    // Balance is written as zero for every settled invoice, whatever amounts the
                    // pools supplied.
                    sc1.Parameters["@Balance"].Value = decimal.Zero;
                    sc1.ExecuteNonQuery();

                    // Under card integration no income record is written here. Otherwise one
                    // record is written per invoice, right after its update.
                    if (parCard > 0 && SettingInfo.CCIntegration == "1")
                    {
                        // from pickup trans
                    }
                    else
                    {
                        CardAuthCode = "2";
                        // The amounts just written are read back from the parameters, so the
                        // income record matches the invoice update. Payment is the balance less
                        // the pool amounts. Example: balance 30 with credit 20 and discount 10
                        // gives 0.
                        decimal decDiscount1 = Convert.ToDecimal(sc1.Parameters["@Discount"].Value);
                        decimal decCredit1 = Convert.ToDecimal(sc1.Parameters["@Credit"].Value);
                        decimal decReward1 = Convert.ToDecimal(sc1.Parameters["@Reward"].Value);
                        decimal decPayment1 = ((item.Balance - decDiscount1) - decCredit1) - decReward1;
                        savePayToIncomTB(decPayment1, item.InvoiceNoStatus.Trim(), parPayType, Convert.ToDecimal(sc1.Parameters["@PaymentCash"].Value), Convert.ToDecimal(sc1.Parameters["@PaymentCredit"].Value), Convert.ToDecimal(sc1.Parameters["@PaymentCheck"].Value), CardAuthCode, decZeroPayLeft);
                        decZeroPayLeft = decimal.Zero;
                    }
                }



                //Update InvoiceItem

                decimal decOriCredit = decParTotalCredit;

                // The pool total applied across invoices is spread over the selected grdDetails
                // rows as item discounts, in the order SelectedItems returns them. Rows are not
                // matched to invoices, so the total is used up row by row across the whole
                // selection.
                foreach (MainModule.Model.GridItem item in grdDetails.SelectedItems)
                {
                    

                    string query = "";
                    if (parWhatButton == "Pay")
                    {
                        query = "update InvoiceItem SET Payment = Payment + @Payment, " +
                                                        "Discount = @Discount, " +
                                                        "FinalPrice = @FinalPrice, " +
                                                        "PickupDate = @PickupDate, " +
                                                        "PickupEmpID = @PickupEmpID, " +
                                                        "RemainPieces = @RemainPieces," +
                                                        "IsSplit= @IsSplit " +
                                                        "WHERE ID = @ID;";
                    }
                    else if (parWhatButton == "Pay Only")
                    {
                        query = "update InvoiceItem SET Payment = Payment + @Payment, " +
                                                        "Discount = @Discount, " +
                                                        "FinalPrice = @FinalPrice, " +
                                                        "IsSplit= @IsSplit " +
                                                        "WHERE ID = @ID;";
                    }
                    SqlCommand sc1 = conn.CreateCommand();
                    sc1.CommandText = query;
                    // The whole Price text is converted. Text that is not a plain number throws
                    // after the invoice updates above have already run.
                    decimal decInvItemAmount = Convert.ToDecimal(item.Price);

                    sc1.Parameters.Add("@Payment", SqlDbType.Money);
                    sc1.Parameters.Add("@Discount", SqlDbType.Money);
                    sc1.Parameters.Add("@FinalPrice", SqlDbType.Money);

                    if (parWhatButton == "Pay")
                    {
                        sc1.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                        sc1.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                        sc1.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    }

                    sc1.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    sc1.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                    sc1.Parameters["@ID"].Value = item.ItemID;
                    // bIsSplit is never raised in this method, so IsSplit is always written as
                    // false here.
                    sc1.Parameters["@IsSplit"].Value = bIsSplit;
                    if (parWhatButton == "Pay")
                    {
                        sc1.Parameters["@PickupDate"].Value = DateTime.Now;
                        sc1.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                        sc1.Parameters["@RemainPieces"].Value = 0;
                    }
                    // Example: a total of 12 with rows priced 10 and 8. The first row gets
                    // discount 10, with final price and payment 0, leaving 2. The second row gets
                    // discount 2, with final price and payment 6.
                    if (decOriCredit > 0)
                    {
                        if((decInvItemAmount - decOriCredit) >= 0)
                        {
                            sc1.Parameters["@Discount"].Value = decOriCredit;
                            sc1.Parameters["@FinalPrice"].Value = decInvItemAmount - decOriCredit;
                            sc1.Parameters["@Payment"].Value = decInvItemAmount - decOriCredit;
                            decOriCredit = decimal.Zero;
                        }
                        else
                        {
                            sc1.Parameters["@Discount"].Value = decInvItemAmount;
                            decOriCredit = decOriCredit - decInvItemAmount;
                            sc1.Parameters["@FinalPrice"].Value = decimal.Zero;
                            sc1.Parameters["@Payment"].Value = decimal.Zero;
                        }
                    }
                    else
                    {
                        // Once the total is used up, rows get no discount and carry their full
                        // Price as final price and as added payment.
                        sc1.Parameters["@Discount"].Value = decimal.Zero;
                        sc1.Parameters["@FinalPrice"].Value = item.Price;
                        sc1.Parameters["@Payment"].Value = item.Price;
                    }

                    sc1.ExecuteNonQuery();
                }
                conn.Close();

            }
            catch (Exception ex)
            {
                // The error is logged to the file and shown to the user. Invoice and item rows
                // updated before the error keep their changes.
                MainModule.Common.GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
