/*
 * Settles a pickup payment against the invoice rows selected in grdDetails. Both methods spread
 * Page_Discount and the payment over the selected rows in selection order. Each row's share is
 * kept on its SlipItem in slipItems and on one InvoicePayment per invoice number in
 * invoicePayments, and those figures are then written to the InvoiceItem and Invoice tables over
 * one SqlConnection. PaymentProcess_2016_0423 also takes pieces off the remaining counts, stamps
 * pickup date and employee, and covers any shortfall from parCredit. PayOnlyProcess leaves piece
 * counts alone, adds to Deposit columns in its first-time branch and appends a check number note.
 * Both then take change out of the cash and pass the tender to saveDepositToIncomTB unless card
 * tender goes through card integration; failures are logged and shown rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using MainModule.Drop;


namespace MainModule.Royal.Pickup
{
    /// <summary>
    /// Interaction logic for PickupRoyalTwo.xaml
    /// </summary>
    public partial class PickupRoyalTwo : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Spreads the tender over the selected rows as a pickup: pieces are taken off, and any
        /// price the payment does not cover is drawn from parCredit. The passed parPayment is
        /// replaced whenever Page_Discount is zero or more.
        /// </summary>
        private void PaymentProcess_2016_0423(decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit)
        {
            try
            {
                // With no tender of any kind while money is still owed, nothing is allocated or
                // saved. When parAmountDue is zero or less the method goes on even with no tender,
                // so a fully discounted or prepaid pickup is still recorded.
                if (((parCash + parCard + parCheck + parCredit) == 0) && (parAmountDue > 0))
                {
                    return;   // we are done, no need to continue
                }

                // When the discount is zero or more, parPayment becomes what is owed after
                // discount, e.g. 30 due with 5 off gives 25 to spread. A negative Page_Discount
                // keeps the passed value.
                if (Page_Discount >= 0)
                {
                    parPayment = parAmountDue - Page_Discount;
                }
                

                // invoicePayments holds only this call's per-invoice totals, so it is emptied
                // before the loop fills it again.
                invoicePayments.Clear();
                int iPiece = 0;
                decimal iPrice = 0;
                // oldDiscount is the discount still left to hand out. It is used up item by item
                // in selection order, and any part larger than an item's price carries on to the
                // next item.
                decimal oldDiscount = Page_Discount;
                // One flag for the whole call: if any selected row is a partial pickup, every
                // InvoiceItem row written below gets IsSplit set.
                bool isSplit = false;

                // Collects each distinct invoice number with a leading space; after trimming it is
                // the reference passed to saveDepositToIncomTB.
                string sInvoiceNo = "";

                foreach (GridItem item in grdDetails.SelectedItems)
                {
                    // Several selected rows can share an invoice number, and they all add to one
                    // entry.
                    InvoicePayment newInvoicePayment = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);

                    if (newInvoicePayment == null)
                    {
                        newInvoicePayment = new InvoicePayment();
                        newInvoicePayment.InvoiceNo = item.InvoiceNo;
                        newInvoicePayment.Payment = 0; newInvoicePayment.Credit = 0;
                        newInvoicePayment.ThisTimePieces = 0;  
                        newInvoicePayment.PaymentType = parPayType;
                        newInvoicePayment.ID = item.InvoiceID;

                        // Both start at the invoice balance from the grid row, and the discount
                        // given to this invoice's items is subtracted from both. Payment is kept
                        // separately and is taken off Balance only when written.
                        newInvoicePayment.Amount = item.InvoiceBalance;
                        newInvoicePayment.Balance = item.InvoiceBalance;
                        newInvoicePayment.RemainPieces = item.InvoiceRemainPieces;

                        sInvoiceNo = sInvoiceNo + " " + item.InvoiceNo.ToString();

                        invoicePayments.Add(newInvoicePayment);

                        newInvoicePayment = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);
                    }

                    // Pieces : 2/2
                    string[] fields = item.Pieces.Split('\n')[1].Split('/');
                    // The second line of Pieces reads 'taken/total', e.g. '2/2'. The first number
                    // is how many pieces go out now, and a mismatch such as '1/2' marks a split. A
                    // value without a second line or a slash throws into the catch block.
                    iPiece = Convert.ToInt16(fields[0].Trim());

                    if (fields[0].Trim() != fields[1].Trim()) { isSplit = true; newInvoicePayment.Split = true; }

                    // Price : 10.00 \n 20.00
                    iPrice = Convert.ToDecimal(item.Price.Split('\n')[0].Trim()); // by item piece

                    // Rows whose ItemID has no match in slipItems get no pieces, discount or
                    // payment, though their invoice entry and number were already added above.
                    SlipItem si = slipItems.Find(x => x.ID == item.ItemID);
                    if (si != null)
                    {
                        // Updated marks the item for the InvoiceItem write below.
                        si.Updated = true;

                        si.RemainPieces = si.RemainPieces - iPiece;
                        newInvoicePayment.ThisTimePieces = newInvoicePayment.ThisTimePieces + iPiece;

                        // Case choice: the remaining payment covers this item's price after the
                        // remaining discount. Example with 5 discount and 25 to pay: a 10.00 item
                        // gets 5 discount and 5 payment, leaving 20. A following 20.00 item then
                        // gets no discount and 20 payment, leaving 0.
                        if (parPayment >= (iPrice - oldDiscount))
                        {
                            
                            // discount //
                            if (oldDiscount >= iPrice)
                            {
                                // The discount covers the whole price, so the item is free. The
                                // leftover discount carries on, and iPrice becomes 0 so no payment
                                // is added. E.g. 15 discount on a 10.00 item leaves 5 for the
                                // next.
                                oldDiscount = oldDiscount - iPrice;
                                si.Discount = iPrice;
                                si.FinalPrice = 0;
                                newInvoicePayment.Discount = newInvoicePayment.Discount + iPrice;
                                newInvoicePayment.Amount = newInvoicePayment.Amount - iPrice;
                                newInvoicePayment.Balance = newInvoicePayment.Balance - iPrice;
                                iPrice = 0;

                            }
                            else
                            {
                                // The discount is smaller than the price, so all of it goes to
                                // this item and later items get none.
                                iPrice = iPrice - oldDiscount;
                                si.Discount = oldDiscount;
                                si.FinalPrice = iPrice;
                                newInvoicePayment.Discount = newInvoicePayment.Discount + oldDiscount;
                                newInvoicePayment.Amount = newInvoicePayment.Amount - oldDiscount;
                                newInvoicePayment.Balance = newInvoicePayment.Balance - oldDiscount;
                                oldDiscount = 0;
                            }

                            // iPrice is now what this item is paid. It is added to both the
                            // invoice total and the item, and taken from what is left to allocate.
                            newInvoicePayment.Payment = newInvoicePayment.Payment + iPrice;
                            si.Payment = si.Payment + iPrice;

                            parPayment = parPayment - iPrice;
                        }
                        else
                        {
                            // The remaining payment does not cover this item. It still takes all
                            // the remaining discount, gets the rest of parPayment, and the gap is
                            // drawn from parCredit. E.g. price 10, no discount, 3 left: payment 3
                            // and toCredit 7; with 10 credit the item gets 7 more and 3 credit
                            // remains.
                            iPrice = iPrice - oldDiscount;
                            si.Discount = oldDiscount;
                            si.FinalPrice = iPrice;
                            newInvoicePayment.Discount = newInvoicePayment.Discount + oldDiscount;
                            newInvoicePayment.Amount = newInvoicePayment.Amount - oldDiscount;
                            newInvoicePayment.Balance = newInvoicePayment.Balance - oldDiscount;
                            oldDiscount = 0;

                            newInvoicePayment.Payment = newInvoicePayment.Payment + parPayment;
                            si.Payment = si.Payment + parPayment;

                            // Here iPrice has the remaining discount taken off, so the gap is
                            // measured from the discounted price.
                            decimal toCredit = iPrice - parPayment;
                            // All payment is now used, so every later item with a price above zero
                            // lands in this branch and is funded from credit alone.
                            parPayment = 0;

                            // Credit covers the gap, which counts both as payment and as credit.
                            if (parCredit >= toCredit)
                            {
                                newInvoicePayment.Payment = newInvoicePayment.Payment + toCredit;
                                newInvoicePayment.Credit = newInvoicePayment.Credit + toCredit;
                                si.Payment = si.Payment + toCredit;
                                parCredit = parCredit - toCredit;
                            }
                            else
                            {
                                // Credit falls short, so only what is left is applied. The item's
                                // Payment stays below its FinalPrice, and the invoice keeps the
                                // difference in Balance.
                                newInvoicePayment.Payment = newInvoicePayment.Payment + parCredit;
                                si.Payment = si.Payment + parCredit;
                                newInvoicePayment.Credit = newInvoicePayment.Credit + parCredit;
                                parCredit = 0;
                            }
                        }
                    }

                }

                // save items to database //
                var result = slipItems.OrderBy(item => item.SerialNo).Where(item => item.Updated == true);

                // The LINQ query is deferred, so it runs here for Count and again for the foreach.
                // Items are written in SerialNo order.
                if (result.Count() > 0)
                {
                    // One connection serves all the item and invoice updates below and is closed
                    // after the invoice loop.
                    SqlConnection con = new SqlConnection(this.connectionString);
                    con.Open();
                    SqlCommand cmd2 = con.CreateCommand();
                    // Discount is added to the stored value, while FinalPrice, Payment,
                    // RemainPieces and IsSplit are overwritten. The pickup is stamped with the
                    // current time and SettingInfo.EmployeeID.
                    cmd2.CommandText = "update InvoiceItem SET  Discount=Discount+@Discount, FinalPrice=@FinalPrice, Payment=@Payment, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID,  RemainPieces=@RemainPieces, IsSplit=@IsSplit WHERE ID = @ID;";

                    // Parameters are declared once and only their values change per item, so one
                    // command serves every row.
                    cmd2.Parameters.Add("@Discount", SqlDbType.Money);
                    cmd2.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    cmd2.Parameters.Add("@Payment", SqlDbType.Money);
                    cmd2.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    cmd2.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    cmd2.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    cmd2.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    cmd2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                    foreach (SlipItem si in result)
                    {
                        cmd2.Parameters["@ID"].Value = si.ID;
                        cmd2.Parameters["@IsSplit"].Value = isSplit;

                        cmd2.Parameters["@Discount"].Value = si.Discount;
                        cmd2.Parameters["@FinalPrice"].Value = si.FinalPrice;
                        cmd2.Parameters["@Payment"].Value = si.Payment;
                        cmd2.Parameters["@PickupDate"].Value = DateTime.Now;
                        cmd2.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                        // The slip item's count after this call's pieces were subtracted above.
                        cmd2.Parameters["@RemainPieces"].Value = si.RemainPieces;
                        
                        cmd2.ExecuteNonQuery();
                    }

                    // Invoices are written only inside this block, so with no updated items no
                    // invoice is touched.
                    if (invoicePayments.Count > 0)
                    {
                        foreach (InvoicePayment ip in invoicePayments)
                        {
                            // update invoice table //
                            // second time
                            if (ip.RemainPieces != (ip.RemainPieces - ip.ThisTimePieces) && (ip.RemainPieces - ip.ThisTimePieces) > 0)
                            {
                                SqlCommand cmd = con.CreateCommand();

                                // set splitpieces/splitdate //
                                cmd.CommandText = "update Invoice SET Discount=Discount+@Discount, Amount=@Amount, PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash, PaymentCheck= PaymentCheck+@PaymentCheck, Credit=@Credit, Balance=@Balance, RemainPieces=@RemainPieces,  PaymentCredit=PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=@SplitPieces, SplitDate=@SplitDate WHERE ID = @ID;";                                

                                cmd.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                cmd.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                                cmd.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                cmd.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                cmd.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                cmd.Parameters.Add("@Discount", SqlDbType.Money);
                                cmd.Parameters.Add("@Amount", SqlDbType.Money);
                                cmd.Parameters.Add("@Balance", SqlDbType.Money);
                                cmd.Parameters.Add("@Credit", SqlDbType.Money);
                                cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                cmd.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                cmd.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                                cmd.Parameters.Add("@SplitDate", SqlDbType.DateTime);
                                
                                cmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                                cmd.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmd.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;

                                cmd.Parameters["@SplitPieces"].Value = ip.ThisTimePieces;
                                cmd.Parameters["@SplitDate"].Value = DateTime.Now;

                                cmd.Parameters["@ID"].Value = ip.ID;
                                cmd.Parameters["@PaymentType"].Value = ip.PaymentType;
                                // All three tender columns default to zero, and only the one
                                // matching PaymentType gets the amount. The SQL adds them to the
                                // stored totals.
                                cmd.Parameters["@PaymentCash"].Value = (decimal)0;
                                cmd.Parameters["@PaymentCheck"].Value = (decimal)0;
                                cmd.Parameters["@PaymentCredit"].Value = (decimal)0;
                                cmd.Parameters["@Discount"].Value = ip.Discount;
                                cmd.Parameters["@Amount"].Value = ip.Amount;
                                // Payment includes any credit applied, so the new balance is the
                                // discounted balance less everything allocated. Amount and Credit
                                // are overwritten, not added.
                                cmd.Parameters["@Balance"].Value = ip.Balance - ip.Payment;
                                cmd.Parameters["@Credit"].Value = ip.Credit;

                                cmd.Parameters["@RemainPieces"].Value = ip.RemainPieces - ip.ThisTimePieces;

                                switch (ip.PaymentType)
                                {
                                    // Only the part not drawn from credit counts as tender, e.g.
                                    // Payment 10 with Credit 7 adds 3. Types 1, 2 and 3 go to
                                    // PaymentCash, PaymentCredit and PaymentCheck; any other type
                                    // adds nothing.
                                    case 1: cmd.Parameters["@PaymentCash"].Value = ip.Payment - ip.Credit; break;
                                    case 2: cmd.Parameters["@PaymentCredit"].Value = ip.Payment - ip.Credit; break;
                                    case 3: cmd.Parameters["@PaymentCheck"].Value = ip.Payment - ip.Credit; break;
                                }

                                cmd.ExecuteNonQuery();
                            }
                            else   // first time //
                            {
                                // Same update without the split fields, used when no pieces were
                                // taken or every remaining piece goes out now.
                                SqlCommand cmd3 = con.CreateCommand();
                                cmd3.CommandText = "update Invoice SET Discount=Discount+@Discount, Amount=@Amount, PaymentType=@PaymentType, PaymentCash=PaymentCash+@PaymentCash, PaymentCheck=PaymentCheck+@PaymentCheck, Balance=@Balance, Credit=@Credit, RemainPieces=@RemainPieces,  PaymentCredit= PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID WHERE ID = @ID;";

                                cmd3.Parameters.Add("@PaymentType", SqlDbType.SmallInt);                                
                                cmd3.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                cmd3.Parameters.Add("@PaymentCheck", SqlDbType.Money);                                                                
                                cmd3.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                cmd3.Parameters.Add("@Discount", SqlDbType.Money);
                                cmd3.Parameters.Add("@Amount", SqlDbType.Money);
                                cmd3.Parameters.Add("@Balance", SqlDbType.Money);
                                cmd3.Parameters.Add("@Credit", SqlDbType.Money);
                                cmd3.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                cmd3.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                cmd3.Parameters.Add("@RemainPieces", SqlDbType.Int);
                                cmd3.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                                cmd3.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmd3.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;

                                cmd3.Parameters["@ID"].Value = ip.ID;
                                cmd3.Parameters["@PaymentType"].Value = ip.PaymentType;
                                cmd3.Parameters["@PaymentCash"].Value = (decimal)0;
                                cmd3.Parameters["@PaymentCheck"].Value = (decimal)0;
                                cmd3.Parameters["@PaymentCredit"].Value = (decimal)0;
                                cmd3.Parameters["@Discount"].Value = ip.Discount;
                                cmd3.Parameters["@Amount"].Value = ip.Amount;
                                cmd3.Parameters["@Balance"].Value = ip.Balance - ip.Payment;
                                cmd3.Parameters["@Credit"].Value = ip.Credit;
                                // Zero when every remaining piece is picked up in this call.
                                cmd3.Parameters["@RemainPieces"].Value = ip.RemainPieces - ip.ThisTimePieces;

                                switch (ip.PaymentType)
                                {
                                    case 1: cmd3.Parameters["@PaymentCash"].Value = ip.Payment - ip.Credit; break;
                                    case 2: cmd3.Parameters["@PaymentCredit"].Value = ip.Payment - ip.Credit; break;
                                    case 3: cmd3.Parameters["@PaymentCheck"].Value = ip.Payment - ip.Credit; break;
                                }

                                cmd3.ExecuteNonQuery();
                            }
                        }
                    }

                    con.Close();
                }
                
                // Change and deposit recording are skipped when card tender is present and
                // SettingInfo.CCIntegration is '1'.
                if (!((Page_Card) > 0 && (SettingInfo.CCIntegration == "1")))
                {
                    // Cash beyond what is still owed after card, check, credit and discount is
                    // change. E.g. 30 due, 5 discount, 40 cash and nothing else: 40 - 25 = 15
                    // comes off parCash, so 25 is recorded.
                    decimal RefundCash = Page_Cash - ((Page_AmountDue) - Page_Card - Page_Check - Page_Credit - Page_Discount);
                    if (RefundCash > 0)
                    {
                        parCash = parCash - RefundCash;
                    }
                    
                    // Credit is not part of this sum, so a payment made wholly from credit records
                    // no deposit. The amount passed is what was due after discount.
                    if ((parCash + parCard + parCheck) > 0)
                        saveDepositToIncomTB(parAmountDue - Page_Discount, sInvoiceNo.Trim(), parPayType, parCash, parCard, parCheck, CardAuthCode, 2);
                }

            }
            catch (Exception ex)
            {
                // Any failure, such as a malformed Pieces or Price value or a database error, is
                // logged and shown here. Updates already executed stay in place.
                GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Records a payment on the selected invoices without picking items up. Discount and
        /// payment are spread as in PaymentProcess_2016_0423, but piece counts stay as they are,
        /// nothing is drawn from parCredit, and a check number note is appended to each invoice.
        /// </summary>
        private void PayOnlyProcess(decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit)
        {
            try
            {
                // Same early exit: with no tender while money is owed, nothing is saved.
                if (((parCash + parCard + parCheck + parCredit) == 0) && (parAmountDue > 0))
                {
                    return;   // we are done, no need to continue
                }

                if (Page_Discount >= 0)
                {
                    parPayment = parAmountDue - Page_Discount;
                }
                

                invoicePayments.Clear();
                decimal iPrice = 0;
                decimal oldDiscount = Page_Discount;

                string sInvoiceNo = "";

                // Any page credit is handed to adjustCredit first and then cleared, so the change
                // calculation at the end counts it as zero.
                if (Page_Credit > 0)
                {
                    adjustCredit();
                    Page_Credit = 0;
                }


                foreach (GridItem item in grdDetails.SelectedItems)
                {
                    InvoicePayment newInvoicePayment = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);

                    if (newInvoicePayment == null)
                    {
                        newInvoicePayment = new InvoicePayment();
                        newInvoicePayment.InvoiceNo = item.InvoiceNo;
                        newInvoicePayment.Payment = 0; newInvoicePayment.Credit = 0;
                        newInvoicePayment.ThisTimePieces = 0;
                        newInvoicePayment.PaymentType = parPayType;
                        newInvoicePayment.ID = item.InvoiceID;

                        newInvoicePayment.Amount = item.InvoiceBalance;
                        newInvoicePayment.Balance = item.InvoiceBalance;
                        newInvoicePayment.RemainPieces = item.InvoiceRemainPieces;

                        sInvoiceNo = sInvoiceNo + " " + item.InvoiceNo.ToString();

                        invoicePayments.Add(newInvoicePayment);

                        newInvoicePayment = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);
                    }

                    // Pieces : 2/2
                    string[] fields = item.Pieces.Split('\n').Last().Split('/');
                    // This path reads the last line of Pieces, so a one-line value also works. The
                    // count is parsed but not kept, and a non-numeric count throws into the catch
                    // block.
                    Convert.ToInt16(fields[0].Trim());

                    // A mismatch such as '1/2' marks only this invoice entry as split; no run-wide
                    // flag is kept here.
                    if (fields[0].Trim() != fields[1].Trim())
                    {
                        newInvoicePayment.Split = true;

                    }

                    // Price : 10.00 \n 20.00
                    iPrice = Convert.ToDecimal(item.Price.Split('\n')[0].Trim()); // by item piece

                    // Items missing from slipItems are skipped, as in the pickup path.
                    SlipItem si = slipItems.Find(x => x.ID == item.ItemID);
                    if (si != null)
                    {
                        si.Updated = true;
                        // Pieces stay at zero because nothing is picked up, and no RemainPieces
                        // value is written for items below.
                        newInvoicePayment.ThisTimePieces = 0;

                        // Only the covered case is handled. When the remaining payment is below
                        // this item's discounted price, the item gets no discount or payment,
                        // keeps the remaining discount unused, and is still flagged and written
                        // with its current values. A later cheaper item can still be paid, e.g. 5
                        // left skips a 10.00 item but pays a following 4.00 item.
                        if (parPayment >= (iPrice - oldDiscount))
                        {
                            // discount //
                            if (oldDiscount >= iPrice)
                            {
                                oldDiscount = oldDiscount - iPrice;
                                si.Discount = iPrice;
                                si.FinalPrice = 0;
                                newInvoicePayment.Discount = newInvoicePayment.Discount + iPrice;
                                newInvoicePayment.Amount = newInvoicePayment.Amount - iPrice;
                                newInvoicePayment.Balance = newInvoicePayment.Balance - iPrice;
                                iPrice = 0;
                            }
                            else
                            {
                                iPrice = iPrice - oldDiscount;
                                si.Discount = oldDiscount;
                                si.FinalPrice = iPrice;
                                newInvoicePayment.Discount = newInvoicePayment.Discount + oldDiscount;
                                newInvoicePayment.Amount = newInvoicePayment.Amount - oldDiscount;
                                newInvoicePayment.Balance = newInvoicePayment.Balance - oldDiscount;
                                oldDiscount = 0;
                            }

                            // Each covered item is funded from payment alone, and its amount is
                            // taken from what remains.
                            newInvoicePayment.Payment = newInvoicePayment.Payment + iPrice;
                            si.Payment = si.Payment + iPrice;

                            parPayment = parPayment - iPrice;
                        }
                        
                    }

                }

                // save items to database //
                var result = slipItems.OrderBy(item => item.SerialNo).Where(item => item.Updated == true);

                // Same deferred query as in the pickup path: updated items in SerialNo order.
                if (result.Count() > 0)
                {
                    SqlConnection con = new SqlConnection(this.connectionString);
                    con.Open();
                    SqlCommand cmd2 = con.CreateCommand();                    
                    // Only the money columns are written; pickup date, employee, piece counts and
                    // IsSplit are left as stored.
                    cmd2.CommandText = "update InvoiceItem SET  Discount=Discount+@Discount, FinalPrice=@FinalPrice, Payment=@Payment   WHERE ID = @ID;";

                    cmd2.Parameters.Add("@Discount", SqlDbType.Money);
                    cmd2.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    cmd2.Parameters.Add("@Payment", SqlDbType.Money);                    
                    cmd2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                    foreach (SlipItem si in result)
                    {
                        cmd2.Parameters["@ID"].Value = si.ID;
                        cmd2.Parameters["@Discount"].Value = si.Discount;
                        cmd2.Parameters["@FinalPrice"].Value = si.FinalPrice;
                        cmd2.Parameters["@Payment"].Value = si.Payment;                        
                        
                        cmd2.ExecuteNonQuery();
                    }

                    if (invoicePayments.Count > 0)
                    {

                        foreach (InvoicePayment ip in invoicePayments)
                        {
                            // update invoice table //
                            // second time
                            if (ip.RemainPieces != (ip.RemainPieces - ip.ThisTimePieces) && (ip.RemainPieces - ip.ThisTimePieces) > 0)
                            {
                                SqlCommand cmd = con.CreateCommand();
                                
                                // Partial-pickup form: adds the amount to the Payment columns and
                                // appends a note to StrCom4.
                                cmd.CommandText = "update Invoice SET  Discount=Discount+@Discount, Amount=@Amount, PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash, PaymentCheck= PaymentCheck+@PaymentCheck, Balance=@Balance,   PaymentCredit=PaymentCredit+@PaymentCredit,  StrCom4=StrCom4+@StrCom4   WHERE ID = @ID;";

                                cmd.Parameters.Add("@PaymentType", SqlDbType.SmallInt);                                
                                cmd.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                cmd.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                cmd.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                cmd.Parameters.Add("@Discount", SqlDbType.Money);
                                cmd.Parameters.Add("@Amount", SqlDbType.Money);
                                cmd.Parameters.Add("@Balance", SqlDbType.Money);                                
                                cmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                                cmd.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);
                                

                                cmd.Parameters["@ID"].Value = ip.ID;
                                cmd.Parameters["@PaymentType"].Value = ip.PaymentType;
                                cmd.Parameters["@PaymentCash"].Value = (decimal)0;
                                cmd.Parameters["@PaymentCheck"].Value = (decimal)0;
                                cmd.Parameters["@PaymentCredit"].Value = (decimal)0;
                                cmd.Parameters["@Discount"].Value = ip.Discount;
                                cmd.Parameters["@Amount"].Value = ip.Amount;
                                cmd.Parameters["@Balance"].Value = ip.Balance - ip.Payment;


                                switch (ip.PaymentType)
                                {
                                    // The full Payment goes to the tender column, because this
                                    // method never applies credit to an entry.
                                    case 1: cmd.Parameters["@PaymentCash"].Value = ip.Payment; break;
                                    case 2: cmd.Parameters["@PaymentCredit"].Value = ip.Payment; break;
                                    case 3: cmd.Parameters["@PaymentCheck"].Value = ip.Payment; break;
                                }

                                // For PaymentType 3, 5, 6 or 7, ' C#' and the text of lblCheckNo
                                // are appended to StrCom4. Other types append an empty string.
                                if (ip.PaymentType == 3 || ip.PaymentType == 5 || ip.PaymentType == 6 || ip.PaymentType == 7)
                                {
                                    cmd.Parameters["@StrCom4"].Value = " C#" + this.lblCheckNo.Content.ToString();
                                }
                                else
                                {
                                    cmd.Parameters["@StrCom4"].Value = "";
                                    
                                }

                                cmd.ExecuteNonQuery();
                            }
                            else   // first time //
                            {
                                // Reached when no pieces are taken or none would remain. The
                                // amount goes to the Deposit columns instead of Payment, with
                                // DepositType taken from PaymentType.
                                SqlCommand cmd3 = con.CreateCommand();                                
                                cmd3.CommandText = "update Invoice SET Discount=Discount+@Discount, Amount=@Amount, DepositType=@DepositType, DepositCash=DepositCash+@DepositCash, DepositCheck=DepositCheck+@DepositCheck, Balance=@Balance,   DepositCredit= DepositCredit+@DepositCredit, StrCom4=StrCom4+@StrCom4    WHERE ID = @ID;";

                                cmd3.Parameters.Add("@DepositType", SqlDbType.SmallInt);                                
                                cmd3.Parameters.Add("@DepositCash", SqlDbType.Money);
                                cmd3.Parameters.Add("@DepositCheck", SqlDbType.Money);
                                cmd3.Parameters.Add("@DepositCredit", SqlDbType.Money);
                                cmd3.Parameters.Add("@Discount", SqlDbType.Money);
                                cmd3.Parameters.Add("@Amount", SqlDbType.Money);
                                cmd3.Parameters.Add("@Balance", SqlDbType.Money);                                
                                cmd3.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                                cmd3.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);

                                cmd3.Parameters["@ID"].Value = ip.ID;
                                cmd3.Parameters["@DepositType"].Value = ip.PaymentType;
                                cmd3.Parameters["@DepositCash"].Value = (decimal)0;
                                cmd3.Parameters["@DepositCheck"].Value = (decimal)0;
                                cmd3.Parameters["@DepositCredit"].Value = (decimal)0;
                                cmd3.Parameters["@Discount"].Value = ip.Discount;
                                cmd3.Parameters["@Amount"].Value = ip.Amount;
                                cmd3.Parameters["@Balance"].Value = ip.Balance - ip.Payment;
                               

                                // Types 1, 2 and 3 fill DepositCash, DepositCredit and
                                // DepositCheck; other types add nothing to them.
                                switch (ip.PaymentType)
                                {
                                    case 1: cmd3.Parameters["@DepositCash"].Value = ip.Payment; break;
                                    case 2: cmd3.Parameters["@DepositCredit"].Value = ip.Payment; break;
                                    case 3: cmd3.Parameters["@DepositCheck"].Value = ip.Payment; break;
                                }

                                if (ip.PaymentType == 3 || ip.PaymentType == 5 || ip.PaymentType == 6 || ip.PaymentType == 7)
                                {
                                    cmd3.Parameters["@StrCom4"].Value = " C#" + this.lblCheckNo.Content.ToString();
                                }
                                else
                                {
                                    cmd3.Parameters["@StrCom4"].Value = "";
                                    
                                }

                                cmd3.ExecuteNonQuery();
                            }
                        }
                    }

                    con.Close();
                }
                                

                // Same change calculation as the pickup path. Page_Credit was cleared above when
                // positive, so it counts as zero here.
                if (!((Page_Card) > 0 && (SettingInfo.CCIntegration == "1")))
                {
                    decimal RefundCash = Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount);
                    if (RefundCash > 0)
                    {
                        parCash -= RefundCash;
                    }
                    
                    if ((parCash + parCard + parCheck) > 0)
                    {
                        // Recorded against Page_AmountDue after discount, with 1 as the last
                        // argument where the pickup path passes 2.
                        saveDepositToIncomTB(Page_AmountDue - Page_Discount, sInvoiceNo.Trim(), parPayType, parCash, parCard, parCheck, CardAuthCode, 1);

                        // When something was owed, RawPrinterHelper.escDrawer is sent raw to a
                        // printer. PrinterName is used when Options.REmployeeCashdrawer is 0 and
                        // SettingInfo.checkPassword is set; otherwise the printer named in
                        // SettingInfo.EmployeeCashdrawer is used.
                        if (Page_AmountDue > 0)
                        {
                            string sOut = "";

                            sOut += RawPrinterHelper.escDrawer;

                            if (Options.REmployeeCashdrawer == 0 && SettingInfo.checkPassword)
                            {
                                RawPrinterHelper.SendStringToPrinter(PrinterName, sOut);
                            }
                            else
                            {
                                RawPrinterHelper.SendStringToPrinter(SettingInfo.EmployeeCashdrawer, sOut);
                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Uses the same message text as the pickup path, so log entries do not say which
                // of the two methods failed.
                GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());
            }
        }
    }
}
