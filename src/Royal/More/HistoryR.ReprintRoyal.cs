/*
 * Reprints a drop-off ticket for the current slip and customer as raw printer command strings. The
 * method builds three texts that share one header: a customer copy, a store copy with a
 * per-category piece breakdown, and a shirt ticket. It fills them from the slip, the customer, the
 * page-level piece counts and labels, and the Common settings, then asks how many copies to print.
 * The invoice number is written as a marker while the texts are built and swapped in just before
 * printing. When a tag printer is set up, one line per tag goes to a parameter file and an
 * external program is started, which consumes the starch counter fields.
 */
#pragma warning disable CS0105
using MainModule.Drop;
using MainModule.Model;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Royal.More
{
    public partial class HistoryR : UserControl
    {
        /// <summary>
        /// Works in fixed steps: copy-count dialog, header, body and totals, footers, a second
        /// dialog, invoice number substitution, printing, tag file, navigation. Any exception in
        /// the try block is logged and shown instead of being thrown to the caller.
        /// </summary>
        private void reprintRoyal()
        {
            int how_many_copies = 0;
            // Set to true here, and the flags below to false. Together they pick the counter-tag
            // paths for the barcode suffix, the date line, the print loop and the tag counts.
            bool isCounterTag = true;
            bool counterTagEditable = false;
            bool isPreTag = false;
            bool isTakeOut = false;
            // Zero means the page has no invoice number, and one is fetched further down.
            int printed_invoice_no = Page_InvoiceNo;
            DateTime print_date = slip.DropDate;
            bool isTagPrint = false;

            // These labels are never shown. They only hold formatted text that later code reads
            // back through Content.
            Label lblEnvCharge = new Label();
            // The invariant culture keeps a dot as the decimal separator, so the later "0.00"
            // comparison works in every locale.
            lblEnvCharge.Content = slip.EnvCharge.ToString("0.00", CultureInfo.InvariantCulture);
            Label lblDueTime = new Label();
            // "hh:mm tt" is 12-hour time with a leading zero and an AM/PM marker. This text is
            // reused in every "Ready By" and "Pickup After" line.
            lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);
            Label lblDueDate = new Label();
            // Month and day without leading zeros. The tag section splits this on '/', so it
            // depends on the M/d order used here.
            lblDueDate.Content = slip.DueDate.ToString("M/d", CultureInfo.InvariantCulture);
            Label lblDueWeekday = new Label();
            // The English weekday name in capitals, written as-is into the tag file.
            lblDueWeekday.Content = slip.DueDate.DayOfWeek.ToString().ToUpper();

            // A delivery slip sets isTakeOut, which later adds the delivery banner to the customer
            // and store copies.
            if (slip.IsDelivery)
            {
                isTakeOut = true;
            }
            else
            {
                isTakeOut = false;
            }

            int dcTagCount = 0, shirtTagCount = 0, alterationMessage = 0;
            //ask how many copies
            dlgHowManyCopies datad = new dlgHowManyCopies();
            datad.EditMode = true;
            // Dry-clean tags default to all pieces minus shirts. Convert.ToInt16 throws if
            // lblTotalPcs does not hold a whole number, and the catch below does not cover this
            // line.
            datad.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_ShirtPcs;
            datad.NoShirtTag = Page_ShirtPcs;
            // The alteration option in the dialog is preset from the PrtAltCondition setting,
            // where only the string "1" switches it on.
            if (Common.SettingInfo.PrtAltCondition == "1")
            {
                datad.AlterationMessage = 1;
            }
            else
            {
                datad.AlterationMessage = 0;
            }
            datad.ShowDialog();
            // DialogResult comes from the Windows Forms enum. Cancel stops the method before any
            // printing, while any other result continues with zero copies.
            if (datad.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                how_many_copies = datad.TotalCopies;
                alterationMessage = datad.AlterationMessage;
                dcTagCount = datad.NoDCTag;
                shirtTagCount = datad.NoShirtTag;
            }
            else if (datad.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            
            try
            {
                // Read before the zero-pieces check. Its third space-separated part is split on
                // '/' further down, so a value with fewer parts raises an index exception that
                // ends in the catch block.
                string the_pickup_date_elite = getPickupDateElite();

                // Compared as text, so only an exact "0" stops here. A count written any other way
                // passes.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    new Common.dlgOK() { StrInformation = "You didn't select any items!" }.ShowDialog();
                    return;
                }

                DateTime paperPrintDate = DateTime.Now;
                string businessToPrint = "";
                string CIDKT = "";
                string CIDKTEliteLastLine = "";
                string invoice_number_detail = "";
                string T_header_detail = "";
                string paperInvoice = "";
                string shirtBodyString = "";
                string shortNote = "";

                // Falls back to a fresh number when the page has none.
                if (printed_invoice_no == 0)
                {
                    printed_invoice_no = getInvoiceNo();
                }

                string businessTotalName = "";
                // Long names with no line break of their own are wrapped onto two lines at a word
                // boundary chosen by word count. Split(' ') treats each single space as a
                // separator, so double spaces create empty words and change that count.
                if (Common.BusinessInfo.BusinessName.Length > 24 && !Common.BusinessInfo.BusinessName.Contains("\n"))
                {
                    string[] nam = Common.BusinessInfo.BusinessName.Split(' ');
                    if (nam.Length == 3)
                    {
                        // With three words the break goes after the second word.
                        businessTotalName = nam[0].Trim() + " " + nam[1].Trim() + "\n" + nam[2].Trim();
                    }
                    else if (nam.Length == 4)
                    {
                        businessTotalName = nam[0].Trim() + " " + nam[1].Trim() + "\n" + nam[2].Trim() + " " + nam[3].Trim();
                    }
                    else if (nam.Length == 5)
                    {
                        // With five words, the break goes after the third word when the first four
                        // words total more than 16 characters, and after the fourth word
                        // otherwise. For example, four 5-letter words and a 2-letter word total
                        // 20, so the line breaks after the third word.
                        if (nam[0].Count() + nam[1].Count() + nam[2].Count() + nam[3].Count() > 16)
                            businessTotalName = nam[0].Trim() + " " + nam[1].Trim() + " " + nam[2].Trim() + "\n" + nam[3].Trim() + " " + nam[4].Trim();
                        else
                            businessTotalName = nam[0].Trim() + " " + nam[1].Trim() + " " + nam[2].Trim() + " " + nam[3].Trim() + "\n" + nam[4].Trim();
                    }
                    else if (nam.Length == 6)
                    {
                        businessTotalName = nam[0].Trim() + " " + nam[1].Trim() + " " + nam[2].Trim() + "\n" + nam[3].Trim() + " " + nam[4].Trim() + " " + nam[5].Trim();
                    }
                    else
                        businessTotalName = Common.BusinessInfo.BusinessName;
                    // Starts the header from a cleared state, centered, in large characters, with
                    // the name in capitals.
                    businessToPrint = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + businessTotalName.ToUpper() + "\n";
                }
                else if (Common.BusinessInfo.BusinessName.Length > 24 && Common.SettingInfo.InvoiceType == 20)
                {
                    businessTotalName = Common.BusinessInfo.BusinessName;
                    businessToPrint = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + businessTotalName.ToUpper() + "\n";
                }
                else if (Common.BusinessInfo.BusinessName.Contains("\n"))
                {
                    businessTotalName = Common.BusinessInfo.BusinessName;
                    businessToPrint = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + businessTotalName.ToUpper() + "\n";
                }
                else if (Common.BusinessInfo.BusinessName.ToUpper().Contains("KX CITYWIDE WASHHOUSE"))
                {
                    businessTotalName = "KX CITYWIDE\nWASHHOUSE";
                    businessToPrint = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + businessTotalName.ToUpper() + "\n";
                }
                else
                {
                    businessTotalName = Common.BusinessInfo.BusinessName;
                    businessToPrint = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + businessTotalName.ToUpper() + "\n";
                }

                if (Common.Options.Endline3 != "")
                {
                    // Endline3 prints emphasized and double-width under the business name. Large
                    // characters are still on here.
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleWidth + Common.Options.Endline3 + "\n";
                }
                // Large characters are switched off before the phone number, so the rest of the
                // header prints at normal size.
                businessToPrint = businessToPrint + Common.RawPrinterHelper.escBigCharOff + Common.BusinessInfo.PhoneNo + "\n";
                // The length test includes the newline character. Above 45 characters the street
                // and the city/state/ZIP print on separate lines; otherwise they share one line.
                if ((Common.BusinessInfo.Address + "\n" + Common.BusinessInfo.City + " " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode).Length > 45)
                {
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escBigCharOff + (Common.BusinessInfo.Address) + "\n" + (Common.BusinessInfo.City + " " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode) + "\n";
                }
                else
                {
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escBigCharOff + (Common.BusinessInfo.Address + " " + Common.BusinessInfo.City + " " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode) + "\n";
                }
                // Invoice type 20 skips the blank spacer lines added here and at the other
                // InvoiceType != 20 checks, which gives a more compact ticket.
                if (Common.SettingInfo.InvoiceType != 20)
                {
                    businessToPrint = businessToPrint + "\n";
                }
                businessToPrint = businessToPrint + Common.RawPrinterHelper.escCenter;

                // The eight-Q marker stands where the invoice number goes, because the prefixed
                // number is only known after the second dialog. Every occurrence is replaced near
                // the end of the try block.
                string invoice_num = "QQQQQQQQ";
                if (isCounterTag)
                {
                    // The letter after the marker is part of the printed text, so it stays next to
                    // the invoice number after substitution.
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escBarcodeNo + invoice_num + "E";
                }
                else if (counterTagEditable)
                {
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escBarcodeNo + invoice_num + "Q";
                }
                else
                {
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escBarcodeNo + invoice_num;
                }
                businessToPrint = businessToPrint + "\n";
                // The barcode content is "B" followed by the marker. That full "BQQQQQQQQ" text is
                // later replaced with the bare invoice number, so the barcode gets no category
                // prefix.
                businessToPrint = businessToPrint + Common.RawPrinterHelper.escBarcodeHeight + Common.RawPrinterHelper.escBarcodeBegin + "B" + invoice_num + Common.RawPrinterHelper.escBarcodeEnd + Common.RawPrinterHelper.escClear;
                if (Common.SettingInfo.InvoiceType != 20)
                {
                    businessToPrint = businessToPrint + "\n";
                }

                businessToPrint = businessToPrint + Common.RawPrinterHelper.escLeft + Common.RawPrinterHelper.escBigCharOn + (customer.LastName) + ", " + (customer.FirstName) + "\n";
                // PhoneNoShow 0 prints only the last part of the number behind asterisks, 1 prints
                // the full number, and any other value prints no phone line.
                if (Common.Options.PhoneNoShow == 0)
                {
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + "(***) *** -" + (customer.PhoneLast) + "\n";
                }
                else if (Common.Options.PhoneNoShow == 1)
                {
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + '(' + (customer.PhoneArea) + ") " + (customer.PhoneMid) + "-" + (customer.PhoneLast) + "\n";
                }
                // printAddress 1 always prints the address. A value of 2 prints it only when the
                // trimmed address is longer than one character.
                if (Common.SettingInfo.printAddress == 1 || (Common.SettingInfo.printAddress == 2 && customer.Address.Trim().Length > 1))
                {
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight + customer.Address + " " + customer.City + " " + customer.State + " " + customer.Zipcode + "\n";
                }
                if (Common.SettingInfo.InvoiceType != 20)
                {
                    businessToPrint += "\n";
                }
                businessToPrint = businessToPrint + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft;

                // With EditedDateOption 1, the line shows the slip's drop date in the current
                // culture's short date and long time formats. Otherwise it shows the current time
                // followed by the clerk name.
                if (Common.Options.EditedDateOption == 1 && isCounterTag != false)
                {
                    businessToPrint = businessToPrint + String.Format("{0:ddd}", print_date).ToUpper() + " " + String.Format("{0:d}", print_date) + " " + String.Format("{0:T}", print_date);
                }
                else
                {
                    string clerkText = "Clerk:" + getEmployeeName();
                    // A clerk text longer than 23 characters is cut to its first 21 characters.
                    if (clerkText.Length > 23)
                        clerkText = clerkText.Substring(0, 21);
                    string dateLine = String.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + String.Format("{0:M/d/yyyy h:m tt}", DateTime.Now);
                    // PadLeft(24) right-aligns the clerk text in a 24-column field after the date.
                    // A longer text is not padded and simply follows the date.
                    dateLine = dateLine + clerkText.PadLeft(24);
                    businessToPrint += dateLine;
                }
                businessToPrint += "\n";

                if (Common.SettingInfo.InvoiceType != 20)
                {
                    businessToPrint += "\n";
                }
                // Takes the third space-separated part of the pickup text and joins its first two
                // slash-separated fields. For example, a third part of "a/b/c" gives "a/b".
                string[] pickupDateParts = the_pickup_date_elite.Split(' ')[2].Split('/');
                string p_pick_up_dd_MM = pickupDateParts[0] + "/" + pickupDateParts[1];
                // Invoice type 21 prints one large mixed-size line: the first three characters of
                // the pickup text, the joined date, and the pickup time. Other types print only
                // the first three characters in parentheses.
                if (Common.SettingInfo.InvoiceType == 21)
                {
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escChar2By3 + Common.RawPrinterHelper.escEmpOn + " " + the_pickup_date_elite.Substring(0, 3) + Common.RawPrinterHelper.escChar2By2 + " " + p_pick_up_dd_MM + Common.RawPrinterHelper.escChar2By1 + "--> Pickup After " + lblDueTime.Content.ToString() + "\n";
                }
                else
                {
                    businessToPrint = businessToPrint + Common.RawPrinterHelper.escBigCharOn + "(" + the_pickup_date_elite.Substring(0, 3) + ")" + "\n";
                }

                businessToPrint = businessToPrint + Common.RawPrinterHelper.escClear + "------------------------------------------------\n";

                // Invoice type 21 leaves out the item body and the shirt body, so both sections
                // hold only the separator lines appended next.
                if (Common.SettingInfo.InvoiceType != 21)
                {
                    T_header_detail = Common.RawPrinterHelper.escEmpOn + getBodyString();
                    shirtBodyString = Common.RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                }
                T_header_detail += "------------------------------------------------\n";
                shirtBodyString += "------------------------------------------------\n";

                // The customer copy and the store copy start from the same header and body. The
                // shirt ticket uses the same header with the shirt body instead.
                CIDKT = businessToPrint + T_header_detail;
                CIDKTEliteLastLine = businessToPrint + T_header_detail;
                shirtBodyString = businessToPrint + shirtBodyString;

                // Chooses the category letter before the number. W means wash-and-fold only, D
                // means dry cleaning only, and L means laundry or shirts with no wash-and-fold,
                // dry cleaning or alteration pieces. Everything else is M, including
                // household-only slips.
                if (Page_WashFoldPcs > 0 && Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                {
                    invoice_num = "W " + printed_invoice_no.ToString();
                }
                else if (Page_DryCleaningPcs > 0 && Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                {
                    invoice_num = "D " + printed_invoice_no.ToString();
                }
                else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs == 0)
                {
                    invoice_num = "L " + printed_invoice_no.ToString();
                }
                else
                {
                    invoice_num = "M " + printed_invoice_no.ToString();
                }
                // Only the store copy gets the per-category piece breakdown line.
                CIDKTEliteLastLine = CIDKTEliteLastLine + "  D : " + Page_DryCleaningPcs + " Pcs" + ", " + "L: " + Page_LaundryPcs + " Pcs" + ", " + "A: " + Page_AlterationPcs + " Pcs" + ", " + "P: " + Page_PressPcs + " Pcs" + "\n";
                string BELine = "";
                // For type 21 the total-pieces line goes straight into the copies. For other types
                // it becomes the first line of invoice_number_detail, so each copy ends up with
                // one total line either way.
                if (Common.SettingInfo.InvoiceType == 21)
                {
                    CIDKTEliteLastLine = CIDKTEliteLastLine + " TOTAL  " + Common.RawPrinterHelper.escBarcodeNo01 + (slip.Pieces.ToString()).PadLeft((slip.Pieces.ToString()).Length) + Common.RawPrinterHelper.escBigCharOn + "PCS" + "\n";
                    CIDKT = CIDKT + " TOTAL " + Common.RawPrinterHelper.escBigCharOn + (slip.Pieces.ToString()).PadLeft(4) + " " + Common.RawPrinterHelper.escBigCharOff + "PCS" + "\n";
                    // BELine is the shirt ticket's total, which counts shirt pieces only.
                    BELine = " TOTAL" + Common.RawPrinterHelper.escBigCharOn + (Page_ShirtPcs.ToString()).PadLeft(4) + " " + Common.RawPrinterHelper.escBigCharOn + "PCS" + "\n";
                }
                else
                {
                    BELine = " TOTAL" + Common.RawPrinterHelper.escBigCharOn + (Page_ShirtPcs.ToString()).PadLeft(4) + " " + Common.RawPrinterHelper.escBigCharOn + "PCS" + "\n";
                    invoice_number_detail = " TOTAL " + Common.RawPrinterHelper.escBigCharOn + (slip.Pieces.ToString()).PadLeft(4) + " " + Common.RawPrinterHelper.escBigCharOff + "PCS" + "\n";
                }
                CIDKTEliteLastLine = CIDKTEliteLastLine + Common.RawPrinterHelper.escClear;
                CIDKT = CIDKT + Common.RawPrinterHelper.escClear;
                BELine = BELine + Common.RawPrinterHelper.escClear;

                // Money lines are right-aligned: 24 spaces, a label padded to 12 characters, "$ ",
                // then the amount padded to 8. For example, a subtotal of "12.50" prints as "$
                // 12.50".
                invoice_number_detail = invoice_number_detail + "                        " + "SUBTOTAL".PadRight(12) + "$ " + lblSubtotal.Content.ToString().PadLeft(8) + "\n";
                // Tax, environmental charge and discount lines are left out when their text trims
                // to exactly "0.00".
                if ((lblTax.Content.ToString()).Trim() != "0.00")
                {
                    invoice_number_detail = invoice_number_detail + "                        " + "TAX".PadRight(12) + "$ " + lblTax.Content.ToString().PadLeft(8) + "\n";
                }
                if ((lblEnvCharge.Content.ToString()).Trim() != "0.00")
                {
                    invoice_number_detail = invoice_number_detail + "                        " + "ENV".PadRight(12) + "$ " + lblEnvCharge.Content.ToString().PadLeft(8) + "\n";
                }
                if ((lblDiscount.Content.ToString()).Trim() != "0.00")
                {
                    invoice_number_detail = invoice_number_detail + "                        " + "DISCOUNT".PadRight(12) + "$ " + lblDiscount.Content.ToString().PadLeft(8) + "\n";
                }
                // The deposit line shows the sum of cash, credit and check. Any cash labels it
                // CASH, otherwise any credit labels it CARD. For example, 5 cash and 10 card
                // prints "(CASH) DEPOSIT $ 15.00".
                decimal totalPayment = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                if (totalPayment > 0)
                {
                    if (slip.DepositCash > 0)
                        invoice_number_detail = invoice_number_detail + "                 (CASH) " + "DEPOSIT".PadRight(12) + "$ " + totalPayment.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    else if (slip.DepositCredit > 0)
                        invoice_number_detail = invoice_number_detail + "                 (CARD) " + "DEPOSIT".PadRight(12) + "$ " + totalPayment.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    else
                        invoice_number_detail = invoice_number_detail + "                        " + "DEPOSIT".PadRight(12) + "$ " + totalPayment.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                }
                if (slip.Credit > 0)
                {
                    invoice_number_detail = invoice_number_detail + "                        " + "CREDIT".PadRight(12) + "$ " + slip.Credit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                }
                invoice_number_detail = invoice_number_detail + "                      =========================\n";
                // The balance line is printed double height under the rule.
                invoice_number_detail = invoice_number_detail + Common.RawPrinterHelper.escDoubleHeight + "                        " + "DUE AMOUNT".PadRight(12) + "$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";

                // The same totals block is appended to both copies. The shirt ticket gets only its
                // shirt total.
                CIDKTEliteLastLine = CIDKTEliteLastLine + invoice_number_detail;
                CIDKT = CIDKT + invoice_number_detail;
                shirtBodyString = shirtBodyString + BELine;

                if (Common.SettingInfo.InvoiceType != 20)
                {
                    CIDKTEliteLastLine = CIDKTEliteLastLine + "\n";
                    CIDKT = CIDKT + "\n";
                    shirtBodyString = shirtBodyString + "\n";
                }

                bool updateCoupon = Common.Options.CouponCountMethod != "0";

                // Element 0 is used as the pickup day and element 2 as the pickup date in the
                // footers. The text therefore needs at least three space-separated parts, as the
                // earlier split already requires.
                string[] DayPickup3 = the_pickup_date_elite.Split(' ');

                CIDKT = CIDKT + Common.RawPrinterHelper.escClear + " Store Hours\n";
                // Each opening-hours line is padded to 29 columns so the ready time and pickup day
                // line up on the right.
                CIDKT = CIDKT + " " + Common.SettingInfo.businessHour1.PadRight(29) + "Ready By " + lblDueTime.Content.ToString() + "\n";
                CIDKT = CIDKT + " " + Common.SettingInfo.businessHour2.PadRight(29) + DayPickup3[0].ToUpper() + " " + DayPickup3[2] + "\n";
                CIDKT = CIDKT + " " + Common.SettingInfo.businessHour3 + "\n";
                // The fourth opening-hours line prints only when it is longer than five
                // characters.
                if (Common.SettingInfo.businessHour4.Length > 5)
                {
                    CIDKT = CIDKT + " " + Common.SettingInfo.businessHour4 + "\n";
                }

                // For this business name, the store copy and the shirt ticket print the ready time
                // double-width and right-aligned. Other businesses get emphasized text indented by
                // spaces.
                if (Common.BusinessInfo.BusinessName.ToUpper().Contains("KX CITYWIDE"))
                {
                    CIDKTEliteLastLine = CIDKTEliteLastLine + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleWidth + Common.RawPrinterHelper.escRight + "Ready By " + lblDueTime.Content.ToString() + "\n";
                    CIDKTEliteLastLine = CIDKTEliteLastLine + DayPickup3[0].ToUpper() + " " + DayPickup3[2] + "\n";
                    shirtBodyString = shirtBodyString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleWidth + Common.RawPrinterHelper.escRight + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                    shirtBodyString = shirtBodyString + DayPickup3[0].ToUpper() + " " + DayPickup3[2] + "\n";
                }
                else
                {
                    CIDKTEliteLastLine = CIDKTEliteLastLine + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                    CIDKTEliteLastLine = CIDKTEliteLastLine + "                              " + DayPickup3[0].ToUpper() + " " + DayPickup3[2] + "\n";
                    shirtBodyString = shirtBodyString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                    shirtBodyString = shirtBodyString + "                              " + DayPickup3[0].ToUpper() + " " + DayPickup3[2] + "\n";
                }

                CIDKT = CIDKT + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + " Thank you for your business \n";
                // End lines print only when they are longer than three characters, so very short
                // values are skipped.
                if (Common.Options.Endline1.Length > 3)
                {
                    CIDKT = CIDKT + Common.Options.Endline1 + "\n";
                }
                if (Common.Options.Endline2.Length > 3)
                {
                    CIDKT = CIDKT + Common.Options.Endline2 + "\n";
                }
                CIDKT = CIDKT + "Customer Copy" + "\n";
                // Only invoice types other than 20 and 21 add the piece-count and pickup-day
                // summary to the store copy. shortNote is empty at this point.
                if (Common.SettingInfo.InvoiceType != 20 && Common.SettingInfo.InvoiceType != 21)
                {
                    CIDKTEliteLastLine = CIDKTEliteLastLine + Common.RawPrinterHelper.escBarcodeNo + Common.RawPrinterHelper.escCenter + slip.Pieces + "PC " + DayPickup3[0].ToUpper() + shortNote + " " + '\n';
                }
                if (isPreTag)
                {
                    CIDKT = CIDKT + Common.RawPrinterHelper.escClear + '\n' + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *" + '\n';
                    CIDKTEliteLastLine = CIDKTEliteLastLine + Common.RawPrinterHelper.escClear + '\n' + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *" + '\n';
                    shirtBodyString = shirtBodyString + Common.RawPrinterHelper.escClear + '\n' + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *" + '\n';
                }
                string poi = "";
                // The delivery banner prints when the customer record's Delivery text is exactly
                // "True" or when the slip is a delivery.
                if (customer.Delivery == "True" || isTakeOut)
                {
                    poi = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***" + "\n";
                    // The address line is skipped when it is two characters or shorter, or when it
                    // starts with " ,".
                    if (customer.Address.Length > 2 && customer.Address.Substring(0, 2) != " ,")
                        poi = poi + Common.RawPrinterHelper.escLeft + (customer.Address) + "\n";
                    CIDKT = CIDKT + poi;
                    CIDKTEliteLastLine = CIDKTEliteLastLine + poi;
                    CIDKT = CIDKT + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter;
                    CIDKTEliteLastLine = CIDKTEliteLastLine + Common.RawPrinterHelper.escClear;
                }
                CIDKTEliteLastLine = CIDKTEliteLastLine + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "Store Copy" + "\n";
                shirtBodyString = shirtBodyString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "\n **** SHIRT ****" + "\n\n";
                if (Common.Options.TagSpaceInInvoice == 1)
                {
                    CIDKT = CIDKT + "\n\n\n\n";
                    // The store copy gets one more blank line than the other two texts when extra
                    // tag space is turned on.
                    CIDKTEliteLastLine = CIDKTEliteLastLine + "\n\n\n\n\n";
                    shirtBodyString = shirtBodyString + "\n\n\n\n";
                }

                // Each text ends with a feed-and-cut command, so every printed copy comes out as
                // its own ticket.
                CIDKT = CIDKT + Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";
                CIDKTEliteLastLine = CIDKTEliteLastLine + Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";
                shirtBodyString = shirtBodyString + Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";

                // paperInvoice pairs the header with the item body and a cut command, without
                // totals or footers.
                paperInvoice = businessToPrint + Common.RawPrinterHelper.escEmpOn + T_header_detail + Common.RawPrinterHelper.escCutPaperAfterFeed;
                paperInvoice = paperInvoice + "\n";

                // The count is reset so that when the counter-tag branch is not taken, no store
                // copies are printed from the first dialog's answer.
                how_many_copies = 0;
                if (isCounterTag)
                {
                    //ask how many copies                    
                    dlgHowManyCopies data = new dlgHowManyCopies();
                    data.EditMode = true;
                    // Unlike the first dialog, the shirt count here comes from slip.ShirtPcs
                    // instead of the page count. Cancel still stops the method before anything
                    // prints.
                    data.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - slip.ShirtPcs;
                    data.NoShirtTag = slip.ShirtPcs;
                    if (Common.SettingInfo.PrtAltCondition == "1")
                    {
                        data.AlterationMessage = 1;
                    }
                    else
                    {
                        data.AlterationMessage = 0;
                    }

                    data.ShowDialog();
                    if (data.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        how_many_copies = data.TotalCopies;
                        alterationMessage = data.AlterationMessage;
                        dcTagCount = data.NoDCTag;
                        shirtTagCount = data.NoShirtTag;
                    }
                    else if (data.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // The invoice number is fetched again here, and this value is the one written into
                // the copies and the tag file.
                printed_invoice_no = getInvoiceNo();

                // Repeats the category choice with the newly fetched number, so the prefix matches
                // the number that actually prints.
                if (Page_WashFoldPcs > 0 && Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                {
                    invoice_num = "W " + printed_invoice_no.ToString();
                }
                else if (Page_DryCleaningPcs > 0 && Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                {
                    invoice_num = "D " + printed_invoice_no.ToString();
                }
                else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs == 0)
                {
                    invoice_num = "L " + printed_invoice_no.ToString();
                }
                else
                {
                    invoice_num = "M " + printed_invoice_no.ToString();
                }

                string invoice_num_borm = "BQQQQQQQQ";

                // The "B" form must be replaced before the plain marker. Otherwise its inner eight
                // Qs would become the prefixed number and the barcode would read "B" followed by,
                // for example, "D 123".
                CIDKT = CIDKT.Replace(invoice_num_borm, printed_invoice_no.ToString());
                CIDKTEliteLastLine = CIDKTEliteLastLine.Replace(invoice_num_borm, printed_invoice_no.ToString());
                shirtBodyString = shirtBodyString.Replace(invoice_num_borm, printed_invoice_no.ToString());

                CIDKT = CIDKT.Replace("QQQQQQQQ", invoice_num);
                CIDKTEliteLastLine = CIDKTEliteLastLine.Replace("QQQQQQQQ", invoice_num);
                shirtBodyString = shirtBodyString.Replace("QQQQQQQQ", invoice_num);

                // In the counter-tag path, the slip's drop date is reset and the store copy prints
                // the chosen number of times. A count of zero prints nothing.
                if (isCounterTag)
                {
                    if (Common.Options.EditedDateOption == 1 && isCounterTag != false)
                    {
                        slip.DropDate = print_date;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }
                    for (int j = 0; j < how_many_copies; j++)
                    {
                        Common.RawPrinterHelper.PrintString(PrinterName, CIDKTEliteLastLine);
                    }
                }
                else if (!isPreTag && !counterTagEditable)
                {
                    // The other path saves the invoice first, then prints the drop copies.
                    saveInvoice();
                    int k = 0;
                    // Starting k at 1 skips the customer copy when tags are printed and
                    // PrintOneOption is 1.
                    if (isTagPrint && Common.Options.PrintOneOption == 1)
                    {
                        k = 1;
                    }
                    else
                    {
                        k = 0;
                    }

                    int howManyShopInvoice = Common.Options.NoOfDropCopies;
                    // Delivery customers get the delivery copies on top of the drop copies. For
                    // example, 2 drop and 1 delivery gives 3 copies.
                    if (Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        howManyShopInvoice = Common.Options.NoOfDropCopies + Common.Options.NoOfDeliveryCopies;
                    }

                    for (; k < howManyShopInvoice;)
                    {
                        // The customer copy prints only at index 0 and only when more than one
                        // copy is requested, and every other copy is the store copy. For example,
                        // 3 copies print customer, store, store, and a single copy prints only the
                        // store copy.
                        if (k == 0 && howManyShopInvoice != 1)
                        {
                            Common.RawPrinterHelper.PrintString(PrinterName, CIDKT);
                        }
                        else
                        {
                            Common.RawPrinterHelper.PrintString(PrinterName, CIDKTEliteLastLine);
                        }
                        k++;
                    }
                }

                // Shirt tickets print only when the page has shirt pieces, NoOfShirtCopies times.
                if (Page_ShirtPcs > 0)
                {
                    for (int l = 0; l < Common.Options.NoOfShirtCopies; l++)
                    {
                        Common.RawPrinterHelper.PrintString(PrinterName, shirtBodyString);
                    }
                }


                #region Tag Printing

                // A tag printer option of "0" turns tag output off. The file-based path below runs
                // only for the printer name checked next and for an option that contains "S".
                if (Common.SettingInfo.TagPrinterOption != "0")
                {
                    bool tagQueue = true;
                    if (!customer.wholeSaleCustomer)
                    {
                        if (isCounterTag)
                        {
                            if (Common.SettingInfo.editTagPrinting != 0)
                            {
                            }
                        }
                    }
                    if (Common.SettingInfo.TagPrinterName.Contains("Star700"))
                    {
                        if (tagQueue && Common.SettingInfo.TagPrinterOption.Contains("S"))
                        {
                            // The option text without its first character is passed to the
                            // external program as its argument. Its first character also starts
                            // every tag record.
                            string printOption = Common.SettingInfo.TagPrinterOption.Substring(1);

                            int getLdPcs = slip.LDPcs;
                            // Without counter tags, the tags split into laundered pieces and all
                            // remaining pieces for dry cleaning.
                            int getDtPcs = slip.Pieces - slip.LDPcs;

                            string getCurrentDir = Directory.GetCurrentDirectory();
                            string fileName = "parameter.txt";
                            // The parameter file and the external program are both taken from this
                            // fixed folder, not from the working directory read just above.
                            getCurrentDir = "C:\\Global\\";
                            string path = Path.Combine(getCurrentDir, fileName.ToString());

                            string data = "";
                            data = printOption.Substring(0, 1);
                            data = data + ",";
                            // The invoice number is zero-padded to six digits, so 1234 is written
                            // as 001234.
                            data = data + String.Format("{0:D6}", printed_invoice_no);
                            data = data + ",";
                            var fullName = customer.LastName.Length + customer.FirstName.Length;
                            // Short names are written as "LAST,FIRST" in capitals and padded so
                            // the field is 14 characters, comma included. For example, 5 and 4
                            // letters give 10 characters plus 4 spaces.
                            if (fullName < 14)
                            {
                                data = data + customer.LastName.ToUpper();
                                data = data + ",";
                                data = data + customer.FirstName.ToUpper();
                                data = data.PadRight(data.Length + (13 - fullName));
                            }
                            else
                            {
                                string bufGetName = "";
                                // Longer names are cut to 15 characters with the comma. A last
                                // name over 14 characters keeps its first 14 characters and a
                                // trailing comma. Otherwise the first name is cut to fill the
                                // rest, which cannot run past its end because the two lengths
                                // together are at least 14.
                                if (customer.LastName.Length > 14)
                                {
                                    bufGetName = customer.LastName.Substring(0, 14) + ",";
                                }
                                else
                                {
                                    bufGetName = customer.LastName + "," + customer.FirstName.Substring(0, (14 - customer.LastName.Length));
                                }
                                data = data + bufGetName;
                            }
                            data = data + ",";
                            data = data + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                            data = data + ",";
                            data = data + lblDueWeekday.Content.ToString();
                            data = data + " ";
                            string[] dayPickup3 = lblDueDate.Content.ToString().Split('/');
                            // Month and day get two digits each, so "3/7" becomes "03/07". This
                            // relies on lblDueDate using M/d order with the invariant culture.
                            dayPickup3[0] = String.Format("{0:D2}", Convert.ToInt16(dayPickup3[0]));
                            dayPickup3[1] = String.Format("{0:D2}", Convert.ToInt16(dayPickup3[1]));
                            data = data + dayPickup3[0] + "/" + dayPickup3[1];
                            data = data + ",";
                            // The invariant culture keeps today's weekday and MM/dd date in
                            // English with fixed digits.
                            data = data + DateTime.Now.ToString("ddd", CultureInfo.InvariantCulture);
                            data = data + " ";
                            data = data + DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture);
                            data = data + ",";
                            // The writes below open the file in append mode, so deleting it first
                            // leaves only this reprint's records.
                            File.Delete(path);
                            //dryclean
                            if (isCounterTag)
                            {
                                // Counter tags use the counts chosen in the dialog instead of the
                                // slip's piece split.
                                getDtPcs = dcTagCount;
                                getLdPcs = shirtTagCount;
                            }
                            // One record per dry-clean piece, with an empty starch field.
                            for (int i = 0; i < getDtPcs; i++)
                            {
                                string dataTemp = data + "DC" + ",";
                                dataTemp = dataTemp + "" + "" + ",";
                                dataTemp = dataTemp + "1" + "," + @"01/01/2000" + ",";

                                using (StreamWriter outputFile = new StreamWriter(path, true))
                                {
                                    outputFile.WriteLine(dataTemp);
                                }
                            }
                            //launderd
                            for (int i = 0; i < getLdPcs; i++)
                            {
                                string dataTemp = data + "LD" + ",";
                                // Starch levels are handed out in order NO, LGT, MED, HVY, EXT,
                                // and the shared counter fields are decremented as they are used.
                                // For example, 1 NO, 2 MED and 4 pieces give NO, MED, MED, ???.
                                // Those counters stay reduced after this method returns.
                                if (intNoStarch != 0)
                                {
                                    dataTemp = dataTemp + "NO" + ",";
                                    dataTemp = dataTemp + "1" + "," + @"01/01/2000" + ",";
                                    intNoStarch--;
                                }
                                else if (intLgtStarch != 0)
                                {
                                    dataTemp = dataTemp + "LGT" + ",";
                                    dataTemp = dataTemp + "1" + "," + @"01/01/2000" + ",";
                                    intLgtStarch--;
                                }
                                else if (intMedStarch != 0)
                                {
                                    dataTemp = dataTemp + "MED" + ",";
                                    dataTemp = dataTemp + "1" + "," + @"01/01/2000" + ",";
                                    intMedStarch--;
                                }
                                else if (intHvyStarch != 0)
                                {
                                    dataTemp = dataTemp + "HVY" + ",";
                                    dataTemp = dataTemp + "1" + "," + @"01/01/2000" + ",";
                                    intHvyStarch--;
                                }
                                else if (intExtHvyStarch != 0)
                                {
                                    dataTemp = dataTemp + "EXT" + ",";
                                    dataTemp = dataTemp + "1" + "," + @"01/01/2000" + ",";
                                    intExtHvyStarch--;
                                }
                                else
                                {
                                    dataTemp = dataTemp + "???" + ",";
                                    dataTemp = dataTemp + "1" + "," + @"01/01/2000" + ",";
                                }
                                using (StreamWriter outputFile = new StreamWriter(path, true))
                                {
                                    outputFile.WriteLine(dataTemp);
                                }
                            }
                            if (!isCounterTag)
                            {
                                // Waits 1.5 seconds, then runs the external tag program with the
                                // option text and blocks until it exits. With counter tags, it
                                // runs only when at least one tag record was written.
                                Thread.Sleep(1500);
                                Process.Start(Path.Combine(getCurrentDir, "ts.exe"), printOption).WaitForExit();
                            }
                            else if (getLdPcs + getDtPcs > 0)
                            {
                                Thread.Sleep(1500);
                                Process.Start(Path.Combine(getCurrentDir, "ts.exe"), printOption).WaitForExit();
                            }
                        }
                    }
                }
                #endregion

                // Without counter tags, the method finishes by switching to a new main window.
                if (!isCounterTag)
                {
                    MainR mainWindow = new MainR();
                    Common.GlobalModules.JumpToWindow(this, mainWindow);
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try block is appended to the log file and also shown in a
                // message box with the same text.
                Common.GlobalModules.writeMessageToFile("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }
    }
}
