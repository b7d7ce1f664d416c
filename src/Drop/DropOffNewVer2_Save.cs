/*
 * Saves a new drop-off as one invoice in the database and hands out invoice numbers.
 * saveNEWInvoice reads the form's shared state (slip, slipItems, slipGuid, Page_invoiceNo,
 * OLDEditVersion, customer) and writes rows in a fixed order: first an Invoice row keyed by
 * slipGuid, then one InvoiceItem row per item pointing back through InvoiceID, then one
 * InvoiceItemDetails row per option of that item. All of these rows are written in one
 * SqlTransaction. It stores whatever Page_invoiceNo holds, and getInvoiceNo is the method here
 * that sets that field. Two further numbering methods derive the next number in other ways, either
 * by a separate read and write of the zSetting counter or from the highest InvoiceNo in Invoice.
 * Every method catches its own exceptions, logs them and shows a message box, and does not
 * rethrow.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace MainModule.Drop
{
    partial class DropOffNewVer2
    {
        #region Save Data

        /// <summary>
        /// Inserts one Invoice row, then one InvoiceItem row per slip item and one
        /// InvoiceItemDetails row per option, all on one connection and in one transaction. If a
        /// later insert fails, the rows already written are rolled back, and the exception is
        /// only logged and shown to the user.
        /// </summary>
        private void saveNEWInvoice()
        {
            // An exception skips connection.Close(), so the catch rolls back and closes it.
            SqlConnection connection = null;
            // Declared before the try so the catch can tell whether a transaction was started; it
            // stays null if creating or opening the connection throws, and then no rollback is
            // attempted.
            SqlTransaction tran = null;
            try
            {
                // open connention
                connection = new SqlConnection(connectionString);
                connection.Open();
                // SqlClient refuses to run a command on a connection that has a pending local
                // transaction unless the command's Transaction is set, which is why every
                // CreateCommand below is followed by a Transaction assignment.
                tran = connection.BeginTransaction();

                // save invoice slip
                // slip ( v2 table )
                SqlCommand serialCommand = connection.CreateCommand();
                serialCommand.Transaction = tran;

                // The column list and the VALUES list must stay in matching order, but parameters
                // are bound by name, so the order of the Parameters.Add calls below does not
                // matter; for example @PickupDate is added right after @DropEmpID even though the
                // SQL lists it last.
                serialCommand.CommandText = @"insert into Invoice 
                                        (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, 
                                        Tax, EnvCharge,Amount,  DepositType, DepositCash, DepositCheck, 
                                        DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck, 
                                        PaymentCredit, Sign, Pieces,  
                                        RemainPieces,DropDate, DropEmpID, EditDate, EditEmpID, DueDate,
                                        Voided, 
                                        IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, 
                                        SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, 
                                        DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, 
                                        InvoiceStatusCode, PickupDate, PickupEmpID ) 
                                    values
                                       ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, 
                                        @Tax, @EnvCharge,@Amount,  @DepositType, @DepositCash, @DepositCheck, 
                                        @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck, 
                                        @PaymentCredit, @Sign, @Pieces, @RemainPieces,  
                                        @DropDate, @DropEmpID, @EditDate, @EditEmpID, @DueDate,
                                        @Voided, 
                                        @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs, 
                                        @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, 
                                        @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, 
                                        @InvoiceStatusCode, @PickupDate, @PickupEmpID )";

                // Each parameter is given its SQL type here and its value only further down, so
                // every value is sent as the declared type; for example the C# bool true for
                // @FinalVersion goes as bit 1, and slip amounts go as money.
                serialCommand.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                serialCommand.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                serialCommand.Parameters.Add("@EditVersion", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@FinalVersion", SqlDbType.Bit);
                serialCommand.Parameters.Add("@CustomerID", SqlDbType.Int);
                serialCommand.Parameters.Add("@Subtotal", SqlDbType.Money);
                serialCommand.Parameters.Add("@Upcharge", SqlDbType.Money);
                serialCommand.Parameters.Add("@Discount", SqlDbType.Money);
                serialCommand.Parameters.Add("@Credit", SqlDbType.Money);
                serialCommand.Parameters.Add("@Tax", SqlDbType.Money);
                serialCommand.Parameters.Add("@EnvCharge", SqlDbType.Money);
                serialCommand.Parameters.Add("@Amount", SqlDbType.Money);
                serialCommand.Parameters.Add("@DepositType", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@DepositCash", SqlDbType.Money);
                serialCommand.Parameters.Add("@DepositCheck", SqlDbType.Money);
                serialCommand.Parameters.Add("@DepositCredit", SqlDbType.Money);
                serialCommand.Parameters.Add("@Balance", SqlDbType.Money);
                serialCommand.Parameters.Add("@PickupDiscount", SqlDbType.Money);
                serialCommand.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@PaymentCash", SqlDbType.Money);
                serialCommand.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                serialCommand.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                serialCommand.Parameters.Add("@Sign", SqlDbType.Bit);
                serialCommand.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@DropDate", SqlDbType.DateTime);
                serialCommand.Parameters.Add("@DropEmpID", SqlDbType.Int);
                serialCommand.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                serialCommand.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                serialCommand.Parameters.Add("@DueDate", SqlDbType.DateTime);
                serialCommand.Parameters.Add("@EditDate", SqlDbType.DateTime);
                serialCommand.Parameters.Add("@EditEmpID", SqlDbType.Int);
                serialCommand.Parameters.Add("@Voided", SqlDbType.Bit);
                serialCommand.Parameters.Add("@IsHold", SqlDbType.Bit);
                serialCommand.Parameters.Add("@IsDelivery", SqlDbType.Bit);
                serialCommand.Parameters.Add("@IsCharged", SqlDbType.Bit);
                serialCommand.Parameters.Add("@IsBilled", SqlDbType.Bit);
                serialCommand.Parameters.Add("@IsQuickDrop", SqlDbType.Bit);
                serialCommand.Parameters.Add("@QuickDropPcs", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@InvoiceMemo", SqlDbType.NText);
                serialCommand.Parameters.Add("@IsStorage", SqlDbType.Bit);
                serialCommand.Parameters.Add("@StorageDueDate", SqlDbType.DateTime);
                serialCommand.Parameters.Add("@AccountBalance", SqlDbType.Money);
                serialCommand.Parameters.Add("@IsTextService", SqlDbType.Bit);
                serialCommand.Parameters.Add("@DCPcs", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@LDPcs", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@ALPcs", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@POPcs", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@OTPcs", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@ShirtPcs", SqlDbType.SmallInt);
                serialCommand.Parameters.Add("@DCAmt", SqlDbType.Decimal);
                serialCommand.Parameters.Add("@LDAmt", SqlDbType.Decimal);
                serialCommand.Parameters.Add("@ALAmt", SqlDbType.Decimal);
                serialCommand.Parameters.Add("@POAmt", SqlDbType.Decimal);
                serialCommand.Parameters.Add("@OTAmt", SqlDbType.Decimal);
                serialCommand.Parameters.Add("@ShirtAmt", SqlDbType.Decimal);
                serialCommand.Parameters.Add("@InvoiceStatusCode", SqlDbType.SmallInt);

                // copy data.
                serialCommand.Parameters["@ID"].Value = slipGuid;
                serialCommand.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // The saved row is one edit version above OLDEditVersion, so 0 becomes 1 and 3
                // becomes 4, and it is flagged as the final version.
                serialCommand.Parameters["@EditVersion"].Value = OLDEditVersion + 1;
                serialCommand.Parameters["@FinalVersion"].Value = true;
                serialCommand.Parameters["@CustomerID"].Value = Page_customerID;
                serialCommand.Parameters["@Subtotal"].Value = slip.Subtotal;
                serialCommand.Parameters["@Upcharge"].Value = slip.Upcharge;
                serialCommand.Parameters["@Discount"].Value = slip.Discount;
                serialCommand.Parameters["@Credit"].Value = slip.Credit;
                serialCommand.Parameters["@Tax"].Value = slip.Tax;
                serialCommand.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                serialCommand.Parameters["@Amount"].Value = slip.Amount;
                serialCommand.Parameters["@DepositType"].Value = slip.DepositType;
                serialCommand.Parameters["@DepositCash"].Value = slip.DepositCash;
                serialCommand.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                serialCommand.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                serialCommand.Parameters["@Balance"].Value = slip.Balance;
                // A new invoice always starts with no pickup discount and no signature.
                serialCommand.Parameters["@PickupDiscount"].Value = 0.0M;
                serialCommand.Parameters["@Sign"].Value = false;
                serialCommand.Parameters["@Pieces"].Value = slip.Pieces;
                serialCommand.Parameters["@DropDate"].Value = slip.DropDate;
                serialCommand.Parameters["@DropEmpID"].Value = slip.DropEmpID; // drop emp id
                // A pickup date later than the same day five years ago counts as a real pickup,
                // and then the slip's payment and remaining-piece figures are stored. An older
                // date, or a default DateTime, takes the else branch and is treated as not picked
                // up.
                if (slip.PickupDate > DateTime.Now.AddYears(-5))
                {
                    serialCommand.Parameters["@PickupDate"].Value = slip.PickupDate; // pickup date
                    serialCommand.Parameters["@PickupEmpID"].Value = slip.PickupEmpID; // Pickup Emp id
                    serialCommand.Parameters["@PaymentType"].Value = slip.PaymentType;
                    serialCommand.Parameters["@PaymentCash"].Value = slip.PaymentCash;
                    serialCommand.Parameters["@PaymentCheck"].Value = slip.PaymentCheck;
                    serialCommand.Parameters["@PaymentCredit"].Value = slip.PaymentCredit;
                    serialCommand.Parameters["@RemainPieces"].Value = slip.RemainPieces;

                } else
                {
                    // Not picked up yet: every piece counts as remaining, all payment amounts are
                    // zero, and the pickup date and employee are stored as SQL NULL through
                    // DBNull.Value.
                    serialCommand.Parameters["@RemainPieces"].Value = slip.Pieces;
                    serialCommand.Parameters["@PaymentType"].Value = 0;
                    serialCommand.Parameters["@PaymentCash"].Value = 0.0M;
                    serialCommand.Parameters["@PaymentCheck"].Value = 0.0M;
                    serialCommand.Parameters["@PaymentCredit"].Value = 0.0M;
                    serialCommand.Parameters["@PickupDate"].Value = DBNull.Value; // pickup date
                    serialCommand.Parameters["@PickupEmpID"].Value = DBNull.Value; // Pickup Emp id
                }
                // DueDate and StorageDueDate (set further down) are both filled by calling
                // makeDueDateTime, whether or not IsStorage is set.
                serialCommand.Parameters["@DueDate"].Value = makeDueDateTime();
                // The edit stamp records the local time of this save and the employee in
                // SettingInfo.EmployeeID.
                serialCommand.Parameters["@EditDate"].Value = DateTime.Now;
                serialCommand.Parameters["@EditEmpID"].Value = SettingInfo.EmployeeID; // Edit emp id
                serialCommand.Parameters["@Voided"].Value = false;

                serialCommand.Parameters["@IsHold"].Value = false;
                // The invoice is marked for delivery if the customer's Delivery string is exactly
                // "True" (the comparison is ordinal and case-sensitive) or the delivery toggle is
                // checked. IsChecked is a nullable bool, so "== true" treats null as unchecked.
                serialCommand.Parameters["@IsDelivery"].Value = (customer.Delivery == "True" || btnDelivery.IsChecked == true ? true : false);
                serialCommand.Parameters["@IsCharged"].Value = false;
                serialCommand.Parameters["@IsBilled"].Value = false;
                // A new invoice always starts not held, not charged, not billed and not a quick
                // drop, with zero quick-drop and split pieces and an empty memo.
                serialCommand.Parameters["@IsQuickDrop"].Value = false;

                serialCommand.Parameters["@QuickDropPcs"].Value = 0;
                serialCommand.Parameters["@SplitPieces"] .Value = 0;
                serialCommand.Parameters["@InvoiceMemo"].Value = "";

                serialCommand.Parameters["@IsStorage"].Value = slip.IsStorage;
                serialCommand.Parameters["@StorageDueDate"].Value = makeDueDateTime();
                serialCommand.Parameters["@AccountBalance"] .Value = slip.AccountBalance;
                serialCommand.Parameters["@IsTextService"].Value = slip.IsTextService;

                // The per-category piece counts and amounts are copied exactly as the slip holds
                // them and are not recomputed from the items here.
                serialCommand.Parameters["@DCPcs"].Value = slip.DCPcs;
                serialCommand.Parameters["@LDPcs"] .Value =slip.LDPcs;
                serialCommand.Parameters["@ALPcs"] .Value =slip.ALPcs;
                serialCommand.Parameters["@POPcs"] .Value =slip.POPcs;
                serialCommand.Parameters["@OTPcs"] .Value =slip.OTPcs;
                serialCommand.Parameters["@ShirtPcs"] .Value =slip.ShirtPcs;
                serialCommand.Parameters["@DCAmt"] .Value =slip.DCAmt;
                serialCommand.Parameters["@LDAmt"] .Value =slip.LDAmt;
                serialCommand.Parameters["@ALAmt"] .Value =slip.ALAmt;
                serialCommand.Parameters["@POAmt"] .Value =slip.POAmt;
                serialCommand.Parameters["@OTAmt"] .Value =slip.OTAmt;
                serialCommand.Parameters["@ShirtAmt"] .Value =slip.ShirtAmt;
                serialCommand.Parameters["@InvoiceStatusCode"] .Value =slip.InvoiceStatusCode;

                // The Invoice row goes in first. If any item or option insert after it throws, the
                // catch rolls back this row as well, so no invoice is left without its items.
                serialCommand.ExecuteNonQuery();

                // invoice items ( v2 table ) 

                foreach (SlipItem tmpSlipItem in slipItems)
                {
                    // A new command is built for each item, and each one shares the same
                    // connection and transaction.
                    SqlCommand tranCommand = connection.CreateCommand();
                    tranCommand.Transaction = tran;

                    // Each item row carries both the invoice's GUID (InvoiceID) and its number
                    // (InvoiceNo).
                    tranCommand.CommandText = @"insert into InvoiceItem ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, 
                                        CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, 
                                        Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice, 
                                        Payment,  PickupEmpID, CreateDate, 
                                        CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active) 
                                    values (
                                        @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, 
                                        @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, @Payment, 
                                        @PickupEmpID, @CreateDate, 
                                        @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active  )";

                    tranCommand.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    tranCommand.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    tranCommand.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    tranCommand.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    tranCommand.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    tranCommand.Parameters.Add("@CategoryID", SqlDbType.Int);
                    tranCommand.Parameters.Add("@ItemID", SqlDbType.Int);
                    // Because Size is set on these variable-length parameters, a longer string is
                    // cut to that many characters when it is sent; for example a six-character
                    // ItemCode is stored as its first four characters.
                    tranCommand.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    tranCommand.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    tranCommand.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    tranCommand.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    tranCommand.Parameters.Add("@Subtotal", SqlDbType.Money);
                    tranCommand.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    tranCommand.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    tranCommand.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    tranCommand.Parameters.Add("@Discount", SqlDbType.Money);
                    tranCommand.Parameters.Add("@Tax", SqlDbType.Money);
                    tranCommand.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    tranCommand.Parameters.Add("@Payment", SqlDbType.Money);
                    tranCommand.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    tranCommand.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    tranCommand.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    tranCommand.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    tranCommand.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    tranCommand.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    tranCommand.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    tranCommand.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    tranCommand.Parameters.Add("@WorkCode", SqlDbType.Int);
                    tranCommand.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    tranCommand.Parameters.Add("@Active", SqlDbType.Bit);

                    
                    // copy data.
                    tranCommand.Parameters["@ID"].Value = tmpSlipItem.ID;
                    tranCommand.Parameters["@InvoiceID"].Value = slipGuid;
                    tranCommand.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    tranCommand.Parameters["@SerialNo"].Value = tmpSlipItem.SerialNo;
                    tranCommand.Parameters["@SerialRefNo"].Value = tmpSlipItem.SerialRefNo;
                    // The CategoryID column is filled from the item's GroupID.
                    tranCommand.Parameters["@CategoryID"].Value = tmpSlipItem.GroupID;
                    tranCommand.Parameters["@ItemID"].Value = tmpSlipItem.ItemID;
                    tranCommand.Parameters["@ItemDescription"].Value = tmpSlipItem.ItemDescription;
                    tranCommand.Parameters["@ItemCode"].Value = tmpSlipItem.ItemCode;
                    tranCommand.Parameters["@Quantity"].Value = tmpSlipItem.Quantity;
                    tranCommand.Parameters["@Pieces"].Value = tmpSlipItem.Pieces;
                    tranCommand.Parameters["@Subtotal"].Value = tmpSlipItem.Subtotal;
                    tranCommand.Parameters["@SubtotalButAL"].Value = tmpSlipItem.SubtotalButAL;
                    tranCommand.Parameters["@SubtotalAL"].Value = tmpSlipItem.SubtotalAL;
                    tranCommand.Parameters["@ALCode"].Value = tmpSlipItem.ALCode;
                    tranCommand.Parameters["@Discount"].Value = tmpSlipItem.Discount;
                    tranCommand.Parameters["@Tax"].Value = tmpSlipItem.Tax;
                    tranCommand.Parameters["@FinalPrice"].Value = tmpSlipItem.FinalPrice;
                    tranCommand.Parameters["@Payment"].Value = tmpSlipItem.Payment;
                    // No one has picked the item up yet, so the item row marks this with -1,
                    // whereas the invoice row uses NULL for its pickup employee.
                    tranCommand.Parameters["@PickupEmpID"].Value = -1;
                    tranCommand.Parameters["@CreateDate"].Value = DateTime.Now;
                    tranCommand.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // A null item comment is stored as an empty string; the other string fields
                    // are passed through unchanged.
                    tranCommand.Parameters["@Comment"].Value = tmpSlipItem.Comment ?? "";
                    // Remaining pieces on a new item always start equal to its piece count.
                    tranCommand.Parameters["@RemainPieces"].Value = tmpSlipItem.Pieces;
                    tranCommand.Parameters["@IsFuturePrice"].Value = tmpSlipItem.IsFuturePrice;
                    tranCommand.Parameters["@IsPictureTaken"].Value = tmpSlipItem.IsPictureTaken;
                    tranCommand.Parameters["@IsSplit"].Value = tmpSlipItem.IsSplit;
                    tranCommand.Parameters["@WorkCode"].Value = tmpSlipItem.WorkCode;
                    // The bIndex column takes the item's intButtonIndex.
                    tranCommand.Parameters["@bIndex"].Value = tmpSlipItem.intButtonIndex;
                    tranCommand.Parameters["@Active"].Value = true;

                    tranCommand.ExecuteNonQuery();


                    // listSlipItemOptions must not be null, because its Count is read here; an
                    // empty list writes no detail rows for the item.
                    if (tmpSlipItem.listSlipItemOptions.Count > 0)
                    {
                        // save options

                        foreach (SlipItemOption tmpSlipItemOption in tmpSlipItem.listSlipItemOptions)
                        {
                            SqlCommand optionsCommand = connection.CreateCommand();
                            optionsCommand.Transaction = tran;

                            // The insert supplies no ID column. Each detail row is tied to its
                            // item only through the InvoiceItemID that the option itself carries,
                            // so that value has to equal the parent item's ID for the link to
                            // hold.
                            optionsCommand.CommandText = @"insert into InvoiceItemDetails ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ,Description ,Quantity ,Comment, 
                                        Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active) 
                                    values (
                                        @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment, 
                                        @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active  )";

                            optionsCommand.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            optionsCommand.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                            optionsCommand.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            optionsCommand.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            optionsCommand.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            optionsCommand.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            // Comment allows 255 characters against Description's 50, which leaves
                            // room for the overflow of a long description moved into it below.
                            optionsCommand.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            optionsCommand.Parameters.Add("@Subtotal", SqlDbType.Money);
                            optionsCommand.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            optionsCommand.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            optionsCommand.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            optionsCommand.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            optionsCommand.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            optionsCommand.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            optionsCommand.Parameters.Add("@Active", SqlDbType.Bit);

                            // copy data.
                            optionsCommand.Parameters["@InvoiceItemID"].Value = tmpSlipItemOption.InvoiceItemID;
                            optionsCommand.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            // ItemSerialNo comes from the parent item's SerialNo, not from the
                            // option.
                            optionsCommand.Parameters["@ItemSerialNo"].Value = tmpSlipItem.SerialNo;
                            optionsCommand.Parameters["@ItemOptionID"].Value = tmpSlipItemOption.ItemOptionID;
                            optionsCommand.Parameters["@Quantity"].Value = tmpSlipItemOption.Quantity;

                            // A description of up to 50 characters is stored as is. A longer one
                            // is split: for example, a 62-character description keeps characters 0
                            // to 49 in Description, and Comment becomes the last 12 characters, a
                            // space, then the original comment. The combined Comment is cut to 255
                            // characters on send. A null Description throws here, and the whole
                            // save is rolled back.
                            if (tmpSlipItemOption.Description.Length <= 50)
                            {
                                optionsCommand.Parameters["@Description"].Value = tmpSlipItemOption.Description;
                                optionsCommand.Parameters["@Comment"].Value = tmpSlipItemOption.Comment;
                            }
                            else if (tmpSlipItemOption.Description.Length > 50)
                            {
                                optionsCommand.Parameters["@Description"].Value = tmpSlipItemOption.Description.Substring(0, 50);
                                optionsCommand.Parameters["@Comment"].Value = tmpSlipItemOption.Description.Substring(50) + " " + tmpSlipItemOption.Comment;
                            }

                            optionsCommand.Parameters["@Subtotal"].Value = tmpSlipItemOption.Subtotal;
                            optionsCommand.Parameters["@IsStarch"].Value = tmpSlipItemOption.IsStarch;
                            optionsCommand.Parameters["@IsAlteration"].Value = tmpSlipItemOption.IsAlteration;
                            // The option keeps its own CreateDate, while item rows are stamped
                            // with DateTime.Now at save time.
                            optionsCommand.Parameters["@CreateDate"].Value = tmpSlipItemOption.CreateDate;
                            optionsCommand.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            optionsCommand.Parameters["@IsFuturePrice"].Value = tmpSlipItemOption.isFuturePrice;
                            optionsCommand.Parameters["@Pieces"].Value = tmpSlipItemOption.Pieces;
                            optionsCommand.Parameters["@Active"].Value = true;
                            optionsCommand.ExecuteNonQuery();
                        }
                    }

                    
                }
                // The commit happens only after every invoice, item and option row has been
                // written; until then none of them is permanent.
                tran.Commit();
                connection.Close();
            }
            catch (Exception ex)
            {
                if (tran != null)
                {
                    // The empty catch keeps a failed rollback, for example on a broken connection,
                    // from stopping the close and the logging that follow.
                    try { tran.Rollback(); } catch { }
                }
                if (connection != null)
                    connection.Close();
                // Only ex.Message is written to the log file and shown; the prefix names the
                // method that failed.
                GlobalModules.writeMessageToFile("Drop-Off : saveNewInvoice "+ ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : saveNewInvoice " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the invoice number to use and stores it in Page_invoiceNo. A new drop-off draws
        /// the next number from the zSetting counter; otherwise the current Page_invoiceNo is
        /// returned. If the lookup throws before a number is read, the method returns 0.
        /// </summary>
        private int getInvoiceNo()
        {
            // generate invoice no 
            int iInvoiceNo = 0;
            try
            {

                // Only a new drop-off, meaning not edit, hold or quick mode, draws a number; the
                // other modes return Page_invoiceNo as it stands.
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode )
                {

                    // This uses DBConnectionInfo.dbConnectionString, not the connectionString
                    // field that saveNEWInvoice uses.
                    SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    connection.Open();

                    
                    // generate invoice no 
                    SqlCommand sqlZ = new SqlCommand(@" DECLARE @TmpTable TABLE(Value INT)
                        UPDATE zSetting 
                        SET Value = Value + 1 
                        OUTPUT Inserted.Value INTO @TmpTable where Description = 'Invoice No'
                        select Value from @TmpTable", connection);
                    sqlZ.CommandType = CommandType.Text;

                    // If there is no 'Invoice No' row, the table variable stays empty,
                    // ExecuteScalar returns null, and unboxing null to int throws; the catch then
                    // leaves the result at 0. The INT column of the table variable makes the
                    // scalar an int whenever a row exists.
                    int _invoiceNo = (int)sqlZ.ExecuteScalar();

                    // The number is kept both in the shared field that saveNEWInvoice writes and
                    // in the return value.
                    iInvoiceNo = Page_invoiceNo = _invoiceNo;

                    connection.Close();
                }
                else
                {
                    iInvoiceNo = Page_invoiceNo;
                }
               
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-getInvoiceNo() : " + ex.Message.ToString());

            }
            return iInvoiceNo;
        }
        /// <summary>
        /// Gives the next number only when Page_invoiceNo is -1 and the form is not in edit, hold
        /// or quick mode. It reads the zSetting counter, adds one and writes the result back, using
        /// separate statements on two connections with no transaction. A stored 1500 returns and
        /// stores 1501; with no counter row the result is 101, and the update matches no row, so
        /// nothing is stored.
        /// </summary>
        private int getInvoiceNo_0312_2017()
        {
            // generate invoice no 
            int iInvoiceNo = 0;
            try
            {
               
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode &&  Page_invoiceNo == -1)
                {
                    //  select invoice no 
                    SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    // SqlDataAdapter.Fill opens this closed connection itself and closes it again
                    // when done.
                    SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("Select Value From zSetting Where Description = 'Invoice No'", connection) { CommandType = CommandType.Text });
                    DataSet dataset = new DataSet();
                    adapter.Fill(dataset);

                    if (dataset.Tables[0].Rows.Count > 0)
                    {
                        // Convert.ToInt32 accepts the stored Value whether it comes back as a
                        // number or as a numeric string.
                        iInvoiceNo = Convert.ToInt32(dataset.Tables[0].Rows[0]["Value"]) + 1;                        
                    }
                    else
                    {
                        iInvoiceNo = 101;
                    }



                    // update zSetting 
                    SqlConnection connection_0 = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    connection_0.Open();


                    SqlCommand serialCommand_0 = connection_0.CreateCommand();

                    serialCommand_0.CommandText = "Update zSetting Set Value = @Value where Description = 'Invoice No'";
                    // AddWithValue with a string makes an nvarchar parameter, and the server
                    // converts it to the Value column's type.
                    serialCommand_0.Parameters.AddWithValue("@Value", iInvoiceNo.ToString());
                    serialCommand_0.ExecuteNonQuery();



                    connection.Close();
                    connection_0.Close();
                }
                else
                {
                    iInvoiceNo = Page_invoiceNo;
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-getInvoiceNo() : " + ex.Message.ToString());

            }
            return iInvoiceNo;
        }
        /// <summary>
        /// Gives the next number only when Page_invoiceNo is -1 and the form is not in edit, hold
        /// or quick mode. The number is the highest InvoiceNo in the Invoice table plus one, and
        /// nothing is written back. It uses the same connectionString as saveNEWInvoice.
        /// </summary>
        private int getInvoiceNo_0531_2016()
        {
            // generate invoice no 
            int iInvoiceNo = 0;
            try
            {
               
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode &&  Page_invoiceNo == -1)
                {
                   
                                                 
                    //  select invoice no 
                    SqlConnection connection = new SqlConnection(connectionString);
                    // The query loads every invoice number sorted in descending order, and only
                    // the first row, the maximum, is used.
                    SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("Select InvoiceNo From Invoice order by InvoiceNo Desc ;", connection) { CommandType = CommandType.Text });
                    DataSet dataset = new DataSet();
                    adapter.Fill(dataset);

                    if (dataset.Tables[0].Rows.Count > 0)
                    {
                        iInvoiceNo = Convert.ToInt32(dataset.Tables[0].Rows[0]["InvoiceNo"]);
                        iInvoiceNo++;
                    }
                    else
                    {
                        // An empty Invoice table starts numbering at 101, the same fallback used
                        // when the zSetting counter row is missing.
                        iInvoiceNo = 101;
                    }

                

                    connection.Close();
                }
                else
                {
                    iInvoiceNo = Page_invoiceNo;
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-getInvoiceNo() : " + ex.Message.ToString());

            }
            return iInvoiceNo;
        }

        #endregion
    }
}
