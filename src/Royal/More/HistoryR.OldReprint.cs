/*
 * Builds and sends a reprinted ticket for an invoice from the history screen to a raw receipt
 * printer as one string of ESC control codes, then prints extra shirt tickets when the invoice has
 * shirt pieces. The click handler loads the invoice, checks the piece count, and assembles a
 * header, a body and a footer in order. It reads the shared slip, customer and Page_* fields that
 * the loading and body-building steps leave behind. getPickupDateElite formats the due date shown
 * on headers and shirt tickets. getBodyString_0626 builds the body: one line per slip item plus
 * option lines, with starch levels folded into the item line, and it writes per-category piece and
 * amount totals back onto slip.
 */
#pragma warning disable 1591

namespace MainModule.Royal.More {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using MainModule.Common;
    using MainModule.Model;

    /// <summary>
    /// HistoryR.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class HistoryR : UserControl {
        /// <summary>
        /// Reprints the invoice in Page_invoiceID. It loads the invoice first, then builds and
        /// prints the main ticket, then prints Options.NoOfShirtCopies shirt tickets when
        /// Page_intShirtPcs is positive. Any exception stops printing at that point and is logged
        /// and shown in a message box.
        /// </summary>
        private void btnReprint_Click_OLD_1215_1229(object sender, RoutedEventArgs e) {
            try {
                // Loading has to come first, because the piece label, slip, customer and customer
                // name fields read below are used only after this call.
                getInvoiceInfoFromDB(Page_invoiceID);

                // The guard compares the label's text, so it only stops on the exact text "0".
                if (lblTotalPcs.Content.ToString() == "0") {
                    dlgOK dialog = new dlgOK { StrInformation = "You didn't select any items!" };
                    dialog.ShowDialog();
                    return;
                }

                DateTime currentDateTime = DateTime.Now;

                string strPrintResult = "";
                string strInvoiceTop = "";

                // strInvoiceTop holds the business block: reset, centered, business name in large
                // upper case, phone number and one address line. Both invoice types reuse it.
                strInvoiceTop = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
                strInvoiceTop = strInvoiceTop + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                strInvoiceTop = strInvoiceTop + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                // The time stamp is the moment of reprinting, in
                // GeneralFormat.dateTimeFormatStandard, not a time stored on the invoice.
                strInvoiceTop = strInvoiceTop + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
                strInvoiceTop = strInvoiceTop + "\n\n";
                // The default header is just the business block, so an InvoiceType other than 0 or
                // 1 prints with no customer block and no barcode.
                string strInvoiceHeader = strInvoiceTop;
                string strCustomerName = "";

                #region Invoice Type 0 : Normal Type, 1 : Elite Type, etc
                // Type 0 puts the large pickup date first, then the barcode, then the customer's
                // name and phone.
                if (SettingInfo.InvoiceType == 0) {
                    # region Normal

                    string strPickUpDate = getPickupDateElite();

                    strInvoiceHeader = strInvoiceTop + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + strPickUpDate + RawPrinterHelper.escBigCharOff + " (Pick Up)";

                    strInvoiceHeader += "\n\n";
                    strInvoiceHeader += RawPrinterHelper.escCenter;
                    // The human-readable number is printed with an "R" suffix, but the barcode
                    // below encodes Page_InvoiceNo without it.
                    strInvoiceHeader = strInvoiceHeader + RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "R";
                    strInvoiceHeader += "\n";
                    strInvoiceHeader = strInvoiceHeader + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strInvoiceHeader += "\n";
                    // Prints the customer name in upper case with large characters still on.
                    // escClear on the next step resets the style before the phone line.
                    strInvoiceHeader = strInvoiceHeader + RawPrinterHelper.escBigCharOn + customerName.ToUpper();
                    strInvoiceHeader += "\n";
                    strInvoiceHeader = strInvoiceHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : " + customerPhoneNo;
                    # endregion
                } else if (SettingInfo.InvoiceType == 1) {
                    # region Elite Type
                    // Type 1 puts the name and phone first. The shirt copies later cut the "Phone
                    // No. :" text out of this same header.
                    strInvoiceHeader = strInvoiceTop + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + customerName.ToUpper();
                    strInvoiceHeader += "\n";
                    strInvoiceHeader = strInvoiceHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : " + customerPhoneNo;
                    strInvoiceHeader += "\n\n";
                    strInvoiceHeader += RawPrinterHelper.escCenter;
                    strInvoiceHeader = strInvoiceHeader + RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "R";
                    strInvoiceHeader += "\n";
                    strInvoiceHeader = strInvoiceHeader + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    # endregion
                }
                #endregion
                // The separators here and in body and footer are 48 characters, the ticket width
                // the layout is built around.
                strInvoiceHeader = strInvoiceHeader + "\n" + RawPrinterHelper.escClear + "================================================";

                # region Invoice body
                // The body text comes from getBodyString and is prefixed with emphasis on.
                // Page_intShirtPcs and Page_boBox are read only after this, for the footer and
                // shirt tickets.
                string strInvoiceBody = RawPrinterHelper.escEmpOn + getBodyString();
                strInvoiceBody += "------------------------------------------------";
                # endregion

                # region Invoice Footer
                // The total piece count is taken from the on-screen label's text, not counted
                // again here.
                string strInvoiceFooter = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                // The shirt count is appended in parentheses only when positive, e.g. 4 shirts
                // gives " (S4)".
                if (Page_intShirtPcs > 0) {
                    strInvoiceFooter = strInvoiceFooter + RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                }
                strInvoiceFooter += "\n";
                strInvoiceFooter = strInvoiceFooter + RawPrinterHelper.escClear + "------------------------------------------------";
                strInvoiceFooter += "\n";
                // Amounts are formatted with the invariant culture, so the decimal point stays "."
                // on any system locale. "$" plus the value is right-aligned in 10 characters, e.g.
                // 12.5 gives "    $12.50".
                strInvoiceFooter = strInvoiceFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                strInvoiceFooter += "\n";
                // Discount and tax lines appear only when strictly positive.
                if (slip.Discount > 0.00M) {
                    strInvoiceFooter = strInvoiceFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" + ("$" + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                if (slip.Tax > 0.00M) {
                    strInvoiceFooter = strInvoiceFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                // The Total line is printed only when Amount differs from Subtotal.
                if (slip.Amount != slip.Subtotal) {
                    strInvoiceFooter = strInvoiceFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    strInvoiceFooter += "\n";
                }
                // The deposit shown is the sum of cash, credit and check deposits.
                decimal paidTotal = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                strInvoiceFooter = strInvoiceFooter + " Deposit :" + ("$" + paidTotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                strInvoiceFooter += "\n";
                // Status codes 1 and 2 print "LATER" instead of a balance amount.
                // getBodyString_0626 sets code 2 when an option's price is still open.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1) {
                    // 1: To be tested , 2 - To be priced
                    strInvoiceFooter = strInvoiceFooter + RawPrinterHelper.escDoubleHeight + " Balance :" + ("LATER").PadLeft(10);
                } else {
                    strInvoiceFooter = strInvoiceFooter + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    strInvoiceFooter += "\n";
                }

                string strBarcode03 = "";
                // A box marker line is added when the body flagged a box option.
                if (Page_boBox) {
                    strBarcode03 = RawPrinterHelper.escClear + RawPrinterHelper.escLeft + RawPrinterHelper.escBarcodeNo02 + " BOX \n";
                    strInvoiceFooter += strBarcode03;
                }
                // Delivery is matched against the exact string "True". Any other value, including
                // "true", skips the delivery block.
                if (customer.Delivery == "True") {
                    strBarcode03 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                    strInvoiceFooter += strBarcode03;
                }

                // The blank lines feed the paper past the cutter before the cut command.
                strInvoiceFooter += "\n\n\n";
                strInvoiceFooter += RawPrinterHelper.escCutPaperAfterFeed;
                strInvoiceFooter += "\n";
                # endregion

                strPrintResult = "";
                // Header, body and footer are joined with newlines and sent to PrinterName as a
                // single raw print job.
                strPrintResult = strInvoiceHeader + "\n" + strInvoiceBody + "\n" + strInvoiceFooter + "\n";
                RawPrinterHelper.PrintString(PrinterName, strPrintResult);

                // Each copy is a separate print job with a cut. A copy count of zero or less
                // prints no shirt tickets.
                if (Page_intShirtPcs > 0) {
                    for (int i = 0; i < Options.NoOfShirtCopies; i++) {
                        if (SettingInfo.InvoiceType == 1) {
                            // For type 1 this removes 27 characters: the 12-character "Phone No. :
                            // " label and the next 15 characters. It works on the shared header,
                            // so only the first copy finds a match, and later copies reuse the
                            // already shortened header.
                            int intPhoneIndex = strInvoiceHeader.IndexOf("Phone No. :");
                            if (intPhoneIndex >= 0) {
                                strInvoiceHeader = strInvoiceHeader.Remove(intPhoneIndex, 27);
                            }
                        }
                        // The shirt body comes from getShirtBodyString and is rebuilt for each
                        // copy.
                        string strInvoiceShirtBody = RawPrinterHelper.escEmpOn + getShirtBodyString();
                        strInvoiceShirtBody += "------------------------------------------------";
                        // Shirt bracelets
                        string strInvoiceShirtFooter = RawPrinterHelper.escBarcodeNo01 + " " + Page_intShirtPcs.ToString();
                        strInvoiceShirtFooter += "\n";
                        strInvoiceShirtFooter += RawPrinterHelper.escClear + "------------------------------------------------";
                        strInvoiceShirtFooter += "\n\n";

                        // With a box, BOX and SHIRT print left-aligned on one line. Without a box,
                        // SHIRT alone is centered.
                        if (Page_boBox) {
                            strBarcode03 = RawPrinterHelper.escClear + RawPrinterHelper.escLeft + RawPrinterHelper.escBarcodeNo02 + "BOX ";
                            strInvoiceShirtFooter += strBarcode03;
                            strInvoiceShirtFooter += RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                            strInvoiceShirtFooter += "\n";
                        } else {
                            strInvoiceShirtFooter += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                            strInvoiceShirtFooter += "\n";
                        }

                        // Only type 1 shows the due date ("Ready:") at the bottom of the shirt
                        // ticket. Type 0 already has it at the top of the header.
                        if (SettingInfo.InvoiceType == 1) {
                            string strPickUpDate = getPickupDateElite();

                            strInvoiceShirtFooter += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            strInvoiceShirtFooter += RawPrinterHelper.escBigCharOn + strPickUpDate + "\n\n";
                        } else {
                            strInvoiceShirtFooter += "\n";
                        }

                        // Each shirt copy ends with its own cut command.
                        strInvoiceShirtFooter += RawPrinterHelper.escCutPaperAfterFeed;
                        strInvoiceShirtFooter += "\n";
                        string strPrintResultShirt = "";
                        strPrintResultShirt = strInvoiceHeader + "\n" + strInvoiceShirtBody + "\n" + strInvoiceShirtFooter + "\n";
                        RawPrinterHelper.PrintString(PrinterName, strPrintResultShirt);
                    }
                }
            } catch (Exception er) {
                // The error is both written to the log file and shown to the user. Any jobs
                // already sent have still printed.
                GlobalModules.writeMessageToFile(" History - btnReprint_Click() : " + er.Message.ToString());
                MessageBox.Show(" History - btnReprint_Click() : " + er.Message.ToString());
            }
        }

        /// <summary>
        /// Formats slip.DueDate as upper-case weekday, hour without a leading zero, minutes only
        /// when nonzero, AM/PM designator and an M/d/yyyy date. Day name and designator follow the
        /// current culture.
        /// </summary>
        private string getPickupDateElite() {
            DateTime dtPickUpDueDateTime = slip.DueDate;
            string strPickUpDate = "";

            // "hh" is the 12-hour clock with two digits, so 14:05 gives "02", which the next step
            // trims to "2". "12" is left as is.
            String hourStr = String.Format("{0:hh}", dtPickUpDueDateTime);  // ready hour
            if (hourStr.Substring(0, 1) == "0") {  // remove leading zero for hour
                hourStr = hourStr.Substring(1);
            }

            // At the top of the hour the minutes are dropped: a Friday at 14:00 gives "FRI 2PM"
            // and then the date. 14:30 gives "FRI 2:30PM" and then the date.
            if (String.Format("{0:mm}", dtPickUpDueDateTime) == "00") {  // if min is zero
                strPickUpDate = String.Format("{0:ddd}", dtPickUpDueDateTime).ToUpper() +
                                        " " + hourStr +
                                        String.Format("{0:tt}", dtPickUpDueDateTime) +
                                        " " + String.Format("{0:M/d/yyyy}", dtPickUpDueDateTime);
            } else {
                strPickUpDate = String.Format("{0:ddd}", dtPickUpDueDateTime).ToUpper() +
                                        " " + hourStr + ":" +
                                        String.Format("{0:mm}", dtPickUpDueDateTime) +
                                        String.Format("{0:tt}", dtPickUpDueDateTime) +
                                        " " + String.Format("{0:M/d/yyyy}", dtPickUpDueDateTime);
            }

            return strPickUpDate;
        }

        /// <summary>
        /// Builds the ticket body from slipItemsForReprint. Each item gets a main line and, when it
        /// has options, option lines. Starch options are turned into a short label on the item
        /// line. Piece and amount totals per category are written to slip, and the starch counters
        /// and Page_boBox are updated.
        /// </summary>
        private string getBodyString_0626() {
            string strBody = "";
            int intDCTotalPcs = 0;
            int intLDTotalPcs = 0;
            int intALTotalPcs = 0;
            int intPOTotalPcs = 0;
            int intOTTotalPcs = 0;
            int intShirtTotalPcs = 0;

            decimal decDCTotalAmount = 0.00M;
            decimal decLDTotalAmount = 0.00M;
            decimal decALTotalAmount = 0.00M;
            decimal decPOTotalAmount = 0.00M;
            decimal decOTTotalAmount = 0.00M;
            decimal decShirtTotalAmount = 0.00M;

            // The starch counters and Page_boBox start from zero on each call. Page_intLaundryPcs,
            // Page_intShirtPcs and Page_intHHPcs are only added to here, never reset.
            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;
            Page_boBox = false;
            try {
                foreach (SlipItem slipItem in slipItemsForReprint) {
                    string strItem = "";

                    // boAddD stays 1 until the options first wrap to a new line. The "A:" price
                    // for an item is only written while it is 1, so it appears once.
                    int boAddD = 1;

                    // Pieces are UnitPieces times Quantity, e.g. a 2-piece item with quantity 3
                    // adds 6. Two-letter codes starting with "A" count toward the AL totals and
                    // toward the category of their second letter. Unknown codes add to no total
                    // but are still printed.
                    switch (slipItem.ItemCode) {
                        case "D":
                            intDCTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            decDCTotalAmount += slipItem.DCAmount;
                            break;
                        case "L":
                            intLDTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            decLDTotalAmount += slipItem.LDAmount;
                            Page_intLaundryPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            // The shirt check is case-sensitive: only "Shirt" or "SHIRT" in the
                            // description match, not "shirt".
                            if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT")) {
                                intShirtTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                                decShirtTotalAmount += slipItem.ShirtAmount;
                                Page_intShirtPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            }
                            break;
                        case "A":
                            intALTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            decALTotalAmount += slipItem.ALAmount;
                            break;
                        case "P":
                            intPOTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            decPOTotalAmount += slipItem.POAmount;
                            break;
                        case "O":
                            intOTTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            decOTTotalAmount += slipItem.OTAmount;
                            Page_intHHPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            break;
                        case "AD":
                            intDCTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            intALTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            decDCTotalAmount += slipItem.DCAmount;
                            decALTotalAmount += slipItem.ALAmount;
                            break;
                        case "AL":
                            intLDTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            intALTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            Page_intLaundryPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT")) {
                                intShirtTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                                decShirtTotalAmount += slipItem.ShirtAmount;
                                Page_intShirtPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            }

                            decLDTotalAmount += slipItem.LDAmount;
                            decALTotalAmount += slipItem.ALAmount;
                            break;
                        case "AP":
                            intPOTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            intALTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            decPOTotalAmount += slipItem.POAmount;
                            decALTotalAmount += slipItem.ALAmount;
                            break;
                        case "AO":
                            intOTTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            intALTotalPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            decOTTotalAmount += slipItem.OTAmount;
                            decALTotalAmount += slipItem.ALAmount;
                            Page_intHHPcs += (slipItem.UnitPieces * slipItem.Quantity);
                            break;
                    }
                    // Layout: group code, quantity right-aligned in 2, two spaces, description
                    // padded to 33, then "$" plus SubtotalButAL right-aligned in 10. Longer
                    // descriptions are not cut and push the price right.
                    strItem = getCurrentGroupCode(slipItem.GroupID);
                    strItem += slipItem.Quantity.ToString().PadLeft(2);
                    strItem += "  ";
                    strItem += slipItem.ItemDescription.PadRight(33);
                    strItem += ("$" + slipItem.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    strItem += "\n";

                    if (slipItem.listSlipItemOptions != null) {
                        int intOptionCount = 0;
                        string strOption = "";
                        foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions) {
                            // Appending the comment changes the option object's Description
                            // itself, not a copy.
                            if (slipItemOption.Comment != "") {
                                slipItemOption.Description = slipItemOption.Description + slipItemOption.Comment;
                            }
                            // The wrap test divides the last line's length by 33 before and after
                            // the next option is added. For example, a 30-character line plus ", "
                            // and "2Box" makes 36; 36/33 = 1 is greater than 30/33 = 0, so the
                            // option starts a new line.
                            string sentenceBefore = strOption.Split('\n').LastOrDefault();

                            int allowedCharacterBefore = sentenceBefore.Length / 33;
                            int allowedCharAfter = (sentenceBefore + ", " + slipItemOption.Quantity.ToString() + slipItemOption.Description).Length / 33;
                            // The first option starts the text with a five-space indent and no
                            // comma.
                            if (intOptionCount == 0) {
                                strOption = "     " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                                // With a single option on an "A" item, the alteration price goes
                                // on the same line. The line is padded to 38 and the price
                                // right-aligned in 10, for a 48-character line.
                                if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A") {
                                    #region add A option, change
                                    // An option without a price yet prints "A: LATER" and sets
                                    // InvoiceStatusCode to 2 on the slip.
                                    if (slipItemOption.isFuturePrice) {    // 가격미정
                                        strOption = strOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                        this.slip.InvoiceStatusCode = 2; // To be priced 
                                    } else {
                                        strOption = strOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                    #endregion
                                }
                            } else if (allowedCharAfter > allowedCharacterBefore) {   //next line
                                // On the first wrap of an item whose code contains "A", the "A:"
                                // price is written at the end of the line being closed. The price
                                // shows "LATER" if any option on the item has no price yet.
                                if (boAddD == 1 && slipItem.ItemCode.Contains('A')) {
                                    #region add A option, change
                                    if (slipItemOption.isFuturePrice) {    // 가격미정
                                        if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0) {
                                            strOption = strOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                            this.slip.InvoiceStatusCode = 2; // To be priced 
                                        } else {
                                            strOption = strOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    } else if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0) {
                                        strOption = strOption.PadRight(38) + ("A: LATER").PadLeft(10) + Environment.NewLine;
                                        this.slip.InvoiceStatusCode = 2; // To be priced 
                                    } else {
                                        strOption = strOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                    }
                                    #endregion
                                }
                                else
                                {
                                    strOption += Environment.NewLine;
                                }
                                // The option that did not fit begins a new indented line.
                                strOption = strOption + "     " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                                // After this, boAddD is greater than 1, so no later branch adds
                                // another "A:" price for this item.
                                boAddD++;
                            } else if (boAddD == 1 && slipItem.listSlipItemOptions.Count - 1 == intOptionCount) {
                                strOption = strOption + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;

                                if (slipItem.ItemCode.Contains('A')) {
                                    #region add A option, change
                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0) {    // 가격미정
                                        strOption = strOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                        this.slip.InvoiceStatusCode = 2; // To be priced 
                                    } else {
                                        strOption = strOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                    #endregion
                                }
                            } else {
                                // Otherwise the option is appended on the current line after a
                                // comma.
                                strOption = strOption + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                            }
                            intOptionCount++;
                        }

                        // Starch handling moves the starch level out of the option text and onto
                        // the item line, e.g. " / MED STARCH", and keeps the rest of the options
                        // below it.
                        if (strOption.Contains("Starch") || strOption.Contains("STARCH")) {
                            // Splitting at "$" separates the item text from the price. intGap
                            // remembers where the price column started, so it can be restored
                            // after the label is inserted.
                            String[] strItemArray = strItem.Split('$');
                            int intGap = strItemArray[0].Length;
                            strItemArray[0] = strItemArray[0].TrimEnd();
                            strItemArray[1] = strItemArray[1];

                            String[] strOptionArray = strOption.Split(',');

                            String starchType = "";
                            int intIndexOfStarch = strOption.ToUpper().IndexOf("STARCH");
                            // Normal(no starch)
                            int phraseIndexEnd = 0;
                            int count = 0;
                            // Scans back up to 10 characters from before "STARCH" for the second
                            // space. That space marks the start of the quantity and level, for
                            // example "2 Medium Starch". A two-word level ("EXT HEAVY", "EXTRA
                            // HEAVY") takes a third space and five more characters.
                            int starchSpaces = System.Text.RegularExpressions.Regex.IsMatch(strOption.Substring(0, intIndexOfStarch).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                            for (int i = intIndexOfStarch - 2 ; i > intIndexOfStarch - 2 - 5 * starchSpaces ; i--) {
                                if (strOption[i] == ' ') {
                                    phraseIndexEnd = i;
                                    count += 1;
                                    if (count == starchSpaces) {
                                        break;
                                    }
                                }
                            }
                            String optionHead = "";
                            // For "     2 Medium Starch", "STARCH" is at index 14. The scan finds
                            // spaces at 6 and 4, so phraseIndexEnd is 4, starchType is " 2 Medium
                            // Starch", and optionHead is whatever came before, trimmed. If no
                            // space is found, phraseIndexEnd stays 0 and the whole prefix becomes
                            // the starch text.
                            starchType = strOption.Substring(phraseIndexEnd, intIndexOfStarch - phraseIndexEnd + 6);
                            optionHead = strOption.Substring(0, phraseIndexEnd).TrimStart();
                            // The text after "Starch" is kept. A comma right after it is dropped
                            // so the options before and after join up, e.g. "1 Hanger, 2 Medium
                            // Starch, 1 Box" becomes "1 Hanger, 1 Box".
                            if (strOption.Substring(intIndexOfStarch + 6).Length > 1 && strOption.Substring(intIndexOfStarch + 6, 1) == ",") {
                                strOption = optionHead + strOption.Substring(intIndexOfStarch + 7);
                            } else {
                                strOption = optionHead + strOption.Substring(intIndexOfStarch + 6);
                            }
                            // A comma left at the very start is removed. If the first line is then
                            // under 20 characters and more lines follow, the first two lines are
                            // joined with ", ".
                            if (strOption.Length > 1 && strOption.Substring(0, 1) == ",") {
                                strOption = strOption.Substring(1, strOption.Length - 1);
                                String[] strLineString = strOption.Split('\n');
                                if (strLineString.Count() >= 2 && strLineString[0].Length < 20) {
                                    strOption = strLineString[0] + ", " + strOption.Substring(strLineString[0].Length + 1).TrimStart();
                                }
                            }

                            // Re-aligns the "A:" price after the starch text was removed, so the
                            // price ends at column 43.
                            if (strOption.Contains("A: $")) {
                                String[] strEachLine = strOption.Split(new string[] { "A: $" }, StringSplitOptions.None);
                                int addition = strEachLine[1].Length + 4;
                                if (strEachLine[1].TrimEnd().Length < 12) {
                                    // When only the price follows "A: $", e.g. "12.50", addition
                                    // is 9. The text is padded to 34, and 34 + 9 = 43.
                                    strOption = strEachLine[0].PadRight(43 - addition);
                                    strOption = strOption + "A: $" + strEachLine[1];
                                } else {
                                    // When more lines follow the price, the position of '\r' (from
                                    // Environment.NewLine, "\r\n" on Windows) is the price's
                                    // length. "12.50\r\n…" gives 5, the padding is to 34, and the
                                    // price again ends at 43.
                                    int index = strEachLine[1].IndexOf('\r');
                                    strOption = strEachLine[0].PadRight(39 - index);
                                    strOption = strOption + "A: $" + strEachLine[1];

                                    // If the second and third lines together are under 42
                                    // characters, they are merged into one line with ", ". The
                                    // emptied third line stays as a blank entry when the text is
                                    // rejoined.
                                    String[] strLineString = strOption.Split('\n');
                                    if (strLineString.Count() > 2) {
                                        if (strLineString[1].Length + strLineString[2].Length < 42) {
                                            strLineString[1] = strLineString[1].TrimEnd() + ", " + strLineString[2].TrimStart();
                                            strLineString[2] = "";
                                        }

                                        strOption = "";
                                        for (int i = 0 ; i < strLineString.Count() ; i++) {
                                            if (i == 0) {
                                                strOption = strLineString[i];
                                            } else {
                                                strOption = strOption + "\n" + strLineString[i];
                                            }
                                        }
                                    }
                                }

                            } else {
                                // Without an "A:" price, the first two lines are merged when their
                                // combined length is under 42. The result is left-trimmed and
                                // padded to 43.
                                String[] strLineString = strOption.Split('\n');
                                if (strLineString.Count() > 1) {
                                    if (strLineString[0].Length + strLineString[1].Length < 42) {
                                        strLineString[0] = strLineString[0].TrimEnd() + ", " + strLineString[1].TrimStart();
                                        strLineString[1] = "";
                                    }

                                    strOption = "";
                                    for (int i = 0 ; i < strLineString.Count() ; i++) {
                                        if (i == 0) {
                                            strOption = strLineString[i];
                                        } else {
                                            strOption = strOption + "\n" + strLineString[i];
                                        }
                                    }
                                }
                                strOption = strOption.TrimStart().PadRight(43);
                            }
                            // remove quantity number
                            starchType = System.Text.RegularExpressions.Regex.Replace(starchType, "[0-9]", "");
                            starchType = starchType.TrimStart();
                            // The first word of the starch text, with digits stripped, picks a
                            // short label. A level not listed here keeps the raw text as its label
                            // and adds to no counter.
                            switch (starchType.Split(' ')[0].ToUpper()) {
                                case "NO":
                                    starchType = "NO STARCH";
                                    // The counters add the quantity of the item's first option,
                                    // whichever option actually carries the starch.
                                    intNoStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "LIGHT":
                                    starchType = "LGT STARCH";
                                    intLgtStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "MEDIUM":
                                    starchType = "MED STARCH";
                                    intMedStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "HEAVY":
                                    starchType = "HVY STARCH";
                                    intHvyStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "EXTRA":
                                case "EXT":
                                    starchType = "EXT HVY STARCH";
                                    intExtHvyStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                            }
                            // A box option sets Page_boBox, which the reprint footer and shirt
                            // tickets check, and adds " - BOX" to the item's label.
                            if (strOption.Contains("Box") || strOption.Contains("BOX")) {
                                this.Page_boBox = true;
                                starchType += " - BOX";
                                Int32 phraseBOXindex = 0;
                                if (strOption.Contains("Box")) {
                                    phraseBOXindex = strOption.IndexOf("Box");
                                } else if (strOption.Contains("BOX")) {
                                    phraseBOXindex = strOption.IndexOf("BOX");
                                }

                                // When found past the start, the word is removed together with the
                                // two characters before it: "1 Hanger, 1 Box" becomes "1 Hanger,
                                // ". At index 1, " Box" is cut from the front. At index 0 or 2,
                                // nothing is removed.
                                if (phraseBOXindex > 2) {   //back
                                    strOption = strOption.Substring(0, phraseBOXindex - 2) + strOption.Substring(phraseBOXindex + 3);
                                } else if (strOption.Length >= 4 && phraseBOXindex == 1) {   //front line
                                    strOption = strOption.Substring(4);
                                }
                                // A line break within the first three characters is dropped along
                                // with anything before it, so the remaining options do not start
                                // with an empty line.
                                if (strOption.Length > 0 && strOption.Substring(0, 1) == "\n") {
                                    strOption = strOption.Substring(1);
                                } else if (strOption.Length > 1 && strOption.Substring(1, 1) == "\n") {
                                    strOption = strOption.Substring(2);
                                } else if (strOption.Length > 2 && strOption.Substring(2, 1) == "\n") {
                                    strOption = strOption.Substring(3);
                                }
                                strOption = " " + strOption.TrimStart();
                            }
                            // The starch label goes after the trimmed item text, and the text is
                            // padded back to intGap so the price usually keeps its column. A label
                            // that makes the text longer than intGap pushes the price right.
                            strItem = strItemArray[0] + " / " + starchType;
                            strItem = strItem.PadRight(intGap);
                            strItem = strItem + "$" + strItemArray[1];
                            strOption = strOption.TrimEnd();
                            // Leftover options print on the next line with a five-space indent.
                            // The price part still ends with the item's newline.
                            if (strOption != "") {
                                strItem = strItem + "     " + strOption;
                            }
                        }
                        else {
                            // Options with no starch are appended unchanged below the item line.
                            strItem += strOption;
                        }
                        strOption = strOption.TrimEnd();
                        // A newline is added only when there was option text, so items without
                        // options take one line.
                        if (strOption != "") {
                            strItem += "\n";
                        }

                    }

                    strBody += strItem;
                }
                // Totals are written to slip only after every item has been processed without
                // error.
                slip.DCPcs = intDCTotalPcs;
                slip.LDPcs = intLDTotalPcs;
                slip.ALPcs = intALTotalPcs;
                slip.POPcs = intPOTotalPcs;
                slip.OTPcs = intOTTotalPcs;
                slip.ShirtPcs = intShirtTotalPcs;

                slip.DCAmt = decDCTotalAmount;
                slip.LDAmt = decLDTotalAmount;
                slip.POAmt = decPOTotalAmount;
                slip.ALAmt = decALTotalAmount;
                slip.OTAmt = decOTTotalAmount;
                slip.ShirtAmt = decShirtTotalAmount;
            } catch (Exception er) {
                // On an error, the body built from the items before the failing one is still
                // returned, and slip's totals are left unchanged.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + er.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + er.Message.ToString());
            }
            return strBody;
        }
    }
}
