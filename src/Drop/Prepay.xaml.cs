/*
 * Runs a WPF dialog that takes a prepayment for a customer order and splits it across cash, credit
 * card and check. On load it works out the total from the amounts the caller set, can fold in a
 * held prepayment from GlobalValue, and then selects cash. The pay-type buttons, the keypad and
 * the money buttons write amounts into three labels, and reCalculate adds those labels into the
 * tendered figure. The labels and text boxes are the working state that btnPay_Click and
 * btnHoldPrepay_Click parse back into decimals. Paying classifies the mix of methods, logs it and,
 * when card integration is on, runs the card terminal dialog; holding records the type and amounts
 * without charging. The caller reads the results from the public properties after the window
 * closes.
 */
using System;
using System.Windows;
using System.Globalization; 
using System.Windows.Media; 
using System.Collections.Generic;

using MainModule.Common;
using MainModule.Model; 

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for Prepay.xaml
    /// </summary>
    public partial class Prepay : Window
    {
        #region properties
        /// <summary>
        /// This bool hides Window.DialogResult, so setting it does not change what ShowDialog
        /// returns. The owner must read this property after the window closes. It is false after
        /// Cancel or a partially approved card. It is true when a hold or a completed payment
        /// closes the window.
        /// </summary>
        public bool DialogResult { get; set; }
        /// <summary>
        /// Set when paying to the tendered amount minus the balance, with a dollar sign; for
        /// example, 120.00 tendered on 100.00 gives "$20.00". A hold clears it to an empty string.
        /// </summary>
        public string DisplayChange { get; set; }
        /// <summary>
        /// 0 means no type is chosen yet, which btnHoldPrepay_Click rejects. The Cash, Creditcard
        /// and Check buttons set 1, 2 and 3. A full payment may replace this with a combined
        /// PAY_TYPE value that covers each method with a positive amount.
        /// </summary>
        public int PayType { get; set; } 
        public decimal Subtotal { get; set; }
        public decimal Discount { get; set; }
        public decimal Upcharge { get; set; }
        public decimal Credit { get; set; }
        public decimal Tax { get; set; }
        /// <summary>
        /// Computed in Window_Loaded. btnPay_Click replaces it with the balance shown on screen,
        /// and a hold with a pickup amount reduces it by that amount.
        /// </summary>
        public decimal Total { get; set; }
        public decimal Balance { get; set; }
        /// <summary>
        /// On payment this is the smaller of the tendered amount and the balance. After a hold, or
        /// after finishing a held prepayment, it is the sum of the cash, card and check labels.
        /// </summary>
        public decimal Deposit { get; set; }
        public decimal Zeropay { get; set; }
        /// <summary>
        /// reCalculate keeps this equal to the sum of the three method labels, and Changes equal to
        /// that sum minus Deposit, while a single pay type is active.
        /// </summary>
        public decimal Tendered { get; set; }
        public decimal Changes { get; set; }
        /// <summary>
        /// Copied from the labels when paying or holding. In hold mode, Window_Loaded shows the
        /// caller's values in txtPay before any label is read.
        /// </summary>
        public decimal Cash { get; set; }
        public decimal CreditCard { get; set; }
        public decimal Check { get; set; }
        public decimal Prepaid { get; set; }

        /// <summary>
        /// Added to Total on load. btnHoldPrepay_Click takes it back out, because a held prepayment
        /// does not include the pickup.
        /// </summary>
        public decimal PickupAmt { get; set; }
        /// <summary>
        /// Starts empty rather than null. It is placed before the new invoice number, separated by
        /// a space, in the invoice list sent to the card terminal.
        /// </summary>
        string pickupInvoiceNos = "";
        public string PickupInvoiceNos
        {
            get { return pickupInvoiceNos; } set { pickupInvoiceNos = value; }
        }

        public string InvoiceNo { get; set; }
        int DepositOrTenderded = 2;
        int yOffset = 150;

        public string CustomerProfileId { get; set; }
        public string CustomerPaymentProfileId { get; set; }
        public string CustomerShippingProfileID { get; set; }
        public string CardExpDate { get; set; }
        public int CustomerID { get; set; }
        public string CustomerName { get; set; }

        public CustomerSimply SelectedCustomer { get; set; }

        public string DiscountItem { get; set; }
        public string DiscountNumber { get; set; }

        public string HoldInvoices { get; set; }

        /// <summary>
        /// Set true only by btnHoldPrepay_Click. Completing a held prepayment or a non-terminal
        /// full payment sets it back to false.
        /// </summary>
        public bool boHoldPrepay { get; set; }
        /// <summary>
        /// Copies PayType at the moment of a hold, so the caller knows which method the held amount
        /// belongs to.
        /// </summary>
        public int HoldPayType { get; set; }
        /// <summary>
        /// Set false when a held prepayment is reopened and again after a new hold. btnPay_Click
        /// sets it true when it completes a held prepayment.
        /// </summary>
        public bool boHoldPrepayFinalTr { get; set; }
        /// <summary>
        /// When true, the card terminal receives the existing InvoiceNo. Otherwise a fresh number
        /// is taken from Invoice and appended to the pickup invoice numbers.
        /// </summary>
        public bool boEditInvoice { get; set; }

        public List<string> InvoiceNosList { get; set; }

        public bool boPaywithPickup { get; set; }
        #endregion


        #region Window Events
        /// <summary>
        /// ARGB hex strings that BrushConverter turns into a new brush every time a button is
        /// painted. The normal colour is used on all three method buttons, and the pressed colour
        /// marks the active method.
        /// </summary>
        const string buttonNormalColor      = "#FFF387C2";
        const string buttonPressedColor     = "#FF6464EA";
        /// <summary>
        /// Set true by a pay-type click so that the next keypad or money press starts from $0.00
        /// instead of adding digits to the amount already filled in.
        /// </summary>
        bool bFirstClickPayType;

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public Prepay()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Initialisation order matters: Credit is capped before Total is computed, and Balance
            // and Tendered are copied from Total before any hold amount is added.
            resetButtonColor();

            PayType = 0;
            
            // Credit cannot be larger than the discounted, upcharged subtotal. For example,
            // Subtotal 50, Discount 5, Upcharge 0 and Credit 60 cap Credit at 45.
            if (Subtotal - Discount + Upcharge < Credit)
            {
                Credit = Subtotal - Discount + Upcharge;
            }
            else
            {
                Credit = Credit;
            }

            // Worked example: Subtotal 100, Discount 10, Upcharge 0, Credit 20, Tax 8, Prepaid 0
            // and PickupAmt 15 give 100 - 10 - 20 + 8 + 15 = 93.
            Total = Subtotal - Discount + Upcharge - Credit + Tax - Prepaid + PickupAmt;
            // Tendered starts equal to Total, so the dialog opens with the whole balance already
            // covered.
            Balance = Tendered = Total;

            displayPrice();

            hideOptionFields();

            // Reopens a held prepayment: the held amount from GlobalValue is added to Subtotal and
            // Total, and the whole new Total becomes the deposit in the held method.
            if (GlobalValue.boPrepayHold == true)
            {
                boHoldPrepayFinalTr = false;

                PayType             = GlobalValue.PrepayHoldPayType;
                Subtotal            += GlobalValue.PrepayHoldAmount;
                Total               += GlobalValue.PrepayHoldAmount;
                // Deposit is shown in the label of the held method, and the other two method
                // buttons are disabled, so the held amount stays with a single method.
                Deposit             = Total;

                txtSubtotal.Text    = Subtotal.ToString("0.00", CultureInfo.InvariantCulture);
                txtTotal.Text       = Total.ToString("0.00", CultureInfo.InvariantCulture);

                switch (PayType)
                {
                    case (int)CommonModule.PAY_TYPE.CASH:
                        lblCash.Content = Deposit.ToString("0.00", CultureInfo.InvariantCulture);
                        resetButtonColor();
                        btnCash.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        btnCash.IsEnabled = true;
                        btnCreditcard.IsEnabled = false;
                        btnCheck.IsEnabled = false;
                        break;
                    case (int)CommonModule.PAY_TYPE.CARD:
                        lblCreditcard.Content = Deposit.ToString("0.00", CultureInfo.InvariantCulture);
                        resetButtonColor();
                        btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        btnCreditcard.IsEnabled = true;
                        btnCash.IsEnabled = false;
                        btnCheck.IsEnabled = false;
                        break;
                    case (int)CommonModule.PAY_TYPE.CHECK:
                        lblCheck.Content = Deposit.ToString("0.00", CultureInfo.InvariantCulture);
                        resetButtonColor();
                        btnCheck.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        btnCheck.IsEnabled = true;
                        btnCreditcard.IsEnabled = false;
                        btnCash.IsEnabled = false;
                        break;
                    default:
                        break;
                }
                // Shows the caller-set Cash, CreditCard and Check sum. displayPrice below then
                // overwrites txtPay with the total.
                txtPay.Text = (Cash + CreditCard + Check).ToString("0.00", CultureInfo.InvariantCulture);

                reCalculate();
                displayPrice();
                // In hold mode InvoiceNo is set to "-1" before any payment runs.
                InvoiceNo = "-1";
            }
            
            bFirstClickPayType = false;

            // Simulates a Cash press so that CashCreditCheck_Clicked runs its rules and sets
            // bFirstClickPayType back to true. Whether the labels change depends on how the
            // balance compares with the card and check labels.
            btnCash.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
        }
        /// <summary>
        /// Refreshes every amount text box from the properties, formatted with two decimals and a
        /// dollar sign.
        /// </summary>
        private void displayPrice()
        {
            txtPickupAmt.Text   = "$" + string.Format("{0:0.00}", PickupAmt);
            txtSubtotal.Text    = "$" + string.Format("{0:0.00}", Subtotal);
            txtDiscount.Text    = "$" + string.Format("{0:0.00}", Discount);
            txtCredit.Text      = "$" + string.Format("{0:0.00}", Credit);
            txtTax.Text         = "$" + string.Format("{0:0.00}", Tax);
            txtTotal.Text       = "$" + string.Format("{0:0.00}", Total);
            txtBalance.Text     = "$" + string.Format("{0:0.00}", Balance);
            txtTendered.Text    = "$" + string.Format("{0:0.00}", Tendered);

            // txtTotal already starts with a dollar sign, so txtPay gets two. Every reader removes
            // all dollar signs with Replace before parsing.
            txtPay.Text         = "$" + txtTotal.Text;
        }
        /// <summary>
        /// Only hides the Zero Pay row. Nothing here shows it again.
        /// </summary>
        private void hideOptionFields()
        {
            // The Zero Pay row is shown only when the configured rate is non-zero; an empty rate
            // counts as zero.
            if (Options.ZeroPayRate == "" || Convert.ToDecimal(Options.ZeroPayRate) == 0)
            {
                lZeropay.Visibility = Visibility.Hidden;
                txtZeropay.Visibility = Visibility.Hidden;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Reads amounts from the labels and text boxes rather than the properties, because the
        /// keypad and buttons update only the controls.
        /// </summary>
        private void btnPay_Click(object sender, RoutedEventArgs e)
        {
            string printerName = SettingInfo.InvoicePrinterName;

            decimal lCash       = Convert.ToDecimal(lblCash.Content.ToString().Replace("$", ""));
            decimal lCreditcard = Convert.ToDecimal(lblCreditcard.Content.ToString().Replace("$", ""));
            decimal lCheck      = Convert.ToDecimal(lblCheck.Content.ToString().Replace("$", ""));
            Cash        = lCash;
            CreditCard  = lCreditcard;
            Check       = lCheck;

            // price is the balance shown on screen and paytotal is the shown tendered sum. Both
            // are parsed after the dollar signs are removed.
            decimal price    = Convert.ToDecimal(txtBalance.Text.ToString().Replace("$", ""));
            decimal paytotal = Convert.ToDecimal(txtTendered.Text.ToString().Replace("$", ""));

            Total   = price;

            // Deposit never exceeds the balance. For example, 130 tendered on a 100 balance gives
            // a Deposit of 100, while 60 tendered gives a Deposit of 60.
            if (paytotal >= price)
                Deposit = price;
            else
                Deposit = paytotal;

            //Cash 현금을 받을경우, 다른 금액 차감
            if (Cash > 0 && (Cash + CreditCard + Check) > Deposit)
            {
                // Example: price 100, card 30, check 0 and cash 100 tender 130, which is more than
                // Deposit 100, so Cash becomes 100 - 30 - 0 = 70. Only the property changes; the
                // label still shows 100.
                Cash = price - CreditCard - Check;
            }

            // Completes a held prepayment reopened in Window_Loaded. It skips classification,
            // logging and the card terminal.
            if (GlobalValue.boPrepayHold == true)
            {
                DisplayChange = "$" + (paytotal - price).ToString(CultureInfo.InvariantCulture);

                if (PayType == (int)CommonModule.PAY_TYPE.CASH)
                {
                    // For cash, the Cash click refills the cash label. The deposit is then taken
                    // from the displayed total, and that value is written back into txtPay, the
                    // cash label and the tendered box.
                    btnCash.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
                    Deposit = Convert.ToDecimal(txtTotal.Text.Replace("$", ""));
                    Tendered = Deposit;
                    txtPay.Text 	= Deposit.ToString("0.00", CultureInfo.InvariantCulture);
                    lblCash.Content 	= txtPay.Text;
                    txtTendered.Text 	= txtPay.Text;
                }

                boHoldPrepayFinalTr         = true;

                Cash 		    = Convert.ToDecimal(lblCash.Content.ToString().Replace("$", ""));
                CreditCard 	    = Convert.ToDecimal(lblCreditcard.Content.ToString().Replace("$", ""));
                Check 		    = Convert.ToDecimal(lblCheck.Content.ToString().Replace("$", ""));
                // The final amounts are read from the labels again. Balance is the displayed
                // balance captured as Total minus what was deposited.
                Deposit 	    = Cash + CreditCard + Check;
                Total 		    = Total;
                Balance 	    = Total - Deposit;

                this.boHoldPrepay         = false;
                DialogResult    = true;
                this.Close();
            }
            else
            {
                // Classification, logging and the terminal run only when the tender covers the
                // balance. A smaller tender falls through to the closing lines as a partial
                // deposit.
                if (paytotal >= price)
                {
                    // Each method with a positive label amount is included in the PAY_TYPE value.
                    // For example, cash 50, card 20 and check 0 give CASH_CARD, and all three at
                    // zero give NA.
                    if (lCash > 0)
                    {
                        if (lCreditcard > 0)
                        {
                            if (lCheck > 0)
                                PayType = (int)CommonModule.PAY_TYPE.CASH_CARD_CHEK;
                            else
                                PayType = (int)CommonModule.PAY_TYPE.CASH_CARD;
                        } else if (lCreditcard == 0)
                        {
                            if (lCheck > 0)
                                PayType = (int)CommonModule.PAY_TYPE.CASH_CHEK;
                            else
                                PayType = (int)CommonModule.PAY_TYPE.CASH;
                        }
                    }
                    else if (lCreditcard > 0)
                    {
                        if (lCheck > 0)
                            PayType = (int)CommonModule.PAY_TYPE.CARD_CHEK;
                        else
                            PayType = (int)CommonModule.PAY_TYPE.CARD;
                    }
                    else if (lCheck > 0)
                        PayType = (int)CommonModule.PAY_TYPE.CHEK;
                    else
                        PayType = (int)CommonModule.PAY_TYPE.NA;

                    // SelectedCustomer must be set by the caller, because its names are read here
                    // and again for the terminal. The log entry pads each of the three amounts to
                    // 8 characters and the pay type to 3.
                    GlobalModules.writeHistoryToFile((int)HistoryLogHead.PAYMENT,
                                                     "Prepay  - " +
                                                     this.SelectedCustomer.FirstName + " " + this.SelectedCustomer.LastName + " : " +
                                                     lblCash.Content.ToString().PadLeft(8) + " / " +
                                                     lblCreditcard.Content.ToString().PadLeft(8) + " / " +
                                                     lblCheck.Content.ToString().PadLeft(8) + PayType.ToString().PadLeft(3) +
                                                     " " + this.CustomerID.ToString() + " : " + this.CustomerName);

                    // The terminal dialog runs only for a positive card amount and when the
                    // CCIntegration setting equals "1". Otherwise the payment closes without it.
                    if (lCreditcard > 0 && SettingInfo.CCIntegration == "1")
                    {
                        dlgPaymentSP30 dlg = new dlgPaymentSP30();

                        // The terminal charges the card part of this prepayment, which already
                        // includes any pickup amount.
                        dlg.Total = lCreditcard.ToString("0.00", CultureInfo.InvariantCulture);
                        // PrepayOrPickup is set to 1 and the pickup amount is passed along with
                        // the customer and profile data the caller supplied.
                        dlg.PrepayOrPickup = 1;
                        dlg.PickupAmt = this.PickupAmt;
                        dlg.CustomerName = this.SelectedCustomer.FirstName + " " + this.SelectedCustomer.LastName;
                        dlg.CustomerID = this.SelectedCustomer.CustomerID;
                        dlg.AccountInfo = "";
                        dlg.AddressZipcode = "";
                        dlg.CustomerProfileId               =   CustomerProfileId;
                        dlg.CustomerPaymentProfileId        =   CustomerPaymentProfileId;
                        dlg.CustomerShippingProfileID       =   CustomerShippingProfileID;
                        dlg.CardExpDate                     =   CardExpDate;

                        if (boEditInvoice == true)
                        {
                            dlg.InvoiceNos = InvoiceNo;
                        }
                        else
                        {
                            // Takes a new invoice number from Invoice. With no pickup invoices,
                            // the list sent to the terminal starts with a space, for example "
                            // 1052".
                            Invoice invoice = new Invoice();
                            InvoiceNo   =   invoice.GetInvoiceNo().ToString();
                            dlg.InvoiceNos = pickupInvoiceNos + " " + InvoiceNo;
                        }
                        dlg.ShowDialog();

                        // dlgPaymentSP30 reports its result through the Windows Forms DialogResult
                        // type, so it is compared with DialogResult.OK.
                        if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            // Any approved terminal payment records PayType as CARD, replacing the
                            // combined value chosen above.
                            PayType = (int)CommonModule.PAY_TYPE.CARD;
                            DisplayChange = "$" + (paytotal - price).ToString(CultureInfo.InvariantCulture);

                            // A partial approval is shown in red, the approved amount is voided by
                            // its reference number, and the dialog closes with DialogResult false.
                            if (dlg.BPartialApproved == true)
                            {
                                dlgOK ok = new dlgOK();
                                ok.BFontColorRed = true;
                                ok.StrInformation = "Insufficient Balance : " + dlg.PartialApprovedAmount + "\nPlease VOID this transaction.";
                                ok.ShowDialog();

                                dlgPaymentSP30Void dlgVdSP30 = new dlgPaymentSP30Void();

                                dlgVdSP30.Total = dlg.PartialApprovedAmount;
                                dlgVdSP30.CustomerName = this.CustomerName;
                                dlgVdSP30.InvoiceNos = "";
                                dlgVdSP30.RefNum = dlg.RefNo;
                                dlgVdSP30.Type = 1;
                                dlgVdSP30.ShowDialog();


                                this.DialogResult = false;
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
                            // A declined or cancelled terminal payment leaves this dialog open.
                            return;
                        }
                    }
                    else
                    {
                        // Without the terminal, the payment is taken as entered and the change
                        // text is set from tendered minus balance.
                        this.boHoldPrepay         = false;
                        DisplayChange = "$" + (paytotal - price).ToString(CultureInfo.InvariantCulture);
                        DialogResult = true;

                    }
                }
            }

            // Every other path that reaches this point closes with DialogResult true. This
            // includes a tender below the balance, which is a partial deposit.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// The button's Content text ("Cash", "Creditcard" or "Check") selects the method. The
        /// balance comes from the text box and the three amounts from the labels.
        /// </summary>
        private void CashCreditCheck_Clicked(object sender, RoutedEventArgs e)
        {
            bFirstClickPayType = true;

            var command = (sender as System.Windows.Controls.Button).Content.ToString();

            decimal balance     = Convert.ToDecimal(txtBalance.Text.ToString().Replace("$", ""));
            decimal cash        = Convert.ToDecimal(lblCash.Content.ToString().Replace("$", ""));
            decimal creditcard  = Convert.ToDecimal(lblCreditcard.Content.ToString().Replace("$", ""));
            decimal check       = Convert.ToDecimal(lblCheck.Content.ToString().Replace("$", ""));

            switch (command)
            {
                case "Cash":
                    // If another method already equals the balance, cash takes the whole balance
                    // and the other two labels are zeroed. If not, cash takes whatever the other
                    // two leave over: balance 100 with card 40 and check 0 gives cash 60.
                    if (balance == creditcard || balance == check)
                    {
                        PayType = 1;
                        resetButtonColor();
                        btnCash.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + balance.ToString("0.00", CultureInfo.InvariantCulture);
                        lblCash.Content     =   txtPay.Text;
                        lblCreditcard.Content   =   lblCheck.Content    =   "$0.00";
                    }
                    else if (balance > creditcard + check)
                    {
                        PayType = 1;
                        resetButtonColor();
                        btnCash.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + (balance - creditcard - check).ToString("0.00", CultureInfo.InvariantCulture);
                        lblCash.Content = txtPay.Text;
                    }

                    break;
                // Same two rules as Cash, applied to the card label.
                case "Creditcard":
                    if (balance == cash || balance == check)
                    {
                        PayType = 2;
                        resetButtonColor();
                        btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + balance.ToString("0.00", CultureInfo.InvariantCulture);
                        lblCreditcard.Content = txtPay.Text;
                        lblCash.Content     =   lblCheck.Content    =   "$0.00";
                    }
                    else if (balance > cash + check)
                    {
                        PayType = 2;
                        resetButtonColor();
                        btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + (balance - cash - check).ToString("0.00", CultureInfo.InvariantCulture);
                        lblCreditcard.Content = txtPay.Text;
                    }

                    break;
                // Same two rules as Cash, applied to the check label.
                case "Check":
                    if (balance == cash || balance == creditcard)
                    {
                        PayType = 3;
                        resetButtonColor();
                        btnCheck.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + balance.ToString("0.00", CultureInfo.InvariantCulture);
                        lblCheck.Content = txtPay.Text;
                        lblCash.Content     =   lblCreditcard.Content    =   "$0.00";
                    }
                    else if (balance > cash + creditcard)
                    {
                        PayType = 3;
                        resetButtonColor();
                        btnCheck.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + (balance - cash - creditcard).ToString("0.00", CultureInfo.InvariantCulture);
                        lblCheck.Content = txtPay.Text;
                    }

                    break;
            }

            // Runs even when no rule matched, so the tendered box always reflects the current
            // labels.
            reCalculate();
        }
        /// <summary>
        /// Paints all three method buttons in the normal colour. Callers then paint the active one
        /// in the pressed colour.
        /// </summary>
        private void resetButtonColor()
        {
            btnCash.Background          = (Brush)new BrushConverter().ConvertFrom(buttonNormalColor);
            btnCreditcard.Background    = (Brush)new BrushConverter().ConvertFrom(buttonNormalColor);
            btnCheck.Background         = (Brush)new BrushConverter().ConvertFrom(buttonNormalColor);
        }
    
        /// <summary>
        /// Keypad entry shifts digits in from the right, like a cash register. With "$1.23",
        /// pressing 4 gives 12.30, which is trimmed to "12.3" and becomes "12.34"; pressing "00"
        /// gives 123.00, which becomes "123.00".
        /// </summary>
        private void number_Clicked(object sender, RoutedEventArgs e)
        {
            var command = (sender as System.Windows.Controls.Button).Content.ToString();

            // Right after a pay-type click, entry starts from zero, so pressing 5 shows $0.05.
            if (bFirstClickPayType) txtPay.Text = "$0.00";

            bFirstClickPayType = false;

            if (command != "00")
            {
                decimal tt = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", "")) * 10;
                string _dd = string.Format("{0:0.00}", tt);

                // The insert index is taken from the string's length before Remove, which puts the
                // new digit at the end of the shortened text.
                _dd = _dd.Remove(_dd.Length - 1, 1).Insert(_dd.Length - 1, command);

                txtPay.Text = _dd;
            }
            else
            {
                decimal tt = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", "")) * 100;
                string _dd = string.Format("{0:0.00}", tt);

                _dd = _dd.Remove(_dd.Length - 2, 2).Insert(_dd.Length - 2, command);
                txtPay.Text = _dd;
            }

            txtPay.Text = "$" + txtPay.Text;

            // The typed amount goes to the label of the current single method. When PayType is 0
            // or a combined value, only txtPay changes.
            switch (PayType)
            {
                case (int)CommonModule.PAY_TYPE.CASH:
                    lblCash.Content = txtPay.Text;
                    break;
                case (int)CommonModule.PAY_TYPE.CARD:
                    lblCreditcard.Content = txtPay.Text;
                    break;
                case (int)CommonModule.PAY_TYPE.CHECK:
                    lblCheck.Content = txtPay.Text;
                    break;
            }
            reCalculate();
        }

        /// <summary>
        /// Zeroes the entry box and the label of the current single method, then recalculates the
        /// tendered amount.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtPay.Text = "$0.00";

            switch (PayType)
            {
                case (int)CommonModule.PAY_TYPE.CASH:
                    lblCash.Content = "$0.00";
                    break;
                case (int)CommonModule.PAY_TYPE.CARD:
                    lblCreditcard.Content = "$0.00";
                    break;
                case (int)CommonModule.PAY_TYPE.CHECK:
                    lblCheck.Content = "$0.00";
                    break;
            }
            reCalculate();
        }

        /// <summary>
        /// Adds a fixed amount to the cash entry. Any conversion error is logged to file and shown
        /// in a message box instead of being thrown.
        /// </summary>
        private void Money_Clicked(object sender, RoutedEventArgs e)
        {

            try
            {
                
                // Money buttons always add to cash, so the Cash click handler runs first whenever
                // PayType is not 1, the value that handler sets.
                if (PayType != 1)
                    btnCash.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));

                if (bFirstClickPayType == true) txtPay.Text = "$0.00";

                bFirstClickPayType = false;

                // The button Name from its fifth character onward must parse as a decimal.
                // Example: "$20.00" in txtPay plus an amount of 10 gives "$30.00".
                string command = (sender as System.Windows.Controls.Button).Name.Substring(4);
                decimal iMoney = Convert.ToDecimal(command);

                decimal total = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", "")) + iMoney;

                txtPay.Text = "$" + total.ToString("0.00", CultureInfo.InvariantCulture);

                lblCash.Content = txtPay.Text;

                reCalculate();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgPrePay-Money_Clicked() : " + ex.Message.ToString());
                MessageBox.Show("dlgPrePay-Money_Clicked() : " + ex.Message.ToString());
            } 
        }


        /// <summary>
        /// Adds the three method labels into Tendered and works out Changes against Deposit for
        /// PayType 1, 2 or 3. For any other PayType the stored values stay as they are, but the
        /// tendered box is rewritten from them.
        /// </summary>
        private void reCalculate()
        {
            
            decimal check       = Convert.ToDecimal(lblCheck.Content.ToString().Replace("$", ""));
            decimal creditcard  = Convert.ToDecimal(lblCreditcard.Content.ToString().Replace("$", ""));
            decimal cash        = Convert.ToDecimal(lblCash.Content.ToString().Replace("$", ""));
                        
            bool boPrepayHold = GlobalValue.boPrepayHold;

            if (PayType == 1)
            {
                if (check + creditcard > 0)
                {
                    Tendered = cash + creditcard + check;
                    Changes = Tendered - Deposit;
                }
                else
                {
                    Tendered = cash + creditcard + check;
                    Changes = Tendered - Deposit;
                }

            } else if (PayType == 2)
            {
                Tendered = cash + creditcard + check;
                Changes = Tendered - Deposit;
            } else if (PayType == 3)
            {
                Tendered = cash + creditcard + check;
                Changes = Tendered - Deposit;
            }
            txtTendered.Text = "$" + Tendered.ToString("0.00", CultureInfo.InvariantCulture);
            
        }

        /// <summary>
        /// Saves the payment as a held prepayment without charging. A pay type must be selected
        /// first, otherwise a message is shown and nothing else happens.
        /// </summary>
        private void btnHoldPrepay_Click(object sender, RoutedEventArgs e)
        {
            if (PayType == 0)
            {
                dlgOK okScreen = new dlgOK();
                okScreen.StrInformation = "Please select payment type !";
                okScreen.ShowDialog();
                return;
            }

            // A new hold clears the labels and asks which method the hold uses; cancelling that
            // dialog leaves this window open. A reopened hold keeps its original method.
            if (GlobalValue.boPrepayHold == false)
            {
                txtPay.Text = "0.00";
                lblCreditcard.Content = "0.00";
                lblCash.Content = "0.00";
                lblCheck.Content = "0.00";

                var dlg = new PrepayHoldPaytype();
                dlg.ShowDialog();

                if (dlg.DialogResult == true)
                {
                    PayType = dlg.PayType;
                }
                else
                {
                    return;
                }
            }

            // Pickup charges are not part of the held prepayment. The charge is removed from the
            // deposit, total and displayed balance, then taken from cash first, then card, then check. Example:
            // pickup 30.00 with cash 20.00 and card 50.00 leaves cash 0.00 and card 40.00.
            if (PickupAmt > 0)
            {
                decimal xMoney = PickupAmt;
                
                Deposit -= xMoney;
                Total -= xMoney;
                txtBalance.Text = "$" + string.Format("{0:0.00}", Convert.ToDecimal(txtBalance.Text.Replace("$", "")) - xMoney);

                // Leftover pickup amount moves to the next method only after the current method is
                // used up. If even the check cannot absorb the rest, the case is logged and Check
                // keeps its value.
                if (Cash - xMoney >= 0)
                {
                    Cash -= xMoney;
                    xMoney = 0;
                }
                else
                {
                    xMoney = xMoney - Cash;
                    Cash = 0;

                    if (xMoney > 0)
                    {
                        if (CreditCard - xMoney >= 0)
                        {
                            CreditCard -= xMoney;
                            xMoney = 0;
                        }
                        else
                        {
                            xMoney = xMoney - CreditCard;
                            CreditCard = 0;

                            if (xMoney > 0)
                            {
                                if (Check - xMoney >= 0)
                                {
                                    Check -= xMoney;
                                    xMoney = 0;
                                }
                                else
                                {
                                    GlobalModules.writeMessageToFile("dlgPrePay-btnOK_Clicked() : pay with pickup " + this.CustomerName + 
                                                                    " : " + PickupAmt.ToString() + ", " + lblCash.Content + ", " + 
                                                                    lblCreditcard.Content + ", " + lblCheck.Content);
                                }
                            }
                        }
                    }
                }

                // These labels are written without a dollar sign. Later parsing still works
                // because Replace finds nothing to remove.
                lblCash.Content = string.Format("{0:0.00}", Cash);
                lblCreditcard.Content = string.Format("{0:0.00}", CreditCard);
                lblCheck.Content = string.Format("{0:0.00}", Check);
                txtTotal.Text = string.Format("{0:0.00}", Total);
                txtTendered.Text = string.Format("{0:0.00}", Deposit);
            }


            // Puts the whole displayed balance into the label of the held method and zeroes the
            // other two. Deposit and Tendered become that amount.
            switch (PayType)
            {
                case (int)CommonModule.PAY_TYPE.CASH:
                    PayType = 1;
                    resetButtonColor();
                    btnCash.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                    txtPay.Text = txtBalance.Text;
                    lblCash.Content = txtPay.Text;
                    lblCreditcard.Content = lblCheck.Content = "$0.00";
                    Deposit = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                    Tendered = Deposit;
                    txtPay.Text = Deposit.ToString("0.00", CultureInfo.InvariantCulture);
                    break;
                case (int)CommonModule.PAY_TYPE.CARD:
                    PayType = 2;
                    resetButtonColor();
                    btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                    txtPay.Text = txtBalance.Text;
                    lblCreditcard.Content = txtPay.Text;
                    lblCash.Content = lblCheck.Content = "$0.00";
                    Deposit = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                    Tendered = Deposit;
                    txtPay.Text = Deposit.ToString("0.00", CultureInfo.InvariantCulture);
                    break;
                case (int)CommonModule.PAY_TYPE.CHECK:
                    PayType = 3;
                    resetButtonColor();
                    btnCreditcard.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                    txtPay.Text = txtBalance.Text;
                    lblCheck.Content = txtPay.Text;
                    lblCreditcard.Content = lblCash.Content = "$0.00";
                    Deposit = Convert.ToDecimal(txtPay.Text.ToString().Replace("$", ""));
                    Tendered = Deposit;
                    txtPay.Text = Deposit.ToString("0.00", CultureInfo.InvariantCulture);
                    break;
            }

            // The final amounts are taken from the labels, so Balance is the total minus what the
            // hold covers.
            Cash = Convert.ToDecimal(lblCash.Content.ToString().Replace("$", ""));
            CreditCard = Convert.ToDecimal(lblCreditcard.Content.ToString().Replace("$", ""));
            Check = Convert.ToDecimal(lblCheck.Content.ToString().Replace("$", ""));
            Deposit = Cash + CreditCard + Check;
            Balance = Total - Deposit;

            boHoldPrepayFinalTr = false;

            // The hold log uses the same padded layout as the payment log, without the customer's
            // first and last names.
            GlobalModules.writeHistoryToFile((int)HistoryLogHead.PAYMENT, "Prepay Hold - " +
                                             lblCash.Content.ToString().PadLeft(8) + " / " + 
                                             lblCreditcard.Content.ToString().PadLeft(8) + " / " + 
                                             lblCheck.Content.ToString().PadLeft(8) + PayType.ToString().PadLeft(3) + " " + this.CustomerID.ToString() + " : " + this.CustomerName);

            // The caller can tell a hold from a payment by boHoldPrepay being true and
            // DisplayChange being empty.
            HoldPayType = PayType;
            this.boHoldPrepay         = true;
            DisplayChange = "";
            DialogResult = true;
            this.Close();
        }

        private void btnPickupTogether_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Hello");

            Window wdw = new Window
            {
                Title = "My User Control Dialog",
                Content = new PickupNewVer2()
            };

            wdw.Show();
        }

        private void btnPickupWith_Click(object sender, RoutedEventArgs e)
        {

            MessageBox.Show("Hello");
        }
    }
}
