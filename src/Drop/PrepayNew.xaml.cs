/*
 * Runs a prepay payment dialog. It copies the amounts the caller set on its public properties into
 * private decimal working fields, then works out the total and balance. The cashier splits the
 * balance across cash, card and check using tender buttons, a keypad and bill buttons. Pay or Hold
 * writes the results back to the public properties and closes the window. Every edit ends in
 * reCalculatePay, which sums the tenders and redraws the screen. Held partial payments are kept in
 * the shared GlobalValue.PrepayHoldList, and card payments with integration enabled go through
 * dlgPaymentSP30 before the dialog closes.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for PrepayNew.xaml
    /// </summary>
    public partial class PrepayNew : Window
    {
        /// <summary>
        /// Hex ARGB strings fed to BrushConverter: white marks an unselected tender button, the
        /// blue shade marks the selected one.
        /// </summary>
        private const string buttonNormalColor = "#FFFFFFFF";
        private const string buttonPressedColor = "#FF6464EA";

        /// <summary>
        /// Declares its own DialogResult, which hides Window.DialogResult. Setting it neither ends
        /// ShowDialog nor closes the window, so every exit path also calls Close. Callers must read
        /// it through a PrepayNew reference to see the value set here.
        /// </summary>
        public bool DialogResult { get; set; }
        /// <summary>
        /// Reset to an empty string on load. The pickup-together button sets it to "Pickup
        /// Together", which makes btnPay_Click close before opening the card terminal dialog.
        /// </summary>
        public string MsgFromPrepay { get; set; }
        public decimal PrepayBalance { get; set; }
        /// <summary>
        /// Output only: "$" followed by the change amount, set by Pay, and left empty after a hold.
        /// </summary>
        public string DisplayChange { get; set; }

        /// <summary>
        /// While tenders are being chosen this is 0 (none), 1 (cash), 2 (card) or 3 (check).
        /// btnPay_Click may replace it with a combined code from 4 to 7 before closing.
        /// </summary>
        public int PayType { get; set; }
        /// <summary>
        /// Inputs set by the caller before the window loads and copied into the dec* fields there.
        /// Pay and Hold overwrite Total, Credit, Cash, CreditCard, Check, Deposit and Zeropay as
        /// outputs.
        /// </summary>
        public decimal Subtotal { get; set; }
        public decimal Discount { get; set; }
        public decimal Upcharge { get; set; }
        public decimal Credit { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        public decimal Balance { get; set; }
        public decimal Deposit { get; set; }
        public decimal Zeropay { get; set; }
        public decimal Tendered { get; set; }
        public decimal Changes { get; set; }
        public decimal Cash { get; set; }
        public decimal CreditCard { get; set; }
        public decimal Check { get; set; }
        public decimal PrepaidPrev { get; set; }
        public decimal PickupAmt { get; set; }
        /// <summary>
        /// Defaults to an empty string. On a new invoice it is joined with a space to the temporary
        /// invoice number, and the result is the invoice list sent to the card terminal.
        /// </summary>
        string pickupInvoiceNos = "";
        public string PickupInvoiceNos
        {
            get { return pickupInvoiceNos; }
            set { pickupInvoiceNos = value; }
        }
        /// <summary>
        /// Sent to the card terminal when editing an invoice. Otherwise it is replaced by a
        /// temporary number. Loading with held payments sets it to "-1".
        /// </summary>
        public string InvoiceNo { get; set; }
        /// <summary>
        /// Stored card profile values, passed unchanged to dlgPaymentSP30.
        /// </summary>
        public string Token { get; set; }
        public string CustomerProfileId { get; set; }
        public string CustomerPaymentProfileId { get; set; }
        public string CustomerShippingProfileID { get; set; }
        public string CardExpDate { get; set; }
        public int CustomerID { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// Must be non-null before Pay or pickup-together: both read its name fields, and the
        /// pickup screen reads its ID.
        /// </summary>
        public CustomerSimply SelectedCustomer { get; set; }
        public string CustomerInfo { get; set; }

        public string DiscountItem { get; set; }
        public string DiscountNumber { get; set; }

        public string HoldInvoices { get; set; }

        public bool boHoldPrepay { get; set; }
        public int HoldPayType { get; set; }

        /// <summary>
        /// Set false when loading with held payments, and true once Pay records the final entry of
        /// a hold series.
        /// </summary>
        public bool boHoldPrepayFinalTr { get; set; }

        /// <summary>
        /// Chooses the invoice number for the card terminal: the existing InvoiceNo when true, a
        /// new temporary number when false.
        /// </summary>
        public bool boEditInvoice { get; set; }

        public List<String> InvoiceNosList { get; set; }

        public bool boPaywithPickup { get; set; }
        int DepositOrTenderded = 2;
        int yOffset = 150;

        /// <summary>
        /// Set by a tender button click so that the next keypad or bill press starts from $0.00
        /// instead of adding to the auto-filled amount.
        /// </summary>
        bool bFirstClickPayType;
        /// <summary>
        /// Working values shown on screen. decCreditOriginal is the customer's available credit and
        /// decCredit is the part applied. decCreditcard includes the card fee held in decZeropay.
        /// decTendered is the sum of the three tenders.
        /// </summary>
        decimal decPickupTotal, decSubtotal, decDiscount, decUpcharge, decCredit, decCreditOriginal, decTax, decTotal, decZeropay, decBalance, decTendered, decPrepaidPrev, decChange, decCash, decCreditcard, decCheck;

        public PrepayNew()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set-up order matters: working values are computed first, then displayed, then rows are
        /// laid out from them, and finally one tender button is clicked in code so its amount is
        /// filled in.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MsgFromPrepay = "";
            // Must run before the display and layout calls, which read decTotal, decBalance and
            // the default tender amounts it sets.
            initialAssignLocalValues(); 
            displayAmountsToTextbox();

            resetButtonColor();
            PayType = 0;
            // Reads decPickupTotal, decUpcharge and decCreditOriginal, so it has to follow
            // initialAssignLocalValues.
            reOrganizePayPanel();
            bFirstClickPayType = false;

            // A non-null hold list means earlier portions of this prepay were held. Their amounts
            // are added back onto Subtotal (Total already includes them), and the tender used for
            // the last hold is the only one left enabled.
            if (GlobalValue.PrepayHoldList != null)
            {
                boHoldPrepayFinalTr = false;

                // btnHoldPrepay_Click either sets the list back to null or adds an entry before
                // closing, so LastOrDefault finds the last hold here. Example: holds of 20 on top
                // of a subtotal of 50 show a subtotal of 70.
                PayType = GlobalValue.PrepayHoldList.LastOrDefault().HoldPayType;
                Subtotal = Subtotal + GlobalValue.PrepayHoldList.Sum(prepayHold => prepayHold.HoldAmount);
                // decTotal already includes the held amounts, because initialAssignLocalValues
                // added them into decSubtotal.
                Total = decTotal;
                Deposit = Total;

                // Uses the invariant "0.00" format without a currency sign, unlike the "C" format
                // used by displayAmountsToTextbox.
                txtSubtotal.Text = Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtTotal.Text = Total.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                switch (PayType)
                {
                    case 1:
                        lblCash.Content = Deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        resetButtonColor();
                        btnCash.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        btnCash.IsEnabled = true;
                        btnCreditcard.IsEnabled = false;
                        btnCheck.IsEnabled = false;
                        break;

                    case 2:
                        lblCreditcard.Content = Deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        resetButtonColor();
                        btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        btnCreditcard.IsEnabled = true;
                        btnCash.IsEnabled = false;
                        btnCheck.IsEnabled = false;
                        break;

                    case 3:
                        lblCheck.Content = Deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        resetButtonColor();
                        btnCheck.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        btnCheck.IsEnabled = true;
                        btnCreditcard.IsEnabled = false;
                        btnCash.IsEnabled = false;
                        break;
                }

                // Sums the tender properties as the caller passed them in, not the dec* working
                // fields.
                txtPay.Text = (Cash + CreditCard + Check).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                // Rewrites the text boxes from the public properties with a "$" prefix, replacing
                // the values written earlier in this method.
                displayPrice();
                InvoiceNo = "-1";
            }

            // Simulates a tender click so CashCreditCheck_Clicked fills the amount in. Without
            // holds the configured default tender is used; with holds, the held tender is used.
            // Any other value clicks nothing and leaves the cash default from
            // initialAssignLocalValues.
            if (GlobalValue.PrepayHoldList == null)
            {
                switch (Options.DefaultPayType)
                {
                    case 1:
                        this.btnCash.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        break;
                    case 2:
                        this.btnCreditcard.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        break;
                    case 3:
                        this.btnCheck.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        break;
                }
            }
            else
            {
                switch (PayType)
                {
                    case 1:
                        this.btnCash.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        break;
                    case 2:
                        this.btnCreditcard.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        break;
                    case 3:
                        this.btnCheck.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the working fields from the caller's properties and puts the whole balance on one
        /// default tender. Customer credit is shown but starts unapplied.
        /// </summary>
        private void initialAssignLocalValues()
        {
            btnCredit.Content = ("Credit(" + Credit.ToString("C") + ")");
            // LightPink marks credit as not applied. applyCustomerCredit toggles by comparing the
            // background against this same Brushes.LightPink instance.
            btnCredit.Background = Brushes.LightPink;

            decCreditOriginal = Credit;
            decCredit = 0;

            if(GlobalValue.PrepayHoldList != null)
            {
                // Earlier held amounts are added back so the total covers the whole order again.
                decSubtotal = this.Subtotal + GlobalValue.PrepayHoldList.Sum(prepayHold => prepayHold.HoldAmount);
            }
            else
            {
                decSubtotal = this.Subtotal;
            }

            decPickupTotal = this.PickupAmt;
            decDiscount = this.Discount;
            decUpcharge = this.Upcharge;
            decTax = this.Tax;
            decZeropay = Zeropay;
            decPrepaidPrev = this.PrepaidPrev;

            // Example: pickup 10 + subtotal 100 − discount 5 − credit 0 + upcharge 2 + tax 8 =
            // 115. With PrepaidPrev 15, the balance is 100.
            Total = (decPickupTotal + decSubtotal) - decDiscount - decCredit + decUpcharge + decTax;
            Balance = Total - PrepaidPrev;

            decTotal = Total;
            decBalance = Balance;
            // The amount tendered starts as the full balance, so Pay with no edits settles exactly
            // what is owed.
            decTendered = decBalance;

            if (GlobalValue.PrepayHoldList != null)
            {
                // With holds, the whole balance goes on the tender of the last hold. An unknown
                // pay type leaves all three tenders at zero.
                switch (GlobalValue.PrepayHoldList.LastOrDefault().HoldPayType)
                {
                    case 1:
                        decCash = decTendered;
                        
                        break;

                    case 2:
                        decCreditcard = decTendered;
                        
                        break;

                    case 3:
                        decCheck = decTendered;
                        
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Without holds, the whole balance defaults to cash.
                decCash = decTendered;
                decCreditcard = 0;
                decCheck = 0;
            }
            // Sets decTendered again from the tender split before anything is drawn.
            reCalculatePay();
        }

        /// <summary>
        /// Redraws every amount from the working fields. Boxes use the currency format with
        /// GlobalValue.minusFormat, while tender labels use the current culture's currency format.
        /// Any formatting exception is shown in a message box.
        /// </summary>
        private void displayAmountsToTextbox()
        {
            try
            {
                txtPickupAmt.Text = decPickupTotal.ToString("C", GlobalValue.minusFormat);
                txtSubtotal.Text = decSubtotal.ToString("C", GlobalValue.minusFormat);
                txtDiscount.Text = decDiscount.ToString("C", GlobalValue.minusFormat);
                txtUpcharge.Text = decUpcharge.ToString("C", GlobalValue.minusFormat);
                txtCredit.Text = decCredit.ToString("C", GlobalValue.minusFormat);
                txtTax.Text = decTax.ToString("C", GlobalValue.minusFormat);
                txtTotal.Text = decTotal.ToString("C", GlobalValue.minusFormat);
                txtZeropay.Text = decZeropay.ToString("C", GlobalValue.minusFormat);
                txtBalance.Text = decBalance.ToString("C", GlobalValue.minusFormat);
                txtTendered.Text = decTendered.ToString("C", GlobalValue.minusFormat);
                lblCash.Content = decCash.ToString("C");
                lblCreditcard.Content = decCreditcard.ToString("C");
                lblCheck.Content = decCheck.ToString("C");

                // A tender with a zero amount has its label hidden, so only the tenders in use
                // show an amount.
                if (decCash == 0)
                {
                    lblCash.Visibility = Visibility.Hidden;
                }
                else
                {
                    lblCash.Visibility = Visibility.Visible;
                }

                if (decCreditcard == 0)
                {
                    lblCreditcard.Visibility = Visibility.Hidden;
                }
                else
                {
                    lblCreditcard.Visibility = Visibility.Visible;
                }

                if (decCheck == 0)
                {
                    lblCheck.Visibility = Visibility.Hidden;
                }
                else
                {
                    lblCheck.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Hides rows that do not apply and enlarges the remaining text. Each hidden row (upcharge,
        /// credit, card fee) collapses its grid row and adds 3 points to every box's font, so up to
        /// 9 points in total.
        /// </summary>
        private void reOrganizePayPanel()
        {
            int totalItems = 11;
            // A zero pickup hides the pickup row's controls but neither collapses its row nor
            // changes any font.
            if (decPickupTotal == 0)
            {
                txtPickupAmt.Visibility = Visibility.Hidden;
                lblPickupAmt.Visibility = Visibility.Hidden;
            }

            // No upcharge: the upcharge controls are hidden and grid row 3 is collapsed.
            if (decUpcharge == 0)
            {
                totalItems -= 1;
                txtUpcharge.Visibility = Visibility.Hidden;
                lblUpcharge.Visibility = Visibility.Hidden;
                grdPayInfo.RowDefinitions[3].Height = new GridLength(0);

                txtPickupAmt.FontSize = txtPickupAmt.FontSize + 3;
                txtSubtotal.FontSize = txtSubtotal.FontSize + 3;
                txtDiscount.FontSize = txtDiscount.FontSize + 3;
                txtCredit.FontSize = txtCredit.FontSize + 3;
                txtTax.FontSize = txtTax.FontSize + 3;
                txtTotal.FontSize = txtTotal.FontSize + 3;
                txtZeropay.FontSize = txtZeropay.FontSize + 3;
                txtBalance.FontSize = txtBalance.FontSize + 3;
                txtTendered.FontSize = txtTendered.FontSize + 3;
            }

            // No customer credit: the credit box and button are hidden and grid row 6 is
            // collapsed. The original credit is checked, so a credit later applied as zero stays
            // visible.
            if (decCreditOriginal == 0)
            {
                totalItems -= 1;
                txtCredit.Visibility = Visibility.Hidden;
                btnCredit.Visibility = Visibility.Hidden;
                grdPayInfo.RowDefinitions[6].Height = new GridLength(0);

                txtPickupAmt.FontSize = txtPickupAmt.FontSize + 3;
                txtSubtotal.FontSize = txtSubtotal.FontSize + 3;
                txtDiscount.FontSize = txtDiscount.FontSize + 3;
                txtCredit.FontSize = txtCredit.FontSize + 3;
                txtTax.FontSize = txtTax.FontSize + 3;
                txtTotal.FontSize = txtTotal.FontSize + 3;
                txtZeropay.FontSize = txtZeropay.FontSize + 3;
                txtBalance.FontSize = txtBalance.FontSize + 3;
                txtTendered.FontSize = txtTendered.FontSize + 3;
            }

            // An empty rate is tested first so Convert.ToDecimal never sees an empty string.
            // Non-numeric rate text would throw here.
            if (Options.ZeroPayRate == "" || Convert.ToDecimal(Options.ZeroPayRate) == 0)
            {
                lZeropay.Visibility = Visibility.Hidden;
                txtZeropay.Visibility = Visibility.Hidden;

                grdPayInfo.RowDefinitions[7].Height = new GridLength(0);

                txtPickupAmt.FontSize = txtPickupAmt.FontSize + 3;
                txtSubtotal.FontSize = txtSubtotal.FontSize + 3;
                txtDiscount.FontSize = txtDiscount.FontSize + 3;
                txtCredit.FontSize = txtCredit.FontSize + 3;
                txtTax.FontSize = txtTax.FontSize + 3;
                txtTotal.FontSize = txtTotal.FontSize + 3;
                txtZeropay.FontSize = txtZeropay.FontSize + 3;
                txtBalance.FontSize = txtBalance.FontSize + 3;
                txtTendered.FontSize = txtTendered.FontSize + 3;
            }

            // ActualHeight changes only in a layout pass, so these heights come from the layout
            // measured before the rows above were zeroed.
            txtPickupAmt.Height = grdPayInfo.RowDefinitions[0].ActualHeight;
            txtSubtotal.Height = grdPayInfo.RowDefinitions[1].ActualHeight;
            txtDiscount.Height = grdPayInfo.RowDefinitions[2].ActualHeight;
            txtUpcharge.Height = grdPayInfo.RowDefinitions[3].ActualHeight;
            txtCredit.Height = grdPayInfo.RowDefinitions[4].ActualHeight;
            btnCredit.Height = grdPayInfo.RowDefinitions[4].ActualHeight;
            txtTax.Height = grdPayInfo.RowDefinitions[5].ActualHeight;
            txtTotal.Height = grdPayInfo.RowDefinitions[6].ActualHeight;
            txtBalance.Height = grdPayInfo.RowDefinitions[7].ActualHeight;
            txtBalance.Height = grdPayInfo.RowDefinitions[8].ActualHeight;
            txtTendered.Height = grdPayInfo.RowDefinitions[9].ActualHeight;
        }

        /// <summary>
        /// Formats the public properties, not the working fields, with a literal "$" and the
        /// current culture's decimal separator.
        /// </summary>
        private void displayPrice()
        {
            txtPickupAmt.Text = "$" + string.Format("{0:0.00}", PickupAmt);
            txtSubtotal.Text = "$" + string.Format("{0:0.00}", Subtotal);
            txtDiscount.Text = "$" + string.Format("{0:0.00}", Discount);
            txtCredit.Text = "$" + string.Format("{0:0.00}", Credit);
            txtTax.Text = "$" + string.Format("{0:0.00}", Tax);
            txtTotal.Text = "$" + string.Format("{0:0.00}", Total);
            txtBalance.Text = "$" + string.Format("{0:0.00}", Balance);
            txtTendered.Text = "$" + string.Format("{0:0.00}", Tendered);
            txtPay.Text = "$" + txtTotal.Text;
        }

        /// <summary>
        /// Hides the card-fee label and box when the rate is zero, without collapsing the grid row
        /// as reOrganizePayPanel does.
        /// </summary>
        private void hideOptionFields()
        {
            if (Convert.ToDecimal(Options.ZeroPayRate) == 0)
            {
                lZeropay.Visibility = Visibility.Hidden;
                txtZeropay.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Reports cancellation through the hiding DialogResult property and closes. No amounts are
        /// written back.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Reads the final amounts back from the displayed text, works out the deposit, and takes
        /// one of two paths. One path finishes a hold series. The other is normal payment, which
        /// may run the card terminal first.
        /// </summary>
        private void btnPay_Click(object sender, RoutedEventArgs e)
        {
            String strInvoicePrinterName = SettingInfo.InvoicePrinterName;
            // These parses need text whose only non-numeric symbol is "$", as the "C" format gives
            // in a dollar culture. Convert.ToDecimal throws otherwise.
            decimal decCashAmt = Convert.ToDecimal(lblCash.Content.ToString().Replace("$", ""));
            decimal decCreditcardAmt = Convert.ToDecimal(lblCreditcard.Content.ToString().Replace("$", ""));
            decimal decCheckAmt = Convert.ToDecimal(lblCheck.Content.ToString().Replace("$", ""));
            decimal decBalanceAmt = Convert.ToDecimal(txtBalance.Text.ToString().Replace("$", ""));
            decimal decTenderAmt = Convert.ToDecimal(txtTendered.Text.ToString().Replace("$", ""));
            decimal decZeroPayAmt = Convert.ToDecimal(txtZeropay.Text.ToString().Replace("$", ""));

            // The card label includes the fee added in CashCreditCheck_Clicked, so taking the fee
            // off leaves the base card amount. Example: 103.00 − 3.00 = 100.00.
            decCreditcardAmt -= decZeroPayAmt;

            Credit = Convert.ToDecimal(txtCredit.Text.ToString().Replace("$", ""));

            Cash = decCashAmt;
            CreditCard = decCreditcardAmt;
            Check = decCheckAmt;
            // Total is set to the balance still owed, after earlier prepayments, not to the order
            // total.
            Total = decBalanceAmt;
            Zeropay = decZeroPayAmt;

            // The deposit is the lesser of the amount tendered and the balance. Example: tendered
            // 120 with a balance of 100 gives a deposit of 100, while tendered 60 gives 60.
            if (decTenderAmt >= decBalanceAmt)
            {
                Deposit = decBalanceAmt;
            }
            else
            {
                Deposit = decTenderAmt;
            }

            // When cash overpays, cash is cut back so the three tenders sum to the balance; the
            // excess is reported as change. Example: cash 120, no card or check, balance 100 gives
            // Cash 100.
            if (Cash > 0)
            {
                if (Cash + CreditCard + Check > Deposit)
                {
                    Cash = decBalanceAmt - CreditCard - Check;
                }
            }

            if (CreditCard > decBalanceAmt)
            {
                CreditCard = decBalanceAmt;
            }

            // A hold list means this is the final payment of a hold series.
            if (GlobalValue.PrepayHoldList != null)
            {
                // Invariant format with no fixed decimals, so 120 − 100 gives "$20" or "$20.00"
                // depending on the operands' scale. An underpayment gives a negative amount.
                DisplayChange = "$" + (decTenderAmt - decBalanceAmt).ToString(System.Globalization.CultureInfo.InvariantCulture);

                if (PayType == (int)PayTypes.CASH)
                {
                    // RaiseEvent runs CashCreditCheck_Clicked synchronously, so the cash fields
                    // and txtPay are updated before the deposit is read from txtTotal.
                    btnCash.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    Deposit = Convert.ToDecimal(txtTotal.Text.Replace("$", ""));
                    Tendered = Deposit;
                    txtPay.Text = Deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblCash.Content = txtPay.Text;
                    txtTendered.Text = txtPay.Text;
                }

                boHoldPrepayFinalTr = true;

                if (GlobalValue.PrepayHoldList != null)
                {
                    // The final entry records only the part not covered by earlier holds. Example:
                    // earlier HoldAmount total 40 and Deposit 100 give a HoldAmount of 60. Each
                    // tender is reduced the same way when positive, and is 0 otherwise.
                    PrepayHold prepayHold = new PrepayHold();

                    prepayHold.DecCash = Cash > 0 ? Cash - GlobalValue.PrepayHoldList.Sum(x => x.DecCash) : 0;
                    prepayHold.DecCreditcard = CreditCard > 0 ? CreditCard - GlobalValue.PrepayHoldList.Sum(x => x.DecCreditcard) : 0;
                    prepayHold.DecCheck = Check > 0 ? Check - GlobalValue.PrepayHoldList.Sum(x => x.DecCheck) : 0;
                    prepayHold.HoldAmount = Deposit - GlobalValue.PrepayHoldList.Sum(x => x.HoldAmount);
                    prepayHold.HoldPayType = PayType;
                    prepayHold.BoFinalTxn = true;

                    // Adds the entry to the shared list, where the caller can read the whole
                    // series.
                    GlobalValue.PrepayHoldList.Add(prepayHold);
                }
                else
                {
                    Zeropay = Convert.ToDecimal(txtZeropay.Text.ToString().Replace("$", ""));

                    Cash = Convert.ToDecimal(lblCash.Content.ToString().Replace("$", ""));
                    CreditCard = Convert.ToDecimal(lblCreditcard.Content.ToString().Replace("$", ""));
                    CreditCard = CreditCard - Zeropay;
                    Check = Convert.ToDecimal(lblCheck.Content.ToString().Replace("$", ""));
                    Deposit = Cash + CreditCard + Check;
                    Total = Total;
                    Balance = Total - Deposit;

                    boHoldPrepay = false;
                }

                DialogResult = true;
                this.Close();
            }
            else
            {
                // Normal path. PayType is computed only when the amount tendered covers the
                // balance. A shorter tender skips all of this and closes at the end with
                // DialogResult true, keeping the partial Deposit computed above.
                if (decTenderAmt >= decBalanceAmt)
                {
                    // Cash is tested on the working field, while card and check use the amounts
                    // read from the screen, with the card amount net of fee. Example: cash 50 and
                    // card 50 with no check gives 4.
                    if (decCash > 0)
                    {
                        if (decCreditcardAmt > 0)
                        {
                            if (decCheckAmt > 0)
                            {
                                PayType = 7;
                            } // cash + cc + check
                            else
                            {
                                PayType = 4;
                            } // cash + cc
                        }
                        else if (decCreditcardAmt == 0)
                        {
                            if (decCheckAmt > 0)
                            {
                                PayType = 5;
                            } // cash + check
                            else
                            {
                                PayType = 1;
                            } // cash
                        }
                    }
                    else if (decCreditcardAmt > 0)
                    {
                        if (decCheckAmt > 0)
                        {
                            PayType = 6;
                        } // cc + check
                        else
                        {
                            PayType = 2;
                        } // cc
                    }
                    else
                    {
                        if (decCheckAmt > 0)
                        {
                            PayType = 3;
                        }
                        else
                        {
                            // Nothing tendered, for example when the balance is zero.
                            PayType = 0;
                        }
                    }//Check

                    // Writes a history line with the three tender labels, the combined pay type
                    // and the customer. SelectedCustomer must be set.
                    GlobalModules.writeHistoryToFile((int)ModuleList.Login,
                       "Prepay  - " + SelectedCustomer.FirstName + " " + SelectedCustomer.LastName + " : "
                           + lblCash.Content.ToString().PadLeft(8) + " / " + lblCreditcard.Content.ToString().PadLeft(8) + " / " + lblCheck.Content.ToString().PadLeft(8)
                           + (PayType.ToString()).PadLeft(3) + " " + CustomerID.ToString() + " : " + this.CustomerName + " @@@Zeropay : " + txtZeropay.Text);

                    // The terminal is used only for a positive card portion with card integration
                    // switched on ("1").
                    if (decCreditcardAmt > 0 && SettingInfo.CCIntegration == "1")
                    {
                        // Pickup together: closes as paid without opening the terminal dialog.
                        if (MsgFromPrepay == "Pickup Together")
                        {
                            DisplayChange = "$" + (decTenderAmt - decBalanceAmt).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            this.DialogResult = true;
                            this.Close();
                            return;
                        }

                        dlgPaymentSP30 paySP30;

                        // The terminal is charged the base card amount, which already includes any
                        // pickup amount, plus the card fee, in one transaction. Example: 100.00 +
                        // 3.00 = 103.00.
                        decimal decSpTotal = decCreditcardAmt + decZeroPayAmt;
    
                        paySP30 = new dlgPaymentSP30();
                        // The terminal total is passed as invariant "0.00" text.
                        paySP30.Total = decSpTotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        paySP30.PrepayOrPickup = 1; //1: prepay, 2:pickup
                        paySP30.PickupAmt = PickupAmt;

                        paySP30.CustomerName = SelectedCustomer.FirstName + " " + SelectedCustomer.LastName;
                        paySP30.CustomerID = SelectedCustomer.CustomerID;
                        paySP30.AccountInfo = "";
                        paySP30.AddressZipcode = "";
                        paySP30.TokenNo = Token;
                        paySP30.CustomerProfileId = CustomerProfileId;
                        paySP30.CustomerPaymentProfileId = CustomerPaymentProfileId;
                        paySP30.CustomerShippingProfileID = CustomerShippingProfileID;
                        paySP30.CardExpDate = this.CardExpDate;

                        if (boEditInvoice) //Edit Invoice
                        {
                            // Editing charges against the invoice already being edited.
                            paySP30.InvoiceNos = this.InvoiceNo;

                        }
                        else
                        {
                            //get New Invoice no
                            Invoice invoice = new Invoice();
                            // A new temporary invoice number is stored in InvoiceNo, so the caller
                            // receives the number the charge was made under.
                            InvoiceNo = invoice.GetTempInvoiceNo().ToString();
                            paySP30.InvoiceNos = pickupInvoiceNos + " " + InvoiceNo;
                        }

                        // Modal, so everything below runs only after the terminal dialog closes.
                        paySP30.ShowDialog();

                        // The terminal dialog reports its result with the Windows Forms
                        // DialogResult enumeration.
                        if (paySP30.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            // A successful charge reports PayType 2 even when cash or check were
                            // also tendered.
                            PayType = (int)PayTypes.CreditCard;
                            DisplayChange = "$" + (decTenderAmt - decBalanceAmt).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            // Partial approval: the cashier is told, the void dialog opens with
                            // the approved amount and reference number, and the prepay closes as
                            // not paid.
                            if (paySP30.BPartialApproved == true)
                            {
                                dlgOK dlg = new dlgOK();
                                dlg.BFontColorRed = true; dlg.StrInformation = "Insufficient Balance : " + paySP30.PartialApprovedAmount + "\nPlease VOID this transaction.";
                                dlg.ShowDialog();

                                dlgPaymentSP30Void dlgpv = new dlgPaymentSP30Void();
                                dlgpv.Total = paySP30.PartialApprovedAmount; dlgpv.CustomerName = CustomerName;
                                dlgpv.InvoiceNos = ""; dlgpv.RefNum = paySP30.RefNo; dlgpv.Type = 1;
                                dlgpv.ShowDialog();
                                DialogResult = false;
                                this.Close();
                                return;
                            }
                            else
                            {
                                DialogResult = true;
                            }
                        }
                        else
                        {
                            // Declined or cancelled: the window stays open so the cashier can
                            // change tenders or try again.
                            return;
                        }
                    }
                    else
                    {
                        boHoldPrepay = false;
                        // Change leaves out the card fee, which is part of the amount tendered.
                        // Example: 123 tendered − 3 fee − 100 balance gives "$20".
                        DisplayChange = "$" + (decTenderAmt - decZeroPayAmt - decBalanceAmt).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        DialogResult = true;
                    }
                }
            }

            // Reached after a card approval, a non-card payment, or a short tender.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Moves the balance onto the clicked tender. If another single tender already covers the
        /// whole balance, everything moves to the clicked one. Otherwise the clicked tender takes
        /// whatever the others leave. Only the card branch recomputes the fee.
        /// </summary>
        private void CashCreditCheck_Clicked(object sender, RoutedEventArgs e)
        {
            // The current fee is read so comparisons can use the card amount without it.
            decimal decColumn3Value = Convert.ToDecimal(txtZeropay.Text.Replace("$", ""));

            // Cleared here so that choosing cash or check drops any card fee. The card branch sets
            // it again.
            decZeropay = 0;

            bFirstClickPayType = true;

            // Dispatches on the button's Content text, so the labels must be exactly "Cash",
            // "Creditcard" and "Check". Any other label changes no tender.
            string temp = (sender as Button).Content.ToString();

            switch (temp)
            {
                case "Cash":

                    
                    // Example: balance 100 with card (net) 100 moves the full 100 to cash and
                    // zeroes card and check.
                    if (decBalance == (decCreditcard - decColumn3Value) || decBalance == decCheck)
                    {
                        PayType = 1;
                        resetButtonColor();
                        btnCash.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + decBalance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decCash = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                        decCheck = decCreditcard = 0;

                    }
                    else if( decBalance > (decCreditcard - decColumn3Value) + decCheck)
                    {
                        // Otherwise cash takes what card and check leave. Example: balance 100
                        // with check 30 gives cash 70. If neither condition holds, nothing changes
                        // except the recalculation.
                        PayType = 1;
                        resetButtonColor();
                        btnCash.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + (decBalance - decCreditcard - decCheck).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decCash = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                    }
                    break;

                case "Creditcard":
                    
                    // Card takes the whole balance when cash already covers it or check equals it.
                    if (decBalance <= decCash || decBalance == decCheck)
                    {
                        PayType = 2;
                        resetButtonColor();
                        btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + decBalance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                        decCreditcard = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                        decCheck = decCash = 0;
                    }
                    else if (decBalance > decCash + decCheck)
                    {
                        // Otherwise card takes the remainder. Example: balance 100 with cash 40
                        // gives card 60.
                        PayType = 2;
                        resetButtonColor();
                        btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + (decBalance - decCash - decCheck).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decCreditcard = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                    }

                    if (Options.ZeroPayRate != "" && Options.ZeroPayRate != "0")
                    {
                        // The rate is a percentage: "3" becomes 0.03.
                        decimal dz = Convert.ToDecimal(Options.ZeroPayRate) * 0.01M;
                        if (dz > 0)
                        {
                            // Rounded to cents with midpoints away from zero. Example: 100.00 ×
                            // 0.03 = 3.00, and 33.33 × 0.03 = 0.9999 rounds to 1.00.
                            decZeropay = Math.Round((decCreditcard * dz), 2, MidpointRounding.AwayFromZero);
                        }
                    }
                    else
                    {
                        decZeropay = 0;
                    }
                    // The card amount is stored with the fee included, and btnPay_Click later
                    // subtracts the fee shown. Example: 100.00 becomes 103.00.
                    decCreditcard = decCreditcard + decZeropay;

                    break;

                case "Check":
                    
                    // Check takes the whole balance when cash covers it or the card amount (net)
                    // equals it.
                    if (decBalance <= decCash || decBalance == (decCreditcard - decColumn3Value))
                    {
                        PayType = 3;
                        resetButtonColor();
                        btnCheck.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + decBalance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decCheck = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                        decCash = decCreditcard = 0;
                    }
                    else if (decBalance > decCash + (decCreditcard - decColumn3Value))
                    {
                        // Otherwise check takes what cash and card leave. Example: balance 100
                        // with cash 25 gives check 75.
                        PayType = 3;
                        resetButtonColor();
                        btnCheck.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + (decBalance - decCash - decCreditcard).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        decCheck = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                    }
                    break;

                default:
                    break;
            }

            // Redraws with the new split.
            reCalculatePay();
        }

        /// <summary>
        /// Sets all three tender buttons back to white. Callers then highlight the one selected.
        /// </summary>
        private void resetButtonColor()
        {
            btnCash.Background = (Brush)new BrushConverter().ConvertFrom(buttonNormalColor);
            btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonNormalColor);
            btnCheck.Background = (Brush)new BrushConverter().ConvertFrom(buttonNormalColor);
        }

        /// <summary>
        /// Keypad entry that shifts digits in from the right, cash-register style, and assigns the
        /// result to the selected tender.
        /// </summary>
        private void number_Clicked(object sender, RoutedEventArgs e)
        {
            string temp = (sender as Button).Content.ToString();

            if (bFirstClickPayType)
            {
                // The first press after a tender click replaces the auto-filled amount instead of
                // adding to it.
                txtPay.Text = "$0.00";
            }

            bFirstClickPayType = false;

            if (temp != "00")
            {
                // Example: "$1.23" then "4": 1.23 × 10 = 12.30, the last character is dropped to
                // give "12.3", and inserting "4" gives "12.34".
                decimal decPerTen = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", "")) * 10;

                string strTemp = string.Format("{0:0.00}", decPerTen);
                strTemp = strTemp.Remove(strTemp.Length - 1, 1).Insert(strTemp.Length - 1, temp);
                txtPay.Text = strTemp;
            }
            else
            {
                // Example: "$1.23" then "00": 1.23 × 100 = 123.00, the last two characters are
                // dropped to give "123.", and inserting "00" gives "123.00".
                decimal decPerTen = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", "")) * 100;

                string strTemp = string.Format("{0:0.00}", decPerTen);
                strTemp = strTemp.Remove(strTemp.Length - 2, 2).Insert(strTemp.Length - 2, temp);
                txtPay.Text = strTemp;
            }

            txtPay.Text = "$" + txtPay.Text;

            // The typed amount goes only to the selected tender. With PayType 0 the box changes
            // but no tender does.
            switch (PayType)
            {
                case 1:
                    decCash = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                    break;

                case 2:
                    decCreditcard = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                    break;

                case 3:
                    decCheck = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                    break;

                default:
                    break;
            }

            reCalculatePay();
        }

        /// <summary>
        /// Sets the entry box and the selected tender to zero. Other tenders keep their amounts.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtPay.Text = "$0.00";

            switch (PayType)
            {
                case 1:
                    decCash = 0;
                    break;
                case 2:
                    decCreditcard = 0;
                    break;
                case 3:
                    decCheck = 0;
                    break;
                default:
                    break;
            }
            reCalculatePay();
        }

        /// <summary>
        /// Bill buttons add their amount to cash, switching to cash first if needed. Errors are
        /// logged to file and shown.
        /// </summary>
        private void Money_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (PayType != (int)PayTypes.CASH)
                {
                    // The simulated cash click sets bFirstClickPayType, so the bill below is added
                    // to $0.00, not to the auto-filled balance.
                    this.btnCash.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }

                if (bFirstClickPayType)
                {
                    txtPay.Text = "$0.00";
                }

                bFirstClickPayType = false;
                // The amount comes from the button's Name after its first four characters. A name
                // whose tail is not a number throws and reaches the catch below.
                decimal decAddAmt = Convert.ToDecimal((sender as Button).Name.Substring(4));
                txtPay.Text = "$" + (Convert.ToDecimal(txtPay.Text.ToString().Replace("$", "")) + decAddAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                // reCalculatePay redraws this label in the currency format straight afterwards.
                lblCash.Content = txtPay.Text;
                decCash = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                reCalculatePay();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgPrePay-Money_Clicked() : " + ex.Message.ToString());
                MessageBox.Show("dlgPrePay-Money_Clicked() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Records part of the balance as held on one tender and closes. The first hold creates the
        /// shared list and asks for the tender; later holds keep the current one. Any pickup amount
        /// is taken out before the hold is recorded.
        /// </summary>
        private void btnHoldPrepay_Click(object sender, RoutedEventArgs e)
        {
            // A tender must be selected before anything is held.
            if (this.PayType == 0)
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please select payment type !";
                dlg.ShowDialog();
                return;
            }

            PrepayHold prepayHold = new PrepayHold();

            // On the first hold the tender is chosen in PrepayHoldPaytype. Cancelling sets the
            // list back to null, so the shared state is as it was before.
            if (GlobalValue.PrepayHoldList == null)
            {
                GlobalValue.PrepayHoldList = new List<PrepayHold>();

                // Placeholder values, replaced by the amounts computed at the end of this method.
                prepayHold.HoldInvoice = this.InvoiceNo;
                prepayHold.HoldAmount = this.decBalance;
                prepayHold.HoldPayType = 0;
                prepayHold.DecCash = 0;
                prepayHold.DecCreditcard = 0;
                prepayHold.DecCheck = 0;
                prepayHold.BoFinalTxn = false;

                PrepayHoldPaytype prepayHoldPayType = new PrepayHoldPaytype();
                prepayHoldPayType.ShowDialog();

                if (prepayHoldPayType.DialogResult == true)
                {
                    PayType = prepayHoldPayType.PayType;
                }
                else
                {
                    GlobalValue.PrepayHoldList = null;
                    return;
                }
                prepayHold.HoldPayType = PayType;
            }
            else
            {
                prepayHold.HoldInvoice = this.InvoiceNo;
                prepayHold.HoldAmount = this.decBalance;
                prepayHold.HoldPayType = 0;
                prepayHold.DecCash = 0;
                prepayHold.DecCreditcard = 0;
                prepayHold.DecCheck = 0;
                prepayHold.BoFinalTxn = false;
            }

            // The pickup part is removed from Deposit and Total and taken off the tenders in the
            // order cash, card, check. Example: pickup 30, cash 20, card 50 gives cash 0 and, with
            // 10 left, card 40.
            if (PickupAmt > 0)
            {
                decimal decTotalPickupAmount = PickupAmt;
                Deposit = Deposit - decTotalPickupAmount;
                Total = Total - decTotalPickupAmount;
                if (Cash - decTotalPickupAmount >= 0)
                {
                    Cash = Cash - decTotalPickupAmount;
                    decTotalPickupAmount = 0;
                }
                else
                {
                    decTotalPickupAmount = decTotalPickupAmount - Cash;
                    Cash = 0;

                    if (decTotalPickupAmount > 0)
                    {
                        if (CreditCard - decTotalPickupAmount >= 0)
                        {
                            CreditCard = CreditCard - decTotalPickupAmount;
                            decTotalPickupAmount = 0;
                        }
                        else
                        {
                            decTotalPickupAmount = decTotalPickupAmount - CreditCard;
                            CreditCard = 0;

                            if (decTotalPickupAmount > 0)
                            {
                                if (Check - decTotalPickupAmount >= 0)
                                {
                                    Check = Check - decTotalPickupAmount;
                                    decTotalPickupAmount = 0;
                                }
                                else
                                {
                                    // When all three tenders together are short of the pickup
                                    // amount, only a log line is written and the rest of the
                                    // pickup is not deducted.
                                    GlobalModules.writeMessageToFile("dlgPrePay-btnOK_Clicked() : pay with pickup " + CustomerName + " : " + PickupAmt.ToString() + ", " + lblCash.Content + ", " + lblCreditcard.Content + ", " + lblCheck.Content);
                                }
                            }
                        }
                    }
                }

                // Written without "$". The parses below remove "$" only if it is present, so these
                // still read back.
                lblCash.Content = string.Format("{0:0.00}", Cash);
                lblCreditcard.Content = string.Format("{0:0.00}", CreditCard);
                lblCheck.Content = string.Format("{0:0.00}", Check);
                txtTotal.Text = string.Format("{0:0.00}", Total);
                txtTendered.Text = string.Format("{0:0.00}", Deposit);
            }

            // The held amount is the balance shown less any pickup part, put entirely on the chosen tender.
            switch (PayType)
            {
                // Example: balance 100 with pickup 30 holds 70 on this tender and sets the other
                // two labels to zero.
                case (int)PayTypes.CASH:
                    PayType = 1;
                    resetButtonColor();
                    btnCash.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                    txtPay.Text = "$" + (decBalance - PickupAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblCash.Content = txtPay.Text;
                    lblCreditcard.Content = lblCheck.Content = "$0.00";
                    Deposit = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                    Tendered = Deposit;
                    txtPay.Text = Deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    break;

                case (int)PayTypes.CreditCard:
                    PayType = 2;
                    resetButtonColor();
                    btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                    txtPay.Text = "$" + (decBalance - PickupAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblCreditcard.Content = txtPay.Text;
                    lblCash.Content = lblCheck.Content = "$0.00";
                    Deposit = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                    Tendered = Deposit;
                    txtPay.Text = Deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    break;

                case (int)PayTypes.Check:
                    PayType = 3;
                    resetButtonColor();
                    btnCheck.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                    txtPay.Text = "$" + (decBalance - PickupAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblCheck.Content = txtPay.Text;
                    lblCreditcard.Content = lblCash.Content = "$0.00";
                    Deposit = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                    Tendered = Deposit;
                    txtPay.Text = Deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    break;
            }

            // Read back from the labels so the three tender properties hold only the chosen
            // tender's amount.
            Cash = Convert.ToDecimal(lblCash.Content.ToString().Replace("$", ""));
            CreditCard = Convert.ToDecimal(lblCreditcard.Content.ToString().Replace("$", ""));
            Check = Convert.ToDecimal(lblCheck.Content.ToString().Replace("$", ""));
            Deposit = Cash + CreditCard + Check;

            Balance = Total - Deposit;

            // The first hold records its full amounts.
            if(GlobalValue.PrepayHoldList.Count == 0)
            {
                prepayHold.DecCash = Cash;
                prepayHold.DecCreditcard = CreditCard;
                prepayHold.DecCheck = Check;
                prepayHold.HoldAmount = Deposit;
                prepayHold.HoldPayType = PayType;
                prepayHold.BoFinalTxn = false;
            }
            else
            {
                // A later hold records only the increase over earlier entries. Example: earlier
                // HoldAmount 70 and Deposit 100 give 30. A tender that is not positive records 0.
                prepayHold.DecCash = Cash > 0 ? Cash - GlobalValue.PrepayHoldList.Sum(x => x.DecCash) : 0;
                prepayHold.DecCreditcard = CreditCard > 0 ? CreditCard - GlobalValue.PrepayHoldList.Sum(x => x.DecCreditcard) : 0;
                prepayHold.DecCheck = Check > 0 ? Check - GlobalValue.PrepayHoldList.Sum(x => x.DecCheck) : 0;
                prepayHold.HoldAmount = Deposit - GlobalValue.PrepayHoldList.Sum(x => x.HoldAmount);
                prepayHold.HoldPayType = PayType;
                prepayHold.BoFinalTxn = false;
            }
            GlobalValue.PrepayHoldList.Add(prepayHold);
            // A hold produces no change.
            DisplayChange = "";
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Credit can be toggled only when pickup + subtotal − discount + upcharge, less the Tax
        /// property, is positive.
        /// </summary>
        private void btnCredit_Click(object sender, RoutedEventArgs e)
        {
            if (decPickupTotal + decSubtotal - decDiscount + decUpcharge - Tax > 0)
            {
                applyCustomerCredit();
            }
        }

        /// <summary>
        /// Toggles customer credit on or off and then recomputes the amounts due.
        /// </summary>
        private void applyCustomerCredit()
        {
            // The amount still owed after earlier prepayments. It is used only when applying
            // credit, while decCredit is still 0.
            decimal decRealTotal = decTotal - decPrepaidPrev;

            // A reference comparison with the shared Brushes.LightPink instance, which
            // initialAssignLocalValues and the else branch below both assign.
            if ((btnCredit.Background) == Brushes.LightPink)
            {
                btnCredit.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
            
                // Example: credit 50 against 30 owed applies 30, and the button shows 20.00 left.
                // Credit 20 against 30 owed applies 20, and the button shows 0.00.
                if (decCreditOriginal >= decRealTotal)
                {
                    decCredit = decRealTotal;
                    btnCredit.Content = ("Credit(" + (decCreditOriginal - decRealTotal).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")");
                }
                else
                {
                    decCredit = decCreditOriginal;
                    btnCredit.Content = ("Credit(0.00)");
                }
            }
            else
            {
                btnCredit.Background = Brushes.LightPink;
                decCredit = 0;    
                btnCredit.Content = ("Credit(" + decCreditOriginal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")");
            }
            
            // Puts the new balance back onto a tender.
            reCalculateAmountDue();
        }

        /// <summary>
        /// Recomputes total and balance with the current credit and puts the whole balance on the
        /// first tender in use, checked in the order cash, card, check, falling back to cash. The
        /// locals share the field names and are copied into the fields below.
        /// </summary>
        private void reCalculateAmountDue()
        {
            decimal decTotal = (decPickupTotal + decSubtotal ) - decDiscount - decCredit + decUpcharge + decTax;
            decimal decBalance = decTotal - PrepaidPrev;

            this.decTotal = decTotal;
            this.decBalance = decBalance;
            this.decTendered = this.decBalance;

            // Only one tender is kept: any split is replaced by the first non-zero tender taking
            // the full new balance.
            if (decCash > 0)
            {
                decCash = decBalance;
                txtPay.Text = decCash.ToString("C");
                decCreditcard = decCheck = 0;
            }
            else if (decCreditcard > 0)
            {
                decCreditcard = decBalance;
                txtPay.Text = decCreditcard.ToString("C");
                decCash = decCheck = 0;
            }
            else if (decCheck > 0)
            {
                decCheck = decBalance;
                txtPay.Text = decCheck.ToString("C");
                decCash = decCreditcard = 0;
            }
            else
            {
                decCash = decBalance;
                txtPay.Text = decCash.ToString("C");
                decCreditcard = decCheck = 0;
            }

            reCalculatePay();
        }

        /// <summary>
        /// Central refresh: decTendered becomes the sum of the three tenders, card including fee.
        /// Example: cash 50 + card 51.50 = 101.50. Every amount is then redrawn.
        /// </summary>
        private void reCalculatePay()
        {
            decTendered = decCash + decCreditcard + decCheck;
            decChange = decTendered - decBalance;

            displayAmountsToTextbox();
        }

        private void btnPickupTogether_Click(object sender, RoutedEventArgs e)
        {
            MsgFromPrepay = "Pickup Together";
            // Passes the current balance so the pickup screen can collect it together with the
            // pickup.
            showPickupScreen(decBalance);
        }

        /// <summary>
        /// Hosts the pickup control in a borderless, topmost, modal 1024×760 window, then drives
        /// this dialog's buttons in code according to the result. Any exception is shown in a
        /// message box.
        /// </summary>
        private void showPickupScreen(decimal parPrepayBalance)
        {
            try
            {
                // SelectedCustomer must be set, since its ID and contact fields fill the pickup
                // screen.
                PickupNewVer2 dlg = new PickupNewVer2(this.SelectedCustomer.ID);
                dlg.PrepayAmount = parPrepayBalance;
                dlg.CustomerName = (SelectedCustomer.LastName) + " " + (SelectedCustomer.FirstName);
                dlg.CustomerCredit = SelectedCustomer.Credit;
                dlg.GroupAccountID = SelectedCustomer.GroupAccountID;
                dlg.StrCustomerInfo = CustomerInfo;
                dlg.StrChargeBalance = SelectedCustomer.AccountBalance;
                dlg.CustomerAddress = SelectedCustomer.Address;
                dlg.CustomerPhoneNo = SelectedCustomer.PhoneArea + "-" + SelectedCustomer.PhoneMid + "-" + SelectedCustomer.PhoneLast;
                dlg.MsgFromPrepay = "Pickup Together";

                Window window_Pickup2nd = new Window();
                window_Pickup2nd.Title = "PickupNewVer2";
                window_Pickup2nd.Content = dlg;
                window_Pickup2nd.Height = 760;
                window_Pickup2nd.Width = 1024;
                window_Pickup2nd.WindowStyle = WindowStyle.None;
                window_Pickup2nd.Topmost = true;
                window_Pickup2nd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window_Pickup2nd.ShowDialog();

                if (dlg.DialogResult == true)
                {
                    if (dlg.AmountFromPickup > 0)
                    {
                        // The amount is written without "$". The tender click below usually
                        // overwrites it with the balance.
                        txtPay.Text = (dlg.AmountFromPickup).ToString();

                        // The pickup's combined pay types map to one tender here: 1, 4, 5 and 7 to
                        // cash; 2 and 6 to card; 3 to check; anything else to cash.
                        switch (dlg.PayTypePickup)
                        {
                            case 1:
                            case 4:
                            case 5:
                            case 7:
                                this.btnCash.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                                break;

                            case 2:
                            case 6:
                                this.btnCreditcard.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                                break;

                            case 3:
                                this.btnCheck.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                                break;

                            default:
                                this.btnCash.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                                break;
                        }
                        // Pay then runs with MsgFromPrepay set to "Pickup Together", so a card
                        // portion closes without opening the terminal dialog.
                        this.btnPay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }
                    else
                    {
                        // No amount from the pickup: the selected tender is cleared before Pay
                        // runs.
                        this.btnClear.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        this.btnPay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnZeropay_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
