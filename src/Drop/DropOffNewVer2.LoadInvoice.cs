/*
 * Handles the database side of re-editing a drop-off ticket and of paying for a pickup, and adds
 * one-off garments typed into a dialog. getInvoiceInfoFromDB copies a saved ticket version into
 * slip and slipItems, giving every garment and option a new ID tied to slipGuid and recording the
 * old IDs in OLDSlipGuid and OLDSlipItemGuid. updateOLDInvoice later retires that old version
 * through OLDSlipGuid and Page_intInvoicePID, so the load has to run before it.
 * makePickupPayWithPrepay clears the balance of each invoice queued in invoicesForPickup and
 * records a deposit for it, while btnTemporaryItem_Click builds a SlipItem and its grid row from
 * dialog values. Each method that reaches the database builds its own connection from
 * connectionString, and most errors are caught and shown in message boxes rather than thrown.
 */
#pragma warning disable 1591

using System.Linq;

namespace MainModule.Drop {
    
    
    /// <summary>
    /// DropOffNewVer2
    /// </summary>
    public partial class DropOffNewVer2 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        /// <summary>
        /// Settles each invoice in invoicesForPickup over one shared connection. For each invoice
        /// it first updates every queued garment row, then writes the invoice totals, and then
        /// records the deposit through saveDepositToIncomTB. Each garment row receives its own
        /// ThisTimePayment, but the amount written to the invoice is the invoice's whole Balance,
        /// so the two are tracked separately.
        /// </summary>
        private void makePickupPayWithPrepay(decimal parPickupAmt, int parPayType) {
            // An empty queue returns before any connection is opened, so nothing is written.
            if ((this.invoicesForPickup.Count <= 0)) {
                return;
            }
            System.Data.SqlClient.SqlConnection myConnection;
            // The adapter only holds UpdateCommand between statements; it never fills or updates a
            // DataSet here.
            System.Data.SqlClient.SqlDataAdapter myCommand = new System.Data.SqlClient.SqlDataAdapter();
            string strSql = null;
            myConnection = new System.Data.SqlClient.SqlConnection(this.connectionString);
            // Open sits outside every try block, so a connection failure reaches the caller before
            // any row is changed.
            myConnection.Open();
            foreach (MainModule.Model.InvoiceForPickup item in this.invoicesForPickup) {
                decimal thisTimePickedupAmtPerInvoice;
                // These running totals start at zero for each invoice; the summed pieces are
                // subtracted from the invoice's RemainPieces below.
                thisTimePickedupAmtPerInvoice = 0M;
                int thisTimePickedupPcsPerInvoice = 0;
                foreach (MainModule.Model.ItemForPickup itemPickup in item.itemsForPickup) {
                    // Payment is increased rather than replaced, the pickup date is stamped, the
                    // garment's remaining pieces are cleared and its split flag is reset.
                    strSql = "update invoiceItem set Payment = Payment + @Payment, PickupDate = @PickupDate, PickupEmpID = @PickupEmpID, RemainPieces = 0, isSplit = \'false\' Where ID = @ID";
                    thisTimePickedupAmtPerInvoice = (thisTimePickedupAmtPerInvoice + itemPickup.ThisTimePayment);
                    thisTimePickedupPcsPerInvoice = (thisTimePickedupPcsPerInvoice + itemPickup.ThisTimePickedupPcs);
                    try {
                        // A fresh command is created for every statement so AddWithValue starts
                        // from an empty parameter list; reusing one command would repeat the same
                        // parameter names on each pass.
                        myCommand.UpdateCommand = myConnection.CreateCommand();
                        myCommand.UpdateCommand.CommandText = strSql;
                        myCommand.UpdateCommand.Parameters.AddWithValue("@Payment", itemPickup.ThisTimePayment);
                        // DateTime.Today has no time part, unlike the invoice update below, which
                        // stores DateTime.Now.
                        myCommand.UpdateCommand.Parameters.AddWithValue("@PickupDate", System.DateTime.Today);
                        myCommand.UpdateCommand.Parameters.AddWithValue("@PickupEmpID", MainModule.Common.SettingInfo.EmployeeID);
                        myCommand.UpdateCommand.Parameters.AddWithValue("@ID", itemPickup.ID);
                        myCommand.UpdateCommand.ExecuteNonQuery();
                    }
                    catch (System.Exception ex) {
                        // A failed garment update is only reported, and the loop goes on, so the
                        // invoice row below is still updated.
                        System.Windows.MessageBox.Show(ex.ToString());
                    }
                }
                decimal cashPayment;
                decimal creditPayment;
                decimal checkPayment;
                cashPayment = 0M;
                creditPayment = 0M;
                checkPayment = 0M;
                // The pay type chooses the one column that receives the whole Balance: 1 is cash,
                // 2 is credit and 3 is check. For example, a Balance of 25.00 with type 2 gives
                // creditPayment 25.00 and zero cash and check. Any other type leaves all three at
                // zero, yet the invoice is still written with Balance 0 and that PaymentType.
                switch (parPayType) {
                    case 1:
                        cashPayment = item.Balance;
                        break;
                    case 2:
                        creditPayment = item.Balance;
                        break;
                    case 3:
                        checkPayment = item.Balance;
                        break;
                }
                // Balance is set to 0 outright, not reduced. RemainPieces drops by the pieces
                // summed from this invoice's queued garments, so 6 remaining with 4 picked up
                // leaves 2. SplitPieces is cleared.
                strSql = "update invoice set PaymentType = @PaymentType, PaymentCash   = PaymentCash + @PaymentCash, PaymentCredit = PaymentCredit + @PaymentCredit, PaymentCheck  = PaymentCheck + @PaymentCheck, Balance       = 0 , RemainPieces  = RemainPieces - @Pieces, PickupDate    = @PickupDate , PickupEmpID   = @PickupEmpID, SplitPieces   = 0   Where ID = @ID";
                try {
                    myCommand.UpdateCommand = myConnection.CreateCommand();
                    myCommand.UpdateCommand.CommandText = strSql;
                    myCommand.UpdateCommand.Parameters.AddWithValue("@PaymentType", parPayType);
                    myCommand.UpdateCommand.Parameters.AddWithValue("@PaymentCash", cashPayment);
                    myCommand.UpdateCommand.Parameters.AddWithValue("@PaymentCredit", creditPayment);
                    myCommand.UpdateCommand.Parameters.AddWithValue("@PaymentCheck", checkPayment);
                    myCommand.UpdateCommand.Parameters.AddWithValue("@Pieces", thisTimePickedupPcsPerInvoice);
                    myCommand.UpdateCommand.Parameters.AddWithValue("@PickupDate", System.DateTime.Now);
                    myCommand.UpdateCommand.Parameters.AddWithValue("@PickupEmpID", MainModule.Common.SettingInfo.EmployeeID);
                    myCommand.UpdateCommand.Parameters.AddWithValue("@ID", item.ID);
                    myCommand.UpdateCommand.ExecuteNonQuery();
                }
                catch (System.Exception ex) {
                    // If the invoice row fails, continue skips the deposit record, so no income is
                    // saved for an invoice whose balance was not cleared.
                    System.Windows.MessageBox.Show(ex.ToString());
                    continue;
                }
                decimal pickupAmt;
                // At most one of the three amounts is nonzero, so pickupAmt equals the invoice
                // Balance for types 1 to 3 and 0 for any other type.
                pickupAmt = ((cashPayment + checkPayment) + creditPayment);
                // InvoiceNo is converted to int at this point, outside the try blocks, so a value
                // that cannot convert throws out of the loop to the caller.
                this.saveDepositToIncomTB(pickupAmt, System.Convert.ToInt32(item.InvoiceNo), parPayType, cashPayment, creditPayment, checkPayment, 2);
            }
            myConnection.Close();
        }

        /// <summary>
        /// Loads the ticket version with this PID, plus its active garments and their options, so
        /// the ticket can be edited as a new version. Garments get new IDs tied to slipGuid. The
        /// old ticket ID is kept in OLDSlipGuid for updateOLDInvoice, the last old garment ID in
        /// OLDSlipItemGuid.
        /// </summary>
        private void getInvoiceInfoFromDB(int parInvoiceID) {
            try {
                System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(this.connectionString);
                // The version is matched by its PID, and only the first returned row is read.
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("Select * From Invoice where ( PID = @PID);", myConnection);
                myCommand.CommandType = System.Data.CommandType.Text;
                myCommand.Parameters.AddWithValue("@PID", parInvoiceID);
                System.Data.SqlClient.SqlDataAdapter myAdapter = new System.Data.SqlClient.SqlDataAdapter(myCommand);
                System.Data.DataSet myData = new System.Data.DataSet();
                myAdapter.Fill(myData);
                // When no row matches, no slip field changes and OLDSlipGuid keeps whatever it
                // already held, which the garment query below then uses.
                if ((myData.Tables[0].Rows.Count > 0)) {
                    // OLDSlipGuid is the old version's row ID. It is the key that links
                    // InvoiceItem rows to this version and that updateOLDInvoice later
                    // deactivates.
                    this.OLDSlipGuid = new System.Guid(myData.Tables[0].Rows[0]["ID"].ToString());
                    this.Page_invoiceNo = System.Convert.ToInt32(myData.Tables[0].Rows[0]["InvoiceNo"]);
                    this.OLDEditVersion = System.Convert.ToInt16(myData.Tables[0].Rows[0]["EditVersion"]);
                    this.slip.CustomerID = System.Convert.ToInt32(myData.Tables[0].Rows[0]["CustomerID"]);
                    this.slip.Subtotal = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["Subtotal"]);
                    this.slip.Upcharge = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["Upcharge"]);
                    this.slip.Discount = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["Discount"]);
                    this.slip.Credit = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["Credit"]);
                    this.slip.Tax = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["Tax"]);
                    this.slip.EnvCharge = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["EnvCharge"]);
                    this.slip.Amount = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["Amount"]);
                    this.slip.DepositType = System.Convert.ToInt32(myData.Tables[0].Rows[0]["DepositType"]);
                    this.slip.DepositCash = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["DepositCash"]);
                    this.slip.DepositCheck = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["DepositCheck"]);
                    this.slip.DepositCredit = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["DepositCredit"]);
                    this.slip.Balance = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["Balance"]);
                    // This version's own DropDate is assigned first and then replaced by the
                    // earliest DropDate of any version sharing the InvoiceNo. An edited ticket
                    // therefore keeps its first drop-off time here, while slip.DropDate below
                    // takes this version's own date.
                    this.Page_OriginalDropDateTime = System.Convert.ToDateTime(myData.Tables[0].Rows[0]["DropDate"]);
                    this.Page_OriginalDropDateTime = this.getOriginalDropDate(this.Page_invoiceNo);
                    // The prepaid amount is the part already paid: Amount 40.00 with Balance 15.00
                    // gives 25.00.
                    this.Page_PrepaidAmount = (this.slip.Amount - this.slip.Balance);
                    this.Page_PrepaidDiscountAmt = this.slip.Discount;
                    this.Page_PrepaidPayType = this.slip.DepositType;
                    this.Page_PrepaidCredit = this.slip.Credit;
                    // Page_intQuickTotalPcs and slip.Pieces both come from the Pieces column, one
                    // as a short and one as an int.
                    this.Page_intQuickTotalPcs = System.Convert.ToInt16(myData.Tables[0].Rows[0]["Pieces"]);
                    this.slip.Pieces = System.Convert.ToInt32(myData.Tables[0].Rows[0]["Pieces"]);
                    this.slip.DropDate = System.Convert.ToDateTime(myData.Tables[0].Rows[0]["DropDate"]);
                    this.slip.DropEmpID = System.Convert.ToInt16(myData.Tables[0].Rows[0]["DropEmpID"]);
                    // Pickup fields are read only when PickupDate is set; for a ticket that has
                    // not been picked up they keep the values slip already had.
                    if ((myData.Tables[0].Rows[0]["PickupDate"] != System.DBNull.Value)) {
                        this.slip.PickupDate = System.Convert.ToDateTime(myData.Tables[0].Rows[0]["PickupDate"]);
                        this.slip.PickupEmpID = System.Convert.ToInt32(myData.Tables[0].Rows[0]["PickupEmpID"]);
                        this.slip.PickupDiscount = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["PickupDiscount"]);
                        this.slip.PaymentType = System.Convert.ToInt16(myData.Tables[0].Rows[0]["PaymentType"]);
                        this.slip.PaymentCash = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["PaymentCash"]);
                        this.slip.PaymentCheck = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["PaymentCheck"]);
                        this.slip.PaymentCredit = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["PaymentCredit"]);
                        this.slip.RemainPieces = System.Convert.ToInt16(myData.Tables[0].Rows[0]["RemainPieces"]);
                    }
                    this.slip.DueDate = System.Convert.ToDateTime(myData.Tables[0].Rows[0]["DueDate"]);
                    this.slip.InvoiceMemo = System.Convert.ToString(myData.Tables[0].Rows[0]["InvoiceMemo"]);
                    this.slip.IsStorage = System.Convert.ToBoolean(myData.Tables[0].Rows[0]["IsStorage"]);
                    // The columns read after the pickup block have no DBNull check, so a null in
                    // any of them throws and ends the load in the catch below.
                    this.slip.StorageDueDate = System.Convert.ToDateTime(myData.Tables[0].Rows[0]["StorageDueDate"]);
                    this.slip.AccountBalance = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["AccountBalance"]);
                    this.slip.DCPcs = System.Convert.ToInt16(myData.Tables[0].Rows[0]["DCPcs"]);
                    this.slip.LDPcs = System.Convert.ToInt16(myData.Tables[0].Rows[0]["LDPcs"]);
                    this.slip.ALPcs = System.Convert.ToInt16(myData.Tables[0].Rows[0]["ALPcs"]);
                    this.slip.POPcs = System.Convert.ToInt16(myData.Tables[0].Rows[0]["POPcs"]);
                    this.slip.OTPcs = System.Convert.ToInt16(myData.Tables[0].Rows[0]["OTPcs"]);
                    this.slip.ShirtPcs = System.Convert.ToInt16(myData.Tables[0].Rows[0]["ShirtPcs"]);
                    this.slip.DCAmt = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["DCAmt"]);
                    this.slip.LDAmt = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["LDAmt"]);
                    this.slip.ALAmt = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["ALAmt"]);
                    this.slip.POAmt = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["POAmt"]);
                    this.slip.OTAmt = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["OTAmt"]);
                    this.slip.ShirtAmt = System.Convert.ToDecimal(myData.Tables[0].Rows[0]["ShirtAmt"]);
                    this.slip.InvoiceStatusCode = System.Convert.ToInt16(myData.Tables[0].Rows[0]["InvoiceStatusCode"]);
                }
                // Only active garments of the old version are loaded, in SerialNo order, so the
                // copied list keeps the original numbering.
                System.Data.SqlClient.SqlCommand myCommand1 = new System.Data.SqlClient.SqlCommand("Select * From InvoiceItem where ( InvoiceID = @InvoiceID) and Active=\'True\' order by SerialNo;", myConnection);
                myCommand1.CommandType = System.Data.CommandType.Text;
                myCommand1.Parameters.AddWithValue("@InvoiceID", this.OLDSlipGuid);
                System.Data.SqlClient.SqlDataAdapter myAdapter1 = new System.Data.SqlClient.SqlDataAdapter(myCommand1);
                System.Data.DataSet myData1 = new System.Data.DataSet();
                myAdapter1.Fill(myData1);
                for (int k = 0; (k 
                            <= (myData1.Tables[0].Rows.Count - 1)); k++) {
                    MainModule.Model.SlipItem item = new MainModule.Model.SlipItem();
                    // The old ID is kept in OLDSlipItemGuid before item.ID is replaced, because
                    // the option query below must find options by the old garment ID. After the
                    // loop OLDSlipItemGuid holds the last garment's old ID.
                    item.ID = new System.Guid(myData1.Tables[0].Rows[k]["ID"].ToString());
                    this.OLDSlipItemGuid = item.ID;
                    item.ID = System.Guid.NewGuid();
                    // The copy belongs to slipGuid, the new version, not to the version it was
                    // read from.
                    item.InvoiceID = this.slipGuid;
                    // Page_invoiceNo is reassigned from every garment row, so it ends as the
                    // InvoiceNo of the last garment.
                    this.Page_invoiceNo = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["InvoiceNo"]);
                    item.SerialNo = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["SerialNo"]);
                    item.SerialRefNo = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["SerialRefNo"]);
                    item.GroupID = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["CategoryID"]);
                    item.ItemID = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["ItemID"]);
                    item.ItemDescription = System.Convert.ToString(myData1.Tables[0].Rows[k]["ItemDescription"]);
                    item.Quantity = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["Quantity"]);
                    item.ItemCode = System.Convert.ToString(myData1.Tables[0].Rows[k]["ItemCode"]);
                    item.Pieces = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["Pieces"]);
                    // A zero quantity gives zero unit pieces instead of a division by zero.
                    // Otherwise integer division drops the remainder: Pieces 5 with Quantity 2
                    // gives 2.
                    if ((item.Quantity == 0)) {
                        item.UnitPieces = 0;
                    }
                    else {
                        item.UnitPieces = (item.Pieces / item.Quantity);
                    }
                    item.Subtotal = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["Subtotal"]);
                    item.SubtotalButAL = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalButAL"]);
                    item.SubtotalAL = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalAL"]);
                    item.ALCode = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["ALCode"]);
                    item.Discount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["Discount"]);
                    item.Tax = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["Tax"]);
                    item.FinalPrice = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["FinalPrice"]);
                    item.Payment = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["Payment"]);
                    item.PickupEmpID = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["PickupEmpID"]);
                    item.CreateDate = System.Convert.ToDateTime(myData1.Tables[0].Rows[k]["CreateDate"]);
                    item.CreateEmpID = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["CreateEmpID"]);
                    item.Comment = System.Convert.ToString(myData1.Tables[0].Rows[k]["Comment"]);
                    item.RemainPieces = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["RemainPieces"]);
                    item.IsFuturePrice = System.Convert.ToBoolean(myData1.Tables[0].Rows[k]["IsFuturePrice"]);
                    item.IsPictureTaken = System.Convert.ToBoolean(myData1.Tables[0].Rows[k]["IsPictureTaken"]);
                    item.IsSplit = System.Convert.ToBoolean(myData1.Tables[0].Rows[k]["IsSplit"]);
                    item.WorkCode = System.Convert.ToInt32(myData1.Tables[0].Rows[k]["WorkCode"]);
                    item.intButtonIndex = System.Convert.ToInt16(myData1.Tables[0].Rows[k]["bIndex"]);
                    // UnitPrice is not read from the saved row; it is looked up in the in-memory
                    // price list through getUnitPrice, so it reflects the current price for that
                    // ItemID.
                    item.UnitPrice = this.getUnitPrice(item.ItemID);
                    // The item code decides which category amount receives SubtotalButAL, with
                    // SubtotalAL going to ALAmount. For example, code "D" with SubtotalButAL 12.00
                    // and SubtotalAL 5.00 sets DCAmount 12.00 and ALAmount 5.00. Code "A" sets
                    // only ALAmount, and any unlisted code leaves every category amount at its
                    // default.
                    switch (item.ItemCode) {
                        case "D":
                            item.DCAmount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalButAL"]);
                            item.ALAmount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalAL"]);
                            break;
                        case "L":
                            item.LDAmount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalButAL"]);
                            item.ALAmount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalAL"]);
                            break;
                        case "P":
                            item.POAmount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalButAL"]);
                            item.ALAmount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalAL"]);
                            break;
                        case "O":
                            item.OTAmount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalButAL"]);
                            item.ALAmount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalAL"]);
                            break;
                        case "A":
                            item.ALAmount = System.Convert.ToDecimal(myData1.Tables[0].Rows[k]["SubtotalAL"]);
                            break;
                    }
                    // Both option lists start empty for each garment, so options never carry over
                    // from the previous garment.
                    item.listSlipItemOptions = new System.Collections.Generic.List<MainModule.Model.SlipItemOption>();
                    item.listAlterationItemOptions = new System.Collections.Generic.List<MainModule.Model.AlterationOption>();
                    System.Data.SqlClient.SqlCommand myCommand2 = new System.Data.SqlClient.SqlCommand("Select * From InvoiceItemDetails where ( InvoiceItemId = @InvoiceItemId) and Active = \'True\';", myConnection);
                    myCommand2.CommandType = System.Data.CommandType.Text;
                    // Options are looked up with the old garment ID saved above, because the
                    // stored rows still point at it.
                    myCommand2.Parameters.AddWithValue("@InvoiceItemId", this.OLDSlipItemGuid);
                    System.Data.SqlClient.SqlDataAdapter myAdapter2 = new System.Data.SqlClient.SqlDataAdapter(myCommand2);
                    System.Data.DataSet myData2 = new System.Data.DataSet();
                    myAdapter2.Fill(myData2);
                    for (int q = 0; (q 
                                <= (myData2.Tables[0].Rows.Count - 1)); q++) {
                        MainModule.Model.SlipItemOption itemOption = new MainModule.Model.SlipItemOption();
                        // Each copied option is attached to the garment's new ID, so it follows
                        // the copy and not the retired row.
                        itemOption.InvoiceItemID = item.ID;
                        itemOption.ItemSerialNo = System.Convert.ToInt32(myData2.Tables[0].Rows[q]["ItemSerialNo"]);
                        itemOption.ItemOptionID = System.Convert.ToInt32(myData2.Tables[0].Rows[q]["ItemOptionID"]);
                        itemOption.Description = System.Convert.ToString(myData2.Tables[0].Rows[q]["Description"]);
                        itemOption.Quantity = System.Convert.ToInt32(myData2.Tables[0].Rows[q]["Quantity"]);
                        itemOption.Comment = System.Convert.ToString(myData2.Tables[0].Rows[q]["Comment"]);
                        itemOption.Subtotal = System.Convert.ToDecimal(myData2.Tables[0].Rows[q]["Subtotal"]);
                        itemOption.IsStarch = System.Convert.ToBoolean(myData2.Tables[0].Rows[q]["IsStarch"]);
                        itemOption.IsAlteration = System.Convert.ToBoolean(myData2.Tables[0].Rows[q]["IsAlteration"]);
                        itemOption.CreateDate = System.Convert.ToDateTime(myData2.Tables[0].Rows[q]["CreateDate"]);
                        itemOption.CreateEmpID = System.Convert.ToInt32(myData2.Tables[0].Rows[q]["CreateEmpID"]);
                        itemOption.isFuturePrice = System.Convert.ToBoolean(myData2.Tables[0].Rows[q]["IsFuturePrice"]);
                        itemOption.Pieces = System.Convert.ToInt32(myData2.Tables[0].Rows[q]["Pieces"]);
                        // Alteration options go into both lists. Price and UnitPrice both take the
                        // row's Subtotal.
                        if ((System.Convert.ToBoolean(myData2.Tables[0].Rows[q]["IsAlteration"]) == true)) {
                            MainModule.Model.AlterationOption alterationOption = new MainModule.Model.AlterationOption();
                            alterationOption.Comment = System.Convert.ToString(myData2.Tables[0].Rows[q]["Comment"]);
                            alterationOption.Description = System.Convert.ToString(myData2.Tables[0].Rows[q]["Description"]);
                            alterationOption.IsFuturePrice = System.Convert.ToBoolean(myData2.Tables[0].Rows[q]["IsFuturePrice"]);
                            alterationOption.OptionID = System.Convert.ToInt32(myData2.Tables[0].Rows[q]["ItemOptionID"]);
                            alterationOption.Price = System.Convert.ToDecimal(myData2.Tables[0].Rows[q]["Subtotal"]);
                            alterationOption.Quantity = System.Convert.ToInt32(myData2.Tables[0].Rows[q]["Quantity"]);
                            alterationOption.UnitPrice = System.Convert.ToDecimal(myData2.Tables[0].Rows[q]["Subtotal"]);
                            item.listAlterationItemOptions.Add(alterationOption);
                        }
                        item.listSlipItemOptions.Add(itemOption);
                    }
                    // Garments are appended without clearing slipItems first, so a second call
                    // adds the same garments again.
                    this.slipItems.Add(item);
                }
                // Close is reached only on success. Fill opens a closed connection itself and
                // closes it again, so the queries do not depend on this call.
                myConnection.Close();
            }
            catch (System.Exception ex) {
                // Any failure is logged and shown, not rethrown; garments added before the failure
                // stay in slipItems.
                MainModule.Common.GlobalModules.writeMessageToFile(("DropOffNew - getInvoiceInfoFromDB() : " + ex.Message.ToString()));
                System.Windows.MessageBox.Show(("DropOffNew - getInvoiceInfoFromDB() : " + ex.Message.ToString()));
            }
        }

        /// <summary>
        /// Returns the earliest DropDate among all Invoice rows that share this InvoiceNo, that is,
        /// across every saved version. When no row matches or the query fails, the current time is
        /// returned.
        /// </summary>
        private System.DateTime getOriginalDropDate(int parInvoiceNo) {
            System.DateTime oridrodate = System.DateTime.Now;
            try {
                System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(this.connectionString);
                // Sorting ascending puts the first drop-off in row 0, the only row read.
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("Select * From Invoice where ( InvoiceNo = @InvoiceNo) order by DropDate asc;", myConnection);
                myCommand.CommandType = System.Data.CommandType.Text;
                myCommand.Parameters.AddWithValue("@InvoiceNo", parInvoiceNo);
                System.Data.SqlClient.SqlDataAdapter myAdapter = new System.Data.SqlClient.SqlDataAdapter(myCommand);
                System.Data.DataSet myData = new System.Data.DataSet();
                myAdapter.Fill(myData);
                if ((myData.Tables[0].Rows.Count > 0)) {
                    oridrodate = System.Convert.ToDateTime(myData.Tables[0].Rows[0]["DropDate"]);
                }
            }
            catch (System.Exception e) {
                System.Windows.MessageBox.Show(e.ToString());
            }
            return oridrodate;
        }

        /// <summary>
        /// Reads the price from the in-memory items list, not from the database. When several
        /// entries share the ItemID, the one with the lowest DisplayOrder wins; no match or an
        /// error returns 0.
        /// </summary>
        private decimal getUnitPrice(int parItemID) {
            decimal Price;
            Price = 0M;
            try {
                var itemsForPrice =
                    from item in this.items
                    where (item.ItemID == parItemID)
                    orderby item.DisplayOrder
                    select item;
                System.Collections.Generic.List<MainModule.Model.Item> itemFinal = new System.Collections.Generic.List<MainModule.Model.Item>();
                itemFinal = itemsForPrice.ToList();
                if ((itemFinal.Count > 0)) {
                    Price = System.Convert.ToDecimal(itemFinal[0].Price);
                }
                else {
                    Price = 0M;
                }
            }
            catch (System.Exception e) {
                System.Windows.MessageBox.Show(e.ToString());
            }
            return Price;
        }

        /// <summary>
        /// Returns the first word of the current employee's Name, so "Ann Lee" gives "Ann" and a
        /// name with no space comes back whole. If no Employee row matches, Rows[0] throws and the
        /// catch returns an empty string.
        /// </summary>
        private string getEmployeeName() {
            string rs;
            rs = "";
            try {
                System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(this.connectionString);
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("Select * From Employee where ID=@ID", myConnection);
                myCommand.CommandType = System.Data.CommandType.Text;
                myCommand.Parameters.AddWithValue("@ID", MainModule.Common.SettingInfo.EmployeeID);
                System.Data.SqlClient.SqlDataAdapter myAdapter = new System.Data.SqlClient.SqlDataAdapter(myCommand);
                System.Data.DataSet myData = new System.Data.DataSet();
                myAdapter.Fill(myData);
                rs = myData.Tables[0].Rows[0]["Name"].ToString().Split(' ')[0];
                myConnection.Close();
            }
            catch (System.Exception e) {
                MainModule.Common.GlobalModules.writeMessageToFile(("Drop Off-getCustomerInfoUsingID : " + e.Message.ToString()));
                System.Windows.MessageBox.Show(e.Message.ToString());
            }
            return rs;
        }

        /// <summary>
        /// Retires the previous version: its ticket row stops being FinalVersion and its garments
        /// and options become inactive. OLDSlipGuid must already be set by getInvoiceInfoFromDB.
        /// </summary>
        private void updateOLDInvoice() {
            try {
                System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(this.connectionString);
                myConnection.Open();
                System.Data.SqlClient.SqlCommand myCommand = myConnection.CreateCommand();
                // The invoice row is matched by Page_intInvoicePID, while garments and options are
                // matched by OLDSlipGuid, so both have to refer to the same old version.
                myCommand.CommandText = "update Invoice SET FinalVersion = @FinalVersion WHERE PID = @PID;";
                myCommand.Parameters.Add("@PID", System.Data.SqlDbType.Int);
                myCommand.Parameters.Add("@FinalVersion", System.Data.SqlDbType.Bit);
                myCommand.Parameters["@PID"].Value = this.Page_intInvoicePID;
                myCommand.Parameters["@FinalVersion"].Value = false;
                myCommand.ExecuteNonQuery();
                System.Data.SqlClient.SqlCommand myCommand1 = myConnection.CreateCommand();
                // Every garment of the old version is marked inactive, including any that were
                // already inactive.
                myCommand1.CommandText = "update InvoiceItem SET Active = \'False\' WHERE InvoiceID = @InvoiceID;";
                myCommand1.Parameters.Add("@InvoiceID", System.Data.SqlDbType.UniqueIdentifier);
                myCommand1.Parameters["@InvoiceID"].Value = this.OLDSlipGuid;
                myCommand1.ExecuteNonQuery();
                System.Data.SqlClient.SqlCommand myCommand2 = myConnection.CreateCommand();
                // The subquery does not filter on Active, so it still finds the garments the
                // previous statement just deactivated; the order of these two updates does not
                // change the result.
                myCommand2.CommandText = "update InvoiceItemDetails SET Active = \'False\' WHERE InvoiceItemID IN (SELECT ID FROM InvoiceItem WHERE InvoiceID = @InvoiceID)" +
                    ";";
                myCommand2.Parameters.Add("@InvoiceID", System.Data.SqlDbType.UniqueIdentifier);
                // This matches the options of every garment of the old version through
                // OLDSlipGuid.
                myCommand2.Parameters["@InvoiceID"].Value = this.OLDSlipGuid;
                myCommand2.ExecuteNonQuery();
                // The three updates run as separate statements without a transaction. If one
                // throws, the earlier ones stay applied and the later ones are skipped.
                myConnection.Close();
            }
            catch (System.Exception e) {
                MainModule.Common.GlobalModules.writeMessageToFile(("Drop-Off : saveInvoice " + e.Message.ToString()));
                System.Windows.MessageBox.Show(("Drop-Off : saveInvoice " + e.Message.ToString()));
            }
        }

        private void btnItemUpcharge_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            // Each time the button loads, the upcharge grid is moved back to the same fixed
            // margin.
            this.grdItemUpcharge.Margin = new System.Windows.Thickness(492, 292, 0, 0);
        }

        /// <summary>
        /// Adds a one-off garment built from dlgTemporaryItem values, together with its grid row,
        /// and selects that row. Unless the dialog returns OK, only Page_boGridInvoiceTouched
        /// changes.
        /// </summary>
        private void btnTemporaryItem_Click(object sender, System.Windows.RoutedEventArgs e) {
            Page_boGridInvoiceTouched = false;
            string description = "";
            decimal price = 0M;
            int pieces = 1;
            int quantity = 1;
            int type = 1;
            try {
                dlgTemporaryItem temporaryItem = new dlgTemporaryItem();
                temporaryItem.ShowDialog();
                // The defaults above are overwritten on OK; on any other result the method ends
                // without adding anything.
                if ((temporaryItem.DialogResult == System.Windows.Forms.DialogResult.OK)) {
                    description = temporaryItem.Description;
                    price = temporaryItem.Price;
                    pieces = temporaryItem.Pieces;
                    quantity = temporaryItem.Quantity;
                    type = temporaryItem.Group;
                    this.reorganizeEveryUpchargePanelButtons(-1);
                    MainModule.Model.SlipItem currentItem = null;
                    if ((currentItem == null)) {
                        currentItem = new MainModule.Model.SlipItem();
                        currentItem.ID = System.Guid.NewGuid();
                        // The serial follows the current count, so with 3 garments already listed
                        // the new one gets 4.
                        currentItem.SerialNo = (this.slipItems.Count + 1);
                        currentItem.ItemID = -1;
                        currentItem.ItemDescription = description;
                        currentItem.listSlipItemOptions = new System.Collections.Generic.List<MainModule.Model.SlipItemOption>();
                        currentItem.Quantity = quantity;
                        // Pieces holds the total for all units: 2 pieces per unit at quantity 3
                        // gives 6, with UnitPieces 2.
                        currentItem.Pieces = (pieces * quantity);
                        currentItem.UnitPieces = pieces;
                        decimal itemPrice = price * quantity;
                        currentItem.Subtotal = itemPrice;
                        // Group 3 stores the subtotal as SubtotalAL and every other group as
                        // SubtotalButAL, the same split getInvoiceInfoFromDB reads back for
                        // alterations.
                        if ((type != 3)) {
                            currentItem.SubtotalButAL = currentItem.Subtotal;
                        }
                        else {
                            currentItem.SubtotalAL = currentItem.Subtotal;
                        }
                        decimal discount;
                        // For example, price 4.50 at quantity 3 gives a Subtotal of 13.50. A
                        // discount rate of 0.10 then gives a discount of 1.35. The page group is
                        // swapped to the dialog's group only while the rate is read, then restored.
                        int intTempCurrentGroup = this.Page_intCurrentGroup;
                        this.Page_intCurrentGroup = type;
                        discount = (this.getDicsountRate() * currentItem.Subtotal);
                        this.Page_intCurrentGroup = intTempCurrentGroup;
                        // The discount is formatted to two decimals as text and parsed back into a
                        // decimal.
                        discount = System.Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(discount, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                        // With Rounding set to 1, treatRounding is also applied to the two-decimal
                        // discount.
                        if ((MainModule.Common.Options.Rounding == 1)) {
                            discount = this.treatRounding(discount);
                        }
                        currentItem.Discount = discount;
                        currentItem.FinalPrice = (currentItem.Subtotal - currentItem.Discount);
                        // The tax rate is forced to 0, so Tax is 0 and FinalPrice is Subtotal
                        // minus Discount: 13.50 − 1.35 gives 12.15.
                        this.Page_currentItemTaxRate = 0M;
                        currentItem.Tax = ((currentItem.Subtotal - currentItem.Discount) * this.Page_currentItemTaxRate);
                        currentItem.Tax = System.Math.Round(currentItem.Tax, 2);
                        currentItem.FinalPrice = (currentItem.FinalPrice + currentItem.Tax);
                        currentItem.FinalPrice = System.Math.Round(currentItem.FinalPrice, 2);
                        // The group decides which category amount receives FinalPrice. In group 2
                        // a description containing SHIRT also sets ShirtAmount, and if it also
                        // contains BOX, Page_boBox is set; "Box Shirt" sets both.
                        switch (type) {
                            case 1:
                                currentItem.DCAmount = currentItem.FinalPrice;
                                break;
                            case 2:
                                currentItem.LDAmount = currentItem.FinalPrice;
                                if ((currentItem.ItemDescription.ToUpper().Contains("SHIRT") == true)) {
                                    currentItem.ShirtAmount = currentItem.FinalPrice;
                                    if ((currentItem.ItemDescription.ToUpper().Contains("BOX") == true)) {
                                        this.Page_boBox = true;
                                    }
                                }
                                break;
                            case 3:
                                currentItem.ALAmount = currentItem.FinalPrice;
                                break;
                            case 4:
                                currentItem.POAmount = currentItem.FinalPrice;
                                break;
                            case 5:
                                currentItem.OTAmount = currentItem.FinalPrice;
                                break;
                        }
                        currentItem.IsFuturePrice = false;
                        currentItem.IsPictureTaken = false;
                        currentItem.IsSplit = false;
                        // Convert.ToDateTime(null) gives DateTime.MinValue, so both dates start at
                        // that value.
                        currentItem.PickupDate = System.Convert.ToDateTime(null);
                        currentItem.EditDate = System.Convert.ToDateTime(null);
                        currentItem.CreateDate = System.DateTime.Now;
                        currentItem.CreateEmpID = MainModule.Common.SettingInfo.EmployeeID;
                        currentItem.GroupID = type;
                        // The same group code is written to the grid row's Kinds below, so the
                        // garment and its row show the same code.
                        currentItem.ItemCode = this.getCurrentGroupCode(type);
                        currentItem.IsSeperate = true;
                        this.slipItems.Add(currentItem);
                        // currentSLipItemGUid now points at the new garment.
                        this.currentSLipItemGUid = currentItem.ID;
                    }
                    MainModule.Model.GridItem oneGridItem = new MainModule.Model.GridItem();
                    oneGridItem.Serial = currentItem.SerialNo;
                    oneGridItem.Kinds = this.getCurrentGroupCode(type);
                    oneGridItem.Pieces = currentItem.Pieces.ToString();
                    oneGridItem.Quantity = currentItem.Quantity.ToString();
                    oneGridItem.Description = (currentItem.ItemDescription + System.Environment.NewLine);
                    // The grid shows the Subtotal before the discount, padded on the left to 10
                    // characters, so "$13.50" gets four leading spaces.
                    oneGridItem.Price = ("$" + currentItem.Subtotal.ToString()).PadLeft(10);
                    oneGridItem.IsSeperate = currentItem.IsSeperate;
                    // The grid row's ItemID holds the SlipItem's Guid, which links the row back to
                    // its garment.
                    oneGridItem.ItemID = currentItem.ID;
                    oneGridItem.UnitPrice = currentItem.UnitPrice;
                    this.gridItems.Add(oneGridItem);
                    this.Page_IntButtonIndex = -1;
                    this.btnAlterationWithService.IsEnabled = false;
                    btnMerge.IsChecked = true;
                    btnMerge.Content = "Merge";
                    // Count is one past the last row; this selection is replaced once the new
                    // item's index is found below.
                    this.dgInvoice.SelectedIndex = this.dgInvoice.Items.Count;
                    this.reOrganizeInVoiceGrid();
                    MainModule.Model.SlipItem currentItem1 = new MainModule.Model.SlipItem();
                    currentItem1 = currentItem;
                    this.reOrganizeInVoiceGrid();
                    int selectedIndex;
                    selectedIndex = 0;
                    // The loop finds the new garment in slipItems by reference and stops at Count
                    // if it is missing. That index is applied to dgInvoice directly, so it selects
                    // the new row only when the grid lists rows in slipItems order.
                    for (; (selectedIndex < this.slipItems.Count); selectedIndex = (selectedIndex + 1)) {
                        if ((currentItem1 == this.slipItems[selectedIndex])) {
                            break;
                        }
                    }
                    this.dgInvoice.SelectedIndex = selectedIndex;
                    if ((this.dgInvoice.Items.Count > 0)) {
                        // ContainerFromIndex returns null when the row has not been generated yet,
                        // so focus is moved only when a row container exists.
                        System.Windows.Controls.DataGridRow dataGridRow2 = ((System.Windows.Controls.DataGridRow)(this.dgInvoice.ItemContainerGenerator.ContainerFromIndex(this.dgInvoice.SelectedIndex)));
                        if ((dataGridRow2 != null)) {
                            dataGridRow2.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                        }
                    }
                    else {
                        // With an empty grid the row is looked up by SelectedItem instead of by
                        // index.
                        System.Windows.Controls.DataGridRow dataGridRow2 = ((System.Windows.Controls.DataGridRow)(this.dgInvoice.ItemContainerGenerator.ContainerFromItem(this.dgInvoice.SelectedItem)));
                        if ((dataGridRow2 != null)) {
                            dataGridRow2.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                        }
                    }
                    this.resetCount();
                }
            }
            catch (System.Exception ex) {
                // Failures are logged and shown, not rethrown; a garment added before the failure
                // stays in slipItems and gridItems.
                MainModule.Common.GlobalModules.writeMessageToFile(("Drop-Off : TemporaryItem_Clicked() " + ex.Message.ToString()));
                System.Windows.MessageBox.Show(("Drop-Off : TemporaryItem_Clicked() " + ex.Message.ToString()));
            }
        }
    }
}

#pragma warning restore 1591
