/*
 * Builds the raw printer text for a drop-off invoice on a 42-column receipt printer, sends it,
 * then prints the related shirt or laundry, box, household and rack slips. Print_Sam4Series first
 * assembles one shared header, two body variants and two footers: a store-side text and a
 * customer-side text. It joins them into a store receipt and a customer receipt, and only then
 * gets the invoice number and swaps it into the marker token "%$%$%$". The Page_bo* mode flags
 * (edit, reprint, hold, quick, or a new drop) decide which save calls run and which copies print.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using GlobalModules = MainModule;

using AuthorizeNet;
using System.Speech.Synthesis;
using System.Printing;
using System.Management;
using System.Windows.Threading;


namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Reads the customer, the slip, on-screen labels and global options. It writes EditCopies,
        /// PrintAlterPriceMessage, EditedNoDCTag, EditedNoShirtTag, Page_invoiceNo,
        /// strDiscountPercentOption and, in edit mode, slip.DropDate. In every mode that saves, the
        /// save calls have already run when the first copy is sent. Reprint paths end by calling
        /// returnToHistory.
        /// </summary>
        private void Print_Sam4Series()
        {
            // Everything below runs inside one try block. The catch at the end turns any exception
            // into a message box, for example a non-numeric total-pieces label or a pickup text
            // shorter than three characters. Anything saved or printed before the failure is not
            // undone.
            try
            {
                // adjustAmount runs before any text is built. Every slip figure read below
                // (Subtotal, Discount, Tax, Amount, Balance, the deposit and payment fields) is
                // therefore read after it.
                adjustAmount();

                string PrintingString = "";
                string CustomerNameInReceipt = "";

                // An empty first name prints the last name alone; otherwise the form is "LastName,
                // FirstName".
                if (customer.FirstName == "")
                {
                    CustomerNameInReceipt = customer.LastName;
                }
                else
                {
                    CustomerNameInReceipt = customer.LastName + ", " + customer.FirstName;
                }

                // PrintingString is the header shared by both receipts and by every slip below. It
                // keeps the "%$%$%$" token until the invoice number is known. The receipts get the
                // number after the copy-count dialog, and each slip section replaces the token in
                // PrintingString itself before reusing it.
                PrintingString = getBusinessInfo42();

                // With BigLetterForDropDate at 0 the drop date goes at the top of the header. With
                // 1 it is printed lower down, and only in the InvoiceType 1 branch for names
                // outside that branch's business-name check. In edit mode with EditedDateOption 1
                // the original drop time is kept; otherwise the current time is used. The line is
                // the upper-cased day abbreviation ("MON" in an English culture), then the
                // culture's short date and long time.
                if (GlobalModules.Common.Options.BigLetterForDropDate == 0)
                {
                    if (GlobalModules.Common.Options.EditedDateOption == 1 && Page_boEditMode)
                    {
                        PrintingString = PrintingString + string.Format("{0:ddd}", this.Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", this.Page_OriginalDropDateTime) + " " + string.Format("{0:T}", this.Page_OriginalDropDateTime);
                    }
                    else
                    {
                        PrintingString = PrintingString + string.Format("{0:ddd}", System.DateTime.Now).ToUpper() + " " + string.Format("{0:d}", System.DateTime.Now) + " " + string.Format("{0:T}", System.DateTime.Now);
                    }
                }

                PrintingString = PrintingString + "\n\n";


                // These locals hold the finished store receipt (txtStringFirstBarode) and customer
                // receipt (txtStringSecondBarcode), the summed deposits and payments, and the
                // customer's remaining credit. The receipts are filled only near the end, after
                // all their parts exist.
                string txtStringFirstBarode = "";
                string txtStringSecondBarcode = "";
                decimal txtBalance = 0;
                decimal dcDeposit = 0;
                decimal creditBalance = 0;


                // InvoiceType 0, 1 or 2 picks one of three header layouts. Any other value adds
                // nothing here, so the header is just the business block and the date. Every
                // layout prints the readable number and then a barcode of the bare token.
                if (GlobalModules.Common.SettingInfo.InvoiceType == 0)
                {
                    string txtPrinting = getPickupDateElite();

                    // Layout 0 starts with the pickup text from getPickupDateElite in large
                    // characters, followed by "(Pick Up)".
                    PrintingString = PrintingString + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + txtPrinting + RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    PrintingString = PrintingString + "\n\n";


                    PrintingString = PrintingString + RawPrinterHelper.escCenter;
                    // The readable number gets a suffix by mode: "E" in edit mode, "Q" in quick
                    // mode, none otherwise; edit wins if both flags are set. The barcode below
                    // always encodes the bare token. So after replacement, invoice 1234 in edit
                    // mode reads "1234E" above a barcode of "1234".
                    if (Page_boEditMode)
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }


                    PrintingString = PrintingString + "\n";
                    PrintingString = PrintingString + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                    PrintingString = PrintingString + "\n";
                    PrintingString = PrintingString + " " + RawPrinterHelper.escBigCharOn + CustomerNameInReceipt;
                    PrintingString = PrintingString + " \n";

                    // The phone is printed as "(area) mid-last" from the three customer phone
                    // parts.
                    PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;

                }
                else if (GlobalModules.Common.SettingInfo.InvoiceType == 1)
                {
                    // Layout 1 splits on a business-name check. Names without the checked text get
                    // the customer name, phone, an optional drop line and then the barcode. Names
                    // with it get the barcode first, then the customer-info label and the phone.
                    if (!GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("BRIGHTWAY LAUNDRY"))
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escLeft + strBlankSpace + RawPrinterHelper.escBigCharOn + CustomerNameInReceipt + "\n";

                        // This employee rule repeats in each layout: a name of "OWNER" in any case
                        // becomes "Manager", and PrintEmployeeID 0 blanks it. The result is
                        // right-aligned in a 14-character field after the phone, so "Manager" gets
                        // seven leading spaces.
                        string strEmployee = getEmployeeName();
                        if (strEmployee.ToUpper() == "OWNER")
                            strEmployee = "Manager";
                        if (GlobalModules.Common.Options.PrintEmployeeID == 0)
                            strEmployee = "";

                        // For this business-name match, the customer ID in large characters takes
                        // the place of the phone line.
                        if (GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("ALNELIX"))
                        {
                            PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + " Cust No. : " + RawPrinterHelper.escBigCharOn + customer.CustomerID + RawPrinterHelper.escBigCharOff + "\n";
                        }
                        else
                        {
                            // PhoneNoShow 0 masks all but the last phone part; 1 prints the full
                            // number. Any other value prints no phone line and no employee name.
                            if (GlobalModules.Common.Options.PhoneNoShow == 0)
                            {
                                PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(14) + "\n";
                            }
                            else if (GlobalModules.Common.Options.PhoneNoShow == 1)
                            {
                                if (GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("BRIGHTWAY LAUNDRY"))
                                {
                                    PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn + strBlankSpace + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(14) + "\n";
                                }
                                else
                                {
                                    PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(14) + "\n";
                                }

                            }
                        }
                        if (GlobalModules.Common.Options.BigLetterForDropDate == 1)
                        {
                            // This drop line always uses the current time, even in edit mode. The
                            // header date, by contrast, follows EditedDateOption.
                            PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Drop : " + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) + "\n";
                        }

                        string pickupDate = getPickupDateElite();
                        // PrintTopReady 1 prints the first three characters of the pickup text,
                        // right-aligned, above the barcode. Substring(0, 3) throws if that text is
                        // shorter, and the outer catch then stops the whole print.
                        if (GlobalModules.Common.Options.PrintTopReady == 1)
                        {
                            PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + pickupDate.Substring(0, 3).ToUpper();
                            PrintingString = PrintingString + "\n";
                        }

                        PrintingString = PrintingString + RawPrinterHelper.escCenter;
                        // This test compares the whole upper-cased business name for equality, not
                        // with Contains. A match prints the readable number in large characters
                        // instead of with escBarcodeNo.
                        if (GlobalModules.Common.BusinessInfo.BusinessName.ToUpper() == "SUNRISE VALET")
                        {
                            if (Page_boEditMode)
                            {
                                PrintingString = PrintingString + RawPrinterHelper.escBigCharOn + "%$%$%$E";
                            }
                            else if (Page_boQuickMode)
                            {
                                PrintingString = PrintingString + RawPrinterHelper.escBigCharOn + "%$%$%$Q";
                            }
                            else
                            {
                                PrintingString = PrintingString + RawPrinterHelper.escBigCharOn + "%$%$%$";
                            }
                        }
                        else
                        {
                            if (Page_boEditMode)
                            {
                                PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                            }
                            else if (Page_boQuickMode)
                            {
                                PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                            }
                            else
                            {
                                PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                            }
                        }

                        PrintingString = PrintingString + "\n";
                        // This layout alone adds escBarcodeWidth before the barcode; layouts 0 and
                        // 2 and the other branch of layout 1 do not.
                        PrintingString = PrintingString + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeWidth + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    }
                    else
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escCenter;

                        if (Page_boEditMode)
                        {
                            PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                        }
                        else if (Page_boQuickMode)
                        {
                            PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                        }
                        else
                        {
                            PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                        }

                        PrintingString = PrintingString + "\n";
                        PrintingString = PrintingString + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                        // The customer-info label is printed as it stands on screen, in large
                        // characters, under the barcode.
                        PrintingString = PrintingString + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString();
                        PrintingString = PrintingString + "\n";

                        string strEmployee = getEmployeeName();
                        if (strEmployee.ToUpper() == "OWNER")
                            strEmployee = "Manager";
                        if (GlobalModules.Common.Options.PrintEmployeeID == 0)
                            strEmployee = "";


                        // Here the employee field width depends on strBlankSpace: PadLeft(20 -
                        // strBlankSpace.Length). A two-character strBlankSpace gives a width of
                        // 18.
                        PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(20 - strBlankSpace.Length) + "\n";
                    }
                }
                else if (GlobalModules.Common.SettingInfo.InvoiceType == 2)
                {

                    string pickupDate = getPickupDateElite();
                    if (GlobalModules.Common.Options.PrintTopReady == 1)
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + pickupDate.Substring(0, 3).ToUpper();
                        PrintingString = PrintingString + "\n";
                    }

                    PrintingString = PrintingString + RawPrinterHelper.escCenter;
                    if (Page_boEditMode)
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    PrintingString = PrintingString + "\n";
                    PrintingString = PrintingString + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                    PrintingString = PrintingString + RawPrinterHelper.escClear + "\n";
                    // Layout 2 passes the customer-info label through UppercaseWords and prints it
                    // after a single leading space.
                    string cusInfo = MainModule.Common.GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    PrintingString = PrintingString + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + " " + cusInfo;
                    PrintingString = PrintingString + "\n";

                    string strEmployee = getEmployeeName();
                    if (strEmployee.ToUpper() == "OWNER")
                        strEmployee = "Manager";
                    if (GlobalModules.Common.Options.PrintEmployeeID == 0)
                        strEmployee = "";

                    if (GlobalModules.Common.Options.PhoneNoShow == 0)
                    {
                        // Layout 2 indents the phone line with two fixed spaces rather than
                        // strBlankSpace. PhoneNoShow values other than 0 and 1 again print no
                        // phone line.
                        PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(14) + "\n";
                    }
                    else if (GlobalModules.Common.Options.PhoneNoShow == 1)
                    {
                        PrintingString = PrintingString + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployee.PadLeft(14) + "\n";
                    }

                }


                // InvoiceOption2 1 adds the customer ID on its own line under any layout.
                if (GlobalModules.Common.Options.InvoiceOption2 == 1)  // drop# and inv#
                {
                    PrintingString = PrintingString + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "  " + customer.CustomerID;
                }




                // A 42-character rule closes the header. The two bodies differ only in the
                // argument passed to getBodyString42Columns. Variant 0 (PrintingString1) always
                // goes on the store receipt. Variant 1 (PrintingString2) replaces it on the
                // customer receipt when PriceAtInvoice is 1 or 11.
                PrintingString = PrintingString + "\n" + RawPrinterHelper.escClear + "==========================================";
                string PrintingString1 = RawPrinterHelper.escEmpOn + getBodyString42Columns(0);
                string PrintingString2 = RawPrinterHelper.escEmpOn + getBodyString42Columns(1);
                PrintingString1 = PrintingString1 + "------------------------------------------";
                PrintingString2 = PrintingString2 + "------------------------------------------";

                // PrintingStringElse becomes the store footer. PrintingStringTop is copied from it
                // before any money line, so it can serve as the price-free customer footer. Lines
                // appended to both strings afterwards are those meant for either copy.
                string PrintingStringElse = "";
                string PrintingStringTop = "";

                // TotalHowShow picks the piece-count line; other values leave only the rule below.
                // Counts read lblTotalPcs through Convert.ToInt16, so that label must hold a whole
                // number in the Int16 range.
                if (GlobalModules.Common.Options.TotalHowShow == 0)
                {
                    PrintingStringElse = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                    // Option 0 prints the total and "Total Pcs", plus a shirt count when shirts
                    // exist. For example, 10 pieces with 4 shirts add "(S4)".
                    if (Page_intShirtPcs > 0) PrintingStringElse = PrintingStringElse + RawPrinterHelper.escBigCharOn + " (S" + this.Page_intShirtPcs + ")";
                }
                else if (GlobalModules.Common.Options.TotalHowShow == 1)
                {
                    if (GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("BRIGHTWAY LAUNDRY"))
                    {
                        // For this name match the total is wrapped in reverse print and height
                        // commands. The escReversePrintOff on the next line ends reverse print for
                        // both branches.
                        PrintingStringElse = RawPrinterHelper.escReversePrint + RawPrinterHelper.escBarcodeNo01Height + " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBarcodeNo01Height;
                    }
                    else
                    {
                        PrintingStringElse = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    }

                    // The split shows dry cleaning as the total minus the other group. With 10
                    // pieces and 4 shirts, ShirtInvoiceItems 0 prints "(D:6, S:4)". With
                    // ShirtInvoiceItems 1, laundry is subtracted instead, so 3 laundry pieces
                    // print "(D:7, L:3)".
                    if (GlobalModules.Common.Options.ShirtInvoiceItems == 0)
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escReversePrintOff + RawPrinterHelper.escBigCharOn + "(D:" + (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - this.Page_intShirtPcs) + ", S:" + this.Page_intShirtPcs + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                    else
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escReversePrintOff + RawPrinterHelper.escBigCharOn + "(D:" + (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intLaundryPcs) + ", L:" + Page_intLaundryPcs + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                }
                else if (GlobalModules.Common.Options.TotalHowShow == 2)
                {
                    PrintingStringElse = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();

                    // Option 2 lists each non-zero group as a letter and a count. Laundry is
                    // Page_LaundryPcs minus shirts, so 5 laundry pieces with 4 shirts show "L:1".
                    string strCnt = "(";

                    if (Page_DryCleaningPcs > 0) strCnt = strCnt + "D:" + Page_DryCleaningPcs;

                    if (Page_intShirtPcs > 0) strCnt = strCnt + " S:" + Page_intShirtPcs;

                    if ((Page_LaundryPcs - Page_intShirtPcs) > 0) strCnt = strCnt + " L:" + (Page_LaundryPcs - Page_intShirtPcs);

                    if (Page_AlterationPcs > 0) strCnt = strCnt + " A:" + Page_AlterationPcs;

                    if (Page_PressPcs > 0) strCnt = strCnt + " P:" + Page_PressPcs;

                    if (Page_HouseHoldPcs > 0) strCnt = strCnt + " O:" + Page_HouseHoldPcs;

                    strCnt = strCnt.TrimStart() + ")";

                    // A list of 18 characters or more moves to its own line. "(D:3 S:4 L:2 A:1)"
                    // is 17 characters and stays beside the total; adding " P:1" makes 21 and
                    // wraps.
                    if (strCnt.Length >= 18)
                    {
                        strCnt = "\n" + strCnt;
                    }

                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escBigCharOn + strCnt;
                }

                PrintingStringElse = PrintingStringElse + "\n";
                PrintingStringElse = PrintingStringElse + RawPrinterHelper.escClear + "------------------------------------------";

                // With CheckDemoString set to "Scale", the piece-count block and its rule are
                // dropped. PrintingStringTop then starts from a single newline.
                if (MainModule.Common.Options.CheckDemoString == "Scale") PrintingStringElse = "";

                PrintingStringElse = PrintingStringElse + "\n";
                // The price-free customer text is copied here, after the piece block and before
                // the first money line.
                PrintingStringTop = PrintingStringElse;

                // Money lines are right-aligned, each amount padded to 10 characters. Amounts use
                // the invariant culture, so the decimal point is '.'; 12.5 becomes "    $12.50".
                PrintingStringElse = PrintingStringElse + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                PrintingStringElse = PrintingStringElse + "\n";

                // Discount prints only when positive, and it is shown as a negative amount,
                // "-$3.00".
                if (slip.Discount > 0)
                {
                    if (GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("BRIGHTWAY LAUNDRY"))
                    {
                        // The percentage comes from DiscountDC first, then DiscountOT. If neither
                        // is positive, the strDiscountPercentOption field keeps whatever it
                        // already held.
                        if (customer.DiscountDC > 0)
                        {
                            this.strDiscountPercentOption = customer.DiscountDC + "%";
                        }
                        else if (customer.DiscountOT > 0)
                        {
                            this.strDiscountPercentOption = customer.DiscountOT + "%";

                        }

                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + strDiscountPercentOption + " Discount :" + ("-$" + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                    }
                    else
                    {
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" + ("-$" + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                    }
                }
                if (slip.Tax > 0)
                {
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // Zero-pay deposit and payment are summed into one line labelled with
                // Options.ZeroPayName.
                if (slip.DepositZeropay + slip.PaymentZeropay > 0)
                {
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + " " + Options.ZeroPayName + " :" + ("$" + (slip.DepositZeropay + slip.PaymentZeropay).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The total line appears only when Amount differs from Subtotal or a zero-pay
                // amount exists. Inside it, a same-day surcharge line is added when
                // Page_SameDayAmount is not the text "0.00".
                if (slip.Amount != slip.Subtotal || (slip.DepositZeropay + slip.PaymentZeropay > 0))
                {
                    if (Page_SameDayAmount != "0.00")
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    PrintingStringElse = PrintingStringElse + "\n";
                }
                if (slip.Credit > 0)
                {
                    PrintingStringElse = PrintingStringElse + " Credit :" + ("$" + slip.Credit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    PrintingStringElse = PrintingStringElse + "\n";
                }

                // dcDeposit adds every deposit and payment kind. A 10.00 cash deposit plus a 5.00
                // card payment prints 15.00.
                dcDeposit = (slip.DepositCash + slip.DepositCredit + slip.DepositCheck + slip.DepositZeropay);
                dcDeposit = dcDeposit + (slip.PaymentCash + slip.PaymentCredit + slip.PaymentCheck + slip.PaymentZeropay);

                // A pickup date whose short-date text is "1/1/0001" (the default DateTime in a
                // month/day/year culture) means not picked up, and the line reads "Deposit";
                // otherwise it reads "Paid". The same test decides PREPAID and the picked-up block
                // below.
                if (slip.PickupDate.ToShortDateString() == "1/1/0001") PrintingStringElse = PrintingStringElse + " Deposit :" + ("$" + dcDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                else PrintingStringElse = PrintingStringElse + " Paid :" + ("$" + dcDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                PrintingStringElse = PrintingStringElse + "\n";
                // InvoiceStatusCode 1 or 2 prints "LATER" instead of an amount and never reaches
                // the PREPAID check.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
                }
                else
                {
                    // InvoiceType 0 prints "$12.00", while types 1 and 2 put a space after the
                    // sign, "$ 12.00". Any other type adds only a newline and no balance line.
                    if (GlobalModules.Common.SettingInfo.InvoiceType == 0)
                    {
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (GlobalModules.Common.SettingInfo.InvoiceType == 1)
                    {
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (GlobalModules.Common.SettingInfo.InvoiceType == 2)
                    {
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    PrintingStringElse = PrintingStringElse + "\n";
                    // PREPAID needs a zero balance, a positive amount and no pickup date. When
                    // ALPcs is positive, it also needs a positive ALAmt.
                    if (slip.Balance == 0 && slip.Amount > 0)
                    {
                        if (slip.PickupDate.ToShortDateString() == "1/1/0001")
                        {
                            if (slip.ALPcs > 0)
                            {
                                if (slip.ALAmt > 0)
                                    PrintingStringElse = PrintingStringElse + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***" + "\n";
                            }
                            else
                            {
                                PrintingStringElse = PrintingStringElse + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***" + "\n";
                            }
                        }
                    }
                }

                // Remaining credit is the customer's stored credit minus what this slip uses. A
                // stored 20.00 with 5.00 used prints "You have credit $15.00"; a stored value of
                // zero or less prints nothing.
                creditBalance = System.Convert.ToDecimal(customer.Credit);

                if (creditBalance > 0)
                {
                    txtBalance = creditBalance - slip.Credit;
                    string recv = txtBalance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                    PrintingStringElse = PrintingStringElse + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + " ** You have credit $" + recv + ".\n";
                }

                //conditions
                if (GlobalModules.Common.SettingInfo.PrtAltCondition == "1")
                {
                    // PrtAltCondition "1" adds ConditionMsg1, right-aligned, to both footers. The
                    // same setting preselects the alteration message in the edit dialog later.
                    PrintingStringElse = PrintingStringElse + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + GlobalModules.Common.SettingInfo.ConditionMsg1 + "\n";
                    PrintingStringTop = PrintingStringTop + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + GlobalModules.Common.SettingInfo.ConditionMsg1 + "\n";
                }

                //delivery
                string strDelivery = "";
                // Delivery applies when the stored customer flag is the text "True" or the
                // delivery toggle is on. strDelivery keeps this block and is reused below for the
                // SHIRT and BOX markers, where its current contents can print again.
                if (customer.Delivery == "True" || btnDelivery.IsChecked == true)
                {
                    strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                    PrintingStringElse = PrintingStringElse + strDelivery;
                    PrintingStringTop = PrintingStringTop + strDelivery;
                }
                // Picked-up slips print the original drop time and the pickup time on both copies
                // instead of a ready date.
                if (slip.PickupDate.ToShortDateString() != "1/1/0001")
                {
                    PrintingStringElse = PrintingStringElse + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Picked Up ***" + "\n";
                    PrintingStringTop = PrintingStringTop + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Picked Up ***" + "\n";
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                    PrintingStringTop = PrintingStringTop + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escClear + "Picked up: " + string.Format("{0:ddd}", slip.PickupDate).ToUpper() + " " + string.Format("{0:d}", slip.PickupDate) + " " + string.Format("{0:T}", slip.PickupDate) + "\n";
                    PrintingStringTop = PrintingStringTop + RawPrinterHelper.escClear + "Picked up: " + string.Format("{0:ddd}", slip.PickupDate).ToUpper() + " " + string.Format("{0:d}", slip.PickupDate) + " " + string.Format("{0:T}", slip.PickupDate) + "\n";
                }
                else
                {
                    // Unpicked slips print a ready date only for InvoiceType 1 and 2. The first
                    // three characters use the barcode-number style and the rest large characters.
                    // Other types print no ready date.
                    if (GlobalModules.Common.SettingInfo.InvoiceType == 1)
                    {
                        string pickupDate = getPickupDateElite();

                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                        PrintingStringTop = PrintingStringTop + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";

                        if (GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("BRIGHTWAY LAUNDRY"))
                        {
                            // For this name match, the store text wraps the first three characters
                            // in reverse print and height commands. The customer text leaves out
                            // escBarcodeNo before them.
                            PrintingStringElse = PrintingStringElse + RawPrinterHelper.escReversePrint + RawPrinterHelper.escBarcodeNoHeight + " " + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBarcodeNoHeight + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escReversePrintOff + pickupDate.Substring(3) + "\n";
                            PrintingStringTop = PrintingStringTop + RawPrinterHelper.escReversePrint + RawPrinterHelper.escBarcodeNoHeight + " " + pickupDate.Substring(0, 3) + RawPrinterHelper.escBarcodeNoHeight + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escReversePrintOff + pickupDate.Substring(3) + "\n";
                        }
                        else
                        {
                            PrintingStringElse = PrintingStringElse + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                            PrintingStringTop = PrintingStringTop + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                        }
                    }
                    else if (GlobalModules.Common.SettingInfo.InvoiceType == 2)
                    {
                        string pickupDate = getPickupDateElite();
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";

                        PrintingStringTop = PrintingStringTop + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                        PrintingStringTop = PrintingStringTop + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                    }



                    // Edit mode also shows the original drop time on both copies.
                    if (Page_boEditMode)
                    {
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                        PrintingStringTop = PrintingStringTop + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                    }
                }

                // Same-day service, a non-empty invoice memo and a non-empty customer invoice note
                // each add a centered, large-character line to both copies.
                if (boSameDayService)
                {
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                    PrintingStringTop = PrintingStringTop + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }
                if (strInvoiceMemo != "")
                {
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                    PrintingStringTop = PrintingStringTop + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }
                if (customer.InvoiceNote != "")
                {
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                    PrintingStringTop = PrintingStringTop + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }

                string PrintingStringBusinessHours = "";

                // The customer footer is fixed here. PriceAtInvoice 1 copies the price-free text;
                // any other value copies the full store text so far. Anything appended to
                // PrintingStringElse after this point appears only on the store receipt.
                if (GlobalModules.Common.Options.PriceAtInvoice == 1)
                {
                    PrintingStringBusinessHours = PrintingStringTop;
                }
                else
                {
                    PrintingStringBusinessHours = PrintingStringElse;

                }


                if (GlobalModules.Common.Options.PrintBusinessHours == 1)
                {
                    if (this.Page_BusinessHour1.Length > 5)
                    {
                        if (GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("BRIGHTWAY LAUNDRY"))
                        {
                            PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + "Have a Nice day !" + "\n";
                        }

                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + "---- BUSINESS HOURS ----" + "\n";
                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + this.Page_BusinessHour1 + "\n";
                    }
                    if (this.Page_BusinessHour2.Length > 5)
                    {
                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + this.Page_BusinessHour2 + "\n";
                    }
                    if (this.Page_BusinessHour3.Length > 5)
                    {
                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + this.Page_BusinessHour3 + "\n";
                    }
                    if (this.Page_BusinessHour4.Length > 5)
                    {
                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + this.Page_BusinessHour4 + "\n";
                    }
                }
                else
                {

                    PrintingStringBusinessHours = PrintingStringBusinessHours + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }

                // A shirt-only order gets a large SHIRT marker on the store receipt, plus BOX*BOX
                // for box orders. That means shirt copies enabled, shirts present and no other
                // pieces. For example, 4 pieces that are all shirts qualify; 5 pieces with 4
                // shirts do not.
                if (GlobalModules.Common.Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs == 0)
                {
                    PrintingStringElse = PrintingStringElse + "\n";
                    if (Page_boBox)
                    {
                        // strDelivery is overwritten with the SHIRT marker. The shirt-slip section
                        // checks it for "SHIRT" before adding its own marker.
                        strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT\n";
                        PrintingStringElse = PrintingStringElse + strDelivery;
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
                        PrintingStringElse = PrintingStringElse + "\n\n";
                    }
                    else
                    {
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        PrintingStringElse = PrintingStringElse + "\n";
                    }
                }
                else
                {
                    // Other box orders get BOX*BOX on the store receipt. One business-name match
                    // also adds it to the customer receipt.
                    if (Page_boBox)
                    {
                        PrintingStringElse = PrintingStringElse + "\n";
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
                        PrintingStringElse = PrintingStringElse + "\n\n";

                        if (MainModule.Common.BusinessInfo.BusinessName.ToString().ToUpper().Contains("MORNING PRESS"))
                        {
                            PrintingStringBusinessHours = PrintingStringBusinessHours + "\n";
                            PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
                            PrintingStringBusinessHours = PrintingStringBusinessHours + "\n\n";
                        }
                    }
                }

                // Household-only orders get a HOUSEHOLD marker on the store receipt. Mixed orders
                // get separate household slips near the end instead.
                if (GlobalModules.Common.Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs == 0)
                {
                    PrintingStringElse = PrintingStringElse + "\n";
                    PrintingStringElse = PrintingStringElse + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    PrintingStringElse = PrintingStringElse + "\n";
                }

                // End lines count only if longer than three characters, and each needs the one
                // before it, so a short Endline1 suppresses Endline2 and Endline3. The customer
                // receipt always gets them; the store receipt skips them for one business-name
                // match.
                if (GlobalModules.Common.Options.Endline1 != "" && GlobalModules.Common.Options.Endline1.Length > 3)
                {
                    PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline1 + "\n";
                    if (!GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("CRESTVIEW ALTERATIONS"))
                    {
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + GlobalModules.Common.Options.Endline1 + "\n";
                    }

                    if (GlobalModules.Common.Options.Endline2 != "" && GlobalModules.Common.Options.Endline2.Length > 3)
                    {
                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline2 + "\n";
                        if (!GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("CRESTVIEW ALTERATIONS"))
                        {
                            PrintingStringElse = PrintingStringElse + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline2 + "\n";
                        }

                        if (GlobalModules.Common.Options.Endline3 != "" && GlobalModules.Common.Options.Endline3.Length > 3)
                        {
                            PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline3 + "\n";
                            if (!GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("CRESTVIEW ALTERATIONS"))
                            {
                                PrintingStringElse = PrintingStringElse + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline3 + "\n";
                            }
                        }
                    }
                }
                else
                {
                    // Without end lines, the receipts carry copy labels instead: "Customer Copy"
                    // and "Store Copy". One business-name match also gets a longer fixed notice
                    // and, when IntCom2 is 0, a new-customer greeting.
                    if (GlobalModules.Common.BusinessInfo.BusinessName.ToUpper().Contains("BRIGHTWAY LAUNDRY"))
                    {
                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "\n" + "In Accordance With New Jersey State \nLaw. All Household Items Will Be Levied\nBy New Jersey State Sales Tax\n" + "\n";

                        if (customer.IntCom2 == 0)
                        {
                            PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "WELCOME NEW CUSTOMER" + "\n" + "\n";
                        }

                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "---- Thank you for your business. ----\n";
                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "Customer Copy\n";

                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "Store Copy\n";
                    }
                    else
                    {
                        PrintingStringBusinessHours = PrintingStringBusinessHours + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        PrintingStringBusinessHours = PrintingStringBusinessHours + "Customer Copy\n";
                        PrintingStringElse = PrintingStringElse + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "Store Copy\n";
                    }

                }

                // The configured blank lines feed paper before the cut. An invoice printer whose
                // name contains the brand text checked here gets six more lines and escCut; other
                // printers get escCutPaperAfterFeed.
                for (int i = 0; i < MainModule.Common.Options.EndBlankLinesForCustomer; i++)
                    PrintingStringBusinessHours += "\n";

                if (MainModule.Common.localSettingInfo.InvoicePrinterName.ToUpper().Contains("JOLIMARK"))
                {
                    PrintingStringBusinessHours += "\n\n\n\n\n\n";
                    PrintingStringBusinessHours += RawPrinterHelper.escCut;
                    PrintingStringBusinessHours = PrintingStringBusinessHours == null ? "" : PrintingStringBusinessHours;
                }
                else
                {
                    PrintingStringBusinessHours += RawPrinterHelper.escCutPaperAfterFeed;
                }

                // The store receipt follows the same pattern with its own blank-line count and
                // four extra lines for that printer. A newline follows the cut command in both
                // cases.
                for (int i = 0; i < MainModule.Common.Options.EndBlankLinesForStore; i++)
                    PrintingStringElse += "\n";

                if (MainModule.Common.localSettingInfo.InvoicePrinterName.ToUpper().Contains("JOLIMARK"))
                {
                    PrintingStringElse += "\n\n\n\n";
                    PrintingStringElse += RawPrinterHelper.escCut;
                    PrintingStringElse += "\n";
                }
                else
                {
                    PrintingStringElse += RawPrinterHelper.escCutPaperAfterFeed;
                    PrintingStringElse += "\n";
                }


                txtStringFirstBarode = "";
                txtStringSecondBarcode = "";

                // PriceAtInvoice 1 or 11 gives the customer receipt body variant 1. Only value 1
                // also chose the price-free footer above, so 11 pairs variant 1 with the full
                // footer.
                if (GlobalModules.Common.Options.PriceAtInvoice == 1 || GlobalModules.Common.Options.PriceAtInvoice == 11)
                {
                    txtStringSecondBarcode = PrintingString + "\n" + PrintingString2 + "\n" + PrintingStringBusinessHours;
                }
                else
                {
                    txtStringSecondBarcode = PrintingString + "\n" + PrintingString1 + "\n" + PrintingStringBusinessHours;
                }

                // The store receipt always joins the header, body variant 0 and the store footer.
                txtStringFirstBarode = PrintingString + "\n" + PrintingString1 + "\n" + PrintingStringElse;

                // Unlike the test above, this check reads PrinterName and matches
                // case-sensitively.
                if (PrinterName.Contains("Jolimark"))
                {
                    txtStringSecondBarcode = txtStringSecondBarcode == null ? "" : txtStringSecondBarcode;
                    txtStringFirstBarode = txtStringFirstBarode == null ? "" : txtStringFirstBarode;
                }


                // These are the defaults for non-edit runs: no edit copies, the alteration message
                // on, and WhatCopies 2. EditedNoDCTag and EditedNoShirtTag are not reset here, so
                // outside edit mode they keep their earlier values.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;
                int WhatCopies = 2;
                if (Page_boEditMode)
                {
                    // The dialog is prefilled with the dry-clean tag count (total minus shirts),
                    // the shirt tag count and the alteration setting.
                    dlgHowManyCopies oFrmPrintCopies = new dlgHowManyCopies();
                    oFrmPrintCopies.EditMode = true;
                    oFrmPrintCopies.NoDCTag = System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    oFrmPrintCopies.NoShirtTag = Page_intShirtPcs;


                    if (GlobalModules.Common.SettingInfo.PrtAltCondition == "1")
                    {
                        oFrmPrintCopies.AlterationMessage = 1;
                    }
                    else
                    {
                        oFrmPrintCopies.AlterationMessage = 0;
                    }

                    oFrmPrintCopies.ShowDialog();
                    // OK copies the chosen counts back into the fields. Cancel stops before
                    // anything is saved or printed, and returns to history on a reprint. Any other
                    // result falls through with the defaults.
                    if (oFrmPrintCopies.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = oFrmPrintCopies.TotalCopies;
                        PrintAlterPriceMessage = oFrmPrintCopies.AlterationMessage;
                        EditedNoDCTag = oFrmPrintCopies.NoDCTag;
                        EditedNoShirtTag = oFrmPrintCopies.NoShirtTag;
                        WhatCopies = oFrmPrintCopies.WhatCopies;
                    }
                    else if (oFrmPrintCopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        if (Page_boReprint)
                        {
                            returnToHistory();
                        }

                        return;
                    }

                }
                // The invoice number is fetched only after the dialog, so a cancelled edit never
                // calls getInvoiceNo. Both finished receipts then get the number. The shared
                // header still holds the token and is handled separately by each slip section.
                Page_invoiceNo = getInvoiceNo();
                txtStringFirstBarode = txtStringFirstBarode.Replace("%$%$%$", this.Page_invoiceNo.ToString());
                txtStringSecondBarcode = txtStringSecondBarcode.Replace("%$%$%$", this.Page_invoiceNo.ToString());


                // A reprint saves nothing. It sends EditCopies copies: WhatCopies 1 is the
                // customer receipt and 2 the store receipt. With 3, no receipt prints here and the
                // run continues into the shirt-slip section.
                if (Page_boReprint)
                {
                    // With no copies and no tags there is nothing to reprint, so control returns
                    // to history at once.
                    if (EditCopies == 0 && EditedNoDCTag + EditedNoShirtTag == 0)
                    {
                        returnToHistory();
                        return;
                    }

                    for (int i = 0; i < EditCopies; i++)
                    {
                        if (WhatCopies == 1)
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringSecondBarcode);
                        }
                        else if (WhatCopies == 2)
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringFirstBarode);
                        }
                    }

                    // Tags print through Print_Star700Tag only when a tag printer is configured,
                    // the no-tag toggle is off and the tag counts add up to more than zero.
                    if (GlobalModules.Common.SettingInfo.TagPrinterOption != "0" && (btnNoTag.IsChecked == false && (EditedNoDCTag + EditedNoShirtTag) > 0))
                    {
                        Print_Star700Tag();
                    }

                    if (WhatCopies != 3)
                    {
                        returnToHistory();
                        return;
                    }

                }
                else if (Page_boEditMode)
                {
                    // The drop date is kept or reset according to EditedDateOption. Then
                    // updateOLDInvoice runs before saveNEWInvoice. Both run even with zero copies
                    // chosen; that case returns right after saving and skips every slip.
                    if (GlobalModules.Common.Options.EditedDateOption == 1 && Page_boEditMode)
                    {
                        slip.DropDate = this.Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = System.DateTime.Now;
                    }


                    updateOLDInvoice();
                    saveNEWInvoice();

                    if (EditCopies == 0)
                    {
                        return;
                    }

                    // One copy follows WhatCopies. Two copies print the customer receipt, then the
                    // store receipt. Three print the customer receipt, then the store receipt
                    // twice. A count above three prints no receipt here.
                    if (EditCopies == 1)
                    {

                        if (WhatCopies == 1)
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringSecondBarcode);
                        }
                        else if (WhatCopies == 2)
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringFirstBarode);
                        }

                    }
                    else if (EditCopies > 1)
                    {
                        if (EditCopies == 2)
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringSecondBarcode);
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringFirstBarode);
                        }
                        else if (EditCopies == 3)
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringSecondBarcode);

                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringFirstBarode);

                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringFirstBarode);
                        }
                    }
                }
                else if (Page_boHoldMode)
                {
                    // Hold mode saves with the same two calls and prints only store receipts,
                    // NoOfDropCopies times.
                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int i = 0; i < MainModule.Common.Options.NoOfDropCopies; i++)
                    {
                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringFirstBarode);
                    }
                }
                else if (Page_boQuickMode)
                {
                    // Quick mode saves the same way and prints only store receipts,
                    // NoOfQuickEditCopies times.
                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int i = 0; i < MainModule.Common.Options.NoOfQuickEditCopies; i++)
                    {
                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringFirstBarode);
                    }
                }
                else
                {
                    // A new drop calls saveInvoice before the copy loop.
                    saveInvoice();

                    int intI = 0;
                    // Copy 0 is the customer receipt and every later copy is a store receipt.
                    // Starting the counter at 1 skips the customer copy. With NoOfDropCopies 3
                    // this gives customer, store, store; with the one-copy flag and PrintOneOption
                    // 1, it gives store, store.
                    if (Page_OneCopyFlag && MainModule.Common.Options.PrintOneOption == 1)
                        intI = 1;
                    else
                        intI = 0;

                    // Delivery customers use NoOfDeliveryCopies when it is positive. Only the
                    // stored customer flag counts here, not the delivery toggle.
                    int intPrintCopy = MainModule.Common.Options.NoOfDropCopies;
                    if (MainModule.Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True") intPrintCopy = MainModule.Common.Options.NoOfDeliveryCopies;

                    bool boCloseOrDrycleaning;

                    // boCloseOrDrycleaning is true when every piece is laundry (total minus
                    // laundry equals 0). For one business-name match with single shirt copies,
                    // shirt items and shirts present, that case cuts the run to one copy.
                    if (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_LaundryPcs == 0)
                        boCloseOrDrycleaning = true;
                    else
                        boCloseOrDrycleaning = false;

                    if (BusinessInfo.BusinessName.ToUpper().Contains("DORDETEC") && MainModule.Common.Options.NoOfShirtCopies == 1 && MainModule.Common.Options.ShirtInvoiceItems == 0 && this.Page_ShirtPcs > 0)
                    {
                        if (boCloseOrDrycleaning)
                            intPrintCopy = 1;
                    }

                    // A count label of "0" prints no copies here and also skips the shirt, box and
                    // household slips below.
                    if (lblCount.Content.ToString() == "0")
                        intPrintCopy = 0;
                    while (intI < intPrintCopy)
                    {
                        if (intI == 0)
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringSecondBarcode);
                        }
                        else
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtStringFirstBarode);
                        }

                        intI++;
                    }
                }

                // These count the pieces outside each group: intShirtBody is the non-shirt pieces
                // and intDryBody the non-laundry pieces. With 10 pieces, 4 shirts and 6 laundry,
                // they are 6 and 4.
                int intShirtBody = System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                int intDryBody = System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_LaundryPcs;


                //Print Shirt slip
                if (lblCount.Content.ToString() != "0")
                {
                    // Shirt or box slips are considered in three cases. One is single shirt copies
                    // with shirts present, or laundry for ShirtInvoiceItems 1. Another is
                    // NoOfShirtCopies 9 with those pieces plus pieces outside the group. The last
                    // is any box copies configured.
                    if ((GlobalModules.Common.Options.NoOfShirtCopies == 1 && GlobalModules.Common.Options.ShirtInvoiceItems == 0 && this.Page_ShirtPcs > 0) || (GlobalModules.Common.Options.NoOfShirtCopies == 1 && GlobalModules.Common.Options.ShirtInvoiceItems == 1 && this.Page_LaundryPcs > 0) || ((GlobalModules.Common.Options.NoOfShirtCopies == 9 && GlobalModules.Common.Options.ShirtInvoiceItems == 0 && this.Page_ShirtPcs > 0 && intShirtBody > 0) || ((GlobalModules.Common.Options.NoOfShirtCopies == 9 && GlobalModules.Common.Options.ShirtInvoiceItems == 1 && this.Page_LaundryPcs > 0 && intDryBody > 0)) || GlobalModules.Common.Options.NoOfBoxCopies > 0))
                    {
                        // NoOfShirtCopies 9 skips the slip when every piece is laundry. Shirt
                        // slips also need shirt copies set and Page_intShirtPcs positive, even
                        // when laundry items are selected.
                        if (GlobalModules.Common.Options.NoOfShirtCopies != 9 || intDryBody != 0)
                        {
                            if ((GlobalModules.Common.Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0))
                            {
                                // The slip count is one for NoOfShirtCopies 9, EditCopies in edit
                                // mode, and NoOfShirtCopies otherwise.
                                int intMax = 1;
                                if (GlobalModules.Common.Options.NoOfShirtCopies == 9)
                                    intMax = 1;
                                else if (Page_boEditMode)
                                    intMax = this.EditCopies;
                                else
                                    intMax = MainModule.Common.Options.NoOfShirtCopies;

                                for (int intShirt = 0; intShirt < intMax; intShirt++)
                                {
                                    // The header token is replaced in place. Later iterations and
                                    // sections find no token and leave the text unchanged.
                                    PrintingString = PrintingString.Replace("%$%$%$", this.Page_invoiceNo.ToString());

                                    if (GlobalModules.Common.SettingInfo.InvoiceType == 1)
                                    {
                                        // For InvoiceType 1 with PrintPhoneInShirtInv 0 or 2, the
                                        // phone is removed from the shared header. With
                                        // BigLetterForDropDate 0, the 26 characters from "Phone
                                        // No. :" become 26 spaces, keeping the text length; with
                                        // 1, 49 characters are deleted. A position of 0 counts as
                                        // not found. The change carries into the box and household
                                        // slips.
                                        if ((MainModule.Common.Options.PrintPhoneInShirtInv == 0) || (MainModule.Common.Options.PrintPhoneInShirtInv == 2))
                                        {
                                            int intPos = PrintingString.IndexOf("Phone No. :");
                                            if (intPos > 0)
                                            { 
                                                if (GlobalModules.Common.Options.BigLetterForDropDate == 0)
                                                {
                                                    PrintingString = PrintingString.Remove(intPos, 26);
                                                    PrintingString = PrintingString.Insert(intPos, "".PadLeft(26));
                                                }
                                                else if (GlobalModules.Common.Options.BigLetterForDropDate == 1)
                                                {
                                                    PrintingString = PrintingString.Remove(intPos, 49); 
                                                }
                                            }
                                        }
                                    }

                                    string PrintingStringShirt = "";
                                    string PrintingStringShirtElse = "";
                                    // ShirtInvoiceItems 0 prints the shirt body and shirt counts;
                                    // 1 prints the laundry body and counts, in the same "(D:n,
                                    // S:n)" or "(D:n, L:n)" form as the receipt. Any other value
                                    // leaves both empty.
                                    if (GlobalModules.Common.Options.ShirtInvoiceItems == 0)
                                    {
                                        PrintingStringShirt = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString42Columns();
                                        PrintingStringShirt = PrintingStringShirt + "------------------------------------------";
                                        PrintingStringShirtElse = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString() + RawPrinterHelper.escBigCharOn + "(D:" + (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) + ", S:" + Page_intShirtPcs +")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                                    }
                                    else if (GlobalModules.Common.Options.ShirtInvoiceItems == 1)
                                    {
                                        PrintingStringShirt = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getLaundryBodyString();
                                        PrintingStringShirt = PrintingStringShirt + "------------------------------------------";
                                        PrintingStringShirtElse = RawPrinterHelper.escBarcodeNo01 + Page_intLaundryPcs.ToString() + RawPrinterHelper.escBigCharOn + "(D:" + (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intLaundryPcs) + ", L:" + Page_intLaundryPcs + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                                    }
                                    PrintingStringShirtElse = PrintingStringShirtElse + "\n";
                                    PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escClear + "------------------------------------------";
                                    PrintingStringShirtElse = PrintingStringShirtElse + "\n\n";

                                    // Box orders append strDelivery, which may still hold the
                                    // delivery block or the SHIRT marker set above. A SHIRT marker
                                    // is added only if one is not already there; LAUNDRY is
                                    // appended without that check.
                                    if (Page_boBox)
                                    {
                                        if (GlobalModules.Common.Options.ShirtInvoiceItems == 0)
                                        {
                                            if (!strDelivery.Contains("SHIRT"))
                                            {
                                                strDelivery = strDelivery + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                                strDelivery = strDelivery + "\n";
                                            }
                                        }
                                        else if (GlobalModules.Common.Options.ShirtInvoiceItems == 1)
                                        {
                                            strDelivery = strDelivery + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "LAUNDRY";
                                            strDelivery = strDelivery + "\n";
                                        }

                                        PrintingStringShirtElse = PrintingStringShirtElse + strDelivery;
                                        PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
                                        PrintingStringShirtElse = PrintingStringShirtElse + "\n\n";
                                    }
                                    else
                                    {
                                        if (GlobalModules.Common.Options.ShirtInvoiceItems == 0)
                                        {
                                            PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                            PrintingStringShirtElse = PrintingStringShirtElse + "\n";
                                        }
                                        else if (GlobalModules.Common.Options.ShirtInvoiceItems == 1)
                                        {
                                            PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "LAUNDRY";
                                            PrintingStringShirtElse = PrintingStringShirtElse + "\n";
                                        }
                                    }

                                    //delivery
                                    if (customer.Delivery == "True" || btnDelivery.IsChecked == true)
                                    {
                                        // The slip repeats the delivery block, here in double
                                        // width.
                                        string txtRowDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                                        PrintingStringShirtElse = PrintingStringShirtElse + txtRowDelivery;
                                    }


                                    if (GlobalModules.Common.SettingInfo.InvoiceType == 1)
                                    {
                                        // Both InvoiceType branches print the same ready block on
                                        // shirt slips.
                                        string pickupDate = getPickupDateElite();
                                        PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                        PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escBigCharOn + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n\n";
                                    }
                                    else
                                    {
                                        string pickupDate = getPickupDateElite();
                                        PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                        PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escBigCharOn + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n\n";
                                    }

                                    // Slip end lines only need to be non-empty; the receipts' rule
                                    // of more than three characters does not apply here.
                                    if (GlobalModules.Common.Options.Endline1 != "")
                                    {
                                        PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + GlobalModules.Common.Options.Endline1 + "\n";

                                        if (GlobalModules.Common.Options.Endline2 != "")
                                        {
                                            PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline2 + "\n";

                                            if (GlobalModules.Common.Options.Endline3 != "")
                                            {
                                                PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline3 + "\n";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escCenter + "Thank you very much.\n";
                                    }

                                    // PrintWithDrycleaning 1 adds "With Drycleaning" when the
                                    // order has both shirts and other pieces.
                                    if (MainModule.Common.Options.PrintWithDrycleaning == 1)
                                    {
                                        if ((Page_intShirtPcs > 0) && (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs > 0))
                                        {
                                            PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nWith Drycleaning\n";
                                        }

                                    }

                                    PrintingStringShirtElse = PrintingStringShirtElse + RawPrinterHelper.escCutPaperAfterFeed;

                                    PrintingStringShirtElse = PrintingStringShirtElse + "\n";

                                    string txtBarcodeString = PrintingString + "\n" + PrintingStringShirt + "\n" + PrintingStringShirtElse + "\n";

                                    // A reprint with WhatCopies 3 prints the slip (EditCopies
                                    // times in edit mode, once otherwise) and returns. Box,
                                    // household and rack slips are then skipped.
                                    if (Page_boReprint && WhatCopies == 3)
                                    {
                                        if (Page_boEditMode)
                                        {
                                            for (int i = 0; i < EditCopies; i++)
                                            {
                                                MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtBarcodeString);
                                            }
                                        }
                                        else
                                        {
                                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtBarcodeString);
                                        }

                                        returnToHistory();
                                        return;
                                    }

                                    // In edit mode the slip prints for one copy with WhatCopies 3,
                                    // or for two or three copies. Edit runs with one copy and
                                    // another WhatCopies, or with more than three copies, print no
                                    // slip. A run outside edit mode reaching this point prints it
                                    // once per iteration.
                                    if (EditCopies == 1 && WhatCopies == 3)
                                    {
                                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtBarcodeString);
                                    }
                                    else if (EditCopies == 2)
                                    {
                                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtBarcodeString);
                                    }
                                    else if (EditCopies == 3)
                                    {
                                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtBarcodeString);
                                    }
                                    else if (!Page_boEditMode)
                                    {
                                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtBarcodeString);
                                    }
                                }

                            }
                        }

                        // Box slips need exactly one box copy configured and a box order. The loop
                        // then runs once and stops early when every piece is a box piece.
                        if ((GlobalModules.Common.Options.NoOfBoxCopies == 1) && (Page_boBox))
                        {
                            PrintingString = PrintingString.Replace("%$%$%$", this.Page_invoiceNo.ToString());
                            for (int intBox = 0; intBox < GlobalModules.Common.Options.NoOfBoxCopies; intBox++)
                            {
                                if (Page_intBoxPcs == System.Convert.ToInt16(lblTotalPcs.Content.ToString()))
                                {
                                    break;
                                }

                                if (MainModule.Common.SettingInfo.InvoiceType == 1)
                                {
                                    // Phone blanking here uses the 26-space form for InvoiceType 1
                                    // whatever PrintPhoneInShirtInv is. If the shirt section
                                    // already blanked it, the label is gone and nothing changes.
                                    int intPos = PrintingString.IndexOf("Phone No. :");
                                    if (intPos > 0)
                                    {
                                        PrintingString = PrintingString.Remove(intPos, 26);
                                        PrintingString = PrintingString.Insert(intPos, "".PadLeft(26));
                                    }
                                }

                                
                                // The box body comes from getShirtBoxBodyString with a box-piece
                                // count. The SHIRT and BOX*BOX markers, ready date and end lines
                                // follow the shirt-slip pattern.
                                string PrintingStringBox = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBoxBodyString();
                                PrintingStringBox = PrintingStringBox + "------------------------------------------";
                                string PrintingStringBoxElse = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                                PrintingStringBoxElse = PrintingStringBoxElse + "\n";
                                PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escClear + "------------------------------------------";
                                PrintingStringBoxElse = PrintingStringBoxElse + "\n\n";
                                if (Page_boBox)
                                {
                                    strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                    PrintingStringBoxElse = PrintingStringBoxElse + strDelivery;
                                    PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
                                    PrintingStringBoxElse = PrintingStringBoxElse + "\n\n";
                                }
                                else
                                {
                                    PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                    PrintingStringBoxElse = PrintingStringBoxElse + "\n";
                                }

                                if (GlobalModules.Common.SettingInfo.InvoiceType == 1)
                                {
                                    string pickupDate = getPickupDateElite();
                                    PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escBigCharOn + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                                }
                                else
                                {
                                    string pickupDate = getPickupDateElite();
                                    PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escBigCharOn + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                                    // Outside InvoiceType 1, one extra blank line follows the
                                    // ready date.
                                    PrintingStringBoxElse = PrintingStringBoxElse + "\n";
                                }

                                if (GlobalModules.Common.Options.Endline1 != "")
                                {
                                    PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + GlobalModules.Common.Options.Endline1 + "\n";
                                    if (GlobalModules.Common.Options.Endline2 != "")
                                    {
                                        PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline2 + "\n";
                                        if (GlobalModules.Common.Options.Endline3 != "")
                                        {
                                            PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline3 + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escCenter + "Thank you very much.\n";
                                }

                                if (MainModule.Common.Options.PrintWithDrycleaning == 1)
                                {
                                    if ((Page_intShirtPcs > 0) && (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs > 0))
                                    {
                                        PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nWith Drycleaning\n";
                                    }
                                }

                                PrintingStringBoxElse = PrintingStringBoxElse + RawPrinterHelper.escCutPaperAfterFeed;
                                PrintingStringBoxElse = PrintingStringBoxElse + "\n";

                                string txtBarcodeString = PrintingString + "\n" + PrintingStringBox + "\n" + PrintingStringBoxElse + "\n";

                                MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtBarcodeString);

                            }
                        }

                        // A reprint that reached this section returns here, so household and rack
                        // slips are not printed for it.
                        if (Page_boReprint)
                        {
                            returnToHistory();
                            return;
                        }
                    }
                }

                // Household slips print only for mixed orders, with household pieces and other
                // pieces both present, for example 3 household pieces out of 8. An all-household
                // order got the marker on the store receipt instead. NoOfHHCopies sets how many
                // slips print.
                if (lblCount.Content.ToString() != "0" && Page_intHHPcs > 0 && System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs > 0)
                {
                    PrintingString = PrintingString.Replace("%$%$%$", this.Page_invoiceNo.ToString());
                    for (int intHH = 0; intHH < GlobalModules.Common.Options.NoOfHHCopies; intHH++)
                    {
                        string PrintingStringHH = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString42Columns();
                        PrintingStringHH = PrintingStringHH + "------------------------------------------";
                        string PrintingStringHHElse = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";
                        PrintingStringHHElse = PrintingStringHHElse + "\n";
                        PrintingStringHHElse = PrintingStringHHElse + RawPrinterHelper.escClear + "------------------------------------------";
                        PrintingStringHHElse = PrintingStringHHElse + "\n\n";

                        PrintingStringHHElse = PrintingStringHHElse + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        PrintingStringHHElse = PrintingStringHHElse + "\n\n";

                        if (GlobalModules.Common.SettingInfo.InvoiceType == 1)
                        {
                            // Only InvoiceType 1 prints a ready date on household slips; other
                            // types get a blank line.
                            string pickupDate = getPickupDateElite();
                            PrintingStringHHElse = PrintingStringHHElse + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            PrintingStringHHElse = PrintingStringHHElse + RawPrinterHelper.escBigCharOn + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                        }
                        else
                        {
                            PrintingStringHHElse = PrintingStringHHElse + "\n";
                        }

                        if (GlobalModules.Common.Options.Endline1 != "")
                        {
                            PrintingStringHHElse = PrintingStringHHElse + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + GlobalModules.Common.Options.Endline1 + "\n";
                            if (GlobalModules.Common.Options.Endline2 != "")
                            {
                                PrintingStringHHElse = PrintingStringHHElse + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline2 + "\n";
                                if (GlobalModules.Common.Options.Endline3 != "")
                                {
                                    PrintingStringHHElse = PrintingStringHHElse + RawPrinterHelper.escCenter + GlobalModules.Common.Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            PrintingStringHHElse = PrintingStringHHElse + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }
                        PrintingStringHHElse = PrintingStringHHElse + RawPrinterHelper.escCutPaperAfterFeed;
                        PrintingStringHHElse = PrintingStringHHElse + "\n";

                        string txtBarcodeString = PrintingString + "\n" + PrintingStringHH + "\n" + PrintingStringHHElse + "\n";

                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, txtBarcodeString);
                    }
                }

                // A positive PrintRackSlip prints one rack slip with the invoice number, the name
                // and an empty "Rack No" line. The name always uses the comma form, even when the
                // first name is empty.
                if (MainModule.Common.Options.PrintRackSlip > 0)
                {
                    string Printing = RawPrinterHelper.escBigCharOn + " Inv No : " + Page_invoiceNo.ToString() + "\n\n";
                    Printing = Printing + "   Name : " + customer.LastName + ", " + customer.FirstName + "\n\n";

                    Printing = Printing + "Rack No : " + "\n\n";

                    Printing = Printing + RawPrinterHelper.escCutPaperAfterFeed;
                    Printing = Printing + "\n";
                    RawPrinterHelper.PrintString(PrinterName, Printing);
                }

            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is shown. Saves and prints
                // already done are not rolled back here.
                MessageBox.Show(ex.ToString());
            }
        }
    }


}
