/*
 * Saves a drop-off ticket held in this control to SQL Server. It writes one Invoice row from slip
 * and the page fields, then, for each entry of slipItems, one InvoiceItem row followed at once by
 * one InvoiceItemDetails row per option of that entry. All rows go through a single connection and
 * one transaction, and parent keys flow down: slipGuid becomes each item's InvoiceID, and
 * Page_invoiceNo is repeated on every row. The method reads shared control state (slip, slipItems,
 * customer, btnDelivery, strInvoiceMemo, Page_ fields) and SettingInfo.EmployeeID, so these must
 * be filled before it is called. Only a save that reaches the commit goes on to update GlobalValue
 * with this customer and due date.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;

#endregion

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        #region private -- Save Invoice
        /// <summary> save to invoice </summary>
        private void saveInvoice()
        {
            // Writes one drop-off ticket: the Invoice row first, then one InvoiceItem row per slip
            // item, then one InvoiceItemDetails row per option of that item. Any exception is
            // logged and shown, and then rethrown so the caller does not go on as if saved.
            SqlConnection con = null;
            // The try covers the open, every insert and the commit, so a failure at any step
            // reaches the catch below. If the SqlConnection constructor itself throws, con stays
            // null, which is why the finally checks it before disposing.
            try
            {
                
                // All inserts below share this one connection, so it has to stay open until the
                // last option row is written. All inserts run in one transaction, so nothing is
                // kept in the tables if a later insert throws.
                con = new SqlConnection(connectionString);
                // Opening inside the try means a bad connectionString or an unreachable server is
                // logged and rethrown the same way as a failed insert.
                con.Open();
                // While a local transaction is pending on con, ADO.NET refuses to run any command
                // on it whose Transaction property is not set to tran. That is why every command
                // created below assigns it right after CreateCommand.
                var tran = con.BeginTransaction();

                #region Invoice

                var cmdInvoice = con.CreateCommand();
                // Without this assignment, ExecuteNonQuery throws an InvalidOperationException
                // instead of running the insert.
                cmdInvoice.Transaction = tran;
                // Columns and the values list pair by position, so a new column needs a
                // placeholder at the same position below, a matching Parameters.Add and a Value
                // assignment. A parameter whose Value is left null is not sent, and the server
                // reports it as not supplied.
                cmdInvoice.CommandText =
           @"insert into Invoice
             (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount,
              Credit, Tax, EnvCharge,Amount,  DepositType, DepositCash, DepositCheck, DepositCredit,
              Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck, 
              PaymentCredit, Sign, Pieces, RemainPieces, DropDate, DropEmpID,
              DueDate, Voided, 
              IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, 
              SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, 
              DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs,
              DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt,
              InvoiceStatusCode, StrCom1
             )
            values
            ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount,
              @Credit, @Tax, @EnvCharge,@Amount,  @DepositType, @DepositCash, @DepositCheck, @DepositCredit,
              @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck, 
              @PaymentCredit, @Sign, @Pieces, @RemainPieces, @DropDate, @DropEmpID,
              @DueDate, @Voided, 
              @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs, 
              @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, 
              @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs,
              @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt,
              @InvoiceStatusCode,  @StrCom1
               )";

                // invoice
                cmdInvoice.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                // Each parameter is declared here with an explicit SQL type and filled in the next
                // block. The declared type governs conversion: SmallInt, for example, limits
                // EditVersion, Pieces, RemainPieces and the per-category piece counts to
                // -32768..32767.
                cmdInvoice.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                cmdInvoice.Parameters.Add("@EditVersion", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@FinalVersion", SqlDbType.Bit);
                cmdInvoice.Parameters.Add("@CustomerID", SqlDbType.Int);
                cmdInvoice.Parameters.Add("@Subtotal", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@Upcharge", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@Discount", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@Credit", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@Tax", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@EnvCharge", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@Amount", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@DepositType", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@DepositCash", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@DepositCheck", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@DepositCredit", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@Balance", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@PickupDiscount", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@PaymentCash", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@Sign", SqlDbType.Bit);
                // A slip.Pieces above 32767 cannot convert to SmallInt. It fails at
                // ExecuteNonQuery and ends in the catch, before any item is written.
                cmdInvoice.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@DropDate", SqlDbType.DateTime);
                cmdInvoice.Parameters.Add("@DropEmpID", SqlDbType.Int);
                cmdInvoice.Parameters.Add("@DueDate", SqlDbType.DateTime);
                cmdInvoice.Parameters.Add("@Voided", SqlDbType.Bit);
                cmdInvoice.Parameters.Add("@IsHold", SqlDbType.Bit);
                cmdInvoice.Parameters.Add("@IsDelivery", SqlDbType.Bit);
                cmdInvoice.Parameters.Add("@IsCharged", SqlDbType.Bit);
                cmdInvoice.Parameters.Add("@IsBilled", SqlDbType.Bit);
                cmdInvoice.Parameters.Add("@IsQuickDrop", SqlDbType.Bit);
                cmdInvoice.Parameters.Add("@QuickDropPcs", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                // InvoiceMemo is NText and carries no size, unlike the sized VarChar parameters
                // elsewhere in this method.
                cmdInvoice.Parameters.Add("@InvoiceMemo", SqlDbType.NText);
                cmdInvoice.Parameters.Add("@IsStorage", SqlDbType.Bit);
                cmdInvoice.Parameters.Add("@StorageDueDate", SqlDbType.DateTime);
                cmdInvoice.Parameters.Add("@AccountBalance", SqlDbType.Money);
                cmdInvoice.Parameters.Add("@IsTextService", SqlDbType.Bit);
                cmdInvoice.Parameters.Add("@DCPcs", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@LDPcs", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@ALPcs", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@POPcs", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@OTPcs", SqlDbType.SmallInt);
                cmdInvoice.Parameters.Add("@ShirtPcs", SqlDbType.SmallInt);
                // The six per-category amounts are typed Decimal, while the ticket totals above
                // are typed Money.
                cmdInvoice.Parameters.Add("@DCAmt", SqlDbType.Decimal);
                cmdInvoice.Parameters.Add("@LDAmt", SqlDbType.Decimal);
                cmdInvoice.Parameters.Add("@ALAmt", SqlDbType.Decimal);
                cmdInvoice.Parameters.Add("@POAmt", SqlDbType.Decimal);
                cmdInvoice.Parameters.Add("@OTAmt", SqlDbType.Decimal);
                cmdInvoice.Parameters.Add("@ShirtAmt", SqlDbType.Decimal);
                cmdInvoice.Parameters.Add("@InvoiceStatusCode", SqlDbType.SmallInt);
                // StrCom1 is a VarChar of size 10, and its value comes from Page_SameDayAmount,
                // not from slip.
                cmdInvoice.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);

                // The same slipGuid is written as InvoiceID on every InvoiceItem row below, so it
                // is the value that ties the items to this ticket.
                cmdInvoice.Parameters["@ID"].Value = slipGuid;
                cmdInvoice.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                cmdInvoice.Parameters["@EditVersion"].Value = 0;
                cmdInvoice.Parameters["@FinalVersion"].Value = true;
                cmdInvoice.Parameters["@CustomerID"].Value = Page_customerID;
                cmdInvoice.Parameters["@Subtotal"].Value = slip.Subtotal;
                cmdInvoice.Parameters["@Upcharge"].Value = slip.Upcharge;
                cmdInvoice.Parameters["@Discount"].Value = slip.Discount;
                cmdInvoice.Parameters["@Credit"].Value = slip.Credit;
                cmdInvoice.Parameters["@Tax"].Value = slip.Tax;
                cmdInvoice.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                cmdInvoice.Parameters["@Amount"].Value = slip.Amount;
                cmdInvoice.Parameters["@DepositType"].Value = slip.DepositType;
                cmdInvoice.Parameters["@DepositCash"].Value = slip.DepositCash;
                cmdInvoice.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                cmdInvoice.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                cmdInvoice.Parameters["@Balance"].Value = slip.Balance;
                // PickupDiscount, PaymentType, PaymentCash, PaymentCheck, PaymentCredit and Sign
                // are written as zero or false here. Of the money-received fields, only the
                // Deposit ones take values from slip.
                cmdInvoice.Parameters["@PickupDiscount"].Value = 0m;
                cmdInvoice.Parameters["@PaymentType"].Value = 0;
                cmdInvoice.Parameters["@PaymentCash"].Value = 0m;
                cmdInvoice.Parameters["@PaymentCheck"].Value = 0m;
                cmdInvoice.Parameters["@PaymentCredit"].Value = 0m;
                cmdInvoice.Parameters["@Sign"].Value = false;
                cmdInvoice.Parameters["@Pieces"].Value = slip.Pieces;
                // RemainPieces starts equal to Pieces, the same rule each InvoiceItem row follows
                // with its own Pieces. For example, a 7-piece ticket is stored with Pieces 7 and
                // RemainPieces 7.
                cmdInvoice.Parameters["@RemainPieces"].Value = slip.Pieces;
                // DropDate is local time from DateTime.Now when this line runs. Each item's
                // CreateDate below takes its own DateTime.Now, so those values can trail this one
                // by the time the earlier inserts take.
                cmdInvoice.Parameters["@DropDate"].Value = DateTime.Now;
                cmdInvoice.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                // makeDueDateTime is called separately for DueDate, for StorageDueDate and for the
                // GlobalValue copy after the commit. Each use gets whatever that method returns at
                // its own call.
                cmdInvoice.Parameters["@DueDate"].Value = makeDueDateTime();
                cmdInvoice.Parameters["@Voided"].Value = false;
                cmdInvoice.Parameters["@IsHold"].Value = false;
                // Delivery is true when the customer's Delivery string is exactly "True" or the
                // delivery toggle is checked. IsChecked is nullable, and == true counts null as
                // unchecked. Examples: Delivery "False" with the button unchecked gives false.
                // Delivery "true" in lower case does not match, so it gives false unless the
                // button is checked.
                cmdInvoice.Parameters["@IsDelivery"].Value = (customer.Delivery == "True" || btnDelivery.IsChecked == true);
                cmdInvoice.Parameters["@IsCharged"].Value = false;
                cmdInvoice.Parameters["@IsBilled"].Value = false;
                cmdInvoice.Parameters["@IsQuickDrop"].Value = false;
                cmdInvoice.Parameters["@QuickDropPcs"].Value = 0;
                cmdInvoice.Parameters["@SplitPieces"].Value = 0;
                cmdInvoice.Parameters["@InvoiceMemo"].Value = strInvoiceMemo;
                cmdInvoice.Parameters["@IsStorage"].Value = slip.IsStorage;
                // StorageDueDate is filled from the due date whether or not slip.IsStorage is set.
                cmdInvoice.Parameters["@StorageDueDate"].Value = makeDueDateTime();
                cmdInvoice.Parameters["@AccountBalance"].Value = slip.AccountBalance;
                cmdInvoice.Parameters["@IsTextService"].Value = slip.IsTextService;
                cmdInvoice.Parameters["@DCPcs"].Value = slip.DCPcs;
                cmdInvoice.Parameters["@LDPcs"].Value = slip.LDPcs;
                cmdInvoice.Parameters["@ALPcs"].Value = slip.ALPcs;
                cmdInvoice.Parameters["@POPcs"].Value = slip.POPcs;
                cmdInvoice.Parameters["@OTPcs"].Value = slip.OTPcs;
                cmdInvoice.Parameters["@ShirtPcs"].Value = slip.ShirtPcs;
                cmdInvoice.Parameters["@DCAmt"].Value = slip.DCAmt;
                cmdInvoice.Parameters["@LDAmt"].Value = slip.LDAmt;
                cmdInvoice.Parameters["@ALAmt"].Value = slip.ALAmt;
                cmdInvoice.Parameters["@POAmt"].Value = slip.POAmt;
                cmdInvoice.Parameters["@OTAmt"].Value = slip.OTAmt;
                cmdInvoice.Parameters["@ShirtAmt"].Value = slip.ShirtAmt;
                cmdInvoice.Parameters["@InvoiceStatusCode"].Value = slip.InvoiceStatusCode;
                cmdInvoice.Parameters["@StrCom1"].Value = Page_SameDayAmount; 


                // The Invoice row goes in before any item, so rows carrying slipGuid as InvoiceID
                // are always written after the row whose ID they name.
                cmdInvoice.ExecuteNonQuery();

                #endregion

                #region InvoiceItem

                // invoice item
                foreach (SlipItem item in slipItems)
                {
                    // A new command is built for each item, so each insert has its own parameter
                    // collection. Reusing one command would mean adding the same parameter names
                    // to it again on the next pass.
                    var cmdInvoiceItem = con.CreateCommand();
                    cmdInvoiceItem.Transaction = tran;
                    // As with the Invoice insert, columns and values pair by position. Each item
                    // row carries both the parent Guid and the invoice number.
                    cmdInvoiceItem.CommandText =
                @"insert into InvoiceItem
                ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, 
                 CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, 
                 Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice, 
                 Payment, 
                 PickupEmpID, CreateDate, 
                 CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active)
                values
                ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo,
                @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, 
                @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice,
                @Payment, 
                @PickupEmpID, @CreateDate, 
                @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active  )";

                    // invoice item
                    cmdInvoiceItem.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    // InvoiceID is filled from slipGuid, the Invoice row's ID, and not from any
                    // field on the item.
                    cmdInvoiceItem.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    cmdInvoiceItem.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    // The same SerialNo is copied into each option row as ItemSerialNo, so an item
                    // and its options share that number.
                    cmdInvoiceItem.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    cmdInvoiceItem.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    cmdInvoiceItem.Parameters.Add("@CategoryID", SqlDbType.Int);
                    cmdInvoiceItem.Parameters.Add("@ItemID", SqlDbType.Int);
                    cmdInvoiceItem.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    cmdInvoiceItem.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    cmdInvoiceItem.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    cmdInvoiceItem.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    cmdInvoiceItem.Parameters.Add("@Subtotal", SqlDbType.Money);
                    cmdInvoiceItem.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    cmdInvoiceItem.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    cmdInvoiceItem.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    cmdInvoiceItem.Parameters.Add("@Discount", SqlDbType.Money);
                    cmdInvoiceItem.Parameters.Add("@Tax", SqlDbType.Money);
                    cmdInvoiceItem.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    cmdInvoiceItem.Parameters.Add("@Payment", SqlDbType.Money);
                    cmdInvoiceItem.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    cmdInvoiceItem.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    cmdInvoiceItem.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    cmdInvoiceItem.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    // RemainPieces is typed Int here while Pieces is SmallInt; both receive
                    // item.Pieces.
                    cmdInvoiceItem.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    cmdInvoiceItem.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    cmdInvoiceItem.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    cmdInvoiceItem.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    cmdInvoiceItem.Parameters.Add("@WorkCode", SqlDbType.Int);
                    cmdInvoiceItem.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    cmdInvoiceItem.Parameters.Add("@Active", SqlDbType.Bit);

                    // item.ID becomes this row's key. Option rows link to their item through
                    // opt.InvoiceItemID, not through this value, so each option must already hold
                    // its item's ID.
                    cmdInvoiceItem.Parameters["@ID"].Value = item.ID;
                    cmdInvoiceItem.Parameters["@InvoiceID"].Value = slipGuid;
                    cmdInvoiceItem.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    cmdInvoiceItem.Parameters["@SerialNo"].Value = item.SerialNo;
                    cmdInvoiceItem.Parameters["@SerialRefNo"].Value = item.SerialRefNo;
                    // The CategoryID column is filled from item.GroupID.
                    cmdInvoiceItem.Parameters["@CategoryID"].Value = item.GroupID;
                    cmdInvoiceItem.Parameters["@ItemID"].Value = item.ItemID;
                    cmdInvoiceItem.Parameters["@ItemDescription"].Value = item.ItemDescription;
                    cmdInvoiceItem.Parameters["@ItemCode"].Value = item.ItemCode;
                    cmdInvoiceItem.Parameters["@Quantity"].Value = item.Quantity;
                    cmdInvoiceItem.Parameters["@Pieces"].Value = item.Pieces;
                    cmdInvoiceItem.Parameters["@Subtotal"].Value = item.Subtotal;
                    cmdInvoiceItem.Parameters["@SubtotalButAL"].Value = item.SubtotalButAL;
                    cmdInvoiceItem.Parameters["@SubtotalAL"].Value = item.SubtotalAL;
                    cmdInvoiceItem.Parameters["@ALCode"].Value = item.ALCode;
                    cmdInvoiceItem.Parameters["@Discount"].Value = item.Discount;
                    cmdInvoiceItem.Parameters["@Tax"].Value = item.Tax;
                    cmdInvoiceItem.Parameters["@FinalPrice"].Value = item.FinalPrice;
                    cmdInvoiceItem.Parameters["@Payment"].Value = item.Payment;
                    // PickupEmpID is written as a fixed -1 on every item, while CreateEmpID comes
                    // from SettingInfo.EmployeeID.
                    cmdInvoiceItem.Parameters["@PickupEmpID"].Value = -1;
                    // DateTime.Now is evaluated once per item, so items saved in one call can
                    // carry slightly different CreateDate values.
                    cmdInvoiceItem.Parameters["@CreateDate"].Value = DateTime.Now;
                    cmdInvoiceItem.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // A null item comment is stored as an empty string instead of leaving the
                    // parameter value null.
                    cmdInvoiceItem.Parameters["@Comment"].Value = item.Comment ?? "";
                    cmdInvoiceItem.Parameters["@RemainPieces"].Value = item.Pieces;
                    cmdInvoiceItem.Parameters["@IsFuturePrice"].Value = item.IsFuturePrice;
                    cmdInvoiceItem.Parameters["@IsPictureTaken"].Value = item.IsPictureTaken;
                    cmdInvoiceItem.Parameters["@IsSplit"].Value = item.IsSplit;
                    cmdInvoiceItem.Parameters["@WorkCode"].Value = item.WorkCode;
                    cmdInvoiceItem.Parameters["@bIndex"].Value = item.intButtonIndex;
                    cmdInvoiceItem.Parameters["@Active"].Value = true;

                    // Each item is inserted before its own options, so within one loop pass the
                    // detail rows always follow the item they describe.
                    cmdInvoiceItem.ExecuteNonQuery();

                    #endregion

                    #region InvoiceItemDetails

                    // invoice item details
                    if (item.listSlipItemOptions.Count > 0)
                    {
                        // The Count check above dereferences listSlipItemOptions, so every item
                        // needs a non-null list. A null list throws, and the save ends in the
                        // catch without a commit. An empty list simply writes no detail rows.
                        foreach (SlipItemOption opt in item.listSlipItemOptions)
                        {
                            var cmdInvoiceItemDetail = con.CreateCommand();
                            cmdInvoiceItemDetail.Transaction = tran;
                            // Unlike Invoice and InvoiceItem, this insert supplies no ID column.
                            // The row is tied to its parent by InvoiceItemID, InvoiceNo and
                            // ItemSerialNo.
                            cmdInvoiceItemDetail.CommandText =
                        @"insert into InvoiceItemDetails
                        ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ,Description ,Quantity ,Comment, 
                         Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active)
                        values
                        ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment, 
                        @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active  )";

                            cmdInvoiceItemDetail.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            cmdInvoiceItemDetail.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                            cmdInvoiceItemDetail.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            cmdInvoiceItemDetail.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            cmdInvoiceItemDetail.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmdInvoiceItemDetail.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            // An option comment may hold up to 255 characters, compared with 50
                            // for an item comment.
                            cmdInvoiceItemDetail.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            cmdInvoiceItemDetail.Parameters.Add("@Subtotal", SqlDbType.Money);
                            cmdInvoiceItemDetail.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            cmdInvoiceItemDetail.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            cmdInvoiceItemDetail.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            cmdInvoiceItemDetail.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            cmdInvoiceItemDetail.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            cmdInvoiceItemDetail.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            cmdInvoiceItemDetail.Parameters.Add("@Active", SqlDbType.Bit);

                            // The parent link comes from the option's own InvoiceItemID. If it
                            // differs from item.ID, the detail row points at a different item than
                            // the one whose SerialNo it carries.
                            cmdInvoiceItemDetail.Parameters["@InvoiceItemID"].Value = opt.InvoiceItemID;
                            cmdInvoiceItemDetail.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            cmdInvoiceItemDetail.Parameters["@ItemSerialNo"].Value = item.SerialNo;
                            cmdInvoiceItemDetail.Parameters["@ItemOptionID"].Value = opt.ItemOptionID;
                            cmdInvoiceItemDetail.Parameters["@Description"].Value = opt.Description;
                            cmdInvoiceItemDetail.Parameters["@Quantity"].Value = opt.Quantity;
                            cmdInvoiceItemDetail.Parameters["@Comment"].Value = opt.Comment;
                            cmdInvoiceItemDetail.Parameters["@Subtotal"].Value = opt.Subtotal;
                            cmdInvoiceItemDetail.Parameters["@IsStarch"].Value = opt.IsStarch;
                            cmdInvoiceItemDetail.Parameters["@IsAlteration"].Value = opt.IsAlteration;
                            // CreateDate is taken from whatever the option holds, not from
                            // DateTime.Now as on item rows.
                            cmdInvoiceItemDetail.Parameters["@CreateDate"].Value = opt.CreateDate;
                            cmdInvoiceItemDetail.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            cmdInvoiceItemDetail.Parameters["@IsFuturePrice"].Value = opt.isFuturePrice;
                            cmdInvoiceItemDetail.Parameters["@Pieces"].Value = opt.Pieces;
                            cmdInvoiceItemDetail.Parameters["@Active"].Value = true;

                            cmdInvoiceItemDetail.ExecuteNonQuery();
                        }
                    }

                    #endregion
                }
                // The connection is also released in the finally block on every path.
                tran.Commit();
                // Close follows the commit, so every insert is already permanent here. A failure
                // in the GlobalValue updates below still reaches the catch and is rethrown, but
                // nothing written is undone.
                con.Close();

                // memorize values for repetititve usage
                GlobalValue.PreviousCustomerID = customer.ID;
                // These globals are set only after a successful commit, so a failed save leaves
                // the previous customer and due date unchanged. The due date is recomputed here
                // rather than copied from the value written to the row.
                GlobalValue.previousCustomerDueDate = makeDueDateTime();
            }
            catch (Exception e)
            {
                // Only the exception message goes to the log file; the stack trace and any inner
                // exception are not written.
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + e.Message.ToString());
                // MessageBox.Show blocks until the user dismisses it, and it runs before the
                // rethrow. The caller therefore sees the exception only after the box is closed.
                MessageBox.Show("Drop-Off : saveInvoice " + e.Message.ToString());
                // A bare throw rethrows the same exception with its original stack trace, unlike
                // throw e.
                throw;
            }
            finally
            {
                // Dispose runs on success and on failure. When the commit was never reached,
                // closing the connection discards the pending transaction, which is how a partly
                // written ticket stays out of the tables.
                if (con != null) con.Dispose();
            }
        }
        #endregion
    }
}
