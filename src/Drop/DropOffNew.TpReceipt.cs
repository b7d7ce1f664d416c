/*
 * Builds and prints the drop-off receipts and item labels as raw text with RawPrinterHelper
 * control sequences, all inside Print_TP850Series. The method first assembles a header and an item
 * body that every printout shares. It then builds a totals section that splits into a store footer
 * and a customer footer. In edit mode a copies dialog runs first; an invoice number is then
 * fetched, the "%$%$%$" marker is replaced with it, the invoice is saved or updated for the
 * current mode, and copies are printed. Shirt, box and household labels reuse the header
 * afterwards, and any exception thrown inside is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Globalization;

using SPi = Spire.Pdf;


using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Reads page state (customer, slip, piece counters, mode flags such as Page_boEditMode)
        /// and Options/SettingInfo values, then writes Page_invoiceNo, EditCopies,
        /// PrintAlterPriceMessage and the edited tag counts. Steps that ran before an exception are
        /// not undone: saves already done and copies already sent stay in place.
        /// </summary>
        private void Print_TP850Series()
        {
            try
            {
                DateTime pickedUpDate = DateTime.Now;

                // strPrint holds the header only, because the label printouts further down reuse
                // it. strBody and strTotalPcs are kept as separate pieces for the same reason.
                string strPrint = "";

                //print business master information
                strPrint = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
                strPrint = strPrint + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                strPrint = strPrint + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n";
                strPrint = strPrint + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";

                // Both branches append the current weekday in upper case, the short date and the
                // long time, formatted with the current culture.
                if (Options.EditedDateOption == 1 && Page_boEditMode == true)
                {
                    strPrint = strPrint + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }
                else
                {
                    strPrint = strPrint + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }

                strPrint = strPrint + "\n\n";

                //print customer information

                string str = "";
                // InvoiceType picks one of three header layouts. Type 0 puts the pickup date
                // first, then the marker, the customer name and the full phone number. Types 1 and
                // 2 put the name, a phone line with an optional employee name, and an optional
                // right-aligned pickup prefix in different orders. Any other value adds no
                // customer block at all.
                if (SettingInfo.InvoiceType == 0)
                {
                    string strPickupDate = getPickupDateElite();
                 
                    // For type 0, the whole pickup date is printed large at the top. This is why
                    // type 0 gets no "Ready:" line in the footer further down.
                    strPrint = strPrint + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + strPickupDate + RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    strPrint = strPrint + "\n\n";

                    strPrint = strPrint + RawPrinterHelper.escCenter;
                    // The marker is printed as text, with an "E" suffix in edit mode or "Q" in
                    // quick mode, and again between escBarcodeBegin and escBarcodeEnd without the
                    // suffix. Both copies are replaced by the invoice number only after the
                    // invoice number is fetched.
                    if (Page_boEditMode == true)
                    {
                        strPrint = strPrint + RawPrinterHelper.escBarcodeNo + "%$%$%$" + "E";
                    }
                    else if(Page_boQuickMode == true)
                    {
                        strPrint = strPrint + RawPrinterHelper.escBarcodeNo + "%$%$%$" + "Q";
                    }
                    else
                    {
                        strPrint = strPrint + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    
                    strPrint = strPrint + "\n";
                    strPrint = strPrint + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                    strPrint = strPrint + "\n";

                    strPrint = strPrint + " " + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();

                    strPrint = strPrint + "\n";

                    strPrint = strPrint + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
                }
                else if (SettingInfo.InvoiceType == 1)
                {
                    // strBlankSpace indents the name and phone line for type 1. Its length also
                    // shortens the padding of the employee name on the phone line.
                    strPrint = strPrint + RawPrinterHelper.escLeft + strBlankSpace + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();

                    strPrint = strPrint + "\n";
                    string strEmployee = getEmployeeName();

                    // The employee name is compared case-insensitively against "OWNER" and shown
                    // as "Manager". The PrintEmployeeID check runs after this, so setting it to 0
                    // blanks either value.
                    if (strEmployee.ToUpper() == "OWNER")
                    {
                        strEmployee = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    {
                        strEmployee = "";
                    }

                    // PhoneNoShow 0 masks the area code and middle digits and keeps only
                    // PhoneLast; 1 prints the full number. With any other value, neither the phone
                    // line nor the employee name is printed.
                    if (Options.PhoneNoShow == 0)
                    {
                        // The employee name is right-aligned in a field of 20 minus the indent
                        // length. With a 4-character indent, "Manager" is padded to 16 characters,
                        // which is 9 spaces plus the name. A name longer than the field is left as
                        // is. An indent longer than 20 gives a negative width, which throws and is
                        // caught below.
                        strPrint = strPrint + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(20 - strBlankSpace.Length) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strPrint = strPrint + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(20 - strBlankSpace.Length) + "\n";
                    }

                    string strRightPickupDate = getPickupDateElite();

                    // With PrintTopReady set to 1, only the first three characters of the pickup
                    // date are printed, upper-cased and right-aligned. A pickup string shorter
                    // than three characters makes Substring throw.
                    if (Options.PrintTopReady == 1)
                    {
                        strPrint = strPrint + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strRightPickupDate.Substring(0, 3).ToUpper();
                        strPrint = strPrint + "\n";
                    }

                    strPrint = strPrint + RawPrinterHelper.escCenter;
                    if (Page_boEditMode == true)
                    {
                        strPrint = strPrint + RawPrinterHelper.escBarcodeNo + "%$%$%$" + "E";
                    }
                    else if (Page_boQuickMode == true)
                    {
                        strPrint = strPrint + RawPrinterHelper.escBarcodeNo + "%$%$%$" + "Q";
                    }
                    else
                    {
                        strPrint = strPrint + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    strPrint = strPrint + "\n";
                    strPrint = strPrint + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    string strRightPickupDate = getPickupDateElite();

                    if (Options.PrintTopReady == 1)
                    {
                        strPrint = strPrint + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strRightPickupDate.Substring(0, 3).ToUpper();
                        strPrint = strPrint + "\n";
                    }

                    strPrint = strPrint + RawPrinterHelper.escCenter;
                    if (Page_boEditMode == true)
                    {
                        strPrint = strPrint + RawPrinterHelper.escBarcodeNo + "%$%$%$" + "E";
                    }
                    else if (Page_boQuickMode == true)
                    {
                        strPrint = strPrint + RawPrinterHelper.escBarcodeNo + "%$%$%$" + "Q";
                    }
                    else
                    {
                        strPrint = strPrint + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    strPrint = strPrint + "\n";
                    strPrint = strPrint + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                    // For type 2 the marker comes before the name. The name is title-cased with
                    // GlobalModules.UppercaseWords instead of being fully upper-cased as in types
                    // 0 and 1.
                    strPrint = strPrint + RawPrinterHelper.escClear + "\n";

                    string strName = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());

                    strPrint = strPrint + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + " " + strName;

                    strPrint = strPrint + "\n";
                    string strEmployee = getEmployeeName();

                    if (strEmployee.ToUpper() == "OWNER")
                    {
                        strEmployee = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    {
                        strEmployee = "";
                    }

                    if (Options.PhoneNoShow == 0)
                    {
                        // Type 2 uses a fixed two-space indent and pads the employee name to 18
                        // characters. For example, "Manager" gets 11 leading spaces.
                        strPrint = strPrint + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(18) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strPrint = strPrint + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(18) + "\n";
                    }
                }

                // The 48-character rule matches the line width used by every PadLeft(48) in the
                // totals section below.
                strPrint = strPrint + "\n" + RawPrinterHelper.escClear + "================================================";

                // Only strBody, the getBodyString(0) text with escEmpOn in front, goes into the
                // printed receipts. A dashed rule is appended after it to close the item list.
                string strBody = RawPrinterHelper.escEmpOn + getBodyString(0);
                string strBulkyBody = RawPrinterHelper.escEmpOn + getBodyString(1);
                string strShirtBody = RawPrinterHelper.escEmpOn + getBodyString(2);

                strBody = strBody + "------------------------------------------------";

                string strTotalPcs = "";

                // TotalHowShow picks the piece-count line. Mode 0 prints the total, plus "(S n)"
                // when there are shirts. Mode 1 always prints a dry-clean/shirt split. Mode 2
                // lists only the categories whose count is non-zero. Any other value leaves the
                // count line empty.
                if (Options.TotalHowShow == 0)
                {
                    strTotalPcs = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";

                    if (Page_intShirtPcs > 0)
                    {
                        strTotalPcs = strTotalPcs + RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                }
                else if (Options.TotalHowShow == 1)
                {
                    // When the business name contains this text, the total is framed with
                    // escReversePrint and escBarcodeNo01Height. Reverse printing is switched off
                    // again just after.
                    if (BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER") == true)
                    {
                        strTotalPcs = " " + RawPrinterHelper.escReversePrint + RawPrinterHelper.escBarcodeNo01Height + " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBarcodeNo01Height + " ";
                    }
                    else
                    {
                        strTotalPcs = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    }

                    // The D figure is the label total minus the shirt count. For example, a total
                    // of 10 with 4 shirts prints "(D:6, S:4)". The label text must parse as a
                    // 16-bit integer, or Convert.ToInt16 throws.
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escReversePrintOff + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                }
                else if (Options.TotalHowShow == 2)
                {
                    strTotalPcs = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();

                    string strEA = "";
                    strEA = "(";
                    if (Page_DryCleaningPcs > 0)
                    {
                        strEA = strEA + "D:" + Page_DryCleaningPcs.ToString();
                    }

                    if (Page_intShirtPcs > 0)
                    {
                        strEA = strEA + " S:" + Page_intShirtPcs.ToString();
                    }

                    // Laundry pieces are shown after subtracting shirts, so shirts are not counted
                    // twice. For example, 5 laundry pieces with 2 shirts print " L:3".
                    if (Page_LaundryPcs - Page_intShirtPcs > 0)
                    {
                        strEA = strEA + " L:" + (Page_LaundryPcs - Page_intShirtPcs).ToString();
                    }

                    if (Page_AlterationPcs > 0)
                    {
                        strEA = strEA + " A:" + Page_AlterationPcs.ToString();
                    }

                    if (Page_PressPcs > 0)
                    {
                        strEA = strEA + " P:" + Page_PressPcs.ToString();
                    }

                    if (Page_HouseHoldPcs > 0)
                    {
                        strEA = strEA + " O:" + Page_HouseHoldPcs.ToString();
                    }

                    // Each part is appended with a leading space, so the list reads like "(D:3 S:2
                    // L:3)".
                    strEA = strEA.TrimStart() + ")";

                    // A breakdown of 18 or more characters is pushed to its own line so it does
                    // not run past the large total. For example, "(D:3 S:2 L:1 A:1)" is 17
                    // characters and stays on the same line.
                    if (strEA.Length >= 18)
                    {
                        strEA = "\n" + strEA;
                    }

                    strTotalPcs = strTotalPcs + RawPrinterHelper.escBigCharOn + strEA;
                }

                strTotalPcs = strTotalPcs + "\n";

                strTotalPcs = strTotalPcs + RawPrinterHelper.escClear + "------------------------------------------------";
                strTotalPcs = strTotalPcs + "\n";

                // Each money line is a 10-character label plus a value right-aligned in 10
                // characters, and the 20-character result is right-aligned to 48. For example,
                // 12.5 becomes "Subtotal :    $12.50" after 28 spaces. InvariantCulture keeps "."
                // as the decimal separator on every machine.
                string strSubtotal = "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strTotalPcs = strTotalPcs + RawPrinterHelper.escEmpOn + strSubtotal.PadLeft(48) + "\n";

                // The discount and tax lines appear only when their amounts are positive. The
                // discount is shown with a "-$" prefix.
                if (slip.Discount > 0)
                {
                    string strDiscount = "Discount :" + ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escEmpOn + strDiscount.PadLeft(48) + "\n";
                }

                if (slip.Tax > 0)
                {
                    string strTax = "     Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escEmpOn + strTax.PadLeft(48) + "\n";
                }

                // The total line, and any same-day surcharge, appear only when the slip amount
                // differs from the subtotal. The surcharge test is a string comparison with
                // "0.00", so any other text, such as "0", is printed.
                if (slip.Amount != slip.Subtotal)
                {
                    if (Page_SameDayAmount != "0.00")
                    {
                        string strSameDayAmount = "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10);
                        strTotalPcs = strTotalPcs + RawPrinterHelper.escEmpOn + strSameDayAmount.PadLeft(48) + "\n";
                    }

                    string strTotal = "   Total :" + ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escEmpOn + strTotal.PadLeft(48);

                    strTotalPcs = strTotalPcs + "\n";
                }

                // Cash, credit and check deposits are added into one figure. The deposit line is
                // always printed, even when the figure is 0.00.
                decimal Amount = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;

                string strDeposit = " Deposit :" + ("$" + Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strTotalPcs = strTotalPcs + strDeposit.PadLeft(48);

                strTotalPcs = strTotalPcs + "\n";

                string strBalance = "";

                // Status codes 1 and 2 print "LATER" instead of an amount and never print the
                // PREPAID banner. For other statuses, type 0 uses "$" and types 1 and 2 use "$ "
                // in front of the balance.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    strBalance = " Balance :" + "LATER".PadLeft(10);
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escDoubleHeight + strBalance.PadLeft(48) + "\n";
                }
                else
                {
                    if (SettingInfo.InvoiceType == 0)
                    {
                        strBalance = " Balance :" + ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        strTotalPcs = strTotalPcs + RawPrinterHelper.escDoubleHeight + strBalance.PadLeft(48) + "\n";

                    }
                    else if (SettingInfo.InvoiceType == 1)
                    {
                        strBalance = " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        strTotalPcs = strTotalPcs + RawPrinterHelper.escDoubleHeight + strBalance.PadLeft(48) + "\n";
                    }
                    else if (SettingInfo.InvoiceType == 2)
                    {
                        strBalance = " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        strTotalPcs = strTotalPcs + RawPrinterHelper.escDoubleHeight + strBalance.PadLeft(48) + "\n";
                    }

                    // The PREPAID banner needs a balance of exactly zero.
                    if (slip.Balance == 0)
                    {
                        strTotalPcs = strTotalPcs + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                    }
                }

                // PrtAltCondition is compared as the string "1". ConditionMsg1 is printed
                // right-aligned below the totals.
                if (SettingInfo.PrtAltCondition == "1")
                {
                    strTotalPcs = strTotalPcs + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + SettingInfo.ConditionMsg1 + "\n";
                }

                string strDeliveryInfo = "";
                
                // The delivery banner and address are added only when customer.Delivery is exactly
                // "True"; the comparison is case-sensitive. The same flag later adds the delivery
                // copies in new-invoice mode.
                if (customer.Delivery == "True")
                {
                    strDeliveryInfo = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" +
                        RawPrinterHelper.escLeft + customer.Address + "\n";

                    strTotalPcs = strTotalPcs + strDeliveryInfo;
                }

                // Types 1 and 2 end the totals with a "Ready:" line. The first three characters of
                // the pickup date are printed with escBarcodeNo and the rest large. The date
                // string needs at least three characters.
                if (SettingInfo.InvoiceType == 1)
                {
                    string strRightPickupDate = getPickupDateElite();

                    strTotalPcs = strTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escBarcodeNo + strRightPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strRightPickupDate.Substring(3) + "\n";
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    string strRightPickupDate = getPickupDateElite();

                    strTotalPcs = strTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escBarcodeNo + strRightPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strRightPickupDate.Substring(3) + "\n";
                }

                // Edited tickets also show the original drop date, taken from
                // Page_OriginalDropDateTime.
                if (Page_boEditMode == true)
                {
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }

                if (boSameDayService == true)
                {
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }

                // The invoice memo and the customer note are each printed centred and large when
                // they are not empty strings.
                if (strInvoiceMemo != "")
                {
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }

                // From here on the two footers differ. strCustomerTotalPcs, the customer copy,
                // gets business hours, end lines and a thank-you fallback. strTotalPcs, the store
                // copy, gets the shirt, box and household banners. Both get the credit notice.
                string strCustomerTotalPcs = strTotalPcs;

                if (Options.PrintBusinessHours == 1)
                {
                    // Only business-hour strings longer than 5 characters are printed, so short or
                    // empty entries are skipped.
                    if(Page_BusinessHour1.Length > 5)
                    {
                        strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour1 + "\n";
                    }

                    if (Page_BusinessHour2.Length > 5)
                    {
                        strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour2 + "\n";
                    }

                    if (Page_BusinessHour3.Length > 5)
                    {
                        strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour3 + "\n";
                    }

                    if (Page_BusinessHour4.Length > 5)
                    {
                        strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour4 + "\n";
                    }
                }
                else
                {
                    strCustomerTotalPcs = strCustomerTotalPcs + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }

                // The credit still held is the stored customer credit minus the credit used on
                // this slip. For example, 20.00 - 5.00 prints "You have credit $15.00." The notice
                // is shown only when the stored credit is positive.
                decimal decOldCredit = Convert.ToDecimal(customer.Credit);
                
                if (decOldCredit > 0)
                {
                    string strMemberShip = (decOldCredit - slip.Credit).ToString("0.00", CultureInfo.InvariantCulture);
                   
                    strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + strMemberShip + ".\n";

                    strTotalPcs = strTotalPcs + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + strMemberShip + ".\n";
                }

                // The SHIRT banner goes on the store copy only when every piece is a shirt, for
                // example a total of 6 with 6 shirts. With a box, it is followed by a BOX * BOX
                // line.
                if (Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) == 0)
                {
                    strTotalPcs = strTotalPcs + "\n";
                    if (Page_boBox == true)
                    {
                        strDeliveryInfo = RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                            + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        strTotalPcs = strTotalPcs + strDeliveryInfo;

                        strTotalPcs = strTotalPcs + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";

                        strTotalPcs = strTotalPcs + "\n\n";
                    }
                    else
                    {
                        strTotalPcs = strTotalPcs + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";

                        strTotalPcs = strTotalPcs + "\n";
                    }
                }
                else if (Options.NoOfShirtCopies == 0 && Page_boBox == true)
                {
                    strTotalPcs = strTotalPcs + "\n";
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    strTotalPcs = strTotalPcs + "\n\n";
                }

                // The HOUSEHOLD banner appears only when all pieces are household items. Mixed
                // orders get separate household labels further down.
                if (Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) == 0)
                {
                    strTotalPcs = strTotalPcs + "\n";
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    strTotalPcs = strTotalPcs + "\n";
                }

                if (Options.Endline1 != "" && Options.Endline1.Length > 3)
                {
                    strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Options.Endline1 + "\n";
                    strTotalPcs = strTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";

                    if (Options.Endline2 != "" && Options.Endline2.Length > 3)
                    {
                        strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        strTotalPcs = strTotalPcs + RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                        if (Options.Endline3 != "" && Options.Endline3.Length > 3)
                        {
                            strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                            strTotalPcs = strTotalPcs + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                        }
                    }
                }
                else
                {
                    strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escCenter + "Thank you very much.\n";
                }

                // Each copy gets its own count of trailing blank lines, followed by a feed-and-cut
                // sequence. A count of zero or less adds no blank lines.
                for (int intI = 0; intI < Options.EndBlankLinesForCustomer; intI++)
                {
                    strCustomerTotalPcs = strCustomerTotalPcs + "\n";
                }

                strCustomerTotalPcs = strCustomerTotalPcs + RawPrinterHelper.escCutPaperAfterFeed;
                strCustomerTotalPcs = strCustomerTotalPcs + "\n";

                for (int intI = 0; intI < Options.EndBlankLinesForStore; intI++)
                {
                    strTotalPcs = strTotalPcs + "\n";
                }

                strTotalPcs = strTotalPcs + RawPrinterHelper.escCutPaperAfterFeed;
                strTotalPcs = strTotalPcs + "\n";

                // Both full receipts share the header and body. They differ only in the footer.
                string strAllPrint = strPrint + "\n" + strBody + "\n" + strTotalPcs + "\n";
                string strCustomerAllPrint = strPrint + "\n" + strBody + "\n" + strCustomerTotalPcs + "\n";

                // These are the defaults used outside edit mode. In edit mode, an OK from the
                // dialog replaces them with the user's choices.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;

                if (Page_boEditMode == true)
                {
                    // The dialog is pre-filled with the dry-clean tag count (total minus shirts),
                    // the shirt count and the alteration flag. Cancel returns before an invoice
                    // number is fetched, so nothing is saved or printed. Any result other than OK
                    // or Cancel carries on with EditCopies at 0.
                    dlgHowManyCopies dlgCopies = new dlgHowManyCopies();

                    dlgCopies.EditMode = true;
                    dlgCopies.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    dlgCopies.NoShirtTag = Page_intShirtPcs;
                    
                    if (SettingInfo.PrtAltCondition == "1")
                    {
                        dlgCopies.AlterationMessage = 1;
                    }
                    else
                    {
                        dlgCopies.AlterationMessage = 0;
                    }

                    dlgCopies.ShowDialog();

                    if (dlgCopies.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = dlgCopies.TotalCopies;
                        PrintAlterPriceMessage = dlgCopies.AlterationMessage;

                        EditedNoDCTag = dlgCopies.NoDCTag;
                        EditedNoShirtTag = dlgCopies.NoShirtTag;
                    }
                    else if (dlgCopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // The invoice number is fetched only after the dialog has been confirmed. It then
                // replaces every marker in both receipts. strPrint keeps its markers until the
                // label sections replace them.
                Page_invoiceNo = getInvoiceNo();

                strAllPrint = strAllPrint.Replace("%$%$%$", Page_invoiceNo.ToString());
                strCustomerAllPrint = strCustomerAllPrint.Replace("%$%$%$", Page_invoiceNo.ToString());

                // Edit, hold and quick modes update the old invoice before saving the new one,
                // then print only store copies. Their counts are EditCopies, NoOfDropCopies and
                // NoOfQuickEditCopies. An edit keeps the original drop date when EditedDateOption
                // is 1; otherwise it uses the current time.
                if (Page_boEditMode == true)
                {
                    if (Options.EditedDateOption == 1 && Page_boEditMode == true)
                    {
                        slip.DropDate = Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }

                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int ii = 0; ii < EditCopies; ii++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strAllPrint);
                    }
                }
                else if (Page_boHoldMode == true)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int ii = 0; ii < Options.NoOfDropCopies; ii++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strAllPrint);
                    }
                }
                else if (Page_boQuickMode == true)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int ii = 0; ii < Options.NoOfQuickEditCopies; ii++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strAllPrint);
                    }
                }
                else
                {
                    // A new invoice is saved once. The copy loop then prints the customer version
                    // at index 0 and the store version for every later index.
                    saveInvoice();
                    int intNoBodySize = 0;

                    // Starting at index 1 skips the customer copy. This happens when
                    // Page_OneCopyFlag is set and PrintOneOption is 1.
                    if (Page_OneCopyFlag == true && Options.PrintOneOption == 1)
                    {
                        intNoBodySize = 1;
                    }
                    else
                    {
                        intNoBodySize = 0;
                    }

                    // Delivery copies are added to the count for delivery customers. For example,
                    // 2 drop copies plus 1 delivery copy starting at index 0 prints the customer
                    // copy, then two store copies.
                    int intTotalCopies = Options.NoOfDropCopies;

                    if (Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        intTotalCopies = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    while (intNoBodySize < intTotalCopies)
                    {
                        if (intNoBodySize == 0)
                        {
                            RawPrinterHelper.PrintString(PrinterName, strCustomerAllPrint);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, strAllPrint);
                        }

                        intNoBodySize++;
                    }
                }

                // Shirt and box labels print after the receipts and only when there are shirts.
                // They reuse the header strPrint with the invoice number filled in.
                if (Page_intShirtPcs > 0)
                {
                    if (Options.NoOfShirtCopies > 0 || Options.NoOfBoxCopies > 0)
                    {
                        //1. Box label
                        //2. Separate Shirt label

                        if (Options.NoOfBoxCopies == 1 && Page_boBox == true)
                        {
                            strPrint = strPrint.Replace("%$%$%$", Page_invoiceNo.ToString());

                            for (int intI = 0; intI < Options.NoOfBoxCopies; intI++)
                            {
                                if (Page_intBoxPcs == Convert.ToInt16(lblTotalPcs.Content.ToString()))
                                {
                                    break;
                                }

                                if (SettingInfo.InvoiceType == 1)
                                {
                                    // For type 1, the 26 characters starting at "Phone No. :" are
                                    // replaced by 26 spaces, which blanks the phone number and
                                    // keeps the layout. A match at position 0, or no match, is
                                    // skipped. Because strPrint is changed in place, later labels
                                    // find no match and skip this step.
                                    int intPhoneNoPos = strPrint.IndexOf("Phone No. :");

                                    if (intPhoneNoPos > 0)
                                    {
                                        strPrint = strPrint.Remove(intPhoneNoPos, 26);
                                        strPrint = strPrint.Insert(intPhoneNoPos, "                          ");
                                    }
                                }

                                // The box label prints the box items from getShirtBoxBodyString
                                // and the box piece count, followed by the SHIRT or BOX banner.
                                string strShirtModeBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBoxBodyString();
                                strShirtModeBody = strShirtModeBody + "------------------------------------------------";

                                string strShirtModeTotalPcs = "";
                                strShirtModeTotalPcs = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                                strShirtModeTotalPcs = strShirtModeTotalPcs + "\n";
                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escClear + "------------------------------------------------";
                                strShirtModeTotalPcs = strShirtModeTotalPcs + "\n\n";

                                if (Page_boBox == true)
                                {
                                    strDeliveryInfo = RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                                        + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                    strShirtModeTotalPcs = strShirtModeTotalPcs + strDeliveryInfo;

                                    strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";

                                    strShirtModeTotalPcs = strShirtModeTotalPcs + "\n\n";
                                }
                                else
                                {
                                    strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";

                                    strShirtModeTotalPcs = strShirtModeTotalPcs + "\n";
                                }

                                // Both branches print the "Ready:" line; only the branch for types
                                // other than 1 adds a blank line after it.
                                if (SettingInfo.InvoiceType == 1)
                                {
                                    string strRightPickupDate = getPickupDateElite();

                                    strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";

                                    strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escBarcodeNo + strRightPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strRightPickupDate.Substring(3) + "\n";
                                }
                                else
                                {
                                    string strRightPickupDate = getPickupDateElite();

                                    strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";

                                    strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escBarcodeNo + strRightPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strRightPickupDate.Substring(3) + "\n";
                                    strShirtModeTotalPcs = strShirtModeTotalPcs + "\n";
                                }

                                if (Options.Endline1 != "")
                                {
                                    strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";

                                    if (Options.Endline2 != "")
                                    {
                                        strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                                        if (Options.Endline3 != "")
                                        {
                                            strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCenter + "Thank you very much.\n";
                                }

                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCutPaperAfterFeed;
                                strShirtModeTotalPcs = strShirtModeTotalPcs + "\n";

                                string strNoDCModePrint = strPrint + "\n" + strShirtModeBody + "\n" + strShirtModeTotalPcs + "\n";

                                RawPrinterHelper.PrintString(PrinterName, strNoDCModePrint);
                            }
                        }

                        // Each shirt label is rebuilt from scratch. The count line shows the shirt
                        // total followed by the same D/S split as TotalHowShow mode 1.
                        for (int intI = 0; intI < Options.NoOfShirtCopies; intI++)
                        {
                            strPrint = strPrint.Replace("%$%$%$", Page_invoiceNo.ToString());

                            if (SettingInfo.InvoiceType == 1)
                            {
                                int intPhoneNoPos = strPrint.IndexOf("Phone No. :");

                                if (intPhoneNoPos > 0)
                                {
                                    strPrint = strPrint.Remove(intPhoneNoPos, 26);
                                    strPrint = strPrint.Insert(intPhoneNoPos, "                          ");
                                }
                            }

                            string strShirtModeBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                            strShirtModeBody = strShirtModeBody + "------------------------------------------------";

                            string strShirtModeTotalPcs = "";

                            strShirtModeTotalPcs = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString();
                            strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                            strShirtModeTotalPcs = strShirtModeTotalPcs + "\n";
                            strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escClear + "------------------------------------------------";
                            strShirtModeTotalPcs = strShirtModeTotalPcs + "\n\n";

                            if (Page_boBox == true)
                            {
                                strDeliveryInfo = RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                                    + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                strShirtModeTotalPcs = strShirtModeTotalPcs + strDeliveryInfo;

                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";

                                strShirtModeTotalPcs = strShirtModeTotalPcs + "\n\n";
                            }
                            else
                            {
                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";

                                strShirtModeTotalPcs = strShirtModeTotalPcs + "\n";
                            }

                            // Both branches give the shirt label a "Ready:" line and pickup date,
                            // followed by a blank line.
                            if (SettingInfo.InvoiceType == 1)
                            {
                                string strRightPickupDate = getPickupDateElite();

                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";

                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escBarcodeNo + strRightPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strRightPickupDate.Substring(3) + "\n\n";
                            }
                            else
                            {
                                string strRightPickupDate = getPickupDateElite();

                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";

                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escBarcodeNo + strRightPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strRightPickupDate.Substring(3) + "\n\n";
                            }

                            if (Options.Endline1 != "")
                            {
                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";

                                if (Options.Endline2 != "")
                                {
                                    strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                                    if (Options.Endline3 != "")
                                    {
                                        strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                    }
                                }
                            }
                            else
                            {
                                strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }

                            strShirtModeTotalPcs = strShirtModeTotalPcs + RawPrinterHelper.escCutPaperAfterFeed;
                            strShirtModeTotalPcs = strShirtModeTotalPcs + "\n";

                            string strNoDCModePrint = strPrint + "\n" + strShirtModeBody + "\n" + strShirtModeTotalPcs + "\n";

                            RawPrinterHelper.PrintString(PrinterName, strNoDCModePrint);
                        }
                    }
                }

                // Household labels are printed only for mixed orders, that is, household pieces
                // plus at least one other piece. Household-only orders already got the banner on
                // the store receipt.
                if(Page_intHHPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) > 0)
                {
                    strPrint = strPrint.Replace("%$%$%$", Page_invoiceNo.ToString());

                    for (int intI = 0; intI < Options.NoOfHHCopies; intI++)
                    {
                        string strHHModeBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();
                        strHHModeBody = strHHModeBody + "------------------------------------------------";

                        string strHHModeTotalPcs =RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";
                        strHHModeTotalPcs = strHHModeTotalPcs + "\n";
                        strHHModeTotalPcs = strHHModeTotalPcs + RawPrinterHelper.escClear+ "------------------------------------------------";
                        strHHModeTotalPcs = strHHModeTotalPcs + "\n\n";
                        strHHModeTotalPcs = strHHModeTotalPcs + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        strHHModeTotalPcs = strHHModeTotalPcs + "\n\n";

                        // Only type 1 adds the "Ready:" pickup line to household labels; other
                        // types get a blank line instead.
                        if (SettingInfo.InvoiceType == 1)
                        {
                            string strRightPickupDate = getPickupDateElite();

                            strHHModeTotalPcs = strHHModeTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";

                            strHHModeTotalPcs = strHHModeTotalPcs + RawPrinterHelper.escBarcodeNo + strRightPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strRightPickupDate.Substring(3) + "\n";
                        }
                        else
                        {
                            strHHModeTotalPcs = strHHModeTotalPcs + "\n";
                        }

                        if (Options.Endline1 != "")
                        {
                            strHHModeTotalPcs = strHHModeTotalPcs + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";

                            if (Options.Endline2 != "")
                            {
                                strHHModeTotalPcs = strHHModeTotalPcs + RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                                if (Options.Endline3 != "")
                                {
                                    strHHModeTotalPcs = strHHModeTotalPcs + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            strHHModeTotalPcs = strHHModeTotalPcs + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        strHHModeTotalPcs = strHHModeTotalPcs + RawPrinterHelper.escCutPaperAfterFeed;
                        strHHModeTotalPcs = strHHModeTotalPcs + "\n";

                        string strShirtModePrint = strPrint + "\n" + strHHModeBody + "\n" + strHHModeTotalPcs + "\n";

                        RawPrinterHelper.PrintString(PrinterName, strShirtModePrint);
                    }
                }
            }
            catch (Exception e)
            {
                // The full exception text, including the stack trace, is shown, and the method
                // ends with no return value.
                MessageBox.Show(e.ToString());
            }
        }
    }
}
