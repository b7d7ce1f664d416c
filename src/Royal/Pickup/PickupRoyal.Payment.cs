/*
 * Records a pickup payment on the pickup screen. PaymentProcess walks the selected rows of
 * grdDetails and spreads Page_Discount, the payment and then store credit over the matching
 * slipItems, grouping the totals per invoice in the shared invoicePayments list. It then writes
 * each updated InvoiceItem row and each Invoice row on one connection, using takeTender to split
 * mixed cash, card and check amounts across invoices, and finally records the deposit in Income.
 * updateCustomerVisitTimes bumps a per-customer counter for wash-and-fold pickups, and
 * getInvoiceNos builds a space-separated invoice number list from the rows selected in
 * grdInventory.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;


namespace MainModule.Royal.Pickup {
    /// <summary>
    /// Interaction logic for PickupRoyal.xaml
    /// </summary>
    public partial class PickupRoyal : System.Windows.Controls.UserControl, INotifyPropertyChanged {
        #region Main Methods
        /// <summary>
        /// Adds one to the customer's IntCom2 counter, but only when the wash-and-fold check leaves
        /// Page_boWashFold true; otherwise it returns without touching the database.
        /// </summary>
        private void updateCustomerVisitTimes()
        {
            try
            {                
                // Runs before Page_boWashFold is read, so the flag is tested after this check.
                checkWashNFold();

                if (!Page_boWashFold)
                {
                    return;
                }

                // Opens a new connection for this one statement and closes it again once the
                // update has run.
                SqlConnection Conn = new SqlConnection(connectionString);
                Conn.Open();

                SqlCommand Command = Conn.CreateCommand();

                // Increments the stored value rather than setting it, so each call adds exactly
                // one; if no Customer row has this ID, nothing changes and no error is raised.
                Command.CommandText = "update Customer SET IntCom2 = IntCom2+1 where ID = @ID;";
                Command.Parameters.Add("@ID", SqlDbType.Int);
                Command.Parameters["@ID"].Value = customerID;
                Command.ExecuteNonQuery();

                Conn.Close();
            }
            catch (Exception ex)
            {
                // Errors are written to the log file and shown to the user, then swallowed, so the
                // caller carries on as if the update had run.
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }

	    private void writeHistoryNreturn(string parAuthCode)
        {
            return;
        }

        /// <summary>
        /// Joins the invoice numbers of the rows selected in grdInventory with single spaces.
        /// Example: selected rows with InvoiceNoStatus "1001\nReady" and "1002\nPartial" give "1001
        /// 1002"; with nothing selected the result is an empty string.
        /// </summary>
        private string getInvoiceNos()
        {
            string tempString = "";

            for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
            {
                // InvoiceNoStatus holds the number on its first line and more text after a
                // newline, so only the part before the first newline is kept.
                string[] tempSplit = ((GridPickupInvoice)grdInventory.SelectedItems[i]).InvoiceNoStatus.Split(new Char[] { '\n' });

                tempString = tempString + " " + tempSplit[0];
            }

            // Each number was added with a space in front, so the leading space is trimmed off.
            tempString = tempString.TrimStart();
            return tempString; 


        }
        #endregion Main Methods


        #region Payment
        /// <summary>
        /// Spreads the discount, the payment and store credit over the items selected in
        /// grdDetails, saves the result to InvoiceItem and Invoice, then records the deposit in
        /// Income. parPayType picks how the tender is split: 1 cash, 2 card, 3 check, and 4 to 7
        /// mixed.
        /// </summary>
        private void PaymentProcess(decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit)
        {
            try
            {
                // strInvoiceNos is a shared field rebuilt on each call from the invoices seen
                // below, each number with a leading space.
                strInvoiceNos = "";

                // With no tender at all and something still owed, nothing is recorded; a zero
                // amount due with no tender still goes on.
                if (parCash + parCard + parCheck + parCredit == 0 && parAmountDue > 0)
                {
                    return;
                }

                // A zero or positive page discount is taken off the amount due once here; the same
                // discount is also spread over the items below.
                if (Page_Discount >= 0)
                {
                    parAmountDue -= Page_Discount;
                }

                // invoicePayments is shared with the rest of the class and is rebuilt from scratch
                // for every payment.
                invoicePayments.Clear();

                int tempPieces = 0;
                decimal tempAmount = 0;
                // Running remainder of the discount; the first items in the selection use it up
                // before later ones get any.
                decimal tempDiscount = Page_Discount;
                // One flag for the whole payment: if any selected item is only partly picked up,
                // every updated item row is written with IsSplit set.
                bool tempSplit = false;

                string tempInvoiceNos = "";

                // Items are handled in selection order, and that order decides which items absorb
                // the discount, the payment and the credit.
                foreach (MainModule.Model.GridItem itemSelected in grdDetails.SelectedItems)
                {

                    // Groups items by invoice number, so each invoice gets a single InvoicePayment
                    // that collects totals for all its selected items.
                    var invoicePayment = invoicePayments.Find(x => x.InvoiceNo == itemSelected.InvoiceNo);
                    if (invoicePayment == null)
                    {
                        invoicePayment = new MainModule.Drop.InvoicePayment();
                        invoicePayment.InvoiceNo = itemSelected.InvoiceNo;
                        strInvoiceNos = strInvoiceNos + " " + itemSelected.InvoiceNo;
                        invoicePayment.Payment = 0;
                        invoicePayment.Credit = 0;
                        invoicePayment.ThisTimePieces = 0;
                        invoicePayment.PaymentType = parPayType;
                        invoicePayment.ID = itemSelected.InvoiceID;
                        // Balance and RemainPieces come from the first selected item of each
                        // invoice and are treated as invoice-wide values.
                        invoicePayment.Balance = itemSelected.InvoiceBalance;
                        invoicePayment.RemainPieces = itemSelected.InvoiceRemainPieces;

                        // tempInvoiceNos is the list later used to find or create the Income row.
                        tempInvoiceNos = tempInvoiceNos + " " + itemSelected.InvoiceNo.ToString();

                        invoicePayments.Add(invoicePayment);
                        invoicePayment = invoicePayments.Find(x => x.InvoiceNo == itemSelected.InvoiceNo);
                    }

                    // Pieces holds "taken/total"; for "2/5", two pieces are taken now out of five.
                    string[] tempSplitPieces = itemSelected.Pieces.Split('/');
                    // A Pieces value that is not a number, or is too large for a 16-bit integer,
                    // throws here and lands in the outer catch.
                    tempPieces = Convert.ToInt16(tempSplitPieces[0].Trim());

                    // Differing counts mean only part of the item leaves now, which marks both the
                    // invoice and the whole payment as split.
                    if (tempSplitPieces[0].Trim() != tempSplitPieces[1].Trim())
                    {
                        tempSplit = true;
                        invoicePayment.Split = true;
                    }

                    // Only the first line of the Price text is parsed as the item's price.
                    tempAmount = Convert.ToDecimal(itemSelected.Price.Split(new Char[] { '\n' })[0].Trim());

                    // An item missing from slipItems gets no pieces, discount or payment here;
                    // only its invoice entry, created above, remains.
                    SlipItem tempSlipItem = slipItems.Find(x => x.ID == itemSelected.ItemID);
                    if (tempSlipItem != null)
                    {
                        tempSlipItem.Updated = true;
                        // Lowers the item's remaining pieces by the pieces taken now, and flags
                        // the item so it is written back below.
                        tempSlipItem.RemainPieces = tempSlipItem.RemainPieces - tempPieces;

                        invoicePayment.ThisTimePieces = invoicePayment.ThisTimePieces + tempPieces;

                        // Chooses whether the payment left can cover this item's price after the
                        // remaining discount. Example: discount 5, items priced 3 and 10, payment
                        // 8. The first item takes 3 of the discount and costs 0, leaving 2. The
                        // second costs 10 − 2 = 8, which the payment of 8 just covers.
                        if (parPayment >= (tempAmount - tempDiscount))
                        {
                            // The discount left covers the whole price, so the item costs nothing
                            // and the rest of the discount carries on to the next item.
                            if (tempDiscount >= tempAmount)
                            {
                                tempDiscount = tempDiscount - tempAmount;
                                tempSlipItem.Discount = tempAmount;
                                tempSlipItem.FinalPrice = 0;

                                invoicePayment.Discount = invoicePayment.Discount + tempAmount;
                                invoicePayment.Amount = invoicePayment.Amount - tempAmount;
                                invoicePayment.Balance = invoicePayment.Balance - tempAmount;

                                tempAmount = 0;
                            }
                            else
                            {
                                tempAmount = tempAmount - tempDiscount;
                                tempSlipItem.Discount = tempDiscount;
                                tempSlipItem.FinalPrice = tempAmount;

                                invoicePayment.Discount = invoicePayment.Discount + tempDiscount;
                                invoicePayment.Amount = invoicePayment.Amount - tempDiscount;
                                invoicePayment.Balance = invoicePayment.Balance - tempDiscount;


                                tempDiscount = 0;
                            }

                            // Adds the discounted price to the invoice and the item, and takes it
                            // out of the payment left. The payment never drops below zero, since
                            // this branch runs only when it covers the price.
                            invoicePayment.Payment = invoicePayment.Payment + tempAmount;
                            tempSlipItem.Payment = tempSlipItem.Payment + tempAmount;
                            parPayment = parPayment - tempAmount;
                        }
                        else
                        {
                            // The payment falls short of this item. Whatever payment is left goes
                            // on it, and the shortfall is taken from store credit. Any discount
                            // still left is taken off its price first.
                            invoicePayment.Payment = invoicePayment.Payment + parPayment;
                            // The item's Payment keeps adding up, so store credit added below
                            // lands on top of the cash share already put here.
                            tempSlipItem.Payment = tempSlipItem.Payment + parPayment;



                            // The discount here is always smaller than the price.
                            tempAmount = tempAmount - tempDiscount;
                            tempSlipItem.Discount = tempDiscount;
                            tempSlipItem.FinalPrice = tempAmount;

                            invoicePayment.Discount = invoicePayment.Discount + tempDiscount;
                            invoicePayment.Amount = invoicePayment.Amount - tempDiscount;
                            invoicePayment.Balance = invoicePayment.Balance - tempDiscount;

                            tempDiscount = 0;

                            // This shortfall is worked out from the price after the discount.
                            decimal tempOStandard = tempAmount - parPayment;

                            // The payment is used up, so any later item with a price still owed
                            // also falls into this branch and is paid only from store credit.
                            parPayment = 0;

                            // Credit covers as much of the shortfall as it can. Example: price 10,
                            // no discount, payment left 4, credit 5. The shortfall is 6, credit
                            // covers 5, so the item's payment is 9 and the credit drops to 0.
                            if (parCredit >= tempOStandard)
                            {
                                invoicePayment.Payment = invoicePayment.Payment + tempOStandard;
                                invoicePayment.Credit = invoicePayment.Credit + tempOStandard;

                                tempSlipItem.Payment = tempSlipItem.Payment + tempOStandard;
                                parCredit = parCredit - tempOStandard;
                            }
                            else
                            {
                                invoicePayment.Payment = invoicePayment.Payment + parCredit;
                                tempSlipItem.Payment = tempSlipItem.Payment + parCredit;
                                invoicePayment.Credit = invoicePayment.Credit + parCredit;
                                parCredit = 0;
                            }
                        }
                    }

                }

                // The filter runs over the whole slipItems list, so every item with Updated set is
                // written, in SerialNo order.
                var tempUpdateItems = slipItems.OrderBy(item => item.SerialNo).Where(item => item.Updated == true);

                if (tempUpdateItems.Count() > 0)
                {
                    // The item updates and the invoice updates below share this connection. No
                    // transaction is opened, so each statement stands on its own.
                    SqlConnection updateItemConn = new SqlConnection(connectionString);
                    updateItemConn.Open();
                    SqlCommand updateItemCommand = updateItemConn.CreateCommand();

                    // Discount is added to the stored value and FinalPrice is recomputed in SQL
                    // from the stored price, the discount and Tax. Payment and RemainPieces are
                    // overwritten with the totals kept on the slip item.
                    updateItemCommand.CommandText = "update InvoiceItem SET  Discount=Discount+ @Discount, FinalPrice=FinalPrice-@Discount+Tax, Payment=@Payment, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID,  RemainPieces=@RemainPieces, IsSplit=@IsSplit WHERE ID = @ID;";
                    updateItemCommand.Parameters.Add("@Discount", SqlDbType.Money);
                    updateItemCommand.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    updateItemCommand.Parameters.Add("@Payment", SqlDbType.Money);
                    updateItemCommand.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    updateItemCommand.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    updateItemCommand.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    updateItemCommand.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    updateItemCommand.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                    // One command is reused and only its parameter values change for each item.
                    foreach (SlipItem tmpItem in tempUpdateItems)
                    {
                        updateItemCommand.Parameters["@ID"].Value = tmpItem.ID;
                        // The same split flag goes on every row written in this payment.
                        updateItemCommand.Parameters["@IsSplit"].Value = tempSplit;
                        updateItemCommand.Parameters["@Discount"].Value = tmpItem.Discount;
                        updateItemCommand.Parameters["@FinalPrice"].Value = tmpItem.FinalPrice;
                        updateItemCommand.Parameters["@Payment"].Value = tmpItem.Payment;
                        // Each row gets the time it is written and the employee from SettingInfo.
                        updateItemCommand.Parameters["@PickupDate"].Value = DateTime.Now;
                        updateItemCommand.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                        updateItemCommand.Parameters["@RemainPieces"].Value = tmpItem.RemainPieces;

                        updateItemCommand.ExecuteNonQuery();
                    }

                    // Invoice rows are written only inside this block, so they are saved only when
                    // at least one item was updated.
                    if (invoicePayments.Count > 0)
                    {
                        // Running totals of each tender, shared across all invoices so mixed
                        // payments are split between them without counting any amount twice.
                        decimal tempCashLeft = parCash;
                        decimal tempCardLeft = parCard;
                        decimal tempCheckLeft = parCheck;

                        foreach (MainModule.Drop.InvoicePayment tmpPayment in invoicePayments)
                        {
                            // True when pieces are taken now and some still remain afterwards, a
                            // partial pickup. Only this case stamps SplitDate.
                            if (tmpPayment.RemainPieces != tmpPayment.RemainPieces - tmpPayment.ThisTimePieces && tmpPayment.RemainPieces - tmpPayment.ThisTimePieces > 0)
                            {
                                SqlCommand invoicePaymentCommand = updateItemConn.CreateCommand();
                                // Credit, Balance and RemainPieces are overwritten, while
                                // Discount, the tender columns and SplitPieces are added to the
                                // stored values.
                                invoicePaymentCommand.CommandText = "update Invoice SET Discount=Discount+@Discount, Amount=Amount-@Discount, PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash, PaymentCheck= PaymentCheck+@PaymentCheck, Credit=@Credit, Balance=@Balance, RemainPieces=@RemainPieces,  PaymentCredit=PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=SplitPieces+@SplitPieces, SplitDate=@SplitDate WHERE ID = @ID;";
                                invoicePaymentCommand.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                invoicePaymentCommand.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                                invoicePaymentCommand.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@Discount", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@Balance", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@Credit", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                invoicePaymentCommand.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                invoicePaymentCommand.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                                invoicePaymentCommand.Parameters.Add("@SplitDate", SqlDbType.DateTime);
                                invoicePaymentCommand.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                                invoicePaymentCommand.Parameters["@PickupDate"].Value = DateTime.Now;
                                invoicePaymentCommand.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;

                                invoicePaymentCommand.Parameters["@SplitPieces"].Value = tmpPayment.ThisTimePieces;
                                invoicePaymentCommand.Parameters["@SplitDate"].Value = DateTime.Now;

                                invoicePaymentCommand.Parameters["@ID"].Value = tmpPayment.ID;
                                invoicePaymentCommand.Parameters["@PaymentType"].Value = tmpPayment.PaymentType;
                                invoicePaymentCommand.Parameters["@PaymentCash"].Value = 0;
                                invoicePaymentCommand.Parameters["@PaymentCheck"].Value = 0;
                                invoicePaymentCommand.Parameters["@PaymentCredit"].Value = 0;
                                invoicePaymentCommand.Parameters["@Discount"].Value = tmpPayment.Discount;
                                // The invoice's balance, already lowered by its discount above,
                                // minus everything paid now, including store credit.
                                invoicePaymentCommand.Parameters["@Balance"].Value = tmpPayment.Balance - tmpPayment.Payment;
                                invoicePaymentCommand.Parameters["@Credit"].Value = tmpPayment.Credit;
                                invoicePaymentCommand.Parameters["@RemainPieces"].Value = tmpPayment.RemainPieces - tmpPayment.ThisTimePieces;

                                // Only the single-tender types are written for a partial pickup;
                                // for any other type all three tender columns get 0.
                                switch (tmpPayment.PaymentType)
                                {
                                    case 1:
                                        // The tender share is the payment minus the store credit,
                                        // so credit is not also counted as cash, card or check.
                                        invoicePaymentCommand.Parameters["@PaymentCash"].Value = tmpPayment.Payment - tmpPayment.Credit;
                                        break;
                                    case 2:
                                        // Card amounts are stored in the PaymentCredit column.
                                        invoicePaymentCommand.Parameters["@PaymentCredit"].Value = tmpPayment.Payment - tmpPayment.Credit;
                                        break;
                                    case 3:
                                        invoicePaymentCommand.Parameters["@PaymentCheck"].Value = tmpPayment.Payment - tmpPayment.Credit;
                                        break;
                                }

                                invoicePaymentCommand.ExecuteNonQuery();
                            }
                            else
                            {
                                // A full pickup, or an invoice with no pieces taken now. This
                                // statement writes no SplitDate but still adds SplitPieces.
                                SqlCommand invoicePaymentCommand = updateItemConn.CreateCommand();
                                invoicePaymentCommand.CommandText = "update Invoice SET Discount=Discount+@Discount, Amount=Amount-@Discount, PaymentType=@PaymentType, PaymentCash=PaymentCash+@PaymentCash, PaymentCheck=PaymentCheck+@PaymentCheck, Balance=@Balance, Credit=@Credit, RemainPieces=@RemainPieces,  PaymentCredit= PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=SplitPieces+@SplitPieces WHERE ID = @ID;";
                                invoicePaymentCommand.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                invoicePaymentCommand.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@Discount", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@Balance", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@Credit", SqlDbType.Money);
                                invoicePaymentCommand.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                invoicePaymentCommand.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                invoicePaymentCommand.Parameters.Add("@RemainPieces", SqlDbType.Int);
                                invoicePaymentCommand.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                                invoicePaymentCommand.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                                invoicePaymentCommand.Parameters["@PickupDate"].Value = DateTime.Now;
                                invoicePaymentCommand.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                invoicePaymentCommand.Parameters["@ID"].Value = tmpPayment.ID;
                                invoicePaymentCommand.Parameters["@PaymentType"].Value = tmpPayment.PaymentType;
                                invoicePaymentCommand.Parameters["@PaymentCash"].Value = 0;
                                invoicePaymentCommand.Parameters["@PaymentCheck"].Value = 0;
                                invoicePaymentCommand.Parameters["@PaymentCredit"].Value = 0;
                                invoicePaymentCommand.Parameters["@Discount"].Value = tmpPayment.Discount;
                                invoicePaymentCommand.Parameters["@Balance"].Value = tmpPayment.Balance - tmpPayment.Payment;
                                invoicePaymentCommand.Parameters["@Credit"].Value = tmpPayment.Credit;
                                invoicePaymentCommand.Parameters["@SplitPieces"].Value = tmpPayment.ThisTimePieces;
                                invoicePaymentCommand.Parameters["@RemainPieces"].Value = tmpPayment.RemainPieces - tmpPayment.ThisTimePieces;

                                // What this invoice should draw from real tender; takeTender
                                // lowers it as each tender is taken.
                                decimal tempShare = tmpPayment.Payment - tmpPayment.Credit;
                                // Reference check against the last entry, which takes every
                                // remaining tender amount so the totals add up even when shares
                                // fall short.
                                bool tempLast = tmpPayment == invoicePayments[invoicePayments.Count - 1];

                                switch (tmpPayment.PaymentType)
                                {
                                    case 1:
                                        invoicePaymentCommand.Parameters["@PaymentCash"].Value = tmpPayment.Payment - tmpPayment.Credit;
                                        break;
                                    case 2:
                                        invoicePaymentCommand.Parameters["@PaymentCredit"].Value = tmpPayment.Payment - tmpPayment.Credit;
                                        break;
                                    case 3:
                                        invoicePaymentCommand.Parameters["@PaymentCheck"].Value = tmpPayment.Payment - tmpPayment.Credit;
                                        break;
                                    // Mixed tender types 4 to 7 write each invoice's share of
                                    // the cash, card and check amounts, and the last invoice
                                    // takes whatever remains.
                                    case 4:
                                        // Cash is taken before card, so cash covers the share
                                        // first and card only what is left.
                                        invoicePaymentCommand.Parameters["@PaymentCash"].Value = takeTender(ref tempCashLeft, ref tempShare, tempLast);
                                        invoicePaymentCommand.Parameters["@PaymentCredit"].Value = takeTender(ref tempCardLeft, ref tempShare, tempLast);
                                        break;
                                    case 5:
                                        invoicePaymentCommand.Parameters["@PaymentCash"].Value = takeTender(ref tempCashLeft, ref tempShare, tempLast);
                                        invoicePaymentCommand.Parameters["@PaymentCheck"].Value = takeTender(ref tempCheckLeft, ref tempShare, tempLast);
                                        break;
                                    case 6: // Card Check
                                        invoicePaymentCommand.Parameters["@PaymentCredit"].Value = takeTender(ref tempCardLeft, ref tempShare, tempLast);
                                        invoicePaymentCommand.Parameters["@PaymentCheck"].Value = takeTender(ref tempCheckLeft, ref tempShare, tempLast);
                                        break;
                                    case 7: // Card Cash Check
                                        invoicePaymentCommand.Parameters["@PaymentCash"].Value = takeTender(ref tempCashLeft, ref tempShare, tempLast);
                                        invoicePaymentCommand.Parameters["@PaymentCredit"].Value = takeTender(ref tempCardLeft, ref tempShare, tempLast);
                                        invoicePaymentCommand.Parameters["@PaymentCheck"].Value = takeTender(ref tempCheckLeft, ref tempShare, tempLast);
                                        break;
                                }

                                invoicePaymentCommand.ExecuteNonQuery();
                            }
                        }
                    }
                    updateItemConn.Close();

                }
                
                #region Save Deposit to Income

                // When a card was used and card integration is on, only the cash and check columns
                // of the Income row are updated. Otherwise a full deposit is saved.
                if (Page_Card > 0 && SettingInfo.CCIntegration == "1")
                {
                    try
                    {
                        // With no cash or check there is nothing to update in this branch.
                        if (parCash + parCheck > 0)
                        {
                            SqlConnection Conn = new SqlConnection(connectionString);
                            Conn.Open();

                            SqlCommand Command = Conn.CreateCommand();

                            // The row is matched on the whole space-joined invoice list, so it is
                            // found only when InvoiceNo holds that same text.
                            Command.CommandText = "Update Income Set PayCash=@PayCash, PayCheck=@PayCheck where InvoiceNo = @InvoiceNo";
                            Command.Parameters.Add("@PayCash", SqlDbType.Decimal);
                            Command.Parameters.Add("@PayCheck", SqlDbType.Decimal);
                            Command.Parameters.Add("@InvoiceNo", SqlDbType.NVarChar);

                            Command.Parameters["@PayCash"].Value = parCash;
                            Command.Parameters["@payCheck"].Value = parCheck;
                            Command.Parameters["@InvoiceNo"].Value = tempInvoiceNos.Trim();

                            Command.ExecuteNonQuery();

                            Conn.Close();

                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure here is only shown, not logged, and the rest of the method
                        // still runs.
                        System.Windows.MessageBox.Show("PickUp : saveDepositToIncomTB() " + ex.Message.ToString());
                    }
                }
                else
                {                   
                    // Cash beyond what is still owed after card, check, credit and discount is
                    // change given back and is not recorded. Example: due 50, discount 5, nothing
                    // else, cash 60: the excess is 60 − 45 = 15, so 45 is recorded.
                    decimal tempOver2 = Page_Cash - (this.Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount);
                    if (tempOver2 > 0)
                    {
                        parCash = parCash - tempOver2;
                    }                                                      

                    // Nothing is saved to Income when the cash left after change, card and check
                    // add up to zero.
                    if (parCash + parCard + parCheck > 0)
                    {
                        // parAmountDue already had Page_Discount taken off above, so it is passed
                        // as it is.
                        saveDepositToIncomTB(parAmountDue, tempInvoiceNos.Trim(), parPayType, parCash, parCard, parCheck, CardAuthCode, 2);
                    }
                }
                
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure stops the rest of the method. Statements already run stay saved,
                // since each committed on its own.
                GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Takes this invoice's part of one tender and lowers both the tender remaining and the
        /// share. Example: share 30 with 20 cash and 50 card left. Cash takes 20, leaving share 10,
        /// and card takes 10. On the last invoice each tender gives up all that remains, whatever
        /// the share.
        /// </summary>
        private decimal takeTender(ref decimal parLeft, ref decimal parShare, bool parAll)
        {
            // A negative share is clamped to zero, so it takes nothing unless parAll is set.
            decimal tempTake = parAll ? parLeft : Math.Min(parLeft, Math.Max(parShare, 0));
            parLeft = parLeft - tempTake;
            parShare = parShare - tempTake;
            return tempTake;
        }
        #endregion
    }
}
