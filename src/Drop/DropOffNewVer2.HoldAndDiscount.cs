/*
 * Saves a held drop-off invoice to the database and handles the discount button and its supporting
 * math for the drop-off screen. saveHoldInvoice reads the shared page state (slipGuid,
 * Page_invoiceNo, slip, slipItems and customer) and writes a header row, its item rows and their
 * option rows through one SqlTransaction. btnDiscount_Click shows the discount dialog, copies its
 * percent or amount choices into the customer fields and hands recalculation to the reOrganize
 * routines. On removal, removeTotalDiscount clears item discounts and recomputes tax first, and
 * the grid is rebuilt after that. treatRounding snaps a two-decimal figure to a tenth, keeping a 5
 * in the last place.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Label = System.Windows.Controls.Label;
using UserControl = System.Windows.Controls.UserControl;

namespace MainModule.Drop
{
    /// <summary>
    /// DropOffNewVer2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Writes the held invoice, then one row per item, then one row per item option. All of
        /// this runs on one connection, inside one transaction. If an insert fails partway, the rows
        /// already written are rolled back, and the error is logged, shown and passed on.
        /// </summary>
        private void saveHoldInvoice()
        {
            // Both are declared outside the try block so the catch block can still roll back and
            // close them when a later step throws.
            SqlConnection connection = null;
            SqlTransaction transaction = null;
            try
            {
                connection = new SqlConnection(connectionString);
                connection.Open();

                // Once a local transaction is pending on this connection, SqlClient refuses to run
                // any command on it whose Transaction is not set, so each command below gets the
                // same transaction.
                transaction = connection.BeginTransaction();
                SqlCommand com = connection.CreateCommand();
                com.Transaction = transaction;

                // The column list and the values list pair up by position, and each placeholder
                // needs a parameter of the same name below. A new column has to be added in all
                // three places.
                com.CommandText = "insert into Invoice " +
                    "(ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge,Amount,  DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck,  PaymentCredit, Sign, Pieces, RemainPieces, DropDate, DropEmpID, DueDate, Voided,  IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs,  SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService,  DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, InvoiceStatusCode ) " +
                    "  values " +
                    "( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge,@Amount,  @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck,  @PaymentCredit, @Sign, @Pieces, @RemainPieces, @DropDate, @DropEmpID, @DueDate, @Voided,  @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs,  @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService,  @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode )";

                // Each parameter gets an explicit SQL type, so values are converted to these types
                // rather than inferred from the .NET type of the value.
                com.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                com.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                com.Parameters.Add("@EditVersion", SqlDbType.SmallInt);
                com.Parameters.Add("@FinalVersion", SqlDbType.Bit);
                com.Parameters.Add("@CustomerID", SqlDbType.Int);
                com.Parameters.Add("@Subtotal", SqlDbType.Money);
                com.Parameters.Add("@Upcharge", SqlDbType.Money);
                com.Parameters.Add("@Discount", SqlDbType.Money);
                com.Parameters.Add("@Credit", SqlDbType.Money);
                com.Parameters.Add("@Tax", SqlDbType.Money);
                com.Parameters.Add("@EnvCharge", SqlDbType.Money);
                com.Parameters.Add("@Amount", SqlDbType.Money);
                com.Parameters.Add("@DepositType", SqlDbType.SmallInt);
                com.Parameters.Add("@DepositCash", SqlDbType.Money);
                com.Parameters.Add("@DepositCheck", SqlDbType.Money);
                com.Parameters.Add("@DepositCredit", SqlDbType.Money);
                com.Parameters.Add("@Balance", SqlDbType.Money);
                com.Parameters.Add("@PickupDiscount", SqlDbType.Money);
                com.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                com.Parameters.Add("@PaymentCash", SqlDbType.Money);
                com.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                com.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                com.Parameters.Add("@Sign", SqlDbType.Bit);
                com.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                com.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                com.Parameters.Add("@DropDate", SqlDbType.DateTime);
                com.Parameters.Add("@DropEmpID", SqlDbType.Int);
                com.Parameters.Add("@DueDate", SqlDbType.DateTime);
                com.Parameters.Add("@Voided", SqlDbType.Bit);
                com.Parameters.Add("@IsHold", SqlDbType.Bit);
                com.Parameters.Add("@IsDelivery", SqlDbType.Bit);
                com.Parameters.Add("@IsCharged", SqlDbType.Bit);
                com.Parameters.Add("@IsBilled", SqlDbType.Bit);
                com.Parameters.Add("@IsQuickDrop", SqlDbType.Bit);
                com.Parameters.Add("@QuickDropPcs", SqlDbType.SmallInt);
                com.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                com.Parameters.Add("@InvoiceMemo", SqlDbType.NText);
                com.Parameters.Add("@IsStorage", SqlDbType.Bit);
                com.Parameters.Add("@StorageDueDate", SqlDbType.DateTime);
                com.Parameters.Add("@AccountBalance", SqlDbType.Money);
                com.Parameters.Add("@IsTextService", SqlDbType.Bit);
                com.Parameters.Add("@DCPcs", SqlDbType.SmallInt);
                com.Parameters.Add("@LDPcs", SqlDbType.SmallInt);
                com.Parameters.Add("@ALPcs", SqlDbType.SmallInt);
                com.Parameters.Add("@POPcs", SqlDbType.SmallInt);
                com.Parameters.Add("@OTPcs", SqlDbType.SmallInt);
                com.Parameters.Add("@ShirtPcs", SqlDbType.SmallInt);
                com.Parameters.Add("@DCAmt", SqlDbType.Decimal);
                com.Parameters.Add("@LDAmt", SqlDbType.Decimal);
                com.Parameters.Add("@ALAmt", SqlDbType.Decimal);
                com.Parameters.Add("@POAmt", SqlDbType.Decimal);
                com.Parameters.Add("@OTAmt", SqlDbType.Decimal);
                com.Parameters.Add("@ShirtAmt", SqlDbType.Decimal);
                com.Parameters.Add("@InvoiceStatusCode", SqlDbType.SmallInt);

                com.Parameters["@ID"].Value = slipGuid;
                com.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // A new hold is written as edit version 0 and is also marked as the final version.
                com.Parameters["@EditVersion"].Value = 0;
                com.Parameters["@FinalVersion"].Value = true;
                com.Parameters["@CustomerID"].Value = Page_customerID;
                com.Parameters["@Subtotal"].Value = slip.Subtotal;
                com.Parameters["@Upcharge"].Value = slip.Upcharge;
                com.Parameters["@Discount"].Value = slip.Discount;
                com.Parameters["@Credit"].Value = slip.Credit;
                com.Parameters["@Tax"].Value = slip.Tax;
                com.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                com.Parameters["@Amount"].Value = slip.Amount;
                com.Parameters["@DepositType"].Value = slip.DepositType;
                com.Parameters["@DepositCash"].Value = slip.DepositCash;
                com.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                com.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                com.Parameters["@Balance"].Value = slip.Balance;
                // The pickup discount, the payment fields and Sign start at zero or false. Only
                // the deposit figures are taken from the slip.
                com.Parameters["@PickupDiscount"].Value = 0M;
                com.Parameters["@PaymentType"].Value = 0;
                com.Parameters["@PaymentCash"].Value = 0M;
                com.Parameters["@PaymentCheck"].Value = 0M;
                com.Parameters["@PaymentCredit"].Value = 0M;
                com.Parameters["@Sign"].Value = false;
                com.Parameters["@Pieces"].Value = slip.Pieces;
                // The remaining piece count starts equal to the total piece count, and each item
                // row does the same below.
                com.Parameters["@RemainPieces"].Value = slip.Pieces;
                com.Parameters["@DropDate"].Value = DateTime.Now;
                // The drop employee is the logged-in employee, as on the item rows.
                com.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                // The due date and the storage due date come from two separate calls to the same
                // helper.
                com.Parameters["@DueDate"].Value = makeDueDateTime();
                com.Parameters["@Voided"].Value = false;
                // IsHold set to true is what makes this a held invoice and not a completed drop.
                com.Parameters["@IsHold"].Value = true;
                // This is an exact, case-sensitive string match, so any value other than "True"
                // (including "true" or null) stores false.
                com.Parameters["@IsDelivery"].Value = (customer.Delivery == "True");
                com.Parameters["@IsCharged"].Value = false;
                com.Parameters["@IsBilled"].Value = false;
                com.Parameters["@IsQuickDrop"].Value = false;
                com.Parameters["@QuickDropPcs"].Value = 0;
                com.Parameters["@SplitPieces"].Value = 0;
                com.Parameters["@InvoiceMemo"].Value = strInvoiceMemo;
                com.Parameters["@IsStorage"].Value = slip.IsStorage;
                com.Parameters["@StorageDueDate"].Value = makeDueDateTime();
                com.Parameters["@AccountBalance"].Value = slip.AccountBalance;
                com.Parameters["@IsTextService"].Value = slip.IsTextService;
                com.Parameters["@DCPcs"].Value = slip.DCPcs;
                com.Parameters["@LDPcs"].Value = slip.LDPcs;
                com.Parameters["@ALPcs"].Value = slip.ALPcs;
                com.Parameters["@POPcs"].Value = slip.POPcs;
                com.Parameters["@OTPcs"].Value = slip.OTPcs;
                com.Parameters["@ShirtPcs"].Value = slip.ShirtPcs;
                com.Parameters["@DCAmt"].Value = slip.DCAmt;
                com.Parameters["@LDAmt"].Value = slip.LDAmt;
                com.Parameters["@ALAmt"].Value = slip.ALAmt;
                com.Parameters["@POAmt"].Value = slip.POAmt;
                com.Parameters["@OTAmt"].Value = slip.OTAmt;
                com.Parameters["@ShirtAmt"].Value = slip.ShirtAmt;
                com.Parameters["@InvoiceStatusCode"].Value = slip.InvoiceStatusCode;

                com.ExecuteNonQuery();

                // If slipItems is empty, only the header row is written and then committed.
                foreach (var si in slipItems)
                {
                    // Each item gets a new command with its own parameter collection, so no values
                    // carry over from the previous item.
                    SqlCommand com2 = connection.CreateCommand();
                    com2.Transaction = transaction;


                    com2.CommandText = "insert into InvoiceItem " +
                        "( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo,  CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces,  Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice,  Payment,  PickupEmpID, CreateDate,  CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active) " +
                        "  values " +
                        "( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces,  @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, @Payment,  @PickupEmpID, @CreateDate,  @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active  )";

                    com2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    com2.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    com2.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    com2.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    com2.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    com2.Parameters.Add("@CategoryID", SqlDbType.Int);
                    com2.Parameters.Add("@ItemID", SqlDbType.Int);
                    com2.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    com2.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    com2.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    com2.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    com2.Parameters.Add("@Subtotal", SqlDbType.Money);
                    com2.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    com2.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    com2.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    com2.Parameters.Add("@Discount", SqlDbType.Money);
                    com2.Parameters.Add("@Tax", SqlDbType.Money);
                    com2.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    com2.Parameters.Add("@Payment", SqlDbType.Money);
                    com2.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    com2.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    com2.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    com2.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    com2.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    com2.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    com2.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    com2.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    com2.Parameters.Add("@WorkCode", SqlDbType.Int);
                    com2.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    com2.Parameters.Add("@Active", SqlDbType.Bit);

                    // The item keeps its own ID and is tied to the header by slipGuid as InvoiceID
                    // and by the page invoice number.
                    com2.Parameters["@ID"].Value = si.ID;
                    com2.Parameters["@InvoiceID"].Value = slipGuid;
                    com2.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    com2.Parameters["@SerialNo"].Value = si.SerialNo;
                    com2.Parameters["@SerialRefNo"].Value = si.SerialRefNo;
                    com2.Parameters["@CategoryID"].Value = si.GroupID;
                    com2.Parameters["@ItemID"].Value = si.ItemID;
                    com2.Parameters["@ItemDescription"].Value = si.ItemDescription;
                    com2.Parameters["@ItemCode"].Value = si.ItemCode;
                    com2.Parameters["@Quantity"].Value = si.Quantity;
                    com2.Parameters["@Pieces"].Value = si.Pieces;
                    com2.Parameters["@Subtotal"].Value = si.Subtotal;
                    com2.Parameters["@SubtotalButAL"].Value = si.SubtotalButAL;
                    com2.Parameters["@SubtotalAL"].Value = si.SubtotalAL;
                    com2.Parameters["@ALCode"].Value = si.ALCode;
                    com2.Parameters["@Discount"].Value = si.Discount;
                    com2.Parameters["@Tax"].Value = si.Tax;
                    com2.Parameters["@FinalPrice"].Value = si.FinalPrice;
                    com2.Parameters["@Payment"].Value = si.Payment;
                    com2.Parameters["@PickupEmpID"].Value = -1;
                    com2.Parameters["@CreateDate"].Value = DateTime.Now;
                    com2.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // A null comment is stored as an empty string.
                    com2.Parameters["@Comment"].Value = si.Comment ?? "";
                    com2.Parameters["@RemainPieces"].Value = si.Pieces;
                    com2.Parameters["@IsFuturePrice"].Value = si.IsFuturePrice;
                    com2.Parameters["@IsPictureTaken"].Value = si.IsPictureTaken;
                    com2.Parameters["@IsSplit"].Value = si.IsSplit;
                    com2.Parameters["@WorkCode"].Value = si.WorkCode;
                    com2.Parameters["@bIndex"].Value = si.intButtonIndex;
                    com2.Parameters["@Active"].Value = true;
                    com2.ExecuteNonQuery();

                    // listSlipItemOptions must not be null. An empty list writes no detail rows
                    // for this item.
                    if (si.listSlipItemOptions.Count > 0) {
                        foreach (SlipItemOption opt in si.listSlipItemOptions)           // Starch 나 So
                        {
                            SqlCommand com3 = connection.CreateCommand();
                            com3.Transaction = transaction;

                            com3.CommandText = "insert into InvoiceItemDetails " +
                                "( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ,Description ,Quantity ,Comment,  Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active) " +
                                "  values " +
                                "( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment,  @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active  )";

                            com3.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            com3.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                            com3.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            com3.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            com3.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            com3.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            com3.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            com3.Parameters.Add("@Subtotal", SqlDbType.Money);
                            com3.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            com3.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            com3.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            com3.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            com3.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            com3.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            com3.Parameters.Add("@Active", SqlDbType.Bit);
                            // The link to the item comes from the option's own InvoiceItemID,
                            // while ItemSerialNo is taken from the enclosing item.
                            com3.Parameters["@InvoiceItemID"].Value = opt.InvoiceItemID;
                            com3.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            com3.Parameters["@ItemSerialNo"].Value = si.SerialNo;
                            com3.Parameters["@ItemOptionID"].Value = opt.ItemOptionID;
                            // Description must not be null, or Length throws and the whole hold is
                            // rolled back. The length check keeps Description within its
                            // 50-character parameter by moving any extra text into Comment.
                            if (opt.Description.Length <= 50)  // Description 의 길이가 50을 넘지 않으면 
                            {
                                com3.Parameters["@Description"].Value = opt.Description;
                                com3.Parameters["@Comment"].Value = opt.Comment;
                            }
                            else if (opt.Description.Length > 50)   // Description 의 길이가 50을 넘으면 
                            {
                                // Example: a 60-character description stores its first 50
                                // characters here, and Comment becomes the last 10 characters, a
                                // space, then the original comment.
                                com3.Parameters["@Description"].Value = opt.Description.Substring(0, 50);
                                com3.Parameters["@Comment"].Value =
                                    opt.Description.Substring(50) + " " + opt.Comment;
                            }
                            com3.Parameters["@Quantity"].Value = opt.Quantity;
                            com3.Parameters["@Subtotal"].Value = opt.Subtotal;
                            com3.Parameters["@IsStarch"].Value = opt.IsStarch;
                            com3.Parameters["@IsAlteration"].Value = opt.IsAlteration;
                            // The option keeps its own creation time. Item rows use DateTime.Now
                            // at the moment of saving.
                            com3.Parameters["@CreateDate"].Value = opt.CreateDate;
                            com3.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            com3.Parameters["@IsFuturePrice"].Value = opt.isFuturePrice;
                            com3.Parameters["@Pieces"].Value = opt.Pieces;
                            com3.Parameters["@Active"].Value = true;

                            com3.ExecuteNonQuery();

                        }
                    }
                }

                // The commit happens only after every header, item and option insert has
                // succeeded, so no partial hold is ever committed.
                transaction.Commit();
                connection.Close();
                
            }
            catch (Exception ex)
            {
                // After a commit or rollback, transaction.Connection becomes null. This check
                // therefore skips the rollback when the failure comes after the commit has already
                // happened.
                if (transaction != null && transaction.Connection != null)
                    transaction.Rollback();
                if (connection != null)
                    connection.Close();
                // Failures are written to the log file and also shown to the user. The method then
                // rethrows, so the caller stays on the screen instead of leaving as if held.
                GlobalModules.writeMessageToFile("Drop-Off : saveHoldInvoice " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : saveHoldInvoice " + ex.Message.ToString());
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Runs the discount dialog and applies its result to the customer's discount fields, then
        /// calls the routine that recalculates the invoice and grid for the chosen mode. Errors are
        /// logged and shown here and are not rethrown.
        /// </summary>
        private void btnDiscount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Example: with blockDiscount 3, an employee at level 3 or higher gets no dialog,
                // and one at level 2 goes on. A value of 0 or below never blocks.
                if (Options.blockDiscount >= 1)  // Options.blockDiscount = -1 이면 처리 없음 
                {
                    if (SettingInfo.EmpLevel >= Options.blockDiscount)   // 사원의 레벨이 Discount 제한 레벨 이상이면 처리 없이 return 
                        return;
                }

                // Both flags are reset before the dialog opens. If the dialog is cancelled, the
                // mode stays 0 and boExceptDiscount stays false.
                customer.DiscountPercentOrAmount = 0;
                this.boExceptDiscount = false;
                
                MainModule.Drop.dlgDropDiscount formDropDiscount = new dlgDropDiscount();
                
                decimal totalAmt = 0;
                int total = 0; 
                
                // ShowDialog is modal, so the code below runs only after the dialog closes.
                formDropDiscount.ShowDialog();

                if (formDropDiscount.DialogResult == DialogResult.OK)
                {
                    // If the dialog returns OK with every figure at zero, nothing is applied, but
                    // boExceptDiscount is still set back to true below.
                    if (formDropDiscount.RemoveDiscount != 0 || formDropDiscount.Total != 0 || formDropDiscount.TotalAmt != 0 || formDropDiscount.DiscountDC + formDropDiscount.DiscountLD + formDropDiscount.DiscountPO + formDropDiscount.DiscountAL + formDropDiscount.DiscountOT != 0 || formDropDiscount.DiscountDCAmt + formDropDiscount.DiscountLDAmt + formDropDiscount.DiscountPOAmt + formDropDiscount.DiscountALAmt + formDropDiscount.DiscountOTAmt != 0)
                    {
                        // A RemoveDiscount of 0 means apply the dialog's values, and any other
                        // value clears the discount.
                        if (formDropDiscount.RemoveDiscount == 0)
                        {
                            this.customer.DiscountDC = formDropDiscount.DiscountDC;
                            this.customer.DiscountLD = formDropDiscount.DiscountLD;
                            this.customer.DiscountPO = formDropDiscount.DiscountPO;
                            this.customer.DiscountAL = formDropDiscount.DiscountAL;
                            this.customer.DiscountOT = formDropDiscount.DiscountOT;

                            total = formDropDiscount.Total;
                            totalAmt = formDropDiscount.TotalAmt;

                            // A PercentOrAmount of 1 means percent mode and 2 means amount mode.
                            // For any other value, the per-category percents above are stored but
                            // nothing is recalculated and the mode stays 0.
                            if (formDropDiscount.PercentOrAmount == 1)
                            {
                                this.customer.DiscountPercentOrAmount = 1;

                                // A Total of 1 means one percent for the whole invoice. It
                                // overrides the per-category percents only for categories that
                                // have an amount on the slip.
                                if (formDropDiscount.Total == 1) // 모든 아이템에 같은 % Discount 처리                                               
                                {
                                    getBodyString(0); // 전체 아이템 DataGrid 리프레시

                                    // The subtotal label has to hold a plain invariant-culture
                                    // number such as "123.45". Any other text throws here and ends
                                    // up in the catch below.
                                    decimal subtotal = Convert.ToDecimal(lblSubtotal.Content.ToString(), CultureInfo.InvariantCulture);
                                    decimal discountAmt = (subtotal * Convert.ToInt16(totalAmt) * 0.01M);
                                    if (this.slip.ALAmt > 0)
                                    {
                                        // Convert.ToInt16 rounds halves to the even number, so
                                        // 12.5 becomes 12 and 13.5 becomes 14. A category whose
                                        // slip amount is 0 keeps the percent copied from the
                                        // dialog.
                                        this.customer.DiscountAL = Convert.ToInt16(totalAmt);
                                    }

                                    if (this.slip.DCAmt > 0)
                                    {
                                        this.customer.DiscountDC = Convert.ToInt16(totalAmt);
                                    }

                                    if (this.slip.OTAmt > 0)
                                    {
                                        this.customer.DiscountOT = Convert.ToInt16(totalAmt);
                                    }

                                    if (this.slip.LDAmt > 0)
                                    {
                                        this.customer.DiscountLD = Convert.ToInt16(totalAmt);
                                    }
                                    if (this.slip.POAmt > 0)
                                    {
                                        this.customer.DiscountPO = Convert.ToInt16(totalAmt);
                                    }
                                }
                                // This runs for both the whole-invoice and the per-category
                                // percent choices, and the counts are reset afterwards.
                                this.reOrganizeInVoiceDiscountPercentAndGrid();
                                this.resetCount();
                            }
                            else if (formDropDiscount.PercentOrAmount == 2)
                            {
                                this.customer.DiscountPercentOrAmount = 2;
                                this.customer.DiscountDCAmt = formDropDiscount.DiscountDCAmt;
                                this.customer.DiscountLDAmt = formDropDiscount.DiscountLDAmt;
                                this.customer.DiscountPOAmt = formDropDiscount.DiscountPOAmt;
                                this.customer.DiscountALAmt = formDropDiscount.DiscountALAmt;
                                this.customer.DiscountOTAmt = formDropDiscount.DiscountOTAmt;
                                // The amount routine also receives the dialog's Total and
                                // TotalAmt, which the percent path reads only to fill the category
                                // percents.
                                this.reOrganizeInVoiceDiscountAmountAndGrid(total, totalAmt);
                            }
                        }
                        else
                        {
                            // Remove path: both discount labels show zero and every category
                            // percent is cleared. The mode was already set to 0 before the dialog.
                            this.lblDiscount.Content = this.lblDiscount2.Content = "0.00";
                            this.customer.DiscountDC = 0;
                            this.customer.DiscountLD = 0;
                            this.customer.DiscountPO = 0;
                            this.customer.DiscountAL = 0;
                            this.customer.DiscountOT = 0;

                            // Item discounts are cleared and taxes recomputed before the percent
                            // routine rebuilds the invoice and grid from those items.
                            this.removeTotalDiscount();

                            this.reOrganizeInVoiceDiscountPercentAndGrid();
                        }
                    }
                    // boExceptDiscount becomes true again only after an OK result.
                    this.boExceptDiscount = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions stop here: they are logged and shown but not rethrown, so the screen
                // stays open with whatever fields were already changed.
                GlobalModules.writeMessageToFile("Drop Off - btnDiscount_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnDiscount_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Undoes the discount on every item with a positive discount. Each such item gets its
        /// subtotal back as SubtotalButAL plus SubtotalAL, a recomputed tax, and a final price of
        /// that subtotal plus tax. Slip totals are not touched here.
        /// </summary>
        private void removeTotalDiscount()
        {
            foreach(var slipItem in slipItems)
            {
                // Items with a zero or negative discount are skipped, as are items whose code is
                // not one of D, L, A, P or O.
                if(slipItem.Discount > 0)
                {
                    // The item code selects the category whose tax rate applies: D uses
                    // itemCategories[0], L uses [1], A uses [2], P uses [3] and O uses [4]. The
                    // list must therefore hold at least five categories.
                    if (slipItem.ItemCode == "D")  // An item was selected from DryGroupBox 
                    {
                        slipItem.Discount = 0;
                        slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                        // Example: with SubtotalButAL 20.00, SubtotalAL 5.00 and a rate of 8.25,
                        // the tax is 20.00 × 0.0825 = 1.65 and FinalPrice is 26.65. The rate is a
                        // percent and is scaled by 0.01 in double before conversion.
                        decimal tax = slipItem.SubtotalButAL * Convert.ToDecimal((this.itemCategories[0].TaxRate * 0.01));
                        // Math.Round with no mode rounds halves to the even number, so 1.645
                        // becomes 1.64 and 1.655 becomes 1.66.
                        tax = Math.Round(tax, 2);

                        slipItem.Tax = tax;
                        slipItem.FinalPrice = (slipItem.SubtotalAL + slipItem.SubtotalButAL + tax);
                    }
                    else if (slipItem.ItemCode == "L")  // An item was selected from Launder groupbox   
                    {
                        slipItem.Discount = 0;
                        slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                        decimal tax = slipItem.SubtotalButAL * Convert.ToDecimal((this.itemCategories[1].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);

                        slipItem.Tax = tax;
                        slipItem.FinalPrice = (slipItem.SubtotalAL + slipItem.SubtotalButAL + tax);
                    }
                    else if (slipItem.ItemCode == "A")  // An item was selected from Alteration groupbox     
                    {
                        slipItem.Discount = 0;
                        slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                        // Alteration items are the one case where tax is charged on SubtotalAL
                        // instead of SubtotalButAL.
                        decimal tax = slipItem.SubtotalAL * Convert.ToDecimal((this.itemCategories[2].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);
                        slipItem.Tax = tax;
                        slipItem.FinalPrice = (slipItem.SubtotalAL + slipItem.SubtotalButAL + tax);
                        
                    }
                    else if (slipItem.ItemCode == "P")  // An item was selected from Press&Fold groupbox    
                    {
                        slipItem.Discount = 0;
                        slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;  
                        decimal tax = slipItem.SubtotalButAL * Convert.ToDecimal((this.itemCategories[3].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);
                        
                        slipItem.Tax = tax;
                        slipItem.FinalPrice = (slipItem.SubtotalAL + slipItem.SubtotalButAL + tax);
                    }
                    else if (slipItem.ItemCode == "O")      // An item was selected from Others group    
                    {
                        slipItem.Discount = 0;
                        slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;    
                        decimal tax = slipItem.SubtotalButAL * Convert.ToDecimal((this.itemCategories[4].TaxRate * 0.01));
                        tax = Math.Round(tax, 2);

                        slipItem.Tax = tax;
                        slipItem.FinalPrice = (slipItem.SubtotalAL + slipItem.SubtotalButAL + tax);
                    }
                }   
            }
        }

        /// <summary>
        /// Rounds a value to the nearest tenth by its hundredths digit. A digit of 0–4 drops to the
        /// lower tenth, 5 is kept as it is, and 6–9 goes up to the next tenth.
        /// </summary>
        private decimal treatRounding(decimal parItemDiscount)
        {
            decimal result =0;

            // Formatting with the invariant culture gives exactly two decimals and a dot
            // separator. Any rounding beyond two places happens here, before the digit test.
            string stringDiscount = parItemDiscount.ToString("0.00", CultureInfo.InvariantCulture);
            // The last character of the formatted string is the hundredths digit, so exactly one
            // of the three branches below always applies.
            int intLastNumber = Convert.ToInt16(stringDiscount.Substring(stringDiscount.Length - 1, 1));
            if (intLastNumber >= 0 && intLastNumber <= 4)
            {
                // Example: 1.23 becomes "1.2" plus "0", which is 1.20.
                stringDiscount = stringDiscount.Substring(0, stringDiscount.Length - 1);
                stringDiscount += "0";

                result = Convert.ToDecimal(stringDiscount, CultureInfo.InvariantCulture);
            }
            else if (intLastNumber == 5)
            {
                // Example: 1.25 is returned as 1.25.
                result = Convert.ToDecimal(stringDiscount, CultureInfo.InvariantCulture);
            }
            else if (intLastNumber >= 6 && intLastNumber <= 9)
            {
                stringDiscount = stringDiscount.Substring(0, stringDiscount.Length - 1);
                stringDiscount += "0";
                result = Convert.ToDecimal(stringDiscount, CultureInfo.InvariantCulture);
                // Example: 1.27 becomes 1.20, plus 0.10, which is 1.30. For 1.99 this gives 1.90 +
                // 0.10 = 2.00.
                result = result + 0.10M;
            }

            
            return result;
        }
    }
}
