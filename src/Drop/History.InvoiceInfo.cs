/*
 * Loads one invoice, with its active items and their active options, from SQL Server into the
 * shared slip and slipItemsForReprint fields. It then renders those items as fixed-width receipt
 * text and writes per-category piece and amount totals back onto slip. getInvoiceInfoFromDB has to
 * run first, because getBodyString_BasicStandard reads the list it builds and also changes both
 * slip and the stored options. The date pickers, the Loaded handler and the radio buttons reload
 * the customer's history list, and the date handlers are gated by boAlreadyShown. print42Col turns
 * the rows already in gridPickupInvoices into a raw receipt-printer report with running piece and
 * amount totals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using System.Data.SqlClient;
using System.Globalization;

namespace MainModule.Drop
{
    public partial class History : UserControl
    {
        #region getInvoiceInfo
        /// <summary>
        /// Rebuilds slip and slipItemsForReprint from three queries: the Invoice row whose PID
        /// matches parInvoiceID, the active InvoiceItem rows for that invoice's ID in SerialNo
        /// order, and each item's active InvoiceItemDetails rows. Besides those two fields it also
        /// sets SlipGuid, SlipItemGuid and Page_InvoiceNo. Any exception is logged and shown, and
        /// the method returns with whatever had been filled so far.
        /// </summary>
        private void getInvoiceInfoFromDB(int parInvoiceID)
        {
            try
            {
                // The connection is never opened here; SqlDataAdapter.Fill opens a closed
                // connection for each fill and closes it again, so every query below reuses it
                // that way.
                SqlConnection connection = new SqlConnection(connectionString);

                //Invoice Info
                SqlCommand qryInvoice = new SqlCommand("Select * From Invoice where ( PID = @PID);", connection);
                qryInvoice.CommandType = System.Data.CommandType.Text;
                qryInvoice.Parameters.AddWithValue("@PID", parInvoiceID);
                SqlDataAdapter sqlda = new SqlDataAdapter(qryInvoice);
                DataSet ds = new DataSet();
                sqlda.Fill(ds);

                // slip and the item list are replaced on every call, so items from an earlier
                // invoice never remain in the list; SlipGuid and Page_InvoiceNo are not reset
                // here.
                slip = new Model.Slip();
                slipItemsForReprint = new List<Model.SlipItem>();

                //Initialize
                slip.DepositType = 0;
                // Together with DepositType above, these are the values slip keeps when the
                // invoice query finds no row, because the header copy below is skipped then.
                slip.DepositCash = 0;
                slip.DepositCheck = 0;
                slip.DepositCredit = 0;
                slip.Balance = 0;
                slip.IsStorage = false;
                slip.AccountBalance = 0;
                slip.IsTextService = false;

                // Only the first returned row is used. Convert.ToDecimal, ToInt32, ToInt16,
                // ToDateTime and ToBoolean throw on a DBNull column, so a null in any of these
                // fields ends the whole load in the catch block.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // SlipGuid holds the invoice's own ID column, which is the key the item query
                    // below matches against; when no invoice row exists it keeps whatever value it
                    // held before.
                    SlipGuid = new Guid(ds.Tables[0].Rows[0]["ID"].ToString());
                    Page_InvoiceNo = Convert.ToInt32(ds.Tables[0].Rows[0]["InvoiceNo"]);
                    slip.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[0]["CustomerID"]);
                    slip.Subtotal = Convert.ToDecimal(ds.Tables[0].Rows[0]["Subtotal"]);
                    slip.Upcharge = Convert.ToDecimal(ds.Tables[0].Rows[0]["Upcharge"]);
                    slip.Discount = Convert.ToDecimal(ds.Tables[0].Rows[0]["Discount"]);
                    slip.Credit = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]);
                    slip.Tax = Convert.ToDecimal(ds.Tables[0].Rows[0]["Tax"]);
                    slip.EnvCharge = Convert.ToDecimal(ds.Tables[0].Rows[0]["EnvCharge"]);
                    slip.Amount = Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]);
                    slip.DepositType = Convert.ToInt32(ds.Tables[0].Rows[0]["DepositType"]);
                    slip.DepositCash = Convert.ToDecimal(ds.Tables[0].Rows[0]["DepositCash"]);
                    slip.DepositCheck = Convert.ToDecimal(ds.Tables[0].Rows[0]["DepositCheck"]);
                    slip.DepositCredit = Convert.ToDecimal(ds.Tables[0].Rows[0]["DepositCredit"]);
                    slip.Balance = Convert.ToDecimal(ds.Tables[0].Rows[0]["Balance"]);
                    slip.Pieces = Convert.ToInt32(ds.Tables[0].Rows[0]["Pieces"]);
                    slip.DropDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["DropDate"]);
                    slip.DropEmpID = Convert.ToInt16(ds.Tables[0].Rows[0]["DropEmpID"]);
                    slip.DueDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["DueDate"]);
                    slip.InvoiceMemo = Convert.ToString(ds.Tables[0].Rows[0]["InvoiceMemo"]);
                    slip.IsStorage = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsStorage"]);
                    slip.IsDelivery = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDelivery"]);
                    slip.StorageDueDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["StorageDueDate"]);
                    slip.AccountBalance = Convert.ToDecimal(ds.Tables[0].Rows[0]["AccountBalance"]);
                    slip.DCPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["DCPcs"]);
                    slip.LDPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["LDPcs"]);
                    slip.ALPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["ALPcs"]);
                    slip.POPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["POPcs"]);
                    slip.OTPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["OTPcs"]);
                    slip.ShirtPcs = Convert.ToInt16(ds.Tables[0].Rows[0]["ShirtPcs"]);
                    slip.DCAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["DCAmt"]);
                    slip.LDAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["LDAmt"]);
                    slip.ALAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["ALAmt"]);
                    slip.POAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["POAmt"]);
                    slip.OTAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["OTAmt"]);
                    slip.ShirtAmt = Convert.ToDecimal(ds.Tables[0].Rows[0]["ShirtAmt"]);
                    slip.InvoiceStatusCode = Convert.ToInt16(ds.Tables[0].Rows[0]["InvoiceStatusCode"]);
                    slip.StrCom1 = Convert.ToString(ds.Tables[0].Rows[0]["StrCom1"]) == null ? "" : Convert.ToString(ds.Tables[0].Rows[0]["StrCom1"]);
                }

                //Invoice Detail info
                SqlCommand qryInvoiceItem = new SqlCommand("Select * From InvoiceItem where ( InvoiceID = @InvoiceID) and Active='True' order by SerialNo;", connection);
                qryInvoiceItem.CommandType = System.Data.CommandType.Text;
                // InvoiceID is compared with the GUID's string form, and only rows with Active =
                // 'True' come back, sorted by SerialNo so the list keeps serial order.
                qryInvoiceItem.Parameters.AddWithValue("@InvoiceID", SlipGuid.ToString());
                SqlDataAdapter sqlda2 = new SqlDataAdapter(qryInvoiceItem);
                DataSet ds2 = new DataSet();
                sqlda2.Fill(ds2);

                //SlipItem (DataGrid)
                for (int i = 0; i < ds2.Tables[0].Rows.Count; i++)
                {
                    // Each item row becomes one SlipItem, added to slipItemsForReprint only after
                    // all its options have been read.
                    SlipItem slipItemDB = new Model.SlipItem();
                    slipItemDB.ID = new Guid(ds2.Tables[0].Rows[i]["ID"].ToString());
                    // SlipItemGuid is a shared field, so after the loop it holds the last item's
                    // ID; it is set here because the option query below reads it for this item.
                    SlipItemGuid = slipItemDB.ID;
                    // Page_InvoiceNo is overwritten from every item row, so after the loop it
                    // carries the last item's InvoiceNo, or the header's value when there are no
                    // items.
                    Page_InvoiceNo = Convert.ToInt32(ds2.Tables[0].Rows[i]["InvoiceNo"]);
                    slipItemDB.SerialNo = Convert.ToInt32(ds2.Tables[0].Rows[i]["SerialNo"]);
                    slipItemDB.SerialRefNo = Convert.ToInt32(ds2.Tables[0].Rows[i]["SerialRefNo"]);
                    slipItemDB.GroupID = Convert.ToInt32(ds2.Tables[0].Rows[i]["CategoryID"]);
                    slipItemDB.ItemID = Convert.ToInt32(ds2.Tables[0].Rows[i]["ItemID"]);
                    slipItemDB.ItemDescription = Convert.ToString(ds2.Tables[0].Rows[i]["ItemDescription"]);
                    slipItemDB.Quantity = Convert.ToInt32(ds2.Tables[0].Rows[i]["Quantity"]);
                    slipItemDB.ItemCode = Convert.ToString(ds2.Tables[0].Rows[i]["ItemCode"]);
                    slipItemDB.Pieces = Convert.ToInt32(ds2.Tables[0].Rows[i]["Pieces"]);
                    // UnitPieces uses integer division: 7 pieces over a quantity of 2 gives 3, and
                    // the totals later rebuilt as UnitPieces * Quantity come to 6, not 7. A
                    // quantity of 0 raises DivideByZeroException, which the catch block reports.
                    slipItemDB.UnitPieces = (slipItemDB.Pieces) / slipItemDB.Quantity;
                    slipItemDB.Subtotal = Convert.ToDecimal(ds2.Tables[0].Rows[i]["Subtotal"]);
                    slipItemDB.SubtotalButAL = Convert.ToDecimal(ds2.Tables[0].Rows[i]["SubtotalButAL"]);
                    slipItemDB.SubtotalAL = Convert.ToDecimal(ds2.Tables[0].Rows[i]["SubtotalAL"]);
                    slipItemDB.ALCode = Convert.ToInt32(ds2.Tables[0].Rows[i]["ALCode"]);
                    slipItemDB.Discount = Convert.ToDecimal(ds2.Tables[0].Rows[i]["Discount"]);
                    slipItemDB.Tax = Convert.ToDecimal(ds2.Tables[0].Rows[i]["Tax"]);
                    slipItemDB.FinalPrice = Convert.ToDecimal(ds2.Tables[0].Rows[i]["FinalPrice"]);
                    slipItemDB.Payment = Convert.ToDecimal(ds2.Tables[0].Rows[i]["Payment"]);
                    slipItemDB.PickupEmpID = Convert.ToInt32(ds2.Tables[0].Rows[i]["PickupEmpID"]);
                    slipItemDB.CreateDate = Convert.ToDateTime(ds2.Tables[0].Rows[i]["CreateDate"]);
                    slipItemDB.CreateEmpID = Convert.ToInt32(ds2.Tables[0].Rows[i]["CreateEmpID"]);
                    slipItemDB.Comment = Convert.ToString(ds2.Tables[0].Rows[i]["Comment"]);
                    slipItemDB.RemainPieces = Convert.ToInt32(ds2.Tables[0].Rows[i]["RemainPieces"]);
                    slipItemDB.IsFuturePrice = Convert.ToBoolean(ds2.Tables[0].Rows[i]["IsFuturePrice"]);
                    slipItemDB.IsPictureTaken = Convert.ToBoolean(ds2.Tables[0].Rows[i]["IsPictureTaken"]);
                    slipItemDB.IsSplit = Convert.ToBoolean(ds2.Tables[0].Rows[i]["IsSplit"]);
                    slipItemDB.WorkCode = Convert.ToInt32(ds2.Tables[0].Rows[i]["WorkCode"]);
                    slipItemDB.intButtonIndex = Convert.ToInt16(ds2.Tables[0].Rows[i]["bIndex"]);
                    // The option list is always created, even for an item with no options, so the
                    // renderer sees an empty list rather than null.
                    slipItemDB.listSlipItemOptions = new List<SlipItemOption>();

                    //Invoice Detail Options
                    SqlCommand qryInvoiceItemOption = new SqlCommand("Select * From InvoiceItemDetails where ( InvoiceItemId = @InvoiceItemId) and Active = 'True';", connection);
                    qryInvoiceItemOption.CommandType = System.Data.CommandType.Text;
                    // Options are looked up by the SlipItemGuid just set from this item's ID; only
                    // active rows are kept and no ordering is requested.
                    qryInvoiceItemOption.Parameters.AddWithValue("@InvoiceItemId", SlipItemGuid.ToString());
                    SqlDataAdapter sqlda3 = new SqlDataAdapter(qryInvoiceItemOption);
                    DataSet ds3 = new DataSet();
                    sqlda3.Fill(ds3);

                    for (int j = 0; j < ds3.Tables[0].Rows.Count; j++)
                    {
                        SlipItemOption slipItemOption = new SlipItemOption();
                        // InvoiceItemID is taken from the parent SlipItem, not read from the
                        // option row.
                        slipItemOption.InvoiceItemID = slipItemDB.ID;
                        slipItemOption.ItemSerialNo = Convert.ToInt32(ds3.Tables[0].Rows[j]["ItemSerialNo"]);
                        slipItemOption.ItemOptionID = Convert.ToInt32(ds3.Tables[0].Rows[j]["ItemOptionID"]);
                        slipItemOption.Description = Convert.ToString(ds3.Tables[0].Rows[j]["Description"]);
                        slipItemOption.Quantity = Convert.ToInt32(ds3.Tables[0].Rows[j]["Quantity"]);
                        slipItemOption.Comment = Convert.ToString(ds3.Tables[0].Rows[j]["Comment"]);
                        slipItemOption.Subtotal = Convert.ToDecimal(ds3.Tables[0].Rows[j]["Subtotal"]);
                        slipItemOption.IsStarch = Convert.ToBoolean(ds3.Tables[0].Rows[j]["IsStarch"]);
                        slipItemOption.IsAlteration = Convert.ToBoolean(ds3.Tables[0].Rows[j]["IsAlteration"]);
                        slipItemOption.CreateDate = Convert.ToDateTime(ds3.Tables[0].Rows[j]["CreateDate"]);
                        slipItemOption.CreateEmpID = Convert.ToInt32(ds3.Tables[0].Rows[j]["CreateEmpID"]);
                        slipItemOption.isFuturePrice = Convert.ToBoolean(ds3.Tables[0].Rows[j]["IsFuturePrice"]);
                        slipItemOption.Pieces = Convert.ToInt32(ds3.Tables[0].Rows[j]["Pieces"]);
                        slipItemDB.listSlipItemOptions.Add(slipItemOption);
                    }
                    slipItemsForReprint.Add(slipItemDB);
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                // The caller gets no failure signal; slip and the list hold whatever was set
                // before the error.
                GlobalModules.writeMessageToFile("History - getInvoiceInfoFromDB() : " + ex.Message.ToString());
                MessageBox.Show("History - getInvoiceInfoFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Formats slip.DueDate as the three-letter English day name, the date and a 12-hour time,
        /// so a Friday due at 17:30 gives "Fri", the date, then "05:30 PM". The date's separators
        /// follow the current culture, because only the time part is given InvariantCulture.
        /// </summary>
        private string getPickupDate()
        {
            return slip.DueDate.DayOfWeek.ToString().Substring(0, 3) + " " + string.Format("{0:M/d/yyyy}", slip.DueDate) + " " + slip.DueDate.ToString("hh:mm tt",
                    System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Renders every item in slipItemsForReprint as a receipt line followed by its option lines
        /// and returns the joined text. As side effects it overwrites slip's six category piece and
        /// amount totals, adds to Page_intLaundryPcs, sets slip.InvoiceStatusCode to 2 when an
        /// alteration is priced later, and writes option comments into the stored Description
        /// values.
        /// </summary>
        private string getBodyString_BasicStandard()
        {
            string returnStr = "";
            string strOption = "";

            // Category totals start from zero on every call and are copied onto slip only after
            // all items are processed.
            int intDCPcs = 0, intLDPcs = 0, intPOPcs = 0, intALPcs = 0, intOTPcs = 0, intShirtPcs = 0;
            decimal decDCAmt = 0, decLDAmt = 0, decPOAmt = 0, decALAmt = 0, decOTAmt = 0, decShirtAmt = 0;
            // lineCounter counts the current item's option lines; the alteration fee is placed
            // only while it is still 1.
            int lineCounter;
            #region body
            try
            {
                foreach (var myItem in slipItemsForReprint)
                {
                    var lineItem = "";
                    // Reset per item so each item's option block starts on its first line.
                    lineCounter = 1;
                    // The line is the group code, the quantity right-aligned in 2, two spaces, the
                    // description padded to 33, then the non-alteration subtotal right-aligned in
                    // 10. For quantity 3 and SubtotalButAL 7.5 the tail is " 3", two spaces, the
                    // description, then "     $7.50". Descriptions longer than 33 are not cut, so
                    // they push the price right.
                    lineItem = getCurrentGroupCode(myItem.GroupID);
                    lineItem += myItem.Quantity.ToString().PadLeft(2);
                    lineItem += "  ";
                    lineItem +=
                        myItem.ItemDescription.PadRight(33);

                    lineItem += ("$" + myItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    lineItem += "\n";

                    //Pieces by categories
                    #region Pieces by categories
                    switch (myItem.ItemCode)
                    {
                        // Pieces are counted as UnitPieces * Quantity. Each single-letter ItemCode
                        // feeds one category, and each two-letter code starting with A feeds its
                        // base category plus the alteration category. An ItemCode matching no case
                        // adds nothing to any total.
                        case "D":
                            intDCPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            decDCAmt += myItem.DCAmount;
                            break;
                        case "L":
                            intLDPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            decLDAmt += myItem.LDAmount;
                            // Page_intLaundryPcs is only added to, here and in the AL case; this
                            // method never resets it.
                            Page_intLaundryPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            // Contains is case-sensitive, so only descriptions with "Shirt" in
                            // that exact case also count toward the shirt totals; those pieces
                            // stay in the laundry totals too.
                            if (myItem.ItemDescription.Contains("Shirt"))
                            {
                                intShirtPcs += (myItem.UnitPieces) * (myItem.Quantity);
                                decShirtAmt += myItem.ShirtAmount;
                            }
                            break;
                        case "A":
                            intALPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            decALAmt += myItem.ALAmount;
                            break;
                        case "P":
                            intPOPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            decPOAmt += myItem.POAmount;
                            break;
                        case "O":
                            intOTPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            decOTAmt += myItem.OTAmount;
                            break;
                        case "AD":
                            // An AD item's pieces are counted in both the dry-cleaning and the
                            // alteration totals, so the category piece totals can add up to more
                            // than the item pieces.
                            intDCPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            intALPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            decDCAmt += myItem.DCAmount;
                            decALAmt += myItem.ALAmount;
                            break;
                        case "AL":
                            intLDPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            intALPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            Page_intLaundryPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            if (myItem.ItemDescription.Contains("Shirt"))
                            {
                                intShirtPcs += (myItem.UnitPieces) * (myItem.Quantity);
                                decShirtAmt += myItem.ShirtAmount;
                            }
                            decLDAmt += myItem.LDAmount;
                            decALAmt += myItem.ALAmount;
                            break;
                        case "AP":
                            intPOPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            intALPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            // POAmount is added into the press-only amount total, and in the "AO"
                            // case below OTAmount goes to the other total, as do the pieces.
                            decPOAmt += myItem.POAmount;
                            decALAmt += myItem.ALAmount;
                            break;
                        case "AO":
                            intOTPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            intALPcs += (myItem.UnitPieces) * (myItem.Quantity);
                            decOTAmt += myItem.OTAmount;
                            decALAmt += myItem.ALAmount;
                            break;
                    }
                    #endregion

                    #region body - add item options
                    // When the list is null, nothing is appended and strOption is not reset;
                    // getInvoiceInfoFromDB always creates the list, so its items always reach this
                    // block.
                    if (myItem.listSlipItemOptions != null)
                    {
                        int iCntForSlipItemOption = 0;
                        // strOption collects this item's option lines; an empty list leaves it
                        // empty, so no extra newline follows the item line.
                        strOption = "";
                        foreach (var o in myItem.listSlipItemOptions)
                        {
                            // The comment is appended onto the option's own Description, so the
                            // stored object keeps the change.
                            if (o.Comment != "")
                            {
                                o.Description = o.Description + o.Comment;
                            }
                            // Splitting on '\n' alone still finds the current last line, because
                            // the '\r' of an Environment.NewLine stays on the line before it.
                            string previousLine =
                                strOption.Split(new char[] {'\n'}).LastOrDefault();
                            // Wrapping works in 33-character blocks: previousLength is how many
                            // full blocks the current line fills, and currentLength is how many it
                            // would fill with this option. For a 30-character line and option "2
                            // Starch", 30/33 = 0 but 39/33 = 1, so the option starts a new line.
                            // The estimate leaves out the space actually written between quantity
                            // and description.
                            int previousLength = previousLine.Length/33;
                            int currentLength = (previousLine + ", " + o.Quantity.ToString() + o.Description).Length/33;

                            #region strOption
                            // The first option always opens the block with a five-space indent,
                            // without any wrap test.
                            if (iCntForSlipItemOption == 0)
                            {
                                strOption = "     " + o.Quantity.ToString() + " " + o.Description;
                                // With exactly one option on an item whose ItemCode starts with A,
                                // the fee goes on this line, because the later branches that place
                                // it are never reached. The text is padded to 38 and the fee
                                // right-aligned in 10, for a 48-column line ending in, for
                                // example, " A: $12.00".
                                if (myItem.listSlipItemOptions.Count == 1 && myItem.ItemCode.Substring(0, 1) == "A")
                                {
                                    // A future-priced option prints "A: LATER" in place of an
                                    // amount and marks the invoice with InvoiceStatusCode 2.
                                    if (o.isFuturePrice == true)
                                    {
                                        strOption =
                                            strOption.PadRight(38) +
                                            "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        strOption =
                                            strOption.PadRight(38) +
                                            ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else if (currentLength > previousLength)
                            {
                                //printing Alterations Fee to (First line) - for lettered items
                                if (lineCounter == 1 && myItem.ItemCode.Contains('A'))
                                {
                                    // When the next option would cross a 33-column block on the
                                    // first line of an item whose code contains A, the fee is
                                    // placed at the end of that first line before the break.
                                    // Whether it reads "A: LATER" or an amount depends on any
                                    // option of the item being future-priced, not only this one.
                                    if (o.isFuturePrice == true)
                                    {
                                        if (
                                            myItem.listSlipItemOptions.Where(
                                                mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                        {
                                            strOption =
                                                strOption.PadRight(38) +
                                                "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            strOption =
                                                strOption.PadRight(38) +
                                                ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else
                                    {
                                        // In this branch the fee text is followed by
                                        // Environment.NewLine, so the option appended below opens
                                        // the next line.
                                        if (
                                            myItem.listSlipItemOptions.Where(
                                                mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                        {
                                            strOption =
                                                strOption.PadRight(38) + 
                                                "A: LATER".PadLeft(10) + Environment.NewLine;
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            strOption =
                                            strOption.PadRight(38) +
                                            ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) +
                                            Environment.NewLine;
                                        }
                                    }
                                }
                                else
                                {
                                    // Past the first line, or on items without an A in the code, a
                                    // wrap just breaks the line and adds no fee.
                                    strOption += Environment.NewLine;
                                }
                                // The wrapped option gets the same five-space indent as the first,
                                // and lineCounter moves past 1, so no later option can place the
                                // fee again.
                                strOption += "     " + o.Quantity.ToString() + " " + o.Description;
                                lineCounter++;
                            }
                            //normal
                            else if (lineCounter == 1 && ((myItem.listSlipItemOptions.Count - 1) == iCntForSlipItemOption))
                            {
                                // Reached for the last option while everything still fits on the
                                // first line. The option is joined with a comma and, for an item
                                // whose code contains A, the fee is appended there, so a
                                // multi-option item whose options never wrap still gets its fee on
                                // that line.
                                strOption += ", " + o.Quantity.ToString() + " " + o.Description;
                                if (myItem.ItemCode.Contains('A'))
                                {
                                    if (
                                            myItem.listSlipItemOptions.Where(
                                                mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                    {
                                        strOption =
                                            strOption.PadRight(38) +
                                            "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        strOption =
                                            strOption.PadRight(38) +
                                            ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }

                            }
                            else
                            {
                                // Otherwise the option is joined to the current line with a comma
                                // and a space.
                                strOption += ", " + o.Quantity.ToString() + " " + o.Description;
                            }
                            #endregion
                            iCntForSlipItemOption++;
                        }
                        // The option block follows the item line directly; a closing newline is
                        // added only when there was at least one option, since the item line
                        // already ends with one.
                        lineItem += strOption;
                        if (strOption != "")
                        {
                            lineItem += "\n";
                        }
                    }
                    #endregion

                    returnStr += lineItem;
                }
                //Pieces by categories
                slip.DCPcs = intDCPcs; slip.LDPcs = intLDPcs; slip.ALPcs = intALPcs;
                // Together with the line above, these replace the category totals read from the
                // database with the ones just summed; an exception earlier in the loop skips them
                // and leaves the stored values.
                slip.POPcs = intPOPcs; slip.OTPcs = intOTPcs; slip.ShirtPcs = intShirtPcs;
                slip.DCAmt = decDCAmt; slip.LDAmt = decLDAmt; slip.POAmt = decPOAmt;
                slip.ALAmt = decALAmt; slip.OTAmt = decOTAmt; slip.ShirtAmt = decShirtAmt;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown, and the text built up to that point is
                // still returned.
                GlobalModules.writeMessageToFile("History : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("History : getBodyString() " + ex.Message.ToString());
            }
            #endregion
            return returnStr;
        }
        #endregion getInvoiceInfo

        #region UI
        /// <summary>
        /// Reloads the history only after the Loaded handler has set boAlreadyShown, so the date
        /// assignments made while loading do not each trigger a reload. Both ends must be set and
        /// To must not be earlier than From; a same-day range (0 days) is accepted.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (boAlreadyShown == true)
            {
                if (dpTo.SelectedDate.HasValue && dpFrom.SelectedDate.HasValue &&
                    (dpTo.SelectedDate.Value - dpFrom.SelectedDate.Value).TotalDays >= 0)
                {
                    findPickupList_Display(customerID);
                    // slipItems is emptied before getInvoiceDetailsFromDB runs, so the previous
                    // range's details are dropped first.
                    slipItems.Clear();
                    getInvoiceDetailsFromDB();
                }
            }
        }

        /// <summary>
        /// Applies the same rule and reload sequence as dpFrom_SelectedDateChanged, for a change to
        /// the end date.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (boAlreadyShown == true)
            {
                if (dpTo.SelectedDate.HasValue && dpFrom.SelectedDate.HasValue &&
                    (dpTo.SelectedDate.Value - dpFrom.SelectedDate.Value).TotalDays >= 0)
                {
                    findPickupList_Display(customerID);
                    slipItems.Clear();
                    getInvoiceDetailsFromDB();
                }
            }
        }

        /// <summary>
        /// Sets up the first view: fills the name label, chooses the default date range, then
        /// performs the first load explicitly.
        /// </summary>
        private void HistoryUI_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            lblName.Content = customerName;

            // To is today. From is the first of the current month moved back 12 months, or 60 when
            // the upper-cased business name contains the tested text. On the 20th of a month, From
            // becomes the 1st of that month a year earlier.
            dpTo.SelectedDate = DateTime.Now.Date;
            DateTime myDate = DateTime.Today;
            DateTime myFirstDateMonth = new DateTime(myDate.Year, myDate.Month, 1);
            if (BusinessInfo.BusinessName.ToUpper().Contains("ELEN"))
            {
               dpFrom.SelectedDate = myFirstDateMonth.AddMonths(-60).Date;
            }
            else
            {
                dpFrom.SelectedDate = myFirstDateMonth.AddMonths(-12).Date;
            }
            
            // boAlreadyShown is set only after both pickers have values, so their change handlers
            // skipped loading above and the single load below uses the final range.
            boAlreadyShown = true;
            findPickupList_Display(customerID);

            //Reprint
            slipItems = new List<Model.SlipItem>();
            getInvoiceDetailsFromDB();
            
            //for history reprint
            scrollToBottom();

            rbAll.IsChecked = true;


            // A stored index of -1 means there is nothing to restore; any other value reselects
            // that row in grdInventory.
            if (Page_SelectedIndex != -1)
            {
                grdInventory.SelectedIndex = Page_SelectedIndex;
            }

            lblRackNos.Visibility = Visibility.Hidden;
            // With Options.Version 1 the unpickup label is relabelled as two lines.
            if (Options.Version == 1)
            {
                lblUnpickup.Content = "  Cashout\nCorrection";
            }
        }
        #endregion

        #region Controlling display data

        /// <summary>
        /// Any radio button refreshes only the invoice list; unlike the date handlers it does not
        /// clear or reload slipItems.
        /// </summary>
        private void rb_Clicked(object sender, RoutedEventArgs e)
        {
            findPickupList_Display(customerID);
        }

        private void btnPrintHistory_Click(object sender, RoutedEventArgs e)
        {
            print42Col();
        }

        /// <summary>
        /// Builds one raw-printer string from the business header, the customer and date range, one
        /// row per gridPickupInvoices entry and a totals section, then sends it to PrinterName. An
        /// exact match on the upper-cased business name picks a billing layout with count and
        /// amount due; any other name gets a history report with piece and amount totals. Any
        /// exception, including from an empty date picker or an unparsable cell, is shown and
        /// nothing is printed.
        /// </summary>
        private void print42Col()
        {
            try
            {
                string hdr = "";
                string body = "";
                string ftr = "";

                hdr = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
                hdr += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                hdr += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                // The print time uses GeneralFormat.dateTimeFormatStandard with the current
                // culture.
                hdr += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
                hdr += "\n\n";
                if (BusinessInfo.BusinessName.ToUpper() == "NORTHGATE LAUNDRY")
                {
                    hdr += RawPrinterHelper.escLeft + "Bill To: " + lblName.Content.ToString().ToUpper();
                    hdr += "\n\n";
                    // SelectedDate.Value throws when a picker is empty, which ends the print in
                    // the catch block; ToShortDateString formats with the current culture.
                    hdr += "From: " + dpFrom.SelectedDate.Value.ToShortDateString() + " To: " + dpTo.SelectedDate.Value.ToShortDateString();
                    hdr += "\n";
                    hdr += "================================================\n";
                }
                else
                {
                    hdr += RawPrinterHelper.escBigCharOn + " ** HISTORY REPORT ** \n\n";
                    hdr += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblName.Content.ToString().ToUpper();
                    hdr += "\n\n";
                    hdr += RawPrinterHelper.escClear + "From: " + dpFrom.SelectedDate.Value.ToShortDateString() + " To: " + dpTo.SelectedDate.Value.ToShortDateString();
                    hdr += "\n";
                }
                hdr += RawPrinterHelper.escClear + "Invoice No.  Drop Date   Pcs/Lbs   Amount\n";
                hdr += "=========================================\n";
                string items = "";
                decimal decBal = 0;
                decimal decPieces = 0;
                // Each grid row stores paired values as two lines in one string, and only the
                // first line of each pair is printed. Column widths are 7, 10, 7 and 10 with fixed
                // gaps, so invoice 1234 prints as "   1234" followed by three spaces.
                for (int i = 0; i < gridPickupInvoices.Count; i++)
                {
                    items = "";
                    string[] delimitedInvoiceNo = gridPickupInvoices[i].InvoiceNoStatus.Split(new char[] { '\n' });
                    items = items + delimitedInvoiceNo[0].PadLeft(7) + "   ";
                    string[] delimitedDates = gridPickupInvoices[i].DropDateDueDate.Split(new char[] { '\n' });
                    items = items + delimitedDates[0].PadLeft(10) + "  ";
                    string[] delimitedPieces = gridPickupInvoices[i].PiecesRemaining.Split(new char[] { '\n' });
                    items = items + delimitedPieces[0].PadLeft(7) + "  ";
                    // A zero Amount is replaced by Subtotal - Discount + Tax computed here; 20.00
                    // - 2.00 + 1.50 prints 19.50 and adds 19.50 to the total.
                    if (gridPickupInvoices[i].Amount == 0)
                    {
                        decimal decAmount = Convert.ToDecimal(GridPickupInvoices[i].Subtotal - GridPickupInvoices[i].Discount + gridPickupInvoices[i].Tax);
                        items += decAmount.ToString("0.00",
                            System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);
                        decBal += decAmount;
                        // The pieces text is parsed as a whole number, so a value such as 3.5
                        // raises FormatException and stops the print.
                        decPieces += Convert.ToInt32(delimitedPieces[0]);
                    }
                    else
                    {
                        // Otherwise the printed amount is the first line of AmountBalance, parsed
                        // with InvariantCulture for the total, so it has to use a period as the
                        // decimal separator.
                        string[] delimitedAmounts = gridPickupInvoices[i].AmountBalance.Split(new char[] { '\n' });
                        items += delimitedAmounts[0].PadLeft(10);
                        decPieces += Convert.ToInt32(delimitedPieces[0]);
                        decBal += Convert.ToDecimal(delimitedAmounts[0], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    hdr = hdr + items + "\n";
                }
                hdr += "==========================================\n";

                // The billing layout prints the row count and the summed amount, each
                // right-aligned in 13 columns, followed by payment lines.
                if (BusinessInfo.BusinessName.ToUpper() == "NORTHGATE LAUNDRY")
                {
                    hdr += "  Total Transaction : " + RawPrinterHelper.escRight + gridPickupInvoices.Count.ToString().PadLeft(13) + "\n";
                    hdr += "         Amount Due : " + RawPrinterHelper.escRight + decBal.ToString("0.00",
                            System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + "\n";
                    hdr += "================================================\n";
                    hdr += "Please Make Check Payable To\n";
                    hdr += "<< Northgate Laundry >>.\n";
                    hdr += "Thank you.\n";
                }
                else
                {
                    // The report layout prints the summed pieces padded to 9 and the summed amount
                    // padded to 12 on one line.
                    hdr += RawPrinterHelper.escDoubleHeight + "            Total  :" + decPieces.ToString().PadLeft(9) + decBal.ToString("0.00",
                        System.Globalization.CultureInfo.InvariantCulture).PadLeft(12);
                }
                // The footer feeds and cuts the paper after the report.
                ftr += "\n";
                ftr += RawPrinterHelper.escCutPaperAfterFeed;
                ftr += "\n";

                // body is never filled, because every row was appended to hdr, so body only adds
                // its surrounding newlines.
                string CompleteString = hdr + "\n" + body + "\n" + ftr + "\n";

                //write to a printer
                RawPrinterHelper.PrintString(PrinterName, CompleteString);
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is shown but not written to the
                // log file.
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion
    }
}
