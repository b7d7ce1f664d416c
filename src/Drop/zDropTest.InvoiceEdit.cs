/*
 * Loads an existing invoice for editing and handles several drop-off screen actions on it.
 * getInvoiceInfoFromDB copies the invoice header into slip and its active items and options into
 * slipItems, giving each item a new GUID tied to slipGuid so the edited copy can be saved
 * alongside the old rows. updateOLDInvoice then retires the old version through OLDSlipGuid and
 * Page_intInvoicePID, so it depends on getInvoiceInfoFromDB having set OLDSlipGuid first. The
 * button handlers edit slipItems in place, then call reOrganizeInVoiceGrid and resetCount to
 * rebuild the grid and counts. The database methods and click handlers log any exception to a file
 * and show it in a message box instead of rethrowing it.
 */
namespace MainModule.Drop
{
    using MainModule.Common;
    using MainModule.Model;
    using MainModule.Report;
    using Microsoft.Reporting.WinForms;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    public partial class zDropTest : UserControl
    {
        // This method saves the Deposit Information to Income Table
        private void saveDepositToIncomTB(decimal parAmount, int parInvoice, int parPayType, decimal parCash, decimal parCard, decimal parCheck)
        {
            // Any failure, from opening the connection to the insert, lands in the catch below, so
            // the caller gets no signal beyond the log line and message box.
            try
            {
                // open connection. 
                SqlConnection Conn = new SqlConnection(connectionString);

                // The connection is opened by hand here because ExecuteNonQuery, unlike a data
                // adapter, needs an already open connection.
                Conn.Open();
                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "insert into Income ( "
                                                    + " InvoiceNo "
                                                    + ", Amount "
                                                    + ", PayCash "
                                                    + ", PayCheck "
                                                    + ", PayCreditCard "
                                                    + ", PaidDate "
                                                    + ", EmpID "
                                                    + ", Kinds "
                                                    + ", PayType "
                                                    + " ) "
                                                    + "  values ( "
                                                    + "@InvoiceNo "
                                                    + ",@Amount "
                                                    + ",@PayCash "
                                                    + ",@PayCheck "
                                                    + ",@PayCreditCard "
                                                    + ",@PaidDate "
                                                    + ",@EmpID "
                                                    + ",@Kinds "
                                                    + ",@PayType "
                                                    + " )";

                // Parameters are declared with their SQL types first and given values below.
                // InvoiceNo is a 50-character text column even though the caller passes an int.
                cmd.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@Amount", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCash", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCheck", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCreditCard", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@PaidDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@EmpID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@Kinds", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@PayType", System.Data.SqlDbType.SmallInt);

                // The int invoice number is stored as its decimal string, so invoice 1042 is
                // written as "1042".
                cmd.Parameters["@InvoiceNo"].Value = parInvoice.ToString();
                cmd.Parameters["@Amount"].Value = parAmount;
                cmd.Parameters["@PayCash"].Value = parCash;
                // Card and check amounts go to their own columns, so a split payment keeps each
                // part: 20 cash, 30 card and 0 check for an amount of 50.
                cmd.Parameters["@payCreditCard"].Value = parCard;
                cmd.Parameters["@payCheck"].Value = parCheck;
                // The paid date is the local clock at the moment of saving, not a date passed in
                // by the caller.
                cmd.Parameters["@PaidDate"].Value = DateTime.Now;
                // The employee on the row is the one in the shared settings, not a parameter of
                // this method.
                cmd.Parameters["@EmpID"].Value = Common.SettingInfo.EmployeeID;
                // Kinds is always written as 1 by this method, and the pay type comes from the
                // caller unchanged.
                cmd.Parameters["@Kinds"].Value = 1;
                cmd.Parameters["@PayType"].Value = parPayType;

                cmd.ExecuteNonQuery();
                Conn.Close();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop-Off : saveDepositToIncomTB() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveDepositToIncomTB() " + ex.Message.ToString());
            }
        }

        // This method gets the Invoice Information based on the Invoice ID
        private void getInvoiceInfoFromDB(int parInvoiceID)
        {
            // The whole load, covering the header, the items and the options of each item, shares
            // one try block, so an error partway leaves slip and slipItems partly filled.
            try
            {
                SqlConnection SqlConn = new SqlConnection(connectionString);

                // The invoice is found by its integer PID, while its items further down are found
                // by the GUID held in its ID column.
                SqlCommand invoiceCmd = new SqlCommand(@"Select * From Invoice where ( PID = @PID );", SqlConn) { CommandType = CommandType.Text };
                invoiceCmd.Parameters.Add("@PID", SqlDbType.Int).Value = parInvoiceID;
                SqlDataAdapter sqlAdap = new SqlDataAdapter(invoiceCmd);
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and closes it again when done, so no
                // explicit Open is needed before these queries.
                sqlAdap.Fill(ds);

                // When no invoice row matches, the slip fields and OLDSlipGuid keep whatever
                // values they held, and the item query below still runs with that GUID.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The old invoice GUID is kept here so that the item query below and
                    // updateOLDInvoice can find the rows of this version.
                    this.OLDSlipGuid = new Guid(ds.Tables[0].Rows[0]["ID"].ToString());

                    this.Page_invoiceNo = Convert.ToInt32(ds.Tables[0].Rows[0]["InvoiceNo"]);
                    // The old edit version is kept apart from slip so that the saved copy can be
                    // numbered from it.
                    this.OLDEditVersion = Convert.ToInt16(ds.Tables[0].Rows[0]["EditVersion"]);

                    // Each header column is copied into slip with Convert, which throws on a
                    // DBNull value, so a null in any of these columns aborts the load into the
                    // catch.
                    this.slip.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[0]["CustomerID"]);
                    this.slip.Subtotal = Convert.ToDecimal(ds.Tables[0].Rows[0]["Subtotal"]);
                    this.slip.Upcharge = Convert.ToDecimal(ds.Tables[0].Rows[0]["Upcharge"]);
                    this.slip.Discount = Convert.ToDecimal(ds.Tables[0].Rows[0]["Discount"]);
                    this.slip.Credit = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]);
                    this.slip.Tax = Convert.ToDecimal(ds.Tables[0].Rows[0]["Tax"]);
                    this.slip.EnvCharge = Convert.ToDecimal(ds.Tables[0].Rows[0]["EnvCharge"]);
                    this.slip.Amount = Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]);
                    this.slip.DepositType = Convert.ToInt32(ds.Tables[0].Rows[0]["DepositType"]);
                    this.slip.DepositCash = Convert.ToDecimal(ds.Tables[0].Rows[0]["DepositCash"]);
                    this.slip.DepositCheck = Convert.ToDecimal(ds.Tables[0].Rows[0]["DepositCheck"]);
                    this.slip.DepositCredit = Convert.ToDecimal(ds.Tables[0].Rows[0]["DepositCredit"]);
                    this.slip.Balance = Convert.ToDecimal(ds.Tables[0].Rows[0]["Balance"]);
                    this.slip.Pieces = Convert.ToInt32(ds.Tables[0].Rows[0]["Pieces"]);
                    this.slip.DropDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["DropDate"]);
                    this.slip.DropEmpID = Convert.ToInt16(ds.Tables[0].Rows[0]["DropEmpID"]);
                    this.slip.DueDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["DueDate"]);
                    this.slip.InvoiceMemo = Convert.ToString(ds.Tables[0].Rows[0]["InvoiceMemo"]);
                    this.slip.IsStorage = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsStorage"]);
                    this.slip.StorageDueDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["StorageDueDate"]);
                    this.slip.AccountBalance = Convert.ToDecimal(ds.Tables[0].Rows[0]["AccountBalance"]);
                    this.slip.DCPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["DCPcs"]);
                    this.slip.LDPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["LDPcs"]);
                    this.slip.ALPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["ALPcs"]);
                    this.slip.POPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["POPcs"]);
                    this.slip.OTPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["OTPcs"]);
                    this.slip.ShirtPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["ShirtPcs"]);
                    this.slip.DCAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["DCAmt"]);
                    this.slip.LDAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["LDAmt"]);
                    this.slip.ALAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["ALAmt"]);
                    this.slip.POAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["POAmt"]);
                    this.slip.OTAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["OTAmt"]);
                    this.slip.ShirtAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["ShirtAmt"]);
                    this.slip.InvoiceStatusCode = Convert.ToInt16(ds.Tables[0].Rows[0]["InvoiceStatusCode"]);
                }

                // Only active items are read, in SerialNo order, so rows deactivated by an earlier
                // edit are left out and the list keeps its printed order.
                SqlCommand itemCmd = new SqlCommand(@"Select * From InvoiceItem where ( InvoiceID = @InvoiceID ) and Active='True' order by SerialNo;", SqlConn) { CommandType = CommandType.Text };
                itemCmd.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier).Value = this.OLDSlipGuid;
                SqlDataAdapter sqlAdap1 = new SqlDataAdapter(itemCmd);
                DataSet ds1 = new DataSet();
                sqlAdap1.Fill(ds1);

                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                {
                    Model.SlipItem inDataRow = new Model.SlipItem();

                    // The stored item GUID is read first so that its options can still be found
                    // after the item is given a new ID.
                    inDataRow.ID = new Guid(ds1.Tables[0].Rows[i]["ID"].ToString());

                    // This field is overwritten on every pass. After the loop it holds only the
                    // old ID of the last item read.
                    this.OLDSlipItemGuid = inDataRow.ID;

                    // Each loaded item gets a fresh GUID and is attached to slipGuid, so the
                    // edited invoice is built from copies while the old rows stay unchanged until
                    // updateOLDInvoice runs.
                    inDataRow.ID = Guid.NewGuid();
                    inDataRow.InvoiceID = this.slipGuid;

                    // Page_invoiceNo is set again from every item row, so after the loop it holds
                    // the invoice number of the last item read.
                    this.Page_invoiceNo = Convert.ToInt32(ds1.Tables[0].Rows[i]["InvoiceNo"]);

                    inDataRow.SerialNo = Convert.ToInt32(ds1.Tables[0].Rows[i]["SerialNo"]);
                    inDataRow.SerialRefNo = Convert.ToInt32(ds1.Tables[0].Rows[i]["SerialRefNo"]);
                    // The item's CategoryID column fills GroupID on the model.
                    inDataRow.GroupID = Convert.ToInt32(ds1.Tables[0].Rows[i]["CategoryID"]);
                    inDataRow.ItemID = Convert.ToInt32(ds1.Tables[0].Rows[i]["ItemID"]);
                    inDataRow.ItemDescription = Convert.ToString(ds1.Tables[0].Rows[i]["ItemDescription"]);
                    inDataRow.Quantity = Convert.ToInt32(ds1.Tables[0].Rows[i]["Quantity"]);
                    inDataRow.ItemCode = Convert.ToString(ds1.Tables[0].Rows[i]["ItemCode"]);
                    inDataRow.Pieces = Convert.ToInt32(ds1.Tables[0].Rows[i]["Pieces"]);

                    // The zero check avoids a DivideByZeroException for items stored with no
                    // quantity.
                    if (inDataRow.Quantity == 0)
                    {
                        inDataRow.UnitPieces = 0;
                    }
                    else
                    {
                        // This is integer division, so 7 pieces over a quantity of 2 gives 3 unit
                        // pieces and the remainder is dropped.
                        inDataRow.UnitPieces = inDataRow.Pieces / inDataRow.Quantity;
                    }

                    inDataRow.Subtotal = Convert.ToDecimal(ds1.Tables[0].Rows[i]["Subtotal"]);
                    inDataRow.SubtotalButAL = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalButAL"]);
                    inDataRow.SubtotalAL = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalAL"]);
                    inDataRow.ALCode = Convert.ToInt32(ds1.Tables[0].Rows[i]["ALCode"]);
                    inDataRow.Discount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["Discount"]);
                    inDataRow.Tax = Convert.ToDecimal(ds1.Tables[0].Rows[i]["Tax"]);
                    inDataRow.FinalPrice = Convert.ToDecimal(ds1.Tables[0].Rows[i]["FinalPrice"]);
                    inDataRow.Payment = Convert.ToDecimal(ds1.Tables[0].Rows[i]["Payment"]);
                    inDataRow.PickupEmpID = Convert.ToInt32(ds1.Tables[0].Rows[i]["PickupEmpID"]);
                    inDataRow.CreateDate = Convert.ToDateTime(ds1.Tables[0].Rows[i]["CreateDate"]);
                    inDataRow.CreateEmpID = Convert.ToInt32(ds1.Tables[0].Rows[i]["CreateEmpID"]);
                    inDataRow.Comment = Convert.ToString(ds1.Tables[0].Rows[i]["Comment"]);
                    inDataRow.RemainPieces = Convert.ToInt32(ds1.Tables[0].Rows[i]["RemainPieces"]);
                    inDataRow.IsFuturePrice = Convert.ToBoolean(ds1.Tables[0].Rows[i]["IsFuturePrice"]);
                    inDataRow.IsPictureTaken = Convert.ToBoolean(ds1.Tables[0].Rows[i]["IsPictureTaken"]);
                    inDataRow.IsSplit = Convert.ToBoolean(ds1.Tables[0].Rows[i]["IsSplit"]);
                    inDataRow.WorkCode = Convert.ToInt32(ds1.Tables[0].Rows[i]["WorkCode"]);
                    // The stored bIndex becomes the item's button index, which
                    // btnChangePrice_Click later uses to look up a tax rate.
                    inDataRow.intButtonIndex = Convert.ToInt16(ds1.Tables[0].Rows[i]["bIndex"]);

                    // The item code picks which group total gets the non-alteration subtotal.
                    // Codes D, L, P and O fill their own amount plus the alteration amount, A
                    // fills only the alteration amount, and any other code fills neither.
                    switch (inDataRow.ItemCode)
                    {
                        case "D":
                            inDataRow.DCAmount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalButAL"]);
                            inDataRow.ALAmount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "L":
                            inDataRow.LDAmount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalButAL"]);
                            inDataRow.ALAmount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "P":
                            inDataRow.POAmount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalButAL"]);
                            inDataRow.ALAmount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "O":
                            inDataRow.OTAmount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalButAL"]);
                            inDataRow.ALAmount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                        case "A":
                            inDataRow.ALAmount = Convert.ToDecimal(ds1.Tables[0].Rows[i]["SubtotalAL"]);
                            break;
                    }

                    // Each item starts with an empty option list, so an item with no active
                    // options still has a list to add to.
                    inDataRow.listSlipItemOptions = new List<Model.SlipItemOption>();

                    // Read Option
                    SqlCommand optionCmd = new SqlCommand(@"Select * From InvoiceItemDetails where ( InvoiceItemId = @InvoiceItemId ) and Active = 'True';", SqlConn) { CommandType = CommandType.Text };
                    // OLDSlipItemGuid still holds the stored ID of the current item at this point,
                    // so each item's options are read by its old GUID.
                    optionCmd.Parameters.Add("@InvoiceItemId", SqlDbType.UniqueIdentifier).Value = this.OLDSlipItemGuid;
                    SqlDataAdapter sqlAdap2 = new SqlDataAdapter(optionCmd);
                    DataSet ds2 = new DataSet();
                    sqlAdap2.Fill(ds2);

                    // One extra query runs for every item, so an invoice with 12 items issues 12
                    // option queries after the item query.
                    for (int j = 0; j < ds2.Tables[0].Rows.Count; j++)
                    {
                        Model.SlipItemOption poData = new Model.SlipItemOption();

                        // Options are linked to the item's new GUID, not the old one, so they move
                        // with the copied item.
                        poData.InvoiceItemID = inDataRow.ID;

                        poData.ItemSerialNo = Convert.ToInt32(ds2.Tables[0].Rows[j]["ItemSerialNo"]);
                        poData.ItemOptionID = Convert.ToInt32(ds2.Tables[0].Rows[j]["ItemOptionID"]);
                        poData.Description = Convert.ToString(ds2.Tables[0].Rows[j]["Description"]);
                        poData.Quantity = Convert.ToInt32(ds2.Tables[0].Rows[j]["Quantity"]);
                        poData.Comment = Convert.ToString(ds2.Tables[0].Rows[j]["Comment"]);
                        poData.Subtotal = Convert.ToDecimal(ds2.Tables[0].Rows[j]["Subtotal"]);
                        poData.IsStarch = Convert.ToBoolean(ds2.Tables[0].Rows[j]["IsStarch"]);
                        poData.IsAlteration = Convert.ToBoolean(ds2.Tables[0].Rows[j]["IsAlteration"]);
                        poData.CreateDate = Convert.ToDateTime(ds2.Tables[0].Rows[j]["CreateDate"]);
                        poData.CreateEmpID = Convert.ToInt32(ds2.Tables[0].Rows[j]["CreateEmpID"]);
                        poData.isFuturePrice = Convert.ToBoolean(ds2.Tables[0].Rows[j]["IsFuturePrice"]);
                        poData.Pieces = Convert.ToInt32(ds2.Tables[0].Rows[j]["Pieces"]);

                        inDataRow.listSlipItemOptions.Add(poData);
                    }

                    // Items are appended to slipItems without clearing it, so calling this method
                    // twice adds the rows a second time.
                    slipItems.Add(inDataRow);
                }
                SqlConn.Close();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("DropOffNew - getInvoiceInfoFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropOffNew - getInvoiceInfoFromDB() : " + ex.Message.ToString());
            }
        }

        // This method returns the first word of the Employee's Name based on Employee ID
        private string getEmployeeName()
        {
            // An empty string is returned when the lookup fails for any reason.
            string result = "";
            try
            {
                SqlConnection SqlConn = new SqlConnection(connectionString);

                SqlCommand employeeCmd = new SqlCommand(@"Select * From Employee where ID=@ID", SqlConn) { CommandType = CommandType.Text };
                // The lookup uses the employee ID from the shared settings, and AddWithValue takes
                // the parameter type from the value.
                employeeCmd.Parameters.AddWithValue("@ID", Common.SettingInfo.EmployeeID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(employeeCmd);
                DataSet ds = new DataSet();
                sqlAdap.Fill(ds);

                // Rows[0] throws when no employee matches, which leads to the catch and an empty
                // result. A name such as "Ann Lee" returns "Ann", and a name with no space is
                // returned whole.
                result = ds.Tables[0].Rows[0]["Name"].ToString().Split(' ')[0];
                SqlConn.Close();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString()); ;
            }

            return result;
        }

        // This method updates the previous invoice after finish coming up with new invoice.
        private void updateOLDInvoice()
        {
            // The three updates run one after another on one connection with no transaction, so if
            // a later one throws, the earlier updates stay in effect.
            try
            {
                SqlConnection Conn = new SqlConnection(connectionString);

                Conn.Open();
                SqlCommand cmd = Conn.CreateCommand();
                // Clearing FinalVersion marks the old invoice row as no longer the current
                // version. The row is picked by Page_intInvoicePID, not by the PID read in
                // getInvoiceInfoFromDB.
                cmd.CommandText = "update Invoice SET "
                                                    + " FinalVersion = @FinalVersion "
                                                    + " WHERE PID = @PID;";

                cmd.Parameters.Add("@PID", SqlDbType.Int);
                cmd.Parameters.Add("@FinalVersion", SqlDbType.Bit);

                cmd.Parameters["@PID"].Value = this.Page_intInvoicePID;
                cmd.Parameters["@FinalVersion"].Value = false;

                cmd.ExecuteNonQuery();

                SqlCommand cmd2 = Conn.CreateCommand();

                // Every item of the old invoice GUID is deactivated, so the next load, which reads
                // only active items, no longer sees them.
                cmd2.CommandText = "update InvoiceItem SET "
                                                    + " Active = 'False' "
                                                    + " WHERE InvoiceID = @InvoiceID;";

                cmd2.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);

                cmd2.Parameters["@InvoiceID"].Value = this.OLDSlipGuid;

                cmd2.ExecuteNonQuery();

                SqlCommand cmd1 = Conn.CreateCommand();

                // The options of every item of the old invoice GUID are deactivated.
                cmd1.CommandText = "update InvoiceItemDetails SET "
                                                    + " Active = 'False' "
                                                    + " WHERE InvoiceItemID IN (SELECT ID FROM InvoiceItem WHERE InvoiceID = @InvoiceID);";

                cmd1.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);

                cmd1.Parameters["@InvoiceID"].Value = this.OLDSlipGuid;

                cmd1.ExecuteNonQuery();

                Conn.Close();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }

        private void btnItemUpcharge_Loaded(object sender, RoutedEventArgs e)
        {
            // The upcharge panel is placed at fixed offsets, 488 from the left and 292 from the
            // top, each time the button loads.
            this.grdItemUpcharge.Margin  = new System.Windows.Thickness(488, 292, 0, 0);        
        }

        private void btnTemporaryItem_Click(object sender, RoutedEventArgs e)
        {
            // These defaults stand for one piece, one quantity and group 1 until the dialog
            // supplies real values.
            this.Page_boGridInvoiceTouched = false;
            string itemDescription = "";
            decimal price = 0;
            int pieces = 1;
            int qty = 1;
            int grp = 1;
            try {
                // The dialog returns a Windows Forms DialogResult, and only OK goes on to build
                // the item.
                dlgTemporaryItem dlg = new dlgTemporaryItem();
                dlg.ShowDialog();
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    itemDescription = dlg.Description;
                    price = dlg.Price;
                    pieces = dlg.Pieces;
                    qty = dlg.Quantity;
                    grp = dlg.Group;
                    // The upcharge panel buttons are reorganized with -1 before the new item is
                    // added.
                    this.reorganizeEveryUpchargePanelButtons(-1);
                    Model.SlipItem sItem = null;

                    if (sItem == null)
                    {
                        sItem = new Model.SlipItem();

                        sItem.ID = Guid.NewGuid();
                        // The serial number follows the current item count, so with 3 items
                        // already on the slip the new one becomes serial 4.
                        sItem.SerialNo = this.slipItems.Count + 1;
                        // ItemID -1 sets a typed-in item apart from items picked from a button.
                        sItem.ItemID = -1;
                        sItem.ItemDescription = itemDescription;
                        sItem.listSlipItemOptions = new System.Collections.Generic.List<SlipItemOption>();
                        sItem.Quantity = qty;
                        // Pieces are per unit times quantity: 2 pieces each at a quantity of 3
                        // gives 6 pieces and 2 unit pieces.
                        sItem.Pieces = pieces * qty;
                        sItem.UnitPieces = pieces;
                        decimal subTotal = price * qty;
                        sItem.Subtotal = subTotal;
                        // Group 3 is counted as alteration money, and every other group goes to
                        // the non-alteration subtotal.
                        if (grp != 3)
                        {
                            sItem.SubtotalButAL = sItem.Subtotal;
                        }
                        else
                        {
                            sItem.SubtotalAL = sItem.Subtotal;
                        }
                        // The page group is swapped to grp from the dialog only while the
                        // discount rate is read, then restored.
                        int intTempCurrentRep = Page_intCurrentGroup;
                        Page_intCurrentGroup = grp;
                        decimal dRate = this.getDicsountRate();
                        Page_intCurrentGroup = intTempCurrentRep;
                        // The discount is the rate times the subtotal. A price of 5 at a quantity
                        // of 2 gives 10, a rate of 0.1 gives a discount of 1, and the final price
                        // is 9.
                        sItem.Discount = dRate * sItem.Subtotal;
                        sItem.FinalPrice = sItem.Subtotal - sItem.Discount;

                        // The tax rate is set to zero here, so the tax is 0 and the final price
                        // stays equal to the discounted subtotal. The shared rate is left at zero
                        // afterward.
                        Page_currentItemTaxRate = 0;
                        sItem.Tax = (sItem.Subtotal - sItem.Discount) * Page_currentItemTaxRate;
                        sItem.Tax = Math.Round(sItem.Tax, 2);
                        sItem.FinalPrice = sItem.FinalPrice + sItem.Tax;
                        sItem.FinalPrice = Math.Round(sItem.FinalPrice, 2);
                        // The group number picks the amount field that receives the final price,
                        // and groups outside 1 to 5 fill none of them.
                        switch(grp)
                        {
                            case 1:
                                sItem.DCAmount = sItem.FinalPrice;
                                break;
                            case 2:
                                sItem.LDAmount = sItem.FinalPrice;
                                // Contains is case sensitive, so only a description holding
                                // "Shirt" with a capital S is also counted in ShirtAmount.
                                if(sItem.ItemDescription.Contains("Shirt"))
                                {
                                    sItem.ShirtAmount = sItem.FinalPrice;
                                }
                                break;
                            case 3:
                                sItem.ALAmount = sItem.FinalPrice;
                                break;
                            case 4:
                                sItem.POAmount = sItem.FinalPrice;
                                break;
                            case 5:
                                sItem.OTAmount = sItem.FinalPrice;
                                break;
                        }

                        sItem.IsFuturePrice = false;
                        sItem.IsPictureTaken = false;
                        sItem.IsSplit = false;

                        // Converting a null string gives DateTime.MinValue, so pickup and edit
                        // dates start at that value.
                        sItem.PickupDate = System.Convert.ToDateTime((string)null);
                        sItem.EditDate = System.Convert.ToDateTime((string)null);

                        sItem.CreateDate = DateTime.Now;
                        sItem.CreateEmpID = Common.SettingInfo.EmployeeID;
                        sItem.GroupID = grp;
                        // The item code comes from the dialog's group, not from the group that is
                        // current on the page.
                        sItem.ItemCode = this.getCurrentGroupCode(grp);
                        sItem.IsSeperate = true;
                        this.slipItems.Add(sItem);
                        this.currentSLipItemGUid = sItem.ID;
                    }

                    // A matching grid row is added by hand so that the grid shows the new item
                    // alongside slipItems.
                    Model.GridItem tmpGridItem = new Model.GridItem();
                    tmpGridItem.Serial = sItem.SerialNo;
                    tmpGridItem.Kinds = this.getCurrentGroupCode(grp);
                    tmpGridItem.Pieces = sItem.Pieces.ToString();
                    tmpGridItem.Quantity = sItem.Quantity.ToString();
                    tmpGridItem.Description = sItem.ItemDescription + Environment.NewLine;
                    // The grid shows the subtotal before discount and tax, padded on the left to
                    // 10 characters, so 10 shows as seven spaces and "$10".
                    tmpGridItem.Price = ("$" + sItem.Subtotal.ToString()).PadLeft(10);
                    tmpGridItem.IsSeperate = sItem.IsSeperate;
                    tmpGridItem.ItemID = sItem.ID;
                    tmpGridItem.UnitPrice = sItem.UnitPrice;
                    this.gridItems.Add(tmpGridItem);

                    // Clearing the button index and enabling Merge resets the screen so that the
                    // next item starts from a clean state.
                    this.Page_IntButtonIndex = -1;
                    this.btnAlterationWithService.IsEnabled = false;
                    this.btnMerge.IsChecked = true;
                    this.btnMerge.Content = "Merge";
                    dgInvoice.SelectedIndex = dgInvoice.Items.Count;
                    this.reOrganizeInVoiceGrid();
                    this.resetCount();
                }
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop-Off : TemporaryItem_Clicked() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : TemporaryItem_Clicked() " + ex.Message.ToString());
            }
        }

        private void btnChangePrice_Click(object sender, RoutedEventArgs e)
        {
            try {
                Model.SlipItem selItem = null;
                // When the current grid index is the last item, the last element of slipItems is
                // edited. Otherwise the row selected in the data grid is used as the index into
                // slipItems.
                if (this.Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    selItem = slipItems.LastOrDefault();
                }
                else
                {
                    selItem = slipItems[dgInvoice.SelectedIndex];
                }
                dlgChangePrice dlg = new dlgChangePrice();
                // The original price is shown with two decimals in the invariant culture, so 12.5
                // shows as "12.50" whatever the local settings are.
                dlg.OriginalPrice = selItem.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                dlg.TotalQty = selItem.Quantity.ToString();
                dlg.Description = selItem.ItemDescription;
                dlg.ShowDialog();
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The description from the dialog is kept in every case, and NC and PL then
                    // add their own suffix to it.
                    selItem.ItemDescription = dlg.Description;

                    switch (dlg.ChangePrice)
                    {
                        // No charge drops the non-alteration part and its discount and tax, while
                        // the alteration part stays in Subtotal. The final price becomes 0.
                        case "NC":
                            selItem.ItemDescription += " - NO CHARGE";
                            selItem.SubtotalButAL = 0;
                            selItem.Discount = 0;
                            selItem.Tax = 0;
                            selItem.Subtotal = selItem.SubtotalButAL + selItem.SubtotalAL;
                            selItem.FinalPrice = 0;
                            break;
                        // Price later zeroes the same parts, flags the item as a future price and
                        // sets the whole invoice's status code to 1.
                        case "PL":
                            selItem.ItemDescription += " - PRICE LATER";
                            selItem.SubtotalButAL = 0;
                            selItem.Discount = 0;
                            selItem.Tax = 0;
                            selItem.Subtotal = selItem.SubtotalButAL + selItem.SubtotalAL;
                            selItem.IsFuturePrice = true;
                            slip.InvoiceStatusCode = 1;
                            break;
                        default:
                            // Any other reply is read as a number with the current culture, and
                            // text that is not a number throws and is reported by the catch.
                            decimal addingPrice = Convert.ToDecimal(dlg.ChangePrice);
                            selItem.SubtotalButAL = addingPrice;
                            // The discount rate comes from the page's current group, not from the
                            // item's own group.
                            decimal dRate = this.getDicsountRate();
                            selItem.Discount = dRate * selItem.SubtotalButAL;
                            // The new subtotal adds the kept alteration part back, so a new price
                            // of 10 with 3 of alterations gives a subtotal of 13.
                            selItem.Subtotal = selItem.SubtotalButAL + selItem.SubtotalAL;
                            selItem.FinalPrice = selItem.Subtotal - selItem.Discount;
                            // The button's tax rate is a percentage, and multiplying by 0.01 turns
                            // it into a fraction: 8.25 becomes 0.0825. On 10.00 with no discount,
                            // that gives a tax of 0.83 and a final price of 10.83. A line with
                            // no item button (index 0) takes a zero rate.
                            Page_currentItemTaxRate = selItem.intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[selItem.intButtonIndex - 1].TaxRate) * new Decimal(1, 0, 0, false, 2);
                            selItem.Tax = (selItem.Subtotal - selItem.Discount) * Page_currentItemTaxRate;
                            selItem.Tax = Math.Round(selItem.Tax, 2);
                            selItem.FinalPrice = selItem.FinalPrice + selItem.Tax;
                            selItem.FinalPrice = Math.Round(selItem.FinalPrice, 2);

                            // Only the D, L, P and O amounts take the new final price. An A item
                            // or any other code keeps its old group amount.
                            switch (selItem.ItemCode)
                            {
                                case "D":
                                    selItem.DCAmount = selItem.FinalPrice;
                                    break;
                                case "L":
                                    selItem.LDAmount = selItem.FinalPrice;
                                    break;
                                case "P":
                                    selItem.POAmount = selItem.FinalPrice;
                                    break;
                                case "O":
                                    selItem.OTAmount = selItem.FinalPrice;
                                    break;
                            }
                            break;
                    }
                }

                // The grid and counts are rebuilt even when the dialog was cancelled.
                this.reOrganizeInVoiceGrid();
                this.resetCount();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop-Off : btnChangePrice_Click() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnChangePrice_Click() " + ex.Message.ToString());
            }
        }

        private void btnRedo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same rule as in btnChangePrice_Click picks the item: the last one when the
                // current grid index is at the end, otherwise the data grid's selected row.
                if (this.Page_intCurrentGridIndex == slipItems.Count - 1) {
                    // A redo keeps the line but adds a suffix and zeroes its charges. SubtotalAL
                    // is not touched here.
                    this.slipItems.LastOrDefault().ItemDescription += " - REDO";
                    this.slipItems.LastOrDefault().Subtotal = 0;
                    this.slipItems.LastOrDefault().SubtotalButAL = 0;
                    this.slipItems.LastOrDefault().Discount = 0;
                    this.slipItems.LastOrDefault().FinalPrice = 0;
                    this.slipItems.LastOrDefault().Tax = 0;
                    // Both parts are zero at this point, so the final price stays 0.
                    this.slipItems.LastOrDefault().FinalPrice = this.slipItems.LastOrDefault().FinalPrice + this.slipItems.LastOrDefault().Tax;
                }
                else
                {
                    this.slipItems[dgInvoice.SelectedIndex].ItemDescription += " - REDO";
                    this.slipItems[dgInvoice.SelectedIndex].Subtotal = 0;
                    this.slipItems[dgInvoice.SelectedIndex].SubtotalButAL = 0;
                    this.slipItems[dgInvoice.SelectedIndex].Discount = 0;
                    this.slipItems[dgInvoice.SelectedIndex].FinalPrice = 0;
                    this.slipItems[dgInvoice.SelectedIndex].Tax = 0;
                    this.slipItems[dgInvoice.SelectedIndex].FinalPrice = 0;
                }
                this.reOrganizeInVoiceGrid();
                this.resetCount();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop-Off : btnRedo_Click() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnRedo_Click() " + ex.Message.ToString());
            }
        }

        private void btnPrint_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void btnMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgMemo dlg = new dlgMemo();
                dlg.ShowDialog();
                // Both memos are taken from the dialog, so the invoice memo is kept even when the
                // item memo is empty.
                strItemMemo = dlg.StrItemMemo;
                strInvoiceMemo = dlg.StrInvoiceMemo;
                // An empty item memo ends here, so MemoSelected runs only when the item memo has
                // text.
                if (strItemMemo == "")
                {
                    return;
                }
                this.MemoSelected();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop-Off : btnMemo_Click() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnMemo_Click() " + ex.Message.ToString());
            }
        }

    }
}
