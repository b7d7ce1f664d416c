/*
 * Loads one invoice from SQL Server, with its active items and each item's active option rows,
 * into the shared slip and slipItemsForReprint fields. getBodyString_BasicStandard and
 * getPickupDate read those fields, so they depend on getInvoiceInfoFromDB having run first. The
 * body builder lays out receipt text and then writes its per-category piece and amount totals back
 * onto slip. The date pickers and radio buttons refresh the customer's history list. The print
 * button turns the grid rows into a raw printer report with ESC formatting codes, and another
 * button opens the credit history dialog for the same customerID.
 */
namespace MainModule.Royal.More {
  using MainModule.Common;
  using MainModule.Model;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  public partial class HistoryR : UserControl {

    /// <summary>
    /// Fills slip and slipItemsForReprint for the invoice whose PID is parInvoiceID, using one
    /// connection for every query. SqlDataAdapter.Fill opens a closed connection and closes it
    /// again, which is why the connection is never opened explicitly. One InvoiceItemDetails query
    /// runs per item, so an invoice with 8 items makes 10 round trips. Any exception is logged to
    /// file and shown in a message box. In that case, slip and the list keep whatever was built
    /// before the failure.
    /// </summary>
    private void getInvoiceInfoFromDB(int parInvoiceID) {
      try {
        using (SqlConnection openCon = new SqlConnection(connectionString)) {
          SqlCommand cmdInvoice = new SqlCommand("Select * From Invoice where ( PID = @PID);", openCon) { CommandType = CommandType.Text };
          cmdInvoice.Parameters.AddWithValue("@PID", parInvoiceID);
          SqlDataAdapter da = new SqlDataAdapter(cmdInvoice);
          DataSet ds = new DataSet();
          da.Fill(ds);
          // Both fields are replaced on every call, so results from an earlier invoice are dropped
          // rather than merged.
          slip = new Slip();
          slipItemsForReprint = new List<SlipItem>();

          // These defaults are what callers see when no Invoice row matches, because the block
          // below is then skipped.
          slip.DepositType = 0;
          slip.DepositCash = 0;
          slip.DepositCheck = 0;
          slip.DepositCredit = 0;
          slip.Balance = 0;
          slip.IsStorage = false;
          slip.AccountBalance = 0;
          slip.IsTextService = false;

          if (ds.Tables[0].Rows.Count > 0) {
            // SlipGuid is the invoice's GUID key, and the item query below filters on it. A value
            // that is not GUID text throws into the catch.
            SlipGuid = new Guid(ds.Tables[0].Rows[0]["ID"].ToString());
            // Page_InvoiceNo is set here and then overwritten by each item row's InvoiceNo in the
            // loop below.
            Page_InvoiceNo = System.Convert.ToInt32(ds.Tables[0].Rows[0]["InvoiceNo"]);
            slip.CustomerID = System.Convert.ToInt32(ds.Tables[0].Rows[0]["CustomerID"]);
            slip.Subtotal = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["Subtotal"]);
            slip.Upcharge = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["Upcharge"]);
            slip.Discount = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["Discount"]);
            slip.Credit = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]);
            slip.Tax = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["Tax"]);
            slip.EnvCharge = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["EnvCharge"]);
            slip.Amount = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]);

            slip.DepositType = System.Convert.ToInt32(ds.Tables[0].Rows[0]["DepositType"]);
            slip.DepositCash = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["DepositCash"]);
            slip.DepositCheck = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["DepositCheck"]);
            slip.DepositCredit = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["DepositCredit"]);
            slip.Balance = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["Balance"]);

            slip.Pieces = System.Convert.ToInt32(ds.Tables[0].Rows[0]["Pieces"]);
            slip.DropDate = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["DropDate"]);
            slip.DropEmpID = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DropEmpID"]);
            slip.DueDate = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["DueDate"]);
            slip.InvoiceMemo = System.Convert.ToString(ds.Tables[0].Rows[0]["InvoiceMemo"]);
            slip.IsStorage = System.Convert.ToBoolean(ds.Tables[0].Rows[0]["IsStorage"]);
            slip.IsDelivery = System.Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDelivery"]);
            slip.StorageDueDate = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["StorageDueDate"]);
            slip.AccountBalance = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["AccountBalance"]);

            slip.DCPcs = System.Convert.ToInt16(ds.Tables[0].Rows[0]["DCPcs"]);
            slip.LDPcs = System.Convert.ToInt16(ds.Tables[0].Rows[0]["LDPcs"]);
            slip.ALPcs = System.Convert.ToInt16(ds.Tables[0].Rows[0]["ALPcs"]);
            slip.POPcs = System.Convert.ToInt16(ds.Tables[0].Rows[0]["POPcs"]);
            slip.OTPcs = System.Convert.ToInt16(ds.Tables[0].Rows[0]["OTPcs"]);
            slip.ShirtPcs = System.Convert.ToInt16(ds.Tables[0].Rows[0]["ShirtPcs"]);
            slip.DCAmt = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["DCAmt"]);
            slip.LDAmt = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["LDAmt"]);
            slip.ALAmt = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["ALAmt"]);
            slip.POAmt = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["POAmt"]);
            slip.OTAmt = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["OTAmt"]);
            slip.ShirtAmt = System.Convert.ToDecimal(ds.Tables[0].Rows[0]["ShirtAmt"]);

            slip.InvoiceStatusCode = System.Convert.ToInt16(ds.Tables[0].Rows[0]["InvoiceStatusCode"]);
            slip.StrCom1 = System.Convert.ToString(ds.Tables[0].Rows[0]["StrCom1"]) ?? "";
            // Explicit DBNull check, so a NULL StrCom5 becomes an empty string.
            if (ds.Tables[0].Rows[0]["StrCom5"] == DBNull.Value) {
              slip.StrCom5 = "";
            }
            else {
              slip.StrCom5 = ds.Tables[0].Rows[0]["StrCom5"].ToString();
            }
          }
          //1)InvoiceItem
          DataSet ds_Item = new DataSet();
          // Only active items are read, in SerialNo order, and that is the order in which the
          // receipt body prints them.
          SqlCommand cmdItem = new SqlCommand("Select * From InvoiceItem where ( InvoiceID = @InvoiceID) and Active='True' order by SerialNo;", openCon) { CommandType = CommandType.Text };
          // The GUID is passed as text, so the parameter is sent as a string.
          cmdItem.Parameters.AddWithValue("@InvoiceID", SlipGuid.ToString());
          da = new SqlDataAdapter(cmdItem);
          ds_Item = new DataSet();
          da.Fill(ds_Item);
          for (int i = 0; i <= ds_Item.Tables[0].Rows.Count - 1; i++) {
            SlipItem slipItem = new SlipItem();
            slipItem.ID = new Guid(ds_Item.Tables[0].Rows[i]["ID"].ToString());
            // SlipItemGuid carries the current item's ID into the option query below. After the
            // loop, it holds the last item's ID.
            SlipItemGuid = slipItem.ID;
            Page_InvoiceNo = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["InvoiceNo"]);
            slipItem.SerialNo = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["SerialNo"]);
            slipItem.SerialRefNo = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["SerialRefNo"]);
            slipItem.GroupID = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["CategoryID"]);
            slipItem.ItemID = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["ItemID"]);
            slipItem.ItemDescription = System.Convert.ToString(ds_Item.Tables[0].Rows[i]["ItemDescription"]);
            slipItem.Quantity = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["Quantity"]);
            slipItem.ItemCode = System.Convert.ToString(ds_Item.Tables[0].Rows[i]["ItemCode"]);
            slipItem.Pieces = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["Pieces"]);
            // Integer division truncates. For example, Pieces 5 with Quantity 2 gives UnitPieces
            // 2. The body builder then counts 2 × 2 = 4 pieces, not 5.
            slipItem.UnitPieces = slipItem.Pieces / slipItem.Quantity;
            slipItem.Subtotal = System.Convert.ToDecimal(ds_Item.Tables[0].Rows[i]["Subtotal"]);
            slipItem.SubtotalButAL = System.Convert.ToDecimal(ds_Item.Tables[0].Rows[i]["SubtotalButAL"]);
            slipItem.SubtotalAL = System.Convert.ToDecimal(ds_Item.Tables[0].Rows[i]["SubtotalAL"]);
            slipItem.ALCode = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["ALCode"]);
            slipItem.Discount = System.Convert.ToDecimal(ds_Item.Tables[0].Rows[i]["Discount"]);
            slipItem.Tax = System.Convert.ToDecimal(ds_Item.Tables[0].Rows[i]["Tax"]);
            slipItem.FinalPrice = System.Convert.ToDecimal(ds_Item.Tables[0].Rows[i]["FinalPrice"]);
            slipItem.Payment = System.Convert.ToDecimal(ds_Item.Tables[0].Rows[i]["Payment"]);
            slipItem.PickupEmpID = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["PickupEmpID"]);
            slipItem.CreateDate = System.Convert.ToDateTime(ds_Item.Tables[0].Rows[i]["CreateDate"]);
            slipItem.CreateEmpID = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["CreateEmpID"]);
            slipItem.Comment = System.Convert.ToString(ds_Item.Tables[0].Rows[i]["Comment"]);
            slipItem.RemainPieces = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["RemainPieces"]);
            slipItem.IsFuturePrice = System.Convert.ToBoolean(ds_Item.Tables[0].Rows[i]["IsFuturePrice"]);
            slipItem.IsPictureTaken = System.Convert.ToBoolean(ds_Item.Tables[0].Rows[i]["IsPictureTaken"]);
            slipItem.IsSplit = System.Convert.ToBoolean(ds_Item.Tables[0].Rows[i]["IsSplit"]);
            slipItem.WorkCode = System.Convert.ToInt32(ds_Item.Tables[0].Rows[i]["WorkCode"]);
            slipItem.intButtonIndex = System.Convert.ToInt16(ds_Item.Tables[0].Rows[i]["bIndex"]);

            slipItem.listSlipItemOptions = new List<SlipItemOption>();
            //2)InvoiceItemDetails
            DataSet ds_ItemOption = new DataSet();
            // The query has no ORDER BY, so option rows come back in whatever order the database
            // returns them, and that order drives the option line layout.
            SqlCommand cmdItemOption = new SqlCommand("Select * From InvoiceItemDetails where ( InvoiceItemId = @InvoiceItemId) and Active = 'True';", openCon) { CommandType = CommandType.Text };
            cmdItemOption.Parameters.AddWithValue("@InvoiceItemId", SlipItemGuid.ToString());
            da = new SqlDataAdapter(cmdItemOption);
            ds_ItemOption = new DataSet();
            da.Fill(ds_ItemOption);
            for (int k = 0; k <= ds_ItemOption.Tables[0].Rows.Count - 1; k++) {
              SlipItemOption slipItemOption = new SlipItemOption();
              slipItemOption.InvoiceItemID = slipItem.ID;
              slipItemOption.ItemSerialNo = System.Convert.ToInt32(ds_ItemOption.Tables[0].Rows[k]["ItemSerialNo"]);
              slipItemOption.ItemOptionID = System.Convert.ToInt32(ds_ItemOption.Tables[0].Rows[k]["ItemOptionID"]);
              slipItemOption.Description = System.Convert.ToString(ds_ItemOption.Tables[0].Rows[k]["Description"]);
              slipItemOption.Quantity = System.Convert.ToInt32(ds_ItemOption.Tables[0].Rows[k]["Quantity"]);
              slipItemOption.Comment = System.Convert.ToString(ds_ItemOption.Tables[0].Rows[k]["Comment"]);
              slipItemOption.Subtotal = System.Convert.ToDecimal(ds_ItemOption.Tables[0].Rows[k]["Subtotal"]);
              slipItemOption.IsStarch = System.Convert.ToBoolean(ds_ItemOption.Tables[0].Rows[k]["IsStarch"]);
              slipItemOption.IsAlteration = System.Convert.ToBoolean(ds_ItemOption.Tables[0].Rows[k]["IsAlteration"]);
              slipItemOption.CreateDate = System.Convert.ToDateTime(ds_ItemOption.Tables[0].Rows[k]["CreateDate"]);
              slipItemOption.CreateEmpID = System.Convert.ToInt32(ds_ItemOption.Tables[0].Rows[k]["CreateEmpID"]);
              slipItemOption.isFuturePrice = System.Convert.ToBoolean(ds_ItemOption.Tables[0].Rows[k]["IsFuturePrice"]);
              slipItemOption.Pieces = System.Convert.ToInt32(ds_ItemOption.Tables[0].Rows[k]["Pieces"]);
              // Each option is attached to its parent item, whose ID was copied into InvoiceItemID
              // above.
              slipItem.listSlipItemOptions.Add(slipItemOption); //[Important] Original (for reprint)
            }
            slipItemsForReprint.Add(slipItem); //[Important] Original (for reprint)
          }
          openCon.Close();
        }
      } catch (Exception ex) {
        GlobalModules.writeMessageToFile("History - getInvoiceInfoFromDB() : " + ex.Message.ToString());
        System.Windows.MessageBox.Show("History - getInvoiceInfoFromDB() : " + ex.Message.ToString());
      }
    }

    /// <summary>
    /// Builds a pickup text from slip.DueDate: the first three letters of the weekday name, then
    /// month/day/year without leading zeros, then a 12-hour time. A Friday due at 14:30 starts with
    /// "Fri" and ends with "02:30 PM". The "/" in the date pattern is replaced by the current
    /// culture's date separator. Only the time part is forced to invariant culture.
    /// </summary>
    private string getPickupDate() {
      return slip.DueDate.DayOfWeek.ToString().Substring(0, 3) + " " + string.Format("{0:M/d/yyyy}", slip.DueDate) + " " + slip.DueDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Builds one receipt block per item in slipItemsForReprint and sums pieces and amounts per
    /// item code. If an exception occurs, the text for items completed before the failure is still
    /// returned, and the totals are not written to slip.
    /// </summary>
    private string getBodyString_BasicStandard() {
      string returnString = "";
      int intDCPcs = 0;
      int intLDPcs = 0;
      int intALPcs = 0;
      int intPOPcs = 0;
      int intOTPcs = 0;
      int intShirtPcs = 0;
      decimal decDCAmt = 0;
      decimal decLDAmt = 0;
      decimal decPOAmt = 0;
      decimal decALAmt = 0;
      decimal decOTAmt = 0;
      decimal decShirtAmt = 0;

      try {
        foreach (SlipItem slipItem in slipItemsForReprint) {
          string orderListItemString = "";
          int intOneLine = 1;

          // The item line is the group code, then quantity right-aligned in 2 characters, two
          // spaces, the description padded to 33, and the non-alteration subtotal right-aligned in
          // 10. For example, quantity 3 with subtotal 12.5 ends with "    $12.50".
          orderListItemString = getCurrentGroupCode(slipItem.GroupID);
          orderListItemString += slipItem.Quantity.ToString().PadLeft(2);
          orderListItemString += "  ";
          orderListItemString += slipItem.ItemDescription.PadRight(33);
          orderListItemString += ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
          orderListItemString += "\n";

          // Codes that start with "A" add to the alteration totals plus the base category. For
          // example, "AD" with UnitPieces 1 and Quantity 2 adds 2 to both DC and AL pieces. Codes
          // not listed add nothing.
          switch (slipItem.ItemCode) {
            case "D":
              intDCPcs = intDCPcs + (slipItem.UnitPieces * slipItem.Quantity);
              decDCAmt = decDCAmt + slipItem.DCAmount;
              break;
            case "L":
              intLDPcs = intLDPcs + (slipItem.UnitPieces * slipItem.Quantity);
              decLDAmt = decLDAmt + slipItem.LDAmount;
              // Page_intLaundryPcs is a field that this method never resets. It adds to whatever
              // value the field already holds, so repeated calls keep increasing it.
              Page_intLaundryPcs = Page_intLaundryPcs + (slipItem.UnitPieces * slipItem.Quantity);
              // The shirt subtotal is taken only from laundry items whose description contains
              // "Shirt". The check is case-sensitive.
              if (slipItem.ItemDescription.Contains("Shirt")) {
                intShirtPcs = intShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                decShirtAmt = decShirtAmt + slipItem.ShirtAmount;
              }
              break;
            case "A":
              intALPcs = intALPcs + (slipItem.UnitPieces * slipItem.Quantity);
              decALAmt = decALAmt + slipItem.ALAmount;
              break;
            case "P":
              intPOPcs = intPOPcs + (slipItem.UnitPieces * slipItem.Quantity);
              decPOAmt = decPOAmt + slipItem.POAmount;
              break;
            case "O":
              intOTPcs = intOTPcs + (slipItem.UnitPieces * slipItem.Quantity);
              decOTAmt = decOTAmt + slipItem.OTAmount;
              break;
            case "AD":
              intDCPcs = intDCPcs + (slipItem.UnitPieces * slipItem.Quantity);
              intALPcs = intALPcs + (slipItem.UnitPieces * slipItem.Quantity);
              decDCAmt = decDCAmt + slipItem.DCAmount;
              decALAmt = decALAmt + slipItem.ALAmount;
              break;
            case "AL":
              intLDPcs = intLDPcs + (slipItem.UnitPieces * slipItem.Quantity);
              intALPcs = intALPcs + (slipItem.UnitPieces * slipItem.Quantity);
              Page_intLaundryPcs = Page_intLaundryPcs + (slipItem.UnitPieces * slipItem.Quantity);
              if (slipItem.ItemDescription.Contains("Shirt")) {
                intShirtPcs = intShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                decShirtAmt = decShirtAmt + slipItem.ShirtAmount;
              }
              decLDAmt = decLDAmt + slipItem.LDAmount;
              decALAmt = decALAmt + slipItem.ALAmount;
              break;
            case "AP":
              intPOPcs = intPOPcs + (slipItem.UnitPieces * slipItem.Quantity);
              intALPcs = intALPcs + (slipItem.UnitPieces * slipItem.Quantity);
              decPOAmt = decPOAmt + slipItem.POAmount;
              decALAmt = decALAmt + slipItem.ALAmount;
              break;
            case "AO":
              intOTPcs = intOTPcs + (slipItem.UnitPieces * slipItem.Quantity);
              intALPcs = intALPcs + (slipItem.UnitPieces * slipItem.Quantity);
              decOTAmt = decOTAmt + slipItem.OTAmount;
              decALAmt = decALAmt + slipItem.ALAmount;
              break;
          }

          if (slipItem.listSlipItemOptions != null) {
            int counter = 0;
            string optionString = "";

            foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions) {
              if (slipItemOption.Comment != "") {
                // This changes the loaded option's Description itself, not a copy. Each call on
                // the same list therefore appends the comment once more.
                slipItemOption.Description = slipItemOption.Description + slipItemOption.Comment;
              }

              // Wrapping uses a 33-character line width. intLine and intLine2 are the 33-character
              // band of the current last line before and after appending this option. For example,
              // a 30-character line plus 10 more characters moves from band 0 to band 1, so the
              // option goes on a new line instead.
              string strLast = optionString.Split('\n').LastOrDefault();
              int intLine = strLast.Length / 33;
              int intLine2 = (strLast + ", " + slipItemOption.Quantity.ToString() + slipItemOption.Description).Length / 33;

              if (counter == 0) {
                // The first option starts the block, indented by five spaces.
                optionString = "     " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                // With a single option on an alteration item, the alteration tag is padded to
                // column 38 and right-aligned in 10 characters. The tag is "A: LATER" when the
                // price is deferred, otherwise the SubtotalAL amount.
                if (slipItem.listSlipItemOptions.Count == 1 && (slipItem.ItemCode.Substring(0, 1) == "A")) {
                  if (slipItemOption.isFuturePrice) {
                    // A deferred alteration price also sets slip.InvoiceStatusCode to 2, which is
                    // a side effect of building the text.
                    optionString = optionString.PadRight(38) + "A: LATER".PadLeft(10); slip.InvoiceStatusCode = 2;
                  }
                  else { optionString = optionString.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10); }
                }
              }
              else if (intLine2 > intLine) {
                // When the first wrap happens on an alteration item, the tag is attached to the
                // end of the first line before breaking. intOneLine then rises, so later wraps
                // only add a newline and the tag appears once.
                if ((intOneLine == 1) && slipItem.ItemCode.Contains('A')) {
                  if (slipItemOption.isFuturePrice) {
                    // The tag shows LATER if any option on the item is deferred, not only the
                    // current one.
                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0) {
                      optionString = optionString.PadRight(38) + "A: LATER".PadLeft(10); slip.InvoiceStatusCode = 2;
                    } else {
                      optionString = optionString.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                  } else {
                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0) {
                      optionString = optionString.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine; slip.InvoiceStatusCode = 2;
                    } else {
                      optionString = optionString.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                    }
                  }
                }
                else {
                  optionString += Environment.NewLine;
                }
                optionString += "     " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                intOneLine++;
              }
              else if ((intOneLine == 1) && (slipItem.listSlipItemOptions.Count - 1 == counter)) {
                optionString += ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                if (slipItem.ItemCode.Contains('A')) {
                  if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0) {
                    optionString = optionString.PadRight(38) + "A: LATER".PadLeft(10); slip.InvoiceStatusCode = 2;
                  }
                  else { optionString = optionString.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10); }
                }
              }
              else {
                optionString += ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
              }
              counter = counter + 1;
            }

            // A newline follows the options only when there were any, so items without options
            // take a single line.
            orderListItemString = orderListItemString + optionString;
            if (optionString != "") { orderListItemString = orderListItemString + "\n"; }

          }
          returnString = returnString + orderListItemString;
        }
        // These computed totals replace the category values that getInvoiceInfoFromDB read from
        // the Invoice row.
        slip.DCPcs = intDCPcs; slip.LDPcs = intLDPcs; slip.ALPcs = intALPcs; slip.POPcs = intPOPcs; slip.OTPcs = intOTPcs; slip.ShirtPcs = intShirtPcs;
        slip.DCAmt = decDCAmt; slip.LDAmt = decLDAmt; slip.POAmt = decPOAmt; slip.ALAmt = decALAmt; slip.OTAmt = decOTAmt; slip.ShirtAmt = decShirtAmt;
      } catch (Exception ex) {
        GlobalModules.writeMessageToFile("History : getBodyString() " + ex.Message.ToString());
        System.Windows.MessageBox.Show("History : getBodyString() " + ex.Message.ToString());
      }
      return returnString;
    }

    private void dpFrom_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
      // Returns early until boAlreadyShown is true, so setting dates before the control is shown
      // does not trigger a reload.
      if (!boAlreadyShown) { return; }
      // The list is reloaded only when both pickers have a date and From is not after To.
      if (dpTo.SelectedDate.HasValue && dpFrom.SelectedDate.HasValue && (dpTo.SelectedDate.Value - dpFrom.SelectedDate.Value).TotalDays >= 0) {
        findPickupList_Display(customerID);
        slipItems.Clear();
        getInvoiceDetailsFromDB();
      }
      // Runs even when the date range was rejected above, whenever the business name contains the
      // given text.
      if (BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH")) { displayFreeTimesMark(); }
    }

    private void dpTo_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
      if (!boAlreadyShown) { return; }
      // Same rule as the From picker. For example, From 10 days after To gives TotalDays -10, so
      // no reload happens.
      if (dpTo.SelectedDate.HasValue && dpFrom.SelectedDate.HasValue && (dpTo.SelectedDate.Value - dpFrom.SelectedDate.Value).TotalDays >= 0) {
        findPickupList_Display(customerID);
        slipItems.Clear();
        getInvoiceDetailsFromDB();
      }
      if (BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH")) { displayFreeTimesMark(); }
    }

    /// <summary>
    /// Radio button changes reload the list for the same customer without clearing slipItems or
    /// reloading invoice details.
    /// </summary>
    private void rb_Clicked(object sender, RoutedEventArgs e) {
      findPickupList_Display(customerID);
    }

    /// <summary>
    /// Prints a history report of the rows currently in gridPickupInvoices, not a fresh query. The
    /// report has a business header, one line per invoice and a totals line, and ends with a paper
    /// cut command.
    /// </summary>
    private void btnPrintHistory_Click(object sender, RoutedEventArgs e) {
      string bodyString = "";
      string bodyString1 = "";
      string bodyString2 = "";
      string fullPrintText = "";
      bodyString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
      bodyString = bodyString + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
      bodyString = bodyString + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
      // ESC codes switch between big and normal characters and alignment. Each code stays in
      // effect until the next one changes it.
      bodyString = bodyString + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard) + "\n\n" + RawPrinterHelper.escBigCharOn + " *** HISTORY REPORT *** \n\n";
      bodyString = bodyString + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblName.Content.ToString().ToUpper() + "\n\n";
      bodyString = bodyString + RawPrinterHelper.escClear + "   Invoice No.   Drop Date    Pieces    Amount \n";
      bodyString = bodyString + "================================================\n";

      string Page_Item = "";
      decimal TotalBalance = 0;
      decimal TotalPieces = 0;

      for (int i = 0; i < gridPickupInvoices.Count; i++) {
        string _InvoiceGuid = gridPickupInvoices[i].InvoiceGuid.ToString();
        // checkFree runs once per invoice row. Its result only matters when the business name
        // check below passes.
        bool _credit = checkFree(_InvoiceGuid);
        Page_Item = "";
        if (BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH") && _credit) {
          // Grid cells hold two lines separated by '\n'. Only the first line of each cell is
          // printed and totalled.
          string[] _pickup1 = gridPickupInvoices[i].InvoiceNoStatus.Split('\n');
          // Credited invoices are marked with a leading "* " before padding.
          _pickup1[0] = "* " + _pickup1[0];
          Page_Item = Page_Item + _pickup1[0].PadLeft(10) + "    ";
        } else {
          string[] _pickup1 = gridPickupInvoices[i].InvoiceNoStatus.Split('\n');
          Page_Item = Page_Item + _pickup1[0].PadLeft(10) + "    ";
        }
        string[] pickup2 = gridPickupInvoices[i].DropDateDueDate.Split('\n');
        Page_Item = Page_Item + pickup2[0].PadLeft(10) + "   ";
        string[] pickup3 = gridPickupInvoices[i].PiecesRemaining.Split('\n');
        Page_Item = Page_Item + pickup3[0].PadLeft(7) + "   ";
        string[] pickup4 = gridPickupInvoices[i].AmountBalance.Split('\n');
        Page_Item = Page_Item + pickup4[0].PadLeft(10);
        // Totals are parsed back from the displayed text. Pieces use the current culture and the
        // amount uses invariant culture, so cell text that does not parse throws an unhandled
        // exception.
        TotalPieces = TotalPieces + System.Convert.ToInt32(pickup3[0]);
        TotalBalance = TotalBalance + System.Convert.ToDecimal(pickup4[0], CultureInfo.InvariantCulture);
        bodyString = bodyString + Page_Item + "\n";
      }

      bodyString = bodyString + "================================================\n\n";
      // The totals line is double height, with pieces right-aligned in 9 characters and the
      // balance formatted to two decimals and right-aligned in 13.
      bodyString = bodyString + RawPrinterHelper.escDoubleHeight + "                  Total :" + TotalPieces.ToString().PadLeft(9) + TotalBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(13);

      bodyString2 = bodyString2 + "\n";
      // The paper cut command is followed by a feed, so the last printed lines clear the cutter.
      bodyString2 = bodyString2 + RawPrinterHelper.escCutPaperAfterFeed;
      bodyString2 = bodyString2 + "\n";

      fullPrintText = bodyString + "\n" + bodyString1 + "\n" + bodyString2 + "\n";

      // The whole report is sent as one raw string to PrinterName.
      RawPrinterHelper.PrintString(PrinterName, fullPrintText);
    }

    private void btnCreditHistory_Click(object sender, RoutedEventArgs e) {
      // Opens a modal credit history dialog for the current customer. ShowDialog blocks until the
      // dialog closes.
      dlgCreditHistory dlgCreditHistory = new dlgCreditHistory() { CustomerID = customerID };
      dlgCreditHistory.ShowDialog();
    }
  }
}
