/*
 * Applies a pickup payment to the invoice rows selected in the grid and saves the result to the
 * database. PaymentProcess subtracts the page discount from the amount due and settles any page
 * credit through adjustCredit. It then walks the selected grid rows, keeping one InvoicePayment
 * per invoice number in the invoicePayments field and spreading the discount, the payment and the
 * remaining credit over the matching SlipItem entries in slipItems. The changed items are written
 * to InvoiceItem, then each invoice goes to Invoice with its tenders split by payment type through
 * takeTender. Cash and check totals finally go to the Income table, either by a direct update or
 * through saveDepositToIncomTB.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using MainModule.Common;
using MainModule.Model;
using InvoicePayment = MainModule.Drop.InvoicePayment;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyalTwo : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// parPayment is the amount spread over the selected items, and parPayType is the tender
        /// code (1 to 7) read by the switches below. Besides its parameters the method reads and
        /// changes class state: grdDetails, slipItems, invoicePayments, strInvoiceNos, the Page_
        /// values, decZeropay and _zeropayRate. It returns nothing. Every result goes to the
        /// database, or to a message box if an error occurs.
        /// </summary>
        private void PaymentProcess(decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit)
        {
            try
            {
                
                // strInvoiceNos is a class field, so it is reset here to list only the invoices
                // handled in this call.
                strInvoiceNos = "";
                //In case every parameter(tenders) is 0.00, i.e. PayCard button has been clicked and then nothing is given by tenders and then user moves to the other tender
                //Hence, in this case, nothing happens. 
                if ((parCash + parCard + parCheck + parCredit) == 0 && parAmountDue > 0)
                {
                    return;
                }
                // The page discount is taken off the amount due before anything else, and this net
                // amount is what saveDepositToIncomTB receives. Example: due 40 and discount 5
                // give 35. A discount of 0 leaves the amount unchanged.
                if(Page_Discount >=0 )
                {
                    parAmountDue = parAmountDue - Page_Discount;
                }            

                if (Page_Credit > 0)
                {
                    // After adjustCredit the local credit is zeroed. The shortfall branch in the
                    // item loop then has no credit to draw on, so it adds 0 to payment and credit.
                    // When Page_Credit is 0 or less, the parCredit passed in is kept and used
                    // there.
                    adjustCredit();                   
                    parCredit = 0;
                    Page_Credit = parCredit;
                }

                // invoicePayments is a class field. Clearing it keeps entries from an earlier call
                // from being written to Invoice again.
                invoicePayments.Clear();
                int intThisTimePieces = 0;
                decimal decPrice = 0;
                decimal decZeropay = 0;
                // decDiscount is the part of the page discount not yet given to an item. Items use
                // it up in grid selection order, and once it reaches 0 the later items get no
                // discount.
                decimal decDiscount = Page_Discount;                
                // isSplit turns true if any selected row is a partial pickup. It is then written
                // as IsSplit on every updated item, not only on the partial ones.
                bool isSplit = false;
                // Despite its name, this holds the invoice numbers, separated by spaces. After
                // trimming it becomes the InvoiceNo key used for the Income table.
                String strInvoiceIDs = "";

                // Add payment to invocie Items              
                foreach (GridItem selItem in grdDetails.SelectedItems)
                {
                    // Several grid rows can belong to one invoice. They all share one
                    // InvoicePayment, found by invoice number, so their pieces, discounts and
                    // payments add up on it.
                    InvoicePayment thisInvoice = invoicePayments.Find(x => x.InvoiceNo == selItem.InvoiceNo);
                    if (thisInvoice == null)
                    {
                        thisInvoice = new InvoicePayment();
                        thisInvoice.InvoiceNo = selItem.InvoiceNo;
                        strInvoiceNos = strInvoiceNos + " " + selItem.InvoiceNo;
                        
                            thisInvoice.Payment = 0; //at present !! there is no payment made on "invoice"                      
                        
                        thisInvoice.ThisTimePieces = 0;
                        thisInvoice.PaymentType = parPayType;
                        thisInvoice.ID = selItem.InvoiceID;
                        // Balance, credit and remaining pieces come from the first row seen for
                        // each invoice. Later rows of the same invoice do not refresh them.
                        thisInvoice.Balance = selItem.InvoiceBalance;
                        thisInvoice.Credit = selItem.InvoiceCredit;
                        thisInvoice.RemainPieces = selItem.InvoiceRemainPieces;
                        strInvoiceIDs = strInvoiceIDs +" " + selItem.InvoiceNo.ToString();
                        invoicePayments.Add(thisInvoice);
                        thisInvoice = invoicePayments.Find(x => x.InvoiceNo == selItem.InvoiceNo);
                    }
                    // Pieces has the form "taken/original", as in "3/5". Text without a '/' or
                    // with a non-numeric count throws, and the outer catch reports the error.
                    string[] items = selItem.Pieces.Split('/');
                    //Exceptional Processing for Partial Pick Up 
                    //if Pieces < OrgPieces = Pieces/OrgPieces like 3/5 or Pieces = Pieces/Pieces like 3/3
                    intThisTimePieces = Convert.ToInt16(items[0].Trim());

                    // "3/5" marks the row and its invoice as split. "5/5" does not.
                    if (items[0].Trim() != items[1].Trim()){
                        isSplit = true;
                        thisInvoice.Split = true;
                    }

                    // Only the first line of the Price text is parsed. A value that is not a
                    // number throws into the outer catch.
                    decPrice = Convert.ToDecimal((selItem.Price.Split('\n'))[0].Trim()); //Perhaps, it is unnecessary action. It will be only for premium model
                

                    //In a same invoice, the items can be checked several times for split.
                    SlipItem item = slipItems.Find(x => x.ID == selItem.ItemID);
                    // A grid row with no matching SlipItem is skipped. Its invoice entry still
                    // exists, but it gets no pieces, discount or payment from that row.
                    if (item != null)
                    {
       
                        // Updated is the flag that later selects this item for the InvoiceItem
                        // update.
                        item.Updated = true;
                        item.RemainPieces = item.RemainPieces - intThisTimePieces;
                    
                        thisInvoice.ThisTimePieces = thisInvoice.ThisTimePieces + intThisTimePieces;
                        // This branch runs when the payment left covers the item's price after
                        // discount. Example: price 30, discount 5, payment 100. Since 100 >= 25,
                        // the item gets discount 5 and payment 25, decDiscount becomes 0 and
                        // parPayment becomes 75.
                        if (parPayment >= decPrice - decDiscount)
                        {
                            // If the discount left covers the whole price, the item is fully
                            // discounted. Example: price 10 and discount 15 give item discount 10,
                            // 5 discount carried to the next item, and no payment.
                            if (decDiscount >= decPrice)
                            {
                                decDiscount = decDiscount - decPrice;
                                item.Discount = decPrice;
                                thisInvoice.Discount = thisInvoice.Discount + decPrice;
                                thisInvoice.Amount = thisInvoice.Amount - decPrice;
                                thisInvoice.Balance = thisInvoice.Balance - decPrice;
                                decPrice = 0;
                            }
                            else
                            {
                                decPrice = decPrice - decDiscount;
                                item.Discount = decDiscount;
                                thisInvoice.Discount = thisInvoice.Discount + decDiscount;
                                thisInvoice.Amount = thisInvoice.Amount - decDiscount;
                                thisInvoice.Balance = thisInvoice.Balance - decDiscount;
                                decDiscount = 0;
                            }                        

                            // The net price is added to both the invoice payment and the item
                            // payment. It is then taken from the payment still to spread.
                            thisInvoice.Payment = thisInvoice.Payment + decPrice;
                            item.Payment = item.Payment + decPrice;
                            parPayment -= decPrice;
                        }
                        else
                        {                       
                            // The payment left does not cover the item. All remaining discount is
                            // applied, all remaining payment goes to the item, and the shortfall
                            // in temp is drawn from the credit.
                            decPrice = decPrice - decDiscount;
                            item.Discount = decDiscount;
                            thisInvoice.Discount = thisInvoice.Discount + decDiscount;
                            thisInvoice.Amount = thisInvoice.Amount - decDiscount;
                            thisInvoice.Balance = thisInvoice.Balance - decDiscount;
                            decDiscount = 0;
                            thisInvoice.Payment = thisInvoice.Payment + parPayment;
                            item.Payment = item.Payment + parPayment;
                            decimal temp = decPrice - parPayment;
                            parPayment = 0;   
                            // Example: net price 30 with payment 20 leaves temp 10. With credit 15
                            // the item gets 10 more and 5 credit remains. With credit 4 it gets 4
                            // and the credit drops to 0. The credit used is also added to the
                            // invoice's Credit.
                            if(parCredit >= temp)
                                {
                                    thisInvoice.Payment = thisInvoice.Payment + temp;
                                    thisInvoice.Credit  = thisInvoice.Credit + temp; 
                                    item.Payment = item.Payment + temp;
                                    parCredit = parCredit - temp;
                                }
                                else
                                {
                                    thisInvoice.Payment = thisInvoice.Payment + parCredit;
                                    item.Payment = item.Payment + parCredit;
                                    thisInvoice.Credit  = thisInvoice.Credit + parCredit; 
                                    parCredit = 0;
                                }
                           
                        }
                    }
                } //foreach (GridItem selItem in grdDetails.SelectedItems)

                // Save payment
                IEnumerable<SlipItem> updatedItems = slipItems.OrderBy(item => item.SerialNo).Where(item => item.Updated);
                // The database is touched only when at least one item changed. With no updated
                // items, the InvoiceItem and Invoice writes are both skipped, but the Income step
                // below still runs.
                if (updatedItems.Count() > 0)
                {
                    // One connection serves both the item and the invoice updates, and it is
                    // closed once they are done.
                    SqlConnection conn = new SqlConnection(connectionString);
                    conn.Open();
                    SqlCommand cmd = conn.CreateCommand();

                    // Discount is incremented and FinalPrice is lowered by the discount with Tax
                    // added. Payment and RemainPieces are set to the values collected in the loop,
                    // not added.
                    cmd.CommandText = "update InvoiceItem SET  Discount=Discount+ @Discount, FinalPrice=FinalPrice-@Discount+Tax, Payment=@Payment, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID,  RemainPieces=@RemainPieces, IsSplit=@IsSplit WHERE ID = @ID;";
                    cmd.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                    cmd.Parameters.Add("@Payment", System.Data.SqlDbType.Money);
                    cmd.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);
                    cmd.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);

                    cmd.Parameters.Add("@RemainPieces", System.Data.SqlDbType.Int);

                    cmd.Parameters.Add("@IsSplit", System.Data.SqlDbType.Bit);
                    cmd.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);

                    
                    // The same command and parameters are reused for every item. Only the values
                    // change, and items are written in SerialNo order.
                    foreach (SlipItem item in updatedItems)
                    {                        
                        cmd.Parameters["@ID"].Value = item.ID;
                        cmd.Parameters["@IsSplit"].Value = isSplit;
                        cmd.Parameters["@Discount"].Value = item.Discount;
                        cmd.Parameters["@Payment"].Value = item.Payment;
                        // DateTime.Now is read on each pass, so the items can get slightly
                        // different pickup times.
                        cmd.Parameters["@PickupDate"].Value = DateTime.Now;
                        cmd.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;

                        cmd.Parameters["@RemainPieces"].Value = item.RemainPieces;
                        cmd.ExecuteNonQuery();
                    }

                    // Each invoice gets one UPDATE. The two statements below differ in that only
                    // the partial-pickup one sets SplitDate.
                    if (invoicePayments.Count > 0)
                    {
                        // Write payment to Invoce Table
                        decZeropay = this.decZeropay;
                        // Running amounts of the cash, card and check tender not yet given to an
                        // order.
                        decimal decCashLeft = parCash;
                        decimal decCardLeft = parCard;
                        decimal decCheckLeft = parCheck;

                        // The tender totals and the rebate budget carry over from one invoice to
                        // the next. An invoice earlier in the list therefore takes its share
                        // before a later one.
                        foreach (InvoicePayment payment in invoicePayments)
                        {
                           
                            
                            // The first test holds whenever ThisTimePieces is not 0, so this
                            // branch is for pickups that leave pieces behind. Example: 5 remaining
                            // and 3 taken leave 2, so this branch runs. Taking all 5, or taking
                            // none, goes to the else branch.
                            if (payment.RemainPieces != payment.RemainPieces - payment.ThisTimePieces && payment.RemainPieces - payment.ThisTimePieces > 0)
                            {
                                
                                cmd = conn.CreateCommand();
                                // Cash, check, credit card, split pieces, zero-pay and StrCom4 are
                                // added to the stored values. Balance, Credit, RemainPieces and
                                // PaymentType are overwritten.
                                cmd.CommandText = " update Invoice SET Discount=Discount+@Discount, Amount=Amount-@Discount, PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash, PaymentCheck= PaymentCheck+@PaymentCheck, Credit=@Credit, Balance=@Balance, RemainPieces=@RemainPieces,  PaymentCredit=PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=SplitPieces+@SplitPieces, SplitDate=@SplitDate, StrCom4=StrCom4+@StrCom4, PaymentZeroPay=PaymentZeroPay + @PaymentZeroPay WHERE ID = @ID;";
                                cmd.Parameters.Add("@PaymentType", System.Data.SqlDbType.SmallInt);
                                cmd.Parameters.Add("@RemainPieces", System.Data.SqlDbType.SmallInt);
                                
                                cmd.Parameters.Add("@PaymentCash", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@PaymentCheck", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@PaymentCredit", System.Data.SqlDbType.Money);

                                cmd.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@Balance", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@Credit", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);
                                cmd.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                                cmd.Parameters.Add("@SplitPieces", System.Data.SqlDbType.SmallInt);
                                cmd.Parameters.Add("@SplitDate", System.Data.SqlDbType.DateTime);
                                cmd.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);

                                cmd.Parameters.Add("@StrCom4", System.Data.SqlDbType.VarChar, 20);

                                cmd.Parameters.Add("@PaymentZeroPay", System.Data.SqlDbType.Money);


                                cmd.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmd.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                cmd.Parameters["@SplitPieces"].Value = payment.ThisTimePieces;
                                cmd.Parameters["@SplitDate"].Value = DateTime.Now;
                                cmd.Parameters["@ID"].Value = payment.ID;
                                cmd.Parameters["@PaymentType"].Value = payment.PaymentType;


                                // All tenders start at 0, so only the ones set by the switch below
                                // are nonzero.
                                cmd.Parameters["@PaymentCash"].Value = 0;
                                cmd.Parameters["@PaymentCheck"].Value = 0;
                                cmd.Parameters["@PaymentCredit"].Value = 0;

                                cmd.Parameters["@Discount"].Value = payment.Discount;
                                // The stored balance is the discounted balance minus this payment.
                                // Example: balance 50, discount 5 and payment 45 store 0.
                                cmd.Parameters["@Balance"].Value = payment.Balance - payment.Payment;
                                cmd.Parameters["@Credit"].Value = payment.Credit;
                                cmd.Parameters["@RemainPieces"].Value = (payment.RemainPieces - payment.ThisTimePieces);
                                cmd.Parameters["@PaymentZeroPay"].Value = 0;
                                // Share of this order still to be taken from the mixed tenders.
                                decimal decShare = payment.Payment;
                                // Codes other than 1 to 7 match no case, so all three tenders stay
                                // 0 for that invoice.
                                switch (payment.PaymentType)
                                {   // Cash
                                    case 1:                                       
                                        cmd.Parameters["@PaymentCash"].Value = payment.Payment;
                                        break;
                                    // Card
                                    case 2:
                                        cmd.Parameters["@PaymentCredit"].Value = payment.Payment;
                                        // The rebate is _zeropayRate percent of the card payment,
                                        // rounded to cents, and capped by the budget left.
                                        // Example: payment 100 at rate 2 gives 2.00. With only
                                        // 1.50 left, 1.50 is recorded and the budget becomes 0.
                                        if (decZeropay >= Math.Round(payment.Payment * _zeropayRate * 0.01m, 2, MidpointRounding.AwayFromZero))
                                            {
                                                cmd.Parameters["@PaymentZeroPay"].Value = Math.Round(payment.Payment * _zeropayRate * 0.01m, 2, MidpointRounding.AwayFromZero);
                                                decZeropay = decZeropay - Math.Round(payment.Payment * _zeropayRate * 0.01m, 2, MidpointRounding.AwayFromZero);
                                            }
                                            else
                                            {
                                                cmd.Parameters["@PaymentZeroPay"].Value = decZeropay;
                                                decZeropay = 0;
                                            }                                       
                                        break;
                                    // Check
                                    case 3:
                                        cmd.Parameters["@PaymentCheck"].Value = payment.Payment;
                                        break;
                                    // Cash + Card
                                    case 4:
                                        // Each order gets its share of the tenders. Cash is
                                        // taken last, so any change given comes off cash.
                                        cmd.Parameters["@PaymentCredit"].Value = takeTender(ref decCardLeft, ref decShare);
                                        cmd.Parameters["@PaymentCash"].Value = takeTender(ref decCashLeft, ref decShare);

                                        break;
                                    // Cash + Check
                                    case 5:
                                        // The check is used before cash. Example: check 30, cash
                                        // 50 and share 60 give check 30 and cash 30, leaving 20
                                        // cash for later invoices.
                                        cmd.Parameters["@PaymentCheck"].Value = takeTender(ref decCheckLeft, ref decShare);
                                        cmd.Parameters["@PaymentCash"].Value = takeTender(ref decCashLeft, ref decShare);
                                        break;
                                    // Card + Check
                                    case 6:
                                        // Card and check only. Any share the card cannot cover is
                                        // taken from the check.
                                        cmd.Parameters["@PaymentCredit"].Value = takeTender(ref decCardLeft, ref decShare);
                                        cmd.Parameters["@PaymentCheck"].Value = takeTender(ref decCheckLeft, ref decShare);
                                        break;
                                    // Cash + Card + Check
                                    case 7:
                                        cmd.Parameters["@PaymentCredit"].Value = takeTender(ref decCardLeft, ref decShare);
                                        cmd.Parameters["@PaymentCheck"].Value = takeTender(ref decCheckLeft, ref decShare);
                                        cmd.Parameters["@PaymentCash"].Value = takeTender(ref decCashLeft, ref decShare);
                                        break;
                                }
                                // On this path the check number is appended only for check
                                // payments (type 3). The empty string adds nothing to StrCom4.
                                if (payment.PaymentType == 3)
                                {
                                    cmd.Parameters["@StrCom4"].Value = " C#" + lblCheckNo.Content.ToString();
                                }
                                else
                                {
                                    cmd.Parameters["@StrCom4"].Value = "";
                                }
                                cmd.ExecuteNonQuery();
                            }
                            else
                            {
                                // This is the statement for a full pickup, or for no pieces taken.
                                // It has the same updates as above but no SplitDate.
                                cmd = conn.CreateCommand();
                                cmd.CommandText = " update Invoice SET Discount=Discount+@Discount, Amount=Amount-@Discount, PaymentType=@PaymentType, PaymentCash=PaymentCash+@PaymentCash, PaymentCheck=PaymentCheck+@PaymentCheck, Balance=@Balance, Credit=@Credit, RemainPieces=@RemainPieces,  PaymentCredit= PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=SplitPieces+@SplitPieces, StrCom4=StrCom4+@StrCom4,  PaymentZeroPay=PaymentZeroPay + @PaymentZeroPay   WHERE ID = @ID;";
                                
                                cmd.Parameters.Add("@PaymentType", System.Data.SqlDbType.SmallInt);
                                cmd.Parameters.Add("@PaymentCash", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@PaymentCheck", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@PaymentCredit", System.Data.SqlDbType.Money);

                                cmd.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@Balance", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@Credit", System.Data.SqlDbType.Money);
                                cmd.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);
                                cmd.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                                cmd.Parameters.Add("@RemainPieces", System.Data.SqlDbType.Int);
                                
                                cmd.Parameters.Add("@SplitPieces", System.Data.SqlDbType.SmallInt);
                                cmd.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);

                                cmd.Parameters.Add("@StrCom4", System.Data.SqlDbType.VarChar, 20);

                                cmd.Parameters.Add("@PaymentZeroPay", System.Data.SqlDbType.Money);


                                cmd.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmd.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                cmd.Parameters["@ID"].Value = payment.ID;
                                cmd.Parameters["@PaymentType"].Value = payment.PaymentType;


                                cmd.Parameters["@PaymentCash"].Value = 0; 
                                cmd.Parameters["@PaymentCheck"].Value = 0; 
                                cmd.Parameters["@PaymentCredit"].Value = 0; 

                                cmd.Parameters["@Discount"].Value = payment.Discount;
                                cmd.Parameters["@Balance"].Value = payment.Balance - payment.Payment;
                                cmd.Parameters["@Credit"].Value = payment.Credit;

                                cmd.Parameters["@SplitPieces"].Value = payment.ThisTimePieces;                               
                                cmd.Parameters["@RemainPieces"].Value = (payment.RemainPieces - payment.ThisTimePieces);
                                cmd.Parameters["@PaymentZeroPay"].Value = 0;
                                decimal decShare = payment.Payment;

                                // This switch matches the one above, except that Cash + Card (case
                                // 4) uses cash first and gives the card part a rebate.
                                switch (payment.PaymentType)
                                {   // Cash
                                    case 1:                                       
                                        cmd.Parameters["@PaymentCash"].Value = payment.Payment;
                                        break;
                                    // Card
                                    case 2:
                                        cmd.Parameters["@PaymentCredit"].Value = payment.Payment;
                                        if (decZeropay >= Math.Round(payment.Payment * _zeropayRate * 0.01m, 2, MidpointRounding.AwayFromZero))
                                        {
                                                cmd.Parameters["@PaymentZeroPay"].Value = Math.Round(payment.Payment * _zeropayRate * 0.01m, 2, MidpointRounding.AwayFromZero);
                                                decZeropay = decZeropay - Math.Round(payment.Payment * _zeropayRate * 0.01m, 2, MidpointRounding.AwayFromZero);
                                        }
                                        else
                                        {
                                                cmd.Parameters["@PaymentZeroPay"].Value = decZeropay;
                                                decZeropay = 0;
                                        }                                       
                                        break;
                                    // Check
                                    case 3:
                                        cmd.Parameters["@PaymentCheck"].Value = payment.Payment;
                                        break;
                                    // Cash + Card
                                    case 4:
                                        // Cash + Card is shared out across orders. Cash is used
                                        // first, and only the card part earns a rebate. Example:
                                        // cash 50 and an order payment of 80 give cash 50, card
                                        // 30, a rebate on 30, and decCashLeft becomes 0.
                                        if (decCashLeft >= payment.Payment)
                                        {
                                            cmd.Parameters["@PaymentCash"].Value = payment.Payment;
                                            cmd.Parameters["@PaymentCredit"].Value = 0;
                                            decCashLeft = decCashLeft - payment.Payment;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@PaymentCash"].Value = decCashLeft;
                                            decimal decRemainCash = payment.Payment - decCashLeft;
                                            cmd.Parameters["@PaymentCredit"].Value = decRemainCash;
                                            // decCardLeft is reduced so that later orders see
                                            // only the card amount not yet assigned.
                                            decCardLeft = decCardLeft - decRemainCash;
                                            decCashLeft = 0;
                                            // The rebate on the card part follows the same
                                            // rounding and budget cap as a card-only payment.
                                            if (decZeropay >= Math.Round(decRemainCash * _zeropayRate * 0.01m, 2, MidpointRounding.AwayFromZero))
                                            {
                                                cmd.Parameters["@PaymentZeroPay"].Value = Math.Round(decRemainCash * _zeropayRate * 0.01m, 2, MidpointRounding.AwayFromZero);
                                                decZeropay = decZeropay - Math.Round(decRemainCash * _zeropayRate * 0.01m, 2, MidpointRounding.AwayFromZero);
                                            }
                                            else
                                            {
                                                cmd.Parameters["@PaymentZeroPay"].Value = decZeropay;
                                                decZeropay = 0;
                                            }      
                                        }
                                        break;
                                    // Cash + Check
                                    case 5:
                                        cmd.Parameters["@PaymentCheck"].Value = takeTender(ref decCheckLeft, ref decShare);
                                        cmd.Parameters["@PaymentCash"].Value = takeTender(ref decCashLeft, ref decShare);
                                        break;
                                    // Card + Check
                                    case 6:
                                        cmd.Parameters["@PaymentCredit"].Value = takeTender(ref decCardLeft, ref decShare);
                                        cmd.Parameters["@PaymentCheck"].Value = takeTender(ref decCheckLeft, ref decShare);
                                        break;
                                    // Cash + Card + Check
                                    case 7:
                                        cmd.Parameters["@PaymentCredit"].Value = takeTender(ref decCardLeft, ref decShare);
                                        cmd.Parameters["@PaymentCheck"].Value = takeTender(ref decCheckLeft, ref decShare);
                                        cmd.Parameters["@PaymentCash"].Value = takeTender(ref decCashLeft, ref decShare);
                                        break;
                                }
                                // On this path the check number is appended for every type that
                                // includes a check: 3, 5, 6 and 7.
                                if (payment.PaymentType == 3 || payment.PaymentType == 5 || payment.PaymentType == 6 || payment.PaymentType == 7)
                                {
                                    cmd.Parameters["@StrCom4"].Value = " C#" + lblCheckNo.Content.ToString();
                                }
                                else
                                {
                                    cmd.Parameters["@StrCom4"].Value = "";
                                }
                                cmd.ExecuteNonQuery();
                            }
                        } //foreach (InvoicePayment payment in invoicePayments)                       
                    }
                       
                    conn.Close();
                }

                // With card integration set to "1" and a card amount on the page, cash and check
                // go straight onto the Income rows whose InvoiceNo equals the trimmed invoice
                // list, such as "1001 1002". Otherwise the else branch removes change from the
                // cash and calls saveDepositToIncomTB.
                if (Page_Card > 0 && SettingInfo.CCIntegration == "1")
                {
                    // Just in case Cash and Check are given
                    try
                    {
                        // When neither cash nor check was given, Income is left alone.
                        if (parCash + parCheck > 0)
                        {
                            SqlConnection conn1 = new SqlConnection(connectionString);
                            conn1.Open();
                            SqlCommand cmd1 = conn1.CreateCommand();
                            cmd1.CommandText = "Update Income Set PayCash=@PayCash, PayCheck=@PayCheck where InvoiceNo = @InvoiceNo";
                            cmd1.Parameters.Add("@PayCash", System.Data.SqlDbType.Decimal);
                            cmd1.Parameters.Add("@PayCheck", System.Data.SqlDbType.Decimal);
                            cmd1.Parameters.AddWithValue("@InvoiceNo", strInvoiceIDs.Trim());
                            cmd1.Parameters["@PayCash"].Value = parCash;
                            cmd1.Parameters["@payCheck"].Value = parCheck;
                            cmd1.ExecuteNonQuery();
                            conn1.Close();
                        }
                    }
                    catch (Exception ex1)
                    {
                        // An error here is shown but not rethrown, so the method finishes normally
                        // and the outer catch does not log it.
                        System.Windows.MessageBox.Show("PickUp : saveDepositToIncomTB() " + ex1.Message.ToString());
                    }
                }
                else
                {
                    // Change is the cash tendered minus what the other tenders, credit and
                    // discount leave unpaid. Example: due 100, check 20, cash 100 and nothing else
                    // give 100 - 80 = 20, so 20 is taken off the cash saved. This uses the Page_
                    // values, not the parameters.
                    decimal decRetCash = Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount);
                        if (decRetCash > 0)
                        {
                            parCash = parCash - decRetCash;
                        }

                    // if Cash + Check + Card !== 0
                    if (parCash + parCard + parCheck > 0)
                    {
                        // 판매대금 Income 테블에 저장 병행
                        saveDepositToIncomTB(parAmountDue, strInvoiceIDs.Trim(), parPayType, parCash, parCard, parCheck, CardAuthCode, 2);
                    
                    }
                    
                }
            } // try
            catch (Exception ex)
            {
                // Any exception stops the remaining steps. Updates already run stay in the
                // database. The error is logged to file and shown to the user.
                GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Takes as much of an order's share as the tender still has, and lowers both.
        /// </summary>
        private static decimal takeTender(ref decimal parLeft, ref decimal parShare)
        {
            // The share is lowered along with the tender, so the next call only has to cover what
            // this tender could not. Example: left 50 and share 80 give 50, with left 0 and share
            // 30. Left 100 and share 80 give 80, with left 20 and share 0.
            decimal decTake = Math.Min(parLeft, parShare);
            parLeft = parLeft - decTake;
            parShare = parShare - decTake;
            return decTake;
        }
    }
}
