/*
 * Applies a pickup payment to the rows selected in grdDetails and saves the result to the
 * InvoiceItem and Invoice tables, then records the money taken through saveDepositToIncomTB. Both
 * methods follow the same path. They read each selected grid row, match it to an entry in
 * slipItems by ItemID, and spread Page_Discount and the payment across those entries in selection
 * order. They group the totals per invoice in invoicePayments and write every slip item flagged
 * Updated. PaymentProcess_2016_0423 also records picked-up pieces, split state and pickup
 * employee, while PayOnlyProcess writes only money columns and can open a cash drawer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using System.Data.SqlClient;
using MainModule.Model;
using System.Data;
using System.Linq.Expressions;
using MainModule.Drop;
using zRCustomerList;
using System.ComponentModel;
using Microsoft.Reporting;
using Microsoft.Reporting.WinForms;
using MainModule.Royal;
using POSLink;
using AuthorizeNet;
using Twilio;
using System.ServiceProcess;
using System.Speech.Synthesis;
using Microsoft.VisualBasic;
using System.Speech.Recognition;
using System.Management;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyal : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region - payment -

        /// <summary>
        /// Records a pickup with payment. Selected rows whose ItemID is not found in slipItems
        /// change no piece or money totals but still add their invoice to invoicePayments. Every
        /// exception is logged and shown rather than thrown. Updates already executed stay in the
        /// database, because the commands run without a transaction.
        /// </summary>
        private void PaymentProcess_2016_0423(decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit)
        {
            try
            {
                // With no tender of any kind and a positive amount due, nothing is saved. When the
                // amount due is zero, processing goes on with no tender, for example when a
                // discount covers the whole pickup.
                if (parCash + parCard + parCheck + parCredit == decimal.Zero && parAmountDue > decimal.Zero)
                {
                    return;
                }

                // The passed parPayment is replaced whenever the discount is zero or more. It only
                // survives as given when Page_Discount is negative.
                if (Page_Discount >= decimal.Zero)
                {
                    parPayment = parAmountDue - Page_Discount;
                }

                // invoicePayments is shared state, so it is emptied to drop totals left from an
                // earlier call.
                invoicePayments.Clear();

                int pieces = 0;
                
                decimal itemPrice = 0M;

                // Working copy of the discount, used up item by item as the loop applies it.
                decimal discount = Page_Discount;

                // Becomes true if any selected item is only partly picked up. The same value is
                // later written to IsSplit for every updated item, not per item.
                bool splitStatus = false;
                // Space-separated invoice numbers in the order first seen, trimmed before being
                // passed to saveDepositToIncomTB.
                string invInBill = "";

                // Selected rows of the same invoice share one InvoicePayment, so its Payment,
                // Credit, Discount and ThisTimePieces add up across those rows. Amount and Balance
                // both start from the row's InvoiceBalance.
                foreach (GridItem item in grdDetails.SelectedItems)
                {
                    
                    //Find invoice payment by invoice number
                    InvoicePayment invoice = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);
                    // The payment type comes from parPayType, so every invoice in this call gets
                    // the same type.
                    if (invoice == null)
                    {
                        invoice = new InvoicePayment();
                        invoice.InvoiceNo = item.InvoiceNo;
                        invoice.Payment = 0;
                        invoice.Credit = 0;
                        invoice.ThisTimePieces = 0;
                        invoice.PaymentType = parPayType;
                        invoice.ID = item.InvoiceID;
                        invoice.Amount = item.InvoiceBalance;
                        invoice.Balance = item.InvoiceBalance;
                        invoice.RemainPieces = item.InvoiceRemainPieces;
                        invInBill = invInBill + " " + item.InvoiceNo;
                        invoicePayments.Add(invoice);
                        invoice = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);
                    }
                    // Pieces is read from the second line of the text, as "taken/total". For
                    // example, a second line of "2/3" gives pieces 2 and marks a split because 2
                    // differs from 3. A missing line or slash, or a count outside the Int16 range,
                    // throws and ends up in the catch block.
                    string[] partPieces = item.Pieces.Split('\n')[1].Split('/');

                    pieces = Convert.ToInt16(partPieces[0].Trim());
                    if (partPieces[0].Trim() != partPieces[1].Trim())
                    {
                        splitStatus = true;
                        invoice.Split = true;
                    }
                    // Only the first line of the Price text is parsed as the item's price. Text
                    // that is not a decimal throws.
                    itemPrice = Convert.ToDecimal(item.Price.Split('\n')[0].Trim());

                    SlipItem sltem = slipItems.Find(x => x.ID == item.ItemID);

                    if (sltem != null)
                    {
                        sltem.Updated = true;
                        // Removes the picked-up pieces from the item's remaining count and adds
                        // them to the invoice's count for this visit. These feed RemainPieces and
                        // the split check below.
                        sltem.RemainPieces -= pieces;
                        invoice.ThisTimePieces += pieces;

                        // The branch runs when the remaining payment covers the item's price after
                        // the remaining discount. A negative right side, where the discount
                        // exceeds the price, always passes as long as parPayment is not below it.
                        if (parPayment >= itemPrice - discount)
                        {
                            // The discount swallows the whole item. For example, with discount 5
                            // and price 3, discount drops to 2, the item gets Discount 3 and
                            // FinalPrice 0, and nothing is paid for it.
                            if (discount >= itemPrice)
                            {
                                discount -= itemPrice;
                                sltem.Discount = itemPrice;
                                sltem.FinalPrice = 0;

                                invoice.Discount += itemPrice;
                                invoice.Amount -= itemPrice;
                                invoice.Balance -= itemPrice;

                                itemPrice = 0;
                            }
                            else
                            {
                                // The rest of the discount goes to this item. For example, with
                                // price 8 and discount 2, FinalPrice is 6 and discount drops to 0,
                                // so later items get no discount.
                                itemPrice -= discount;

                                sltem.Discount = discount;
                                sltem.FinalPrice = itemPrice;

                                invoice.Discount += discount;
                                invoice.Amount -= discount;
                                invoice.Balance -= discount;

                                discount = 0;
                            }
                            // Pays the discounted price. Continuing the example, with parPayment
                            // 10 the item and invoice gain 6 and parPayment drops to 4.
                            invoice.Payment += itemPrice;
                            sltem.Payment += itemPrice;
                            parPayment -= itemPrice;
                        }
                        else
                        {
                            // The payment falls short. This branch leaves the discount untouched,
                            // so the shortfall is taken from the full item price. All remaining
                            // payment goes to the item, and parPayment reaches zero for the rest
                            // of the loop.
                            invoice.Payment += parPayment;
                            sltem.Payment += parPayment;
                            decimal noPayment = itemPrice - parPayment;
                            parPayment = 0;
                            // The shortfall is covered from parCredit as far as it reaches. For
                            // example, with price 8, payment 3 and credit 10, the shortfall is 5,
                            // credit drops to 5, and invoice Credit and Payment each gain 5.
                            // Invoice Credit is later taken back out of the tender column.
                            if (parCredit >= noPayment)
                            {
                                invoice.Payment += noPayment;
                                invoice.Credit += noPayment;
                                sltem.Payment += noPayment;
                                parCredit -= noPayment;
                            }
                            else
                            {
                                invoice.Payment += parCredit;
                                sltem.Payment += parCredit;
                                invoice.Credit += parCredit;
                                parCredit = 0;
                            }
                        }
                    }
                }
                // Despite its name, this query selects the items flagged Updated and puts them in
                // SerialNo order. It is deferred, so it is evaluated once for Count() and again
                // for the foreach.
                var unUpdatedSlipItems = slipItems.OrderBy(item => item.SerialNo)
                                                   .Where(item => item.Updated);
                if (unUpdatedSlipItems.Count() > 0)
                {
                    // One connection serves the item updates and the invoice updates. It is opened
                    // only when at least one item was updated, so invoices are not written
                    // otherwise.
                    SqlConnection conn = new SqlConnection(connectionString);
                    conn.Open();
                    SqlCommand command1 = conn.CreateCommand();

                    // The stored Discount is increased by the item's Discount, while FinalPrice,
                    // Payment and RemainPieces are replaced by the in-memory values. Payment is
                    // the item's running total in slipItems.
                    command1.CommandText =
                        "update InvoiceItem SET  Discount=Discount+@Discount, FinalPrice=@FinalPrice, Payment=@Payment, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID,  RemainPieces=@RemainPieces, IsSplit=@IsSplit WHERE ID = @ID;";

                    command1.Parameters.Add("@Discount", SqlDbType.Money);
                    command1.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    command1.Parameters.Add("@Payment", SqlDbType.Money);
                    command1.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    command1.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    command1.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    command1.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    command1.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                    foreach (SlipItem uitem in unUpdatedSlipItems)
                    {
                        command1.Parameters["@ID"].Value = uitem.ID;
                        // command1 is built once and its parameter values are reset for each item
                        // before every ExecuteNonQuery.
                        command1.Parameters["@IsSplit"].Value = splitStatus;
                        command1.Parameters["@Discount"].Value = uitem.Discount;
                        command1.Parameters["@FinalPrice"].Value = uitem.FinalPrice;
                        command1.Parameters["@Payment"].Value = uitem.Payment;
                        command1.Parameters["@PickupDate"].Value = DateTime.Now;
                        command1.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                        command1.Parameters["@RemainPieces"].Value = uitem.RemainPieces;
                        command1.ExecuteNonQuery();
                    }

                    // Invoice updates run after all item updates, on the same open connection.
                    if (invoicePayments.Count > 0)
                    {
                        foreach (InvoicePayment invoice in invoicePayments)
                        {
                            // Partial pickup: some pieces were taken now and some still remain.
                            // For example, with RemainPieces 5 and ThisTimePieces 2, 3 remain, so
                            // this branch also saves SplitPieces 2 and SplitDate. With 2 of 2
                            // taken, or none taken, the else branch runs without split columns.
                            if ((invoice.RemainPieces != (invoice.RemainPieces - invoice.ThisTimePieces))
                                && ((invoice.RemainPieces - invoice.ThisTimePieces) > 0))
                            {
                                SqlCommand command = conn.CreateCommand();
                                command.CommandText =
                                    "update Invoice SET Discount=Discount+@Discount, Amount=@Amount, PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash, PaymentCheck= PaymentCheck+@PaymentCheck, Credit=@Credit, Balance=@Balance, RemainPieces=@RemainPieces,  PaymentCredit=PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=@SplitPieces, SplitDate=@SplitDate WHERE ID = @ID;";

                                command.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                command.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                                command.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                command.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                command.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                command.Parameters.Add("@Discount", SqlDbType.Money);
                                command.Parameters.Add("@Amount", SqlDbType.Money);
                                command.Parameters.Add("@Balance", SqlDbType.Money);
                                command.Parameters.Add("@Credit", SqlDbType.Money);
                                command.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                command.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                command.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                                command.Parameters.Add("@SplitDate", SqlDbType.DateTime);
                                command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                                command.Parameters["@PickupDate"].Value = DateTime.Now;
                                command.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                command.Parameters["@SplitPieces"].Value = invoice.ThisTimePieces;
                                command.Parameters["@SplitDate"].Value = DateTime.Now;

                                command.Parameters["@ID"].Value = invoice.ID;
                                command.Parameters["@PaymentType"].Value = invoice.PaymentType;
                                command.Parameters["@PaymentCash"].Value = decimal.Zero;
                                command.Parameters["@PaymentCheck"].Value = decimal.Zero;
                                command.Parameters["@PaymentCredit"].Value = decimal.Zero;
                                command.Parameters["@Discount"].Value = invoice.Discount;
                                command.Parameters["@Amount"].Value = invoice.Amount;
                                // Balance is the discounted balance minus this payment. For
                                // example, with balance 20, discount 3 and payment 10, the saved
                                // balance is 7.
                                command.Parameters["@Balance"].Value = invoice.Balance - invoice.Payment;
                                command.Parameters["@Credit"].Value = invoice.Credit;
                                command.Parameters["@RemainPieces"].Value = invoice.RemainPieces - invoice.ThisTimePieces;
                                // Only the column matching the payment type receives money, and it
                                // gets Payment minus Credit, so the part covered by customer
                                // credit is left out. With a type other than 1, 2 or 3, all three
                                // columns stay zero.
                                if (invoice.PaymentType == 1) command.Parameters["@PaymentCash"].Value = invoice.Payment - invoice.Credit;
                                if (invoice.PaymentType == 2) command.Parameters["@PaymentCredit"].Value = invoice.Payment - invoice.Credit;
                                if (invoice.PaymentType == 3) command.Parameters["@PaymentCheck"].Value = invoice.Payment - invoice.Credit;
                                command.ExecuteNonQuery();
                            }
                            else
                            {
                                // Full pickup, or no pieces taken. The invoice gets the same money
                                // columns and RemainPieces, but SplitPieces and SplitDate are left
                                // as they are.
                                SqlCommand command = conn.CreateCommand();
                                command.CommandText =
                                        "update Invoice SET Discount=Discount+@Discount, Amount=@Amount, PaymentType=@PaymentType, PaymentCash=PaymentCash+@PaymentCash, PaymentCheck=PaymentCheck+@PaymentCheck, Balance=@Balance, Credit=@Credit, RemainPieces=@RemainPieces,  PaymentCredit= PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID WHERE ID = @ID;";

                                command.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                command.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                command.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                command.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                command.Parameters.Add("@Discount", SqlDbType.Money);
                                command.Parameters.Add("@Amount", SqlDbType.Money);
                                command.Parameters.Add("@Balance", SqlDbType.Money);
                                command.Parameters.Add("@Credit", SqlDbType.Money);
                                command.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                command.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                command.Parameters.Add("@RemainPieces", SqlDbType.Int);
                                command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                                command.Parameters["@PickupDate"].Value = DateTime.Now;
                                command.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;

                                command.Parameters["@ID"].Value = invoice.ID;
                                command.Parameters["@PaymentType"].Value = invoice.PaymentType;
                                command.Parameters["@PaymentCash"].Value = decimal.Zero;
                                command.Parameters["@PaymentCheck"].Value = decimal.Zero;
                                command.Parameters["@PaymentCredit"].Value = decimal.Zero;
                                command.Parameters["@Discount"].Value = invoice.Discount;
                                command.Parameters["@Amount"].Value = invoice.Amount;
                                command.Parameters["@Balance"].Value = invoice.Balance - invoice.Payment;
                                command.Parameters["@Credit"].Value = invoice.Credit;
                                command.Parameters["@RemainPieces"].Value = invoice.RemainPieces - invoice.ThisTimePieces;
                                if (invoice.PaymentType == 1) command.Parameters["@PaymentCash"].Value = invoice.Payment - invoice.Credit;
                                if (invoice.PaymentType == 2) command.Parameters["@PaymentCredit"].Value = invoice.Payment - invoice.Credit;
                                if (invoice.PaymentType == 3) command.Parameters["@PaymentCheck"].Value = invoice.Payment - invoice.Credit;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    conn.Close();
                }

                // Skipped when a card was used and CCIntegration is "1", so no deposit is saved
                // here in that case.
                if (!(Page_Card > 0 && SettingInfo.CCIntegration == "1"))
                {
                    // Cash above what the other tenders and the discount leave owing. For example,
                    // with amount due 50, discount 5, no other tenders and cash 60, lostChange is
                    // 15, so the deposit records parCash minus 15.
                    decimal lostChange = Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount);
                    if (lostChange > 0)
                    {
                        parCash -= lostChange;
                    }
                    // Credit is not part of this check, so a pickup paid only with credit records
                    // no deposit.
                    if (parCash + parCard + parCheck > 0)
                    {
                        // Passes the invoice list and tenders to saveDepositToIncomTB. The final
                        // argument is 2 here, while PayOnlyProcess passes 1.
                        saveDepositToIncomTB(parAmountDue - Page_Discount, invInBill.Trim(), parPayType, parCash, parCard, parCheck, CardAuthCode, 2);
                    }
                }
            }
            catch (Exception ex)
            {
                // The same message is written to the log file and shown to the user; the exception
                // is not thrown on.
                GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());
            }
        }



        /// <summary>
        /// Takes payment without recording a pickup. Pieces, pickup date and employee are not
        /// changed, and an item the remaining payment cannot cover is flagged Updated but gets no
        /// payment or credit. Like the method above, it catches, logs and shows every exception.
        /// </summary>
        private void PayOnlyProcess(decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit)
        {
            try
            {
                // Returns early on the same condition as PaymentProcess_2016_0423.
                if (parCash + parCard + parCheck + parCredit == decimal.Zero && parAmountDue > decimal.Zero)
                {
                    return;
                }

                // As above, the passed parPayment is only kept when Page_Discount is negative.
                if (Page_Discount >= decimal.Zero)
                {
                    parPayment = parAmountDue - Page_Discount;
                }

                invoicePayments.Clear();



                decimal itemPrice = 0M;

                decimal discount = Page_Discount;
                string invInBill = "";

                foreach (GridItem item in grdDetails.SelectedItems)
                {
                    //Find invoice payment by invoice number
                    InvoicePayment invoice = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);
                    if (invoice == null)
                    {
                        invoice = new InvoicePayment();
                        invoice.InvoiceNo = item.InvoiceNo;
                        invoice.Payment = 0;
                        invoice.Credit = 0;
                        invoice.ThisTimePieces = 0;
                        invoice.PaymentType = parPayType;
                        invoice.ID = item.InvoiceID;
                        invoice.Amount = item.InvoiceBalance;
                        invoice.Balance = item.InvoiceBalance;
                        invoice.RemainPieces = item.InvoiceRemainPieces;
                        invInBill = invInBill + " " + item.InvoiceNo;
                        invoicePayments.Add(invoice);
                        invoice = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);
                    }
                    // Here Pieces is split directly on '/', with no line break expected before it,
                    // unlike the pickup method. The piece count is still parsed, so bad text
                    // throws, and it only sets the invoice's Split flag.
                    string[] partPieces = item.Pieces.Split('/');

                    int pieces = Convert.ToInt16(partPieces[0].Trim());
                    if (partPieces[0].Trim() != partPieces[1].Trim())
                    {
                        invoice.Split = true;
                    }
                    itemPrice = Convert.ToDecimal(item.Price.Split('\n')[0].Trim());

                    SlipItem sltem = slipItems.Find(x => x.ID == item.ItemID);

                    if (sltem != null)
                    {
                        sltem.Updated = true;
                        // ThisTimePieces is kept at zero for every item here, so no pieces are
                        // counted as picked up.
                        invoice.ThisTimePieces = 0;
                        // Same discount and payment logic as the pickup method. There is no else
                        // branch, so a shortfall neither takes payment nor uses parCredit.
                        if (parPayment >= itemPrice - discount)
                        {
                            if (discount >= itemPrice)
                            {
                                discount -= itemPrice;
                                sltem.Discount = itemPrice;
                                sltem.FinalPrice = 0;
                                invoice.Discount += itemPrice;
                                invoice.Amount -= itemPrice;
                                invoice.Balance -= itemPrice;

                                itemPrice = 0;
                            }
                            else
                            {
                                itemPrice -= discount;
                                sltem.Discount = discount;
                                sltem.FinalPrice = itemPrice;
                                invoice.Discount += discount;
                                invoice.Amount -= discount;
                                invoice.Balance -= discount;
                                discount = 0;
                            }
                            invoice.Payment += itemPrice;
                            sltem.Payment += itemPrice;
                            parPayment -= itemPrice;
                        }
                    }
                }
                // Selects items flagged Updated, in SerialNo order.
                var unUpdatedSlipItems = slipItems.OrderBy(item => item.SerialNo)
                                                   .Where(item => item.Updated);
                if (unUpdatedSlipItems.Count() > 0)
                {
                    SqlConnection conn = new SqlConnection(connectionString);
                    conn.Open();
                    SqlCommand command1 = conn.CreateCommand();

                    // Writes only the item's discount, final price and payment. RemainPieces,
                    // IsSplit and the pickup fields stay unchanged.
                    command1.CommandText = "update InvoiceItem SET  Discount=Discount+@Discount, FinalPrice=@FinalPrice, Payment=@Payment   WHERE ID = @ID;";

                    command1.Parameters.Add("@Discount", SqlDbType.Money);
                    command1.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    command1.Parameters.Add("@Payment", SqlDbType.Money);
                    command1.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                    foreach (SlipItem uitem in unUpdatedSlipItems)
                    {
                        command1.Parameters["@ID"].Value = uitem.ID;
                        command1.Parameters["@Discount"].Value = uitem.Discount;
                        command1.Parameters["@FinalPrice"].Value = uitem.FinalPrice;
                        command1.Parameters["@Payment"].Value = uitem.Payment;
                        command1.ExecuteNonQuery();
                    }

                    if (invoicePayments.Count > 0)
                    {
                        foreach (InvoicePayment invoice in invoicePayments)
                        {
                            if ((invoice.RemainPieces != (invoice.RemainPieces - invoice.ThisTimePieces))
                                && ((invoice.RemainPieces - invoice.ThisTimePieces) > 0))
                            {
                                SqlCommand command = conn.CreateCommand();
                                // Adds the payment to the Payment columns by type and replaces
                                // Discount, Amount and Balance. Credit, RemainPieces and the
                                // pickup fields are left alone.
                                command.CommandText =
                                    "update Invoice SET  Discount=Discount+@Discount, Amount=@Amount, PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash, PaymentCheck= PaymentCheck+@PaymentCheck, Balance=@Balance,   PaymentCredit=PaymentCredit+@PaymentCredit  WHERE ID = @ID;";

                                command.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                command.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                command.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                command.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                command.Parameters.Add("@Discount", SqlDbType.Money);
                                command.Parameters.Add("@Amount", SqlDbType.Money);
                                command.Parameters.Add("@Balance", SqlDbType.Money);
                                command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                                command.Parameters["@ID"].Value = invoice.ID;
                                command.Parameters["@PaymentType"].Value = invoice.PaymentType;
                                command.Parameters["@PaymentCash"].Value = decimal.Zero;
                                command.Parameters["@PaymentCheck"].Value = decimal.Zero;
                                command.Parameters["@PaymentCredit"].Value = decimal.Zero;
                                command.Parameters["@Discount"].Value = invoice.Discount;
                                command.Parameters["@Amount"].Value = invoice.Amount;
                                command.Parameters["@Balance"].Value = invoice.Balance - invoice.Payment;
                                if (invoice.PaymentType == 1) command.Parameters["@PaymentCash"].Value = invoice.Payment - invoice.Credit;
                                if (invoice.PaymentType == 2) command.Parameters["@PaymentCredit"].Value = invoice.Payment - invoice.Credit;
                                if (invoice.PaymentType == 3) command.Parameters["@PaymentCheck"].Value = invoice.Payment - invoice.Credit;
                                command.ExecuteNonQuery();
                            }
                            else
                            {
                                SqlCommand command = conn.CreateCommand();
                                // Adds the money to the Deposit columns instead of the Payment
                                // columns, with DepositType taking the invoice's payment type.
                                command.CommandText =
                                        "update Invoice SET Discount=Discount+@Discount, Amount=@Amount, DepositType=@DepositType, DepositCash=DepositCash+@DepositCash, DepositCheck=DepositCheck+@DepositCheck, Balance=@Balance,   DepositCredit= DepositCredit+@DepositCredit  WHERE ID = @ID;";

                                command.Parameters.Add("@DepositType", SqlDbType.SmallInt);
                                command.Parameters.Add("@DepositCash", SqlDbType.Money);
                                command.Parameters.Add("@DepositCheck", SqlDbType.Money);
                                command.Parameters.Add("@DepositCredit", SqlDbType.Money);
                                command.Parameters.Add("@Discount", SqlDbType.Money);
                                command.Parameters.Add("@Amount", SqlDbType.Money);
                                command.Parameters.Add("@Balance", SqlDbType.Money);
                                command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);

                                command.Parameters["@ID"].Value = invoice.ID;
                                command.Parameters["@DepositType"].Value = invoice.PaymentType;
                                command.Parameters["@DepositCash"].Value = decimal.Zero;
                                command.Parameters["@DepositCheck"].Value = decimal.Zero;
                                command.Parameters["@DepositCredit"].Value = decimal.Zero;
                                command.Parameters["@Discount"].Value = invoice.Discount;
                                command.Parameters["@Amount"].Value = invoice.Amount;
                                // Balance is reduced by this payment after the discount, as in the
                                // pickup method.
                                command.Parameters["@Balance"].Value = invoice.Balance - invoice.Payment;
                                if (invoice.PaymentType == 1) command.Parameters["@DepositCash"].Value = invoice.Payment - invoice.Credit;
                                if (invoice.PaymentType == 2) command.Parameters["@DepositCredit"].Value = invoice.Payment - invoice.Credit;
                                if (invoice.PaymentType == 3) command.Parameters["@DepositCheck"].Value = invoice.Payment - invoice.Credit;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    conn.Close();
                }

                // Same change handling as the pickup method.
                if (!(Page_Card > 0 && SettingInfo.CCIntegration == "1"))
                {
                    decimal lostChange = Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount);
                    if (lostChange > 0)
                    {
                        parCash -= lostChange;
                    }
                    if (parCash + parCard + parCheck > 0)
                    {
                        // The amount passed is based on Page_AmountDue rather than parAmountDue,
                        // and the final argument is 1.
                        saveDepositToIncomTB(Page_AmountDue - Page_Discount, invInBill.Trim(), parPayType, parCash, parCard, parCheck, CardAuthCode, 1);
                        // The drawer is opened only after a deposit is saved and when an amount is
                        // due.
                        if (Page_AmountDue > decimal.Zero)
                        {
                            string ESC = "";
                            ESC += RawPrinterHelper.escDrawer;
                            // Sends the drawer string to PrinterName when REmployeeCashdrawer is 0
                            // and checkPassword is set. Otherwise it goes to the printer in
                            // SettingInfo.EmployeeCashdrawer.
                            if (Options.REmployeeCashdrawer == 0 && SettingInfo.checkPassword)
                                RawPrinterHelper.SendStringToPrinter(PrinterName, ESC);
                            else
                                RawPrinterHelper.SendStringToPrinter(SettingInfo.EmployeeCashdrawer, ESC);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message text matches the pickup method's message, so the log does not show
                // which of the two methods failed.
                GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());
            }
        }
        #endregion

    }
}
