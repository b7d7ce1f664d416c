/*
 * Builds a drop-off receipt and its tags as raw printer text with RawPrinterHelper sequences, then
 * records the invoice and sends the text to PrinterName. Print_TP850Series first assembles a
 * header chosen by Common.SettingInfo.InvoiceType, an item body from getBodyString and a totals
 * block. That block then splits into a customer version (sAllInfoString2) and a store version
 * (sAllInfoString1). The invoice number is fetched only after the optional copies dialog, and it
 * replaces a "%$%$%$" placeholder in every string. The method then calls the save or update
 * methods for the current mode, prints the copies, and prints shirt, box and household tags that
 * reuse the same header. It reads shared page state (Page_* flags and counts, slip, customer) and
 * global option objects, and it writes EditCopies, PrintAlterPriceMessage, EditedNoDCTag,
 * EditedNoShirtTag and Page_invoiceNo.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.IO.Ports;
using Microsoft.VisualBasic;
using System.Drawing.Printing;
using System.Printing;
using MainModule.Common;
using System.Management;
using System.Windows.Forms;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Speech.Synthesis;

using AForge.Video.DirectShow;
using AForge.Video;




namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : System.Windows.Controls.UserControl
    {      
        /// <summary>
        /// Builds every receipt and tag string, then prints them. The order is strict: all text is
        /// composed with a placeholder, the edit dialog may cancel, and only then are the invoice
        /// number, the invoice calls and the print calls made. So a cancel leaves nothing fetched,
        /// saved or printed. Any exception in any step lands in the single catch at the end.
        /// </summary>
        private void Print_TP850Series()
        {
            try
            {
                // The header collects the business lines, the date, the type-specific customer
                // block and the barcode. The box, shirt and household tags below reuse it, so
                // changes here show on every printed piece.
                string sHeadString = "";
                // Starts with escClear and escCenter so each receipt begins from the same print
                // mode. The business name is printed upper-cased between escBigCharOn and
                // escBigCharOff, followed by the phone, the address and the city/state/zip line.
                sHeadString = RawPrinterHelper.escClear
                           + RawPrinterHelper.escCenter
                           + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n"
                           + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n"
                           + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n"
                           + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";

                // Both branches stamp the current moment as upper-cased abbreviated weekday, short
                // date and long time, each in the current culture's format. The original drop time
                // of an edited slip is printed further down as "Drop Date".
                if (Common.Options.EditedDateOption == 1 && Page_boEditMode == true)
                {
                    sHeadString += String.Format("{0:ddd}", System.DateTime.Now).ToUpper() + " "
                                + String.Format("{0:d}", System.DateTime.Now) + " "
                                + String.Format("{0:T}", System.DateTime.Now);
                }
                else
                {
                    sHeadString += String.Format("{0:ddd}", System.DateTime.Now).ToUpper() + " "
                                + String.Format("{0:d}", System.DateTime.Now) + " "
                                + String.Format("{0:T}", System.DateTime.Now);
                }

                // The two line feeds separate the date from the type-specific block.
                sHeadString += "\n\n";

                // These are filled in below. h_BodyString holds the items, h_OptionsString becomes
                // the store version's footer and h_SignatureString becomes the customer version's
                // footer.
                string h_BodyString;
                string h_OptionsString, h_SignatureString;
                string h_SignString;

                // Three header layouts are keyed by InvoiceType 0, 1 and 2. Any other value adds
                // nothing here, and the code goes straight to the "=" rule.
                if (Common.SettingInfo.InvoiceType == 0)
                {
                    // Type 0 shows the pickup text from getPickupDateElite on the left with
                    // escBigCharOn, followed by " (Pick Up)".
                    string sPickr= getPickupDateElite();
                    sHeadString += RawPrinterHelper.escLeft
                        + RawPrinterHelper.escBigCharOn + sPickr
                        + RawPrinterHelper.escBigCharOff + " (Pick Up)";

                    sHeadString += "\n\n";
                    sHeadString += RawPrinterHelper.escCenter;
                    if (Page_boEditMode == true)
                    {
                        sHeadString += RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode == true)
                    {
                        sHeadString += RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        sHeadString += RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    sHeadString += "\n";
                    // The barcode itself encodes only the placeholder, so it becomes the bare
                    // invoice number with no mode letter. escClear after escBarcodeEnd resets the
                    // mode for the customer line.
                    sHeadString += RawPrinterHelper.escBarcodeHeight
                        + RawPrinterHelper.escBarcodeBegin + "%$%$%$"
                        + RawPrinterHelper.escBarcodeEnd
                        + RawPrinterHelper.escClear;

                    sHeadString += "\n";

                    // The customer label is read from the WPF label's Content and upper-cased. A
                    // null Content would throw, and the exception would be shown by the outer
                    // catch.
                    sHeadString += " " + RawPrinterHelper.escBigCharOn
                        + lblCustomerInfo.Content.ToString().ToUpper();

                 
                    sHeadString += "\n";
                    // Type 0 always prints the full phone number, with no PhoneNoShow check.
                    sHeadString += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;

                }
                else if (Common.SettingInfo.InvoiceType == 1)
                {
                    // Type 1 indents the customer name by strBlankSpace. The same prefix is
                    // subtracted from the employee padding below, so the line widths stay
                    // consistent.
                    sHeadString += RawPrinterHelper.escLeft + strBlankSpace +  RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    sHeadString += "\n";
                    // The employee name is shown as "Manager" when it is "OWNER" in any case. It
                    // is blanked entirely when PrintEmployeeID is 0, and then PadLeft only adds
                    // spaces.
                    string strEmployee = getEmployeeName();
                    if (strEmployee.ToUpper() == "OWNER")
                        strEmployee = "Manager";

                    if (Common.Options.PrintEmployeeID == 0)
                    {
                        strEmployee = "";
                    }

                    // PhoneNoShow 0 masks all but the last four digits, and 1 prints the full
                    // number. Any other value prints no phone line at all, which also removes the
                    // employee name from this header.
                    if (Common.Options.PhoneNoShow == 0)
                    {
                        // The employee name is right-aligned in a field of 20 minus the prefix
                        // length. With a 2-character strBlankSpace it pads to 18, and a longer
                        // name is not cut. A prefix longer than 20 gives a negative width, and
                        // PadLeft throws.
                        sHeadString += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight 
                                    + strBlankSpace + "Phone No. : (***) *** -" + customer.PhoneLast
                                    + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(20-strBlankSpace.Length) + "\n";
                    }
                    else if (Common.Options.PhoneNoShow == 1)
                    {
                        sHeadString += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight 
                                    + strBlankSpace + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast
                                    + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(20 - strBlankSpace.Length) + "\n";
                    }

                    // With PrintTopReady set to 1, the first three characters of the pickup text
                    // print right-aligned in escBarcodeNo01 style. Substring(0, 3) needs the
                    // pickup text to be at least three characters, or it throws.
                    string sPickr = getPickupDateElite();
                    if (Common.Options.PrintTopReady == 1)
                    {
                        sHeadString += RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight
                            + sPickr.Substring(0, 3).ToUpper();
                        sHeadString += "\n";
                    }
                    
                    // Same number-plus-mode-letter line and placeholder barcode as in type 0.
                    sHeadString += RawPrinterHelper.escCenter;
                    if (Page_boEditMode == true)
                    {
                        sHeadString += RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode == true)
                    {
                        sHeadString += RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        sHeadString += RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    sHeadString += "\n";
                    sHeadString += RawPrinterHelper.escBarcodeHeight
                        + RawPrinterHelper.escBarcodeBegin + "%$%$%$"
                        + RawPrinterHelper.escBarcodeEnd
                        + RawPrinterHelper.escClear;

                }
                else if (Common.SettingInfo.InvoiceType == 2)
                {
                    // Type 2 puts the optional ready text and the barcode first, and the customer
                    // block after them, the reverse of type 1.
                    string sPickr = getPickupDateElite();
                    if (Common.Options.PrintTopReady == 1)
                    {
                        sHeadString += RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight
                            + sPickr.Substring(0, 3).ToUpper();
                        sHeadString += "\n";
                    }

                    sHeadString += RawPrinterHelper.escCenter;
                    if (Page_boEditMode == true)
                    {
                        sHeadString += RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode == true)
                    {
                        sHeadString += RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        sHeadString += RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    sHeadString += "\n";
                    sHeadString += RawPrinterHelper.escBarcodeHeight
                        + RawPrinterHelper.escBarcodeBegin + "%$%$%$"
                        + RawPrinterHelper.escBarcodeEnd
                        + RawPrinterHelper.escClear;

                    // The extra escClear and line feed finish the barcode before the customer line
                    // starts.
                    sHeadString = sHeadString + RawPrinterHelper.escClear + "\n";

                    // Type 2 uses GlobalModules.UppercaseWords on the customer text rather than
                    // ToUpper, and indents it by one space.
                    string strProcCustInfo = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString()); 

                    sHeadString += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn
                        + " " + strProcCustInfo;
                    sHeadString += "\n";

                    // Same employee rules as type 1. The phone line here uses a fixed two-space
                    // indent and a fixed pad width of 18, not strBlankSpace.
                    string strEmployee = getEmployeeName();

                    if (strEmployee.ToUpper() == "OWNER")
                        strEmployee = "Manager";

                    if (Common.Options.PrintEmployeeID == 0)
                    {
                        strEmployee = "";
                    }

                    if (Common.Options.PhoneNoShow == 0)
                    {
                        sHeadString += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight
                                      + "  Phone No. : (***) *** -" + customer.PhoneLast
                                      + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(18) + "\n";
                    }
                    else if (Common.Options.PhoneNoShow == 1)
                    {
                        sHeadString += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight
                                      + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast
                                      + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(18) + "\n";
                    }



                }
                // The "=" rule closes the header. Everything above it is repeated on every tag
                // printed later.
                sHeadString += "\n"
                                + RawPrinterHelper.escClear
                                + "================================================";

                // The receipt body is getBodyString(0), prefixed with escEmpOn, and closed by the
                // dashed rule added below.
                h_BodyString = RawPrinterHelper.escEmpOn + getBodyString(0);
                string S1V2 = RawPrinterHelper.escEmpOn + getBodyString(1);
                string S3V2 = RawPrinterHelper.escEmpOn + getBodyString(2);
      
                h_BodyString += "------------------------------------------------";
                h_SignString = "";

                // TotalHowShow picks the piece-count line: 0 shows the total plus an optional
                // shirt count, 1 shows a dry/shirt split, 2 shows a category breakdown. Any other
                // value prints no count line, only the rule and the totals.
                if (Common.Options.TotalHowShow == 0)
                {
                    h_OptionsString = " " + RawPrinterHelper.escBarcodeNo01
                                    + lblTotalPcs.Content.ToString()
                                    + RawPrinterHelper.escBigCharOff
                                    + RawPrinterHelper.escEmpOn + "Total Pcs";
                    // The "(S n)" suffix is added only when there are shirt pieces. With 3 shirts
                    // the line reads "<total>Total Pcs (S3)" around the style sequences.
                    if (Page_intShirtPcs > 0)
                    {
                        h_OptionsString += RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                    
                }
                else if (Common.Options.TotalHowShow == 1)
                {
                    
                    // When the business name contains the given text, the total is wrapped in
                    // escReversePrint with extra escBarcodeNo01Height sequences. Other businesses
                    // get the plain escBarcodeNo01 total. escReversePrintOff is sent in both
                    // cases.
                    if (Common.BusinessInfo.BusinessName.ToUpper().Contains("HARBOR VALET"))
                    {
                        h_OptionsString = " " + RawPrinterHelper.escReversePrint
                                    + RawPrinterHelper.escBarcodeNo01Height + " " + RawPrinterHelper.escBarcodeNo01
                                    + lblTotalPcs.Content.ToString()
                                    + RawPrinterHelper.escBarcodeNo01Height + " ";
                    }
                    else
                    {
                        h_OptionsString = " " + RawPrinterHelper.escBarcodeNo01
                                    + lblTotalPcs.Content.ToString();
                    }
                    // The dry count is the total label minus Page_intShirtPcs. With 10 pieces and
                    // 4 shirts this prints "(D:6, S:4)". Convert.ToInt16 throws if the label text
                    // is not a short integer.
                    h_OptionsString += RawPrinterHelper.escReversePrintOff
                                + RawPrinterHelper.escBigCharOn + "(D:"
                                + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString()
                                + ", S:" + Page_intShirtPcs.ToString()
                                + ")" + RawPrinterHelper.escBigCharOff
                                + RawPrinterHelper.escEmpOn
                                + "Total Pcs";

                }
                else if (Common.Options.TotalHowShow == 2)
                {
                    // Mode 2 lists only the non-zero categories, in the order D, S, L, A, P, O.
                    // Laundry is reduced by the shirt count, so laundry 6 with 4 shirts prints
                    // "L:2".
                    h_OptionsString = " " + RawPrinterHelper.escBarcodeNo01
                                    + lblTotalPcs.Content.ToString();
                    string strTemp = "(";
                    if (Page_DryCleaningPcs > 0)
                    {
                        strTemp = strTemp + "D:" + Page_DryCleaningPcs.ToString();
                    }
                    if (Page_intShirtPcs > 0)
                    {
                        strTemp = strTemp + " S:" + Page_intShirtPcs.ToString();
                    }
                    if (Page_LaundryPcs  - Page_intShirtPcs > 0)
                    {
                        strTemp = strTemp + " L:" + (Page_LaundryPcs  - Page_intShirtPcs).ToString();
                    }
                    if (Page_AlterationPcs > 0)
                    {
                        strTemp = strTemp + " A:" + Page_AlterationPcs.ToString();
                    }
                    if (Page_PressPcs > 0)
                    {
                        strTemp = strTemp + " P:" + Page_PressPcs.ToString();
                    }
                    if (Page_HouseHoldPcs  > 0)
                    {
                        strTemp = strTemp + " O:" + Page_HouseHoldPcs.ToString();
                    }

                    // Tracing D 3, S 4, laundry 6 gives "(D:3 S:4 L:2)". That is 13 characters, so
                    // it stays on the total's line. When every count is zero the result is "()".
                    strTemp = strTemp.TrimStart() + ")";

                    // A breakdown of 18 or more characters is moved to its own line with a leading
                    // line feed.
                    if (strTemp.Length >= 18)
                    {
                        strTemp = "\n" + strTemp;
                    }

                    h_OptionsString += RawPrinterHelper.escBigCharOn + strTemp;

                }
                else
                {
                    h_OptionsString =  "";
                }
                h_OptionsString += "\n";

                h_OptionsString += RawPrinterHelper.escClear + "------------------------------------------------";
                h_OptionsString += "\n";
                
                string h_s01String, h_d01String;
                string h_c01String = "";
                decimal h_DepositAmt;

                // Each money line is a label plus an amount right-aligned in 10 characters, then
                // right-aligned again in a 48-character field. For example "Subtotal :" plus "
                // $12.50" is 20 characters, padded with 28 leading spaces. InvariantCulture fixes
                // the decimal point as ".".
                h_s01String = "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);

                h_OptionsString += RawPrinterHelper.escEmpOn + h_s01String.PadLeft(48) + "\n";

                // Discount and tax lines appear only when they are positive. The discount amount
                // carries a leading minus sign, for example "-$2.00".
                if (slip.Discount > 0)
                {
                    h_d01String = "Discount :" + ("-$" + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    h_OptionsString += RawPrinterHelper.escEmpOn + h_d01String.PadLeft(48) + "\n";
                }

                if (slip.Tax > 0)
                {
                    h_c01String = "     Tax :" + ("$" + slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    h_OptionsString += RawPrinterHelper.escEmpOn + h_c01String.PadLeft(48) + "\n";
                }

                // Any surcharge line and the Total line are printed only when Amount differs from
                // Subtotal. If they match, the totals block goes from Subtotal (and any discount
                // or tax) straight to Deposit.
                if (slip.Amount != slip.Subtotal)
                {
                    string h_Amt01String;
                    string h_SameDayAmt01String;
                    // Page_SameDayAmount is compared as text, so only the exact string "0.00"
                    // suppresses the surcharge line. It is printed as-is, not reformatted.
                    if (Page_SameDayAmount != "0.00")
                    {
                        h_SameDayAmt01String = "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10);
                        h_OptionsString += RawPrinterHelper.escEmpOn + h_SameDayAmt01String.PadLeft(48) + "\n";
                    }
                    h_Amt01String = "   Total :" + ("$" + slip.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    h_OptionsString += RawPrinterHelper.escEmpOn + h_Amt01String.PadLeft(48);
                    h_OptionsString += "\n";
                }

                // The deposit is the sum of cash, credit and check deposits, and it is printed
                // even when it is zero.
                h_DepositAmt = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;

                string h_Deposit01String = " Deposit :" + ("$" + h_DepositAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);

                h_OptionsString += h_Deposit01String.PadLeft(48);
                h_OptionsString += "\n";

                string h_BalanAmt01String;
                string _signStr;

                h_BalanAmt01String = "";
                // Status codes 1 and 2 print "LATER" as the balance. The PREPAID banner sits in
                // the else branch, so it can never print for those statuses.
                if (slip.InvoiceStatusCode == 2  ||  slip.InvoiceStatusCode == 1 )
                {
                    h_BalanAmt01String = " Balance :" + ("LATER").PadLeft(10);
                    h_OptionsString += RawPrinterHelper.escDoubleHeight + h_BalanAmt01String.PadLeft(48) + "\n";
                }
                else
                {
                    if (Common.SettingInfo.InvoiceType == 0)
                    {
                        // Type 0 formats the balance as "$5.00". Types 1 and 2 put a space after
                        // the sign, as "$ 5.00", before padding to 10 characters.
                        h_BalanAmt01String = " Balance :" + ("$" + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                        h_OptionsString += RawPrinterHelper.escDoubleHeight + h_BalanAmt01String.PadLeft(48) + "\n";
                    }
                    else if (Common.SettingInfo.InvoiceType == 1)
                    {
                        h_BalanAmt01String = " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                        h_OptionsString += RawPrinterHelper.escDoubleHeight + h_BalanAmt01String.PadLeft(48) + "\n";
                    }
                    else if (Common.SettingInfo.InvoiceType == 2)
                    {
                        h_BalanAmt01String = " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                        h_OptionsString += RawPrinterHelper.escDoubleHeight + h_BalanAmt01String.PadLeft(48) + "\n";
                    }

                    // A zero balance adds a centered "*** PREPAID ***" banner under the balance.
                    if (slip.Balance == 0)
                    {
                        h_OptionsString += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***" + "\n";
                    }
                }

                // PrtAltCondition is a string setting, and only "1" adds ConditionMsg1,
                // right-aligned. The same value also sets the dialog's AlterationMessage default
                // in edit mode.
                if (Common.SettingInfo.PrtAltCondition  == "1")
                {
                    h_OptionsString += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + Common.SettingInfo.ConditionMsg1 + "\n";
                }

                // Delivery is compared to the text "True". The banner and customer.Address are
                // appended here, before the two versions split, so both receipts carry them.
                if (customer.Delivery == "True")
                {
                    h_SignString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address  + "\n";
                    h_OptionsString += h_SignString;
                }

                // Types 1 and 2 append a "Ready:" block: the first three pickup characters in
                // escBarcodeNo style, then the rest in big characters. Type 0 already showed the
                // pickup text in the header. Both Substring calls need at least three characters.
                if (Common.SettingInfo.InvoiceType == 1)
                {
                    string sPickr = getPickupDateElite();
                    h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    h_OptionsString += RawPrinterHelper.escBarcodeNo + sPickr.Substring(0, 3)
                                    + RawPrinterHelper.escBigCharOn + sPickr.Substring(3) + "\n";
                }
                else if(Common.SettingInfo.InvoiceType == 2)
                {
                    string sPickr = getPickupDateElite();
                    h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n"; 
                    h_OptionsString += RawPrinterHelper.escBarcodeNo + sPickr.Substring(0, 3)
                                    + RawPrinterHelper.escBigCharOn + sPickr.Substring(3) + "\n";
                }


                // An edited slip also shows its original drop time, in the same weekday, date and
                // time format as the header.
                if (Page_boEditMode == true)
                {
                    h_OptionsString += RawPrinterHelper.escClear + "Drop Date: " 
                        + String.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " "
                        + String.Format("{0:d}", Page_OriginalDropDateTime) + " "
                        + String.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }
                // Same-day service, the invoice memo and the customer's invoice note each add a
                // centered big-character line. The memo and the note are skipped only when they
                // are exactly empty.
                if (boSameDayService)
                {
                    h_OptionsString += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }
                if (strInvoiceMemo != "")
                {
                    h_OptionsString += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    // Invoice Note
                    h_OptionsString += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }
                
                //////   Customer Version
                
                h_SignatureString = h_OptionsString;

                // The copy taken just above freezes the shared footer. From here on,
                // h_SignatureString (the customer version) and h_OptionsString (the store version)
                // grow separately. Business hours print only on the customer version, and only for
                // entries longer than five characters.
                if (Common.Options.PrintBusinessHours == 1)
                {
                    if (Page_BusinessHour1.Length > 5)
                        h_SignatureString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour1 + "\n";

                    if (Page_BusinessHour2.Length > 5)
                        h_SignatureString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour2 + "\n";

                    if (Page_BusinessHour3.Length > 5)
                        h_SignatureString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour3 + "\n";

                    if (Page_BusinessHour4.Length > 5)
                        h_SignatureString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour4 + "\n";
                   
                }
                else
                {            
                    // With business hours off, the customer version gets only a line feed and the
                    // centering sequence.
                    h_SignatureString += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }

                decimal d_CrdTag;
                // customer.Credit is converted to decimal, and Convert.ToDecimal throws on
                // non-numeric text. The amount shown is the customer's credit minus the credit
                // used on this slip: 20.00 with 5.00 used prints "You have credit $15.00.". It
                // goes on both versions, and the store version gets an extra blank line first.
                d_CrdTag = Convert.ToDecimal(customer.Credit);

                if (d_CrdTag > 0)
                {
                    string sCredit = (d_CrdTag- slip.Credit).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    h_SignatureString += RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + sCredit + ".\n" ;
                    h_OptionsString += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + sCredit + ".\n";
                }

                // A SHIRT banner goes on the store version only when shirt copies are configured
                // and every piece is a shirt. For example, 5 pieces with 5 shirts leaves 0
                // non-shirt pieces. A box order adds "BOX * BOX" under it.
                if ((Common.Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0) && ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) == 0))
                {
                    h_OptionsString += "\n";

                    if (Page_boBox == true)
                    {
                        _signStr = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        h_OptionsString += _signStr;
                        h_OptionsString += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        h_OptionsString += "\n\n";
                    }
                    else
                    {
                        h_OptionsString += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        h_OptionsString += "\n";
                    }

                }
                else if (Common.Options.NoOfShirtCopies == 0 && Page_boBox == true)
                {

                    h_OptionsString += "\n";

                    h_OptionsString += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    h_OptionsString += "\n\n";
                }

                // A HOUSEHOLD banner goes on the store version when household copies are
                // configured and all pieces are household. Mixed orders get separate household
                // tags at the end instead.
                if ((Common.Options.NoOfHHCopies > 0 && Page_intHHPcs > 0) && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) == 0)
                {
                    h_OptionsString += "\n";

                    h_OptionsString += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    h_OptionsString += "\n";


                }

                // Only end lines longer than three characters count. Each line is checked only if
                // the one before it printed. With none, only the customer version gets "Thank you
                // very much.", and the store version gets no closing line.
                if (Common.Options.Endline1 != "" && Common.Options.Endline1.Length > 3)
                {
                    h_SignatureString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Common.Options.Endline1 + "\n";

                    h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";

                    if (Common.Options.Endline2 != "" && Common.Options.Endline2.Length > 3)
                    {
                        h_SignatureString += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
                        h_OptionsString += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";

                        if (Common.Options.Endline3 != "" && Common.Options.Endline3.Length > 3)
                        {
                            h_SignatureString += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                            h_OptionsString += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                        }
                    }

                }
                else
                {
                    h_SignatureString += RawPrinterHelper.escCenter + "Thank you very much.\n";
                }

                // Blank lines are fed before escCutPaperAfterFeed, counted separately for the
                // customer and store versions. Zero or negative counts add none.
                if (Common.Options.EndBlankLinesForCustomer > 0)
                {
                    for (int i = 0; i < Common.Options.EndBlankLinesForCustomer; i++)
                    {
                        h_SignatureString += "\n";
                    }
                }

                h_SignatureString += RawPrinterHelper.escCutPaperAfterFeed;
                h_SignatureString += "\n";

                if (Common.Options.EndBlankLinesForStore > 0)
                {
                    for (int i = 0; i < Common.Options.EndBlankLinesForStore; i++)
                    {
                        h_OptionsString += "\n";
                    }
                }

                h_OptionsString += RawPrinterHelper.escCutPaperAfterFeed;
                h_OptionsString += "\n";

                // sAllInfoString1 is the store version and sAllInfoString2 the customer version.
                // Both still contain the "%$%$%$" placeholder at this point.
                string sAllInfoString1 = sHeadString + "\n"
                                        + h_BodyString + "\n"
                                        + h_OptionsString + "\n";

                string sAllInfoString2 = sHeadString + "\n"
                                        + h_BodyString + "\n"
                                        + h_SignatureString + "\n";


                // These defaults apply unless the edit dialog returns OK. With the defaults, an
                // edited slip prints zero receipt copies.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;

               // Only edit mode shows dlgHowManyCopies. It is preset with the dry count (total
               // minus shirts), the shirt count and the alteration flag derived from
               // PrtAltCondition.
               if (Page_boEditMode == true)
               {
                   //   OK, it's time to edit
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
                   // OK copies the dialog's copy count, alteration flag and tag counts into page
                   // fields. Cancel returns before the invoice number is fetched and before any
                   // invoice call or print. Any other result continues with zero edit copies.
                   if (dlgHowManyCopies.DialogResult == System.Windows.Forms.DialogResult.OK)
                   {
                       EditCopies = dlgHowManyCopies.TotalCopies;
                       PrintAlterPriceMessage = dlgHowManyCopies.AlterationMessage;
                       EditedNoDCTag = dlgHowManyCopies.NoDCTag;
                       EditedNoShirtTag = dlgHowManyCopies.NoShirtTag;
                   }
                   else if (dlgHowManyCopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                   {
                       return;
                   }
               }

                // The invoice number is fetched only after the dialog. Both receipt versions then
                // swap every placeholder for it, so "%$%$%$E" becomes, for example, "1234E".
                // sHeadString keeps its placeholder until the tag sections replace it.
                Page_invoiceNo = getInvoiceNo();

                sAllInfoString1 = sAllInfoString1.Replace("%$%$%$", Page_invoiceNo.ToString());
                sAllInfoString2 = sAllInfoString2.Replace("%$%$%$", Page_invoiceNo.ToString());


                // The modes are tested in the order edit, hold, quick, new. Edit, hold and quick
                // all call updateOLDInvoice and then saveNEWInvoice before printing the store
                // version. They differ only in copy count: EditCopies, NoOfDropCopies or
                // NoOfQuickEditCopies.
                if (Page_boEditMode == true)
                {
                        // With EditedDateOption set to 1, the edited slip keeps its original drop
                        // time, and otherwise it takes the current time. The DropDate is set
                        // before the invoice calls that follow.
                        if (Common.Options.EditedDateOption == 1 && Page_boEditMode == true)
                        {
                            slip.DropDate = Page_OriginalDropDateTime;
                        }
                        else
                        {
                            slip.DropDate = System.DateTime.Now;
                        }

                        updateOLDInvoice();
                        saveNEWInvoice();
                        for (int i = 0; i < EditCopies; i++)
                        {
                            RawPrinterHelper.PrintString(PrinterName, sAllInfoString1);
                        }
                }
                else if (Page_boHoldMode == true)
                {
                        updateOLDInvoice();
                        saveNEWInvoice();
                        for (int i = 0; i < Common.Options.NoOfDropCopies; i++)
                        {
                            RawPrinterHelper.PrintString(PrinterName, sAllInfoString1);
                        }
                }
                else if (Page_boQuickMode == true)
                {
                        updateOLDInvoice();
                        saveNEWInvoice();
                        for (int i = 0; i < Common.Options.NoOfQuickEditCopies; i++)
                        {
                            RawPrinterHelper.PrintString(PrinterName, sAllInfoString1);
                        }
                }
                else
                {       //   New Slip
                        // A new slip calls saveInvoice, then prints copies indexed from j. Index 0
                        // is the customer version and every later index is the store version.
                        saveInvoice();

                        int j=0;

                        // When both the one-copy flag and PrintOneOption 1 hold, j starts at 1,
                        // which skips the customer version.
                        if (Page_OneCopyFlag == true && Common.Options.PrintOneOption ==1)
                        {
                            j = 1;
                        }
                        else
                        {
                            j = 0;
                        }

                        // Delivery customers get NoOfDeliveryCopies added to the copy count. With
                        // 2 drop copies, 1 delivery copy and j at 0, the printer gets the customer
                        // version once and the store version twice. Starting at j 1 gives two
                        // store versions.
                        int CopyNo = Common.Options.NoOfDropCopies ;

                        // 9/15/2015 set no of delivery copies
                        if (Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                        {
                            CopyNo = Common.Options.NoOfDropCopies + Common.Options.NoOfDeliveryCopies;
                        }

                        while (j < CopyNo)
                            {
                                if (j == 0)
                                {
                                    RawPrinterHelper.PrintString(PrinterName, sAllInfoString2);
                                }
                                else
                                {
                                    RawPrinterHelper.PrintString(PrinterName, sAllInfoString1);
                                }
                                j++;
                            }
                }

                // Shirt-related tags print only when there are shirts and either shirt or box
                // copies are configured.
                if (Page_intShirtPcs > 0)
                {
                    if (Common.Options.NoOfShirtCopies > 0 || Common.Options.NoOfBoxCopies > 0)
                    {
                        //   Box Tag
                        if (Common.Options.NoOfBoxCopies == 1 && Page_boBox == true)
                        {
                            // Replacing the placeholder in sHeadString is needed because the
                            // receipt strings were replaced separately. Once this is done, later
                            // Replace calls find nothing to change.
                            sHeadString = sHeadString.Replace("%$%$%$", Page_invoiceNo.ToString());

                            for (int j = 0; j < Common.Options.NoOfBoxCopies; j++)
                            {
                                if (Page_intBoxPcs == Convert.ToInt16(lblTotalPcs.Content.ToString()))
                                {
                                    break;
                                }

                                // For type 1, the span starting at "Phone No. :" is overwritten
                                // with spaces. Its length comes from the 26-character template
                                // "Phone No. : (xxx) xxx-xxxx", and the 26 inserted spaces keep
                                // the line width. sHeadString stays changed, so every later tag
                                // shares the blanked header, and IndexOf returns -1 on repeat
                                // passes.
                                if (Common.SettingInfo.InvoiceType == 1)
                                {
                                    int i = sHeadString.IndexOf("Phone No. :");
                                    if (i > 0)
                                    {
                                        sHeadString = sHeadString.Remove(i, "Phone No. : (xxx) xxx-xxxx".Length);
                                        sHeadString = sHeadString.Insert(i, "                          ");
                                    }
                                }

                                // The box tag's body comes from getShirtBoxBodyString, and its
                                // count line shows Page_intBoxPcs with " Pcs(Box)".
                                h_BodyString = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBoxBodyString();
                                h_BodyString += "------------------------------------------------";
                                h_OptionsString = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString()
                                                + RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                                h_OptionsString += "\n";

                                h_OptionsString += RawPrinterHelper.escClear + "------------------------------------------------";
                                h_OptionsString += "\n\n";

                                if (Page_boBox == true)
                                {
                                    _signStr = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                    h_OptionsString += _signStr;
                                    h_OptionsString += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                    h_OptionsString += "\n\n";
                                }
                                else
                                {
                                    h_OptionsString += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                    h_OptionsString += "\n";
                                }

                                // Both branches print the same Ready block. The non-type-1 branch
                                // adds one more blank line. Both need pickup text of at least
                                // three characters.
                                if (Common.SettingInfo.InvoiceType == 1)
                                {
                                    string sPickr = getPickupDateElite();
                                    h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    h_OptionsString += RawPrinterHelper.escBarcodeNo + sPickr.Substring(0, 3) + RawPrinterHelper.escBigCharOn
                                                    + sPickr.Substring(3) + "\n";
                                }
                                else
                                {
                                    string sPickr = getPickupDateElite();
                                    h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    h_OptionsString += RawPrinterHelper.escBarcodeNo + sPickr.Substring(0, 3) + RawPrinterHelper.escBigCharOn
                                                    + sPickr.Substring(3) + "\n";

                                    h_OptionsString += "\n";
                                }

                                // Tags test end lines only for being non-empty, unlike the
                                // receipts, which also require more than three characters.
                                if (Common.Options.Endline1 != "")
                                {
                                    h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";

                                    if (Common.Options.Endline2 != "")
                                    {
                                        h_OptionsString += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";

                                        if (Common.Options.Endline3 != "")
                                        {
                                            h_OptionsString += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                                        }
                                    }

                                }
                                else
                                {
                                    h_OptionsString += RawPrinterHelper.escCenter + "Thank you very much.\n";
                                }

                                // Each tag ends with escCutPaperAfterFeed. The tag is sent as its
                                // own PrintString call.
                                h_OptionsString += RawPrinterHelper.escCutPaperAfterFeed;
                                h_OptionsString += "\n";
                                
                                string sAllInfoString3 = sHeadString + "\n" + h_BodyString + "\n"
                                        + h_OptionsString + "\n";

                                RawPrinterHelper.PrintString(PrinterName, sAllInfoString3);

                            }
                        }


                        //  Now, print Shirt Tag
                        for (int j = 0; j < Common.Options.NoOfShirtCopies; j++)
                        {
                            // This runs once per shirt copy. Only the first pass finds a
                            // placeholder to replace, and the type-1 phone blanking likewise
                            // changes the header only once.
                            sHeadString = sHeadString.Replace("%$%$%$", Page_invoiceNo.ToString());

                            if (Common.SettingInfo.InvoiceType == 1)
                            {
                                int i = sHeadString.IndexOf("Phone No. :");
                                if (i > 0)
                                {
                                    sHeadString = sHeadString.Remove(i, "Phone No. : (xxx) xxx-xxxx".Length);
                                    sHeadString = sHeadString.Insert(i, "                          ");
                                }
                            }

                            h_BodyString = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                            h_BodyString += "------------------------------------------------";
                            // The shirt tag count starts with the shirt count, then the same
                            // "(D:x, S:y)" split as receipt mode 1. With 10 pieces and 4 shirts
                            // this gives "4(D:6, S:4)Pcs" around the style sequences.
                            h_OptionsString = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString();

                            h_OptionsString += RawPrinterHelper.escBigCharOn
                                            + "(D:"
                                            + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString()
                                            + ", S:" + Page_intShirtPcs.ToString()
                                            + ")" + RawPrinterHelper.escBigCharOff
                                            + RawPrinterHelper.escEmpOn + "Pcs";
                            h_OptionsString += "\n";
                            h_OptionsString += RawPrinterHelper.escClear + "------------------------------------------------";
                            h_OptionsString += "\n\n";

                            if (Page_boBox == true)
                            {
                                _signStr = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                h_OptionsString += _signStr;
                                h_OptionsString += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                h_OptionsString += "\n\n";
                            }
                            else
                            {
                                h_OptionsString += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                h_OptionsString += "\n";
                            }

                            // Shirt tags always get a Ready block. Both branches produce identical
                            // text, ending with two line feeds.
                            if (Common.SettingInfo.InvoiceType == 1)
                            {
                                string sPickr = getPickupDateElite();
                                h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                h_OptionsString += RawPrinterHelper.escBarcodeNo + sPickr.Substring(0, 3) + RawPrinterHelper.escBigCharOn
                                                + sPickr.Substring(3) + "\n\n";
                            }
                            else
                            {
                                string sPickr = getPickupDateElite();
                                h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                h_OptionsString += RawPrinterHelper.escBarcodeNo + sPickr.Substring(0, 3) + RawPrinterHelper.escBigCharOn
                                                + sPickr.Substring(3) + "\n\n";
                            }

                            // Same non-empty end-line rule as the box tag, with "Thank you very
                            // much." as the fallback.
                            if (Common.Options.Endline1 != "")
                            {
                                h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";

                                if (Common.Options.Endline2 != "")
                                {
                                    h_OptionsString += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";

                                    if (Common.Options.Endline3 != "")
                                    {
                                        h_OptionsString += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                                    }
                                }

                            }
                            else
                            {
                                h_OptionsString += RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }

                            h_OptionsString += RawPrinterHelper.escCutPaperAfterFeed;
                            h_OptionsString += "\n";
                          
                            string sAllInfoString3 = sHeadString + "\n" + h_BodyString + "\n"
                                + h_OptionsString + "\n";
                           
                            RawPrinterHelper.PrintString(PrinterName, sAllInfoString3);
                 
                        }
                    }
                }

                // Household tags print only for mixed orders: household pieces exist and other
                // pieces also exist. For example, 8 pieces with 3 household gives 5 others, so
                // tags print. 3 of 3 household prints none here and relies on the receipt banner
                // instead. The count comes from NoOfHHCopies.
                if (Page_intHHPcs > 0
                    && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) > 0)
                {
                    // print Household Tag

                    sHeadString = sHeadString.Replace("%$%$%$", Page_invoiceNo.ToString());

                    for (int j = 0; j < Common.Options.NoOfHHCopies; j++)
                    {
                        h_BodyString = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();
                        h_BodyString += "------------------------------------------------";
                        // The household tag count line shows only Page_intHHPcs followed by "
                        // Pcs".
                        h_OptionsString = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";

                        h_OptionsString += "\n";
                        h_OptionsString += RawPrinterHelper.escClear + "------------------------------------------------";

                        h_OptionsString += "\n\n";

                        h_OptionsString += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";

                        h_OptionsString += "\n\n";

                        // Unlike shirt tags, only type 1 adds the Ready block here. Every other
                        // type gets a blank line instead.
                        if (Common.SettingInfo.InvoiceType == 1)
                        {
                            string sPickr = getPickupDateElite();
                            h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            h_OptionsString += RawPrinterHelper.escBarcodeNo + sPickr.Substring(0, 3)
                                            + RawPrinterHelper.escBigCharOn + sPickr.Substring(3) + "\n";
                        }
                        else
                        {
                            h_OptionsString += "\n";
                        }

                        // End lines follow the same non-empty rule as the other tags.
                        if (Common.Options.Endline1 != "")
                        {
                            h_OptionsString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";

                            if (Common.Options.Endline2 != "")
                            {
                                h_OptionsString += RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";

                                if (Common.Options.Endline3 != "")
                                {
                                    h_OptionsString += RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                                }
                            }

                        }
                        else
                        {
                            h_OptionsString += RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        h_OptionsString += RawPrinterHelper.escCutPaperAfterFeed;
                        h_OptionsString += "\n";

                        string sAllInfoString3 = sHeadString + "\n" + h_BodyString + "\n"
                        + h_OptionsString + "\n";

                        // Each household copy is rebuilt from scratch on every loop pass and
                        // printed separately.
                        RawPrinterHelper.PrintString(PrinterName, sAllInfoString3);

                    }
                }

             }
             catch (Exception ex)
            {
                // Any exception from building, the dialog, the invoice calls or printing is shown
                // with its full text. Nothing done before the failure is reverted, so saved
                // invoices and already printed copies remain.
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }

     }
}
