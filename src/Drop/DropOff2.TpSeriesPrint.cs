/*
 * Builds plain-text receipts with embedded printer control codes for a drop-off order and sends
 * them to the raw printer. Print_TP850Series first assembles three parts: a shared store header
 * (business, date, pickup time, barcode, customer and phone), an item header from
 * getBodyString(0), and a totals block. From these it forms two full receipts: one with business
 * hours and customer blank lines, and one with the store blank lines and the shirt/household
 * labels. The invoice number is fetched only after the edit-mode copy dialog, and it then replaces
 * the "%$%$%$" placeholder. The method saves or updates the invoice according to the page mode,
 * prints the counted copies, then prints separate shirt, box and household tag receipts from the
 * same store header.
 */
using System;
using System.Globalization;
using MainModule.Common;

namespace MainModule.Drop
{
    public partial class DropOff2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Reads page state (customer, slip, piece counters, mode flags, lblTotalPcs) and the
        /// Common.Options/SettingInfo settings, and writes back Page_invoiceNo, EditCopies,
        /// PrintAlterPriceMessage, the edited tag counts and slip.DropDate. Any exception in
        /// building, saving or printing is shown in a message box and ends the method. Copies
        /// already sent to the printer and saves already made stay in place.
        /// </summary>
        private void Print_TP850Series()
        {
            try
            {
                DateTime dtNow = DateTime.Now;
                string strReceiptStore = "";

                // The store header opens with escClear and centered big text, then switches big
                // text off for the contact lines. Every later section sets its own alignment and
                // size, because the codes carry over into the text that follows them.
                strReceiptStore = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
                strReceiptStore += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                strReceiptStore += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n";
                strReceiptStore += BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                
                // Both branches put the current time in the header. The original drop date is only
                // used later, for slip.DropDate and the "Drop Date:" line in edit mode.
                if ((Common.Options.EditedDateOption == 1) && Page_boEditMode)
                {
                    strReceiptStore += string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }
                else
                {
                    strReceiptStore += string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }
                strReceiptStore += "\n\n";

                string strReadyDateTime;

                string rcpt1, strTotalPcs, strReceiptStoreHeader, strReceiptStoreDetail, strSubtotal, strTax;
                string strBalance, strPostLine;
                string strSSurcharge, strDeposit;


                // InvoiceType picks the header layout. Type 0 puts the pickup time first, then the
                // barcode, name and full phone. Type 1 puts the name and phone/employee line above
                // the barcode. Type 2 puts the barcode first, then the name and phone. For any
                // other value, only the common header lines are added.
                if (Common.SettingInfo.InvoiceType == 0)
                {
                    // getPickupDateElite is called again for each later section that prints the
                    // ready time. Every copy therefore uses the value at the moment that section
                    // is built.
                    strReadyDateTime = getPickupDateElite();
                    strReceiptStore += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + strReadyDateTime + RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    strReceiptStore += "\n\n";

                    strReceiptStore += RawPrinterHelper.escCenter;
                    // The text line under the barcode carries the placeholder plus a mode suffix:
                    // E for edit, Q for quick, none otherwise. Edit mode wins if both flags are
                    // set. The barcode itself, built on the next lines, always encodes the bare
                    // placeholder.
                    if (Page_boEditMode)
                    {
                        strReceiptStore += RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strReceiptStore += RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strReceiptStore += RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    strReceiptStore += "\n";

                    // "%$%$%$" stands in for the invoice number here and is replaced after
                    // getInvoiceNo() runs, so the number is not needed while the layout is built.
                    strReceiptStore += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strReceiptStore += "\n";
                    strReceiptStore += " " + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper() + "";
                    strReceiptStore += "\n";
                    strReceiptStore += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;

                }
                else if(Common.SettingInfo.InvoiceType == 1)
                {
                    // strBlankSpace is prefixed to the name and phone lines. It is also subtracted
                    // from the employee padding, so the phone line keeps the same width whatever
                    // its length.
                    strReceiptStore += RawPrinterHelper.escLeft + strBlankSpace + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper() + "";
                    strReceiptStore += "\n";

                    string strRacknoemployee;
                    strRacknoemployee = getEmployeeName();
                    // The employee name is compared case-insensitively with "OWNER" and printed as
                    // "Manager". With PrintEmployeeID 0, the name is dropped but the padding still
                    // runs, giving blank space on the right.
                    if (strRacknoemployee.ToUpper() == "OWNER")
                    {
                        strRacknoemployee = "Manager";
                    }
                    if (Common.Options.PrintEmployeeID == 0)
                    {
                        strRacknoemployee = "";
                    }

                    // PhoneNoShow 0 masks everything except customer.PhoneLast, and 1 prints the
                    // full number. Any other value prints no phone line in this layout.
                    if(Common.Options.PhoneNoShow == 0)
                    {
                        strReceiptStore += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : " + "(***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strRacknoemployee.PadLeft(20 - strBlankSpace.Length) + "\n";
                    }
                    else if(Common.Options.PhoneNoShow == 1)
                    {
                        strReceiptStore += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : " + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strRacknoemployee.PadLeft(20 - strBlankSpace.Length) + "\n";
                    }

                    strReadyDateTime = getPickupDateElite();

                    if (Common.Options.PrintTopReady == 1)
                    {
                        // With PrintTopReady 1, the first three characters of the ready string are
                        // printed right-aligned in the large font. A ready string shorter than
                        // three characters would throw here and end in the catch block.
                        strReceiptStore += RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strReadyDateTime.Substring(0, 3).ToUpper();
                        strReceiptStore += "\n";
                    }
                    strReceiptStore += RawPrinterHelper.escCenter;
                    if (Page_boEditMode)
                    {
                        strReceiptStore += RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strReceiptStore += RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strReceiptStore += RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    strReceiptStore += "\n";
                    strReceiptStore += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                }
                else if (Common.SettingInfo.InvoiceType == 2) // Elite
                {
                    strReadyDateTime = getPickupDateElite();

                    if (Common.Options.PrintTopReady == 1)
                    {
                        strReceiptStore += RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strReadyDateTime.Substring(0, 3).ToUpper();
                        strReceiptStore += "\n";
                    }
                    strReceiptStore += RawPrinterHelper.escCenter;
                    if (Page_boEditMode)
                    {
                        strReceiptStore += RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strReceiptStore += RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strReceiptStore += RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    strReceiptStore += "\n";
                    strReceiptStore += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                    strReceiptStore += RawPrinterHelper.escClear + "\n";
                    // Type 2 prints the customer name in word-capitalised form through
                    // GlobalModules.UppercaseWords, while types 0 and 1 print it fully upper case.
                    string strPhoneReadyLine = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    strReceiptStore += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + " " + strPhoneReadyLine + "";
                    strReceiptStore += "\n";

                    string strRacknoemployee;
                    strRacknoemployee = getEmployeeName();
                    if (strRacknoemployee.ToUpper() == "OWNER")
                    {
                        strRacknoemployee = "Manager";
                    }
                    if (Common.Options.PrintEmployeeID == 0)
                    {
                        strRacknoemployee = "";
                    }

                    if (Common.Options.PhoneNoShow == 0)
                    {
                        // Type 2 uses a fixed two-space indent and pads the employee name to 18
                        // characters, instead of the strBlankSpace-based width used in type 1.
                        strReceiptStore += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : " + "(***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strRacknoemployee.PadLeft(18) + "\n";
                    }
                    else if (Common.Options.PhoneNoShow == 1)
                    {
                        strReceiptStore += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : " + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strRacknoemployee.PadLeft(18) + "\n";
                    }
                }

                // The 48-character rule lines match the 48-column width that the totals below are
                // right-aligned to.
                strReceiptStore += "\n" + RawPrinterHelper.escClear + "================================================";

                // Only the text returned by getBodyString(0) goes into the item header. The calls
                // with 1 and 2 are made for whatever they do inside the page, and their return
                // values are not used.
                strReceiptStoreHeader = RawPrinterHelper.escEmpOn + getBodyString(0);
                getBodyString(1);
                getBodyString(2);
                strReceiptStoreHeader += "------------------------------------------------";

                strTotalPcs = "";
                // TotalHowShow chooses the piece-count line. Mode 0 shows the total plus shirts,
                // mode 1 shows dry-clean and shirt counts, and mode 2 shows a per-category
                // breakdown. Any other value leaves only the newline.
                if (Common.Options.TotalHowShow == 0)
                {
                    strTotalPcs = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (Page_intShirtPcs > 0)
                    {
                        strTotalPcs += RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                }
                else if (Common.Options.TotalHowShow == 1)
                {
                    strTotalPcs = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    // The dry-clean count is the label total minus shirts. For example, a total of
                    // 7 with 3 shirts prints "7(D:4, S:3)". A label that does not parse as a
                    // 16-bit integer throws into the catch block.
                    strTotalPcs += RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                }
                else if (Common.Options.TotalHowShow == 2)
                {
                    // Each category appears only when its count is positive. Laundry is shown net
                    // of shirts, so Page_LaundryPcs is taken to include shirt pieces. For example,
                    // D=3, S=2 and laundry 5 give "(D:3 S:2 L:3".
                    strTotalPcs = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    string tmpRegionStr = "(";
                    if (Page_DryCleaningPcs > 0)
                    {
                        tmpRegionStr += "D:" + Page_DryCleaningPcs.ToString();
                    }
                    if (Page_intShirtPcs > 0)
                    {
                        tmpRegionStr += " S:" + Page_intShirtPcs.ToString();
                    }
                    if ((Page_LaundryPcs - Page_intShirtPcs) > 0)
                    {
                        tmpRegionStr += " L:" + (Page_LaundryPcs - Page_intShirtPcs).ToString();
                    }
                    if (Page_AlterationPcs > 0)
                    {
                        tmpRegionStr += " A:" + Page_AlterationPcs.ToString();
                    }
                    if (Page_PressPcs > 0)
                    {
                        tmpRegionStr += " P:" + Page_PressPcs.ToString();
                    }
                    if (Page_HouseHoldPcs > 0)
                    {
                        tmpRegionStr += " O:" + Page_HouseHoldPcs.ToString();
                    }
                    tmpRegionStr = tmpRegionStr.TrimStart() + ")";
                    // A breakdown of 18 or more characters, such as "(D:3 S:2 L:3 A:1 P:4)" at 21,
                    // is moved to its own line so it does not run past the large-font line width.
                    if (tmpRegionStr.Length >= 18)
                    {
                        tmpRegionStr = "\n" + tmpRegionStr;
                    }
                    strTotalPcs += RawPrinterHelper.escBigCharOn + tmpRegionStr;
                }
                strTotalPcs += "\n";

                strReceiptStoreDetail = strTotalPcs + RawPrinterHelper.escClear + "------------------------------------------------";
                strReceiptStoreDetail += "\n";

                // Each money line is a 10-character label plus an amount padded to 10, then padded
                // to 48 so it ends at the right margin. For example, a subtotal of 12.5 becomes
                // "Subtotal :    $12.50", with 28 spaces in front. InvariantCulture keeps the
                // decimal point whatever the machine's culture.
                strSubtotal = "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strReceiptStoreDetail += RawPrinterHelper.escEmpOn + strSubtotal.PadLeft(48) + "\n";

                if (slip.Discount > 0)
                {
                    string strDiscountEmp = "Discount :" + ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strReceiptStoreDetail += RawPrinterHelper.escEmpOn + strDiscountEmp.PadLeft(48) + "\n";
                }
                if (slip.Tax > 0)
                {
                    strTax = "     Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strReceiptStoreDetail += RawPrinterHelper.escEmpOn + strTax.PadLeft(48) + "\n";
                }
                
                // The Total line, and the same-day surcharge with it, is printed only when the
                // slip amount differs from the subtotal. When discount, tax and surcharge make no
                // difference, only Subtotal is shown.
                if (slip.Amount != slip.Subtotal)
                {
                    string totalLine;
                    // The surcharge is compared and printed as text, so it is shown for any value
                    // other than the exact string "0.00".
                    if (Page_SameDayAmount != "0.00")
                    {
                        strSSurcharge = "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10);
                        strReceiptStoreDetail += RawPrinterHelper.escEmpOn + strSSurcharge.PadLeft(48) + "\n";
                    }
                    totalLine = "   Total :" + ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strReceiptStoreDetail += RawPrinterHelper.escEmpOn + totalLine.PadLeft(48);
                    strReceiptStoreDetail += "\n";
                }

                // The deposit line always prints. It shows the sum of cash, credit and check
                // deposits, even when that sum is 0.00.
                decimal tmpDepositTotal = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                strDeposit = " Deposit :" + ("$" + tmpDepositTotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strReceiptStoreDetail += strDeposit.PadLeft(48);

                strReceiptStoreDetail += "\n";
                strBalance = "";
                // Status codes 1 and 2 print "LATER" instead of an amount and skip the PREPAID
                // banner. Otherwise the balance is printed, with a space after "$" for types 1 and
                // 2, and a balance of exactly 0 adds "*** PREPAID ***".
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    strBalance = " Balance :" + ("LATER").PadLeft(10);
                    strReceiptStoreDetail += RawPrinterHelper.escDoubleHeight + strBalance.PadLeft(48) + "\n";
                }
                else
                {
                    if (Common.SettingInfo.InvoiceType == 0)
                    {
                        strBalance = " Balance :" + ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        strReceiptStoreDetail += RawPrinterHelper.escDoubleHeight + strBalance.PadLeft(48) + "\n";
                    }
                    else if (Common.SettingInfo.InvoiceType == 1)
                    {
                        strBalance = " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        strReceiptStoreDetail += RawPrinterHelper.escDoubleHeight + strBalance.PadLeft(48) + "\n";
                    }
                    else if (Common.SettingInfo.InvoiceType == 2)
                    {
                        strBalance = " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        strReceiptStoreDetail += RawPrinterHelper.escDoubleHeight + strBalance.PadLeft(48) + "\n";
                    }
                    if (slip.Balance == 0)
                    {
                        strReceiptStoreDetail += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                    }
                }
                // The alteration condition message is added when PrtAltCondition is the string
                // "1". The same setting later sets the edit dialog's AlterationMessage default.
                if (Common.SettingInfo.PrtAltCondition == "1")
                {
                    strReceiptStoreDetail += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + Common.SettingInfo.ConditionMsg1 + "\n";
                }

                rcpt1 = "";
                // Delivery is tested as the text "True", so only that exact casing prints the
                // delivery banner and address.
                if (customer.Delivery == "True")
                {
                    // Print on Receipt
                    rcpt1 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                    strReceiptStoreDetail += rcpt1;
                }

                //Elite print pickup time at the bottom.
                if (Common.SettingInfo.InvoiceType == 1)
                {
                    strReadyDateTime = getPickupDateElite();
                    // Invoice types 1 and 2 end the totals with a "Ready:" block. It uses the same
                    // three-character split as the header: the first three characters in the large
                    // barcode-number font, and the rest in big characters.
                    strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo + strReadyDateTime.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strReadyDateTime.Substring(3) + "\n";
                }
                else if (Common.SettingInfo.InvoiceType == 2)
                {
                    strReadyDateTime = getPickupDateElite();
                    strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo + strReadyDateTime.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strReadyDateTime.Substring(3) + "\n";
                }

                // In edit mode, the original drop time is shown so a reprinted receipt still tells
                // when the order came in.
                if (Page_boEditMode)
                {
                    strReceiptStoreDetail += RawPrinterHelper.escClear + "Drop Date: " + String.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + String.Format("{0:d}", Page_OriginalDropDateTime) + " " + String.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }

                if (boSameDayService)
                {
                    strReceiptStoreDetail += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }

                if (strInvoiceMemo != "")
                {
                    strReceiptStoreDetail += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    strReceiptStoreDetail += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }

                // strPostLine takes a copy of the totals at this point. Lines added to
                // strReceiptStoreDetail after this go only into the strCust receipt: the shirt,
                // box and household labels and the store blank lines. Business hours and the
                // customer blank lines go only into strPostLine. Credit and end lines are added to
                // both, each in its own layout.
                strPostLine = strReceiptStoreDetail;

                // A business-hour line is printed only when it is longer than five characters, so
                // empty or very short entries are skipped.
                if (Common.Options.PrintBusinessHours == 1)
                {
                    if (Page_BusinessHour1.Length > 5)
                    {
                        strPostLine += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour1 + "\n";
                    }
                    if (Page_BusinessHour2.Length > 5)
                    {
                        strPostLine += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour2 + "\n";
                    }
                    if (Page_BusinessHour3.Length > 5)
                    {
                        strPostLine += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour3 + "\n";
                    }
                    if (Page_BusinessHour4.Length > 5)
                    {
                        strPostLine += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour4 + "\n";
                    }
                }
                else
                {
                    strPostLine += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }

                // customer.Credit is parsed with Convert.ToDecimal, so a value that is not a
                // number throws into the catch block.
                decimal customerCredit = Convert.ToDecimal(customer.Credit);
                if (customerCredit > 0)
                {
                    // The credit shown is the customer's credit less the amount used on this slip.
                    // For example, 20.00 minus 5.00 prints "You have credit $15.00.".
                    string strTotalCredit = (customerCredit - slip.Credit).ToString("0.00", CultureInfo.InvariantCulture);
                    strPostLine += RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + strTotalCredit + ".\n";
                    strReceiptStoreDetail += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + strTotalCredit + ".\n";
                }

                // The SHIRT label goes on the store copy only when shirt copies are enabled and
                // every piece is a shirt. With shirt copies set to 0, only the BOX * BOX label can
                // appear, for a box order.
                if (Common.Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) == 0)
                {
                    strReceiptStoreDetail += "\n";
                    if (Page_boBox)
                    {
                        rcpt1 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        strReceiptStoreDetail += rcpt1;
                        strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strReceiptStoreDetail += "\n\n";
                    }
                    else
                    {
                        strReceiptStoreDetail += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        strReceiptStoreDetail += "\n";
                    }
                }
                else if (Common.Options.NoOfShirtCopies == 0)
                {
                    if (Page_boBox)
                    {
                        strReceiptStoreDetail += "\n";
                        strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strReceiptStoreDetail += "\n\n";
                    }
                }

                // The HOUSEHOLD label is added to the store copy only when all pieces are
                // household pieces. Mixed orders get separate household tickets at the end
                // instead.
                if (Common.Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) == 0)
                {
                    strReceiptStoreDetail += "\n";
                    strReceiptStoreDetail += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    strReceiptStoreDetail += "\n";
                }

                // The custom closing lines are used only when longer than three characters.
                // Endline2 is checked only if Endline1 qualified, and Endline3 only if Endline2
                // did. Without Endline1, strPostLine gets "Thank you very much." and the store
                // copy gets nothing.
                if (Common.Options.Endline1 != "" && Common.Options.Endline1.Length > 3)
                {
                    strPostLine += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Common.Options.Endline1 + "\n";
                    strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";
                    if (Common.Options.Endline2 != "" && Common.Options.Endline2.Length > 3)
                    {
                        strPostLine += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
                        strReceiptStoreDetail += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
                        if (Common.Options.Endline3 != "" && Common.Options.Endline3.Length > 3)
                        {
                            strPostLine += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                            strReceiptStoreDetail += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                        }
                    }
                }
                else
                {
                    strPostLine += RawPrinterHelper.escCenter + "Thank you very much.\n";
                }
                // The blank lines before the paper cut are counted separately for the two
                // receipts, through EndBlankLinesForCustomer and EndBlankLinesForStore.
                for (int iC = 0; iC < Common.Options.EndBlankLinesForCustomer; iC++)
                {
                    strPostLine += "\n";
                }
                strPostLine += RawPrinterHelper.escCutPaperAfterFeed;
                strPostLine += "\n";
                for (int iC = 0; iC < Common.Options.EndBlankLinesForStore; iC++)
                {
                    strReceiptStoreDetail += "\n";
                }
                strReceiptStoreDetail += RawPrinterHelper.escCutPaperAfterFeed;
                strReceiptStoreDetail += "\n";

                // Both receipts share the store header and item header. They differ only in the
                // tail, so any change to the header appears on both.
                string strCust = strReceiptStore + "\n" + strReceiptStoreHeader + "\n" + strReceiptStoreDetail + "\n";
                string strPost = strReceiptStore + "\n" + strReceiptStoreHeader + "\n" + strPostLine + "\n";

                // EditCopies and PrintAlterPriceMessage are reset to their defaults before each
                // print. The dialog can then override them in edit mode.
                EditCopies = 0;

                PrintAlterPriceMessage = 1;

                // In edit mode, the dialog is filled with the dry-clean tag count (total minus
                // shirts), the shirt tag count and the alteration-message default taken from
                // PrtAltCondition.
                if (Page_boEditMode)
                {
                    dlgHowManyCopies dlgHowManyCopies = new dlgHowManyCopies();
                    dlgHowManyCopies.EditMode = true;
                    dlgHowManyCopies.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    dlgHowManyCopies.NoShirtTag = Page_intShirtPcs;
                    if (Common.SettingInfo.PrtAltCondition == "1")
                    {
                        dlgHowManyCopies.AlterationMessage = 1;
                    }
                    else
                    {
                        dlgHowManyCopies.AlterationMessage = 0;
                    }
                    dlgHowManyCopies.ShowDialog();
                    // On OK, the chosen copy count and tag counts are stored in the page fields.
                    // If the dialog returns anything other than OK or Cancel, EditCopies stays 0,
                    // so the invoice is still saved but no receipt copy prints.
                    if (dlgHowManyCopies.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = dlgHowManyCopies.TotalCopies;
                        PrintAlterPriceMessage = dlgHowManyCopies.AlterationMessage;
                        EditedNoDCTag = dlgHowManyCopies.NoDCTag;
                        EditedNoShirtTag = dlgHowManyCopies.NoShirtTag;
                    }
                    else if (dlgHowManyCopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancel leaves before the invoice number is fetched and before any save
                        // or print, so nothing is changed.
                        return;
                    }
                }

                // The invoice number is obtained only here, after the layout is finished, and
                // substituted into both receipts. The store header is patched separately before
                // each tag print further down.
                Page_invoiceNo = getInvoiceNo();
                strCust = strCust.Replace("%$%$%$", Page_invoiceNo.ToString());
                strPost = strPost.Replace("%$%$%$", Page_invoiceNo.ToString());

                // Edit, hold and quick modes each update the old invoice and save a new one before
                // printing. They print only strCust, with the count set by the dialog,
                // NoOfDropCopies or NoOfQuickEditCopies. A normal drop calls saveInvoice instead.
                if (Page_boEditMode)
                {
                    // slip.DropDate keeps the original drop time only when EditedDateOption is 1.
                    // Otherwise the edit is stamped with the current time.
                    if ((Common.Options.EditedDateOption == 1) && Page_boEditMode)
                    {
                        slip.DropDate = Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int j = 0; j < EditCopies; j++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strCust);
                    }
                }
                else if (Page_boHoldMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int j = 0; j < Common.Options.NoOfDropCopies; j++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strCust);
                    }
                }
                else if (Page_boQuickMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int j = 0; j < Common.Options.NoOfQuickEditCopies; j++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strCust);
                    }
                }
                else
                {
                    saveInvoice();

                    int intCopy1st = 0, intCopy2nd;
                    // Copy index 0 is the strPost receipt and every later index is strCust.
                    // Starting at 1 when the one-copy flag and PrintOneOption 1 are both set skips
                    // the strPost copy.
                    if (Page_OneCopyFlag && Common.Options.PrintOneOption == 1)
                    {
                        intCopy1st = 1;
                    }
                    else
                    {
                        intCopy1st = 0;
                    }
                    // For example, with NoOfDropCopies 2 and a delivery customer with
                    // NoOfDeliveryCopies 1, three copies print: strPost, then strCust twice. With
                    // the one-copy start, only two strCust copies print.
                    intCopy2nd = Common.Options.NoOfDropCopies;
                    if (Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        intCopy2nd = Common.Options.NoOfDropCopies + Common.Options.NoOfDeliveryCopies;
                    }

                    while (intCopy1st < intCopy2nd)
                    {
                        if (intCopy1st == 0)
                        {
                            RawPrinterHelper.PrintString(PrinterName, strPost);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, strCust);
                        }
                        intCopy1st++;
                    }
                }

                                
                // Shirt and box tags print in every mode, once the invoice is saved. They need
                // shirt pieces and at least one of shirt copies or box copies enabled.
                if (Page_intShirtPcs > 0)
                {
                    if (Common.Options.NoOfShirtCopies > 0 || Common.Options.NoOfBoxCopies > 0)
                    {
                        // A box tag prints only when NoOfBoxCopies is exactly 1 and the order is a
                        // box order. It is skipped when the box pieces equal the whole order.
                        if (Common.Options.NoOfBoxCopies == 1 && Page_boBox)
                        {
                            strReceiptStore = strReceiptStore.Replace("%$%$%$", Page_invoiceNo.ToString());
                            for (int i = 0; i < Common.Options.NoOfBoxCopies; i++)
                            {
                                if (Page_intBoxPcs == Convert.ToInt16(lblTotalPcs.Content.ToString()))
                                    break;
                                if (Common.SettingInfo.InvoiceType == 1)
                                {
                                    // For invoice type 1, the 26 characters starting at "Phone No.
                                    // :" are replaced by 26 spaces, which hides the phone number
                                    // on tag copies without shifting the line. After the first
                                    // pass the text is gone, so later copies find nothing and
                                    // leave the header as it is.
                                    int iLineToRemove = strReceiptStore.IndexOf("Phone No. :");
                                    if (iLineToRemove > 0)
                                    {
                                        strReceiptStore = strReceiptStore.Remove(iLineToRemove, 26);
                                        strReceiptStore = strReceiptStore.Insert(iLineToRemove, "                          ");
                                    }
                                }
                                // Each tag rebuilds its own item header and detail.
                                // strReceiptStoreHeader and strReceiptStoreDetail are reused here,
                                // so the values from the main receipt are no longer available
                                // after this point.
                                strReceiptStoreHeader = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBoxBodyString();
                                strReceiptStoreHeader += "------------------------------------------------";
                                strReceiptStoreDetail = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                                strReceiptStoreDetail += "\n";
                                strReceiptStoreDetail += RawPrinterHelper.escClear + "------------------------------------------------";
                                strReceiptStoreDetail += "\n\n";

                                if (Page_boBox)
                                {
                                    rcpt1 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                    strReceiptStoreDetail += rcpt1;
                                    strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                    strReceiptStoreDetail += "\n\n";
                                }
                                else
                                {
                                    strReceiptStoreDetail += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                    strReceiptStoreDetail += "\n";
                                }

                                //Elite print pickup time at the bottom.
                                if (Common.SettingInfo.InvoiceType == 1)
                                {
                                    strReadyDateTime = getPickupDateElite();
                                    strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo + strReadyDateTime.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strReadyDateTime.Substring(3) + "\n";
                                }
                                else
                                {
                                    // Both branches print the ready block on box tags, and every
                                    // type other than 1 adds one more blank line.
                                    strReadyDateTime = getPickupDateElite();
                                    strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo + strReadyDateTime.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strReadyDateTime.Substring(3) + "\n";
                                    strReceiptStoreDetail += "\n";
                                }

                                // Unlike the main receipt, the tag copies print any non-empty end
                                // line with no minimum length, still chaining Endline2 and
                                // Endline3 on the line before.
                                if (Common.Options.Endline1 != "")
                                {
                                    strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";
                                    if (Common.Options.Endline2 != "")
                                    {
                                        strReceiptStoreDetail += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
                                        if (Common.Options.Endline3 != "")
                                        {
                                            strReceiptStoreDetail += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    strReceiptStoreDetail += RawPrinterHelper.escCenter + "Thank you very much.\n";
                                }
                                strReceiptStoreDetail += RawPrinterHelper.escCutPaperAfterFeed;
                                strReceiptStoreDetail += "\n";

                                string strShirtBoxPost = strReceiptStore + "\n" + strReceiptStoreHeader + "\n" + strReceiptStoreDetail + "\n";

                                RawPrinterHelper.PrintString(PrinterName, strShirtBoxPost);
                            }
                        }

                        for (int i = 0; i < Common.Options.NoOfShirtCopies; i++)
                        {
                            // The placeholder is replaced on every pass. This matters when no box
                            // tag ran and the header still holds "%$%$%$", and it has no effect
                            // once the number is in place.
                            strReceiptStore = strReceiptStore.Replace("%$%$%$", Page_invoiceNo.ToString());
                            if (Common.SettingInfo.InvoiceType == 1)
                            {
                                int iLineToRemove = strReceiptStore.IndexOf("Phone No. :");
                                if (iLineToRemove > 0)
                                {
                                    strReceiptStore = strReceiptStore.Remove(iLineToRemove, 26);
                                    strReceiptStore = strReceiptStore.Insert(iLineToRemove, "                          ");
                                }
                            }
                            // The shirt tag header comes from getShirtBodyString. The count line
                            // repeats the dry-clean and shirt split, computed from the
                            // total-pieces label.
                            strReceiptStoreHeader = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                            strReceiptStoreHeader += "------------------------------------------------";
                            strReceiptStoreDetail = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString();
                            strReceiptStoreDetail += RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                            strReceiptStoreDetail += "\n";
                            strReceiptStoreDetail += RawPrinterHelper.escClear + "------------------------------------------------";
                            strReceiptStoreDetail += "\n\n";

                            if (Page_boBox)
                            {
                                rcpt1 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                strReceiptStoreDetail += rcpt1;
                                strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                strReceiptStoreDetail += "\n\n";
                            }
                            else
                            {
                                strReceiptStoreDetail += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                strReceiptStoreDetail += "\n";
                            }

                            //Elite print pickup time at the bottom.
                            if (Common.SettingInfo.InvoiceType == 1)
                            {
                                strReadyDateTime = getPickupDateElite();
                                strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo + strReadyDateTime.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strReadyDateTime.Substring(3) + "\n\n";
                            }
                            else
                            {
                                strReadyDateTime = getPickupDateElite();
                                strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo + strReadyDateTime.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strReadyDateTime.Substring(3) + "\n\n";
                            }

                            if (Common.Options.Endline1 != "")
                            {
                                strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";
                                if (Common.Options.Endline2 != "")
                                {
                                    strReceiptStoreDetail += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
                                    if (Common.Options.Endline3 != "")
                                    {
                                        strReceiptStoreDetail += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                                    }
                                }
                            }
                            else
                            {
                                strReceiptStoreDetail += RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }
                            strReceiptStoreDetail += RawPrinterHelper.escCutPaperAfterFeed;
                            strReceiptStoreDetail += "\n";

                            string strShirtPost = strReceiptStore + "\n" + strReceiptStoreHeader + "\n" + strReceiptStoreDetail + "\n";

                            RawPrinterHelper.PrintString(PrinterName, strShirtPost);
                        }

                    }
                }

                // Household
                if (Page_intHHPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) > 0)
                {
                    // Household tickets print only for mixed orders, where household pieces exist
                    // alongside other pieces. An all-household order was labelled on the main
                    // store copy instead. The loop runs NoOfHHCopies times, and 0 prints none.
                    strReceiptStore = strReceiptStore.Replace("%$%$%$", Page_invoiceNo.ToString());
                    for (int i = 0; i < Common.Options.NoOfHHCopies; i++)
                    {
                        strReceiptStoreHeader = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();
                        strReceiptStoreHeader += "------------------------------------------------";
                        strReceiptStoreDetail = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";
                        strReceiptStoreDetail += "\n";
                        strReceiptStoreDetail += RawPrinterHelper.escClear + "------------------------------------------------";
                        strReceiptStoreDetail += "\n\n";

                        strReceiptStoreDetail += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        strReceiptStoreDetail += "\n\n";

                        //Elite print pickup time at the bottom.
                        if (Common.SettingInfo.InvoiceType == 1)
                        {
                            strReadyDateTime = getPickupDateElite();
                            strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            strReceiptStoreDetail += RawPrinterHelper.escBarcodeNo + strReadyDateTime.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strReadyDateTime.Substring(3) + "\n";
                        }
                        else
                        {
                            // Household tickets show the ready time only for invoice type 1. Other
                            // types get a blank line in its place.
                            strReceiptStoreDetail += "\n";
                        }

                        if (Common.Options.Endline1 != "")
                        {
                            strReceiptStoreDetail += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";
                            if (Common.Options.Endline2 != "")
                            {
                                strReceiptStoreDetail += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
                                if (Common.Options.Endline3 != "")
                                {
                                    strReceiptStoreDetail += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            strReceiptStoreDetail += RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }
                        strReceiptStoreDetail += RawPrinterHelper.escCutPaperAfterFeed;
                        strReceiptStoreDetail += "\n";

                        string strHouseHoldPost = strReceiptStore + "\n" + strReceiptStoreHeader + "\n" + strReceiptStoreDetail + "\n";

                        RawPrinterHelper.PrintString(PrinterName, strHouseHoldPost);
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is shown to the user, and
                // the method returns without retrying or undoing any save already made.
                System.Windows.MessageBox.Show(ex.ToString());
                return;
            }
        }
    }
}
