/*
 * Builds and prints the drop-off ticket for the current order, and also resets the order form and
 * formats the pickup date. btnPrint_Click assembles the ticket in three strings (header, item
 * body, totals) from printer escape constants, business and customer fields and the slip's money
 * values. It then saves the invoice, prints store and customer copies and optional shirt tickets,
 * and may write a tag parameter file and start a tag program. Finally it opens a return dialog
 * that moves to another window. getPickupDateElite writes the boSameDayService field, and
 * btnPrint_Click reads that field later in the same pass.
 */
namespace MainModule.Drop {
    public partial class zDropTest : System.Windows.Controls.UserControl {
        /// <summary>
        /// Works out a due time from the clock and settings instead of Page_DueDateTime, stores it
        /// in dtDue and returns it as text.
        /// </summary>
        private string getPickupDate_OLD() {
            // Starts from the current date and time plus SettingInfo.dueDay days; only the date
            // part of this is kept once the parse below succeeds.
            this.dtDue = System.DateTime.Now.AddDays(MainModule.Common.SettingInfo.dueDay);
            System.DayOfWeek dOW = this.dtDue.DayOfWeek;
            try {
                // A Saturday due date takes the Saturday time from settings and every other day
                // takes the normal time. The date's short form and the time text are joined and
                // parsed back, so both must match the current culture's formats.
                if ((dOW == System.DayOfWeek.Saturday)) {
                    this.dtDue = System.DateTime.Parse((this.dtDue.ToShortDateString() + (" " + MainModule.Common.SettingInfo.dueDayTime_Sat)));
                }
                else {
                    this.dtDue = System.DateTime.Parse((this.dtDue.ToShortDateString() + (" " + MainModule.Common.SettingInfo.dueDayTime)));
                }
            }
            catch (System.Exception ex) {
                // If the parse fails, dtDue keeps the current time of day on the due date, and the
                // method still returns a string after logging and showing the error.
                MainModule.Common.GlobalModules.writeMessageToFile(("Drop Off - getPickupDate_OLD : " + ex.Message.ToString()));
                System.Windows.MessageBox.Show(("Drop Off - getPickupDate_OLD : " + ex.Message.ToString()));
            }
            // Gives the abbreviated day name, a space, then the general date and long time, all in
            // the current culture.
            return (string.Format("{0:ddd}", this.dtDue) + (" " + string.Format("{0:G}", this.dtDue)));
        }
        
        /// <summary>
        /// Same layout as getPickupDate_OLD, but it reads the page's stored due date and time and
        /// changes no state.
        /// </summary>
        private string getPickupDate() {
            return (string.Format("{0:ddd}", this.Page_DueDateTime) + (" " + string.Format("{0:G}", this.Page_DueDateTime)));
        }
        
        /// <summary>
        /// Builds the compact pickup text printed on tickets and sets boSameDayService as a side
        /// effect. For a due time of 3:00 PM on a Friday it gives "FRI 3PM" followed by the date in
        /// M/d/yyyy. For 3:30 PM it gives "FRI 3:30PM" and the date. Callers take the first three
        /// characters as the day name.
        /// </summary>
        private string getPickupDateElite() {
            string DateString = "";
            // The 12-hour value always has two digits, so a leading zero is dropped: "03" becomes
            // "3" and "11" stays as it is.
            string strHour = string.Format("{0:hh}", this.Page_DueDateTime);
            if ((strHour.Substring(0, 1) == "0")) {
                strHour = strHour.Substring(1);
            }
            // Minutes are left out when the time is on the hour.
            if ((string.Format("{0:mm}", this.Page_DueDateTime) == "00")) {
                DateString = ((string.Format("{0:ddd}", this.Page_DueDateTime).ToUpper() + (" " + (strHour + (string.Format("{0:tt}", this.Page_DueDateTime) + (" " + string.Format("{0:M/d/yyyy}", this.Page_DueDateTime)))))));
            }
            else {
                DateString = ((string.Format("{0:ddd}", this.Page_DueDateTime).ToUpper() + (" " + (strHour + (":" + (string.Format("{0:mm}", this.Page_DueDateTime) + (string.Format("{0:tt}", this.Page_DueDateTime) + (" " + string.Format("{0:M/d/yyyy}", this.Page_DueDateTime)))))))));
            }
            // The same-day flag compares short date strings of the due date and today, so the time
            // of day does not count.
            if ((this.Page_DueDateTime.ToShortDateString() == System.DateTime.Today.ToShortDateString())) {
                this.boSameDayService = true;
            }
            else {
                this.boSameDayService = false;
            }
            return DateString;
        }
        
        /// <summary>
        /// Returns the page to an empty order for the same customer. It starts a new slip object, a
        /// new slip Guid and zero piece counts, and empties the item, option and grid collections.
        /// </summary>
        private void btnClearAll_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                // The group is set to 1 before btnDC's Click is raised, so any handler that reads
                // the current group sees the reset value.
                this.Page_intCurrentGroup = 1;
                // Raising the Click event runs btnDC's handlers in code, the same path a user
                // click takes.
                this.btnDC.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                this.reorganizeToggleButton(1);
                this.Page_intMergeOrSeperate = 0;
                this.btnMerge.IsChecked = true;
                // -1 means no grid row is selected.
                this.Page_intCurrentGridIndex = -1;
                this.btnAlterationWithService.IsEnabled = false;
                this.Page_intLaundryPcs = 0;
                this.Page_intShirtPcs = 0;
                this.Page_intDryCleaningPcs = 0;
                this.Page_intAlterationPcs = 0;
                this.Page_intHouseHoldPcs = 0;
                this.Page_intOthersPcs = 0;
                // A fresh Guid keeps the next slip's data apart from the slip being cleared.
                this.slipGuid = System.Guid.NewGuid();
                this.resetTotalLabels();
                // The new slip is tied to the page's customer and starts with no deposit, balance,
                // storage or text-service flag.
                this.slip = new MainModule.Model.Slip();
                this.slip.CustomerID = this.Page_customerID;
                this.slip.DepositType = 0;
                this.slip.DepositCash = decimal.Zero;
                this.slip.DepositCheck = decimal.Zero;
                this.slip.DepositCredit = decimal.Zero;
                this.slip.Balance = decimal.Zero;
                this.slip.IsStorage = false;
                this.slip.AccountBalance = decimal.Zero;
                this.slip.IsTextService = false;
                // Items, item options and the grid rows are cleared together so no option or row
                // is left without its item.
                this.slipItems.Clear();
                this.slipItemOptions.Clear();
                this.gridItems.Clear();
            }
            catch (System.Exception ex) {
                MainModule.Common.GlobalModules.writeMessageToFile(("Drop Off - btnClearAll_Click : " + ex.Message.ToString()));
                System.Windows.MessageBox.Show(("Drop Off - btnClearAll_Click : " + ex.Message.ToString()));
            }
        }
        
        /// <summary>
        /// Saves the order and prints the tickets. It returns early on an empty order or a
        /// cancelled copies dialog. Everything else runs inside one try block, so any failure is
        /// logged and shown, and the steps after the failing line are skipped.
        /// </summary>
        private void btnPrint_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                // The slip and item groups are rebuilt before any printing text or totals are read
                // from them.
                this.reOrganizeSlipObject();
                this.reOrderingItemGroup();
                // The check is a text comparison with the label, so an empty order must show
                // exactly "0".
                if ((this.lblTotalPcs.Content.ToString() == "0")) {
                    MainModule.Common.dlgOK oKMessage = new MainModule.Common.dlgOK();
                    oKMessage.StrInformation = "You didn\'t select any items!";
                    oKMessage.ShowDialog();
                    return;
                }
                // Defaults used outside edit mode: no edit copies, and the alteration message on.
                this.EditCopies = 0;
                this.PrintAlterPriceMessage = 1;
                // In edit mode the user picks the copy count and whether the alteration message
                // prints. If the dialog returns anything other than OK or Cancel, printing goes on
                // with zero edit copies.
                if (this.Page_boEditMode) {
                    MainModule.Drop.dlgHowManyCopies frmEditCopies = new MainModule.Drop.dlgHowManyCopies();
                    if ((MainModule.Common.SettingInfo.PrtAltCondition == "1")) {
                        frmEditCopies.AlterationMessage = 1;
                    }
                    else {
                        frmEditCopies.AlterationMessage = 0;
                    }
                    frmEditCopies.ShowDialog();
                    if ((frmEditCopies.DialogResult == System.Windows.Forms.DialogResult.OK)) {
                        this.EditCopies = frmEditCopies.TotalCopies;
                        this.PrintAlterPriceMessage = frmEditCopies.AlterationMessage;
                    }
                    else if ((frmEditCopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)) {
                        return;
                    }
                }
                string strHead = "";
                // An invoice number of 101 is replaced by a new one from getInvoiceNo before it is
                // used in the header and barcode.
                if ((this.Page_invoiceNo == 101)) {
                    this.Page_invoiceNo = this.getInvoiceNo();
                }
                // Print Head & Invoice No
                strHead = (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escCenter + (MainModule.Common.RawPrinterHelper.escBigCharOn + (MainModule.Common.BusinessInfo.BusinessName.ToUpper() + "\n"))));
                // Each header line ends with "\n". The escape constants are placed ahead of the
                // text they are meant to change.
                strHead = strHead + (MainModule.Common.RawPrinterHelper.escBigCharOff + (MainModule.Common.BusinessInfo.PhoneNo + "\n"));
                strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBigCharOff + (MainModule.Common.BusinessInfo.Address + (", " + (MainModule.Common.BusinessInfo.City + (" " + (MainModule.Common.BusinessInfo.State + (" " + (MainModule.Common.BusinessInfo.Zipcode + "\n")))))))));
                strHead = (strHead + (string.Format("{0:ddd}", System.DateTime.Now).ToUpper() + (" " + (string.Format("{0:d}", System.DateTime.Now) + (" " + string.Format("{0:T}", System.DateTime.Now))))));
                strHead = (strHead + "\n\n");
                // InvoiceType 0 puts the pickup date at the top. InvoiceType 1 puts the customer,
                // phone and employee first. Any other value gives a header with only business
                // details and the print time.
                if ((MainModule.Common.SettingInfo.InvoiceType == 0)) {
                    string strDueDate = this.getPickupDateElite();
                    strHead = (strHead + (MainModule.Common.RawPrinterHelper.escLeft + (MainModule.Common.RawPrinterHelper.escBigCharOn + (strDueDate + (MainModule.Common.RawPrinterHelper.escBigCharOff + " (Pick Up)")))));
                    strHead = (strHead + "\n\n");
                    // Invoice No & Barcode
                    strHead = (strHead + MainModule.Common.RawPrinterHelper.escCenter);
                    // The printed number gets an E suffix in edit mode or a Q in quick mode. The
                    // barcode below always encodes the bare number.
                    if (this.Page_boEditMode) {
                        strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBarcodeNo + (this.Page_invoiceNo.ToString() + "E")));
                    }
                    else {
                        if (this.Page_boQuickMode) {
                            strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBarcodeNo + (this.Page_invoiceNo.ToString() + "Q")));
                        }
                        else {
                            strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBarcodeNo + this.Page_invoiceNo.ToString()));
                        }
                    }
                    strHead = (strHead + "\n");
                    // The barcode height constant comes first, then the invoice number sits
                    // between the begin and end constants, and escClear closes the barcode.
                    strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBarcodeHeight + (MainModule.Common.RawPrinterHelper.escBarcodeBegin + (this.Page_invoiceNo.ToString() + (MainModule.Common.RawPrinterHelper.escBarcodeEnd + MainModule.Common.RawPrinterHelper.escClear)))));
                    strHead = (strHead + "\n");
                    // Customer Information
                    strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBigCharOn + (this.lblCustomerInfo.Content.ToString().ToUpper() + "\n")));
                    strHead = (strHead + (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escDoubleHeight + ("Phone No. : (" + (this.customer.PhoneArea + (") " + (this.customer.PhoneMid + ("-" + this.customer.PhoneLast))))))));
                }
                else {
                    // In the InvoiceType 1 layout, the employee name is padded into a 20-character
                    // column after the phone text.
                    if ((MainModule.Common.SettingInfo.InvoiceType == 1)) {
                        // Customer Information
                        strHead = (strHead + (MainModule.Common.RawPrinterHelper.escLeft + (MainModule.Common.RawPrinterHelper.escBigCharOn + (this.lblCustomerInfo.Content.ToString().ToUpper() + "\n"))));
                        string strEmployeeName = this.getEmployeeName();
                        // An employee name of "OWNER" in any case prints as "Manager", and
                        // PrintEmployeeID 0 blanks the name altogether.
                        if ((strEmployeeName.ToUpper() == "OWNER")) {
                            strEmployeeName = "Manager";
                        }
                        if ((MainModule.Common.Options.PrintEmployeeID == 0)) {
                            strEmployeeName = "";
                        }
                        // PhoneNoShow 0 masks everything but the last part of the number, and 1
                        // prints the full number. Any other value prints no phone line and no
                        // employee name.
                        if ((MainModule.Common.Options.PhoneNoShow == 0)) {
                            strHead = (strHead + (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escDoubleHeight + (("Phone No. : (***) *** -" + (this.customer.PhoneLast + MainModule.Common.RawPrinterHelper.escBigCharOff)) + (strEmployeeName.PadLeft(20) + "\n")))));
                        }
                        else {
                            if ((MainModule.Common.Options.PhoneNoShow == 1)) {
                                strHead = (strHead + (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escDoubleHeight + (("Phone No. : (" + (this.customer.PhoneArea + (") " + (this.customer.PhoneMid + ("-" + (this.customer.PhoneLast + (MainModule.Common.RawPrinterHelper.escBigCharOff + strEmployeeName.PadLeft(20)))))))) + "\n"))));
                            }
                        }
                        string strDueDate = this.getPickupDateElite();
                        // Only the first three characters of the pickup text, the day name, go at
                        // the right margin when PrintTopReady is 1.
                        if ((MainModule.Common.Options.PrintTopReady == 1)) {
                            strHead = (strHead + (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escBarcodeNo01 + (MainModule.Common.RawPrinterHelper.escRight + strDueDate.Substring(0, 3).ToUpper()))));
                            strHead = (strHead + "\n");
                        }
                        // Invoice No & Barcode
                        strHead = (strHead + MainModule.Common.RawPrinterHelper.escCenter);
                        if (this.Page_boEditMode) {
                            strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBarcodeNo + (this.Page_invoiceNo.ToString() + "E")));
                        }
                        else {
                            if (this.Page_boQuickMode) {
                                strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBarcodeNo + (this.Page_invoiceNo.ToString() + "Q")));
                            }
                            else {
                                strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBarcodeNo + this.Page_invoiceNo.ToString()));
                            }
                        }
                        strHead = (strHead + "\n");
                        strHead = (strHead + (MainModule.Common.RawPrinterHelper.escBarcodeHeight + (MainModule.Common.RawPrinterHelper.escBarcodeBegin + (this.Page_invoiceNo.ToString() + (MainModule.Common.RawPrinterHelper.escBarcodeEnd + MainModule.Common.RawPrinterHelper.escClear)))));
                    }
                }
                // The ticket is split into header, item body and totals. A line of 48 "="
                // characters ends the header, and 48 "-" characters mark the later breaks.
                strHead = (strHead + ("\n" + (MainModule.Common.RawPrinterHelper.escClear + "================================================")));
                // Print body of item part
                string strBody = (MainModule.Common.RawPrinterHelper.escEmpOn + this.getBodyString());
                strBody = (strBody + "------------------------------------------------");
                // Print Total Part
                string strTotal = "";
                // TotalHowShow 0 shows the piece total and adds "(S n)" only when there are
                // shirts. TotalHowShow 1 splits the total into other pieces and shirts. Any other
                // value leaves the count out.
                if ((MainModule.Common.Options.TotalHowShow == 0)) {
                    strTotal = (" " + (MainModule.Common.RawPrinterHelper.escBarcodeNo01 + this.lblTotalPcs.Content.ToString()));
                    strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escBigCharOff + (MainModule.Common.RawPrinterHelper.escEmpOn + "Total Pcs")));
                    if ((this.Page_intShirtPcs > 0)) {
                        strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escBigCharOn + (" (S" + (this.Page_intShirtPcs.ToString() + ")"))));
                    }
                }
                else {
                    if ((MainModule.Common.Options.TotalHowShow == 1)) {
                        strTotal = (" " + (MainModule.Common.RawPrinterHelper.escBarcodeNo01 + this.lblTotalPcs.Content.ToString()));
                        // The non-shirt count is the label total minus shirt pieces, so 10 pieces
                        // with 3 shirts give "(D:7, S:3)". Label text that is not a number throws
                        // here and ends the print.
                        strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escBigCharOn + ((("(D:" + (System.Convert.ToInt16(this.lblTotalPcs.Content.ToString()) - this.Page_intShirtPcs).ToString()) + (", S:" + (this.Page_intShirtPcs.ToString() + (")" + (MainModule.Common.RawPrinterHelper.escBigCharOff + (MainModule.Common.RawPrinterHelper.escEmpOn + "Total Pcs")))))))));
                    }
                }
                strTotal = (strTotal + "\n");
                strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escClear + "------------------------------------------------"));
                strTotal = (strTotal + "\n");
                // Amounts use two decimals with the invariant culture and are right-aligned in 10
                // characters. For example, 12.5 becomes "$12.50" with four leading spaces.
                strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escEmpOn + (MainModule.Common.RawPrinterHelper.escRight + ("Subtotal :" + ("$" + this.slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10)))));
                strTotal = (strTotal + "\n");
                // Discount and tax lines print only when they are above zero, and the discount
                // amount carries a leading minus sign.
                if ((this.slip.Discount > decimal.Zero)) {
                    strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escEmpOn + (MainModule.Common.RawPrinterHelper.escRight + ("Discount :" + ("-$" + this.slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10)) + "\n")));
                }
                if ((this.slip.Tax > decimal.Zero)) {
                    strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escEmpOn + (MainModule.Common.RawPrinterHelper.escRight + ("     Tax :" + ("$" + this.slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10)) + "\n")));
                }
                // A separate total line prints only when Amount differs from Subtotal, so a slip
                // with no discount or tax shows just the subtotal.
                if ((this.slip.Amount != this.slip.Subtotal)) {
                    strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escEmpOn + (MainModule.Common.RawPrinterHelper.escRight + ("   Total :" + ("$" + this.slip.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10)))));
                    strTotal = (strTotal + "\n");
                }
                // The deposit line always prints, as the sum of cash, credit and check deposits,
                // even when that sum is zero.
                decimal sumDeposit = ((this.slip.DepositCash + this.slip.DepositCredit) 
                            + this.slip.DepositCheck);
                strTotal = (strTotal + (" Deposit :" + ("$" + sumDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10)));
                strTotal = (strTotal + "\n");
                // Invoice status 1 or 2 prints "LATER" instead of an amount. This branch adds no
                // newline after the balance line.
                if (((this.slip.InvoiceStatusCode == 2) 
                            || (this.slip.InvoiceStatusCode == 1))) {
                    strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escDoubleHeight + (" Balance :" + "LATER".PadLeft(10))));
                }
                else {
                    // InvoiceType 1 puts a space after the dollar sign. Other types apart from 0
                    // print no balance amount and only a line break.
                    if ((MainModule.Common.SettingInfo.InvoiceType == 0)) {
                        strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escDoubleHeight + (" Balance :" + ("$" + this.slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10))));
                    }
                    else {
                        if ((MainModule.Common.SettingInfo.InvoiceType == 1)) {
                            strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escDoubleHeight + (" Balance :" + ("$ " + this.slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10))));
                        }
                    }
                    strTotal = (strTotal + "\n");
                }
                // The condition message prints only when the setting enables it and the page flag
                // is still 1, either from the default or from the edit copies dialog.
                if ((MainModule.Common.SettingInfo.PrtAltCondition == "1")) {
                    if ((this.PrintAlterPriceMessage == 1)) {
                        strTotal = (strTotal + ("\n" + (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escEmpOn + (MainModule.Common.RawPrinterHelper.escRight + (MainModule.Common.SettingInfo.ConditionMsg1 + "\n"))))));
                    }
                }
                // add box
                string strBox = "";
                // strBox is reused for the box marker and then the delivery block; each is added
                // to the totals only when its own condition holds.
                if (this.Page_boBox) {
                    strBox = (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escLeft + (MainModule.Common.RawPrinterHelper.escBarcodeNo02 + " BOX \n")));
                    strTotal = (strTotal + strBox);
                }
                // add Delivery
                if ((this.customer.Delivery == "True")) {
                    // Delivery is tested as the text "True" on the customer record, so any other
                    // casing or value skips the block.
                    strBox = (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escCenter + (MainModule.Common.RawPrinterHelper.escBigCharOn + ("\n*** DELIVERY ***\n" + (MainModule.Common.RawPrinterHelper.escLeft + (this.customer.Address + "\n"))))));
                    strTotal = (strTotal + strBox);
                }
                // In the InvoiceType 1 layout the pickup text is split after its three-letter day
                // name, so the day and the rest of the date can carry different escape codes.
                if ((MainModule.Common.SettingInfo.InvoiceType == 1)) {
                    string strDueDate = this.getPickupDateElite();
                    strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escLeft + "Ready:\n")));
                    strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escBarcodeNo + (strDueDate.Substring(0, 3) + (MainModule.Common.RawPrinterHelper.escBigCharOn + (strDueDate.Substring(3) + "\n")))));
                }
                // add same day service
                if (this.boSameDayService) {
                    strTotal = (strTotal + (MainModule.Common.RawPrinterHelper.escBigCharOn + (MainModule.Common.RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n")));
                }
                // From here the totals split into a store copy and a customer copy. Only the
                // customer copy gets business hours and the closing thanks line.
                string strTotalForPrintStore = strTotal;
                string strTotalForPrintCustomer = "";
                // PrintBusinessHours 0 leaves out the four business hour lines from settings but
                // still resets and centres the printer.
                if ((MainModule.Common.Options.PrintBusinessHours == 0)) {
                    strTotalForPrintCustomer = (strTotal + ("\n" + (MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter)));
                }
                else {
                    strTotalForPrintCustomer = (strTotal + ("\n" + (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escCenter + (MainModule.Common.SettingInfo.businessHour1 + ("\n" + (MainModule.Common.SettingInfo.businessHour2 + ("\n" + (MainModule.Common.SettingInfo.businessHour3 + ("\n" + (MainModule.Common.SettingInfo.businessHour4 + "\n")))))))))));
                }
                // Customer.Credit is parsed as a decimal for the test but printed as its own text.
                // Text that cannot be parsed throws and ends the print. When credit exists, the
                // store copy is rebuilt from the shared totals with the credit line.
                if ((System.Convert.ToDecimal(this.customer.Credit) > decimal.Zero)) {
                    strTotalForPrintCustomer = (strTotalForPrintCustomer + (MainModule.Common.RawPrinterHelper.escCenter + (MainModule.Common.RawPrinterHelper.escEmpOn + ("You have credit $" + (this.customer.Credit + ".\n")))));
                    strTotalForPrintStore = (strTotal + ("\n" + (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escCenter + (MainModule.Common.RawPrinterHelper.escEmpOn + ("You have credit $" + (this.customer.Credit + ".\n")))))));
                }
                // Both copies end with blank lines, the paper cut constant and a newline, so each
                // ticket is cut separately.
                strTotalForPrintCustomer = (strTotalForPrintCustomer + (MainModule.Common.RawPrinterHelper.escCenter + "Thank you very much.\n"));
                strTotalForPrintCustomer = (strTotalForPrintCustomer + "\n\n\n");
                strTotalForPrintCustomer = (strTotalForPrintCustomer + MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed);
                strTotalForPrintCustomer = (strTotalForPrintCustomer + "\n");
                strTotalForPrintStore = (strTotalForPrintStore + "\n\n\n");
                strTotalForPrintStore = (strTotalForPrintStore + MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed);
                strTotalForPrintStore = (strTotalForPrintStore + "\n");
                // All
                string strAllForPrintStore = (strHead + ("\n" + (strBody + ("\n" + (strTotalForPrintStore + "\n")))));
                string strAllForPrintCustomer = (strHead + ("\n" + (strBody + ("\n" + (strTotalForPrintCustomer + "\n")))));
                // Edit, hold and quick modes update the old invoice and then save a new one, and
                // they print only store copies. Each mode takes its copy count from a different
                // source.
                if (this.Page_boEditMode) {
                    this.updateOLDInvoice();
                    this.saveNEWInvoice();
                    for (int loopCnt = 0; (loopCnt < this.EditCopies); loopCnt++) {
                        MainModule.Common.RawPrinterHelper.PrintString(this.PrinterName, strAllForPrintStore);
                    }
                }
                else {
                    // Hold mode uses the normal drop-off copy count but never prints the customer
                    // copy.
                    if (this.Page_boHoldMode) {
                        this.updateOLDInvoice();
                        this.saveNEWInvoice();
                        for (int loopCnt = 0; (loopCnt < MainModule.Common.Options.NoOfDropCopies); loopCnt++) {
                            MainModule.Common.RawPrinterHelper.PrintString(this.PrinterName, strAllForPrintStore);
                        }
                    }
                    else {
                        // Quick mode prints NoOfQuickEditCopies store copies. A count of zero
                        // prints nothing after saving.
                        if (this.Page_boQuickMode) {
                            this.updateOLDInvoice();
                            this.saveNEWInvoice();
                            for (int loopCnt = 0; (loopCnt < MainModule.Common.Options.NoOfQuickEditCopies); loopCnt++) {
                                MainModule.Common.RawPrinterHelper.PrintString(this.PrinterName, strAllForPrintStore);
                            }
                        }
                        else {
                            // A new order is saved once. The first copy is the customer version
                            // and any further copies are store versions. With NoOfDropCopies at 0
                            // no ticket prints, and with 1 only the customer copy prints.
                            this.saveInvoice();
                            for (int loopCnt = 0; (loopCnt < MainModule.Common.Options.NoOfDropCopies); loopCnt++) {
                                if ((loopCnt == 0)) {
                                    MainModule.Common.RawPrinterHelper.PrintString(this.PrinterName, strAllForPrintCustomer);
                                }
                                else {
                                    MainModule.Common.RawPrinterHelper.PrintString(this.PrinterName, strAllForPrintStore);
                                }
                            }
                            // Shirt Tag
                            if ((this.Page_intShirtPcs > 0)) {
                                // One shirt ticket is printed per NoOfShirtCopies, and only for
                                // new orders that hold shirts. Each ticket reuses the header with
                                // a shirt body and footer.
                                for (int loopCnt = 0; (loopCnt < MainModule.Common.Options.NoOfShirtCopies); loopCnt++) {
                                    if ((MainModule.Common.SettingInfo.InvoiceType == 1)) {
                                        // In the InvoiceType 1 layout the 26 characters from
                                        // "Phone No. :" are replaced by 26 spaces, so the line
                                        // keeps its length. strHead is changed in place, so later
                                        // loop passes no longer find the label.
                                        int pointUp = strHead.IndexOf("Phone No. :");
                                        if ((pointUp >= 0)) {
                                            strHead = strHead.Remove(pointUp, 26).Insert(pointUp, "                          ");
                                        }
                                    }
                                    // The shirt body is rebuilt on each pass from
                                    // getShirtBodyString, and the footer shows the shirt piece
                                    // count.
                                    string strShirtBody = (MainModule.Common.RawPrinterHelper.escEmpOn + this.getShirtBodyString());
                                    strShirtBody = (strShirtBody + "------------------------------------------------");
                                    string strShirtFooter = (MainModule.Common.RawPrinterHelper.escBarcodeNo01 + (" " + this.Page_intShirtPcs.ToString()));
                                    strShirtFooter = (strShirtFooter + "\n");
                                    strShirtFooter = (strShirtFooter + (MainModule.Common.RawPrinterHelper.escClear + "------------------------------------------------"));
                                    strShirtFooter = (strShirtFooter + "\n\n");
                                    // With a box order the footer prints "BOX" and "SHIRT" side by
                                    // side at the left; otherwise "SHIRT" is centred alone.
                                    if (this.Page_boBox) {
                                        strBox = (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escLeft + (MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "BOX ")));
                                        strShirtFooter = (strShirtFooter + strBox);
                                        strShirtFooter = (strShirtFooter + (MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT"));
                                        strShirtFooter = (strShirtFooter + "\n");
                                    }
                                    else {
                                        strShirtFooter = (strShirtFooter + (MainModule.Common.RawPrinterHelper.escCenter + (MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT")));
                                        strShirtFooter = (strShirtFooter + "\n");
                                    }
                                    // InvoiceType 1 shirt tickets end with the full pickup text
                                    // under "Ready:", while other types only add a blank line
                                    // before the cut.
                                    if ((MainModule.Common.SettingInfo.InvoiceType == 1)) {
                                        string strDueDate = this.getPickupDateElite();
                                        strShirtFooter = (strShirtFooter + (MainModule.Common.RawPrinterHelper.escClear + (MainModule.Common.RawPrinterHelper.escLeft + "Ready:\n")));
                                        strShirtFooter = (strShirtFooter + (MainModule.Common.RawPrinterHelper.escBigCharOn + (strDueDate + "\n\n")));
                                    }
                                    else {
                                        strShirtFooter = (strShirtFooter + "\n");
                                    }
                                    strShirtFooter = (strShirtFooter + MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed);
                                    strShirtFooter = (strShirtFooter + "\n");
                                    string strAllForShirt = (strHead + ("\n" + (strShirtBody + ("\n" + (strShirtFooter + "\n")))));
                                    MainModule.Common.RawPrinterHelper.PrintString(this.PrinterName, strAllForShirt);
                                }
                            }
                        }
                    }
                }
                // Tags are handled when the tag printer option is not "0" and the no-tag button is
                // unchecked, after all tickets are printed.
                if ((MainModule.Common.SettingInfo.TagPrinterOption != "0")) {
                    if ((this.btnNoTag.IsChecked == false)) {
                        bool bPrintTag = true;
                        // Wholesale customers are always asked, and so are edits when
                        // editTagPrinting is 0. All other cases print tags without asking.
                        if (((this.customer.wholeSaleCustomer == true) 
                                    || (this.Page_boEditMode && (MainModule.Common.SettingInfo.editTagPrinting == 0)))) {
                            MainModule.Common.dlgYesNo cfm = new MainModule.Common.dlgYesNo();
                            cfm.MyQuestion = "Do you want to print tags?";
                            cfm.ShowDialog();
                            if ((cfm.DialogResult == System.Windows.Forms.DialogResult.Yes)) {
                                bPrintTag = true;
                            }
                            else {
                                bPrintTag = false;
                            }
                        }
                        // The tag file is written only for a tag printer whose name contains
                        // "Star700" and whose option contains "S". The option's first character is
                        // dropped, and the remainder is both the program argument and, by its
                        // first character, the lead field of each line.
                        if (MainModule.Common.SettingInfo.TagPrinterName.Contains("Star700")) {
                            if ((bPrintTag && MainModule.Common.SettingInfo.TagPrinterOption.Contains("S"))) {
                                string tag_param = MainModule.Common.SettingInfo.TagPrinterOption.Substring(1);
                                // LDPcs gives one LD line per piece, and the remaining pieces of
                                // the slip each get a DC line.
                                int pcStarch = this.slip.LDPcs;
                                int pcDryCleaning = (this.slip.Pieces - this.slip.LDPcs);
                                string path = System.IO.Directory.GetCurrentDirectory();
                                string filename = "parameter.txt";
                                path = "C:\\Global\\";
                                string fname = System.IO.Path.Combine(path, filename);
                                string strTagItem = "";
                                strTagItem = tag_param.Substring(0, 1);
                                strTagItem = (strTagItem + ",");
                                // The invoice number is zero-padded to six digits, so 4521 becomes
                                // "004521".
                                strTagItem = (strTagItem + string.Format("{0:D6}", this.Page_invoiceNo));
                                strTagItem = (strTagItem + ",");
                                // When last plus first name has fewer than 14 letters,
                                // "LAST,FIRST" is padded to 14 characters. For example, 5 and 4
                                // letters give 10 characters plus 4 spaces.
                                int nameLength = (this.customer.LastName.Length + this.customer.FirstName.Length);
                                if ((nameLength < 14)) {
                                    strTagItem = (strTagItem + this.customer.LastName.ToUpper());
                                    strTagItem = (strTagItem + ",");
                                    strTagItem = (strTagItem + this.customer.FirstName.ToUpper());
                                    strTagItem = strTagItem.PadRight((strTagItem.Length + (13 - nameLength)));
                                }
                                else {
                                    string strName = "";
                                    // Longer names are cut so the letters total 14. A last name
                                    // over 14 letters keeps its first 14 and an empty first name;
                                    // otherwise the first name is cut to fill the rest.
                                    if ((this.customer.LastName.Length > 14)) {
                                        strName = (this.customer.LastName.Substring(0, 14) + ",");
                                    }
                                    else {
                                        strName = (this.customer.LastName + ("," + this.customer.FirstName.Substring(0, (14 - this.customer.LastName.Length))));
                                    }
                                    strTagItem = (strTagItem + strName);
                                }
                                strTagItem = (strTagItem + ",");
                                // The phone number is written as area, middle and last parts
                                // joined by hyphens, whatever the display setting above.
                                strTagItem = ((((strTagItem + this.customer.PhoneArea) + "-") 
                                            + (this.customer.PhoneMid + "-")) 
                                            + this.customer.PhoneLast);
                                strTagItem = (strTagItem + ",");
                                // The due field is the day label, a space and the month and day
                                // from the due date label. Both are zero-padded, so "3/7/..."
                                // gives "03/07". The label needs at least two numeric parts split
                                // by '/', or the conversion throws.
                                strTagItem = (strTagItem + this.lblDueDay.Content.ToString());
                                strTagItem = (strTagItem + " ");
                                string[] curDueDay = this.lblDueDate.Content.ToString().Split('/');
                                curDueDay[0] = string.Format("{0:D2}", System.Convert.ToInt16(curDueDay[0]));
                                curDueDay[1] = string.Format("{0:D2}", System.Convert.ToInt16(curDueDay[1]));
                                strTagItem = ((strTagItem + curDueDay[0]) 
                                            + ("/" 
                                            + curDueDay[1]));
                                strTagItem = (strTagItem + ",");
                                // The drop-off day and date use the invariant culture, so the day
                                // name is always in English and the date is MM/dd.
                                strTagItem = (strTagItem + System.DateTime.Now.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture));
                                strTagItem = (strTagItem + " ");
                                strTagItem = (strTagItem + System.DateTime.Now.ToString("MM/dd", System.Globalization.CultureInfo.InvariantCulture));
                                strTagItem = (strTagItem + ",");
                                // The old parameter file is deleted first, and each line is then
                                // appended by opening the file again. The file holds only this
                                // order's tags.
                                System.IO.File.Delete(fname);
                                // Each DC line gets the same fixed tail, with the starch field
                                // left empty.
                                for (int loop = 0; (loop < pcDryCleaning); loop++) {
                                    string strLastTag = (strTagItem + "DC,,1,01/01/2000,");
                                    using (System.IO.StreamWriter file = new System.IO.StreamWriter(fname, true)) {
                                        file.WriteLine(strLastTag);
                                    }
                                }
                                // Each LD line takes one starch level in the order NO, LGT, MED,
                                // HVY, EXT and decrements that page counter. With 2 NO and 1 HVY,
                                // three pieces get NO, NO, HVY. Once all counters are zero, the
                                // remaining lines end after "LD,".
                                for (int loop = 0; (loop < pcStarch); loop++) {
                                    string strEveryTag = (strTagItem + "LD,");
                                    if ((this.intNoStarch != 0)) {
                                        strEveryTag = (strEveryTag + "NO,1,01/01/2000,");
                                        this.intNoStarch = (this.intNoStarch - 1);
                                    }
                                    else {
                                        if ((this.intLgtStarch != 0)) {
                                            strEveryTag = (strEveryTag + "LGT,1,01/01/2000,");
                                            this.intLgtStarch = (this.intLgtStarch - 1);
                                        }
                                        else {
                                            if ((this.intMedStarch != 0)) {
                                                strEveryTag = (strEveryTag + "MED,1,01/01/2000,");
                                                this.intMedStarch = (this.intMedStarch - 1);
                                            }
                                            else {
                                                if ((this.intHvyStarch != 0)) {
                                                    strEveryTag = (strEveryTag + "HVY,1,01/01/2000,");
                                                    this.intHvyStarch = (this.intHvyStarch - 1);
                                                }
                                                else {
                                                    if ((this.intExtHvyStarch != 0)) {
                                                        strEveryTag = (strEveryTag + "EXT,1,01/01/2000,");
                                                        this.intExtHvyStarch = (this.intExtHvyStarch - 1);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    using (System.IO.StreamWriter file = new System.IO.StreamWriter(fname, true)) {
                                        file.WriteLine(strEveryTag);
                                    }
                                }
                                // The tag program is started from the same folder with the option
                                // text as its argument. CloseMainWindow asks it to close its
                                // window, and Close then releases this process handle.
                                System.Diagnostics.Process process = System.Diagnostics.Process.Start(System.IO.Path.Combine(path, "ts.exe"), tag_param);
                                process.CloseMainWindow();
                                process.Close();
                            }
                        }
                    }
                }
                // After printing, the return dialog picks the next window. Choice 0 returns to
                // login or the drop-off menu depending on checkPassword, 1 starts a new drop-off
                // and 2 opens pickup, all for the same customer.
                dlgDropReturn frmOption = new dlgDropReturn();
                frmOption.ShowDialog();
                if ((frmOption.DialogResult == System.Windows.Forms.DialogResult.OK)) {
                    // With checkPassword set, the user goes through Login before the drop-off
                    // menu; otherwise DropMain opens directly for this customer.
                    if ((frmOption.ButtonChoice == 0)) {
                        if (MainModule.Common.SettingInfo.checkPassword) {
                            MainModule.Drop.Login menu = new MainModule.Drop.Login(1);
                            MainModule.Common.GlobalModules.JumpToWindow(this, menu);
                        }
                        else {
                            MainModule.Drop.DropMain menu = new MainModule.Drop.DropMain(this.Page_customerID, 1);
                            MainModule.Common.GlobalModules.JumpToWindow(this, menu);
                        }
                    }
                    else {
                        // Pickup gets the customer name and a two-character flag string built from
                        // the option label.
                        if ((frmOption.ButtonChoice == 2)) {
                            MainModule.Drop.PickupNewVer2 pickup = new MainModule.Drop.PickupNewVer2(this.Page_customerID);
                            pickup.CustomerName = this.lblCustomerInfo.Content.ToString();
                            string tmpCusInfo = "";
                            // The first character is "1" when the option label contains a 'D' and
                            // the second is "1" when it contains an 'A'. A label with only 'A'
                            // gives "01".
                            if (System.Linq.Enumerable.Contains(this.lblCustomerOption.Content.ToString(), 'D')) {
                                tmpCusInfo = "1";
                            }
                            else {
                                tmpCusInfo = "0";
                            }
                            if (System.Linq.Enumerable.Contains(this.lblCustomerOption.Content.ToString(), 'A')) {
                                tmpCusInfo = (tmpCusInfo + "1");
                            }
                            else {
                                tmpCusInfo = (tmpCusInfo + "0");
                            }
                            pickup.StrCustomerInfo = tmpCusInfo;
                            // Before moving on, the history file records the joined phone digits
                            // with the last and first name.
                            MainModule.Common.GlobalModules.writeHistoryToFile(1, ((((this.customer.PhoneArea + (this.customer.PhoneMid + this.customer.PhoneLast)) 
                                            + (" : " + (this.customer.LastName + (", " + this.customer.FirstName)))))));
                            MainModule.Common.GlobalModules.JumpToWindow(this, pickup);
                        }
                        else {
                            // Choice 1 logs the same history line, then opens a new drop-off form
                            // for the same customer.
                            if ((frmOption.ButtonChoice == 1)) {
                                MainModule.Common.GlobalModules.writeHistoryToFile(1, ((((this.customer.PhoneArea + (this.customer.PhoneMid + this.customer.PhoneLast)) 
                                                + (" : " + (this.customer.LastName + (", " + this.customer.FirstName)))))));
                                MainModule.Drop.DropOffNew neworder = new MainModule.Drop.DropOffNew(this.Page_customerID);
                                MainModule.Common.GlobalModules.JumpToWindow(this, neworder);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex) {
                // Any failure after the early checks lands here. Saving, printing or navigation
                // may have partly run already.
                MainModule.Common.GlobalModules.writeMessageToFile(("Drop Off-btnPrint_Click() : " + ex.Message.ToString()));
                System.Windows.MessageBox.Show(("Drop Off-btnPrint_Click() : " + ex.Message.ToString()));
            }
        }
    }
}
