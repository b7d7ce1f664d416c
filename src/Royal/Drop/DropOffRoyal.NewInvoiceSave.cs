/*
 * Saves a drop-off ticket and settles its prepayment for the DropOffRoyal control. processDeposit
 * adds the page's cash, card and check amounts to slip. When card integration is on it also runs
 * the card payment dialog, then spreads prepaid credit and the rest of the deposit across
 * slipItems in list order. saveNEWInvoice writes slip, each SlipItem and each item option as
 * Invoice, InvoiceItem and InvoiceItemDetails rows in one transaction. removeDepositIncome moves
 * an edited invoice's Income rows to another number, clearDepositFromSlipNSlipItems zeroes the
 * deposit on slip and its items, and updateCustomerVisitTimes stores the visit count on the
 * customer row. All of them read and change the control's shared state (slip, slipItems, customer
 * and the Page_ fields) instead of taking arguments, so what each one sees depends on what ran
 * before it.
 */
namespace MainModule.Royal.Drop
{
    using AuthorizeNet.Api.Contracts.V1;
    using MainModule.Common;
    using MainModule.Drop;
    using MainModule.Model;
    using Microsoft.Practices.Prism.Mvvm;
    using Spire.Pdf;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Linq;
    using System.Management;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using Twilio;

    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Inserts the ticket as a new invoice row, marked as the next edit version and final,
        /// followed by its items and their options. It returns nothing, and any error is logged and
        /// shown in a message box, so the caller never sees an exception from a failed save.
        /// </summary>
        private void saveNEWInvoice()
        {
            // Declared outside the try so the finally block can dispose it; if the constructor
            // itself throws, conn stays null and the null check skips the Dispose.
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(connectionString);
                conn.Open();
                // Every command below, including the ones created for each item and each option,
                // must be given this transaction. SqlClient rejects a command on a connection with
                // a pending local transaction unless its Transaction is set.
                var tran = conn.BeginTransaction();

                SqlCommand command = conn.CreateCommand();
                command.Transaction = tran;
                // The column list and the values list pair up by position, so a column added to or
                // removed from one list must be changed in the other in the same place.
                command.CommandText = "insert into Invoice (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge," +
                                      "Amount,  DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck, " +
                                      " PaymentCredit, Sign, Pieces, RemainPieces, DropDate, DropEmpID, EditDate, EditEmpID, DueDate, Voided, " +
                                      " IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, " +
                                      " SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, " +
                                      " DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, WFPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, WFAmt, InvoiceStatusCode, " +
                                      " IntCom1, StrCom5, DepositDate, DepositEmp, DepositZeroPay, StrCom4, Surcharge1, Surcharge1Status ) ";

                command.CommandText += "values ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge,@Amount,  @DepositType, @DepositCash, " +
                                        "@DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck,  @PaymentCredit, @Sign, @Pieces, @RemainPieces, @DropDate, @DropEmpID, @EditDate, @EditEmpID, @DueDate, @Voided, " +
                                        " @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs,  @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, " +
                                        " @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @WFPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @WFAmt, @InvoiceStatusCode, @IntCom1, @StrCom5, @DepositDate, @DepositEmp, @DepositZeroPay, @StrCom4, @Surcharge1, @Surcharge1Status  )";

                // Parameters bind by name, so the order they are added in need not follow the
                // column list; @InvoiceStatusCode sits among the amount parameters and still binds
                // correctly.
                command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                command.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                command.Parameters.Add("@EditVersion", SqlDbType.SmallInt);
                command.Parameters.Add("@FinalVersion", SqlDbType.Bit);

                command.Parameters.Add("@CustomerID", SqlDbType.Int);
                command.Parameters.Add("@Subtotal", SqlDbType.Money);
                command.Parameters.Add("@Upcharge", SqlDbType.Money);
                command.Parameters.Add("@Discount", SqlDbType.Money);
                command.Parameters.Add("@Credit", SqlDbType.Money);
                command.Parameters.Add("@Tax", SqlDbType.Money);
                command.Parameters.Add("@EnvCharge", SqlDbType.Money);
                command.Parameters.Add("@Amount", SqlDbType.Money);

                command.Parameters.Add("@DepositType", SqlDbType.SmallInt);
                command.Parameters.Add("@DepositCash", SqlDbType.Money);
                command.Parameters.Add("@DepositCheck", SqlDbType.Money);
                command.Parameters.Add("@DepositCredit", SqlDbType.Money);
                command.Parameters.Add("@Balance", SqlDbType.Money);
                command.Parameters.Add("@PickupDiscount", SqlDbType.Money);
                command.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                command.Parameters.Add("@PaymentCash", SqlDbType.Money);
                command.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                command.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                command.Parameters.Add("@Sign", SqlDbType.Bit);
                command.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                command.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                command.Parameters.Add("@DropDate", SqlDbType.DateTime);
                command.Parameters.Add("@DropEmpID", SqlDbType.Int);
                command.Parameters.Add("@DueDate", SqlDbType.DateTime);
                command.Parameters.Add("@EditDate", SqlDbType.DateTime);
                command.Parameters.Add("@EditEmpID", SqlDbType.Int);
                command.Parameters.Add("@Voided", SqlDbType.Bit);
                command.Parameters.Add("@IsHold", SqlDbType.Bit);
                command.Parameters.Add("@IsDelivery", SqlDbType.Bit);
                command.Parameters.Add("@IsCharged", SqlDbType.Bit);
                command.Parameters.Add("@IsBilled", SqlDbType.Bit);
                command.Parameters.Add("@IsQuickDrop", SqlDbType.Bit);
                command.Parameters.Add("@QuickDropPcs", SqlDbType.SmallInt);
                command.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                command.Parameters.Add("@InvoiceMemo", SqlDbType.NText);
                command.Parameters.Add("@IsStorage", SqlDbType.Bit);
                command.Parameters.Add("@StorageDueDate", SqlDbType.DateTime);
                command.Parameters.Add("@AccountBalance", SqlDbType.Money);
                command.Parameters.Add("@IsTextService", SqlDbType.Bit);
                command.Parameters.Add("@DCPcs", SqlDbType.SmallInt);
                command.Parameters.Add("@LDPcs", SqlDbType.SmallInt);
                command.Parameters.Add("@ALPcs", SqlDbType.SmallInt);
                command.Parameters.Add("@POPcs", SqlDbType.SmallInt);
                command.Parameters.Add("@OTPcs", SqlDbType.SmallInt);
                command.Parameters.Add("@ShirtPcs", SqlDbType.SmallInt);
                command.Parameters.Add("@WFPcs", SqlDbType.SmallInt);
                command.Parameters.Add("@DCAmt", SqlDbType.Decimal);
                command.Parameters.Add("@LDAmt", SqlDbType.Decimal);
                command.Parameters.Add("@ALAmt", SqlDbType.Decimal);
                command.Parameters.Add("@POAmt", SqlDbType.Decimal);
                command.Parameters.Add("@OTAmt", SqlDbType.Decimal);
                command.Parameters.Add("@ShirtAmt", SqlDbType.Decimal);
                command.Parameters.Add("@InvoiceStatusCode", SqlDbType.SmallInt);
                command.Parameters.Add("@WFAmt", SqlDbType.Decimal);
                command.Parameters.Add("@IntCom1", SqlDbType.Int);
                command.Parameters.Add("@StrCom5", SqlDbType.VarChar, 50);

                command.Parameters.Add("@DepositDate", SqlDbType.DateTime);
                command.Parameters.Add("@DepositEmp", SqlDbType.Int);
                command.Parameters.Add("@DepositZeroPay", SqlDbType.Decimal);

                command.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);
                command.Parameters.Add("@Surcharge1", SqlDbType.Decimal);
                command.Parameters.Add("@Surcharge1Status", SqlDbType.Int);

                command.Parameters["@ID"].Value = slipGuid;
                command.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // Example: when OLDEditVersion is 2, this row is stored as version 3 and flagged
                // final.
                command.Parameters["@EditVersion"].Value = OLDEditVersion + 1;
                command.Parameters["@FinalVersion"].Value = true;

                command.Parameters["@CustomerID"].Value = Page_customerID;
                command.Parameters["@Subtotal"].Value = slip.Subtotal;
                command.Parameters["@Upcharge"].Value = slip.Upcharge;
                command.Parameters["@Discount"].Value = slip.Discount;
                command.Parameters["@Credit"].Value = slip.Credit;
                command.Parameters["@Tax"].Value = slip.Tax;
                command.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                command.Parameters["@Amount"].Value = slip.Amount;

                command.Parameters["@DepositType"].Value = slip.DepositType;
                command.Parameters["@DepositCash"].Value = slip.DepositCash;
                command.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                command.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                command.Parameters["@Balance"].Value = slip.Balance;
                // Pickup payment fields are written as zero and Sign as false whatever slip holds;
                // only the deposit amounts and the balance come from slip.
                command.Parameters["@PickupDiscount"].Value = 0;
                command.Parameters["@PaymentType"].Value = 0;
                command.Parameters["@PaymentCash"].Value = 0;
                command.Parameters["@PaymentCheck"].Value = 0;
                command.Parameters["@PaymentCredit"].Value = 0;
                command.Parameters["@Sign"].Value = false;
                command.Parameters["@Pieces"].Value = slip.Pieces;
                command.Parameters["@RemainPieces"].Value = slip.Pieces;
                // The original drop date is kept only when EditedDateOption is 1 and the page is
                // in edit mode; every other case, a new ticket included, stamps the current time.
                if (Common.Options.EditedDateOption == 1 && Page_boEditMode)
                    command.Parameters["@DropDate"].Value = Page_OriginalDropDateTime;
                else
                    command.Parameters["@DropDate"].Value = DateTime.Now;
                command.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                command.Parameters["@DueDate"].Value = makeDueDateTime();
                command.Parameters["@EditDate"].Value = DateTime.Now;
                command.Parameters["@EditEmpID"].Value = SettingInfo.EmployeeID;
                command.Parameters["@Voided"].Value = false;

                command.Parameters["@IsHold"].Value = false;
                // customer.Delivery is a string, and only the exact text "True" marks delivery;
                // "true" or "TRUE" stores 0.
                command.Parameters["@IsDelivery"].Value = customer.Delivery == "True" ? 1 : 0;
                command.Parameters["@IsCharged"].Value = 0;
                command.Parameters["@IsBilled"].Value = 0;
                command.Parameters["@IsQuickDrop"].Value = 0;
                command.Parameters["@QuickDropPcs"].Value = 0;
                command.Parameters["@SplitPieces"].Value = 0;
                // A null memo is stored as an empty string rather than NULL.
                command.Parameters["@InvoiceMemo"].Value = slip.InvoiceMemo ?? "";
                command.Parameters["@IsStorage"].Value = slip.IsStorage;
                command.Parameters["@StorageDueDate"].Value = slip.StorageDueDate;
                command.Parameters["@AccountBalance"].Value = slip.AccountBalance;
                command.Parameters["@IsTextService"].Value = slip.IsTextService;
                command.Parameters["@DCPcs"].Value = slip.DCPcs;
                command.Parameters["@LDPcs"].Value = slip.LDPcs;
                command.Parameters["@ALPcs"].Value = slip.ALPcs;
                command.Parameters["@POPcs"].Value = slip.POPcs;
                command.Parameters["@OTPcs"].Value = slip.OTPcs;
                command.Parameters["@ShirtPcs"].Value = slip.ShirtPcs;
                command.Parameters["@WFPcs"].Value = slip.WFPcs;
                command.Parameters["@DCAmt"].Value = slip.DCAmt;
                command.Parameters["@LDAmt"].Value = slip.LDAmt;
                command.Parameters["@ALAmt"].Value = slip.ALAmt;
                command.Parameters["@POAmt"].Value = slip.POAmt;
                command.Parameters["@OTAmt"].Value = slip.OTAmt;
                command.Parameters["@ShirtAmt"].Value = slip.ShirtAmt;
                command.Parameters["@WFAmt"].Value = slip.WFAmt;
                command.Parameters["@InvoiceStatusCode"].Value = slip.InvoiceStatusCode;
                command.Parameters["@Surcharge1"].Value = slip.Surcharge1;
                command.Parameters["@Surcharge1Status"].Value = slip.Surcharge1Status;
                // The visit count goes into IntCom1 only when the upper-cased business name
                // contains the fixed phrase; every other business stores 0.
                if (Common.BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH"))
                    command.Parameters["@IntCom1"].Value = page_FamilyWashVisitTimes;
                else
                    command.Parameters["@IntCom1"].Value = 0;
                command.Parameters["@StrCom4"].Value = slip.InvoiceType();
                // The comment is read straight from a WPF text box, so this method has to run on
                // the UI thread that owns the control.
                command.Parameters["@StrCom5"].Value = txtInvoiceComment.Text;

                // Deposit date and employee are stamped only when the three deposit amounts add up
                // to more than zero. For example, cash 0, check 0 and card 15 stamps the current
                // time, while all three at zero writes NULL to both columns.
                if ((slip.DepositCash + slip.DepositCheck + slip.DepositCredit) > 0)
                {
                    command.Parameters["@DepositDate"].Value = DateTime.Now;
                    command.Parameters["@DepositEmp"].Value = SettingInfo.EmployeeID;
                }
                else
                {
                    command.Parameters["@DepositDate"].Value = DBNull.Value;
                    command.Parameters["@DepositEmp"].Value = DBNull.Value;
                }

                command.Parameters["@DepositZeroPay"].Value = slip.DepositZeropay;

                command.ExecuteNonQuery();

                // Items are inserted after the invoice row and point back to it through slipGuid.
                // All inserts run in one transaction, so a failure partway leaves no rows written.
                foreach (SlipItem item in slipItems)
                {
                    // Each item gets its own command and parameter set, and each one must carry
                    // the same transaction as the invoice insert.
                    SqlCommand command2 = conn.CreateCommand();
                    command2.Transaction = tran;
                    command2.CommandText = "insert into InvoiceItem ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo,  CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, " +
                                                "Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, EnvCharge, FinalPrice,  Payment,  PickupEmpID, CreateDate,  CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active) ";

                    command2.CommandText += "values ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, " +
                                                        " @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @EnvCharge, @FinalPrice, @Payment,  @PickupEmpID, @CreateDate,  @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active  )";

                    command2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    command2.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    command2.Parameters.Add("@InvoiceNo", SqlDbType.Int);

                    command2.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    command2.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    command2.Parameters.Add("@CategoryID", SqlDbType.Int);
                    command2.Parameters.Add("@ItemID", SqlDbType.Int);
                    command2.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    command2.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    command2.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    command2.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    command2.Parameters.Add("@Subtotal", SqlDbType.Money);
                    command2.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    command2.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    command2.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    command2.Parameters.Add("@Discount", SqlDbType.Money);
                    command2.Parameters.Add("@Tax", SqlDbType.Money);
                    command2.Parameters.Add("@EnvCharge", SqlDbType.Money);
                    command2.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    command2.Parameters.Add("@Payment", SqlDbType.Money);
                    command2.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    command2.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    command2.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    command2.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    command2.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    command2.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    command2.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    command2.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    command2.Parameters.Add("@WorkCode", SqlDbType.Int);
                    command2.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    command2.Parameters.Add("@Active", SqlDbType.Bit);

                    command2.Parameters["@ID"].Value = item.ID;
                    // InvoiceID ties the item row to the invoice row inserted above, and the
                    // invoice number is repeated on every item.
                    command2.Parameters["@InvoiceID"].Value = slipGuid;
                    command2.Parameters["@InvoiceNo"].Value = Page_invoiceNo;

                    command2.Parameters["@SerialNo"].Value = item.SerialNo;
                    command2.Parameters["@SerialRefNo"].Value = item.SerialRefNo;
                    command2.Parameters["@CategoryID"].Value = item.GroupID;
                    command2.Parameters["@ItemID"].Value = item.ItemID;
                    command2.Parameters["@ItemDescription"].Value = item.ItemDescription;
                    command2.Parameters["@ItemCode"].Value = item.ItemCode;
                    command2.Parameters["@Quantity"].Value = item.Quantity;
                    command2.Parameters["@Pieces"].Value = item.Pieces;
                    command2.Parameters["@Subtotal"].Value = item.Subtotal;
                    command2.Parameters["@SubtotalButAL"].Value = item.SubtotalButAL;
                    command2.Parameters["@SubtotalAL"].Value = item.SubtotalAL;
                    command2.Parameters["@ALCode"].Value = item.ALCode;
                    command2.Parameters["@Discount"].Value = item.Discount;
                    command2.Parameters["@Tax"].Value = item.Tax;
                    command2.Parameters["@EnvCharge"].Value = item.Env;
                    command2.Parameters["@FinalPrice"].Value = item.FinalPrice;
                    command2.Parameters["@Payment"].Value = item.Payment;
                    // Every new item is written with PickupEmpID -1, RemainPieces equal to Pieces
                    // and Active true.
                    command2.Parameters["@PickupEmpID"].Value = -1;
                    command2.Parameters["@CreateDate"].Value = DateTime.Now;
                    command2.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // Either branch stores item.Comment, with null turned into an empty string.
                    if (item.ItemDescription.ToUpper().Contains("LBS"))
                        command2.Parameters["@Comment"].Value = item.Comment ?? "";
                    else
                        command2.Parameters["@Comment"].Value = item.Comment ?? "";
                    command2.Parameters["@RemainPieces"].Value = item.Pieces;
                    command2.Parameters["@IsFuturePrice"].Value = item.IsFuturePrice;
                    command2.Parameters["@IsPictureTaken"].Value = item.IsPictureTaken;
                    command2.Parameters["@IsSplit"].Value = item.IsSplit;
                    command2.Parameters["@WorkCode"].Value = item.WorkCode;
                    command2.Parameters["@bIndex"].Value = item.intButtonIndex;
                    command2.Parameters["@Active"].Value = true;

                    command2.ExecuteNonQuery();

                    // An item's options are inserted right after the item itself, in list order.
                    // Each is keyed by opt.InvoiceItemID and the parent item's SerialNo.
                    if (item.listSlipItemOptions.Count > 0)
                    {
                        foreach (SlipItemOption opt in item.listSlipItemOptions)
                        {
                            SqlCommand command3 = conn.CreateCommand();
                            command3.Transaction = tran;
                            command3.CommandText = "insert into InvoiceItemDetails ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ,Description ,Quantity ,Comment, " +
                                                        " Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active) ";

                            command3.CommandText += "values ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment, " +
                                                        " @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active  )";

                            command3.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            command3.Parameters.Add("@InvoiceNo", SqlDbType.Int);

                            command3.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            command3.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            command3.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            command3.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            command3.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            command3.Parameters.Add("@Subtotal", SqlDbType.Money);
                            command3.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            command3.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            command3.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            command3.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            command3.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            command3.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            command3.Parameters.Add("@Active", SqlDbType.Bit);

                            command3.Parameters["@InvoiceItemID"].Value = opt.InvoiceItemID;
                            command3.Parameters["@InvoiceNo"].Value = Page_invoiceNo;

                            // ItemSerialNo is taken from the parent item, not from the option.
                            command3.Parameters["@ItemSerialNo"].Value = item.SerialNo;
                            command3.Parameters["@ItemOptionID"].Value = opt.ItemOptionID;
                            command3.Parameters["@Description"].Value = opt.Description;
                            command3.Parameters["@Quantity"].Value = opt.Quantity;
                            command3.Parameters["@Comment"].Value = opt.Comment;
                            command3.Parameters["@Subtotal"].Value = opt.Subtotal;
                            command3.Parameters["@IsStarch"].Value = opt.IsStarch;
                            command3.Parameters["@IsAlteration"].Value = opt.IsAlteration;
                            // CreateDate comes from the option itself, unlike the item rows, which
                            // use the current time.
                            command3.Parameters["@CreateDate"].Value = opt.CreateDate;
                            command3.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            command3.Parameters["@IsFuturePrice"].Value = opt.isFuturePrice;
                            command3.Parameters["@Pieces"].Value = opt.Pieces;
                            command3.Parameters["@Active"].Value = true;

                            command3.ExecuteNonQuery();
                        }
                    }
                }

                // The commit is reached only after every invoice, item and option insert has
                // succeeded; any exception before it skips straight to the catch.
                tran.Commit();
                conn.Close();

                // These globals are set only after a successful commit. makeDueDateTime is
                // evaluated a second time here rather than reusing the value written to DueDate.
                GlobalValue.PreviousCustomerID = customer.ID;
                GlobalValue.previousCustomerDueDate = makeDueDateTime();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString()); MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString()); }
            finally
            {
                // The catch never calls Rollback; disposing the connection here closes it, and SQL
                // Server discards the still-open transaction along with it.
                if (conn != null) conn.Dispose();
            }
        }

        // The number drawn below for a card prepayment. getInvoiceNo hands it out once more, so
        // the print paths that draw their own number save the ticket under it.
        private int Page_DepositInvoiceNo;

        /// <summary>
        /// Adds the amounts entered on the payment screen to slip's deposit fields. When card
        /// integration is on it takes the card money through the payment dialog, then sets each
        /// SlipItem's Payment from the prepaid credit and the deposit. It returns false only when
        /// the card dialog is not confirmed, and true otherwise, including when nothing has
        /// changed.
        /// </summary>
        private bool processDeposit()
        {
            bool rtn = true;

            // The deposit label is parsed after '$' is turned into a space and the text is
            // trimmed, so "$40.00" becomes 40.00. Text that is not a number throws, and nothing in
            // this method catches it.
            decimal iInitDeposit = Convert.ToDecimal(lblDeposit.Content.ToString().Replace('$', ' ').Trim());

            // Returns true at once when the label deposit already equals the prepaid amount,
            // leaving slip and the item payments untouched.
            if (Page_PrepaidAmount == iInitDeposit)
                return rtn;

            // getPayType chooses the deposit type only when Page_PrepaidPayType is 0; otherwise
            // slip.DepositType keeps its current value.
            if (Page_PrepaidPayType == 0)
                slip.DepositType = getPayType();

            // With change due, the cash added is net of the change: Page_Cash 20 and Page_Change
            // 3.50 raise DepositCash by 16.50. Card and check amounts are added in full either
            // way, and Credit is replaced, not added to, by Page_CreditUsedForPrepay.
            if (Page_Change > 0)
            {
                slip.DepositCash = slip.DepositCash + Page_Cash - Page_Change;
                slip.DepositCredit = slip.DepositCredit + Page_Card;
                slip.DepositCheck = slip.DepositCheck + Page_Check;
                slip.Discount = slip.Discount;
                slip.Credit = Page_CreditUsedForPrepay;
            }
            else
            {
                slip.DepositCash = slip.DepositCash + Page_Cash;
                slip.DepositCredit = slip.DepositCredit + Page_Card;
                slip.DepositCheck = slip.DepositCheck + Page_Check;
                slip.Discount = slip.Discount;
                slip.Credit = Page_CreditUsedForPrepay;
            }

            decimal decPickupAmt = 0;
            string strPickupInvoiceNos = "";

            // This is the slip's whole DepositCredit after the addition above, not Page_Card
            // alone.
            decimal decNewCCPrePayment = slip.DepositCredit;
            int iInvoiceNo = slip.InvoiceNum;

            // The dialog opens only when the slip has card money and the CCIntegration setting is
            // exactly the string "1"; otherwise the card amount stays recorded without the dialog.
            if (decNewCCPrePayment > 0 && SettingInfo.CCIntegration == "1")
            {
                MainModule.Drop.dlgPaymentSP30 payDialog = new MainModule.Drop.dlgPaymentSP30();

                // decPickupAmt is always 0 here, so the total is the card deposit plus decZeropay.
                // For example, 25 and 1.50 give "26.50", written with a dot whatever the machine's
                // culture.
                decimal decTotalPayNow = decPickupAmt + decNewCCPrePayment + decZeropay;

                payDialog.decZeropay = decZeropay;
                payDialog.TokenNo = tokenNo;
                payDialog.CustomerProfileId = customerProfileId;
                payDialog.CustomerPaymentProfileId = customerPaymentProfileId;
                payDialog.CustomerShippingProfileID = customerShippingProfileID;
                payDialog.CardExpDate = cardExpDate;

                payDialog.Total = decTotalPayNow.ToString("0.00", CultureInfo.InvariantCulture);
                payDialog.PrepayOrPickup = 1;
                payDialog.PickupAmt = decPickupAmt;
                // The name is passed as last name, a comma, then first name.
                payDialog.CustomerName = customer.LastName + ", " + customer.FirstName;
                payDialog.CustomerID = customer.ID;

                payDialog.AccountInfo = "";
                payDialog.AddressZipcode = "";

                // In edit mode the dialog is given the invoice number being edited. A new ticket
                // instead gets the number it is saved under: its page invoice number, or the one
                // getInvoiceNo takes for it.
                if (Page_boEditMode)
                {
                    iInvoiceNo = Page_EditInvoiceNo;
                    // strPickupInvoiceNos is empty, so the list starts with a space, then
                    // GlobalValue.PrepayHoldInvoices, then this invoice number.
                    payDialog.InvoiceNos = strPickupInvoiceNos + " " + GlobalValue.PrepayHoldInvoices + " " + iInvoiceNo.ToString();
                }
                else
                {
                    // Example: a Page_invoiceNo of 0 draws a number from getInvoiceNo and keeps it
                    // in Page_DepositInvoiceNo. A Page_invoiceNo of 5021 is used as it stands, and
                    // Page_DepositInvoiceNo is left unchanged.
                    if(Page_invoiceNo < 100)
                        iInvoiceNo = Page_DepositInvoiceNo = getInvoiceNo();
                    else
                        iInvoiceNo = Page_invoiceNo;
                    payDialog.InvoiceNos = strPickupInvoiceNos + " " + GlobalValue.PrepayHoldInvoices + " " + iInvoiceNo.ToString();
                }

                // ShowDialog blocks until the dialog closes; its DialogResult is a Windows Forms
                // value, which is why the check below compares against that enum.
                payDialog.ShowDialog();

                if (payDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                    rtn = true;
                else
                {
                    // Only the card part is taken back out. The cash, check and Credit changes
                    // made above stay on slip, and the item payments are not recalculated because
                    // the method returns here.
                    slip.DepositCredit = slip.DepositCredit - Page_Card;  //reset the deposit credit to the initial amount
                    rtn = false;
                    return rtn;
                }
            }

            //Calculate the Prepay payment amount
            decimal decPP = Page_CreditUsedForPrepay;

            // Credit is spent on the items in list order. Example: credit 30 and unpaid items of
            // 20, 15 and 10 give payments of 20, 10 and 0.
            foreach (SlipItem item in slipItems)
            {
                // An item's remaining due is FinalPrice minus Payment. An item already paid in
                // full has 0 due, so it passes this test and keeps its payment.
                if (decPP >= item.FinalPrice - item.Payment)
                {
                    decPP = decPP - (item.FinalPrice - item.Payment);

                    item.Payment = item.FinalPrice;
                    // Upcharge holds the negative of the payment covered by credit, for example
                    // -20 for a fully covered item of 20.
                    item.Upcharge = decimal.MinusOne * item.Payment;
                }
                else
                {
                    // This replaces the item's Payment rather than adding to it. Once decPP
                    // reaches 0, every later item gets Payment 0 and Upcharge 0.
                    item.Payment = decPP;
                    item.Upcharge = decimal.MinusOne * item.Payment;

                    decPP = 0;
                }
            }

            decimal decCashCheckPaid = 0;
            // The cash and check share is the label deposit minus the credit used; for example, a
            // label of 40 and credit of 30 leave 10 to spread.
            decCashCheckPaid = iInitDeposit - Page_CreditUsedForPrepay;

            // Continuing the example: the first item has 0 due and keeps 20, the second has 5 due
            // and takes 5, and the third has 10 due and takes the last 5, ending at Payment 5.
            foreach (SlipItem item in slipItems)
            {
                if (decCashCheckPaid >= item.FinalPrice - item.Payment)
                {
                    decCashCheckPaid = decCashCheckPaid - (item.FinalPrice - item.Payment);
                    item.Payment = item.FinalPrice;
                }
                else
                {
                    // Unlike the credit pass, this adds to the existing Payment; once the money
                    // runs out, later items get nothing more and keep what they had.
                    item.Payment = item.Payment + decCashCheckPaid;
                    decCashCheckPaid = 0;
                }
            }

            // Substring(1) drops the first character of the final-amount label, so "$12.34" gives
            // 12.34; the label needs exactly one leading character before the number.
            slip.Balance = Convert.ToDecimal(lblFinal.Content.ToString().Substring(1));

            return rtn;
        }

        /// <summary>
        /// Moves every Income row booked under the edited invoice number to another number. The
        /// number is multiplied by 1000, Kinds is set to 111 and iStrCom2 is stamped with today's
        /// date; for example, rows for invoice 1234 become invoice 1234000 and no longer match
        /// 1234. This runs on its own connection outside saveNEWInvoice's transaction, so a later
        /// failed save does not undo it.
        /// </summary>
        private void removeDepositIncome()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                conn.Open();

                SqlCommand command = conn.CreateCommand();
                command.CommandText = "update Income SET InvoiceNo = InvoiceNo * 1000, Kinds = 111, iStrCom2 = @Today WHERE InvoiceNo = @InvoiceNo";
                // The date is stored as text in the short date format of the machine's current
                // culture.
                command.Parameters.AddWithValue("@Today", System.DateTime.Today.ToShortDateString());
                // The invoice number is passed as a string, and SQL Server converts it when
                // comparing it with the column.
                command.Parameters.AddWithValue("@InvoiceNo", Page_EditInvoiceNo.ToString());
                command.ExecuteNonQuery();

                conn.Close();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString()); MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Returns slip to an unpaid state: deposits and pay type go to zero, the balance goes back
        /// to the full Amount, and every item's Payment goes to 0. Credit and the item Upcharge
        /// values set by processDeposit stay as they are, and no database row is touched.
        /// </summary>
        private void clearDepositFromSlipNSlipItems()
        {
            slip.DepositCash = 0;
            slip.DepositCheck = 0;
            slip.DepositCredit = 0;
            slip.DepositType = 0;
            slip.Balance = slip.Amount;

            foreach (SlipItem item in slipItems)
            {
                item.Payment = 0;
            }
        }

        /// <summary>
        /// Writes page_FamilyWashVisitTimes to the customer row when the ticket holds a
        /// wash-and-fold item, and marks the memo instead when a free item is found.
        /// </summary>
        private void updateCustomerVisitTimes()
        {
            try
            {
                // Reset before the scan so that a flag from an earlier call does not carry over.
                Page_boWashFold = false;

                for (int i = 0; i < slipItems.Count; i++)
                {
                    // The first item whose upper-cased description contains "FREE" appends the
                    // fixed text to the memo with no separator and ends the method. No visit count
                    // is written for that ticket, and items after it are not scanned. A null memo
                    // yields just the appended text, which reaches the database only if
                    // saveNEWInvoice runs afterwards.
                    if (slipItems[i].ItemDescription.ToUpper().Contains("FREE"))
                    {
                        slip.InvoiceMemo = slip.InvoiceMemo + "10TIMES FREE";
                        return;
                    }

                    // Item codes are compared exactly, so "W" sets the flag and "w" does not.
                    if (slipItems[i].ItemCode == "W")
                    {
                        Page_boWashFold = true;
                    }
                }

                // Either flag allows the update: one found in this scan, or Page_WashAndFoldItem
                // as already set on the page.
                if (!Page_boWashFold && !Page_WashAndFoldItem)
                    return;

                SqlConnection conn = new SqlConnection(connectionString);
                conn.Open();

                SqlCommand command = conn.CreateCommand();
                // The value in page_FamilyWashVisitTimes is written as it stands, since this
                // method does not compute the count. saveNEWInvoice writes the same field to the
                // invoice's IntCom1 for the matching business.
                command.CommandText = "update Customer SET IntCom2 = @VisitTimes where ID = @ID;";

                command.Parameters.Add("@VisitTimes", SqlDbType.Int);
                command.Parameters["@VisitTimes"].Value = page_FamilyWashVisitTimes;
                command.Parameters.Add("@ID", SqlDbType.Int);
                command.Parameters["@ID"].Value = Page_customerID;

                // If this fails, the error is logged and shown like the other saves, and the
                // customer row keeps its old count.
                command.ExecuteNonQuery();

                conn.Close();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString()); MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString()); }

        }

    }
}
