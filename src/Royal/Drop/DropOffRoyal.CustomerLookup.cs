/*
 * Loads and stores the data behind the drop-off screen. It reads customer payment totals and
 * account history, and looks up a customer by phone to fill the screen labels with the
 * year-to-date total or credit. For editing, it loads an existing invoice with its items and
 * options into the shared slip and slipItems state, then retires that older version. Most queries
 * use the connectionString built by setDBConnetionInfoString, so that method has to run before
 * them; the invoice loader uses conNew instead. getInvoiceInfoFromDB sets OLDSlipGuid, which
 * updateOLDInvoice later reads. Each method catches its own exceptions, shows a message box and
 * falls back to a default result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Globalization;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MainModule.Model;
using System.Management;
using MainModule.Common;
using System.Data.SqlClient;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        #region Function

        /// <summary>
        /// Sums Amount over Income rows with PayType above zero, Kinds equal to 3 and ExtraInfo
        /// equal to the customer ID. An aggregate with no GROUP BY returns one row even when
        /// nothing matches, and that row's total is DBNull. The inner else turns that case into 0,
        /// so the outer else is seldom reached. On an exception the message is shown and 0 is
        /// returned, so a failed query looks the same as a customer who has paid nothing.
        /// </summary>
        private decimal getCustomerPaymentTotal(int parCustomerID)
        {
            decimal decAmount = 0;
            try
            {
                SqlConnection cnn = new SqlConnection(connectionString);
                // ExtraInfo is compared as quoted text, so customer 42 is matched against the
                // string '42' and not against a number.
                SqlCommand cmd = new SqlCommand("Select SUM(AMOUNT) as totalAmount From Income where PayType > 0 and Kinds = 3 and ExtraInfo = '" + parCustomerID.ToString() + "'", cnn);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["totalAmount"] != System.DBNull.Value)
                    {
                        decAmount = Convert.ToDecimal(ds.Tables[0].Rows[0]["totalAmount"]);
                    }
                    else
                    {
                        decAmount = 0;
                    }
                }
                else
                {
                    decAmount = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Account - getCustomerPaymentTotal() " + ex.ToString());
            }
            return decAmount;
        }

        /// <summary>
        /// Returns true only when the customer has no AccountInvoice rows with Active set to True;
        /// one or more active rows give false. If the query throws, the method shows the message
        /// and returns false, so a failure reads as "has history".
        /// </summary>
        private bool checkNoAccountHistory(int parCustomerID)
        {
            bool blnNoHistory = false;
            try
            {
                SqlConnection cnn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From AccountInvoice where Active = 'True' and CustomerID = " + parCustomerID.ToString(), cnn);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    blnNoHistory = false;
                }
                else
                {
                    blnNoHistory = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" DropMain - checkNoAccountHistory : " + ex.Message.ToString());
            }
            return blnNoHistory;
        }

        //Edit
        private void getInvoiceInfoFromDB(int parInvoiceID)
        {
            // slipItems may already hold items, and the rows loaded here are appended after them.
            // The starting count marks where the catch trims back to. For example, with 3 items
            // present and a failure after 2 more were added, the count of 5 is cut back to 3.
            int intItemStart = slipItems.Count;
            try
            {
                // Reads the Invoice row by its PID through conNew. If no row matches, none of the
                // page or slip fields below change and OLDSlipGuid keeps whatever value it had,
                // but the item query after this block still runs with it.
                SqlDataAdapter adpInvoice = new SqlDataAdapter(new SqlCommand("Select * From Invoice where ( PID = " + parInvoiceID.ToString() + ");", conNew) { CommandType = CommandType.Text });
                DataSet dsInvoice = new DataSet();
                adpInvoice.Fill(dsInvoice);
                if (dsInvoice.Tables[0].Rows.Count > 0)
                {
                    // OLDSlipGuid is the key that links this version's InvoiceItem rows. The item
                    // query below and updateOLDInvoice both filter on it.
                    OLDSlipGuid = new Guid(dsInvoice.Tables[0].Rows[0]["ID"].ToString());
                    Page_invoiceNo = Convert.ToInt32(dsInvoice.Tables[0].Rows[0]["InvoiceNo"]);
                    // Page_EditInvoiceNo keeps the invoice number from the header row.
                    // Page_invoiceNo is overwritten again from each item row inside the loop.
                    Page_EditInvoiceNo = Page_invoiceNo;
                    OLDEditVersion = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["EditVersion"]);
                    slip.CustomerID = Convert.ToInt32(dsInvoice.Tables[0].Rows[0]["CustomerID"]);
                    slip.Subtotal = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Subtotal"]);
                    slip.Upcharge = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Upcharge"]);
                    slip.Discount = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Discount"]);
                    slip.Credit = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Credit"]);
                    // The loaded credit goes into two page fields, one for the edit and one for
                    // the prepay, and both start at the same value.
                    Page_CreditFromEdit = slip.Credit;
                    Page_CreditUsedForPrepay = slip.Credit;
                    slip.Tax = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Tax"]);
                    slip.EnvCharge = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["EnvCharge"]);
                    slip.Amount = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Amount"]);
                    slip.DepositType = Convert.ToInt32(dsInvoice.Tables[0].Rows[0]["DepositType"]);
                    slip.DepositCash = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["DepositCash"]);
                    slip.DepositCheck = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["DepositCheck"]);
                    slip.DepositCredit = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["DepositCredit"]);
                    slip.Balance = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Balance"]);
                    Page_OriginalDropDateTime = Convert.ToDateTime(dsInvoice.Tables[0].Rows[0]["DropDate"]);
                    //current drop date
                    Page_OriginalDropDateTime = getOriginalDropDate(Page_EditInvoiceNo);
                    // The prepaid part is what was charged minus what is still owed. For example,
                    // Amount 50.00 with Balance 20.00 gives a prepaid amount of 30.00, tagged with
                    // the invoice's deposit type.
                    Page_PrepaidAmount = (slip.Amount - slip.Balance);
                    Page_PrepaidPayType = slip.DepositType;
                    slip.Pieces = Convert.ToInt32(dsInvoice.Tables[0].Rows[0]["Pieces"]);
                    slip.DropDate = Convert.ToDateTime(dsInvoice.Tables[0].Rows[0]["DropDate"]);
                    slip.DropEmpID = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["DropEmpID"]);
                    slip.DueDate = Convert.ToDateTime(dsInvoice.Tables[0].Rows[0]["DueDate"]);
                    slip.InvoiceMemo = Convert.ToString(dsInvoice.Tables[0].Rows[0]["InvoiceMemo"]);
                    slip.IsStorage = Convert.ToBoolean(dsInvoice.Tables[0].Rows[0]["IsStorage"]);
                    slip.StorageDueDate = Convert.ToDateTime(dsInvoice.Tables[0].Rows[0]["StorageDueDate"]);
                    slip.AccountBalance = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["AccountBalance"]);
                    slip.DCPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["DCPcs"]);
                    slip.LDPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["LDPcs"]);
                    slip.ALPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["ALPcs"]);
                    slip.POPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["POPcs"]);
                    slip.OTPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["OTPcs"]);
                    slip.ShirtPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["ShirtPcs"]);
                    slip.DCAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["DCAmt"]);
                    slip.LDAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["LDAmt"]);
                    slip.ALAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["ALAmt"]);
                    slip.POAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["POAmt"]);
                    slip.OTAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["OTAmt"]);
                    slip.ShirtAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["ShirtAmt"]);
                    slip.InvoiceStatusCode = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["InvoiceStatusCode"]);
                    slip.DepositZeropay = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["DepositZeropay"]);
                    slip.PaymentZeropay = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["PaymentZeropay"]);
                    // This writes the drop employee into the global SettingInfo.EmployeeID.
                    // getEmployeeName reads that value, so after an invoice is loaded it returns
                    // the name of the employee who took the drop.
                    SettingInfo.EmployeeID = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["DropEmpID"]);
                    slip.DropEmpID = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["DropEmpID"]);

                    // decZeropay is the sum of the two Zeropay amounts stored on the invoice: the
                    // deposit part plus the payment part.
                    decZeropay = slip.DepositZeropay + slip.PaymentZeropay;

                }
                //Invoice Item
                SqlDataAdapter adpInvoiceItem = new SqlDataAdapter(new SqlCommand("Select * From InvoiceItem where ( InvoiceID = '" + OLDSlipGuid.ToString() + "') and Active='True' order by SerialNo;", conNew) { CommandType = CommandType.Text });
                DataSet dsInvoiceItem = new DataSet();
                adpInvoiceItem.Fill(dsInvoiceItem);
                // Only InvoiceItem rows under OLDSlipGuid with Active set to True are read, in
                // SerialNo order, and each becomes one SlipItem.
                for (int i = 0; i < dsInvoiceItem.Tables[0].Rows.Count; i++)
                {
                    SlipItem sItm = new SlipItem();

                    // The stored item ID is kept in OLDSlipItemGuid only so that this item's
                    // options can be fetched below. The item then gets a fresh Guid and the
                    // current slipGuid as its InvoiceID, so saving writes new rows instead of
                    // overwriting the old version.
                    sItm.ID = new Guid(dsInvoiceItem.Tables[0].Rows[i]["ID"].ToString());
                    OLDSlipItemGuid = sItm.ID;
                    sItm.ID = Guid.NewGuid();
                    sItm.InvoiceID = slipGuid;
                    Page_invoiceNo = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["InvoiceNo"]);
                    sItm.SerialNo = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["SerialNo"]);
                    sItm.SerialRefNo = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["SerialRefNo"]);
                    sItm.GroupID = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["CategoryID"]);
                    sItm.ItemID = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["ItemID"]);
                    sItm.ItemDescription = Convert.ToString(dsInvoiceItem.Tables[0].Rows[i]["ItemDescription"]);
                    sItm.Quantity = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["Quantity"]);
                    sItm.ItemCode = Convert.ToString(dsInvoiceItem.Tables[0].Rows[i]["ItemCode"]);
                    sItm.Pieces = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["Pieces"]);

                    // UnitPieces uses integer division, so any remainder is dropped. For example,
                    // 6 pieces over a quantity of 2 gives 3, and 5 over 2 gives 2. A quantity of 0
                    // is guarded and gives 0.
                    if (sItm.Quantity == 0)
                    {
                        sItm.UnitPieces = 0;
                    }
                    else
                    {
                        sItm.UnitPieces = sItm.Pieces / sItm.Quantity;
                    }
                    sItm.Subtotal = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["Subtotal"]);
                    sItm.SubtotalButAL = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                    sItm.SubtotalAL = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                    // For ItemID 999999 the unit price is the whole subtotal. For every other item
                    // it is SubtotalButAL divided by Pieces, so 24.00 over 3 pieces gives 8.00.
                    // Pieces must be nonzero here, because decimal division by zero throws and
                    // sends the whole load to the catch.
                    if (sItm.ItemID == 999999)
                    {
                        sItm.UnitPrice = sItm.Subtotal;
                    }
                    else
                    {
                        sItm.UnitPrice = sItm.SubtotalButAL / sItm.Pieces;
                    }


                    sItm.ALCode = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["ALCode"]);
                    sItm.Discount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["Discount"]);
                    sItm.Tax = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["Tax"]);
                    sItm.Env = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["EnvCharge"]);
                    sItm.FinalPrice = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["FinalPrice"]);
                    sItm.Payment = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["Payment"]);
                    sItm.PickupEmpID = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["PickupEmpID"]);
                    sItm.CreateDate = Convert.ToDateTime(dsInvoiceItem.Tables[0].Rows[i]["CreateDate"]);
                    sItm.CreateEmpID = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["CreateEmpID"]);
                    sItm.Comment = Convert.ToString(dsInvoiceItem.Tables[0].Rows[i]["Comment"]);
                    sItm.RemainPieces = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["RemainPieces"]);
                    sItm.IsFuturePrice = Convert.ToBoolean(dsInvoiceItem.Tables[0].Rows[i]["IsFuturePrice"]);
                    sItm.IsPictureTaken = Convert.ToBoolean(dsInvoiceItem.Tables[0].Rows[i]["IsPictureTaken"]);
                    sItm.IsSplit = Convert.ToBoolean(dsInvoiceItem.Tables[0].Rows[i]["IsSplit"]);
                    sItm.WorkCode = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["WorkCode"]);
                    sItm.intButtonIndex = Convert.ToInt16(dsInvoiceItem.Tables[0].Rows[i]["bIndex"]);

                    // Copies SubtotalButAL into the amount field for the item's category and, for
                    // D, L, P and O, also copies SubtotalAL into ALAmount. Code A sets only
                    // ALAmount. Any other code sets none of these amount fields.
                    switch (sItm.ItemCode)
                    {
                        case "D":
                            sItm.DCAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                            sItm.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "L":
                            sItm.LDAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                            sItm.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "P":
                            sItm.POAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                            sItm.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "O":
                            sItm.OTAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                            sItm.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "A":
                            sItm.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                    }

                    //SlipItemOption
                    sItm.listSlipItemOptions = new List<SlipItemOption>();
                    // Options are looked up by the item's old ID, but each one is attached to the
                    // item's new ID through InvoiceItemID. Only detail rows with Active set to
                    // True are read.
                    sItm.listAlterationItemOptions = new List<AlterationOption>();
                    SqlDataAdapter adpInvoiceItemDetails = new SqlDataAdapter(new SqlCommand("Select * From InvoiceItemDetails where ( InvoiceItemId = '" + OLDSlipItemGuid.ToString() + "') and Active = 'True';", conNew) { CommandType = CommandType.Text });
                    DataSet dsInvoiceItemDetails = new DataSet();
                    adpInvoiceItemDetails.Fill(dsInvoiceItemDetails);

                    for (int j = 0; j < dsInvoiceItemDetails.Tables[0].Rows.Count; j++)
                    {
                        SlipItemOption sitmd = new SlipItemOption();
                        sitmd.InvoiceItemID = sItm.ID;
                        sitmd.ItemSerialNo = Convert.ToInt32(dsInvoiceItemDetails.Tables[0].Rows[j]["ItemSerialNo"]);
                        sitmd.ItemOptionID = Convert.ToInt32(dsInvoiceItemDetails.Tables[0].Rows[j]["ItemOptionID"]);
                        sitmd.Description = Convert.ToString(dsInvoiceItemDetails.Tables[0].Rows[j]["Description"]);
                        sitmd.Quantity = Convert.ToInt32(dsInvoiceItemDetails.Tables[0].Rows[j]["Quantity"]);
                        sitmd.Comment = Convert.ToString(dsInvoiceItemDetails.Tables[0].Rows[j]["Comment"]);
                        sitmd.Subtotal = Convert.ToDecimal(dsInvoiceItemDetails.Tables[0].Rows[j]["Subtotal"]);
                        sitmd.IsStarch = Convert.ToBoolean(dsInvoiceItemDetails.Tables[0].Rows[j]["IsStarch"]);
                        sitmd.IsAlteration = Convert.ToBoolean(dsInvoiceItemDetails.Tables[0].Rows[j]["IsAlteration"]);
                        sitmd.CreateDate = Convert.ToDateTime(dsInvoiceItemDetails.Tables[0].Rows[j]["CreateDate"]);
                        sitmd.CreateEmpID = Convert.ToInt32(dsInvoiceItemDetails.Tables[0].Rows[j]["CreateEmpID"]);
                        sitmd.isFuturePrice = Convert.ToBoolean(dsInvoiceItemDetails.Tables[0].Rows[j]["IsFuturePrice"]);
                        sitmd.Pieces = Convert.ToInt32(dsInvoiceItemDetails.Tables[0].Rows[j]["Pieces"]);
                        // An alteration detail row also produces an AlterationOption, whose Price
                        // and UnitPrice both take the row's Subtotal. The same row is still added
                        // to listSlipItemOptions and tagged with the AL upcharge group, so
                        // alterations appear in both lists.
                        if (Convert.ToBoolean(dsInvoiceItemDetails.Tables[0].Rows[j]["IsAlteration"]) == true)
                        {
                            AlterationOption alo = new AlterationOption();
                            alo.Comment = Convert.ToString(dsInvoiceItemDetails.Tables[0].Rows[j]["Comment"]);
                            alo.Description = Convert.ToString(dsInvoiceItemDetails.Tables[0].Rows[j]["Description"]);
                            alo.IsFuturePrice = Convert.ToBoolean(dsInvoiceItemDetails.Tables[0].Rows[j]["IsFuturePrice"]);
                            alo.OptionID = Convert.ToInt32(dsInvoiceItemDetails.Tables[0].Rows[j]["ItemOptionID"]);
                            alo.Price = Convert.ToDecimal(dsInvoiceItemDetails.Tables[0].Rows[j]["Subtotal"]);
                            alo.Quantity = Convert.ToInt32(dsInvoiceItemDetails.Tables[0].Rows[j]["Quantity"]);
                            alo.UnitPrice = Convert.ToDecimal(dsInvoiceItemDetails.Tables[0].Rows[j]["Subtotal"]);
                            sitmd.UpchargeGroupCode = "AL";
                            sItm.listAlterationItemOptions.Add(alo);
                        }
                        sItm.listSlipItemOptions.Add(sitmd);
                    }
                    // The item is appended only after all its options have loaded. A failure while
                    // reading options therefore never leaves a half-built item in slipItems.
                    slipItems.Add(sItm);
                }
            }
            catch (Exception ex)
            {
                // The error is written to the log file before the message box is shown, so it is
                // recorded even if the box is dismissed. Items added before the failure are
                // removed from slipItems.
                GlobalModules.writeMessageToFile("DropOffNew - getInvoiceInfoFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropOffNew - getInvoiceInfoFromDB() : " + ex.Message.ToString());
                while (slipItems.Count > intItemStart)
                {
                    slipItems.RemoveAt(slipItems.Count - 1);
                }
            }
        }

        /// <summary>
        /// Sorts every Invoice row with this invoice number by DropDate in ascending order and
        /// takes the first, so the result is the earliest drop date across all versions. With no
        /// rows, or on an exception, it returns the time of the call.
        /// </summary>
        private DateTime getOriginalDropDate(int parInvoiceNo)
        {
            DateTime dtDropDate = DateTime.Now;
            try
            {
                SqlConnection cnn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Invoice where ( InvoiceNo = " + parInvoiceNo.ToString() + ") order by DropDate asc;", cnn);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    dtDropDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["DropDate"]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return dtDropDate;
        }

        /// <summary>
        /// Looks up the employee in SettingInfo.EmployeeID and returns the first space-separated
        /// word of their Name, so "Ann Lee" gives "Ann". If no row matches it returns "Manager",
        /// and on an exception it returns an empty string after logging and showing the message.
        /// </summary>
        private String getEmployeeName()
        {
            String strEmpName = "";
            try
            {
                SqlConnection cnn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Employee where ID=" + SettingInfo.EmployeeID.ToString(), cnn);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                String[] strResult = new string[] { "", "" };
                if (ds.Tables[0].Rows.Count > 0)
                {
                    String[] strNames = ds.Tables[0].Rows[0]["Name"].ToString().Split(' ');
                    strResult[0] = strNames[0];
                }
                else
                {
                    strResult[0] = "Manager";
                }
                strEmpName = strResult[0];
                cnn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(ex.Message.ToString());
            }
            return strEmpName;
        }

        /// <summary>
        /// Retires the version loaded by getInvoiceInfoFromDB, so that method must run first. It
        /// clears FinalVersion on the Invoice row with Page_intInvoicePID, deactivates the items
        /// under OLDSlipGuid, and deactivates the options of those items. The three updates run one
        /// after another with no transaction.
        /// </summary>
        private void updateOLDInvoice()
        {
            try
            {

                SqlConnection cnn = new SqlConnection(connectionString);

                cnn.Open();
                //Close Invoice And Make Active false
                SqlCommand cmdUpInvoice = cnn.CreateCommand();
                cmdUpInvoice.CommandText = "update Invoice SET FinalVersion = @FinalVersion WHERE PID = @PID;";
                cmdUpInvoice.Parameters.Add("@PID", System.Data.SqlDbType.Int);
                cmdUpInvoice.Parameters.Add("@FinalVersion", System.Data.SqlDbType.Bit);
                cmdUpInvoice.Parameters["@PID"].Value = Page_intInvoicePID;
                cmdUpInvoice.Parameters["@FinalVersion"].Value = false;
                int result = cmdUpInvoice.ExecuteNonQuery();

                //slipItem
                SqlCommand cmdUpItem = cnn.CreateCommand();
                cmdUpItem.CommandText = "update InvoiceItem SET Active = 'False' WHERE InvoiceID = @InvoiceID;";
                cmdUpItem.Parameters.Add("@InvoiceID", System.Data.SqlDbType.UniqueIdentifier);
                cmdUpItem.Parameters["@InvoiceID"].Value = OLDSlipGuid;
                int result1 = cmdUpItem.ExecuteNonQuery();

                //slipItemOption
                SqlCommand cmdUpOption = cnn.CreateCommand();
                // The subquery matches InvoiceItem rows by InvoiceID alone, not by Active. It
                // therefore still finds the items the previous statement just deactivated, and
                // their options are deactivated too.
                cmdUpOption.CommandText = "update InvoiceItemDetails SET Active = 'False' WHERE InvoiceItemID IN (SELECT ID FROM InvoiceItem WHERE InvoiceID = @InvoiceID);";
                cmdUpOption.Parameters.Add("@InvoiceID", System.Data.SqlDbType.UniqueIdentifier);
                cmdUpOption.Parameters["@InvoiceID"].Value = OLDSlipGuid;
                int result2 = cmdUpOption.ExecuteNonQuery();

                cnn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Looks up active customers by the three phone parts, using parameters, with a null part
        /// sent as an empty string. When several customers share a number, the one with the latest
        /// lastvisit wins. If nothing matches, the method returns before touching any label, and
        /// the customer fields keep their old values.
        /// </summary>
        private void getCustomerInfoUsingPhoneNo(string parPhoneArea, string parPhoneMid, string parPhoneLast)
        {
            try
            {
                string strResult = "";
                // The since date starts as today and is replaced by the customer's CreatedDate
                // only when a row is found.
                String strSince = DateTime.Today.ToShortDateString();
                SqlConnection cnn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Customer where ( Active = 'True' ) and PhoneArea=@PhoneArea and PhoneMid=@PhoneMid and PhoneLast = @PhoneLast order by lastvisit desc", cnn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@PhoneArea", parPhoneArea ?? "");
                cmd.Parameters.AddWithValue("@PhoneMid", parPhoneMid ?? "");
                cmd.Parameters.AddWithValue("@PhoneLast", parPhoneLast ?? "");
                SqlDataAdapter adp = new SqlDataAdapter(cmd);

                DataSet ds = new DataSet();
                adp.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    customer.ID = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
                    customer.Address = ds.Tables[0].Rows[0]["Address"].ToString();
                    customer.City = ds.Tables[0].Rows[0]["City"].ToString();
                    customer.State = ds.Tables[0].Rows[0]["State"].ToString();
                    customer.Zipcode = ds.Tables[0].Rows[0]["Zipcode"].ToString();
                    customer.Address2 = ds.Tables[0].Rows[0]["Address2"].ToString();
                    customer.Delivery = ds.Tables[0].Rows[0]["Delivery"].ToString();
                    customer.EMail = ds.Tables[0].Rows[0]["EMail"].ToString();
                    customer.FirstName = ds.Tables[0].Rows[0]["FirstName"].ToString();
                    customer.LastName = ds.Tables[0].Rows[0]["LastName"].ToString();
                    customer.PhoneArea = ds.Tables[0].Rows[0]["PhoneArea"].ToString();
                    customer.PhoneMid = ds.Tables[0].Rows[0]["PhoneMid"].ToString();
                    customer.PhoneLast = ds.Tables[0].Rows[0]["PhoneLast"].ToString();
                    customer.StarchInfo = ds.Tables[0].Rows[0]["StarchInfo"].ToString();
                    customer.YTD = ds.Tables[0].Rows[0]["YTD"].ToString();
                    customer.Account = ds.Tables[0].Rows[0]["Account"].ToString();
                    customer.DiscountDC = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]);
                    customer.DiscountLD = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]);
                    customer.DiscountAL = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]);
                    customer.DiscountPO = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]);
                    customer.DiscountOT = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]);
                    customer.DiscountShirt = Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]);
                    customer.DiscountShirtAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["DiscountShirtAmt"]);
                    customer.DiscountFrom = Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountFrom"]);
                    customer.DiscountTo = Convert.ToDateTime(ds.Tables[0].Rows[0]["DiscountTo"]);
                    customer.PopupNote = Convert.ToString(ds.Tables[0].Rows[0]["PopupNote"]) == null ? "" : Convert.ToString(ds.Tables[0].Rows[0]["PopupNote"]);
                    customer.InvoiceNote = Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNote"]) == null ? "" : Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNote"]);
                    customer.wholeSaleCustomer = Convert.ToBoolean(ds.Tables[0].Rows[0]["Wholesale"]) == false ? false : true;
                    customer.PriceGroupID = Convert.ToString(ds.Tables[0].Rows[0]["PriceGroupID"]);
                    // Credit is stored as text with two decimals in the invariant culture, so 12.5
                    // becomes "12.50". getYTD parses it back into a number.
                    customer.Credit = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
                    customer.StrCom3 = Convert.ToString(ds.Tables[0].Rows[0]["StrCom3"]);
                    strSince = Convert.ToDateTime(ds.Tables[0].Rows[0]["CreatedDate"]).ToShortDateString();
                }
                cnn.Close();
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return;
                }
                // The customer label shows the name and the phone on two lines, for example "Lee,
                // Ann \n (555)123-4567".
                lblCustomerInfo.Content = customer.LastName + ", " + customer.FirstName + " \n (" + customer.PhoneArea + ")" + customer.PhoneMid + "-" + customer.PhoneLast;
                String dropInfo = "Last " + Convert.ToDateTime(ds.Tables[0].Rows[0]["LastVisit"]).ToShortDateString().ToString() + "\n$" + ds.Tables[0].Rows[0]["StrCom3"].ToString();
                strResult = "";
                // Builds the flag text: "A " when Account is "1" and "D " when Delivery is "True",
                // so both give "A D ". When neither applies, the label shows "NO".
                if (customer.Account == "1")
                {
                    strResult = strResult + "A ";
                }
                if (customer.Delivery == "True")
                {
                    strResult = strResult + "D ";
                }
                if (strResult == "")
                {
                    lblChargeDelivery.Content = "NO";
                }
                else
                {
                    lblChargeDelivery.Content = strResult;
                }
                lblLastVisit.Content = Convert.ToDateTime(ds.Tables[0].Rows[0]["LastVisit"]).ToShortDateString().ToString();
                lblSince.Content = strSince;
                // The balance label is reset for each lookup and is not computed in this method.
                lblBalance1.Content = "$0.00";
                String strSub;
                String strBox;
                // StarchInfo needs at least two characters. The second character picks the shirt
                // label for codes 0 to 4, and the first character set to "1" appends BOX, so "13"
                // shows "H/S BOX". Any other second character leaves the previous label text in
                // place. A shorter string throws, and the catch runs after some labels are already
                // set.
                strSub = customer.StarchInfo.Substring(1, 1);
                switch (strSub)
                {
                    case "0":
                        lblShirtInfo.Content = "N/S ";
                        break;
                    case "1":
                        lblShirtInfo.Content = "L/S ";
                        break;
                    case "2":
                        lblShirtInfo.Content = "M/S ";
                        break;
                    case "3":
                        lblShirtInfo.Content = "H/S ";
                        break;
                    case "4":
                        lblShirtInfo.Content = "EH/S ";
                        break;
                }
                strBox = customer.StarchInfo.Substring(0, 1);
                switch (strBox)
                {
                    case "0":
                        break;
                    case "1":

                        // The null-conditional protects the case where no starch case matched and
                        // the label content is still null.
                        lblShirtInfo.Content = lblShirtInfo.Content?.ToString() + "BOX";
                        break;
                }
                // getYTD can also turn lblYTDDesc and lblYTD red and return the customer's credit
                // instead of a year-to-date sum.
                lblYTD.Content = "$" + getYTD(customer.ID);
                lblDropInfo.Content = customer.StrCom3;


            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// When the customer's credit is above zero, it labels the field "Credit" in red and
        /// returns that credit text without querying. Otherwise it returns the sum of Amount over
        /// the customer's invoices that are final versions and not voided. Only the credit branch
        /// changes the label colors. On an exception it shows the message and returns an empty
        /// string.
        /// </summary>
        private String getYTD(int parCustomerID)
        {
            String strResult = "";
            try
            {

                if (Convert.ToDecimal(customer.Credit) > 0)
                {
                    lblYTDDesc.Content = "Credit";
                    lblYTDDesc.Foreground = new SolidColorBrush(Colors.Red);
                    lblYTD.Foreground = new SolidColorBrush(Colors.Red);

                    strResult = customer.Credit;
                    return strResult;
                }


                SqlConnection cnn = new SqlConnection(connectionString);
                // The SUM has no GROUP BY, so the result always has one row and Rows[0] exists.
                // That row's value is DBNull when the customer has no matching invoices, which is
                // handled below.
                SqlDataAdapter adp = new SqlDataAdapter(new SqlCommand("Select SUM(Amount) as amt From Invoice where (  CustomerID=" + parCustomerID.ToString() + " And FinalVersion = 'True'  and Voided = 'False' ) ", cnn) { CommandType = CommandType.Text });

                DataSet ds = new DataSet();
                adp.Fill(ds);
                if (ds.Tables[0].Rows[0]["amt"] != System.DBNull.Value)
                {
                    // The sum is formatted with two decimals in the invariant culture, so 1234.5
                    // becomes "1234.50".
                    strResult = Convert.ToDecimal(ds.Tables[0].Rows[0]["amt"]).ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    strResult = "0.00";
                }
                cnn.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            return strResult;
        }

        /// <summary>
        /// Each call appends to connectionString rather than replacing it, so this should run once,
        /// against an empty or base string. The result has the form "Password=...;User
        /// Id=...;Initial Catalog=TalneNo;Data Source=host,port".
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            // Host and port are joined with a comma, which SqlClient reads in Data Source as
            // "host,port".
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
            // Besides building the connection string, this copies the invoice printer name from
            // SettingInfo into PRINTERNAME.
            PRINTERNAME = SettingInfo.InvoicePrinterName;
        }
        #endregion


    
    }
}
