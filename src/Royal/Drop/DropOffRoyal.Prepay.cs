/*
 * Handles the prepay panel of the drop-off screen, where a ticket's amount due is split across
 * cash, card, check and store credit and then recorded. The tender buttons fill their box with
 * whatever is still unpaid. txtPrepay_SelectionChanged recomputes the card surcharge (decZeropay),
 * the amount due, the prepaid total and the balance from the four boxes. Card tenders go to a
 * POSLink terminal on two background threads: Run1 runs the transaction and prints receipts, while
 * Run2 polls the terminal's status until Run1 aborts it. Non-card payments are spread over
 * slipItems, written to the Income table and followed by a drawer kick and a print. The file also
 * holds the Redo and Kids row repricing actions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Management;
using System.Drawing.Printing;
using POSLink;
using MainModule.Common;
using MainModule.Model;
namespace MainModule.Royal.Drop
{
    public partial class DropOffRoyal : UserControl
    {
        #region --- OLD Credit ---

        /// <summary>
        /// Old OK handler for the prepay panel. With card integration on and a card amount entered,
        /// it only starts the terminal sale; the result arrives later in Run1. Otherwise it books
        /// the payment at once: it reads the three tender boxes, refuses underpayment, spreads the
        /// due amount over the slip items, saves an Income row, opens the drawer and triggers the
        /// print button. In both paths it clears lblInputCount at the end.
        /// </summary>
        private void btnPPOK_Click_OLD(object sender, RoutedEventArgs e) {

            if (decPrepayCard > 0 && MainModule.Common.SettingInfo.CCIntegration == "1")
            {
                // Marks a card sale as in progress; Run1 clears it only after an approved
                // response.
                Page_CardProcessing = true;
                // Builds the connection settings and assigns them to pg before the request and the
                // threads below use pg.
                SP30_Payment_Request();

                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
                waitform_sample1.Info0.Text = "POSLink Is Processing, Please Wait";

                CommSetting cs = new CommSetting();

                POSLink.PaymentRequest request = new POSLink.PaymentRequest();
                request.TenderType = (int)POSLink.EDCType.CREDIT;
                request.TransType = (int)POSLink.TransType.SALE;

                string amt;
                amt = decPrepayCard.ToString();

                // The amount goes out in cents without a decimal point, e.g. 12.50 becomes the
                // double 12.5, times 100 gives "1250". Decimal.ToString never yields an empty
                // string, so in practice the conversion branch is the one that runs.
                if (amt == "") 
                    request.Amount = "";
                else
                    amt = Convert.ToString((Convert.ToDouble(amt) * 100));
                request.Amount = amt;      // Omit amount period "xxxxx"

                request.OrigRefNum = "";
                request.InvNum = "";
                request.UserID = "";
                request.PassWord = "";
                request.ClerkID = "";
                request.ServerID = "";

                // All optional request fields are sent as empty strings; only tender, transaction
                // type, amount and ECRRefNum carry values.
                request.ECRRefNum = "1";
                request.PONum = "";
                request.Street = "";
                request.Zip = "";
                request.CssPath = "";
                request.ExtData = "";
                request.AuthCode = "";

                RawPrinterHelper.WakeUpPrinter(PrinterName, RawPrinterHelper.escClear);
                waitform_sample1.Show();

                // The request must be on pg before Run1 calls pg.ProcessTrans.
                pg.PaymentRequest = request;

                // Run1 blocks on the terminal transaction, so it runs off the UI thread as a
                // background thread that won't keep the process alive.
                Thread trd1 = new Thread(Run1);
                trd1.IsBackground = true;
                trd1.Start();

                // process2 is kept in a field because Run1 aborts it to end Run2's endless
                // status-polling loop.
                ThreadStart start2 = new ThreadStart(Run2);
                process2 = new Thread(start2);
                process2.IsBackground = true;
                process2.Start();
            }
            else
            {
                // Pushes the prepay panel out of view with a large top margin and hides it;
                // SelectPrepay brings it back with a negative margin.
                grdPrePay.Margin = new Thickness(223, 770, 0, -470);
                grdPrePay.Visibility = System.Windows.Visibility.Hidden;

                Page_Cash   = (txtCash.Text   == "" ? 0 : Convert.ToDecimal(txtCash.Text));
                Page_Card   = (txtCard.Text   == "" ? 0 : Convert.ToDecimal(txtCard.Text));
                Page_Check  = (txtCheck.Text  == "" ? 0 : Convert.ToDecimal(txtCheck.Text));

                // lblAmtDue holds text such as "$50.60"; Substring(1) drops the leading "$" before
                // parsing.
                decimal decDueAmt         = (lblAmtDue.Content  == "" ? 0 : Convert.ToDecimal(lblAmtDue.Content.ToString().Substring(1)));
                decimal decInputPayment   = Page_Cash + Page_Check + Page_Card;
                // Change owed; e.g. due 50.00 with 60.00 cash gives 10.00. It is later subtracted
                // from the cash figure so only the kept cash is recorded.
                decimal decPaidChange     = decInputPayment - decDueAmt;

                // Underpayment aborts before any slip or database change, so the panel stays
                // hidden but nothing is saved.
                if (decDueAmt > decInputPayment)
                {
                    dlgOK mbox = new dlgOK();
                    mbox.StrInformation = "Payment can't be less than the Amount Due!";
                    mbox.ShowDialog();
                    return;
                }
                try
                {
                    // decDepdown is the amount still to allocate, consumed item by item in
                    // slipItems order.
                    decimal decDepdown = decDueAmt;

                    slip.DepositType = getPayType();
                    // Deposits accumulate on the slip; cash is recorded net of change, e.g. 60
                    // cash on a 50 due adds 50.
                    slip.DepositCash = slip.DepositCash + Page_Cash - decPaidChange;
                    slip.DepositCredit = slip.DepositCredit + Page_Card;
                    slip.DepositCheck = slip.DepositCheck + Page_Check;

                    // Each item in turn is paid off while the remainder covers its open amount
                    // (FinalPrice − Payment). The first item it can't cover has its Payment set to
                    // the remainder, and every later item is set to 0. Example: due 30, open
                    // amounts 20 and 15: the first item gets paid in full with 10 left, the second
                    // gets Payment 10.
                    foreach (SlipItem iSlipItems in slipItems)
                    {
                        if (decDepdown >= iSlipItems.FinalPrice-iSlipItems.Payment)
                        {
                            decDepdown -= iSlipItems.FinalPrice - iSlipItems.Payment;
                            iSlipItems.Payment = iSlipItems.FinalPrice;
                        }
                        else
                        {
                            iSlipItems.Payment = decDepdown;
                            decDepdown = 0;
                        }
                    }
                    // Balance is zeroed outright because the underpayment check above guarantees
                    // the due amount was covered.
                    slip.Balance = 0;

                    // A new invoice number is taken here and used as the key of the Income row.
                    Page_invoiceNo = getInvoiceNo();

                    // Kinds 1 records this as a drop-off payment; cash is passed net of change,
                    // matching the slip.
                    saveDepositToIncomTB(decDueAmt, Page_invoiceNo, slip.DepositType, Page_Cash - decPaidChange, Page_Card, Page_Check, 1);

                    //---- Drawer Open ----------
                    string drawerPrinter = MainModule.Common.SettingInfo.InvoicePrinterName;
                    // Sends the drawer-kick escape sequence through the invoice printer, which
                    // drives the cash drawer.
                    string rpString      = RawPrinterHelper.escDrawer;
                    RawPrinterHelper.PrintString(drawerPrinter, rpString);
                    // Raising the Click event runs btnPrint's handler as if the user had pressed
                    // it.
                    btnPrint.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
                catch (Exception ex)
                {
                    // Any failure in booking, saving or printing is only shown in a message box;
                    // slip changes made before the failure stay in memory.
                    MessageBox.Show(" r - pickup - Pay_Clicked - " + ex.ToString());
                }
            }
            lblInputCount.Content = "";
        }

        #endregion

        #region // old codes

        /// <summary>
        /// Moves the PaidDate of every Income row for the invoice to a fixed early date, leaving
        /// the rows in place. Errors are caught and shown with the saveDepositToIncomTB label.
        /// </summary>
        private void voidPreviousPrepayHistoryFromIncome(int parInvoiceNo)
        {
            try
            {

                SqlConnection Con = new SqlConnection(connectionString);
                Con.Open();
                SqlCommand cmd = Con.CreateCommand();
                cmd.CommandText = "update Income Set PaidDate = '1/1/1980' Where InvoiceNo = @InvoiceNo";
                // The invoice number is stored as text, so the int is converted to match the
                // VarChar column.
                cmd.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50).Value = parInvoiceNo.ToString();
                cmd.ExecuteNonQuery();
                Con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("Drop-Off : saveDepositToIncomTB() " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Inserts one Income row per call, with its own connection opened and closed inside.
        /// parAmount is the gross due; the card surcharge in decZeropay is split off into its own
        /// column. Exceptions are logged to file and shown, and not rethrown, so callers continue
        /// as if the insert succeeded.
        /// </summary>
        private void saveDepositToIncomTB(decimal parAmount, int parInvoice, int parPayType, decimal parCash, decimal parCard, decimal parCheck, int parKinds)
        {
            try
            {

                SqlConnection Con = new SqlConnection(connectionString);
                Con.Open();
                SqlCommand cmd = Con.CreateCommand();
                cmd.CommandText = "insert into Income " +
                                "( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType, ExtraInfo, StationNo, Zeropay )" +
                                "  values ( @InvoiceNo, @Amount, @PayCash, @PayCheck, @PayCreditCard, @PaidDate, @EmpID, @Kinds, @PayType, @ExtraInfo, @StationNo, @Zeropay  )";

                
                
                // Parameters are declared with types first and filled by name below; the sizes cap
                // InvoiceNo at 50, ExtraInfo at 20 and StationNo at 5 characters.
                cmd.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@Amount", SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCash", SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCheck", SqlDbType.Decimal);
                cmd.Parameters.Add("@PayCreditCard", SqlDbType.Decimal);
                cmd.Parameters.Add("@PaidDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@EmpID", SqlDbType.Int);
                cmd.Parameters.Add("@Kinds", SqlDbType.SmallInt);
                cmd.Parameters.Add("@PayType", SqlDbType.SmallInt);
                cmd.Parameters.Add("@ExtraInfo", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@StationNo", SqlDbType.VarChar, 5);
                cmd.Parameters.Add("@Zeropay", SqlDbType.Decimal);


                cmd.Parameters["@InvoiceNo"].Value = parInvoice.ToString();
                // With integration on and a surcharge present, Amount excludes it, e.g. due 50.60
                // with 0.60 surcharge stores Amount 50.00 and Zeropay 0.60.
                if (MainModule.Common.SettingInfo.CCIntegration == "1" && decZeropay > 0)
                {
                    cmd.Parameters["@Amount"].Value = parAmount - decZeropay;
                }
                else 
                {
                    cmd.Parameters["@Amount"].Value = parAmount;
                }
                cmd.Parameters["@PayCash"].Value = parCash;
                cmd.Parameters["@payCreditCard"].Value = parCard;
                cmd.Parameters["@payCheck"].Value = parCheck;
                // PaidDate is the local clock at insert time, not a value passed in.
                cmd.Parameters["@PaidDate"].Value = DateTime.Now;
                cmd.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;

                if (parKinds == 1) // Drop Off
                {
                    cmd.Parameters["@Kinds"].Value = 1;
                }
                else if (parKinds == 2) //PickUp
                {
                    cmd.Parameters["@Kinds"].Value = 2; // 2 = pickup
                }
                cmd.Parameters["@PayType"].Value = parPayType;

                // Wash-and-fold tickets are tagged "WF" in ExtraInfo; all others get an empty
                // string.
                if (Page_boWashFold)
                    cmd.Parameters["@ExtraInfo"].Value = "WF";
                else
                    cmd.Parameters["@ExtraInfo"].Value = "";

                // StationNo records which machine wrote the row, taken from the local settings.
                cmd.Parameters["@StationNo"].Value = MainModule.Common.localSettingInfo.machineID;
                cmd.Parameters["@Zeropay"].Value = decZeropay;

                cmd.ExecuteNonQuery();
                Con.Close();
            }
            catch (Exception e)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : saveDepositToIncomTB() " + e.Message.ToString());
                MessageBox.Show("Drop-Off : saveDepositToIncomTB() " + e.Message.ToString());
            }
        }


        /// <summary>
        /// Encodes the mix of nonzero tenders as one code: 1 cash, 2 card, 3 check, 4 cash+card, 5
        /// cash+check, 6 card+check, 7 all three. With no positive tender it returns 0. Example:
        /// cash 30, card 20, check 0 gives 4.
        /// </summary>
        private int getPayType()
        {
            int intPayType = 0;
            if (Page_Cash > 0)
            {
                if (Page_Card > 0)
                {
                    if (Page_Check > 0)
                    {
                        intPayType = 7;
                    }
                    else
                    {
                        intPayType = 4;
                    }
                }
                else if (Page_Card == 0)
                {
                    if (Page_Check > 0)
                    {
                        intPayType = 5;
                    }
                    else
                    {
                        intPayType = 1;
                    }
                }
            }
            else if (Page_Card > 0)
            {
                if (Page_Check > 0)
                {
                    intPayType = 6;
                }
                else
                {
                    intPayType = 2;
                }
            }
            else if (Page_Check > 0)
            {
                intPayType = 3;
            }
            return intPayType;
        }

        #endregion

        #region // PrePay Section

        /// <summary>
        /// Unchecks all four tender toggles and clears their amount boxes, so the next tender click
        /// starts from the full due amount.
        /// </summary>
        private void resetPrepayButtons()
        {
            btnCash.IsChecked = false;
            btnCheck.IsChecked = false;
            btnCard.IsChecked = false;
            btnCredit.IsChecked = false;
            txtCash.Text = "";
            txtCard.Text = "";
            txtCheck.Text = "";
            txtCredit.Text = "";
        }

        /// <summary>
        /// Snapshots the current prepaid amount and pay type into temp fields before the panel
        /// opens. It then loads the card surcharge rate, shows the prepay panel and hides the
        /// wash-and-fold panel.
        /// </summary>
        private void btnPrepay_Click(object sender, RoutedEventArgs e)
        {
            #region // Get Zero Pay 

            decTempPrepaidAmount = Page_PrepaidAmount;
            intTempPrepaidType = Page_PrepaidPayType;

            // The option may carry a "$", e.g. "$3" becomes 3; an empty option means no surcharge.
            if (MainModule.Common.Options.ZeroPayRate != "")
            {
                _zeropayRate = Convert.ToDecimal(MainModule.Common.Options.ZeroPayRate.Replace("$", ""));
            }
            else
            {
                _zeropayRate = 0;
            }

            #endregion

            // The wash-and-fold grid is moved off-screen by margin as well as hidden, the same way
            // grdPrePay is hidden.
            SelectPrepay();
            grdWF.Margin = new Thickness(395, 1040, 0, -544);
            grdWF.Visibility = System.Windows.Visibility.Hidden;
            btnCancel.IsEnabled = true;
        }

        /// <summary>
        /// Shows the prepay panel and seeds its labels from the main screen's total, deposit and
        /// final labels. Print and due-date are disabled while it is open.
        /// </summary>
        private void SelectPrepay()
        {
            grdPrePay.Margin = new Thickness(223, -380, 0, 0);
            grdPrePay.Visibility = System.Windows.Visibility.Visible;

            btnPrint.IsEnabled = false;
            btnDueDate.IsEnabled = false;

            Page_NumberPadForWHAT = SW_SHOWDEFAULT;
            lblInputCount.Content = "";

            btnP.IsEnabled = true;

            // Amount due starts as the plain total; txtPrepay_SelectionChanged later adds the
            // surcharge to it.
            lblAmtDue.Content = lblTotal.Content;
            lblPrepaid.Content = lblDeposit.Content;
            lblBalance.Content = lblFinal.Content;
            // txtCurrentCredit shows the customer's available credit, which btnCredit_Click and
            // txtPrepay_SelectionChanged draw down.
            txtCurrentCredit.Text = customer.Credit;

        }


        /// <summary>
        /// Older cash fill: due minus the other three tenders, with no surcharge or earlier
        /// prepayment taken off.
        /// </summary>
        private void btnCash_Click_OLD(object sender, RoutedEventArgs e)
        {
            if (btnCash.IsChecked == false)
            {
                txtCash.Text = "";
                return;
            }
            // 11 is the number-pad target code for the cash box, the same code
            // txtCash_PreviewMouseDown sets.
            Page_NumberPadForWHAT = 11;
            lblInputCount.Content = "";


            decPrepayCard = (txtCard.Text == "" ? 0 : Convert.ToDecimal(txtCard.Text));
            decPrepayCheck = (txtCheck.Text == "" ? 0 : Convert.ToDecimal(txtCheck.Text));
            decPrepayCredit = (txtCredit.Text == "" ? 0 : Convert.ToDecimal(txtCredit.Text));
            decPrepayCash = (Convert.ToDecimal(lblAmtDue.Content.ToString().Substring(1)) - decPrepayCard - decPrepayCheck - decPrepayCredit);

            txtCash.Text = decPrepayCash.ToString("0.00", CultureInfo.InvariantCulture);
            txtCash.SelectAll();
            txtCash.Focus();
        }
        /// <summary>
        /// Unchecking clears the box. Checking fills it with the unpaid rest: due minus card,
        /// check, credit, surcharge and the earlier prepaid amount. Example: due 50.60, card 20,
        /// surcharge 0.60, prepaid 10 gives 20.00.
        /// </summary>
        private void btnCash_Click(object sender, RoutedEventArgs e)
        {
            if (btnCash.IsChecked == false)
            {
                txtCash.Text = "";
                return;
            }
            Page_NumberPadForWHAT = 11;
            lblInputCount.Content = "";


            decPrepayCard = (txtCard.Text == "" ? 0 : Convert.ToDecimal(txtCard.Text));
            decPrepayCheck = (txtCheck.Text == "" ? 0 : Convert.ToDecimal(txtCheck.Text));
            decPrepayCredit = (txtCredit.Text == "" ? 0 : Convert.ToDecimal(txtCredit.Text));
            // The "$" is removed by Replace, unlike the Substring(1) used elsewhere, so a label
            // without the sign still parses.
            decPrepayCash = (Convert.ToDecimal(lblAmtDue.Content.ToString().Replace("$", "")) - decPrepayCard - decPrepayCheck - decPrepayCredit - decZeropay - Page_PrepaidAmount);

            // Invariant culture keeps "." as the decimal separator so Convert.ToDecimal on the box
            // reads it back.
            txtCash.Text = decPrepayCash.ToString("0.00", CultureInfo.InvariantCulture);
            // Selecting the text lets the next typed or keypad value replace the suggested amount.
            txtCash.SelectAll();
            txtCash.Focus();
        }
        /// <summary>
        /// Fills the card box with due minus cash, check and credit. Unlike the cash and check
        /// fills, it subtracts neither the surcharge nor the earlier prepaid amount.
        /// </summary>
        private void btnCard_Click(object sender, RoutedEventArgs e)
        {
            if (btnCard.IsChecked == false)
            {
                txtCard.Text = "";
                return;
            }
            Page_NumberPadForWHAT = 12;
            lblInputCount.Content = "";


            decPrepayCash = (txtCash.Text == "" ? 0 : Convert.ToDecimal(txtCash.Text));
            decPrepayCheck = (txtCheck.Text == "" ? 0 : Convert.ToDecimal(txtCheck.Text));
            decPrepayCredit = (txtCredit.Text == "" ? 0 : Convert.ToDecimal(txtCredit.Text));
            decPrepayCard = (Convert.ToDecimal(lblAmtDue.Content.ToString().Replace("$", "")) - decPrepayCash - decPrepayCheck - decPrepayCredit);

            txtCard.Text = decPrepayCard.ToString("0.00", CultureInfo.InvariantCulture);
            txtCard.SelectAll();
            txtCard.Focus();
        }

        /// <summary>
        /// Fills the check box with due minus cash, card, surcharge and credit; the earlier prepaid
        /// amount is not subtracted here.
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            if (btnCheck.IsChecked == false)
            {
                txtCheck.Text = "";
                return;
            }
            Page_NumberPadForWHAT = 13;
            lblInputCount.Content = "";


            decPrepayCash = (txtCash.Text == "" ? 0 : Convert.ToDecimal(txtCash.Text));
            decPrepayCard = (txtCard.Text == "" ? 0 : Convert.ToDecimal(txtCard.Text));
            decPrepayCredit = (txtCredit.Text == "" ? 0 : Convert.ToDecimal(txtCredit.Text));
						decPrepayCheck = (Convert.ToDecimal(lblAmtDue.Content.ToString().Replace("$","")) - decPrepayCash - decPrepayCard - decZeropay - decPrepayCredit);

            txtCheck.Text = decPrepayCheck.ToString("0.00", CultureInfo.InvariantCulture);
            txtCheck.SelectAll();
            txtCheck.Focus();
        }

        /// <summary>
        /// Applies store credit up to the customer's balance in Page_CustomerCredit. Unchecking
        /// clears the box and reloads the balance from txtCurrentCredit.
        /// </summary>
        private void btnCredit_Click(object sender, RoutedEventArgs e)
        {
            if (btnCredit.IsChecked == false)
            {
                txtCredit.Text = "";
                Page_CustomerCredit = Convert.ToDecimal(txtCurrentCredit.Text.ToString());
                return;
            }
            Page_NumberPadForWHAT = 14;
            lblInputCount.Content = "";

            decPrepayCash = (txtCash.Text == "" ? 0 : Convert.ToDecimal(txtCash.Text));
            decPrepayCard = (txtCard.Text == "" ? 0 : Convert.ToDecimal(txtCard.Text));
            decPrepayCheck = (txtCheck.Text == "" ? 0 : Convert.ToDecimal(txtCheck.Text));
            // The credit wanted is the unpaid rest after the other tenders and the surcharge.
            decPrepayCredit = (Convert.ToDecimal(lblAmtDue.Content.ToString().Replace("$", "")) - decPrepayCash - decPrepayCard - decZeropay - decPrepayCheck);

            // If the rest fits, it is applied in full and deducted, e.g. balance 20 and rest 15
            // leaves 5. Otherwise the whole balance is applied, e.g. balance 20 and rest 35
            // applies 20 and leaves 0.
            if (decPrepayCredit <= Page_CustomerCredit)
            {
                txtCredit.Text = decPrepayCredit.ToString("0.00", CultureInfo.InvariantCulture);
                txtCredit.SelectAll();
                txtCredit.Focus();
                Page_CustomerCredit = Page_CustomerCredit - decPrepayCredit;
                txtCurrentCredit.Text = Page_CustomerCredit.ToString("0.00", CultureInfo.InvariantCulture);
            }
            else
            {
                txtCredit.Text = txtCurrentCredit.Text;
                txtCredit.SelectAll();
                txtCredit.Focus();
                Page_CustomerCredit = 0;
                txtCurrentCredit.Text = "0.00";
            }
        }

        private void getCreditFromDB()
        {

        }

        private void txtCash_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Recalculates the panel whenever a tender box changes. The surcharge is taken from the
        /// card amount, amount due becomes total plus surcharge, and prepaid and balance are
        /// refreshed. Parse failures, such as non-numeric box text, are logged and shown rather
        /// than thrown.
        /// </summary>
        private void txtPrepay_SelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                decimal decZeropayRate = Convert.ToDecimal(lblZeropay.Content.ToString().Replace("$", ""));
                // A customer with no positive credit has the credit box forced to 0, so no credit
                // can be applied.
                if (Convert.ToDecimal(customer.Credit) <= 0)
                { txtCredit.Text = "0"; }

                decPrepayCash = (txtCash.Text == "" ? 0 : Convert.ToDecimal(txtCash.Text));
                decPrepayCard = (txtCard.Text == "" ? 0 : Convert.ToDecimal(txtCard.Text));
                decPrepayCheck = (txtCheck.Text == "" ? 0 : Convert.ToDecimal(txtCheck.Text));
                decPrepayCredit = (txtCredit.Text == "" ? 0 : Convert.ToDecimal(txtCredit.Text));

                #region  // Zero Pay 

                // Rate 3 becomes 0.03; card 20.00 gives a surcharge of 0.60, rounded to cents with
                // halves away from zero.
                if (_zeropayRate != 0)
                {
                    decimal decZeropayRateVal = _zeropayRate * 0.01M; // 2:0.02 , 3:0.03  
                    // A negative rate skips this assignment, so decZeropay keeps its previous
                    // value.
                    if (decZeropayRateVal > 0)
                    {
                        decZeropay = Math.Round(decPrepayCard * decZeropayRateVal, 2, MidpointRounding.AwayFromZero);
                    }
                }
                else
                {
                    decZeropay = 0;
                }
                #endregion

                // Amount due is always rebuilt from lblTotal, so repeated recalculation doesn't
                // stack the surcharge.
                lblAmtDue.Content = "$" + (Convert.ToDecimal(lblTotal.Content.ToString().Replace("$", "")) + decZeropay).ToString("0.00", CultureInfo.InvariantCulture);




                // The surcharge counts on both sides: it raises the due amount and is added to the
                // paid sum. Example: total 50, cash 30, card 20 at 3% gives due 50.60, sum 50.60
                // and balance 0 with no earlier prepayment.
                decimal decSum = decPrepayCash + decPrepayCard + decPrepayCheck + decPrepayCredit + decZeropay;
                decimal decBalance = Convert.ToDecimal(lblAmtDue.Content.ToString().Substring(1)) - decSum - Page_PrepaidAmount;
                // Remaining credit shown is the customer's stored credit minus what the credit box
                // applies.
                decimal decTotalChgCredit = Convert.ToDecimal(customer.Credit) - decPrepayCredit;

                // Unlike the other labels, lblZeropay is written without "$", so Replace("$","")
                // in parsing has nothing to strip here.
                lblZeropay.Content = decZeropay.ToString("0.00", CultureInfo.InvariantCulture);
                lblPrepaid.Content = "$" + (decSum + Page_PrepaidAmount).ToString("0.00", CultureInfo.InvariantCulture);
                lblBalance.Content = "$" + decBalance.ToString("0.00", CultureInfo.InvariantCulture);
                txtCurrentCredit.Text = decTotalChgCredit.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off-txtCash_SelectionChanged() : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off-txtCash_SelectionChanged() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clicking into a tender box sets the same target code its button sets: 11 cash, 12 card,
        /// 13 check, 14 credit.
        /// </summary>
        private void txtCash_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {            Page_NumberPadForWHAT = 11;        }
        private void txtCard_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {             Page_NumberPadForWHAT = 12;        }
        private void txtCheck_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {            Page_NumberPadForWHAT = 13;        }
        private void txtCredit_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Page_NumberPadForWHAT = 14;
        }

        #region // POSLink SP30 set 
        /// <summary>
        /// Builds the terminal connection from settings. The default is serial "UART" on COM4;
        /// CommType "1" switches to TCP using the IP and port, and "2" sets the type string to
        /// "COM1". Any other value keeps the UART default.
        /// </summary>
        private void SP30_Payment_Request()
        {
            CommSetting cs = new CommSetting();

            cs.DestPort = MainModule.Common.SettingInfo.SP30Port;
            cs.DestIP   = MainModule.Common.SettingInfo.SP30IP;
            cs.TimeOut  = MainModule.Common.SettingInfo.SP30TimeOut;
            cs.CommType = "UART";
            cs.SerialPort = "COM4";
            cs.BaudRate = MainModule.Common.SettingInfo.SP30BaudRate;

            if (MainModule.Common.SettingInfo.SP30CommType == "1")
            {
                cs.CommType = "TCP";
            }
            else if (MainModule.Common.SettingInfo.SP30CommType == "2") 
            {
                cs.CommType = "COM1";
                cs.BaudRate = MainModule.Common.SettingInfo.SP30BaudRate ;
            }
            
            pg.CommSetting = cs;
        }


        /// <summary>
        /// Background worker for the card sale. It blocks in ProcessTrans, runs threadTrans on the
        /// UI thread, then reports the result through UI-thread dialogs. Only an approved response
        /// prints receipts and clears Page_CardProcessing; every path ends by aborting the status
        /// thread.
        /// </summary>
        private void Run1()
        {
            myDelegate1 ma = new myDelegate1(threadTrans);
            result = pg.ProcessTrans();
            // Dispatcher.Invoke waits until threadTrans has run on the UI thread before the result
            // is examined.
            this.Dispatcher.Invoke(ma);

             waitform_sample1.Hide();
            if (result.Code == ProcessTransResultCode.OK)
            {
                var rsp = pg.PaymentResponse;
                if (rsp != null && rsp.ResultCode != null)
                {
                    // The terminal's result text and code are shown for any response, approved or
                    // not, and the thread waits for the dialog to close.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        dlgOK dp = new dlgOK();
                        dp.StrInformation = rsp.ResultTxt + "(" + rsp.ResultCode + ")";
                        dp.ShowDialog();
                    }));

                    // Only result code "000000" is handled as an approval; any other code just
                    // leaves the shown dialog.
                    if (rsp.ResultCode == "000000")
                    {
                        // Status polling is stopped before printing so no further status popups
                        // appear over the receipt flow.
                        process2.Abort();
                        printCCReceipt(rsp.AuthCode);
                        writeHistoryNreturn(rsp.AuthCode);
                        Page_CardProcessing = false;
                    }
                }
                else
                {
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        dlgOK dp = new dlgOK();
                        dp.StrInformation = "Unknown error: pg.PaymentResponse is null.";
                        dp.ShowDialog();
                    }));
                }
            }
            else if (result.Code == ProcessTransResultCode.TimeOut)
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    dlgOK dp = new dlgOK();
                    dp.StrInformation = "Action Timeout.";
                    dp.ShowDialog();
                }));
            }
            else
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    dlgOK dp = new dlgOK();
                    dp.StrInformation = "Error Processing Payment.";
                    dp.ShowDialog();
                }));
            }
            process2.Abort();
        }

        /// <summary>
        /// Polls the terminal status in an endless loop and pops a message for swipe, PIN,
        /// signature, online and second-card states. It only ends when Run1 aborts the thread; the
        /// initial 9 is overwritten on the first pass.
        /// </summary>
        private void Run2()
        {
            int s = 9;
            while (true)
            {
                s = pg.GetReportedStatus();

                if (s == (int)POSLink.ReportStatus.SwipeCard)
                {
                    MessageBox.Show("Ready for swipe card/input account.");
                }
                else if (s == (int)POSLink.ReportStatus.PIN)
                {
                    MessageBox.Show("Ready for PIN entry.");
                }
                else if (s == (int)POSLink.ReportStatus.Signature)
                {
                    MessageBox.Show("Ready for Signature.");
                }
                else if (s == (int)POSLink.ReportStatus.OnLine)
                {
                    MessageBox.Show("Ready for Online Processing.");
                }
                else if (s == (int)POSLink.ReportStatus.ReedCard)
                {
                    MessageBox.Show("Ready for second card input.");
                }
            }
        }

        /// <summary>
        /// Prints a customer copy and then a store copy with a signature line for an approved card
        /// payment. Each copy shows the business header, date and time, customer name, auth code,
        /// invoice number and decPrepayCard as the amount. A fresh invoice number is taken for it.
        /// </summary>
        private void printCCReceipt(string parAuthCode){

            string printerInvoice = "";

            //Invoice Receipt
            Page_invoiceNo = getInvoiceNo();

            string cName = customer.FirstName.ToUpper() + " " + customer.LastName.ToUpper();

            string sBusiness = BusinessInfo.BusinessName;
            int iLen;
            int iMgn;


            // Names over 24 characters with three to five words break after the second word, e.g.
            // four words print as two lines of two. Names with other word counts print unchanged.
            if (BusinessInfo.BusinessName.Length > 24)
            {
                string[] sGetSpaceNumber = BusinessInfo.BusinessName.Split(' ');
                if (sGetSpaceNumber.Length == 3)
                    sBusiness = sGetSpaceNumber[0].Trim() + " " + sGetSpaceNumber[1].Trim() + "\n" + sGetSpaceNumber[2].Trim();
                else if (sGetSpaceNumber.Length == 4)
                    sBusiness = sGetSpaceNumber[0].Trim() + " " + sGetSpaceNumber[1].Trim() + "\n" + sGetSpaceNumber[2].Trim() + " " + sGetSpaceNumber[3].Trim();
                else if (sGetSpaceNumber.Length == 5)
                    sBusiness = sGetSpaceNumber[0].Trim() + " " + sGetSpaceNumber[1].Trim() + "\n" + sGetSpaceNumber[2].Trim() + " " + sGetSpaceNumber[3].Trim() + " " + sGetSpaceNumber[4].Trim();
                else
                    sBusiness = BusinessInfo.BusinessName;
            }

            printerInvoice = RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                + RawPrinterHelper.escBigCharOn + sBusiness.ToUpper() + "\n";

            printerInvoice = printerInvoice + RawPrinterHelper.escBigCharOff
                + BusinessInfo.PhoneNo + "\n";
            printerInvoice = printerInvoice + RawPrinterHelper.escBigCharOff
                + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            printerInvoice = printerInvoice + "\n"; // Blank space
            printerInvoice = printerInvoice + RawPrinterHelper.escClear + RawPrinterHelper.escRight
                + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) + "\n";

            //State Left
            printerInvoice = printerInvoice
                + RawPrinterHelper.escLeft + cName;

            // The auth code is right-padded to 48 minus the name length, but never below 22.
            // Example: a 20-character name gives width 28; a 30-character name gives 18, raised to
            // 22.
            iLen = cName.Length;
            iMgn = 22;
            iMgn = 48 - iLen;
            if (iMgn < 22) iMgn = 22;

            printerInvoice = printerInvoice
                + RawPrinterHelper.escRight
                + RawPrinterHelper.escEmpOn
                + ("AuthCode: " + parAuthCode).PadLeft(iMgn) + "\n\n";

            printerInvoice = printerInvoice
                    + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Invoice Nos : " + Page_invoiceNo.ToString() + "\n"
                    + RawPrinterHelper.escClear
            + RawPrinterHelper.escEmpOn
            + RawPrinterHelper.escRight
            + "AMOUNT    $" + decPrepayCard.ToString("0.00", CultureInfo.InvariantCulture) + "\n";
            printerInvoice = printerInvoice + "\n"; // Blank space

            printerInvoice = printerInvoice + RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                + "APPROVED\n\n";
            printerInvoice = printerInvoice + RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                + "CUSTOMER COPY\n\n";

            printerInvoice = printerInvoice + "\n";
            // The cut command is followed by a newline so the feed completes before the next job.
            printerInvoice = printerInvoice + RawPrinterHelper.escCutPaperAfterFeed;
            printerInvoice = printerInvoice + "\n"; // Blank space

            // The customer copy is sent as its own print job before the store copy is built.
            RawPrinterHelper.PrintString(PrinterName, printerInvoice);
            

            // Print 2nd --- store copy

            printerInvoice = RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                + RawPrinterHelper.escBigCharOn + sBusiness.ToUpper() + "\n";

            printerInvoice = printerInvoice + RawPrinterHelper.escBigCharOff
                + BusinessInfo.PhoneNo + "\n";
            printerInvoice = printerInvoice + RawPrinterHelper.escBigCharOff
                + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            printerInvoice = printerInvoice + "\n"; // Blank space
            printerInvoice = printerInvoice + RawPrinterHelper.escClear + RawPrinterHelper.escRight
                + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) + "\n";

            //State Left
            printerInvoice = printerInvoice
                + RawPrinterHelper.escLeft + cName.ToUpper();

            // Same padding rule as the customer copy; the name is upper-cased again, which changes
            // nothing since cName is already upper case.
            iLen = cName.Length;
            iMgn = 22;
            iMgn = 48 - iLen;
            if (iMgn < 22) iMgn = 22;

            printerInvoice = printerInvoice
                + RawPrinterHelper.escRight
                + ("AuthCode: " + parAuthCode).PadLeft(iMgn) + "\n\n";

            printerInvoice = printerInvoice
                    + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Invoice Nos : " + Page_invoiceNo.ToString() + "\n"
                    + RawPrinterHelper.escClear
            + RawPrinterHelper.escEmpOn
            + RawPrinterHelper.escRight
            + "AMOUNT    $" + decPrepayCard.ToString("0.00", CultureInfo.InvariantCulture) + "\n";
            printerInvoice = printerInvoice + "\n"; // Blank space

            // Extra blank lines leave room above the signature line on the store copy only.
            printerInvoice = printerInvoice + "\n\n\n\n";// Blank space
            printerInvoice = printerInvoice + RawPrinterHelper.escClear + "Signature : ____________________________________\n\n";

            printerInvoice = printerInvoice + RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                + "APPROVED\n\n";
            printerInvoice = printerInvoice + RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                + "STORE COPY\n\n";

            printerInvoice = printerInvoice + "\n";
            printerInvoice = printerInvoice + RawPrinterHelper.escCutPaperAfterFeed;
            printerInvoice = printerInvoice + "\n"; // Blank space

            RawPrinterHelper.PrintString(PrinterName, printerInvoice);
        }

        private void writeHistoryNreturn(string parAuthCode){}

        #endregion
        #endregion

        #region //-- Redo / Kids -------------------------------------------------

        private string getInvoiceNos()
        {

            return "";
        }

        private void btnRedo_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Marks the selected row as a redo at no charge. SubtotalButAL and UnitPrice are zeroed,
        /// so Subtotal becomes just SubtotalAL before discount, tax and environment charges are
        /// recomputed. With no row selected it returns at once.
        /// </summary>
        private void Redo()
        {
            if (dgInvoice.SelectedIndex < 0)
            {
                return;
            }
            int intSelectedRow = 0;

            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription + " *REDO*";

            // The row index is saved so it can be reselected and scrolled into view after
            // reOrganizeInVoiceGrid rebuilds the grid.
            intSelectedRow = dgInvoice.SelectedIndex;

            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = 0.00M;
            slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalAL + slipItems[dgInvoice.SelectedIndex].SubtotalButAL;
            slipItems[dgInvoice.SelectedIndex].UnitPrice = 0.00M;

            reCalculateDiscountTaxEnv(slipItems[dgInvoice.SelectedIndex]);

            reOrganizeInVoiceGrid();

            dgInvoice.SelectedIndex = intSelectedRow;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));

            // Leaves the number pad on target code 1 after the row edit.
            Page_NumberPadForWHAT = 1;
        }

        /// <summary>
        /// Reprices the selected row at the child price: SubtotalButAL becomes
        /// getChildPrice(ItemID) times Quantity, e.g. 4.00 × 3 = 12.00. UnitPrice is set to that
        /// same line amount, not the per-piece price. Then it recalculates and restores the
        /// selection like Redo.
        /// </summary>
        private void Kids()
        {
            if (dgInvoice.SelectedIndex < 0)
            {
                return;
            }
            int intSelectedRow = 0;

            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription + " *KIDS*";

            intSelectedRow = dgInvoice.SelectedIndex;

            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = getChildPrice(slipItems[dgInvoice.SelectedIndex].ItemID) * slipItems[dgInvoice.SelectedIndex].Quantity;
            slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalAL + slipItems[dgInvoice.SelectedIndex].SubtotalButAL;
            slipItems[dgInvoice.SelectedIndex].UnitPrice = slipItems[dgInvoice.SelectedIndex].SubtotalButAL;

            reCalculateDiscountTaxEnv(slipItems[dgInvoice.SelectedIndex]);


            reOrganizeInVoiceGrid();

            dgInvoice.SelectedIndex = intSelectedRow;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));

            Page_NumberPadForWHAT = 1;
        }



        #endregion
    }
}
