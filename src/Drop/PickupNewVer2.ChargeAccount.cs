/*
 * Charges the invoices picked up at the counter to a customer's account instead of taking payment,
 * in three stages. First, the pickup is blocked if any selected invoice still has an open status.
 * Next, per-invoice totals are built from the selected garment rows, and the SQL InvoiceItem and
 * Invoice rows are updated with zero payment and the new remaining piece counts. Last, one
 * AccountInvoice charge row is written per selected invoice, and any existing credit balance from
 * getCustomerBalance is used up first. The helpers share the control's customerID, groupAccountID,
 * invoicePayments and slipItems state, and each opens its own connection, so every statement
 * commits on its own.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for PickupNewVer2.xaml
    /// </summary>
    public partial class PickupNewVer2 : UserControl
    {
        /// <summary>
        /// parIndividualOrGroup selects the account kind: 1 charges the customer's own account
        /// (payment type 10, GroupID -1), 2 charges the group account in groupAccountID (payment
        /// type 11). Any other value leaves PaymentType at its default and writes no AccountInvoice
        /// rows, though the item and invoice updates still run. Every exception is logged and
        /// shown, and the method then returns; updates already executed by then are not undone.
        /// </summary>
        private void processChargeAccount(int parIndividualOrGroup)
        {
            try
            {
                // invoicePayments is shared control state and must start empty, because it is
                // filled below by looking up each invoice number and would otherwise merge in
                // totals from a previous pickup.
                invoicePayments.Clear();
                int intPieces = 0;
                bool bolSplit = false;
                string strInvoiceNos = string.Empty;

                #region check the Invoice being ready

                // This guard runs before any database change, so a blocked pickup leaves nothing
                // half written.
                if (grdInventory.SelectedItems.Count > 0)
                {
                    string strInvoiceNoStatus = "";
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice objSelectedInvoice = (GridPickupInvoice)grdInventory.SelectedItems[i];

                        // A status code above zero means the invoice is not ready; its
                        // InvoiceNoStatus text is collected so every blocking invoice is named in
                        // a single dialog.
                        if (objSelectedInvoice.InvoiceStatusCode > 0)
                        {
                            strInvoiceNoStatus += " " + objSelectedInvoice.InvoiceNoStatus;
                        }
                       
                    }
                    // The collected list starts with a space, for example " 1001 1002", which
                    // TrimStart removes before it is shown.
                    if (strInvoiceNoStatus != "")
                    {
                        strInvoiceNoStatus = strInvoiceNoStatus.TrimStart();

                      
                        dlgOK _dlgOK = new dlgOK { StrInformation = "Please Finish these invoices : " + strInvoiceNoStatus };
                        _dlgOK.ShowDialog();
                        return;
                    }
                }
                #endregion

                #region Fill Invoice Payment Object

                // Each selected detail row is one garment line, and several rows can belong to the
                // same invoice, so one InvoicePayment is kept per invoice number and its piece
                // count grows row by row.
                foreach (GridItem parItem in grdDetails.SelectedItems)
                {
                    // Find returns null the first time an invoice number is seen, and only then
                    // are a new payment record and its entry in strInvoiceNos created.
                    InvoicePayment objInvoicePayment = invoicePayments.Find(x => x.InvoiceNo == parItem.InvoiceNo);
                    if (objInvoicePayment == null)
                    {
                        objInvoicePayment = new InvoicePayment();
                        objInvoicePayment.InvoiceNo = parItem.InvoiceNo;
                        objInvoicePayment.Payment = 0;
                        objInvoicePayment.Credit = 0;
                        objInvoicePayment.ThisTimePieces = 0;

                        // Payment, Credit and the cash, check and credit amounts written later are
                        // all zero, because a charge moves no money now; only the payment type
                        // records which account kind was used.
                        if (parIndividualOrGroup == 1)
                        {
                            objInvoicePayment.PaymentType = 10;
                        }
                        else if (parIndividualOrGroup == 2)
                        {
                            objInvoicePayment.PaymentType = 11;
                        }
                        objInvoicePayment.ID = parItem.InvoiceID;
                        // Balance and RemainPieces are copied from the first row seen for the
                        // invoice, and later rows for the same invoice do not change them.
                        objInvoicePayment.Balance = parItem.InvoiceBalance;
                        objInvoicePayment.RemainPieces = parItem.InvoiceRemainPieces;
                       

                        strInvoiceNos += " " + parItem.InvoiceNo.ToString();
                        invoicePayments.Add(objInvoicePayment);
                        objInvoicePayment = invoicePayments.Find(x => x.InvoiceNo == parItem.InvoiceNo); 
                    }
                    
                    // The Pieces cell is expected to hold at least two lines, the second being
                    // "taken/total", so "Shirt\n2/5" gives taken 2 and total 5; a cell with no
                    // second line throws IndexOutOfRange and ends in the catch block.
                    var strPiece = parItem.Pieces.Split('\n');
                    var strPieces = strPiece[1].Split('/');

                    // Convert.ToInt16 accepts only whole numbers from -32768 to 32767 and throws
                    // on anything else, which also lands in the catch block.
                    intPieces = Convert.ToInt16(strPieces[0].Trim());
                    // When taken differs from total, as in 2/5, the line is a split pickup. The
                    // invoice is flagged, and bolSplit is set for the whole run, so IsSplit is
                    // written as true on every updated item once any single line is partial.
                    if (strPieces[0].Trim() != strPieces[1].Trim())
                    {
                        bolSplit = true;
                        objInvoicePayment.Split = true;
                    }

                    var strItemPrice = parItem.Price.Split('\n');
                    Convert.ToDecimal(strItemPrice[0].Trim());
                    if (strItemPrice.Count() > 1)
                    {
                        Convert.ToDecimal(strItemPrice[1].Trim().Remove(0, 2));
                    }

                    // The piece count is applied only when the row's ItemID matches a loaded slip
                    // item. The slip item's remaining pieces drop by the taken count, for example
                    // 5 - 2 = 3, and the invoice's ThisTimePieces grows by the same amount; a row
                    // without a match changes neither.
                    SlipItem objSlipItem = slipItems.Find(x => x.ID == parItem.ItemID);
                    if (objSlipItem != null)
                    {
                        objSlipItem.Updated = true;
                        objSlipItem.RemainPieces = objSlipItem.RemainPieces - intPieces;
                        objInvoicePayment.ThisTimePieces = objInvoicePayment.ThisTimePieces + intPieces;
                    }

                }

                // This query is deferred, so it is run again by Count() and by the foreach below.
                // It reads the slip items as they are at that moment, in SerialNo order, and keeps
                // only those flagged Updated.
                var SlipItems = from item in slipItems.OrderBy(item => item.SerialNo) where item.Updated select item;

                #endregion

                #region Update Invoice Info

                // If no slip item was matched, the item and invoice updates are skipped entirely,
                // but the charge rows below are still written.
                if (SlipItems.Count() > 0)
                {
                    SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    cnn.Open();

                    SqlCommand cmdUpdateItem = cnn.CreateCommand();
                    // One command is prepared once and run per item with new parameter values;
                    // Payment is always 0 and PickupDate is the current time for every row.
                    cmdUpdateItem.CommandText = "update InvoiceItem SET Payment = @Payment, PickupDate =@PickupDate, PickupEmpID=@PickupEmpID, " +
                         " RemainPieces=@RemainPieces, IsSplit=@IsSplit WHERE ID = @ID;";
                    cmdUpdateItem.Parameters.Add("@Payment", System.Data.SqlDbType.Money);
                    cmdUpdateItem.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);
                    cmdUpdateItem.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                    cmdUpdateItem.Parameters.Add("@RemainPieces", System.Data.SqlDbType.Int);
                    cmdUpdateItem.Parameters.Add("@IsSplit", System.Data.SqlDbType.Bit);
                    cmdUpdateItem.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);

                    // Each UPDATE targets one InvoiceItem row by its GUID and writes the
                    // decremented RemainPieces held in memory.
                    foreach (SlipItem objSlipItem in SlipItems)
                    {
                        cmdUpdateItem.Parameters["@ID"].Value = objSlipItem.ID;
                        cmdUpdateItem.Parameters["@IsSplit"].Value = bolSplit;
                        cmdUpdateItem.Parameters["@Payment"].Value = 0;
                        cmdUpdateItem.Parameters["@PickupDate"].Value = DateTime.Now;
                        cmdUpdateItem.Parameters["@PickupEmpID"].Value =  SettingInfo.EmployeeID;
                        cmdUpdateItem.Parameters["@RemainPieces"].Value = objSlipItem.RemainPieces;
                        cmdUpdateItem.ExecuteNonQuery();
                    }

                    // Each invoice gets one UPDATE. The payment columns are incremented by zero,
                    // so stored amounts keep their values while IsCharged is set to true.
                    if (invoicePayments.Count > 0)
                    {
                        foreach (InvoicePayment objInvoicePayment in invoicePayments)
                        {
                            // The first test is true whenever ThisTimePieces is not zero, and the
                            // second when pieces are still left afterwards. With RemainPieces 5
                            // and ThisTimePieces 2, 3 is left, so this split branch also stores
                            // SplitPieces 2 and SplitDate; with ThisTimePieces 5, 0 is left and
                            // the plain branch runs instead.
                            if (objInvoicePayment.RemainPieces != (objInvoicePayment.RemainPieces - objInvoicePayment.ThisTimePieces) && (objInvoicePayment.RemainPieces - objInvoicePayment.ThisTimePieces) > 0)
                            {
                                SqlCommand cmdPaySplitInvoice = cnn.CreateCommand();
                                cmdPaySplitInvoice.CommandText = "update Invoice SET PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash, PaymentCheck= PaymentCheck+@PaymentCheck, " +
                                    "RemainPieces=@RemainPieces, IsCharged=@IsCharged,  PaymentCredit=PaymentCredit+@PaymentCredit, " +
                                    "PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=@SplitPieces, SplitDate=@SplitDate WHERE ID = @ID;";

                                cmdPaySplitInvoice.Parameters.Add("@PaymentType", System.Data.SqlDbType.SmallInt);
                                cmdPaySplitInvoice.Parameters.Add("@RemainPieces", System.Data.SqlDbType.SmallInt);
                                cmdPaySplitInvoice.Parameters.Add("@PaymentCash", System.Data.SqlDbType.Money);
                                cmdPaySplitInvoice.Parameters.Add("@PaymentCheck", System.Data.SqlDbType.Money);
                                cmdPaySplitInvoice.Parameters.Add("@PaymentCredit", System.Data.SqlDbType.Money);
                                cmdPaySplitInvoice.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);
                                cmdPaySplitInvoice.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                                cmdPaySplitInvoice.Parameters.Add("@SplitPieces", System.Data.SqlDbType.SmallInt);
                                cmdPaySplitInvoice.Parameters.Add("@SplitDate", System.Data.SqlDbType.DateTime);
                                cmdPaySplitInvoice.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);
                                cmdPaySplitInvoice.Parameters.Add("@IsCharged", System.Data.SqlDbType.Bit);

                                cmdPaySplitInvoice.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmdPaySplitInvoice.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                // SplitPieces records how many pieces left in this pickup, not how
                                // many remain.
                                cmdPaySplitInvoice.Parameters["@SplitPieces"].Value = objInvoicePayment.ThisTimePieces;
                                cmdPaySplitInvoice.Parameters["@SplitDate"].Value = DateTime.Now;
                                cmdPaySplitInvoice.Parameters["@ID"].Value = objInvoicePayment.ID;
                                cmdPaySplitInvoice.Parameters["@PaymentType"].Value = objInvoicePayment.PaymentType;

                                cmdPaySplitInvoice.Parameters["@PaymentCash"].Value = 0;
                                cmdPaySplitInvoice.Parameters["@PaymentCheck"].Value = 0;
                                cmdPaySplitInvoice.Parameters["@PaymentCredit"].Value = 0;
                                // The stored remaining count is the figure copied from the grid
                                // minus the pieces taken now.
                                cmdPaySplitInvoice.Parameters["@RemainPieces"].Value = (objInvoicePayment.RemainPieces - objInvoicePayment.ThisTimePieces);
                                cmdPaySplitInvoice.Parameters["@IsCharged"].Value = true;
                                cmdPaySplitInvoice.ExecuteNonQuery();
                            }
                            else
                            {
                                // The plain branch also runs when ThisTimePieces is zero, which
                                // happens if none of the invoice's rows matched a slip item; in
                                // that case RemainPieces is rewritten unchanged.
                                SqlCommand cmdPayInvoice = cnn.CreateCommand();
                                cmdPayInvoice.CommandText = "update Invoice SET PaymentType=@PaymentType, PaymentCash=PaymentCash+@PaymentCash, PaymentCheck=PaymentCheck+@PaymentCheck, " +
                                    "RemainPieces=@RemainPieces, IsCharged=@IsCharged,  " +
                                    "PaymentCredit= PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, " +
                                    "PickupEmpID=@PickupEmpID WHERE ID = @ID;";

                                cmdPayInvoice.Parameters.Add("@PaymentType", System.Data.SqlDbType.SmallInt);
                                cmdPayInvoice.Parameters.Add("@PaymentCash", System.Data.SqlDbType.Money);
                                cmdPayInvoice.Parameters.Add("@PaymentCheck", System.Data.SqlDbType.Money);
                                cmdPayInvoice.Parameters.Add("@PaymentCredit", System.Data.SqlDbType.Money);
                                cmdPayInvoice.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);
                                cmdPayInvoice.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                                cmdPayInvoice.Parameters.Add("@RemainPieces", System.Data.SqlDbType.Int);
                                cmdPayInvoice.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);
                                cmdPayInvoice.Parameters.Add("@IsCharged", System.Data.SqlDbType.Bit);

                                cmdPayInvoice.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmdPayInvoice.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                cmdPayInvoice.Parameters["@ID"].Value = objInvoicePayment.ID;
                                cmdPayInvoice.Parameters["@PaymentType"].Value = objInvoicePayment.PaymentType;

                                cmdPayInvoice.Parameters["@PaymentCash"].Value = 0;
                                cmdPayInvoice.Parameters["@PaymentCheck"].Value = 0;
                                cmdPayInvoice.Parameters["@PaymentCredit"].Value = 0;
                                // After a full pickup this is 0, for example 5 - 5.
                                cmdPayInvoice.Parameters["@RemainPieces"].Value = (objInvoicePayment.RemainPieces - objInvoicePayment.ThisTimePieces);
                                cmdPayInvoice.Parameters["@IsCharged"].Value = true;
                                cmdPayInvoice.ExecuteNonQuery();
                            }
                        }
                    }
                    cnn.Close();

                }
                #endregion

                #region update Charge TB

                // A negative result means the customer's account holds a credit;
                // getCustomerBalance returns 0 when no balance can be found or its query fails.
                decimal decCustomerBalance = getCustomerBalance(customerID);
                bool bolCustomerBalance = false;

                // The starting balance is kept unchanged because updateChargeTB matches
                // AccountInvoice rows by this exact value, while decCustomerBalance runs forward
                // invoice by invoice.
                decimal deFixedChargeBalance = decCustomerBalance;

                // A credit switches on the credit-consuming path for individual charges; group
                // charges never use it.
                if (decCustomerBalance < 0)
                {
                    bolCustomerBalance = true;
                }

                // Each selected inventory row produces one AccountInvoice row, even when none of
                // its garment lines were selected in the details grid.
                foreach (GridPickupInvoice objInvoice in grdInventory.SelectedItems)
                {
                    // These grid cells are multi-line; only their first lines are used: the
                    // invoice number, the drop date or due date text, and the pieces text stored
                    // as Comment1.
                    String[] invoice = objInvoice.InvoiceNoStatus.Split('\n');
                    String[] tkdd = objInvoice.DropDateDueDate.Split('\n');
                    String[] tkando = objInvoice.PiecesRemaining.Split('\n');


                    // For an individual account, the running credit decides which insert is used
                    // for each invoice.
                    if (parIndividualOrGroup == 1)
                    {
                        if (bolCustomerBalance)
                        {
                            // The invoice amount is added to the running balance. For example, a
                            // credit of -30 and an invoice of 50 give 20, which is passed on as
                            // the invoice's outstanding balance.
                            decCustomerBalance = decCustomerBalance + objInvoice.Balance;
                            // This sets to paid every active row for this customer whose balance
                            // still equals the starting credit, for example the row that held -30.
                            updateChargeTB(deFixedChargeBalance);
                            // The first line of DropDateDueDate is passed as the drop date here,
                            // whereas the plain path below formats DropDateOnly.
                            savePickupedInvoiceToChargeTB2(invoice[0], objInvoice.Balance, decCustomerBalance, tkdd[0], tkando[0], -1);
                            // Once the credit is used up, later invoices are added as plain charges.
                            if (decCustomerBalance >= 0)
                            {
                                bolCustomerBalance = false;
                            }
                         }
                        else
                        {
                            // The drop date is rewritten as MM/dd/yy text and later converted to a
                            // DateTime by the SQL parameter.
                            tkdd[0] = objInvoice.DropDateOnly.ToString("MM/dd/yy");
                            savePickupedInvoiceToChargeTB(invoice[0], objInvoice.Balance, tkdd[0], tkando[0], -1);
                        }
                    }
                    else if (parIndividualOrGroup == 2)
                    {
                        // Group charges always use the plain insert with the full invoice balance,
                        // tagged with groupAccountID.
                        tkdd[0] = objInvoice.DropDateOnly.ToString("MM/dd/yy");
                        savePickupedInvoiceToChargeTB(invoice[0], objInvoice.Balance, tkdd[0], tkando[0], groupAccountID);
                    }
                }

                #endregion

                
            }
            catch (Exception ex)
            {
                
                // Both the log and the dialog use the label PaymentProcess(), which is the text to
                // search for when tracing errors from this method.
                GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());

            }

        }
     
        /// <summary>
        /// Writes one Income row for a payment taken at pickup. Kinds is 1 when AuthCode is exactly
        /// "1" and 2 otherwise. StationNo comes from localSettingInfo.machineID, and for pay type 3
        /// iStrCom2 holds "C#" followed by the check number label's text, with an empty string for
        /// every other type.
        /// </summary>
        private void savePayToIncomTB(decimal parAmount, string parInvoice, int parPayType,
                                                              decimal parCash,
                                                              decimal parCard,
                                                              decimal parCheck,
                                                              string AuthCode,
                                                              decimal parZeroPay)
        {
            try
            {
                SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                cnn.Open();
                SqlCommand cmd = cnn.CreateCommand();
                cmd.CommandText = "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, " +
                    "PaidDate, EmpID, Kinds, PayType, StationNo, ZeroPay, iStrCom2  )   values ( " +
                    "@InvoiceNo, @Amount, @PayCash, @PayCheck, @PayCreditCard, " +
                    "@PaidDate, @EmpID, @Kinds, @PayType, @StationNo, @ZeroPay, @iStrCom2 )";
                cmd.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@Amount", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCash", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCheck", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCreditCard", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PaidDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@EmpID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@Kinds", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@PayType", System.Data.SqlDbType.SmallInt);
                // StationNo allows 5 characters and iStrCom2 allows 20; longer values are cut to
                // those sizes or rejected, depending on the column definition in the database.
                cmd.Parameters.Add("@StationNo", System.Data.SqlDbType.VarChar, 5);
                cmd.Parameters.Add("@ZeroPay", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@iStrCom2", System.Data.SqlDbType.VarChar, 20);

                cmd.Parameters["@InvoiceNo"].Value = parInvoice;
                cmd.Parameters["@Amount"].Value = parAmount;
                cmd.Parameters["@PayCash"].Value = parCash;
                cmd.Parameters["@payCreditCard"].Value = parCard;
                cmd.Parameters["@payCheck"].Value = parCheck;
                cmd.Parameters["@PaidDate"].Value = DateTime.Now;
                cmd.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;
                cmd.Parameters["@ZeroPay"].Value = parZeroPay;

                if (AuthCode == "1")
                {
                    cmd.Parameters["@Kinds"].Value = 1;
                }
                else
                {
                    cmd.Parameters["@Kinds"].Value = 2;
                }
                cmd.Parameters["@PayType"].Value = parPayType;
                cmd.Parameters["@StationNo"].Value = localSettingInfo.machineID;
                // When the check number label has no content, the null-conditional gives null, and
                // the stored value becomes just "C#".
                if (parPayType == 3) // if pay type is check
                {
                    cmd.Parameters["@iStrCom2"].Value = "C#" + lblCheckNo.Content?.ToString();
                }
                else
                {
                    cmd.Parameters["@iStrCom2"].Value = "";
                }
                cmd.ExecuteNonQuery();
                cnn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("PickUp : savePayToIncomTB() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("PickUp : savePayToIncomTB() " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Stamps the current time as LastVisit on the Customer row for this control's customerID;
        /// errors are logged and shown, not thrown.
        /// </summary>
        private void updateCustomerInfo()
        {
            try
            {
                SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                cnn.Open();
                SqlCommand cmd = cnn.CreateCommand();
                cmd.CommandText = "Update Customer set LastVisit=@LastVisit Where ID = @CustID ";
                cmd.Parameters.Add("@LastVisit", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@CustID", System.Data.SqlDbType.Int);
                cmd.Parameters["@LastVisit"].Value = DateTime.Now;
                cmd.Parameters["@CustID"].Value = customerID;

                cmd.ExecuteNonQuery();
                cnn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("updateCustomerInfo() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("updateCustomerInfo() : " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Works out the customer's account balance in up to three steps. It sums active
        /// AccountInvoice balances created up to now; if that sum is empty and the customer has no
        /// active rows at all, it uses the negative of their account payments; and if the result is
        /// negative, it replaces it with the Balance of the active row with the highest ID.
        /// </summary>
        private decimal getCustomerBalance(int parCustomerID)
        {
            decimal decBalance = 0;
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // SUM always returns exactly one row, holding NULL when nothing matches, so the
                // DBNull test below is the real check for "no invoices".
                SqlCommand cmd = new SqlCommand("Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID"
                    + "  and CreateDate <= @CreateDate", conn) { CommandType = System.Data.CommandType.Text };
                cmd.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int).Value = parCustomerID;
                cmd.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
                SqlDataAdapter adapt = new SqlDataAdapter(cmd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adapt.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A NULL sum can also occur when active rows exist but none has a CreateDate
                    // up to now. In that case checkNoAccountHistory returns false and the balance
                    // stays 0.
                    if (ds.Tables[0].Rows[0]["AmountDue"] != System.DBNull.Value)
                    {
                        decBalance = Convert.ToDecimal(ds.Tables[0].Rows[0]["AmountDue"]);
                    }
                    else if (checkNoAccountHistory(parCustomerID))
                    {
                        decBalance = getCustomerPaymentTotal(parCustomerID) * (-1);
                    }
                    else
                    {
                        decBalance = 0;
                    }
                }
                conn.Close();

                // For a credit, the summed figure is replaced by the latest row's own Balance. For
                // example, a sum of -40 across rows could become -30 if the newest row holds -30.
                if (decBalance < 0)
                {
                    SqlConnection conn1 = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    // Rows are ordered by ID descending, so row 0 is the most recently inserted
                    // matching AccountInvoice.
                    SqlCommand cmd1 = new SqlCommand("Select * From AccountInvoice where Active = 'True' and CustomerID = @CustomerID"
                        + "  and CreateDate <= @CreateDate order by ID desc", conn1) { CommandType = System.Data.CommandType.Text };
                    cmd1.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int).Value = parCustomerID;
                    cmd1.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
                    SqlDataAdapter adapt1 = new SqlDataAdapter(cmd1);
                    System.Data.DataSet ds1 = new System.Data.DataSet();
                    adapt1.Fill(ds1);
                    if (ds1.Tables[0].Rows.Count > 0)
                    {
                        // This would throw if the newest row's Balance were NULL; the catch below
                        // then keeps the value computed so far.
                        decBalance = Convert.ToDecimal(ds1.Tables[0].Rows[0]["Balance"]);
                    }
                    conn1.Close();
                }

                decBalance.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // Errors are shown but not logged to file, and the method still returns the
                // balance computed before the failure.
                MessageBox.Show(" DropMain - getCustomerBalance : " + ex.Message.ToString());
            }
            return decBalance;
        }
        /// <summary>
        /// Returns true only when the customer has no active AccountInvoice rows at any date; a
        /// query error also returns false.
        /// </summary>
        private bool checkNoAccountHistory(int parCustomerID)
        {
            bool check = false;

            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand cmd = new SqlCommand("Select * From AccountInvoice where Active = 'True' and CustomerID = @CustomerID", conn) { CommandType = System.Data.CommandType.Text };
                cmd.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int).Value = parCustomerID;
                SqlDataAdapter adapt = new SqlDataAdapter(cmd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adapt.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    check = false;
                }
                else
                {
                    check = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" DropMain - checkNoAccountHistory : " + ex.Message.ToString());
            }
            return check;
        }
        /// <summary>
        /// Sums the Amount of Income rows with a positive PayType and Kinds 3 whose ExtraInfo text
        /// equals the customer ID, for example "123". A NULL sum gives 0.
        /// </summary>
        private decimal getCustomerPaymentTotal(int parCustomerID)
        {
            decimal decTotalSale = 0;
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // ExtraInfo is compared as text, so the ID must be stored in exactly the form
                // int.ToString() produces, with no padding or leading zeros.
                SqlCommand cmd = new SqlCommand("Select SUM(AMOUNT) as totalAmount From Income where PayType > 0 and Kinds = 3 and ExtraInfo = @ExtraInfo", conn) { CommandType = System.Data.CommandType.Text };
                cmd.Parameters.Add("@ExtraInfo", System.Data.SqlDbType.VarChar, 50).Value = parCustomerID.ToString();
                SqlDataAdapter adapt = new SqlDataAdapter(cmd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adapt.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["totalAmount"] != System.DBNull.Value)
                        decTotalSale = Convert.ToDecimal(ds.Tables[0].Rows[0]["totalAmount"]);
                    else
                        decTotalSale = 0;
                }
                else
                {
                    decTotalSale = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Account - getCustomerPaymentTotal() " + ex.ToString());
            }
            return decTotalSale;
        }
       
        /// <summary>
        /// Marks as fully paid, stamped with today's date in Comment2, every AccountInvoice row for
        /// this customer whose Balance exactly equals parFixedChargeBalance. Its error messages use
        /// the label savePickupedInvoiceToChargeTB().
        /// </summary>
        private void updateChargeTB(decimal parFixedChargeBalance)
        {
            try
            {
                SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                cnn.Open();
                SqlCommand cmd = cnn.CreateCommand();
                // Matching on the balance value can hit several rows, or none if the stored
                // balance differs in its last decimal place.
                cmd.CommandText = "update AccountInvoice set Paid=TotalAmount, Balance=0, Comment2=@Comment2 where CustomerID=@CustomerID and Balance=@Balance";

                cmd.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@Balance", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@Comment2", System.Data.SqlDbType.VarChar, 20);

                cmd.Parameters["@CustomerID"].Value = customerID;
                cmd.Parameters["@Balance"].Value = parFixedChargeBalance;
                // ToShortDateString uses the current culture's format, which must fit in the
                // 20-character Comment2 column.
                cmd.Parameters["@Comment2"].Value = DateTime.Now.ToShortDateString();

                cmd.ExecuteNonQuery();
                cnn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("PickUp : savePickupedInvoiceToChargeTB() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("PickUp : savePickupedInvoiceToChargeTB() " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Inserts one active AccountInvoice charge for the full invoice balance with nothing paid:
        /// TotalAmount and Balance are both parBalance and Paid is 0. GroupAccountID is -1 for
        /// individual accounts and the group ID for group accounts.
        /// </summary>
        private void savePickupedInvoiceToChargeTB(string parInvoiceNo, decimal parBalance, string parDropDate, string parTotalPieces, int GroupAccountID)
        {
            try
            {
                SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                cnn.Open();
                SqlCommand cmd = cnn.CreateCommand();
                cmd.CommandText = "insert into AccountInvoice ( CustomerID, InvoiceNo, TotalAmount, Paid, Balance, DropDate, CreateDate, CreateEmp, Comment1, Comment2, Comment3, GroupID,  Active, PickupDate  )   values (  "
                                + "@CustomerID, @InvoiceNo, @TotalAmount, @Paid, @Balance, @DropDate, @CreateDate, @CreateEmp, @Comment1, @Comment2, @Comment3, @GroupID,  @Active, @PickupDate  )";

                cmd.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@TotalAmount", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@Paid", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@Balance", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@DropDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@CreateEmp", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@Comment1", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@Comment2", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@Comment3", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@GroupID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@Active", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);


                cmd.Parameters["@CustomerID"].Value = customerID;
                cmd.Parameters["@InvoiceNo"].Value = parInvoiceNo;
                // InvoiceNo is declared Int but receives the first line of the grid text, so that
                // text must be a plain integer or the insert fails and reaches the catch.
                cmd.Parameters["@TotalAmount"].Value = parBalance;
                cmd.Parameters["@Paid"].Value = 0;
                cmd.Parameters["@Balance"].Value = parBalance;
                cmd.Parameters["@DropDate"].Value = parDropDate;

                // DateForChargeAccount 0 dates the charge now, and 1 dates it on the drop date.
                // Any other value leaves CreateDate unassigned, and that decides whether
                // getCustomerBalance, which filters on CreateDate up to now, sees the row.
                if (Options.DateForChargeAccount == 0)
                {
                    cmd.Parameters["@CreateDate"].Value = DateTime.Now;
                }
                else if (Options.DateForChargeAccount == 1)
                {
                    cmd.Parameters["@CreateDate"].Value = parDropDate;
                }

                cmd.Parameters["@CreateEmp"].Value = SettingInfo.EmployeeID;
                cmd.Parameters["@Comment1"].Value = parTotalPieces;
                cmd.Parameters["@Comment2"].Value = "";
                cmd.Parameters["@Comment3"].Value = "";
                cmd.Parameters["@PickupDate"].Value = DateTime.Now;
                // GroupID -1 marks an individual charge, and any other value links the row to that
                // group account.
                cmd.Parameters["@GroupID"].Value = GroupAccountID;
                cmd.Parameters["@Active"].Value = true;
                cmd.ExecuteNonQuery();
                cnn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("PickUp : savePickupedInvoiceToChargeTB() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("PickUp : savePickupedInvoiceToChargeTB() " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Used while a credit is being consumed. It first marks every AccountInvoice row for the
        /// customer as paid with zero balance, then inserts the new charge, in two separate
        /// connections and without a transaction. parAmount is the invoice amount and parBalance is
        /// the running customer balance after adding it.
        /// </summary>
        private void savePickupedInvoiceToChargeTB2(string parInvoiceNo, decimal parAmount, decimal parBalance, string parDropDate, string parTotalPieces, int GroupAccountID)
        {
            try
            {
                SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                cnn.Open();
                SqlCommand cmd1 = cnn.CreateCommand();
                // This UPDATE has no Active or balance filter, so it settles every row this
                // customer has, including inactive and group-tagged rows.
                cmd1.CommandText = "update AccountInvoice set Balance=0, Paid = TotalAmount where customerid = @CustomerID  ";
                cmd1.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int);
                cmd1.Parameters["@CustomerID"].Value = customerID;
                cmd1.ExecuteNonQuery();
                cnn.Close();

                SqlConnection cnn1 = new SqlConnection(DBConnectionInfo.dbConnectionString);
                cnn1.Open();
                SqlCommand cmd = cnn1.CreateCommand();

                cmd.CommandText = "insert into AccountInvoice ( CustomerID, InvoiceNo, TotalAmount, Paid, Balance, DropDate, CreateDate, CreateEmp, Comment1, Comment2, Comment3, GroupID,  Active, PickupDate  )   values (  "
                               + "@CustomerID, @InvoiceNo, @TotalAmount, @Paid, @Balance, @DropDate, @CreateDate, @CreateEmp, @Comment1, @Comment2, @Comment3, @GroupID,  @Active, @PickupDate  )";

                cmd.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@TotalAmount", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@Paid", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@Balance", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@DropDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@CreateEmp", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@Comment1", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@Comment2", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@Comment3", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@GroupID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@Active", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);

                cmd.Parameters["@CustomerID"].Value = customerID;
                cmd.Parameters["@InvoiceNo"].Value = parInvoiceNo;

                cmd.Parameters["@TotalAmount"].Value = parAmount;
                
                // If the running balance were above the invoice amount, nothing would count as
                // paid from credit and the full amount would stay owed.
                if (parBalance > parAmount)
                {
                    cmd.Parameters["@Paid"].Value = 0;
                    cmd.Parameters["@Balance"].Value = parAmount;
                }
                else
                {
                    // Otherwise the credit covers the difference. For example, amount 50 with
                    // running balance 20 gives Paid 30 and Balance 20; with amount 20 and running
                    // balance -10, Paid becomes 30 and Balance -10.
                    cmd.Parameters["@Paid"].Value = parAmount - parBalance;
                    cmd.Parameters["@Balance"].Value = parBalance;
                }
                
                cmd.Parameters["@DropDate"].Value = parDropDate;

                // The CreateDate rule is the same as in savePickupedInvoiceToChargeTB: 0 means
                // now, 1 means the drop date, and any other value leaves it unassigned.
                if (Options.DateForChargeAccount == 0)
                {
                    cmd.Parameters["@CreateDate"].Value = DateTime.Now;
                }
                else if (Options.DateForChargeAccount == 1)
                {
                    cmd.Parameters["@CreateDate"].Value = parDropDate;
                }

                cmd.Parameters["@CreateEmp"].Value = SettingInfo.EmployeeID;
                cmd.Parameters["@Comment1"].Value = parTotalPieces;
                cmd.Parameters["@Comment2"].Value = "";
                cmd.Parameters["@Comment3"].Value = "";
                cmd.Parameters["@PickupDate"].Value = DateTime.Now;
              
                cmd.Parameters["@GroupID"].Value = GroupAccountID;

                cmd.Parameters["@Active"].Value = true;
                cmd.ExecuteNonQuery();
                cnn1.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("PickUp : savePickupedInvoiceToChargeTB() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("PickUp : savePickupedInvoiceToChargeTB() " + ex.Message.ToString());
            }
        }

        private void btnCharge_Click(object sender, RoutedEventArgs e)
        {
        }

    }
}
