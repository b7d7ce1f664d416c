/*
 * Loads a saved invoice, with its items and item options, into the page's slip and slipItems for
 * editing. It also settles prepaid pickups and retires the old invoice rows. getInvoiceInfoFromDB
 * reads the Invoice row by PID and asks getOriginalDropDate for the earliest drop date. It then
 * copies each active InvoiceItem under a fresh ID, together with its active details, and prices
 * each copy through getUnitPrice from the in-memory items list. makePickupPayWithPrepay updates
 * the item and invoice rows for each invoice in invoicesForPickup, then calls saveDepositToIncomTB
 * to add an Income row. updateOLDInvoice clears FinalVersion and deactivates items and details
 * through OLDSlipGuid, which getInvoiceInfoFromDB sets first. Errors inside the try blocks are
 * shown in a message box, and several are also written to the log file, instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Inserts one Income row for a payment. The amounts come from the arguments, while the
        /// paid time, employee, station and ExtraInfo (the current customer's ID) come from the
        /// clock and the shared settings. parKinds picks the Kinds value; makePickupPayWithPrepay
        /// passes 2.
        /// </summary>
        private void saveDepositToIncomTB(decimal parAmount, int parInvoice, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parZeropay, int parKinds)
        {
            try
            {
                // Opens a connection of its own, separate from any connection the caller holds, so
                // a caller in the middle of its own updates can still call this.
                SqlConnection sqlConnection1 = new SqlConnection(connectionString);
                sqlConnection1.Open();
                SqlCommand cmd = sqlConnection1.CreateCommand();
                // The column list and the VALUES list must stay in matching order with matching
                // parameter names, because every value below is bound by parameter name.
                cmd.CommandText = "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType, ExtraInfo, StationNo, Zeropay " +
                  " )   values ( @InvoiceNo, @Amount, @PayCash, @PayCheck, @PayCreditCard, @PaidDate, @EmpID, @Kinds, @PayType, @ExtraInfo, @StationNo, @Zeropay  )";

                // All parameters are declared with explicit SQL types first and given values
                // afterwards. InvoiceNo is a 50-character text column even though the caller
                // passes an int.
                cmd.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@Amount", SqlDbType.Decimal);

                cmd.Parameters.Add("@PayCash", SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCheck", SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCreditCard", SqlDbType.Decimal);

                cmd.Parameters.Add("@PaidDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@EmpID", SqlDbType.Int);
                cmd.Parameters.Add("@Kinds", SqlDbType.SmallInt);
                cmd.Parameters.Add("@PayType", SqlDbType.SmallInt);
                cmd.Parameters.Add("@ExtraInfo", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@StationNo", SqlDbType.VarChar, 5);
                cmd.Parameters.Add("@Zeropay", SqlDbType.Decimal);

                // The invoice number is stored as its decimal text, e.g. 10452 becomes "10452".
                cmd.Parameters["@InvoiceNo"].Value = parInvoice.ToString(); 
                cmd.Parameters["@Amount"].Value = parAmount;

                cmd.Parameters["@PayCash"].Value = parCash;
                cmd.Parameters["@payCreditCard"].Value = parCard;
                cmd.Parameters["@payCheck"].Value = parCheck;

                // DateTime.Now records the local date together with the time of day.
                cmd.Parameters["@PaidDate"].Value = DateTime.Now;      
                cmd.Parameters["@EmpID"].Value = Common.SettingInfo.EmployeeID;
                cmd.Parameters["@ExtraInfo"].Value = customer.ID;

                // Only the values 1 and 2 assign a Kinds value; the inline comments name them
                // pickup and deposit.
                if (parKinds == 1)
                {
                    cmd.Parameters["@Kinds"].Value = 1;         // Pickup
                }
                else if (parKinds == 2)
                {
                    cmd.Parameters["@Kinds"].Value = 2;         // Deposit
                }

                cmd.Parameters["@PayType"].Value = parPayType;
                cmd.Parameters["@StationNo"].Value = Common.localSettingInfo.machineID;
                cmd.Parameters["@Zeropay"].Value = parZeropay;

                cmd.ExecuteNonQuery();

                sqlConnection1.Close();
            }
            catch (Exception ex)
            {
                // The error is logged and shown but not rethrown, so the caller carries on without
                // knowing whether the Income row was written.
                Common.GlobalModules.writeMessageToFile("Drop-Off : saveDepositToIncomTB() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveDepositToIncomTB() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// For every invoice queued in invoicesForPickup, marks each item as picked up with this
        /// visit's payment. It then settles the invoice by adding its whole remaining Balance to
        /// the cash, credit or check column chosen by parPayType and zeroing Balance. Finally it
        /// records that amount as a Kinds 2 Income row.
        /// </summary>
        private void makePickupPayWithPrepay(decimal parPickupAmt, int parPayType)
        {
            // An empty queue does nothing and opens no connection.
            if (invoicesForPickup.Count > 0)
            {
                SqlConnection cn;
                SqlDataAdapter sqlCommand;
                string updateString = null;

                // One connection serves every item and invoice update in the loop and is closed
                // after the last invoice.
                cn = new SqlConnection(connectionString);
                cn.Open();

                foreach (Model.InvoiceForPickup invoice in invoicesForPickup)
                {
                    decimal totalPayment = 0;
                    // totalPayPieces sums the pieces picked up this time across the invoice's
                    // items, e.g. items of 3 and 2 pieces give 5. That total is later subtracted
                    // from the invoice's RemainPieces.
                    int totalPayPieces = 0;
                    foreach (Model.ItemForPickup item in invoice.itemsForPickup)
                    {
                        // Each item keeps its earlier Payment and adds ThisTimePayment.
                        // RemainPieces is set to 0 and isSplit to false whatever count was picked
                        // up, so the item ends up counted as fully picked up.
                        updateString = "update invoiceItem set Payment = Payment + @Payment"
                           + ", PickupDate = @PickupDate"
                           + ", PickupEmpID = @PickupEmpID"
                           + ", RemainPieces = 0, isSplit = 'false'"
                           + " Where ID = @ID";

                        totalPayment += item.ThisTimePayment;
                        totalPayPieces += item.ThisTimePickedupPcs;

                        // A failure on one item shows the exception text and moves on to the next
                        // item; the invoice update below still runs for this invoice.
                        try
                        {
                            sqlCommand = new SqlDataAdapter();
                            sqlCommand.UpdateCommand = cn.CreateCommand();
                            sqlCommand.UpdateCommand.CommandText = updateString;
                            sqlCommand.UpdateCommand.Parameters.AddWithValue("@Payment", item.ThisTimePayment);
                            // Items get today's date with no time part, while the invoice row
                            // below is stamped with DateTime.Now.
                            sqlCommand.UpdateCommand.Parameters.AddWithValue("@PickupDate", System.DateTime.Today);
                            sqlCommand.UpdateCommand.Parameters.AddWithValue("@PickupEmpID", Common.SettingInfo.EmployeeID);
                            sqlCommand.UpdateCommand.Parameters.AddWithValue("@ID", item.ID.ToString());
                            sqlCommand.UpdateCommand.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }

                    // Only one of the first three receives the invoice's Balance. pickupZeropay is
                    // never assigned in this method and stays 0.
                    decimal pickupChashPay = 0;
                    decimal pickupCreditCardPay = 0;
                    decimal pickupCheckPay = 0;
                    decimal pickupZeropay = 0;


                    // Pay types 1, 2 and 3 put the whole Balance in cash, credit or check. Any
                    // other type leaves all three at 0, so the invoice update adds nothing to the
                    // payment columns yet still sets Balance to 0.
                    switch (parPayType)
                    {
                        case 1:         // Cash Only
                            pickupChashPay = invoice.Balance;
                            break;
                        case 2:         // Credit Only
                            pickupCreditCardPay = invoice.Balance;
                            break;
                        case 3:         // Check Only
                            pickupCheckPay = invoice.Balance;
                            break;
                        default:
                            break;
                    }


                    // The payment columns are added to rather than overwritten, so earlier
                    // payments on the invoice are kept. Balance and SplitPieces are forced to 0,
                    // and RemainPieces drops by the pieces picked up now, e.g. 8 remaining minus 5
                    // leaves 3.
                    updateString = "update invoice set PaymentType = @PaymentType"
                        + ", PaymentCash   = PaymentCash + @PaymentCash"
                        + ", PaymentCredit = PaymentCredit + @PaymentCredit"
                        + ", PaymentCheck  = PaymentCheck + @PaymentCheck"
                        + ", Balance       = 0 "
                        + "     , RemainPieces  = RemainPieces - @PickedupPieces"
                        + "   , PickupDate    = @PickupDate"
                        + "     , PickupEmpID   = @PickupEmpID"
                        +"    , SplitPieces   = 0 "
                        + "     Where ID = @ID";

                    // Unlike the item loop, a failure here logs the error and jumps to the next
                    // invoice through continue. No Income row is then written for an invoice whose
                    // update failed.
                    try
                    {
                        sqlCommand = new SqlDataAdapter();
                        sqlCommand.UpdateCommand = cn.CreateCommand();
                        sqlCommand.UpdateCommand.CommandText = updateString;
                        sqlCommand.UpdateCommand.Parameters.AddWithValue("@PaymentType", parPayType);
                        sqlCommand.UpdateCommand.Parameters.AddWithValue("@PaymentCash", pickupChashPay);
                        sqlCommand.UpdateCommand.Parameters.AddWithValue("@PaymentCredit", pickupCreditCardPay);
                        sqlCommand.UpdateCommand.Parameters.AddWithValue("@PaymentCheck", pickupCheckPay);
                        sqlCommand.UpdateCommand.Parameters.AddWithValue("@PickedupPieces", totalPayPieces);
                        sqlCommand.UpdateCommand.Parameters.AddWithValue("@PickupDate", System.DateTime.Now);
                        sqlCommand.UpdateCommand.Parameters.AddWithValue("@PickupEmpID", Common.SettingInfo.EmployeeID);
                        sqlCommand.UpdateCommand.Parameters.AddWithValue("@ID", invoice.ID.ToString());
                        sqlCommand.UpdateCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        Common.GlobalModules.writeMessageToFile("Drop-Off : makePickupPayWithPrepay() " + ex.Message.ToString());
                        MessageBox.Show("Drop-Off : makePickupPayWithPrepay() " + ex.Message.ToString());
                        continue;
                    }

                    // The recorded amount is the sum of the three columns. For example, pay type 2
                    // with a Balance of 12.50 gives card 12.50 and a total of 12.50; an unlisted
                    // pay type gives 0.
                    decimal totalPaidAmount = pickupChashPay + pickupCheckPay + pickupCreditCardPay;
                    // Each settled invoice gets its own Income row, written through the separate
                    // connection that saveDepositToIncomTB opens.
                    saveDepositToIncomTB(totalPaidAmount, Convert.ToInt32( invoice.InvoiceNo), parPayType, pickupChashPay, pickupCreditCardPay, pickupCheckPay, pickupZeropay, 2);         // Kinds : 1 = pickup, 2=Deposit
                }
                cn.Close();
            }
        }
        /// <summary>
        /// Loads the invoice whose PID is parInvoiceID into slip and the page fields, then appends
        /// copies of its active items to slipItems. Each copy gets a new Guid and the InvoiceID
        /// slipGuid, so the copies are detached from the stored rows. OLDSlipGuid and
        /// OLDEditVersion keep the identity of the loaded invoice, which updateOLDInvoice relies
        /// on.
        /// </summary>
        private void getInvoiceInfoFromDB(int parInvoiceID)
        {
            // Remembers how many items slipItems held before loading, so the catch block removes
            // only what this call added. For example, with 2 existing items and a failure after 3
            // were added, the list is cut back to 2.
            int intItemStart = slipItems.Count;
            try
            {
                SqlConnection cn = new SqlConnection(connectionString);
                // Rows are matched by PID, and only the first returned row is read.
                SqlCommand prgSql = new SqlCommand("Select * From Invoice where ( PID = @PID );", cn);
                prgSql.CommandType = CommandType.Text;
                prgSql.Parameters.AddWithValue("@PID", parInvoiceID);

                SqlDataAdapter sda = new SqlDataAdapter(prgSql);
                DataSet prgDs = new DataSet();

                // Fill opens the closed connection itself and closes it again afterwards, which is
                // why no Open call appears here.
                sda.Fill(prgDs);

                // When no row matches, slip and the page fields keep their previous values, and
                // the item query below runs with whatever OLDSlipGuid held before.
                if (prgDs.Tables[0].Rows.Count > 0)
                {
                    // The stored ID is parsed from text into a Guid. It is used below to find the
                    // items, and later by updateOLDInvoice.
                    OLDSlipGuid = new System.Guid(prgDs.Tables[0].Rows[0]["ID"].ToString());
                    Page_invoiceNo = Convert.ToInt32(prgDs.Tables[0].Rows[0]["InvoiceNo"]);
                    OLDEditVersion = Convert.ToInt16(prgDs.Tables[0].Rows[0]["EditVersion"]);

                    slip.CustomerID = Convert.ToInt32(prgDs.Tables[0].Rows[0]["CustomerID"]);
                    slip.Subtotal = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["Subtotal"]);
                    slip.Upcharge = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["Upcharge"]);
                    slip.Discount = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["Discount"]);
                    slip.Credit = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["Credit"]);
                    slip.Tax = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["Tax"]);
                    slip.EnvCharge = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["EnvCharge"]);
                    slip.Amount = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["Amount"]);
                    slip.DepositType = Convert.ToInt32(prgDs.Tables[0].Rows[0]["DepositType"]);
                    slip.DepositCash = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["DepositCash"]);
                    slip.DepositCheck = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["DepositCheck"]);
                    slip.DepositCredit = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["DepositCredit"]);
                    slip.DepositZeropay = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["DepositZeroPay"]);
                    slip.Balance = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["Balance"]);
                    // This DropDate is replaced on the next line by the earliest DropDate among
                    // all Invoice rows that share the same InvoiceNo. getOriginalDropDate returns
                    // the current time when it finds none.
                    Page_OriginalDropDateTime = Convert.ToDateTime(prgDs.Tables[0].Rows[0]["DropDate"]);
                    Page_OriginalDropDateTime = getOriginalDropDate(Page_invoiceNo);

                    // What was already paid is the total minus what is still owed, e.g. an Amount
                    // of 50.00 with a Balance of 20.00 gives a prepaid amount of 30.00.
                    Page_PrepaidAmount = slip.Amount - slip.Balance;
                    Page_PrepaidDiscountAmt = slip.Discount;
                    Page_PrepaidPayType = slip.DepositType;
                    Page_PrepaidCredit = slip.Credit;

                    Page_intQuickTotalPcs= Convert.ToInt16(prgDs.Tables[0].Rows[0]["Pieces"]);

                    slip.Pieces = Convert.ToInt32(prgDs.Tables[0].Rows[0]["Pieces"]);
                    slip.DropDate = Convert.ToDateTime(prgDs.Tables[0].Rows[0]["DropDate"]);
                    slip.DropEmpID = Convert.ToInt16(prgDs.Tables[0].Rows[0]["DropEmpID"]);
                    slip.RemainPieces = Convert.ToInt16(prgDs.Tables[0].Rows[0]["RemainPieces"]);

                    // PickupDate and PickupEmpID are read only when a pickup date is stored;
                    // otherwise slip keeps whatever values it already had.
                    if (prgDs.Tables[0].Rows[0]["PickupDate"] != System.DBNull.Value)
                    {
                        slip.PickupDate = Convert.ToDateTime(prgDs.Tables[0].Rows[0]["PickupDate"]);
                        slip.PickupEmpID = Convert.ToInt32(prgDs.Tables[0].Rows[0]["PickupEmpID"]);
                    }

                    slip.PickupDiscount = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["PickupDiscount"]);

                    slip.PaymentType = Convert.ToInt16(prgDs.Tables[0].Rows[0]["PaymentType"]);
                    slip.PaymentCash = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["PaymentCash"]);
                    slip.PaymentCheck = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["PaymentCheck"]);
                    slip.PaymentCredit = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["PaymentCredit"]);
                    slip.PaymentZeropay = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["PaymentZeroPay"]);
                    slip.RemainPieces = Convert.ToInt16(prgDs.Tables[0].Rows[0]["RemainPieces"]);
                    slip.DueDate = Convert.ToDateTime(prgDs.Tables[0].Rows[0]["DueDate"]);
                    slip.InvoiceMemo = strInvoiceMemo = Convert.ToString(prgDs.Tables[0].Rows[0]["InvoiceMemo"]);
                    slip.IsStorage = Convert.ToBoolean(prgDs.Tables[0].Rows[0]["IsStorage"]);
                    slip.StorageDueDate = Convert.ToDateTime(prgDs.Tables[0].Rows[0]["StorageDueDate"]);

                    slip.AccountBalance = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["AccountBalance"]);

                    slip.DCPcs = Convert.ToInt16(prgDs.Tables[0].Rows[0]["DCPcs"]);
                    slip.LDPcs = Convert.ToInt16(prgDs.Tables[0].Rows[0]["LDPcs"]);
                    slip.ALPcs = Convert.ToInt16(prgDs.Tables[0].Rows[0]["ALPcs"]);
                    slip.POPcs = Convert.ToInt16(prgDs.Tables[0].Rows[0]["POPcs"]);
                    slip.OTPcs = Convert.ToInt16(prgDs.Tables[0].Rows[0]["OTPcs"]);
                    slip.ShirtPcs = Convert.ToInt16(prgDs.Tables[0].Rows[0]["ShirtPcs"]);
                    slip.DCAmt = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["DCAmt"]);
                    slip.LDAmt = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["LDAmt"]);
                    slip.ALAmt = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["ALAmt"]);
                    slip.POAmt = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["POAmt"]);
                    slip.OTAmt = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["OTAmt"]);
                    slip.ShirtAmt = Convert.ToDecimal(prgDs.Tables[0].Rows[0]["ShirtAmt"]);

                    slip.InvoiceStatusCode = Convert.ToInt16(prgDs.Tables[0].Rows[0]["InvoiceStatusCode"]);
                }

                // Only items with Active 'True' are copied, ordered by SerialNo so the slip list
                // follows the stored item sequence.
                SqlCommand prgSql1 = new SqlCommand("Select * From InvoiceItem where ( InvoiceID = @InvoiceID ) and Active='True' order by SerialNo;", cn);
                prgSql1.CommandType = CommandType.Text;
                prgSql1.Parameters.AddWithValue("@InvoiceID", OLDSlipGuid.ToString());
                SqlDataAdapter sda1 = new SqlDataAdapter(prgSql1);
                DataSet prgDs1 = new DataSet();
                sda1.Fill(prgDs1);
                for (int i = 0; i < prgDs1.Tables[0].Rows.Count; i++)
                {
                    MainModule.Model.SlipItem slipItem = new Model.SlipItem();

                    // The stored ID is kept in OLDSlipItemGuid for the detail query below and then
                    // replaced by a fresh Guid, so the copy no longer points at the stored row.
                    slipItem.ID = new System.Guid(prgDs1.Tables[0].Rows[i]["ID"].ToString());
                    OLDSlipItemGuid = slipItem.ID;
                    slipItem.ID = System.Guid.NewGuid();

                    // The copy is attached to slipGuid, not to the loaded invoice's OLDSlipGuid.
                    slipItem.InvoiceID = slipGuid;
                    // Page_invoiceNo is set again from every item row, so after the loop it holds
                    // the last item's value.
                    Page_invoiceNo = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["InvoiceNo"]);
                    slipItem.SerialNo = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["SerialNo"]);
                    slipItem.SerialRefNo = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["SerialRefNo"]);
                    slipItem.GroupID = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["CategoryID"]);
                    slipItem.ItemID = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["ItemID"]);
                    slipItem.ItemDescription = Convert.ToString(prgDs1.Tables[0].Rows[i]["ItemDescription"]);
                    slipItem.Quantity = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["Quantity"]);
                    slipItem.ItemCode = Convert.ToString(prgDs1.Tables[0].Rows[i]["ItemCode"]);
                    slipItem.Pieces = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["Pieces"]);

                    // Integer division gives the pieces per unit and truncates, e.g. 6 pieces over
                    // 3 gives 2, and 5 over 2 also gives 2. A quantity of 0 is handled first to
                    // avoid a DivideByZeroException.
                    if (slipItem.Quantity == 0)
                    {
                        slipItem.UnitPieces = 0;
                    }
                    else
                    {
                        slipItem.UnitPieces = slipItem.Pieces / slipItem.Quantity;
                    }

                    slipItem.Subtotal = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["Subtotal"]);
                    slipItem.SubtotalButAL = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalButAL"]);
                    slipItem.SubtotalAL = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalAL"]);
                    slipItem.ALCode = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["ALCode"]);
                    slipItem.Discount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["Discount"]);
                    slipItem.Tax = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["Tax"]);
                    slipItem.FinalPrice = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["FinalPrice"]);
                    slipItem.Payment = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["Payment"]);
                    slipItem.PickupEmpID = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["PickupEmpID"]);
                    slipItem.CreateDate = Convert.ToDateTime(prgDs1.Tables[0].Rows[i]["CreateDate"]);
                    slipItem.CreateEmpID = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["CreateEmpID"]);
                    slipItem.Comment = Convert.ToString(prgDs1.Tables[0].Rows[i]["Comment"]);
                    slipItem.RemainPieces = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["RemainPieces"]);
                    slipItem.IsFuturePrice = Convert.ToBoolean(prgDs1.Tables[0].Rows[i]["IsFuturePrice"]);
                    slipItem.IsPictureTaken = Convert.ToBoolean(prgDs1.Tables[0].Rows[i]["IsPictureTaken"]);
                    slipItem.IsSplit = Convert.ToBoolean(prgDs1.Tables[0].Rows[i]["IsSplit"]);
                    slipItem.WorkCode = Convert.ToInt32(prgDs1.Tables[0].Rows[i]["WorkCode"]);
                    slipItem.intButtonIndex = Convert.ToInt16(prgDs1.Tables[0].Rows[i]["bIndex"]);
                    // The unit price is taken from the in-memory items list for this ItemID, not
                    // from the stored item row, and is 0 when that list has no match.
                    slipItem.UnitPrice = getUnitPrice(slipItem.ItemID);

                    // Splits the item's amounts by ItemCode. For D, L, P and O and their
                    // A-prefixed forms, SubtotalButAL goes to DCAmount, LDAmount, POAmount or
                    // OTAmount and SubtotalAL goes to ALAmount. "A" sets only ALAmount, and any
                    // other code leaves all of these unset.
                    switch (slipItem.ItemCode)
                    {
                        case "D":
                        case "AD":
                            slipItem.DCAmount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalButAL"]);
                            slipItem.ALAmount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "L":
                        case "AL":
                            slipItem.LDAmount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalButAL"]);
                            slipItem.ALAmount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "P":
                        case "AP":
                            slipItem.POAmount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalButAL"]);
                            slipItem.ALAmount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "O":
                        case "AO":
                            slipItem.OTAmount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalButAL"]);
                            slipItem.ALAmount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "A":
                            slipItem.ALAmount = Convert.ToDecimal(prgDs1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                    }

                    // Both lists start empty for every item, so the options come only from the
                    // database rows read below.
                    slipItem.listSlipItemOptions = new System.Collections.Generic.List<Model.SlipItemOption>();
                    slipItem.listAlterationItemOptions = new System.Collections.Generic.List<Model.AlterationOption>();

                    // Details are looked up by the old item ID, because the copy's new ID exists
                    // only in memory.
                    SqlCommand prgSql2 = new SqlCommand("Select * From InvoiceItemDetails where ( InvoiceItemId = @InvoiceItemId ) and Active = 'True';", cn);
                    prgSql2.CommandType = CommandType.Text;
                    prgSql2.Parameters.AddWithValue("@InvoiceItemId", OLDSlipItemGuid.ToString());
                    SqlDataAdapter sda2 = new SqlDataAdapter(prgSql2);
                    DataSet prgDs2 = new DataSet();
                    sda2.Fill(prgDs2);

                    for (int j = 0; j < prgDs2.Tables[0].Rows.Count; j++)
                    {
                        MainModule.Model.SlipItemOption slipItemOption = new Model.SlipItemOption();

                        // Each option is linked to the copy's new ID, so it stays attached to the
                        // copied item rather than the stored one.
                        slipItemOption.InvoiceItemID = slipItem.ID;
                        slipItemOption.ItemSerialNo = Convert.ToInt32(prgDs2.Tables[0].Rows[j]["ItemSerialNo"]);
                        slipItemOption.ItemOptionID = Convert.ToInt32(prgDs2.Tables[0].Rows[j]["ItemOptionID"]);
                        slipItemOption.Description = Convert.ToString(prgDs2.Tables[0].Rows[j]["Description"]);
                        slipItemOption.Quantity = Convert.ToInt32(prgDs2.Tables[0].Rows[j]["Quantity"]);
                        slipItemOption.Comment = Convert.ToString(prgDs2.Tables[0].Rows[j]["Comment"]);
                        slipItemOption.Subtotal = Convert.ToDecimal(prgDs2.Tables[0].Rows[j]["Subtotal"]);
                        slipItemOption.IsStarch = Convert.ToBoolean(prgDs2.Tables[0].Rows[j]["IsStarch"]);
                        slipItemOption.IsAlteration = Convert.ToBoolean(prgDs2.Tables[0].Rows[j]["IsAlteration"]);
                        slipItemOption.CreateDate = Convert.ToDateTime(prgDs2.Tables[0].Rows[j]["CreateDate"]);
                        slipItemOption.CreateEmpID = Convert.ToInt32(prgDs2.Tables[0].Rows[j]["CreateEmpID"]);
                        slipItemOption.isFuturePrice = Convert.ToBoolean(prgDs2.Tables[0].Rows[j]["IsFuturePrice"]);
                        slipItemOption.Pieces = Convert.ToInt32(prgDs2.Tables[0].Rows[j]["Pieces"]);

                        // Alteration rows go into both lists: once as a SlipItemOption and once as
                        // an AlterationOption, where the row's Subtotal serves as both Price and
                        // UnitPrice.
                        if (Convert.ToBoolean(prgDs2.Tables[0].Rows[j]["IsAlteration"]))
                        {
                            MainModule.Model.AlterationOption alterationItemOption = new Model.AlterationOption();

                            alterationItemOption.Comment = Convert.ToString(prgDs2.Tables[0].Rows[j]["Comment"]);
                            alterationItemOption.Description = Convert.ToString(prgDs2.Tables[0].Rows[j]["Description"]);
                            alterationItemOption.IsFuturePrice = Convert.ToBoolean(prgDs2.Tables[0].Rows[j]["IsFuturePrice"]);
                            alterationItemOption.OptionID = Convert.ToInt32(prgDs2.Tables[0].Rows[j]["ItemOptionID"]);
                            alterationItemOption.Price = Convert.ToDecimal(prgDs2.Tables[0].Rows[j]["Subtotal"]);
                            alterationItemOption.Quantity = Convert.ToInt32(prgDs2.Tables[0].Rows[j]["Quantity"]);
                            alterationItemOption.UnitPrice = Convert.ToDecimal(prgDs2.Tables[0].Rows[j]["Subtotal"]);
                            slipItem.listAlterationItemOptions.Add(alterationItemOption);
                        }

                        slipItem.listSlipItemOptions.Add(slipItemOption);
                    }
                    slipItems.Add(slipItem);
                }
                cn.Close();
            }
            catch (Exception ex)
            {
                // After logging and showing the error, only slipItems is rolled back. The slip
                // fields and page fields already set before the failure keep their new values.
                Common.GlobalModules.writeMessageToFile("DropOffNew - getInvoiceInfoFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropOffNew - getInvoiceInfoFromDB() : " + ex.Message.ToString());
                while (slipItems.Count > intItemStart)
                {
                    slipItems.RemoveAt(slipItems.Count - 1);
                }
            }
        }

        /// <summary>
        /// Returns the DropDate of the earliest Invoice row with the given InvoiceNo across every
        /// row sharing that number. It returns the current time when no row exists or the query
        /// fails.
        /// </summary>
        private DateTime getOriginalDropDate(int parInvoiceNo)
        {
            DateTime tmpdropDate = DateTime.Now;

            try
            {
                SqlConnection cn = new SqlConnection(connectionString);
                SqlCommand prgSql = new SqlCommand("Select * From Invoice where ( InvoiceNo = @InvoiceNo ) order by DropDate asc;", cn);
                prgSql.CommandType = CommandType.Text;
                prgSql.Parameters.AddWithValue("@InvoiceNo", parInvoiceNo);

                SqlDataAdapter sda = new SqlDataAdapter(prgSql);
                DataSet prgDs = new DataSet();

                sda.Fill(prgDs);

                if (prgDs.Tables[0].Rows.Count > 0)
                {
                    tmpdropDate = Convert.ToDateTime(prgDs.Tables[0].Rows[0]["DropDate"]);
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.ToString()); };

            return tmpdropDate;
        }

        /// <summary>
        /// Looks up parItemID in the in-memory items collection and returns the Price of the match
        /// with the lowest DisplayOrder. It returns 0 when nothing matches.
        /// </summary>
        private decimal getUnitPrice(int parItemID)
        {
            decimal unitPrice = 0;

            try
            {
                var getItemInfo = from item in items
                                  where (item.ItemID == parItemID)
                                  orderby item.DisplayOrder
                                  select item;

                List<Model.Item> tmpItems = new List<Model.Item>();

                // ToList runs the query, and the result replaces the empty list created just
                // above.
                tmpItems = getItemInfo.ToList();

                if (tmpItems.Count > 0)
                {
                    unitPrice = Convert.ToDecimal(tmpItems[0].Price);
                }
                else
                {
                    unitPrice = 0;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.ToString()); };

            return unitPrice;
        }

        /// <summary>
        /// Returns the first word of the current employee's Name, e.g. "First Last" gives "First".
        /// It returns "Manager" when no Employee row matches SettingInfo.EmployeeID, and an empty
        /// string if the query throws.
        /// </summary>
        private string getEmployeeName()
        {
            string tmpEmployeeName = "";

            try
            {
                SqlConnection cn = new SqlConnection(connectionString);

                SqlCommand prgSql = new SqlCommand("Select * From Employee where ID=@ID", cn);
                prgSql.CommandType = CommandType.Text;
                prgSql.Parameters.AddWithValue("@ID", Common.SettingInfo.EmployeeID);
                SqlDataAdapter sda = new SqlDataAdapter(prgSql);
                DataSet prgDs = new DataSet();
                sda.Fill(prgDs);
                if (prgDs.Tables[0].Rows.Count == 0)
                {
                    tmpEmployeeName = "Manager";
                    cn.Close();
                    return tmpEmployeeName;
                }

                // Splitting on single spaces and taking element 0 means a name that begins with a
                // space yields an empty string.
                tmpEmployeeName = prgDs.Tables[0].Rows[0]["Name"].ToString().Split(new char[] { ' ' })[0];
                cn.Close();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
            return tmpEmployeeName;
        }

        /// <summary>
        /// Marks the old invoice version as no longer final and deactivates its items and their
        /// details.
        /// </summary>
        private void updateOLDInvoice()
        {
            // The three statements share one connection without a transaction and run in order:
            // invoice row, items, then details. A failure in a later statement leaves the earlier
            // changes in place.
            try
            {
                SqlConnection sqlConnection1 = new SqlConnection(connectionString);
                sqlConnection1.Open();
                SqlCommand cmd = sqlConnection1.CreateCommand();
                // The invoice row is found by Page_intInvoicePID, while the items and details
                // below are found by OLDSlipGuid. Both fields must therefore refer to the same
                // loaded invoice.
                cmd.CommandText = "update Invoice SET FinalVersion = @FinalVersion WHERE PID = @PID;";
                cmd.Parameters.Add("@PID", SqlDbType.Int);
                cmd.Parameters.Add("@FinalVersion", SqlDbType.Bit);
                cmd.Parameters["@PID"].Value = Page_intInvoicePID;
                cmd.Parameters["@FinalVersion"].Value = false;
                cmd.ExecuteNonQuery();

                cmd = sqlConnection1.CreateCommand();
                cmd.CommandText = "update InvoiceItem SET Active = 'False' WHERE InvoiceID = @InvoiceID;";
                cmd.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                cmd.Parameters["@InvoiceID"].Value = OLDSlipGuid;
                cmd.ExecuteNonQuery();

                cmd = sqlConnection1.CreateCommand();
                // Details are selected through a subquery on InvoiceItem by InvoiceID, which
                // ignores the Active flag. The item update above therefore does not change which
                // details are matched.
                cmd.CommandText = "update InvoiceItemDetails SET Active = 'False' WHERE InvoiceItemID IN (SELECT ID FROM InvoiceItem WHERE InvoiceID = @InvoiceID);";
                cmd.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                cmd.Parameters["@InvoiceID"].Value = OLDSlipGuid;
                cmd.ExecuteNonQuery();

                sqlConnection1.Close();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Places grdItemUpcharge at a fixed offset of 499 left and 292 top within its container
        /// each time the button loads, replacing whatever margin it had before.
        /// </summary>
        private void btnItemUpcharge_Loaded(object sender, RoutedEventArgs e)
        {
            grdItemUpcharge.Margin = new Thickness(499, 292, 0, 0);
        }
    }
}
