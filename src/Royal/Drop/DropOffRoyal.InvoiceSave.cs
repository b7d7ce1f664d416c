/*
 * Works out and saves a drop-off invoice for the DropOffRoyal control, and reads an optional
 * receipt footer from disk. regenerateSlipObject chooses one of five slip/item-list pairs by index
 * and rebuilds that slip's totals from its items. It also renumbers the items, splits deposits by
 * type, moves item upcharges into the slip's Credit, and takes a share of a running zeropay
 * deposit pool. It gives the shared slipGuid a new value. saveInvoice then writes the shared slip,
 * slipItems and each item's options as Invoice, InvoiceItem and InvoiceItemDetails rows under that
 * slipGuid, inside one transaction. updateCredit records the credit the slip uses and lowers the
 * customer's stored credit by the same amount.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Report;
using MainModule.Royal.Drop;
using MainModule.Royal.Pickup;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// DropOff.xaml 的交互逻辑
    /// 洗衣房 打包
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {

        #region "Footer read from file"
        /// <summary>
        /// Returns the full text of footer.txt from the process's current working directory. If the
        /// file does not exist, it returns an empty string, so callers can treat "no footer" and
        /// "empty footer" the same way.
        /// </summary>
        private string getFooterFromFile()
        {
            string fileString = "";
            try
            {
                // The path depends on Directory.GetCurrentDirectory(), not on the executable's
                // folder, so it changes with the working directory the application was started in.
                string fPath = Path.Combine(Directory.GetCurrentDirectory(), "footer.txt");
                if (!File.Exists(fPath))
                {
                    return fileString;
                }

                fileString = File.ReadAllText(fPath);
            }
            catch (Exception ex)
            {
                // A read failure is only reported in a message box. The method still returns
                // normally, with an empty string because the assignment above never completed.
                MessageBox.Show("Info.ini reading error : {0}", ex.ToString());

            }
            return fileString;
        }
        #endregion

        #region "Regenerate slip if more than one item is available"
        /// <summary>
        /// Rebuilds the totals of one slip from its own item list. intIndex -1 selects the main
        /// slip, and 0 to 3 select the LD, HH, AL and WF slips. The chosen slip's money, piece and
        /// deposit fields are overwritten in place.
        /// </summary>
        private void regenerateSlipObject(int intIndex)
        {
            Slip currentSlip = null;
            List<SlipItem> currentSlipItems = new List<SlipItem>();

            // Only the values -1, 0, 1, 2 and 3 set currentSlip. For any other index it stays null
            // when the totals below are written into it.
            switch (intIndex)
            {
                case -1:
                    currentSlip = slipMains;
                    currentSlipItems = slipItemsMains;
                    break;
                case 0:
                    currentSlip = slipLDs;
                    currentSlipItems = slipItemsLDs;
                    break;
                case 1:
                    currentSlip = slipHHs;
                    currentSlipItems = slipItemsHHs;
                    break;
                case 2:
                    currentSlip = slipALs;
                    currentSlipItems = slipItemsALs;
                    break;
                case 3:
                    currentSlip = slipWFs;
                    currentSlipItems = slipItemsWFs;
                    break;
            }

            // Every regeneration gives the shared slipGuid a fresh value. saveInvoice uses
            // slipGuid as the Invoice ID and as every item's InvoiceID, so the latest call before
            // saving decides the invoice key.
            slipGuid = Guid.NewGuid();

            decimal dblSubtotal = 0, dblDiscount = 0, dblUpcharge = 0, dblTax = 0, dblEnvCharge = 0, dlbAmount = 0;
            int intPieces = 0;

            decimal dblDepCash = 0, dblDepCheck = 0, dblDepCredit = 0, dblBalance = 0;
            int intDepositType = 0;

            // The deposit type is read from the shared slip field, not from currentSlip. All five
            // slips therefore split their deposits by the same type and get that type written back
            // at the end.
            intDepositType = slip.DepositType;

            // Each item gets SerialNo set to its 1-based position, so serial numbers run 1..n with
            // no gaps in list order. saveInvoice writes that number to InvoiceItem.SerialNo and to
            // InvoiceItemDetails.ItemSerialNo.
            for (int i = 0; i < currentSlipItems.Count; i++)
            {
                currentSlipItems[i].SerialNo = i + 1;
                dblSubtotal += currentSlipItems[i].Subtotal;
                // Item upcharges are stored as negative amounts and summed here with their sign
                // flipped. For example, items with Upcharge -3 and -2 give dblUpcharge = 5, which
                // later becomes the slip's Credit.
                dblUpcharge += currentSlipItems[i].Upcharge * -1;
                dblDiscount += currentSlipItems[i].Discount;
                dblTax += currentSlipItems[i].Tax;
                dblEnvCharge += currentSlipItems[i].Env;
                dlbAmount += currentSlipItems[i].FinalPrice;
                intPieces += currentSlipItems[i].Pieces;
                // Only items with a positive Payment add to a deposit. Type 1 adds to cash, 2 to
                // credit and 3 to check. Any other type adds to no bucket, so the balance below
                // then counts no deposit.
                if (currentSlipItems[i].Payment > 0)
                {
                    switch (intDepositType)
                    {
                        case 1:
                            // The flipped upcharge is taken off the item's payment before it
                            // counts as deposit. For example, Payment 20 with Upcharge -5 adds 15
                            // to DepositCash.
                            dblDepCash += currentSlipItems[i].Payment - (currentSlipItems[i].Upcharge * -1);
                            break;
                        case 2:
                            dblDepCredit += currentSlipItems[i].Payment - (currentSlipItems[i].Upcharge * -1);
                            break;
                        case 3:
                            dblDepCheck += currentSlipItems[i].Payment - (currentSlipItems[i].Upcharge * -1);
                            break;
                    }
                }
            }

            // Balance = amount minus all deposits, minus the upcharge credit. For example, amount
            // 30, one cash deposit of 15 (from Payment 20 and Upcharge -5) and dblUpcharge 5 give
            // 30 - 15 - 5 = 10.
            dblBalance = dlbAmount - (dblDepCash + dblDepCredit + dblDepCheck) + (-dblUpcharge);

            // The summed upcharge is stored as Credit and Upcharge is forced to 0, so the invoice
            // row keeps this amount under Credit. updateCredit later uses slip.Credit as the
            // amount taken from the customer's credit.
            currentSlip.Subtotal = dblSubtotal;
            currentSlip.Credit = dblUpcharge;     //temp update for credit upcharge
            currentSlip.Upcharge = 0;     //temp assigned to Credit
            currentSlip.Discount = dblDiscount;
            currentSlip.Tax = dblTax;
            currentSlip.EnvCharge = dblEnvCharge;
            currentSlip.Amount = dlbAmount;
            currentSlip.Pieces = intPieces;

            // The deposit type is copied back unchanged, so every slip rebuilt here carries the
            // shared slip's type.
            currentSlip.DepositType = intDepositType;
            currentSlip.DepositCash = dblDepCash;
            currentSlip.DepositCheck = dblDepCheck;
            currentSlip.DepositCredit = dblDepCredit;
            currentSlip.Balance = dblBalance;

            // decTempZeropayDepositTotal is a pool shared across calls. Each regenerated slip
            // takes its share and lowers the pool, so the order in which slips are rebuilt decides
            // which slip gets any remainder.
            if (_zeropayRate != 0 && decTempZeropayDepositTotal > 0)
            {
                // _zeropayRate is handled as a percentage: 3 becomes 0.03. If the rate is
                // negative, this inner test fails and DepositZeropay keeps whatever value it
                // already had.
                decimal decZeroPayRate = _zeropayRate * 0.01m;
                if (decZeroPayRate > 0)
                {
                    // The zeropay share is the slip's credit deposit times the rate, rounded to
                    // cents with halves away from zero. For example, DepositCredit 100 at 3
                    // percent gives 3.00, and 66.67 at 3 percent gives 2.0001, which rounds to
                    // 2.00.
                    decimal decPayableZeroPay = Math.Round((currentSlip.DepositCredit * decZeroPayRate), 2, MidpointRounding.AwayFromZero);
                    // When the pool left over after this share would be under 0.05, the slip takes
                    // the whole pool so no cents are stranded. For example, pool 5.00 and share
                    // 3.00 leaves 2.00 for later slips. The next slip, with share 2.00, takes the
                    // remaining 2.00 and empties the pool. A share larger than the pool also lands
                    // here and is capped at the pool.
                    if (decTempZeropayDepositTotal - decPayableZeroPay < 0.05m)
                    {
                        currentSlip.DepositZeropay = decTempZeropayDepositTotal;
                        decTempZeropayDepositTotal = 0;
                    }
                    else
                    {
                        currentSlip.DepositZeropay = decPayableZeroPay;
                        decTempZeropayDepositTotal -= currentSlip.DepositZeropay;
                    }
                }
            }
            else
            {
                // With no rate or an empty pool, the slip's zeropay deposit is cleared, even if an
                // earlier regeneration had set it.
                currentSlip.DepositZeropay = 0;
            }


        }
        #endregion

        #region "Save Invoice"
        /// <summary>
        /// Writes the Invoice row, then one InvoiceItem row per slipItems entry, then each item's
        /// options. Everything runs on one connection in one transaction, so a failure partway
        /// leaves no rows inserted. The error is logged and shown, not thrown.
        /// </summary>
        private void saveInvoice()
        {
            SqlConnection conn = null;
            try
            {
                // Guid.ToString() starts with the eight hex digits of the first group, so this
                // catches Guid.Empty (a slip that was never regenerated) and replaces it. Any
                // other GUID whose first group happens to be zero is replaced as well.
                if (slipGuid.ToString().Substring(0, 8) == "00000000")
                {
                    slipGuid = Guid.NewGuid();
                }

                conn = new System.Data.SqlClient.SqlConnection(connectionString);
                conn.Open();
                // With a local transaction pending on the connection, SqlClient refuses to run a
                // command whose Transaction property is unset. That is why the invoice, item and
                // option commands each set it explicitly.
                var tran = conn.BeginTransaction();

                SqlCommand objCmd = conn.CreateCommand();
                objCmd.Transaction = tran;

                objCmd.CommandText = "insert into Invoice (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge,Amount, "
                    + " DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck, "
                    + " PaymentCredit, Sign, Pieces, RemainPieces, DropDate, DropEmpID, DueDate, Voided, "
                    + " IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, "
                    + " SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, "
                    + " DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, WFPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, WFAmt, InvoiceStatusCode, IntCom1 ,StrCom5,"
                    + " DepositDate, DepositEmp, DepositZeroPay, "
                    + " StrCom4, Surcharge1, Surcharge1Status "
                    + ")  "
                    + " values ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge,@Amount, "
                    + " @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck, "
                    + " @PaymentCredit, @Sign, @Pieces, @RemainPieces, @DropDate, @DropEmpID, @DueDate, @Voided, "
                    + " @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs, "
                    + " @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, "
                    + " @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @WFPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @WFAmt, @InvoiceStatusCode, @IntCom1, @StrCom5, "
                    + " @DepositDate, @DepositEmp, @DepositZeroPay, @StrCom4, @Surcharge1, @Surcharge1Status "
                    + ")";

                // Parameters bind by name, not position, so adding @InvoiceStatusCode before
                // @WFAmt has no effect. Every name in the SQL must get a non-null Value before
                // executing, or SqlClient reports a missing parameter. This is why nullable fields
                // below use ?? "" or DBNull.Value.
                objCmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                objCmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                objCmd.Parameters.Add("@EditVersion", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@FinalVersion", SqlDbType.Bit);
                objCmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                objCmd.Parameters.Add("@Subtotal", SqlDbType.Money);
                objCmd.Parameters.Add("@Upcharge", SqlDbType.Money);
                objCmd.Parameters.Add("@Discount", SqlDbType.Money);
                objCmd.Parameters.Add("@Credit", SqlDbType.Money);
                objCmd.Parameters.Add("@Tax", SqlDbType.Money);
                objCmd.Parameters.Add("@EnvCharge", SqlDbType.Money);
                objCmd.Parameters.Add("@Amount", SqlDbType.Money);
                objCmd.Parameters.Add("@DepositType", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@DepositCash", SqlDbType.Money);
                objCmd.Parameters.Add("@DepositCheck", SqlDbType.Money);
                objCmd.Parameters.Add("@DepositCredit", SqlDbType.Money);
                objCmd.Parameters.Add("@Balance", SqlDbType.Money);
                objCmd.Parameters.Add("@PickupDiscount", SqlDbType.Money);
                objCmd.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@PaymentCash", SqlDbType.Money);
                objCmd.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                objCmd.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                objCmd.Parameters.Add("@Sign", SqlDbType.Bit);
                objCmd.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@DropDate", SqlDbType.DateTime);
                objCmd.Parameters.Add("@DropEmpID", SqlDbType.Int);
                objCmd.Parameters.Add("@DueDate", SqlDbType.DateTime);
                objCmd.Parameters.Add("@Voided", SqlDbType.Bit);
                objCmd.Parameters.Add("@IsHold", SqlDbType.Bit);
                objCmd.Parameters.Add("@IsDelivery", SqlDbType.Bit);
                objCmd.Parameters.Add("@IsCharged", SqlDbType.Bit);
                objCmd.Parameters.Add("@IsBilled", SqlDbType.Bit);
                objCmd.Parameters.Add("@IsQuickDrop", SqlDbType.Bit);
                objCmd.Parameters.Add("@QuickDropPcs", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@InvoiceMemo", SqlDbType.NText);
                objCmd.Parameters.Add("@IsStorage", SqlDbType.Bit);
                objCmd.Parameters.Add("@StorageDueDate", SqlDbType.DateTime);
                objCmd.Parameters.Add("@AccountBalance", SqlDbType.Money);
                objCmd.Parameters.Add("@IsTextService", SqlDbType.Bit);
                objCmd.Parameters.Add("@DCPcs", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@LDPcs", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@ALPcs", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@POPcs", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@OTPcs", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@ShirtPcs", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@WFPcs", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@DCAmt", SqlDbType.Decimal);
                objCmd.Parameters.Add("@LDAmt", SqlDbType.Decimal);
                objCmd.Parameters.Add("@ALAmt", SqlDbType.Decimal);
                objCmd.Parameters.Add("@POAmt", SqlDbType.Decimal);
                objCmd.Parameters.Add("@OTAmt", SqlDbType.Decimal);
                objCmd.Parameters.Add("@ShirtAmt", SqlDbType.Decimal);
                objCmd.Parameters.Add("@InvoiceStatusCode", SqlDbType.SmallInt);
                objCmd.Parameters.Add("@WFAmt", SqlDbType.Decimal);
                objCmd.Parameters.Add("@IntCom1", SqlDbType.Int);
                objCmd.Parameters.Add("@StrCom5", SqlDbType.VarChar, 50);
                objCmd.Parameters.Add("@DepositDate", SqlDbType.DateTime);
                objCmd.Parameters.Add("@DepositEmp", SqlDbType.Int);
                objCmd.Parameters.Add("@DepositZeroPay", SqlDbType.Decimal);
                objCmd.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);
                objCmd.Parameters.Add("@Surcharge1", SqlDbType.Decimal);
                objCmd.Parameters.Add("@Surcharge1Status", SqlDbType.Int);

                // The invoice row is filled from the shared slip field, not from the per-index
                // slips rebuilt by regenerateSlipObject.
                objCmd.Parameters["@ID"].Value = slipGuid;
                objCmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                objCmd.Parameters["@EditVersion"].Value = 0;
                objCmd.Parameters["@FinalVersion"].Value = true;
                objCmd.Parameters["@CustomerID"].Value = Page_customerID;
                objCmd.Parameters["@Subtotal"].Value = slip.Subtotal;
                objCmd.Parameters["@Upcharge"].Value = slip.Upcharge;
                objCmd.Parameters["@Discount"].Value = slip.Discount;
                objCmd.Parameters["@Credit"].Value = slip.Credit;
                objCmd.Parameters["@Tax"].Value = slip.Tax;
                objCmd.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                objCmd.Parameters["@Amount"].Value = slip.Amount;
                objCmd.Parameters["@DepositType"].Value = slip.DepositType;
                objCmd.Parameters["@DepositCash"].Value = slip.DepositCash;
                objCmd.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                objCmd.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                objCmd.Parameters["@Balance"].Value = slip.Balance;
                // A new drop-off starts with no pickup discount and no payment. Its type, cash,
                // check and credit are all zero and the sign flag is false. It is written as edit
                // version 0 and the final version.
                objCmd.Parameters["@PickupDiscount"].Value = 0m;
                objCmd.Parameters["@PaymentType"].Value = 0;
                objCmd.Parameters["@PaymentCash"].Value = 0m;
                objCmd.Parameters["@PaymentCheck"].Value = 0m;
                objCmd.Parameters["@PaymentCredit"].Value = 0m;
                objCmd.Parameters["@Sign"].Value = false;
                objCmd.Parameters["@Pieces"].Value = slip.Pieces;
                // RemainPieces starts equal to Pieces, meaning no piece of the invoice has been
                // picked up yet. Item rows do the same below.
                objCmd.Parameters["@RemainPieces"].Value = slip.Pieces;
                objCmd.Parameters["@DropDate"].Value = DateTime.Now;
                objCmd.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                // The due date comes from makeDueDateTime, which is called again after the commit
                // to record the customer's due date.
                objCmd.Parameters["@DueDate"].Value = makeDueDateTime();
                objCmd.Parameters["@Voided"].Value = false;
                objCmd.Parameters["@IsHold"].Value = false;
                // customer.Delivery is a string and only the exact text "True" marks the invoice
                // as a delivery. "true" or "1" store false.
                objCmd.Parameters["@IsDelivery"].Value = (customer.Delivery == "True");
                objCmd.Parameters["@IsCharged"].Value = false;
                objCmd.Parameters["@IsBilled"].Value = false;
                objCmd.Parameters["@IsQuickDrop"].Value = false;
                objCmd.Parameters["@QuickDropPcs"].Value = 0;
                objCmd.Parameters["@SplitPieces"].Value = 0;
                // A null memo becomes an empty string so that @InvoiceMemo still has a value when
                // the command runs.
                objCmd.Parameters["@InvoiceMemo"].Value = slip.InvoiceMemo ?? "";
                objCmd.Parameters["@IsStorage"].Value = slip.IsStorage;
                objCmd.Parameters["@StorageDueDate"].Value = slip.StorageDueDate;
                objCmd.Parameters["@AccountBalance"].Value = slip.AccountBalance;
                objCmd.Parameters["@IsTextService"].Value = slip.IsTextService;
                objCmd.Parameters["@DCPcs"].Value = slip.DCPcs;
                objCmd.Parameters["@LDPcs"].Value = slip.LDPcs;
                objCmd.Parameters["@ALPcs"].Value = slip.ALPcs;
                objCmd.Parameters["@POPcs"].Value = slip.POPcs;
                objCmd.Parameters["@OTPcs"].Value = slip.OTPcs;
                objCmd.Parameters["@ShirtPcs"].Value = slip.ShirtPcs;
                objCmd.Parameters["@WFPcs"].Value = slip.WFPcs;
                objCmd.Parameters["@DCAmt"].Value = slip.DCAmt;
                objCmd.Parameters["@LDAmt"].Value = slip.LDAmt;
                objCmd.Parameters["@ALAmt"].Value = slip.ALAmt;
                objCmd.Parameters["@POAmt"].Value = slip.POAmt;
                objCmd.Parameters["@OTAmt"].Value = slip.OTAmt;
                objCmd.Parameters["@ShirtAmt"].Value = slip.ShirtAmt;
                objCmd.Parameters["@WFAmt"].Value = slip.WFAmt;
                objCmd.Parameters["@InvoiceStatusCode"].Value = slip.InvoiceStatusCode;
                objCmd.Parameters["@Surcharge1"].Value = slip.Surcharge1;
                objCmd.Parameters["@Surcharge1Status"].Value = slip.Surcharge1Status;

                // The business name is upper-cased before the test, so any casing of "Family Wash"
                // stores the visit count in IntCom1. Every other business stores 0.
                if (BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH"))
                {
                    objCmd.Parameters["@IntCom1"].Value = page_FamilyWashVisitTimes;
                }
                else
                {
                    objCmd.Parameters["@IntCom1"].Value = 0;
                }

                // StrCom5 is declared VarChar(50). Comments under 50 characters are stored whole.
                // Longer ones keep their first 49 characters, so a 50-character comment loses its
                // last character and a 49-character one is kept intact.
                if (txtInvoiceComment.Text.Length < 50)
                {
                    objCmd.Parameters["@StrCom5"].Value = txtInvoiceComment.Text;
                }
                else
                {
                    objCmd.Parameters["@StrCom5"].Value = txtInvoiceComment.Text.ToString().Substring(0, 49);
                }

                // A deposit date and employee are stamped only when cash, check and credit
                // deposits together are above zero. DepositZeropay is not part of this sum, so a
                // slip paid only by zeropay gets NULL in both columns.
                if (slip.DepositCash + slip.DepositCheck + slip.DepositCredit > 0)
                {
                    objCmd.Parameters["@DepositDate"].Value = DateTime.Now;
                    objCmd.Parameters["@DepositEmp"].Value = SettingInfo.EmployeeID;
                }
                else
                {
                    objCmd.Parameters["@DepositDate"].Value = System.DBNull.Value;
                    objCmd.Parameters["@DepositEmp"].Value = System.DBNull.Value;
                }

                objCmd.Parameters["@DepositZeroPay"].Value = slip.DepositZeropay;
                // A quick-drop press overrides the invoice type and stores "Q" in StrCom4.
                // Otherwise the slip's own InvoiceType() value is stored.
                if (bPressedQuickDrop == true)
                {
                    objCmd.Parameters["@StrCom4"].Value = "Q";
                }
                else
                {
                    objCmd.Parameters["@StrCom4"].Value = slip.InvoiceType();
                }

                // The invoice row is written first. Each item row written after it carries
                // slipGuid in InvoiceID and the same Page_invoiceNo, which ties the items to this
                // invoice.
                objCmd.ExecuteNonQuery();

                // Items come from the shared slipItems list. Each item builds a new command and
                // parameter set, all bound to the same transaction.
                foreach (SlipItem item in slipItems)
                {
                    SqlCommand objCmd2 = conn.CreateCommand();
                    objCmd2.Transaction = tran;

                    // The SQL uses @Envcharge while the parameter is added as @EnvCharge. SQL
                    // Server matches parameter names without regard to case, so the two still
                    // bind.
                    objCmd2.CommandText = "insert into InvoiceItem ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, "
                        + " CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, "
                        + " Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Upcharge, Tax, EnvCharge, FinalPrice, "
                        + " Payment, "
                        + " PickupEmpID, CreateDate, "
                        + " CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active)  "
                        + " values ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo,"
                        + " @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, "
                        + " @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Upcharge, @Tax, @Envcharge, @FinalPrice,"
                        + " @Payment, "
                        + " @PickupEmpID, @CreateDate, "
                        + " @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active "
                        + " )";

                    objCmd2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    objCmd2.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    objCmd2.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    objCmd2.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    objCmd2.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    objCmd2.Parameters.Add("@CategoryID", SqlDbType.Int);
                    objCmd2.Parameters.Add("@ItemID", SqlDbType.Int);
                    objCmd2.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    objCmd2.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    objCmd2.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    objCmd2.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    objCmd2.Parameters.Add("@Subtotal", SqlDbType.Money);
                    objCmd2.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    objCmd2.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    objCmd2.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    objCmd2.Parameters.Add("@Discount", SqlDbType.Money);
                    objCmd2.Parameters.Add("@Upcharge", SqlDbType.Money);
                    objCmd2.Parameters.Add("@Tax", SqlDbType.Money);
                    objCmd2.Parameters.Add("@EnvCharge", SqlDbType.Money);
                    objCmd2.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    objCmd2.Parameters.Add("@Payment", SqlDbType.Money);
                    objCmd2.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    objCmd2.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    objCmd2.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    objCmd2.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    objCmd2.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    objCmd2.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    objCmd2.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    objCmd2.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    objCmd2.Parameters.Add("@WorkCode", SqlDbType.Int);
                    objCmd2.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    objCmd2.Parameters.Add("@Active", SqlDbType.Bit);

                    objCmd2.Parameters["@ID"].Value = item.ID;
                    // Every item row points to the invoice through slipGuid, and the item's own ID
                    // comes from item.ID.
                    objCmd2.Parameters["@InvoiceID"].Value = slipGuid;
                    objCmd2.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    objCmd2.Parameters["@SerialNo"].Value = item.SerialNo;
                    objCmd2.Parameters["@SerialRefNo"].Value = item.SerialRefNo;
                    objCmd2.Parameters["@CategoryID"].Value = item.GroupID;
                    objCmd2.Parameters["@ItemID"].Value = item.ItemID;
                    objCmd2.Parameters["@ItemDescription"].Value = item.ItemDescription;
                    objCmd2.Parameters["@ItemCode"].Value = item.ItemCode;
                    objCmd2.Parameters["@Quantity"].Value = item.Quantity;
                    objCmd2.Parameters["@Pieces"].Value = item.Pieces;
                    objCmd2.Parameters["@Subtotal"].Value = item.Subtotal;

                    objCmd2.Parameters["@SubtotalButAL"].Value = item.SubtotalButAL;
                    objCmd2.Parameters["@SubtotalAL"].Value = item.SubtotalAL;
                    objCmd2.Parameters["@ALCode"].Value = item.ALCode;
                    objCmd2.Parameters["@Discount"].Value = item.Discount;
                    objCmd2.Parameters["@Upcharge"].Value = item.Upcharge;
                    objCmd2.Parameters["@Tax"].Value = item.Tax;
                    objCmd2.Parameters["@EnvCharge"].Value = item.Env;
                    objCmd2.Parameters["@FinalPrice"].Value = item.FinalPrice;

                    objCmd2.Parameters["@Payment"].Value = item.Payment;
                    // Item rows are written with PickupEmpID -1, the current time as CreateDate,
                    // and the logged-in employee as CreateEmpID.
                    objCmd2.Parameters["@PickupEmpID"].Value = -1;
                    objCmd2.Parameters["@CreateDate"].Value = DateTime.Now;
                    objCmd2.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;

                    // Both branches store the item comment, with null turned into an empty string.
                    // VarChar(50) limits the column length.
                    if (item.ItemDescription.ToUpper().Contains("LBS"))
                    {
                        objCmd2.Parameters["@Comment"].Value = item.Comment ?? "";
                    }
                    else
                    {
                        objCmd2.Parameters["@Comment"].Value = item.Comment ?? "";
                    }
                    // The item's remaining pieces start at its full piece count, in line with
                    // RemainPieces on the invoice row.
                    objCmd2.Parameters["@RemainPieces"].Value = item.Pieces;
                    objCmd2.Parameters["@IsFuturePrice"].Value = item.IsFuturePrice;
                    objCmd2.Parameters["@IsPictureTaken"].Value = item.IsPictureTaken;
                    objCmd2.Parameters["@IsSplit"].Value = item.IsSplit;
                    objCmd2.Parameters["@WorkCode"].Value = item.WorkCode;
                    objCmd2.Parameters["@bIndex"].Value = item.intButtonIndex;
                    objCmd2.Parameters["@Active"].Value = true;

                    objCmd2.ExecuteNonQuery();

                    // Options are written right after their parent item, inside the same
                    // transaction. listSlipItemOptions must not be null, because Count is read
                    // before the loop.
                    if (item.listSlipItemOptions.Count > 0)
                    {
                        foreach (SlipItemOption option in item.listSlipItemOptions)
                        {
                            SqlCommand objCmd3 = conn.CreateCommand();
                            objCmd3.Transaction = tran;

                            // Each option becomes one InvoiceItemDetails row, always written with
                            // Active = true.
                            objCmd3.CommandText = "insert into InvoiceItemDetails ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ,Description ,Quantity ,Comment, "
                                + " Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active)  "
                                + " values ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment, "
                                + " @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active " +
                                " )";

                            objCmd3.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            objCmd3.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                            objCmd3.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            objCmd3.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            objCmd3.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            objCmd3.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            objCmd3.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            objCmd3.Parameters.Add("@Subtotal", SqlDbType.Money);
                            objCmd3.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            objCmd3.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            objCmd3.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            objCmd3.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            objCmd3.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            objCmd3.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            objCmd3.Parameters.Add("@Active", SqlDbType.Bit);

                            // The link to the parent item comes from the option's own
                            // InvoiceItemID, not from item.ID. The parent's serial number is also
                            // stored as ItemSerialNo.
                            objCmd3.Parameters["@InvoiceItemID"].Value = option.InvoiceItemID;
                            objCmd3.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            objCmd3.Parameters["@ItemSerialNo"].Value = item.SerialNo;
                            objCmd3.Parameters["@ItemOptionID"].Value = option.ItemOptionID;
                            objCmd3.Parameters["@Description"].Value = option.Description;
                            objCmd3.Parameters["@Quantity"].Value = option.Quantity;
                            objCmd3.Parameters["@Comment"].Value = option.Comment;
                            objCmd3.Parameters["@Subtotal"].Value = option.Subtotal;
                            objCmd3.Parameters["@IsStarch"].Value = option.IsStarch;
                            objCmd3.Parameters["@IsAlteration"].Value = option.IsAlteration;
                            // Option rows keep the CreateDate already held on the option, while
                            // item rows use the save time. CreateEmpID is still the current
                            // employee.
                            objCmd3.Parameters["@CreateDate"].Value = option.CreateDate;
                            objCmd3.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            objCmd3.Parameters["@IsFuturePrice"].Value = option.isFuturePrice;
                            objCmd3.Parameters["@Pieces"].Value = option.Pieces;
                            objCmd3.Parameters["@Active"].Value = true;

                            objCmd3.ExecuteNonQuery();
                        }
                    }
                }

                // Committing makes the invoice, item and option rows permanent together. Any
                // exception before this point skips the commit and the two global assignments
                // below.
                tran.Commit();
                conn.Close();

                // The previous customer and due date are recorded only after a successful commit.
                // makeDueDateTime is called again here rather than reusing the value written to
                // the invoice.
                GlobalValue.PreviousCustomerID = customer.ID;
                GlobalValue.previousCustomerDueDate = makeDueDateTime();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
            finally
            {
                // Runs on both success and failure. conn stays null only if constructing the
                // connection threw, in which case there is nothing to dispose.
                if (conn != null) conn.Dispose();
            }
        }
        #endregion

        #region "Update Customer Credit"
        /// <summary>
        /// Records the customer's use of credit on this invoice and lowers the stored balance. It
        /// adds a Credit ledger row, then overwrites Customer.Credit, using two separate statements
        /// on one connection.
        /// </summary>
        private void updateCredit()
        {
            try
            {
                SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionString);
                conn.Open();
                SqlCommand objCmd = conn.CreateCommand();
                // The ledger row stores the balance before this use as Amount, the slip's Credit
                // as Used, and the difference as Balance. For example, customer credit 20 and slip
                // credit 5 give Amount 20, Used 5 and Balance 15. StrCom1 holds the invoice
                // number.
                objCmd.CommandText = "insert into Credit ( CustomerID, Amount, Used, Balance, Reason, CreatedDate, EmpID, Type, StrCom1 ) "
                    + " values (@CustomerID, @Amount, @Used, @Balance, @Reason, @CreatedDate, @EmpID, @Type, @StrCom1 ) ";
                objCmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                objCmd.Parameters.Add("@Amount", SqlDbType.Money);
                objCmd.Parameters.Add("@Used", SqlDbType.Money);
                objCmd.Parameters.Add("@Balance", SqlDbType.Money);
                objCmd.Parameters.Add("@Reason", SqlDbType.VarChar, 50);
                objCmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime);
                objCmd.Parameters.Add("@EmpID", SqlDbType.Int);
                objCmd.Parameters.Add("@Type", SqlDbType.Int);
                objCmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 40);

                objCmd.Parameters["@CustomerID"].Value = Page_customerID;
                // customer.Credit goes to a Money parameter here and through Convert.ToDecimal
                // below. Its value must convert to a decimal, or Convert.ToDecimal throws and the
                // catch block reports it.
                objCmd.Parameters["@Amount"].Value = customer.Credit;
                objCmd.Parameters["@Used"].Value = slip.Credit;
                objCmd.Parameters["@Balance"].Value = Convert.ToDecimal(customer.Credit) - slip.Credit;
                objCmd.Parameters["@Reason"].Value = "Used in prepay";
                objCmd.Parameters["@CreatedDate"].Value = DateTime.Now;
                objCmd.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;
                objCmd.Parameters["@Type"].Value = 10; //used
                objCmd.Parameters["@StrCom1"].Value = Page_invoiceNo;
                objCmd.ExecuteNonQuery();

                // The same command object is reused, so the insert's parameters stay in its
                // collection beside @Credit and @CustID. The new names must not clash with the
                // earlier ones.
                objCmd.CommandText = "Update Customer set Credit=@Credit Where ID = @CustID ";
                objCmd.Parameters.Add("@Credit", SqlDbType.Money);
                objCmd.Parameters.Add("@CustID", SqlDbType.Int);
                // The new customer credit is the same difference written to the ledger's Balance
                // column: 20 - 5 = 15 in the example above.
                objCmd.Parameters["@Credit"].Value = Convert.ToDecimal(customer.Credit) - slip.Credit;
                objCmd.Parameters["@CustID"].Value = Page_customerID;
                objCmd.ExecuteNonQuery();

                conn.Close();
            }
            catch (Exception ex)
            {
                // A failure is logged to file and shown to the user. Nothing is rethrown, so the
                // caller carries on as if the update ran.
                GlobalModules.writeMessageToFile("updateCredit() : " + ex.Message.ToString());
                MessageBox.Show("updateCredit() : " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
