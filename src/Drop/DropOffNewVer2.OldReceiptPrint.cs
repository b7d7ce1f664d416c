/*
 * Builds a drop-off receipt for a T20 series printer as raw text mixed with RawPrinterHelper
 * control codes, saves the invoice, then prints the receipt copies and any tags. The header, item
 * body and two footers (one for the store copy, one for the customer copy) are built as strings
 * that carry a "%$%$%$" marker where the invoice number goes. The marker is replaced only after
 * the optional edit-mode copies dialog and the call to getInvoiceNo. The page's edit, hold and
 * quick flags, together with Options and SettingInfo values, decide which save routines run and
 * how many copies print. Box labels, shirt tags and household tags follow, reusing the header
 * string and the same footer pieces.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using MainModule.Common;
using zRCustomerList;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Reads page state (customer, slip, labels, mode flags, piece counts) and writes
        /// EditCopies, PrintAlterPriceMessage, EditedNoDCTag, EditedNoShirtTag and Page_invoiceNo,
        /// which other members of this partial class can read afterwards.
        /// </summary>
        private void Print_T20Series_OLD()
        {
            // Everything, including the invoice saves, sits in one try block. An exception at any
            // step, such as a non-numeric total label or a pickup date string under three
            // characters, shows the exception and abandons whatever has not run yet. An invoice
            // can therefore already be saved with some copies unprinted.
            try
            {
                string strTop = "";

                // The header starts by clearing print modes and centring, then prints the business
                // name uppercased in large characters; the phone number and address follow in
                // normal size, each on its own line.
                strTop = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn +
                      BusinessInfo.BusinessName.ToUpper() + "\n";
                strTop = strTop + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                strTop = strTop + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n";

                // Both branches stamp the moment of printing: the abbreviated weekday uppercased,
                // then the short date and long time in the current culture's formats. The original
                // drop date of an edited invoice is added later in the footer.
                if (Options.EditedDateOption == 1 && Page_boEditMode)
                {
                    strTop = strTop + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }
                else
                {
                    strTop = strTop + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }

                strTop = strTop + "\n\n";

                // InvoiceType selects one of three header layouts (0, 1 or 2). Any other value
                // adds no customer, phone or barcode block and goes straight to the separator
                // rule.
                if (SettingInfo.InvoiceType == 0)
                {
                    // Layout 0 puts the pickup date first in large characters with "(Pick Up)",
                    // then the invoice number line and barcode, then the customer name and the
                    // full phone number.
                    string dateString = getPickupDateElite();
                    strTop = strTop + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + dateString + RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    strTop = strTop + "\n\n" + RawPrinterHelper.escCenter;

                    // The "%$%$%$" marker is later replaced by the invoice number. The E or Q
                    // suffix tags the printed number line in edit or quick mode, while the barcode
                    // built next always carries the bare number.
                    if (Page_boEditMode)
                    {
                        strTop = strTop + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strTop = strTop + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strTop = strTop + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    strTop = strTop + "\n";
                    // The marker sits between escBarcodeBegin and escBarcodeEnd, so after
                    // substitution the barcode encodes only the invoice number digits. The
                    // escClear that follows resets modes before the name line.
                    strTop = strTop + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strTop = strTop + "\n";
                    strTop = strTop + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    strTop = strTop + "\n";

                    // Layout 0 always prints the whole phone number; the PhoneNoShow masking used
                    // by the other layouts does not apply here.
                    strTop = strTop + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
                }
                else if (SettingInfo.InvoiceType == 1)
                {
                    // Layout 1 prints the customer name first, then the phone line with the
                    // employee name right-aligned on the same line, and only then the barcode.
                    strTop = strTop + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    strTop = strTop + "\n";
                    // An employee name of "OWNER" in any letter case prints as "Manager", and
                    // PrintEmployeeID 0 blanks it. PadLeft(20) right-aligns the name in a
                    // 20-character field, so "Manager" gets 13 leading spaces; a name longer than
                    // 20 characters is not shortened.
                    string EmpName = getEmployeeName();
                    if (EmpName.ToUpper() == "OWNER")
                    {
                        EmpName = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    {
                        EmpName = "";
                    }

                    // PhoneNoShow 0 masks the area and middle parts and shows only PhoneLast; 1
                    // shows the full number. Any other value drops the phone line, and the
                    // employee name with it.
                    if (Options.PhoneNoShow == 0)
                    {
                        strTop = strTop + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + EmpName.PadLeft(20) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strTop = strTop + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + EmpName.PadLeft(20) + "\n";
                    }

                    //  Print Day
                    string dateString = getPickupDateElite();

                    // With PrintTopReady 1, the first three characters of the pickup date string
                    // print right-aligned above the barcode. Substring(0, 3) throws if
                    // getPickupDateElite returns fewer than three characters, and that lands in
                    // the catch.
                    if (Options.PrintTopReady == 1)
                    {
                        strTop = strTop + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight +
                       dateString.Substring(0, 3).ToUpper();
                        strTop = strTop + "\n";

                    }
                    // Layout 1 then prints the same number line and barcode as layout 0. The
                    // pickup date itself appears only in the footer's "Ready:" section.
                    strTop = strTop + RawPrinterHelper.escCenter;

                    if (Page_boEditMode)
                    {
                        strTop = strTop + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strTop = strTop + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strTop = strTop + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    strTop = strTop + "\n";
                    strTop = strTop + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    //  Print Day
                    string dateString = getPickupDateElite();

                    // Layout 2 uses the same optional weekday line and barcode as layout 1, but
                    // places the customer block after the barcode instead of before it.
                    if (Options.PrintTopReady == 1)
                    {
                        strTop = strTop + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight +
                       dateString.Substring(0, 3).ToUpper();
                        strTop = strTop + "\n";

                    }

                    strTop = strTop + RawPrinterHelper.escCenter;

                    if (Page_boEditMode)
                    {
                        strTop = strTop + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strTop = strTop + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strTop = strTop + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    strTop = strTop + "\n";
                    strTop = strTop + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strTop = strTop + RawPrinterHelper.escClear + "\n";

                    // Layout 2 prints the name through GlobalModules.UppercaseWords with a leading
                    // space instead of fully uppercased. It also indents the phone line by two
                    // spaces, so the employee field narrows to 18 characters to keep the line the
                    // same overall width.
                    string tempCustomerName = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    strTop = strTop + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + " " + tempCustomerName;
                    strTop = strTop + "\n";
                    string EmpName = getEmployeeName();
                    if (EmpName.ToUpper() == "OWNER")
                    {
                        EmpName = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    {
                        EmpName = "";
                    }

                    if (Options.PhoneNoShow == 0)
                    {
                        strTop = strTop + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + EmpName.PadLeft(18) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strTop = strTop + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + EmpName.PadLeft(18) + "\n";
                    }
                }

                // The 48-character "=" and "-" rules match the line width the layout assumes. The
                // item lines come from getBodyString(0) and are printed after escEmpOn.
                strTop = strTop + "\n" + RawPrinterHelper.escClear + "================================================";
                string bodyString = RawPrinterHelper.escEmpOn + getBodyString(0);
                bodyString = bodyString + "------------------------------------------------";

                string strBottom = "";

                // TotalHowShow 0 prints the total piece count, adding a shirt count in parentheses
                // only when shirts exist. TotalHowShow 1 always splits the count: a total label of
                // 10 with Page_intShirtPcs 4 prints "10(D:6, S:4)". Any other value leaves the
                // piece line empty. In mode 1 the label text must parse as a 16-bit integer, or
                // Convert.ToInt16 throws.
                if (Options.TotalHowShow == 0)
                {
                    strBottom = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (Page_intShirtPcs > 0)
                    {
                        strBottom = strBottom + RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                }
                else if (Options.TotalHowShow == 1)
                {
                    strBottom = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    strBottom = strBottom + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                }

                strBottom = strBottom + "\n";
                strBottom = strBottom + RawPrinterHelper.escClear + "------------------------------------------------";
                strBottom = strBottom + "\n";
                // Amounts use the invariant culture, so the decimal separator is always a period.
                // PadLeft(10) right-aligns "$" plus the amount: 12.5 becomes "$12.50" preceded by
                // 4 spaces, and an amount longer than 10 characters simply widens the line.
                strBottom = strBottom + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                strBottom = strBottom + "\n";

                // Discount and tax lines appear only when positive; the discount prints with a
                // leading minus sign.
                if (slip.Discount > 0)
                {
                    strBottom = strBottom + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" + ("-$" + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.Tax > 0)
                {
                    strBottom = strBottom + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The total line, and any same-day surcharge line, print only when the amount
                // differs from the subtotal. The surcharge is compared and printed as stored text,
                // so any value other than exactly "0.00" shows.
                if (slip.Amount != slip.Subtotal)
                {
                    if (Page_SameDayAmount != "0.00")
                    {
                        strBottom = strBottom + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }
                    strBottom = strBottom + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    strBottom = strBottom + "\n";
                }

                // The deposit is the sum of cash, credit and check deposits, and it prints even
                // when zero.
                decimal decDeposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                strBottom = strBottom + " Deposit :" + ("$" + decDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);

                strBottom = strBottom + "\n";

                // Status codes 1 and 2 print "LATER" in place of the balance and skip the prepaid
                // banner. For other codes, layouts 1 and 2 put a space after the dollar sign, any
                // other InvoiceType prints no balance figure, and a zero balance adds a centred
                // "*** PREPAID ***" banner.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    strBottom = strBottom + RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
                }
                else
                {

                    if (SettingInfo.InvoiceType == 0)
                    {
                        strBottom = strBottom + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 1)
                    {
                        strBottom = strBottom + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 2)
                    {
                        strBottom = strBottom + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    strBottom = strBottom + "\n";

                    if (slip.Balance == 0)
                    {
                        strBottom = strBottom + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                    }

                }

                // PrtAltCondition is compared as the string "1". When it matches, ConditionMsg1
                // prints right-aligned on the store copy, and also on the customer copy, because
                // CustomerCopy is later built from strBottom.
                if (SettingInfo.PrtAltCondition == "1")
                {
                    strBottom = strBottom + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + SettingInfo.ConditionMsg1 + "\n";
                }

                string deliveryComment = "";

                // customer.Delivery is a string compared exactly with "True", so other casings do
                // not count. The delivery banner and address reach both copies for the same reason
                // as the condition message.
                if (customer.Delivery == "True")
                {
                    deliveryComment = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                    strBottom = strBottom + deliveryComment;
                }

                // Layouts 1 and 2 add a "Ready:" section: the first three characters of the pickup
                // date in the escBarcodeNo style, then the rest of the string in large characters.
                // Layout 0 already showed the date in the header.
                if (SettingInfo.InvoiceType == 1)
                {
                    string dateString = getPickupDateElite();
                    strBottom = strBottom + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strBottom = strBottom + RawPrinterHelper.escBarcodeNo + dateString.Substring(0, 3) + RawPrinterHelper.escBigCharOn + dateString.Substring(3) + "\n";
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    string dateString = getPickupDateElite();
                    strBottom = strBottom + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strBottom = strBottom + RawPrinterHelper.escBarcodeNo + dateString.Substring(0, 3) + RawPrinterHelper.escBigCharOn + dateString.Substring(3) + "\n";
                }

                // For an edit, the original drop date and time are printed, so the ticket keeps
                // the first drop-off time even though the header shows the print time.
                if (Page_boEditMode)
                {
                    strBottom = strBottom + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }


                if (boSameDayService)
                {
                    strBottom = strBottom + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }

                // The invoice memo and the customer's invoice note print centred in large
                // characters whenever they are non-empty.
                if (strInvoiceMemo != "")
                {
                    strBottom = strBottom + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    strBottom = strBottom + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }

                // From here the footer forks. CustomerCopy starts as a copy of strBottom plus
                // optional business hours, and only the credit message and end lines are then
                // added to both copies. The shirt and household banners go only to the store copy,
                // and the default "Thank you very much." goes only to the customer copy.
                string CustomerCopy = "";

                if (Options.PrintBusinessHours == 0)
                {
                    CustomerCopy = strBottom + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }
                else
                {
                    CustomerCopy = strBottom + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                        SettingInfo.businessHour1 + "\n" + SettingInfo.businessHour2 + "\n" +
                        SettingInfo.businessHour3 + "\n" + SettingInfo.businessHour4 + "\n";
                }

                // customer.Credit is a string: it is parsed with Convert.ToDecimal for the test
                // but printed as stored. A non-numeric value throws into the catch.
                if (Convert.ToDecimal(customer.Credit) > 0)
                {
                    CustomerCopy = CustomerCopy + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                    strBottom = strBottom + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                }

                //  Print Shirt Tag
                if (Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && ((Convert.ToInt16(lblTotalPcs.Content.ToString())) - Page_intShirtPcs) == 0)
                {
                    // This banner is added only when shirt tags are enabled and every piece on the
                    // ticket is a shirt, for example 5 total pieces with Page_intShirtPcs 5. With
                    // Page_boBox the store copy also gets a "BOX * BOX" line.
                    strBottom = strBottom + "\n";

                    if (Page_boBox)
                    {
                        deliveryComment = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        strBottom = strBottom + deliveryComment;
                        strBottom = strBottom + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strBottom = strBottom + "\n\n";
                    }
                    else
                    {
                        strBottom = strBottom + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        strBottom = strBottom + "\n";
                    }
                }
                else if (Options.NoOfShirtCopies == 0)
                {
                    // With shirt copies set to 0, a box order still gets the "BOX * BOX" line on
                    // the store copy, whatever the piece mix.
                    if (Page_boBox)
                    {
                        strBottom = strBottom + "\n";
                        strBottom = strBottom + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strBottom = strBottom + "\n\n";
                    }
                }

                //  Print Household Tag
                if (Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && ((Convert.ToInt16(lblTotalPcs.Content.ToString())) - Page_intHHPcs) == 0)
                {
                    // The household banner goes on the store copy only when household tags are
                    // enabled and every piece is household, mirroring the shirt check. Mixed
                    // tickets get separate household tags at the end instead.
                    strBottom = strBottom + "\n";
                    strBottom = strBottom + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    strBottom = strBottom + "\n";
                }

                // End lines are chained: Endline2 prints only if Endline1 is set, and Endline3
                // only if Endline2 is set, so an empty line stops the chain. With no Endline1, the
                // customer copy gets the default thanks and the store copy gets nothing here.
                if (Options.Endline1 != "")
                {
                    CustomerCopy = CustomerCopy + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Options.Endline1 + "\n";
                    strBottom = strBottom + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                    if (Options.Endline2 != "")
                    {
                        CustomerCopy = CustomerCopy + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        strBottom = strBottom + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        if (Options.Endline3 != "")
                        {
                            CustomerCopy = CustomerCopy + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                            strBottom = strBottom + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                        }
                    }

                }
                else
                {
                    CustomerCopy = CustomerCopy + RawPrinterHelper.escCenter + "Thank you very much.\n";
                }

                //  Blank Line for Customer Copy
                for (int i = 0; i < Options.EndBlankLinesForCustomer; i++)
                {
                    // Blank lines before the cut are set separately for customer and store copies.
                    // A zero or negative count adds none.
                    CustomerCopy = CustomerCopy + "\n";
                }

                //  Cut Paper
                CustomerCopy = CustomerCopy + RawPrinterHelper.escCutPaperAfterFeed;

                // Each copy ends with the feed-and-cut code, so successive PrintString calls come
                // out as separate slips; the trailing newline is sent after the cut code.
                CustomerCopy = CustomerCopy + "\n";

                //  Blank Line for Store
                for (int i = 0; i < Options.EndBlankLinesForStore; i++)
                {
                    strBottom = strBottom + "\n";
                }

                //  Cut Paper
                strBottom = strBottom + RawPrinterHelper.escCutPaperAfterFeed;

                strBottom = strBottom + "\n";

                // TopData is the store copy and TopData2 the customer copy. Both share the header
                // and body and differ only in their footers.
                string TopData = strTop + "\n" + bodyString + "\n" + strBottom + "\n";
                string TopData2 = strTop + "\n" + bodyString + "\n" + CustomerCopy + "\n";

                // These fields are reset on every call. In edit mode they are overwritten only
                // when the dialog returns OK, so any other non-Cancel result leaves EditCopies at
                // 0: the edit is still saved, but no copy prints.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;
                if (Page_boEditMode)
                {
                    // The copies dialog is preloaded with the dry-clean tag count (total pieces
                    // minus shirts), the shirt tag count, and an alteration message flag taken
                    // from PrtAltCondition. The user's choices are read back into the edit fields.
                    dlgHowManyCopies dd = new dlgHowManyCopies();
                    dd.EditMode = true;
                    dd.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    dd.NoShirtTag = Page_intShirtPcs;

                    if (SettingInfo.PrtAltCondition == "1")
                    {
                        dd.AlterationMessage = 1;
                    }
                    else
                    {
                        dd.AlterationMessage = 0;
                    }

                    dd.ShowDialog();

                    if (dd.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = dd.TotalCopies;
                        PrintAlterPriceMessage = dd.AlterationMessage;

                        EditedNoDCTag = dd.NoDCTag;
                        EditedNoShirtTag = dd.NoShirtTag;
                    }
                    else if (dd.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancel returns before the invoice number is fetched and before anything
                        // is saved or printed.
                        return;
                    }
                }

                // The invoice number is fetched only after the dialog and is substituted into both
                // copies. strTop itself still holds the marker, so it is substituted again before
                // each kind of tag.
                Page_invoiceNo = getInvoiceNo();
                TopData = TopData.Replace("%$%$%$", Page_invoiceNo.ToString());
                TopData2 = TopData2.Replace("%$%$%$", Page_invoiceNo.ToString());

                if (Page_boEditMode)
                {

                    // With EditedDateOption 1, an edit keeps the original drop date; otherwise the
                    // drop date is reset to the current time.
                    if (Options.EditedDateOption == 1 && Page_boEditMode)
                    {
                        slip.DropDate = Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }
                    // Edit, hold and quick modes each call updateOLDInvoice and then
                    // saveNEWInvoice before printing. They print only the store copy, EditCopies,
                    // NoOfDropCopies and NoOfQuickEditCopies times respectively.
                    updateOLDInvoice();
                    saveNEWInvoice();

                    //  Print Edited Invoice
                    for (int i = 0; i < EditCopies; i++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, TopData);
                    }
                }
                else if (Page_boHoldMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int i = 0; i < Options.NoOfDropCopies; i++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, TopData);
                    }
                }
                else if (Page_boQuickMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();

                    //  Print Quick Edit Invoice
                    for (int i = 0; i < Options.NoOfQuickEditCopies; i++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, TopData);
                    }
                }
                else
                {
                    // New drop-offs go through saveInvoice. Copy index 0 is the customer copy and
                    // every later index is a store copy; the one-copy option starts at 1, which
                    // skips the customer copy. For example, NoOfDropCopies 2 and
                    // NoOfDeliveryCopies 1 for a delivery customer give indices 0, 1 and 2: one
                    // customer copy and two store copies, or just two store copies with the
                    // one-copy option.
                    saveInvoice();
                    int i = 0;

                    if (Page_OneCopyFlag && Options.PrintOneOption == 1)
                    {
                        i = 1;
                    }
                    else
                    {
                        i = 0;
                    }

                    int intEndTag = Options.NoOfDropCopies;
                    if (Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        intEndTag = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    for (; i < intEndTag; i++)
                    {
                        if (i == 0)
                        {
                            RawPrinterHelper.PrintString(PrinterName, TopData2);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, TopData);
                        }
                    }

                }

                // Shirt printing needs shirt pieces and either shirt or box copies configured. The
                // box label also needs NoOfBoxCopies to be exactly 1 and Page_boBox set, so its
                // loop runs at most once.
                if (Page_intShirtPcs > 0)
                {
                    if (Options.NoOfShirtCopies > 0 || Options.NoOfBoxCopies > 0)
                    {
                        if (Options.NoOfBoxCopies == 1 && Page_boBox)
                        {
                            // strTop still carries the marker here, so it is substituted before
                            // strTop is reused as the label header.
                            strTop = strTop.Replace("%$%$%$", Page_invoiceNo.ToString());

                            //  Print BOX label
                            for (int i = 0; i < Options.NoOfBoxCopies; i++)
                            {
                                // No box label prints when the boxed piece count equals the whole
                                // ticket's piece count.
                                if (Page_intBoxPcs == Convert.ToInt16(lblTotalPcs.Content.ToString()))
                                {
                                    break;
                                }

                                if (SettingInfo.InvoiceType == 1)
                                {
                                    // In layout 1 the phone line is blanked on labels by
                                    // overwriting 26 characters from "Phone No. :" with 26 spaces,
                                    // which keeps everything after it in position. 26 is the
                                    // length of the label plus a 3-3-4 digit number in the
                                    // unmasked form. Once blanked, the text is not found again, so
                                    // later passes and later tags skip this step. Layout 2's phone
                                    // line is left as it is.
                                    int pos = strTop.IndexOf("Phone No. :");
                                    if (pos > 0)
                                    {
                                        strTop = strTop.Remove(pos, 26);
                                        strTop = strTop.Insert(pos, "                          ");
                                    }
                                }

                                // The box label body comes from getShirtBoxBodyString, and its
                                // piece line shows Page_intBoxPcs. The footer repeats the
                                // SHIRT/BOX banner, the Ready section and the end lines, then
                                // cuts.
                                bodyString = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBoxBodyString();
                                bodyString = bodyString + "------------------------------------------------";

                                strBottom = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                                strBottom = strBottom + "\n";
                                strBottom = strBottom + RawPrinterHelper.escClear + "------------------------------------------------";
                                strBottom = strBottom + "\n\n";
                                if (Page_boBox)
                                {
                                    deliveryComment = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                    strBottom = strBottom + deliveryComment;

                                    strBottom = strBottom + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                    strBottom = strBottom + "\n\n";
                                }
                                else
                                {
                                    strBottom = strBottom + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                    strBottom = strBottom + "\n";
                                }

                                // Unlike the receipt, box labels and shirt tags print a "Ready:"
                                // section for every layout. Both branches take the weekday from
                                // the first three characters of the pickup date; the non-layout-1
                                // branch adds one extra blank line.
                                if (SettingInfo.InvoiceType == 1)
                                {
                                    string dateString = getPickupDateElite();
                                    strBottom = strBottom + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    strBottom = strBottom + RawPrinterHelper.escBarcodeNo + dateString.Substring(0, 3) + RawPrinterHelper.escBigCharOn + dateString.Substring(3) + "\n";
                                }
                                else
                                {
                                    string dateString = getPickupDateElite();
                                    strBottom = strBottom + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    strBottom = strBottom + RawPrinterHelper.escBarcodeNo + dateString.Substring(0, 3) + RawPrinterHelper.escBigCharOn + dateString.Substring(3) + "\n";
                                    strBottom = strBottom + "\n";
                                }

                                if (Options.Endline1 != "")
                                {
                                    strBottom = strBottom + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                                    if (Options.Endline2 != "")
                                    {
                                        strBottom = strBottom + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                        if (Options.Endline3 != "")
                                        {
                                            strBottom = strBottom + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    strBottom = strBottom + RawPrinterHelper.escCenter + "Thank you very much.\n";
                                }

                                strBottom = strBottom + RawPrinterHelper.escCutPaperAfterFeed;
                                strBottom = strBottom + "\n";

                                string ShirtTag = strTop + "\n" + bodyString + "\n" + strBottom + "\n";
                                RawPrinterHelper.PrintString(PrinterName, ShirtTag);
                            }


                        }


                        //  Print Shirt TAG                                
                        for (int i = 0; i < Options.NoOfShirtCopies; i++)
                        {
                            // Shirt tags print NoOfShirtCopies times whether or not the box label
                            // printed. The marker replacement repeats on each pass but changes
                            // strTop only the first time it still contains the marker.
                            strTop = strTop.Replace("%$%$%$", Page_invoiceNo.ToString());

                            if (SettingInfo.InvoiceType == 1)
                            {
                                int pos = strTop.IndexOf("Phone No. :");
                                if (pos > 0)
                                {
                                    strTop = strTop.Remove(pos, 26);
                                    strTop = strTop.Insert(pos, "                          ");
                                }
                            }

                            // Each shirt tag lists items from getShirtBodyString. Its piece line
                            // uses the receipt's split format, e.g. "4(D:6, S:4)Pcs" for 10 total
                            // pieces and 4 shirts.
                            bodyString = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                            bodyString = bodyString + "------------------------------------------------";

                            strBottom = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString();
                            strBottom = strBottom + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                            strBottom = strBottom + "\n";
                            strBottom = strBottom + RawPrinterHelper.escClear + "------------------------------------------------";
                            strBottom = strBottom + "\n\n";
                            if (Page_boBox)
                            {
                                deliveryComment = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                strBottom = strBottom + deliveryComment;

                                strBottom = strBottom + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                strBottom = strBottom + "\n\n";
                            }
                            else
                            {
                                strBottom = strBottom + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                strBottom = strBottom + "\n";
                            }

                            if (SettingInfo.InvoiceType == 1)
                            {
                                string dateString = getPickupDateElite();
                                strBottom = strBottom + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strBottom = strBottom + RawPrinterHelper.escBarcodeNo + dateString.Substring(0, 3) + RawPrinterHelper.escBigCharOn + dateString.Substring(3) + "\n\n";
                            }
                            else
                            {
                                string dateString = getPickupDateElite();
                                strBottom = strBottom + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strBottom = strBottom + RawPrinterHelper.escBarcodeNo + dateString.Substring(0, 3) + RawPrinterHelper.escBigCharOn + dateString.Substring(3) + "\n\n";
                            }

                            if (Options.Endline1 != "")
                            {
                                strBottom = strBottom + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                                if (Options.Endline2 != "")
                                {
                                    strBottom = strBottom + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                    if (Options.Endline3 != "")
                                    {
                                        strBottom = strBottom + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                    }
                                }
                            }
                            else
                            {
                                strBottom = strBottom + RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }

                            strBottom = strBottom + RawPrinterHelper.escCutPaperAfterFeed;
                            strBottom = strBottom + "\n";

                            string ShirtTag = strTop + "\n" + bodyString + "\n" + strBottom + "\n";
                            RawPrinterHelper.PrintString(PrinterName, ShirtTag);
                        }

                    }

                }

                //  --------------------  Household Tag ------------------------

                if (Page_intHHPcs > 0 && ((Convert.ToInt16(lblTotalPcs.Content.ToString())) - Page_intHHPcs) > 0)
                {
                    // Separate household tags print only for mixed tickets, where the total piece
                    // count exceeds Page_intHHPcs. An all-household ticket carries the HOUSEHOLD
                    // banner on its store copy instead, and NoOfHHCopies sets how many tags print.
                    strTop = strTop.Replace("%$%$%$", Page_invoiceNo.ToString());

                    for (int i = 0; i < Options.NoOfHHCopies; i++)
                    {
                        string bodyString2 = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();
                        bodyString2 = bodyString2 + "------------------------------------------------";

                        string strBottom2 = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";
                        strBottom2 = strBottom2 + "\n";
                        strBottom2 = strBottom2 + RawPrinterHelper.escClear + "------------------------------------------------";
                        strBottom2 = strBottom2 + "\n\n";
                        strBottom2 = strBottom2 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        strBottom2 = strBottom2 + "\n\n";


                        // Only layout 1 adds the Ready section on household tags; other layouts
                        // get a blank line in its place.
                        if (SettingInfo.InvoiceType == 1)
                        {
                            string dateString = getPickupDateElite();
                            strBottom2 = strBottom2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            strBottom2 = strBottom2 + RawPrinterHelper.escBarcodeNo + dateString.Substring(0, 3) + RawPrinterHelper.escBigCharOn + dateString.Substring(3) + "\n";
                        }
                        else
                        {
                            strBottom2 = strBottom2 + "\n";
                        }

                        if (Options.Endline1 != "")
                        {
                            strBottom2 = strBottom2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                            if (Options.Endline2 != "")
                            {
                                strBottom2 = strBottom2 + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                if (Options.Endline3 != "")
                                {
                                    strBottom2 = strBottom2 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            strBottom2 = strBottom2 + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        strBottom2 = strBottom2 + RawPrinterHelper.escCutPaperAfterFeed;
                        strBottom2 = strBottom2 + "\n";

                        string HHTag = strTop + "\n" + bodyString2 + "\n" + strBottom2 + "\n";

                        // Each household tag is sent as its own cut slip to the same PrinterName
                        // as the receipt.
                        RawPrinterHelper.PrintString(PrinterName, HHTag);
                    }

                }
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type, message and stack trace in the
                // message box.
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
