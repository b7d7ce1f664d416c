/*
 * Saves a new drop-off ticket to the database in one transaction. It inserts one Invoice header
 * row, then one InvoiceItem row per entry in slipItems, then one InvoiceItemDetails row per option
 * on each item. Every command runs on a single connection opened here and shares one
 * SqlTransaction, so either all rows are committed together or, on any exception, the transaction
 * is rolled back. Values come from page state: slip, slipItems, slipGuid, Page_invoiceNo,
 * customer, btnDelivery and makeDueDateTime. Only after the commit does it record the customer and
 * due date in GlobalValue for the next drop-off.
 */
using MainModule.Common;
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>

    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Writes the current slip and its items as a new invoice. Any exception is caught here,
        /// logged to file and shown in a message box, and the method then returns normally, so
        /// callers get no exception or return value when a save fails.
        /// </summary>
        private void saveInvoice()
        {
            // Declared outside the try block so the catch handler can reach the open transaction
            // and its connection to roll back and close them.
            SqlTransaction tx = null;
            try
            {

                // The connection is opened on the class's connectionString. It is closed
                // explicitly after the commit, or through tx.Connection in the catch block.
                SqlConnection cn = new SqlConnection(connectionString);
                cn.Open();
                // With a local transaction pending on the connection, SqlClient requires every
                // command on it to have its Transaction property set, or ExecuteNonQuery throws.
                // That is why each command below assigns tx before it runs.
                tx = cn.BeginTransaction();
                SqlCommand cmd1 = cn.CreateCommand();
                cmd1.Transaction = tx;
                cmd1.CommandText = @"insert into Invoice
                                (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge,Amount, 
                                DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck, 
                                PaymentCredit, Sign, Pieces, RemainPieces, DropDate, DropEmpID, DueDate, Voided, 
                                IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, 
                                SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, 
                                DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, InvoiceStatusCode, StrCom1, IntCom1, IntCom2, IntCom3, 
                                DepositZeroPay, PaymentZeroPay, StrCom4 ) 
                                values
                                  ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge,@Amount, 
                                @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck, 
                                 @PaymentCredit, @Sign, @Pieces, @RemainPieces, @DropDate, @DropEmpID, @DueDate, @Voided, 
                                  @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs, 
                                  @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, 
                                  @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode, @StrCom1, @IntCom1, @IntCom2, @IntCom3, 
                                  @DepositZeroPay, @PaymentZeroPay, @StrCom4 )";
                // Each parameter is declared with an explicit SQL type, and its value is assigned
                // in a second pass below. Parameter names must match the placeholders in the
                // insert text exactly. A placeholder with no matching parameter makes the insert
                // fail and rolls back the whole save.
                cmd1.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);
                cmd1.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                cmd1.Parameters.Add("@EditVersion", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@FinalVersion", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int);
                cmd1.Parameters.Add("@Subtotal", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@Upcharge", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@Credit", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@Tax", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@EnvCharge", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@Amount", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@DepositType", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@DepositCash", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@DepositCheck", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@DepositCredit", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@Balance", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@PickupDiscount", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@PaymentType", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@PaymentCash", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@PaymentCheck", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@PaymentCredit", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@Sign", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@RemainPieces", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@DropDate", System.Data.SqlDbType.DateTime);
                cmd1.Parameters.Add("@DropEmpID", System.Data.SqlDbType.Int);
                cmd1.Parameters.Add("@DueDate", System.Data.SqlDbType.DateTime);
                cmd1.Parameters.Add("@Voided", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@IsHold", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@IsDelivery", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@IsCharged", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@IsBilled", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@IsQuickDrop", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@QuickDropPcs", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@SplitPieces", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@InvoiceMemo", System.Data.SqlDbType.NText);
                cmd1.Parameters.Add("@IsStorage", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@StorageDueDate", System.Data.SqlDbType.DateTime);
                cmd1.Parameters.Add("@AccountBalance", System.Data.SqlDbType.Money);
                cmd1.Parameters.Add("@IsTextService", System.Data.SqlDbType.Bit);
                cmd1.Parameters.Add("@DCPcs", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@LDPcs", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@ALPcs", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@POPcs", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@OTPcs", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@ShirtPcs", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@DCAmt", System.Data.SqlDbType.Decimal);
                cmd1.Parameters.Add("@LDAmt", System.Data.SqlDbType.Decimal);
                cmd1.Parameters.Add("@ALAmt", System.Data.SqlDbType.Decimal);
                cmd1.Parameters.Add("@POAmt", System.Data.SqlDbType.Decimal);
                cmd1.Parameters.Add("@OTAmt", System.Data.SqlDbType.Decimal);
                cmd1.Parameters.Add("@ShirtAmt", System.Data.SqlDbType.Decimal);
                cmd1.Parameters.Add("@InvoiceStatusCode", System.Data.SqlDbType.SmallInt);
                cmd1.Parameters.Add("@StrCom1", System.Data.SqlDbType.VarChar, 10);
                cmd1.Parameters.Add("@StrCom4", System.Data.SqlDbType.VarChar, 20);
                cmd1.Parameters.Add("@IntCom1", System.Data.SqlDbType.Int);
                cmd1.Parameters.Add("@IntCom2", System.Data.SqlDbType.Int);
                cmd1.Parameters.Add("@IntCom3", System.Data.SqlDbType.Int);
                cmd1.Parameters.Add("@DepositZeroPay", System.Data.SqlDbType.Decimal);
                cmd1.Parameters.Add("@PaymentZeroPay", System.Data.SqlDbType.Decimal);
                // The same slipGuid becomes the header's ID and, further down, the InvoiceID of
                // every item row. That shared key is what ties the item rows to this header.
                cmd1.Parameters["@ID"].Value = slipGuid;
                cmd1.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // A newly dropped invoice is written at edit version 0 and flagged as the final
                // version.
                cmd1.Parameters["@EditVersion"].Value = 0;
                cmd1.Parameters["@FinalVersion"].Value = true;
                cmd1.Parameters["@CustomerID"].Value = Page_customerID;
                cmd1.Parameters["@Subtotal"].Value = slip.Subtotal;
                cmd1.Parameters["@Upcharge"].Value = slip.Upcharge;
                cmd1.Parameters["@Discount"].Value = slip.Discount;
                cmd1.Parameters["@Credit"].Value = slip.Credit;
                cmd1.Parameters["@Tax"].Value = slip.Tax;
                cmd1.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                // The stored Amount is the slip amount net of the zero-pay deposit, while the full
                // zero-pay figure goes to DepositZeroPay. Example: slip.Amount 40.00 and
                // DepositZeropay 10.00 store Amount 30.00 and DepositZeroPay 10.00.
                cmd1.Parameters["@Amount"].Value = slip.Amount - slip.DepositZeropay;
                // Only the deposit fields are taken from the slip. The pickup discount and payment
                // fields that follow are fixed at zero, 0 or false when the invoice is created.
                cmd1.Parameters["@DepositType"].Value = slip.DepositType;
                cmd1.Parameters["@DepositCash"].Value = slip.DepositCash;
                cmd1.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                cmd1.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                cmd1.Parameters["@Balance"].Value = slip.Balance;
                cmd1.Parameters["@PickupDiscount"].Value = 0m;
                cmd1.Parameters["@PaymentType"].Value = 0;
                cmd1.Parameters["@PaymentCash"].Value = 0m;
                cmd1.Parameters["@PaymentCheck"].Value = 0m;
                cmd1.Parameters["@PaymentCredit"].Value = 0m;
                // Sign is written as false when the invoice is created.
                cmd1.Parameters["@Sign"].Value = false;
                cmd1.Parameters["@Pieces"].Value = slip.Pieces;
                // RemainPieces starts equal to Pieces, so the header shows every piece as still
                // outstanding. Item rows do the same with their own piece counts.
                cmd1.Parameters["@RemainPieces"].Value = slip.Pieces;
                // DropDate uses the local machine clock at the moment of saving, not a time held
                // on the slip.
                cmd1.Parameters["@DropDate"].Value = DateTime.Now;
                cmd1.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                // makeDueDateTime is called separately for DueDate, StorageDueDate and the
                // GlobalValue update after the commit. Each call computes its value again rather
                // than reusing one result.
                cmd1.Parameters["@DueDate"].Value = makeDueDateTime();
                cmd1.Parameters["@Voided"].Value = false;
                cmd1.Parameters["@IsHold"].Value = false;
                // Delivery is set when the customer's Delivery string is exactly "True", which is
                // a case-sensitive comparison, or when the delivery toggle is checked. IsChecked
                // is a nullable bool, so an indeterminate (null) toggle counts as not checked.
                cmd1.Parameters["@IsDelivery"].Value = (customer.Delivery == "True" || btnDelivery.IsChecked == true) ? true : false;
                cmd1.Parameters["@IsCharged"].Value = false;
                cmd1.Parameters["@IsBilled"].Value = false;
                cmd1.Parameters["@IsQuickDrop"].Value = false;
                cmd1.Parameters["@QuickDropPcs"].Value = 0;
                cmd1.Parameters["@SplitPieces"].Value = 0;
                cmd1.Parameters["@InvoiceMemo"].Value = strInvoiceMemo;
                cmd1.Parameters["@IsStorage"].Value = slip.IsStorage;
                cmd1.Parameters["@StorageDueDate"].Value = makeDueDateTime();
                cmd1.Parameters["@AccountBalance"].Value = slip.AccountBalance;
                cmd1.Parameters["@IsTextService"].Value = slip.IsTextService;
                cmd1.Parameters["@DCPcs"].Value = slip.DCPcs;
                cmd1.Parameters["@LDPcs"].Value = slip.LDPcs;
                cmd1.Parameters["@ALPcs"].Value = slip.ALPcs;
                cmd1.Parameters["@POPcs"].Value = slip.POPcs;
                cmd1.Parameters["@OTPcs"].Value = slip.OTPcs;
                cmd1.Parameters["@ShirtPcs"].Value = slip.ShirtPcs;
                cmd1.Parameters["@DCAmt"].Value = slip.DCAmt;
                cmd1.Parameters["@LDAmt"].Value = slip.LDAmt;
                cmd1.Parameters["@ALAmt"].Value = slip.ALAmt;
                cmd1.Parameters["@POAmt"].Value = slip.POAmt;
                cmd1.Parameters["@OTAmt"].Value = slip.OTAmt;
                cmd1.Parameters["@ShirtAmt"].Value = slip.ShirtAmt;
                cmd1.Parameters["@InvoiceStatusCode"].Value = slip.InvoiceStatusCode;
                // StrCom1 is declared as VarChar(10) and receives Page_SameDayAmount.
                cmd1.Parameters["@StrCom1"].Value = Page_SameDayAmount;
                // StrCom4 is declared as VarChar(20) and holds the string that slip.InvoiceType()
                // returns at save time.
                cmd1.Parameters["@StrCom4"].Value = slip.InvoiceType();
                cmd1.Parameters["@IntCom1"].Value = slip.IntCom1;
                cmd1.Parameters["@IntCom2"].Value = slip.IntCom2;
                cmd1.Parameters["@IntCom3"].Value = slip.IntCom3;
                cmd1.Parameters["@DepositZeroPay"].Value = slip.DepositZeropay;
                cmd1.Parameters["@PaymentZeroPay"].Value = slip.PaymentZeropay;
                cmd1.ExecuteNonQuery();

                // Each item gets a fresh command with its own parameter set. All of them enlist in
                // the same transaction, so a failure on any item also undoes the header insert
                // above.
                foreach (Model.SlipItem item in slipItems)
                {
                    SqlCommand cmd2 = cn.CreateCommand();
                    cmd2.Transaction = tx;
                    cmd2.CommandText = @"insert into InvoiceItem
                            ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, 
                            CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, 
                            Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice, 
                            Payment,  PickupEmpID, CreateDate, 
                            CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active)
                  values 
                    ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo,
                @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, 
                @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice,
                    @Payment, @PickupEmpID, @CreateDate, 
                    @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active )";
                    cmd2.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);
                    cmd2.Parameters.Add("@InvoiceID", System.Data.SqlDbType.UniqueIdentifier);
                    cmd2.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                    cmd2.Parameters.Add("@SerialNo", System.Data.SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@SerialRefNo", System.Data.SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@CategoryID", System.Data.SqlDbType.Int);
                    cmd2.Parameters.Add("@ItemID", System.Data.SqlDbType.Int);
                    cmd2.Parameters.Add("@ItemDescription", System.Data.SqlDbType.VarChar, 50);
                    cmd2.Parameters.Add("@ItemCode", System.Data.SqlDbType.VarChar, 4);
                    cmd2.Parameters.Add("@Quantity", System.Data.SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@Subtotal", System.Data.SqlDbType.Money);
                    cmd2.Parameters.Add("@SubtotalButAL", System.Data.SqlDbType.Money);
                    cmd2.Parameters.Add("@SubtotalAL", System.Data.SqlDbType.Money);
                    cmd2.Parameters.Add("@ALCode", System.Data.SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                    cmd2.Parameters.Add("@Tax", System.Data.SqlDbType.Money);
                    cmd2.Parameters.Add("@FinalPrice", System.Data.SqlDbType.Money);
                    cmd2.Parameters.Add("@Payment", System.Data.SqlDbType.Money);
                    cmd2.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                    cmd2.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime);
                    cmd2.Parameters.Add("@CreateEmpID", System.Data.SqlDbType.Int);
                    cmd2.Parameters.Add("@Comment", System.Data.SqlDbType.VarChar, 50);
                    cmd2.Parameters.Add("@RemainPieces", System.Data.SqlDbType.Int);
                    cmd2.Parameters.Add("@IsFuturePrice", System.Data.SqlDbType.Bit);
                    cmd2.Parameters.Add("@IsPictureTaken", System.Data.SqlDbType.Bit);
                    cmd2.Parameters.Add("@IsSplit", System.Data.SqlDbType.Bit);
                    cmd2.Parameters.Add("@WorkCode", System.Data.SqlDbType.Int);
                    cmd2.Parameters.Add("@bIndex", System.Data.SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@Active", System.Data.SqlDbType.Bit);
                    // The item row keeps the item's own ID as its key, and its InvoiceID is set to
                    // slipGuid so it points back to the header.
                    cmd2.Parameters["@ID"].Value = item.ID;
                    cmd2.Parameters["@InvoiceID"].Value = slipGuid;
                    cmd2.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    cmd2.Parameters["@SerialNo"].Value = item.SerialNo;
                    cmd2.Parameters["@SerialRefNo"].Value = item.SerialRefNo;
                    // The CategoryID column is filled from the item's GroupID.
                    cmd2.Parameters["@CategoryID"].Value = item.GroupID;
                    cmd2.Parameters["@ItemID"].Value = item.ItemID;
                    cmd2.Parameters["@ItemDescription"].Value = item.ItemDescription;
                    cmd2.Parameters["@ItemCode"].Value = item.ItemCode;
                    cmd2.Parameters["@Quantity"].Value = item.Quantity;
                    cmd2.Parameters["@Pieces"].Value = item.Pieces;
                    cmd2.Parameters["@Subtotal"].Value = item.Subtotal;
                    cmd2.Parameters["@SubtotalButAL"].Value = item.SubtotalButAL;
                    cmd2.Parameters["@SubtotalAL"].Value = item.SubtotalAL;
                    cmd2.Parameters["@ALCode"].Value = item.ALCode;
                    cmd2.Parameters["@Discount"].Value = item.Discount;
                    cmd2.Parameters["@Tax"].Value = item.Tax;
                    cmd2.Parameters["@FinalPrice"].Value = item.FinalPrice;
                    cmd2.Parameters["@Payment"].Value = item.Payment;
                    // PickupEmpID is written as -1 for every new item row.
                    cmd2.Parameters["@PickupEmpID"].Value = -1;
                    // Each item row takes its own DateTime.Now reading, so items in one save can
                    // differ slightly in CreateDate.
                    cmd2.Parameters["@CreateDate"].Value = DateTime.Now;
                    cmd2.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // A null item comment is stored as an empty string. The other string values
                    // are passed through as they are.
                    cmd2.Parameters["@Comment"].Value = item.Comment == null ? "" : item.Comment;
                    // As on the header, RemainPieces starts equal to the item's Pieces.
                    cmd2.Parameters["@RemainPieces"].Value = item.Pieces;
                    cmd2.Parameters["@IsFuturePrice"].Value = item.IsFuturePrice;
                    cmd2.Parameters["@IsPictureTaken"].Value = item.IsPictureTaken;
                    cmd2.Parameters["@IsSplit"].Value = item.IsSplit;
                    cmd2.Parameters["@WorkCode"].Value = item.WorkCode;
                    // bIndex is filled from the item's intButtonIndex.
                    cmd2.Parameters["@bIndex"].Value = item.intButtonIndex;
                    cmd2.Parameters["@Active"].Value = true;
                    cmd2.ExecuteNonQuery();

                    // listSlipItemOptions is dereferenced here, so it must be non-null. A null
                    // list throws, and the catch block rolls back everything already inserted.
                    if (item.listSlipItemOptions.Count > 0)
                    {
                        // Option rows take their parent link from op.InvoiceItemID, not from
                        // item.ID. Options must therefore already carry their item's ID.
                        // ItemSerialNo is taken from the enclosing item.
                        foreach (Model.SlipItemOption op in item.listSlipItemOptions)
                        {
                            // Each option gets a new command inside the same transaction, like the
                            // item rows.
                            SqlCommand cmd3 = cn.CreateCommand();
                            cmd3.Transaction = tx;
                            cmd3.CommandText = @"insert into InvoiceItemDetails
                            ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ,Description ,Quantity ,Comment, 
                                  Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active)
                  values 
                    ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment, 
                        @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active )";
                            cmd3.Parameters.Add("@InvoiceItemID", System.Data.SqlDbType.UniqueIdentifier);
                            cmd3.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                            cmd3.Parameters.Add("@ItemSerialNo", System.Data.SqlDbType.SmallInt);
                            cmd3.Parameters.Add("@ItemOptionID", System.Data.SqlDbType.Int);
                            cmd3.Parameters.Add("@Description", System.Data.SqlDbType.VarChar, 50);
                            cmd3.Parameters.Add("@Quantity", System.Data.SqlDbType.SmallInt);
                            cmd3.Parameters.Add("@Comment", System.Data.SqlDbType.VarChar, 255);
                            cmd3.Parameters.Add("@Subtotal", System.Data.SqlDbType.Money);
                            cmd3.Parameters.Add("@IsStarch", System.Data.SqlDbType.Bit);
                            cmd3.Parameters.Add("@IsAlteration", System.Data.SqlDbType.Bit);
                            cmd3.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime);
                            cmd3.Parameters.Add("@CreateEmpID", System.Data.SqlDbType.Int);
                            cmd3.Parameters.Add("@IsFuturePrice", System.Data.SqlDbType.Bit);
                            cmd3.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                            cmd3.Parameters.Add("@Active", System.Data.SqlDbType.Bit);

                            cmd3.Parameters["@InvoiceItemID"].Value = op.InvoiceItemID;
                            cmd3.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            cmd3.Parameters["@ItemSerialNo"].Value = item.SerialNo;
                            cmd3.Parameters["@ItemOptionID"].Value = op.ItemOptionID;
                            cmd3.Parameters["@Quantity"].Value = op.Quantity;
                            // Description is declared as VarChar(50). A longer description is
                            // split: its first 50 characters go to Description, and the rest goes
                            // in front of the comment, separated by a space. Example: a
                            // 62-character description with comment "rush" stores 50 characters in
                            // Description and the remaining 12 characters plus " rush" (17
                            // characters) in Comment. Description must be non-null, or Length
                            // throws.
                            if (op.Description.Length <= 50)
                            {
                                cmd3.Parameters["@Description"].Value = op.Description;
                                cmd3.Parameters["@Comment"].Value = op.Comment;
                            }
                            else if (op.Description.Length > 50)
                            {
                                cmd3.Parameters["@Description"].Value = op.Description.Substring(0, 50);
                                // String concatenation treats a null op.Comment as empty, so in
                                // this branch Comment ends with the trailing space.
                                cmd3.Parameters["@Comment"].Value = op.Description.Substring(50) + " " + op.Comment;
                            }
                            cmd3.Parameters["@Subtotal"].Value = op.Subtotal;
                            cmd3.Parameters["@IsStarch"].Value = op.IsStarch;
                            cmd3.Parameters["@IsAlteration"].Value = op.IsAlteration;
                            // Unlike item rows, which use DateTime.Now, option rows take
                            // CreateDate from the option object. CreateEmpID is still the current
                            // employee.
                            cmd3.Parameters["@CreateDate"].Value = op.CreateDate;
                            cmd3.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            cmd3.Parameters["@IsFuturePrice"].Value = op.isFuturePrice;
                            cmd3.Parameters["@Pieces"].Value = op.Pieces;
                            cmd3.Parameters["@Active"].Value = true;
                            cmd3.ExecuteNonQuery();
                        }
                    }
                }
                // The commit makes the header, item and option rows visible together. Any
                // exception before this point leaves none of them saved.
                tx.Commit();
                cn.Close();

                // These globals are updated only after a successful commit, so a failed save
                // leaves the previous customer and due date unchanged.
                GlobalValue.PreviousCustomerID = customer.ID;
                GlobalValue.previousCustomerDueDate = makeDueDateTime();
            }
            catch (Exception ex)
            {
                // tx is null when opening the connection or beginning the transaction threw.
                // SqlTransaction.Connection returns null once the transaction has been committed
                // or rolled back. Either way this block is skipped, so an exception raised after
                // the commit does not attempt a rollback.
                if (tx != null && tx.Connection != null)
                {
                    // The connection is captured before Rollback, because after a rollback
                    // tx.Connection returns null and could no longer be used to close it.
                    SqlConnection txCn = tx.Connection;
                    // Any exception from Rollback itself is swallowed, so the connection is still
                    // closed and the original error is the one that gets logged and shown.
                    try { tx.Rollback(); } catch (Exception) { }
                    txCn.Close();
                }
                // The same "Drop-Off : saveInvoice" prefix and exception message are written to
                // the log file and then shown to the user.
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }


    }
}
