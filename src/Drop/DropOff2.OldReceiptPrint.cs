/*
 * Builds raw printer text for a drop-off ticket and prints it, together with optional shirt, box
 * and household tags. A header is assembled first: business name, phone, address and a timestamp,
 * then a customer and barcode block whose layout depends on SettingInfo.InvoiceType. Next come the
 * item body from getBodyString and a totals trailer. The trailer is split into a store copy
 * (strTemp2) and a customer copy (strTemp3), which share every line added before the split. The
 * invoice number is fetched only after the text is built and an edit-mode copy dialog has been
 * answered; it replaces the "%$%$%$" token, the invoice is saved according to the page mode, and
 * the copies are sent through RawPrinterHelper.PrintString. Tags are built afterwards from the
 * same strHeader, and any exception is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Media3D;
using System.Data.SqlClient;
using System.Windows.Threading;
using System.Globalization;

using MainModule.Common;
namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        #region strPrintSlip
        /// <summary>
        /// Works entirely on page state (customer, slip, Page_* flags and counts, lblTotalPcs) and
        /// static settings, and returns nothing. The order matters: all receipt text is built
        /// first, the edit dialog may cancel, and only then are the invoice number, the saves and
        /// the printing done. A cancel therefore leaves nothing saved or printed.
        /// </summary>
        void Print_T20Series_OLD()
        {
            try
            {
                // strHeader is reused later for every tag, so it keeps the "%$%$%$" token until
                // one of the tag sections replaces it with the invoice number.
                string strHeader = "";
                strHeader = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
                strHeader = strHeader + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                strHeader = strHeader + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n";
                // Both branches stamp the header with the current time. The original drop date of
                // an edited ticket is printed separately further down, in the store trailer.
                if (Options.EditedDateOption == 1 & Page_boEditMode == true)
                {
                    // Example output: "MON" from the upper-cased {0:ddd}, then the short date and
                    // the long time, both in the current culture's format.
                    strHeader = strHeader + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }
                else
                {
                    strHeader = strHeader + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }
                strHeader += "\n\n";
                string strTemp1 = "";
                string strTemp2 = "";
                string strTemp3 = "";

                // Only ELITE, ALPHA and BETA get a customer and barcode block. Any other
                // InvoiceType value goes straight to the separator line after this chain.
                if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ELITE)
                {
                    //pickup date string
                    string strPickupDate = getPickupDateElite();

                    // In the ELITE layout the pickup date leads the block, printed at left in big
                    // characters and followed by " (Pick Up)".
                    strHeader = strHeader + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + strPickupDate + RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    strHeader += "\n\n";
                    strHeader += RawPrinterHelper.escCenter;

                    // The printed ticket number gets an "E" suffix in edit mode or a "Q" suffix in
                    // quick mode. The barcode two lines below encodes only the bare token, so
                    // invoice 1234 in edit mode reads "1234E" but scans as "1234".
                    if (this.Page_boEditMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (this.Page_boQuickMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    
                    strHeader += "\n";
                    // The barcode payload is the same token. It becomes the invoice number in both
                    // receipt copies at the Replace calls after getInvoiceNo.
                    strHeader = strHeader + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strHeader += "\n";

                    strHeader = strHeader + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    strHeader += "\n";
                    // ELITE always prints the full phone number and ignores Options.PhoneNoShow
                    // and the employee options.
                    strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : " + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
                }
                else if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ALPHA)
                {
                    strHeader = strHeader + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    strHeader += "\n";

                    // The employee name "OWNER", in any letter case, prints as "Manager". It is
                    // blanked when PrintEmployeeID is 0, and in that case PadLeft(20) emits twenty
                    // spaces after the phone.
                    string strEmp = getEmployeeName();
                    if (strEmp.ToUpper() == "OWNER")
                    {
                        strEmp = "Manager";
                    }

                    if(Options.PrintEmployeeID == 0)
                    {
                        strEmp = "";
                    }

                    
                    // PhoneNoShow 0 masks the area code and middle digits, and 1 shows the full
                    // number. Any other value prints neither the phone line nor the employee name.
                    if (Options.PhoneNoShow == 0)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : " + "(***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmp.PadLeft(20) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : " + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmp.PadLeft(20) + "\n";
                    }
                    // ALPHA uses the same getPickupDateElite value. Substring(0, 3) needs at least
                    // three characters; a shorter string throws into the catch block before
                    // anything is saved or printed.
                    string strPickupDate = getPickupDateElite();
                    if (Options.PrintTopReady == 1)
                    {
                        // With PrintTopReady set to 1, the first three characters of the pickup
                        // date are upper-cased and right-aligned above the barcode.
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strPickupDate.Substring(0,3).ToUpper();
                        strHeader += "\n";
                    }
                    strHeader += RawPrinterHelper.escCenter;
                   
                    if (this.Page_boEditMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (this.Page_boQuickMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    strHeader += "\n";
                    strHeader = strHeader + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                }
                else if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.BETA)
                {
                    // BETA puts the optional top ready mark and the barcode before the customer
                    // name, the reverse of ALPHA.
                    string strPickupDate = getPickupDateElite();
                    if (Options.PrintTopReady == 1)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strPickupDate.Substring(0, 3).ToUpper();
                        strHeader += "\n";
                    }

                    strHeader += RawPrinterHelper.escCenter;
                   
                    if (this.Page_boEditMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (this.Page_boQuickMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    strHeader += "\n";
                    strHeader = strHeader + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strHeader = strHeader + RawPrinterHelper.escClear + "\n";

                    //Show Full Customer Name
                    string temp = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    // BETA prints the name through GlobalModules.UppercaseWords instead of fully
                    // upper-casing it, indented by one space.
                    strHeader = strHeader + RawPrinterHelper.escLeft +RawPrinterHelper.escBigCharOn + " " + temp;
                    strHeader += "\n";

                    //show employee name
                    string strEmp = getEmployeeName();
                    if (strEmp.ToUpper() == "OWNER")
                    {
                        strEmp = "Manager";
                    }
                    if (Options.PrintEmployeeID == 0)
                    {
                        strEmp = "";
                    }

                    if (Options.PhoneNoShow == 0)
                    {
                        // The label here is two characters longer than in ALPHA ("  Phone No. : "
                        // is 14 characters against 12), so PadLeft(18) instead of 20 keeps the
                        // employee name ending at the same column: 12 + 20 = 14 + 18 = 32.
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : " + "(***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmp.PadLeft(18) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : " + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmp.PadLeft(18) + "\n";
                    }
                }

                // The "=" rule closes the header for every invoice type. strTemp1 holds the item
                // body that both receipt copies share.
                strHeader = strHeader + "\n" + RawPrinterHelper.escClear + "================================================";
                strTemp1 = RawPrinterHelper.escEmpOn + getBodyString(0);
                strTemp1 = strTemp1 + "------------------------------------------------";

                strTemp2 = "";

                // TotalHowShow 0 prints the total, with " (S n)" added when there are shirts.
                // TotalHowShow 1 always prints a split, where D is total minus shirts; for
                // example, 7 pieces with 3 shirts gives "7(D:4, S:3)". Any other value prints only
                // the rule below.
                if (Options.TotalHowShow == 0)
                {
                    //old style code
                    strTemp2 = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (this.Page_intShirtPcs > 0)
                    {
                        strTemp2 = strTemp2 + RawPrinterHelper.escBigCharOn + " (S" + this.Page_intShirtPcs.ToString() + ")";
                    }
                    
                }
                else if (Options.TotalHowShow == 1)
                {
                    strTemp2 = " " + RawPrinterHelper.escBarcodeNo01  + lblTotalPcs.Content.ToString();
                    // Convert.ToInt16 parses the label text. A non-numeric label throws a
                    // FormatException, which the catch block below handles.
                    strTemp2 = strTemp2 + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - this.Page_intShirtPcs).ToString() + ", S:" + this.Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                }

                strTemp2 += "\n";
                strTemp2 = strTemp2 + RawPrinterHelper.escClear + "------------------------------------------------";
                strTemp2 += "\n";

                // Each money line is a 10-character right-aligned label plus an amount formatted
                // with the invariant culture and padded to 10 characters. For example, 12.5
                // becomes "$12.50", shown with four leading spaces.
                strTemp2 = strTemp2 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strTemp2 += "\n";

                // Discount and tax lines appear only when positive, and the discount carries a
                // "-$" prefix.
                if (slip.Discount > 0)
                {
                    strTemp2 = strTemp2 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" + ("-$" + slip.Discount.ToString("0.00",CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.Tax > 0)
                {
                    strTemp2 = strTemp2 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The Total line, and the same-day surcharge inside it, print only when Amount
                // differs from Subtotal. Otherwise the subtotal line stands as the total.
                if (slip.Amount != slip.Subtotal)
                {
                    // The surcharge is checked as text: anything other than exactly "0.00" is
                    // printed as stored, after "$".
                    if (this.Page_SameDayAmount != "0.00")
                    {
                        strTemp2 = strTemp2 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }
                    strTemp2 = strTemp2 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) ;
                    strTemp2 += "\n";
                }

                // The deposit shown is the sum of the cash, credit and check deposits.
                decimal tempDecimal = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                strTemp2 = strTemp2 + " Deposit :" + ("$" + tempDecimal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strTemp2 += "\n";
                // Status codes 1 and 2 print "LATER" instead of an amount, and they skip the
                // PREPAID banner.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    strTemp2 = strTemp2 + RawPrinterHelper.escDoubleHeight + " Balance :" + ("LATER").PadLeft(10) + "\n";
                }
                else
                {

                    if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ELITE)
                    {
                        // ELITE prints "$" directly before the balance, while ALPHA and BETA print
                        // "$ " with a space, all padded to 10 characters. Other invoice types get
                        // no balance line, only the newline.
                        strTemp2 = strTemp2 + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        
                    }
                    else if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ALPHA)
                    {

                        strTemp2 = strTemp2 + RawPrinterHelper.escDoubleHeight+" Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        
                    }
                    else if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.BETA)
                    {
                        
                        strTemp2 = strTemp2 + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                        
                    }
                    strTemp2 += "\n";
                    // PREPAID prints only when the balance is exactly zero, and only outside
                    // status codes 1 and 2.
                    if (slip.Balance == 0)
                    {
                        strTemp2 = strTemp2 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                    }

                }
                // PrtAltCondition is compared as the string "1". ConditionMsg1 is printed
                // right-aligned.
                if (SettingInfo.PrtAltCondition == "1")
                {
                    strTemp2 = strTemp2 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + SettingInfo.ConditionMsg1 + "\n";
                }

                strTemp3 = "";
                // Delivery is compared as the text "True". strTemp3 is only scratch space here;
                // the delivery block lands in strTemp2 and so reaches both copies at the split
                // below.
                if (customer.Delivery == "True")
                {
                    strTemp3 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                    strTemp2 += strTemp3;
                }

                // ALPHA and BETA print the ready date in the trailer: its first three characters
                // with escBarcodeNo, the rest with escBigCharOn. ELITE already shows the date in
                // its header.
                if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ALPHA)
                {
                    // pickup date
                    string strPickupDate = getPickupDateElite();
                    strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0,3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";

                }
                else if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.BETA)
                {
                    string strPickupDate = getPickupDateElite();
                    strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0,3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3)  + "\n";
                }

                if (this.Page_boEditMode)
                {
                    // In edit mode the ticket also carries the original drop date and time, in the
                    // same format as the header stamp.
                    strTemp2 = strTemp2 + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }

                if (boSameDayService)
                {
                    strTemp2 = strTemp2 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";

                }

                // The invoice memo and the customer's invoice note are printed centered, each only
                // when it is not an empty string.
                if (strInvoiceMemo != "")
                {
                    strTemp2 = strTemp2 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    strTemp2 = strTemp2 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }


                // Split point. The customer trailer (strTemp3) starts as a copy of everything in
                // strTemp2 so far, plus the business hours when PrintBusinessHours is not 0. From
                // here on, strTemp2 additions go only to the store copy unless they are added to
                // both.
                strTemp3 = "";
                if (Options.PrintBusinessHours == 0)
                {
                    strTemp3 = strTemp2 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }
                else
                {
                    strTemp3 = strTemp2 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter +  SettingInfo.businessHour1 + "\n" +  SettingInfo.businessHour2 + "\n" +  SettingInfo.businessHour3 + "\n" +  SettingInfo.businessHour4 +"\n";
                }
                // customer.Credit is parsed with Convert.ToDecimal just for the test; the credit
                // line is then added to both trailers using the stored text.
                if (Convert.ToDecimal(customer.Credit) > 0)
                {
                    strTemp3 = strTemp3 + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                    strTemp2 = strTemp2 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                }
                
                // The SHIRT marker goes on the store copy only when every piece is a shirt, for
                // example 5 total and 5 shirts. The customer trailer built above is left as it is,
                // so the customer copy carries no shirt/box lines.
                if (Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && Convert.ToInt16(lblTotalPcs.Content.ToString()) - this.Page_intShirtPcs == 0)
                {
                    strTemp2 += "\n";
                    if (this.Page_boBox)
                    {
                        strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strTemp2 += "\n\n";
                    }
                    else
                    {
                        strTemp2 = strTemp2 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        strTemp2 += "\n";
                    }

                }
                else if (Options.NoOfShirtCopies == 0 && this.Page_boBox == true)
                {
                    strTemp2 += "\n";
                    strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    strTemp2 += "\n\n";
                }

                // The HOUSEHOLD mark goes on the store copy only when every piece is household,
                // for example 4 total and 4 household, and household copies are configured.
                if (Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && Convert.ToInt16(lblTotalPcs.Content.ToString()) - this.Page_intHHPcs == 0)
                {
                    strTemp2 += "\n";
                    strTemp2 = strTemp2 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    strTemp2 += "\n";

                }

                // Endline2 is considered only when Endline1 is set, and Endline3 only when
                // Endline2 is set. The "Thank you very much." fallback is added to the customer
                // copy only.
                if (Options.Endline1 != "")
                {
                    strTemp3 = strTemp3 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Options.Endline1 + "\n";
                    strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";

                    if (Options.Endline2 != "")
                    {
                        strTemp3 = strTemp3  + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        strTemp2 = strTemp2  + RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                        if (Options.Endline3 != "")
                        {
                            strTemp3 = strTemp3 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                            strTemp2 = strTemp2 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                        }
                    }
                }
                else
                {
                    strTemp3 = strTemp3 + RawPrinterHelper.escCenter + "Thank you very much.\n";
                }

                // Each copy gets its own number of blank feed lines before the cut command, taken
                // from EndBlankLinesForCustomer and EndBlankLinesForStore.
                for (int m = 0; m < Options.EndBlankLinesForCustomer; m++)
                {
                    strTemp3 += "\n";
                }
                strTemp3 += RawPrinterHelper.escCutPaperAfterFeed;
                strTemp3 += "\n";

                for (int m = 0; m < Options.EndBlankLinesForStore; m++)
                {
                    strTemp2 += "\n";
                }
                strTemp2 += RawPrinterHelper.escCutPaperAfterFeed;
                strTemp2 += "\n";

                // str_Prt1 is the store copy and str_Prt2 the customer copy. Both share the header
                // and the body, and both still contain the token.
                string str_Prt1 = strHeader + "\n" + strTemp1 + "\n" + strTemp2 + "\n";
                string str_Prt2 = strHeader + "\n" + strTemp1 + "\n" + strTemp3 + "\n";

                // These defaults are reset on every print. Outside edit mode they stay at 0 and 1.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;
                //Edit mode... 
                if (Page_boEditMode)
                {
                    // The dialog is seeded with the non-shirt piece count (total minus shirts),
                    // the shirt count and the alteration flag. On OK, its edited values replace
                    // the page values.
                    var inputDlg = new dlgHowManyCopies();
                    inputDlg.EditMode = true;
                    inputDlg.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    inputDlg.NoShirtTag = Page_intShirtPcs;
                    if (SettingInfo.PrtAltCondition == "1")
                    {
                        inputDlg.AlterationMessage = 1;
                    }
                    else
                    {
                        inputDlg.AlterationMessage = 0;
                    }
                    inputDlg.ShowDialog();
                    if (inputDlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = inputDlg.TotalCopies;
                        PrintAlterPriceMessage = inputDlg.AlterationMessage;
                        EditedNoDCTag = inputDlg.NoDCTag;
                        EditedNoShirtTag = inputDlg.NoShirtTag;
                    }
                    else if (inputDlg.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancel returns before the invoice number is fetched and before any save
                        // or print. Any other result leaves EditCopies at 0, so the invoice is
                        // saved but no receipt is printed.
                        return;
                    }
                }

                // The token is replaced in both receipt copies. strHeader is not changed here, so
                // the tag sections below replace it themselves.
                Page_invoiceNo = getInvoiceNo();
                str_Prt1 = str_Prt1.Replace("%$%$%$", Page_invoiceNo.ToString());
                str_Prt2 = str_Prt2.Replace("%$%$%$", Page_invoiceNo.ToString());

                if (Page_boEditMode)
                {
                    // An edited ticket keeps its original drop date when EditedDateOption is 1;
                    // otherwise it is re-dated to now. The date is set before the save calls that
                    // follow.
                    if (Options.EditedDateOption == 1 & Page_boEditMode == true)
                    {
                        slip.DropDate = Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }
                    updateOLDInvoice();  //this is update deleted invoice to D status
                    saveNEWInvoice();
                    
                    // Edit, hold and quick modes print only store copies, using EditCopies,
                    // NoOfDropCopies or NoOfQuickEditCopies respectively.
                    for (int i1 = 0; i1 < EditCopies; i1++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, str_Prt1);
                    }
                }
                else if (Page_boHoldMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int i1 = 0; i1 < Options.NoOfDropCopies; i1++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, str_Prt1);
                    }
                }
                else if (Page_boQuickMode)
                {
                    updateOLDInvoice();  //this is update Quick Mode invoice to Q and Z status
                    saveNEWInvoice();
                    for (int i1 = 0; i1 < Options.NoOfQuickEditCopies; i1++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, str_Prt1);
                    }
                }
                else
                {

                    // A new ticket is saved once. In the copy loop, index 0 is the customer copy
                    // and every later index is a store copy.
                    saveInvoice();
                    int noOfCopies = 0;
                    // Starting the loop at 1 skips the customer copy when Page_OneCopyFlag is true
                    // and PrintOneOption is 1.
                    if (Page_OneCopyFlag == true && Options.PrintOneOption == 1)
                    {
                        noOfCopies = 1;
                    }
                    else
                    {
                        noOfCopies = 0;
                    }
                    int tempNoOfDropCopies = Options.NoOfDropCopies;

                    // Example: 2 drop copies plus 1 delivery copy for a delivery customer gives
                    // indices 0, 1 and 2, which print as customer, store, store. With the one-copy
                    // flag set, only the two store copies print.
                    if (Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True") //delivery copies
                    {
                        tempNoOfDropCopies = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    for (; noOfCopies < tempNoOfDropCopies; noOfCopies++)
                    {

                        if (noOfCopies == 0)
                        {
                            RawPrinterHelper.PrintString(PrinterName, str_Prt2);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, str_Prt1);
                        }
                    }
                }

                
                //tags 
                if (Page_intShirtPcs > 0)//tags
                {
                    // Tags print only when there are shirts and at least one shirt or box copy is
                    // configured. Tag text reuses strTemp1 to strTemp3, whose receipt contents are
                    // already printed.
                    if (Options.NoOfShirtCopies > 0 || Options.NoOfBoxCopies > 0)
                    {
                        // The box tag needs NoOfBoxCopies to be exactly 1 and a box order, so its
                        // loop runs at most once.
                        if (Options.NoOfBoxCopies == 1 && Page_boBox == true)
                        {
                            //box tag 
                            strHeader = strHeader.Replace("%$%$%$", Page_invoiceNo.ToString());
                            for (int i1 = 0; i1 < Options.NoOfBoxCopies; i1++)
                            {
                                // No box tag is printed when every piece on the ticket is a box
                                // piece.
                                if (this.Page_intBoxPcs == Convert.ToInt16(lblTotalPcs.Content.ToString()))
                                {
                                    break;
                                }

                                if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ALPHA)
                                {
                                    // For ALPHA, the 26 characters starting at the "Phone No. :"
                                    // label are replaced by 26 spaces, so the tag hides the phone
                                    // while the header keeps its length. strHeader stays changed
                                    // for the later tags.
                                    int index = strHeader.IndexOf("Phone No. :");
                                    if (index > 0)
                                    {
                                        strHeader = strHeader.Remove(index, 26);
                                        strHeader = strHeader.Insert(index, "                          ");
                                    }
                                }

                                // The box tag uses getShirtBoxBodyString as its body and shows
                                // Page_intBoxPcs as its piece count.
                                strTemp1 = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBoxBodyString();
                                strTemp1 = strTemp1 + "------------------------------------------------";
                                strTemp2 = "";
                                strTemp2 = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                                strTemp2 += "\n";
                                strTemp2 = strTemp2 + RawPrinterHelper.escClear + "------------------------------------------------";
                                strTemp2 += "\n\n";

                                if (this.Page_boBox)
                                {
                                    strTemp3 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                    strTemp2 += strTemp3;
                                    strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                    strTemp2 += "\n\n";
                                }
                                else
                                {
                                    strTemp2 = strTemp2 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                    strTemp2 += "\n";
                                }

                                // Both branches print the ready date in the same way; the
                                // non-ALPHA branch adds one more blank line.
                                if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ALPHA)
                                {
                                    string strPickupDate = getPickupDateElite();
                                    strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0,3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";
                                }
                                else
                                {
                                    string strPickupDate = getPickupDateElite();
                                    strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0,3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";
                                    strTemp2 += "\n";
                                }
        
                                // Tag endings follow the same Endline chain as the receipts, but
                                // the tag also gets the "Thank you very much." fallback when
                                // Endline1 is empty.
                                if (Options.Endline1 != "")
                                {
                                    strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";

                                    if (Options.Endline2 != "")
                                    {
                                        strTemp2 = strTemp2 + RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                                        if (Options.Endline3 != "")
                                        {
                                            strTemp2 = strTemp2 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    strTemp2 = strTemp2 + RawPrinterHelper.escCenter + "Thank you very much.\n";
                                }
                                strTemp2 += RawPrinterHelper.escCutPaperAfterFeed;
                                strTemp2 += "\n";


                                strTemp3 = strHeader + "\n" + strTemp1 + "\n" + strTemp2 + "\n";
                                RawPrinterHelper.PrintString(PrinterName, strTemp3);
                            }
                        }
                        //main shirt tag

                        for (int i1 = 0; i1 < Options.NoOfShirtCopies; i1++)
                        {

                            // The Replace runs on every pass, but only the first pass finds the
                            // token. Every shirt tag is identical, built from getShirtBodyString.
                            strHeader = strHeader.Replace("%$%$%$", Page_invoiceNo.ToString());

                            if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ALPHA)
                            {
                                int index = strHeader.IndexOf("Phone No. :");
                                if (index > 0)
                                {
                                    strHeader = strHeader.Remove(index, 26);
                                    strHeader = strHeader.Insert(index, "                          ");
                                }
                            }

                            strTemp1 = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                            strTemp1 = strTemp1 + "------------------------------------------------";
                            strTemp2 = "";

                            strTemp2 = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString();
                            // The shirt tag repeats the total split; for example, 7 pieces with 3
                            // shirts prints "3(D:4, S:3)Pcs".
                            strTemp2 = strTemp2 + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                            strTemp2 += "\n";

                            strTemp2 = strTemp2 + RawPrinterHelper.escClear + "------------------------------------------------";
                            strTemp2 += "\n\n";

                            if (this.Page_boBox)
                            {
                                strTemp3 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                strTemp2 += strTemp3;
                                strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                strTemp2 += "\n\n";
                            }
                            else
                            {
                                strTemp2 = strTemp2 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                strTemp2 += "\n";
                            }

                            if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ALPHA)
                            {
                                string strPickupDate = getPickupDateElite();
                                strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0,3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n\n";
                            }
                            else
                            {
                                string strPickupDate = getPickupDateElite();
                                strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0,3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n\n";
                            }
                            


                            if (Options.Endline1 != "")
                            {
                                strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";

                                if (Options.Endline2 != "")
                                {
                                    strTemp2 = strTemp2 + RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                                    if (Options.Endline3 != "")
                                    {
                                        strTemp2 = strTemp2 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                    }
                                }
                            }
                            else
                            {
                                strTemp2 = strTemp2 + RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }
                            strTemp2 += RawPrinterHelper.escCutPaperAfterFeed;
                            strTemp2 += "\n";

                            strTemp3 = strHeader + "\n" + strTemp1 + "\n" + strTemp2 + "\n";
                            RawPrinterHelper.PrintString(PrinterName, strTemp3);
                        }
                    }
                }


                // Household tags print only when there are household pieces and also some other
                // pieces. A ticket made up entirely of household pieces gets only the store-copy
                // HOUSEHOLD mark.
                if (Page_intHHPcs > 0 && Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs > 0)
                {
                    strHeader = strHeader.Replace("%$%$%$", Page_invoiceNo.ToString());

                    for (int i1 = 0; i1 < Options.NoOfHHCopies; i1++)
                    {
                        // Each household tag uses getHouseHoldBodyString and the household piece
                        // count. Only ALPHA adds a ready date; other types get a blank line
                        // instead.
                        strTemp1 = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();
                        strTemp1 = strTemp1 + "------------------------------------------------";

                        strTemp2 = "";
                        strTemp2 = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";
                        strTemp2 += "\n";
                        strTemp2 = strTemp2 + RawPrinterHelper.escClear + "------------------------------------------------";
                        strTemp2 += "\n\n";

                        strTemp2 = strTemp2 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        strTemp2 += "\n\n";
                        if (SettingInfo.InvoiceType == (int)NAMES.TICKETS.ALPHA)
                        {
                            string strPickupDate = getPickupDateElite();
                            strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            strTemp2 = strTemp2 + RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0,3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";
                        }
                        else
                       {
                            strTemp2 += "\n";
                        }

                        if (Options.Endline1 != "")
                        {
                            strTemp2 = strTemp2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";

                            if (Options.Endline2 != "")
                            {
                                strTemp2 = strTemp2 + RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                                if (Options.Endline3 != "")
                                {
                                    strTemp2 = strTemp2 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            strTemp2 = strTemp2 + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }
                        strTemp2 += RawPrinterHelper.escCutPaperAfterFeed;
                        strTemp2 += "\n";

                        strTemp3 = strHeader + "\n" + strTemp1 + "\n" + strTemp2 + "\n";
                        RawPrinterHelper.PrintString(PrinterName, strTemp3);
                    }

                }
                
            }
            catch (Exception ex)
            {
                // Any exception is shown in full. Saves and prints that finished before the
                // failure are not undone.
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion
    }
}
