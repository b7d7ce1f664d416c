/*
 * Builds and prints the drop-off receipts for this control as raw printer text: a header, a
 * customer copy, a store copy and, depending on options, shirt, box, household and rack tickets.
 * Print_T20Series assembles everything as strings of RawPrinterHelper escape sequences and text.
 * The invoice-number token "%$%$%$" is replaced only after getInvoiceNo runs. The invoice is saved
 * or updated before copies are sent, so a save failure stops printing. Which copies print, and how
 * many, depends on the page mode flags (edit, reprint, hold, quick, new drop), the
 * dlgHowManyCopies answer in edit mode, and the Common.Options counts. Any exception is caught and
 * shown in a message box, and copies already sent stay printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using Image = System.Drawing.Image;
using Brushes = System.Windows.Media.Brushes;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Builds every receipt variant from the page state (slip, customer, piece counters,
        /// labels) and the Common settings, then saves and prints according to the mode flags. The
        /// order is fixed: header, body, totals and footer strings first; then the edit-mode copy
        /// dialog; then the invoice number; then save and print; then the extra tickets. Reprint
        /// and edit paths return early, so later tickets print only on the paths that fall through.
        /// </summary>
        private void Print_T20Series()
        {
            try
            {
                // Called before anything reads slip, so the totals section below reads the slip
                // after this call has run.
                adjustAmount();

                DateTime col = DateTime.Now;
                string printInvoice = "";
                string companyAddress = "";
                // Chooses how the business name is laid out across the header lines. One exact
                // name gets a fixed two-line break. Names longer than 24 characters with no line
                // break are split on single spaces into two lines by word count. Every other case
                // uses the name unchanged.
                if (Common.BusinessInfo.BusinessName.ToUpper() == "CONTINENTAL DRY CLEANERS")
                {
                    companyAddress = "CONTINENTAL" + "\n" + "DRY CLEANERS";
                }
                else if (Common.BusinessInfo.BusinessName.Length > 24 &&
                         !Common.BusinessInfo.BusinessName.Contains("\n"))
                {
                    // Split(' ') counts an empty entry for each doubled space, so "A  B C" gives
                    // four words, not three. Word counts other than 3 to 6 fall back to the
                    // unsplit name.
                    string[] busNameArray = Common.BusinessInfo.BusinessName.Split(' ');
                    if (busNameArray.Length == 3)
                    {
                        companyAddress = busNameArray[0].Trim() + " " + busNameArray[1].Trim() + "\n" +
                                         busNameArray[2].Trim();
                    }
                    else if (busNameArray.Length == 4)
                    {
                        companyAddress = busNameArray[0].Trim() + " " + busNameArray[1].Trim() + "\n" +
                                         busNameArray[2].Trim() + " " + busNameArray[3].Trim();
                    }
                    else if (busNameArray.Length == 5)
                    {
                        // Count() here is the LINQ character count of each word. Example: words of
                        // 5, 6, 4 and 3 letters total 18, which is more than 16, so three words go
                        // on the first line and two on the second. With a total of 16 or less,
                        // four words stay on the first line and only the last word wraps.
                        if (busNameArray[0].Count() + busNameArray[1].Count() + busNameArray[2].Count() +
                            busNameArray[3].Count() > 16)
                        {
                            companyAddress = busNameArray[0].Trim() + " " + busNameArray[1].Trim() + " " +
                                             busNameArray[2].Trim() + "\n" + busNameArray[3].Trim() + " " +
                                             busNameArray[4].Trim();
                        }
                        else
                        {
                            companyAddress = busNameArray[0].Trim() + " " + busNameArray[1].Trim() + " " +
                                             busNameArray[2].Trim() + " " + busNameArray[3].Trim() + "\n" +
                                             busNameArray[4].Trim();
                        }
                    }
                    else if (busNameArray.Length == 6)
                    {
                        // Six words put the first three words on the first line and the remaining
                        // words on the second.
                        companyAddress = busNameArray[0].Trim() + " " + busNameArray[1].Trim() + " " +
                                         busNameArray[2].Trim() + "\n" + busNameArray[3].Trim() + " " +
                                         busNameArray[4].Trim() + busNameArray[5].Trim();
                    }
                    else
                    {
                        companyAddress = Common.BusinessInfo.BusinessName;
                    }
                }
                else if (Common.BusinessInfo.BusinessName.Length > 24 && Common.SettingInfo.InvoiceType == 20)
                {
                    companyAddress = Common.BusinessInfo.BusinessName;
                }
                else if (Common.BusinessInfo.BusinessName.Contains("\n"))
                {
                    companyAddress = Common.BusinessInfo.BusinessName;
                }
                else
                {
                    companyAddress = Common.BusinessInfo.BusinessName;
                }
                if (Common.BusinessInfo.BusinessName.ToUpper() == "CONTINENTAL DRY CLEANERS")
                {
                    // Header starts with escClear, centring and big characters for the name. The
                    // following lines switch big characters off or change emphasis as needed.
                    printInvoice = printInvoice + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                   Common.RawPrinterHelper.escBigCharOn + companyAddress + "\n";
                }
                else
                {
                    printInvoice = printInvoice + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                   Common.RawPrinterHelper.escBigCharOn + companyAddress + "\n";
                }
                // The test looks at the header text built so far, which at this point is the
                // formatted business name. It decides whether the phone is printed double-width
                // with an extra fixed location line, or in normal size.
                if (printInvoice.ToUpper().Contains("DART CLEANER"))
                {
                    printInvoice = printInvoice + Common.RawPrinterHelper.escDoubleWidth +
                                   Common.BusinessInfo.PhoneNo + "\n";
                    printInvoice = printInvoice + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn +
                                   Common.RawPrinterHelper.escCenter + "MAPLE GROVE PLAZA\n";
                }
                if (!printInvoice.ToUpper().Contains("DART CLEANER"))
                {
                    printInvoice = printInvoice + Common.RawPrinterHelper.escBigCharOff +
                                   Common.BusinessInfo.PhoneNo + "\n";
                }
                printInvoice = printInvoice + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn +
                               Common.BusinessInfo.Address + "\n";
                printInvoice = printInvoice + Common.RawPrinterHelper.escEmpOn +
                               Common.BusinessInfo.City + " " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode + "\n";
                // The drop date goes in the header only when BigLetterForDropDate is 0. When it is
                // 1, invoice type 1 prints it later in double height instead. {0:ddd} gives the
                // abbreviated day name, uppercased, followed by the culture's short date and long
                // time.
                if (Common.Options.BigLetterForDropDate == 0)
                {
                    // In edit mode with EditedDateOption 1 the original drop time is shown.
                    // Otherwise the current time is shown.
                    if (Common.Options.EditedDateOption == 1 && Page_boEditMode)
                    {
                        printInvoice = printInvoice + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime);
                    }
                    else
                    {
                        printInvoice = printInvoice + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);

                    }
                }
                printInvoice = printInvoice + "\n";
                printInvoice = printInvoice + "\n";


                // InvoiceType selects one of three header layouts (0, 1, 2). Other values add
                // nothing here and go straight to the body. The strings in each layout are built
                // the same way, and only their order and content differ.
                if (Common.SettingInfo.InvoiceType == 0)
                {
                    // Type 0 puts the pickup date in big characters at the top, followed by the
                    // literal "(Pick Up)".
                    var strReadyDate = getPickupDateElite();

                    printInvoice = printInvoice + Common.RawPrinterHelper.escLeft +
                                   Common.RawPrinterHelper.escBigCharOn + strReadyDate + Common.RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    printInvoice = printInvoice + "\n";
                    printInvoice = printInvoice + "\n";

                    // 인보이스 넘버 바코드
                    printInvoice = printInvoice + Common.RawPrinterHelper.escCenter;
                    
                    // 인보이스 넘버 바코드
                    if (Page_boEditMode)
                    {
                        // The readable number line is the token plus "E" in edit mode or "Q" in
                        // quick mode. The barcode below encodes only the token. Example: invoice
                        // 12345 in edit mode prints "12345E" above a barcode of 12345.
                        printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    printInvoice = printInvoice + "\n";
                    // The barcode block wraps the token between escBarcodeBegin and escBarcodeEnd
                    // after setting escBarcodeHeight. It ends with escClear so that later text
                    // starts from reset formatting.
                    printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeHeight +
                                   Common.RawPrinterHelper.escBarcodeBegin + "%$%$%$" +
                                   Common.RawPrinterHelper.escBarcodeEnd + Common.RawPrinterHelper.escClear;
                    printInvoice = printInvoice + "\n";

                    // The customer label content is uppercased for type 0. Type 2 instead passes
                    // it through GlobalModules.UppercaseWords.
                    printInvoice = printInvoice + " " +
                        Common.RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    printInvoice = printInvoice + "\n";
                    // Type 0 always prints the full phone number, whatever PhoneNoShow is set to.
                    printInvoice = printInvoice + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight +
                                   "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" +
                                   customer.PhoneLast;

                }
                else if (Common.SettingInfo.InvoiceType == 1)
                {
                    // Type 1 has two orders. Most businesses print name, phone, optional drop
                    // date, optional ready day, then the barcode. For the one matched name, the
                    // barcode comes first, followed by name and phone.
                    if (!Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                    {
                        // strBlankSpace is a left indent that also shrinks the width used to
                        // right-align the employee name below.
                        printInvoice = printInvoice + Common.RawPrinterHelper.escLeft + strBlankSpace +
                                       Common.RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString();
                        printInvoice = printInvoice + "\n";

                        // An employee name of "OWNER" in any letter case prints as "Manager".
                        // PrintEmployeeID 0 blanks the name, but the padding is still added.
                        string strEmployeeName = getEmployeeName();
                        if (strEmployeeName.ToUpper() == "OWNER")
                            strEmployeeName = "Manager";
                        if (Common.Options.PrintEmployeeID == 0)
                            strEmployeeName = "";

                        // PhoneNoShow 0 masks everything except the last part of the number. A
                        // value of 1 prints it in full. Any other value prints no phone line for
                        // this layout.
                        if (Common.Options.PhoneNoShow == 0)
                        {
                            // PadLeft(20 - strBlankSpace.Length) right-aligns the employee name in
                            // what is left of a 20-character field. Example: a 2-character indent
                            // pads "Manager" to 18 characters. An indent longer than 20 characters
                            // gives a negative width, which throws and lands in the catch below.
                            printInvoice = printInvoice + Common.RawPrinterHelper.escClear +
                                           Common.RawPrinterHelper.escDoubleHeight + strBlankSpace +
                                           "Phone No. : (***) *** -" + customer.PhoneLast +
                                           Common.RawPrinterHelper.escBigCharOff +
                                           strEmployeeName.PadLeft(20 - strBlankSpace.Length) + "\n";
                        }
                        else if (Common.Options.PhoneNoShow == 1)
                        {
                            if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                            {
                                printInvoice = printInvoice + Common.RawPrinterHelper.escClear +
                                               Common.RawPrinterHelper.escBigCharOn +
                                               strBlankSpace + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast +
                                               Common.RawPrinterHelper.escBigCharOff +
                                               strEmployeeName.PadLeft(20 - strBlankSpace.Length) + "\n";
                            }
                            else
                            {
                                // The full number is printed as "(area) mid-last" in double
                                // height, with the employee name right-aligned after it.
                                printInvoice = printInvoice + Common.RawPrinterHelper.escClear +
                                               Common.RawPrinterHelper.escDoubleHeight + strBlankSpace +
                                               "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast +
                                               Common.RawPrinterHelper.escBigCharOff +
                                               strEmployeeName.PadLeft(20 - strBlankSpace.Length) + "\n";
                            }
                        }
                        // The big drop date always uses the current time, including in edit mode.
                        // The header date above honours EditedDateOption.
                        if (Common.Options.BigLetterForDropDate == 1)
                        {
                            printInvoice = printInvoice + Common.RawPrinterHelper.escClear +
                                           Common.RawPrinterHelper.escDoubleHeight + strBlankSpace + "Drop : " +
                                           string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) + "\n";
                        }

                        var strReadyDate = getPickupDateElite();
                        // PrintTopReady prints the first three characters of the pickup date,
                        // right-aligned in escBarcodeNo01 style. Substring(0, 3) throws if
                        // getPickupDateElite returns fewer than three characters.
                        if (Common.Options.PrintTopReady == 1)
                        {
                            printInvoice = printInvoice + Common.RawPrinterHelper.escClear +
                                           Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escRight + strReadyDate.Substring(0, 3).ToUpper();
                            printInvoice = printInvoice + "\n";

                        }
                        printInvoice = printInvoice + Common.RawPrinterHelper.escCenter;
                        
                        if (Page_boEditMode)
                        {
                            printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                        }
                        else if (Page_boQuickMode)
                        {
                            printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                        }
                        else
                        {
                            printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                        }
                        printInvoice = printInvoice + "\n";
                        printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeHeight +
                                       Common.RawPrinterHelper.escBarcodeBegin + "%$%$%$" +
                                       Common.RawPrinterHelper.escBarcodeEnd + Common.RawPrinterHelper.escClear;
                    }
                    else
                    {
                        // Dart type invoice
                        printInvoice = printInvoice + Common.RawPrinterHelper.escCenter;
                        if (Page_boEditMode)
                        {
                            printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                        }
                        else if (Page_boQuickMode)
                        {
                            printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                        }
                        else
                        {
                            printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                        }
                        printInvoice = printInvoice + "\n";
                        printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeHeight +
                                       Common.RawPrinterHelper.escBarcodeBegin + "%$%$%$" +
                                       Common.RawPrinterHelper.escBarcodeEnd + Common.RawPrinterHelper.escClear;
                        printInvoice = printInvoice + Common.RawPrinterHelper.escLeft +
                                       Common.RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString();
                        printInvoice = printInvoice + "\n";

                        // The employee rule (OWNER becomes Manager, PrintEmployeeID 0 blanks it)
                        // is repeated here. The phone always prints in full in big characters,
                        // whatever PhoneNoShow is set to.
                        string strEmployeeName = getEmployeeName();
                        if (strEmployeeName.ToUpper() == "OWNER")
                            strEmployeeName = "Manager";
                        if (Common.Options.PrintEmployeeID == 0)
                            strEmployeeName = "";
                        printInvoice = printInvoice + Common.RawPrinterHelper.escClear +
                                       Common.RawPrinterHelper.escBigCharOn + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast +
                                       Common.RawPrinterHelper.escBigCharOff +
                                       strEmployeeName.PadLeft(20 - strBlankSpace.Length) + "\n";
                    }
                }
                else if (Common.SettingInfo.InvoiceType == 2)
                {
                    // Type 2 prints the optional ready day and the barcode before the customer
                    // name, then the phone line with a fixed two-space indent.
                    var strReadyDate = getPickupDateElite();
                    if (Common.Options.PrintTopReady == 1)
                    {
                        printInvoice = printInvoice + Common.RawPrinterHelper.escClear +
                                       Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escRight + strReadyDate.Substring(0, 3).ToUpper();
                        printInvoice = printInvoice + "\n";

                    }
                    printInvoice = printInvoice + Common.RawPrinterHelper.escCenter;
                    if (Page_boEditMode)
                    {
                        printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    printInvoice = printInvoice + "\n";
                    printInvoice = printInvoice + Common.RawPrinterHelper.escBarcodeHeight +
                                   Common.RawPrinterHelper.escBarcodeBegin + "%$%$%$" +
                                   Common.RawPrinterHelper.escBarcodeEnd + Common.RawPrinterHelper.escClear;
                    printInvoice = printInvoice + Common.RawPrinterHelper.escClear + "\n";

                    // The name goes through UppercaseWords instead of ToUpper.
                    string gStr = Common.GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    printInvoice = printInvoice + Common.RawPrinterHelper.escLeft +
                                   Common.RawPrinterHelper.escBigCharOn + " " + gStr;
                    printInvoice = printInvoice + "\n";

                    string strEmployeeName = getEmployeeName();
                    if (strEmployeeName.ToUpper() == "OWNER")
                        strEmployeeName = "Manager";
                    if (Common.Options.PrintEmployeeID == 0)
                        strEmployeeName = "";
                    if (Common.Options.PhoneNoShow == 0)
                    {
                        // The employee name is padded to a fixed 18 characters, because this
                        // layout uses a literal two-space indent rather than strBlankSpace.
                        printInvoice = printInvoice + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight +
                                       "  Phone No. : (***) *** -" + customer.PhoneLast +
                                       Common.RawPrinterHelper.escBigCharOff + strEmployeeName.PadLeft(18) + "\n";
                    }
                    else if (Common.Options.PhoneNoShow == 1)
                    {
                        printInvoice = printInvoice + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight +
                                       "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast +
                                       Common.RawPrinterHelper.escBigCharOff + strEmployeeName.PadLeft(18) + "\n";
                    }
                }

                // The header ends with a 48-character rule of "=", matching the width of the
                // dashed rules used below.
                printInvoice = printInvoice + "\n" + Common.RawPrinterHelper.escClear + "================================================";
                // Two item bodies are built from getBodyString. Argument 0 goes into the store
                // copy and, by default, the customer copy. Argument 1 replaces it in the customer
                // copy when PriceAtInvoice is 1 or 11.
                var strBody = Common.RawPrinterHelper.escEmpOn + getBodyString(0);
                var strBody2 = Common.RawPrinterHelper.escEmpOn + getBodyString(1);

                strBody += "------------------------------------------------";
                strBody2 += "------------------------------------------------";
                string strBody3 = "";
                string printStoreCopy = "";
                // TotalHowShow picks the piece-count line. A value of 0 gives "Total Pcs" with an
                // optional shirt count. A value of 1 gives a two-way split. A value of 2 gives a
                // breakdown by category. Other values leave only the rule and the totals.
                if (Common.Options.TotalHowShow == 0)
                {
                    // Example for mode 0: 7 pieces with 3 shirts print the count 7, then "Total
                    // Pcs", then " (S3)" in big characters. The shirt part is left out when there
                    // are no shirts.
                    strBody3 = " " + Common.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (Page_intShirtPcs > 0)
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escBigCharOn +
                                   " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                }
                else if (Common.Options.TotalHowShow == 1)
                {
                    // Mode 1 prints the count reversed and resized for the one matched business
                    // name, and plainly for everyone else. escReversePrintOff is sent next in both
                    // cases.
                    if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                    {
                        strBody3 = Common.RawPrinterHelper.escReversePrint + Common.RawPrinterHelper.escBarcodeNo01Height +
                                   " " + Common.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + Common.RawPrinterHelper.escBarcodeNo01Height;
                    }
                    else
                    {
                        strBody3 = " " + Common.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    }

                    // The split is between shirts and everything else when ShirtInvoiceItems is 0,
                    // and between laundry and everything else otherwise. Example: 7 total with 3
                    // shirts prints "(D:4, S:3)Pcs". Convert.ToInt16 throws if the total label is
                    // not a number.
                    if (Common.Options.ShirtInvoiceItems == 0) // Shirt
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escReversePrintOff +
                                   Common.RawPrinterHelper.escBigCharOn
                                   + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) + ", S:" + Page_intShirtPcs + ")"
                                   + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "Pcs";
                    }
                    else // Laundry
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escReversePrintOff +
                                   Common.RawPrinterHelper.escBigCharOn
                                   + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intLaundryPcs) + ", L:" + Page_intLaundryPcs + ")"
                                   + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "Pcs";
                    }
                }
                else if (Common.Options.TotalHowShow == 2)
                {
                    // Mode 2 lists only categories with a positive count. L is laundry minus
                    // shirts, so shirts are not counted twice. Example: D 2, S 3 and A 1 give
                    // "(D:2 S:3 A:1)".
                    strBody3 = " " + Common.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    string printStrBody = "(";
                    if (Page_DryCleaningPcs > 0)
                    {
                        printStrBody = printStrBody + "D:" + Page_DryCleaningPcs;
                    }
                    if (Page_intShirtPcs > 0)
                    {
                        printStrBody = printStrBody + " S:" + Page_intShirtPcs;
                    }
                    if (Page_LaundryPcs - Page_intShirtPcs > 0)
                    {
                        printStrBody = printStrBody + " L:" + (Page_LaundryPcs - Page_intShirtPcs);
                    }
                    if (Page_AlterationPcs > 0)
                    {
                        printStrBody = printStrBody + " A:" + Page_AlterationPcs;
                    }
                    if (Page_PressPcs > 0)
                    {
                        printStrBody = printStrBody + " P:" + Page_PressPcs;
                    }
                    if (Page_HouseHoldPcs > 0)
                    {
                        printStrBody = printStrBody + " O:" + Page_HouseHoldPcs;
                    }
                    printStrBody = printStrBody.TrimStart(new Char[] { }) + ")";
                    // A breakdown of 18 characters or more moves to its own line, so it does not
                    // run past the big-character count. Example: "(D:2 S:3 L:4 A:1 P:5)" is 21
                    // characters and wraps.
                    if (printStrBody.Length >= 18)
                    {
                        printStrBody = "\n" + printStrBody;
                    }
                    strBody3 = strBody3 + Common.RawPrinterHelper.escBigCharOn + printStrBody;
                }
                strBody3 = strBody3 + "\n";
                strBody3 = strBody3 + Common.RawPrinterHelper.escClear + "------------------------------------------------";
                strBody3 = strBody3 + "\n";

                // printStoreCopy is taken before any money lines are added. From here on it is the
                // price-free variant. It receives the same condition, delivery, ready, memo and
                // note lines as strBody3, but no amounts.
                printStoreCopy = strBody3;
                // Amounts use the invariant culture, so the decimal point is always ".".
                // PadLeft(10) right-aligns them. Example: 12.5 prints as "    $12.50".
                strBody3 = strBody3 + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                if (slip.Discount > 0.00M)
                {
                    // For the matched business name, the discount label shows the customer's DC
                    // percentage, or else the OT percentage. If neither is positive,
                    // strDiscountPercentOption keeps whatever value the field already holds.
                    if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                    {
                        if (customer.DiscountDC > 0)
                        {
                            strDiscountPercentOption = customer.DiscountDC + "%";
                        }
                        else if (customer.DiscountOT > 0)
                        {
                            strDiscountPercentOption = customer.DiscountOT + "%";
                        }
                        strBody3 = strBody3 + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + strDiscountPercentOption + " Discount :" + ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                    }
                    else
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "Discount :" + ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                    }
                }
                if (slip.Tax > 0.00M)
                {
                    strBody3 = strBody3 + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                // Total, and the same-day surcharge if any, print only when Amount differs from
                // Subtotal. The surcharge is compared as the string "0.00", so it must use that
                // exact format to be hidden.
                if (slip.Amount != slip.Subtotal)
                {
                    if (Page_SameDayAmount != "0.00")
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }
                    strBody3 = strBody3 + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                if (slip.Credit > 0.00M)
                {
                    strBody3 = strBody3 + " Credit :" + ("$" + slip.Credit.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                // Deposit is the sum of cash, credit and check deposits. It always prints,
                // including "$0.00".
                decimal TotalDeposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                strBody3 = strBody3 + " Deposit :" + ("$" + TotalDeposit.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                // Status codes 1 and 2 print "LATER" instead of a balance. Other codes print the
                // balance, and for those codes the PREPAID banner can also appear.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    strBody3 = strBody3 + Common.RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
                }
                else
                {
                    // Types 1 and 2 put a space after "$". That space is counted inside the
                    // 10-character pad. Other types print no balance line at all.
                    if (Common.SettingInfo.InvoiceType == 0)
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (Common.SettingInfo.InvoiceType == 1)
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (Common.SettingInfo.InvoiceType == 2)
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    strBody3 = strBody3 + "\n";
                    // PREPAID needs a zero balance on a positive amount. If the slip has
                    // alteration pieces, it also needs a positive alteration amount. Example:
                    // balance 0, amount 25, ALPcs 2 with ALAmt 0 prints no banner.
                    if (slip.Balance == 0.00M && slip.Amount > 0.00M)
                    {
                        if (slip.ALPcs > 0)
                        {
                            if (slip.ALAmt > 0.00M)
                            {
                                strBody3 = strBody3 + "\n" + Common.RawPrinterHelper.escClear +
                                    Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                            }
                        }
                        else
                        {
                            strBody3 = strBody3 + "\n" + Common.RawPrinterHelper.escClear +
                                Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                        }
                    }
                }
                // The alteration condition message goes on both the priced and the price-free
                // copies when PrtAltCondition is "1".
                if (Common.SettingInfo.PrtAltCondition == "1")
                {
                    strBody3 = strBody3 + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + Common.SettingInfo.ConditionMsg1 + "\n";
                    printStoreCopy = printStoreCopy + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + Common.SettingInfo.ConditionMsg1 + "\n";
                }
                string strDelivery = "";
                // Delivery is taken either from the customer record, stored as the string "True",
                // or from the delivery toggle on the page. The delivery address follows the
                // banner.
                if (customer.Delivery == "True" || btnDelivery.IsChecked == true)
                {
                    strDelivery = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                  Common.RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" +
                                  Common.RawPrinterHelper.escLeft +
                                  customer.Address + "\n";

                    strBody3 = strBody3 + strDelivery;
                    printStoreCopy = printStoreCopy + strDelivery;
                }
                //ready
                if (Common.SettingInfo.InvoiceType == 1)
                {
                    var strReadyDate = getPickupDateElite();
                    strBody3 = strBody3 + Common.RawPrinterHelper.escClear +
                               Common.RawPrinterHelper.escLeft + "Ready:\n";
                    printStoreCopy = printStoreCopy + Common.RawPrinterHelper.escClear +
                                     Common.RawPrinterHelper.escLeft +
                                     "Ready:\n";
                    // For the matched name, the first part is printed reversed and resized. The
                    // price-free copy gets the same block without escBarcodeNo ahead of the first
                    // three characters.
                    if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escReversePrint + Common.RawPrinterHelper.escBarcodeNoHeight +
                                   " " + Common.RawPrinterHelper.escBarcodeNo + strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBarcodeNoHeight + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escReversePrintOff +
                                   strReadyDate.Substring(3) + "\n";
                        printStoreCopy = printStoreCopy + Common.RawPrinterHelper.escReversePrint + Common.RawPrinterHelper.escBarcodeNoHeight +
                                         " " + strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBarcodeNoHeight + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escReversePrintOff +
                                         strReadyDate.Substring(3) + "\n";
                    }
                    else
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escBarcodeNo +
                                   strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + strReadyDate.Substring(3) + "\n";
                        printStoreCopy = printStoreCopy + Common.RawPrinterHelper.escBarcodeNo +
                                         strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + strReadyDate.Substring(3) + "\n";
                    }
                }
                else if (Common.SettingInfo.InvoiceType == 2)
                {
                    var strReadyDate = getPickupDateElite();
                    strBody3 = strBody3 + Common.RawPrinterHelper.escClear +
                               Common.RawPrinterHelper.escLeft + "Ready:\n";
                    strBody3 = strBody3 + Common.RawPrinterHelper.escBarcodeNo +
                               strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + strReadyDate.Substring(3) + "\n";
                    printStoreCopy = printStoreCopy + Common.RawPrinterHelper.escClear +
                                     Common.RawPrinterHelper.escLeft + "Ready:\n";
                    printStoreCopy = printStoreCopy + Common.RawPrinterHelper.escBarcodeNo +
                                     strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + strReadyDate.Substring(3) + "\n";
                }
                // Edit mode adds the original drop date to both copies, regardless of
                // EditedDateOption.
                if (Page_boEditMode)
                {
                    strBody3 = strBody3 + Common.RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                    printStoreCopy = printStoreCopy + Common.RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }
                if (boSameDayService)
                {
                    strBody3 = strBody3 + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                    printStoreCopy = printStoreCopy + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";

                }
                if (strInvoiceMemo != "")
                {
                    strBody3 = strBody3 + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                    printStoreCopy = printStoreCopy + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }
                if (customer.InvoiceNote != "")
                {
                    strBody3 = strBody3 + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                    printStoreCopy = printStoreCopy + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";

                }
                // PriceAtInvoice 1 makes the customer copy footer the price-free variant. Any
                // other value gives the customer the priced footer.
                string printCustomerCopy = "";
                if (Common.Options.PriceAtInvoice == 1)		
                    printCustomerCopy = printStoreCopy;	
                else	
                    printCustomerCopy = strBody3;
                if (Common.Options.PrintBusinessHours == 1)
                {
                    if (Page_BusinessHour1.Length > 5)
                    {
                        if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                        {
                            printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "\nHave a Nice day !\n";
                        }
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "---- Business Hours ----\n";
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Page_BusinessHour1 + "\n";
                    }
                    if (Page_BusinessHour2.Length > 5)
                    {
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Page_BusinessHour2 + "\n";
                    }
                    if (Page_BusinessHour3.Length > 5)
                    {
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Page_BusinessHour3 + "\n";
                    }
                    if (Page_BusinessHour4.Length > 5)
                    {
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Page_BusinessHour4 + "\n";
                    }
                }
                else
                {
                    printCustomerCopy = printCustomerCopy + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter;
                }
                // Convert.ToDecimal throws on a non-numeric customer.Credit. The message shows the
                // credit left after this slip. Example: 20.00 on file minus 5.00 used prints "You
                // have credit $15.00.".
                decimal customerCredit = Convert.ToDecimal(customer.Credit);
                if (customerCredit > 0.00M)
                {
                    decimal remainingCredit = customerCredit - slip.Credit;
                    string strCustomerCredit = remainingCredit.ToString("0.00", CultureInfo.InvariantCulture);
                    printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escEmpOn + "You have credit $" + strCustomerCredit + ".\n";
                    strBody3 = strBody3 + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escEmpOn + "You have credit $" + strCustomerCredit + ".\n";
                }

                // When shirt copies are enabled and every piece is a shirt (total minus shirts is
                // 0), the store copy gets a big SHIRT label, plus BOX * BOX for boxed orders.
                // Orders that are not shirts-only but are boxed get only the box label. One
                // matched business name also gets it on the customer copy.
                if ((Common.Options.NoOfShirtCopies > 0) && (Page_intShirtPcs > 0) &&
                    ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) == 0))
                {
                    strBody3 = strBody3 + "\n";
                    if (Page_boBox)
                    {
                        strDelivery = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                      Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";

                        strBody3 = strBody3 + strDelivery;
                        strBody3 = strBody3 + Common.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strBody3 = strBody3 + "\n";
                        strBody3 = strBody3 + "\n";
                    }
                    else
                    {
                        strBody3 = strBody3 + Common.RawPrinterHelper.escCenter +
                                   Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        strBody3 = strBody3 + "\n";
                    }
                }
                else if (Page_boBox)
                {
                    strBody3 = strBody3 + "\n";
                    strBody3 = strBody3 + Common.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    strBody3 = strBody3 + "\n";
                    strBody3 = strBody3 + "\n";
                    if (Common.BusinessInfo.BusinessName.ToString().ToUpper().Contains("SUNG FRENCH"))
                    {
                        printCustomerCopy = printCustomerCopy + "\n";
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        printCustomerCopy = printCustomerCopy + "\n";
                        printCustomerCopy = printCustomerCopy + "\n";
                    }
                }
                // A household label is added to the store copy only when every piece is household
                // and household copies are enabled.
                if ((Common.Options.NoOfHHCopies > 0) && (Page_intHHPcs > 0) &&
                    ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) == 0))
                {
                    strBody3 = strBody3 + "\n";
                    strBody3 = strBody3 + Common.RawPrinterHelper.escCenter +
                               Common.RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    strBody3 = strBody3 + "\n";
                }
                // A custom end line counts only when it is longer than 3 characters. Endline2 is
                // checked only after Endline1 prints, and Endline3 only after Endline2. Without
                // Endline1, a default footer labels the copies "Customer Copy" and "Store Copy".
                if (Common.Options.Endline1 != "" && Common.Options.Endline1.Length > 3)
                {
                    printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                        Common.Options.Endline1 + "\n";
                    strBody3 = strBody3 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                               "\n" + Common.Options.Endline1 + "\n";
                    if (Common.Options.Endline2 != "" && Common.Options.Endline2.Length > 3)
                    {
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escCenter + Common.Options.Endline2 +
                                            "\n";
                        strBody3 = strBody3 + Common.RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
                        if (Common.Options.Endline3 != "" && Common.Options.Endline3.Length > 3)
                        {
                            printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escCenter +
                                                Common.Options.Endline3 + "\n";
                            strBody3 = strBody3 + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                        }
                    }
                }
                else
                {
                    if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                    {
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter +
                                           "\nIn Accordance With New Jersey State \n" +
                                           "Law. All Household Items Will Be Levied\n" +
                                           "By New Jersey State Sales Tax\n\n";

                        // IntCom2 of 0 adds a welcome line to the customer copy of the matched
                        // business.
                        if (customer.IntCom2 == 0)
                        {
                            printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                               Common.RawPrinterHelper.escBigCharOn + "WELCOME NEW CUSTOMER\n\n";
                        }
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                           "---- Thank you for your business. ----\n";
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                           Common.RawPrinterHelper.escDoubleWidth + "Customer Copy\n";

                        strBody3 = strBody3 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                   Common.RawPrinterHelper.escDoubleWidth + "Store Copy\n";
                    }
                    else
                    {
                        printCustomerCopy = printCustomerCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                           "Thank you very much.\n";
                        printCustomerCopy = printCustomerCopy + "Customer Copy\n";

                        strBody3 = strBody3 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                   "Store Copy\n";
                    }

                }
                // print blank lines after cutter
                for (int bb = 0; bb < Common.Options.EndBlankLinesForCustomer; bb++)
                {
                    printCustomerCopy += "\n";
                }
                // Printers whose name contains the matched maker get six extra feeds and escCut.
                // All others get escCutPaperAfterFeed, plus a trailing newline for every business
                // except the matched one.
                if (Common.localSettingInfo.InvoicePrinterName.ToUpper().Contains("JOLIMARK"))
                {
                    printCustomerCopy += "\n\n\n\n\n\n";
                    printCustomerCopy += Common.RawPrinterHelper.escCut;
                    printCustomerCopy = printCustomerCopy ?? "";

                }
                else
                {
                    printCustomerCopy += Common.RawPrinterHelper.escCutPaperAfterFeed;
                    if (!Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                    {
                        printCustomerCopy += "\n";
                    }
                }

                // print blank lines after cutter
                for (int bb = 0; bb < Common.Options.EndBlankLinesForStore; bb++)	
                {	
                    strBody3 += "\n";	
                }	

                if (Common.localSettingInfo.InvoicePrinterName.ToUpper().Contains("JOLIMARK"))
                {
                    strBody3 += "\n\n\n\n";
                    strBody3 += Common.RawPrinterHelper.escCut;
                    strBody3 += "\n";

                }
                else
                {
                    strBody3 += Common.RawPrinterHelper.escCutPaperAfterFeed;
                    // print blank lines after cutter
                    for (int bb = 0; bb < Common.Options.EndBlankLinesForStore; bb++)	
	                {	
                        strBody3 += "\n";	
                    }	
                }

                string printPCInvoice = "";
                string printCustomerInvoice = "";
                // The customer invoice is the header, then the body (argument 1 for PriceAtInvoice
                // 1 or 11, argument 0 otherwise), then the customer footer. The store (PC) invoice
                // always uses body 0 and the full priced strBody3.
                if (Common.Options.PriceAtInvoice == 1 || Common.Options.PriceAtInvoice == 11)		
                {	
                    printCustomerInvoice = printInvoice + "\n" + strBody2 + "\n" + printCustomerCopy;
                }	
                else	
                {	
                    printCustomerInvoice = printInvoice + "\n" + strBody + "\n" + printCustomerCopy;	
                }
                printPCInvoice = printInvoice + "\n" + strBody + "\n" + strBody3;
                if (PrinterName.Contains("Jolimark"))
                {
                    printCustomerInvoice = printCustomerInvoice ?? "";
                    printPCInvoice = printPCInvoice ?? "";
                }

                // These defaults apply whenever no dialog runs or the dialog closes without OK or
                // Cancel: no edit copies, alteration message flag 1, and copy type 2 (store copy).
                EditCopies = 0;
                PrintAlterPriceMessage = 1;
                int whatCopies = 2; //Customer


                if (Page_boEditMode)
                {
                    // In edit mode the operator chooses the copies. The dialog is seeded with the
                    // dry-cleaning tag count (total minus shirts), the shirt tag count and the
                    // alteration message setting.
                    dlgHowManyCopies fd = new dlgHowManyCopies();
                    fd.EditMode = true;
                    fd.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    fd.NoShirtTag = Page_intShirtPcs;
                    if (Common.SettingInfo.PrtAltCondition == "1")
                    {
                        fd.AlterationMessage = 1;
                    }
                    else
                    {
                        fd.AlterationMessage = 0;
                    }
                    fd.ShowDialog();
                    // OK copies back the total copies, the copy type (1 customer, 2 store, 3 shirt
                    // ticket) and the edited tag counts. Cancel returns before an invoice number
                    // is read or anything is saved, going back to history first on a reprint.
                    if (fd.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = fd.TotalCopies;
                        PrintAlterPriceMessage = fd.AlterationMessage;
                        EditedNoDCTag = fd.NoDCTag;
                        EditedNoShirtTag = fd.NoShirtTag;
                        whatCopies = fd.WhatCopies;
                    }
                    else if (fd.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        if (Page_boReprint)
                        {
                            returnToHistory();
                            return;
                        }
                        return;
                    }
                }
                // The number is fetched only now, so a cancelled edit never requests one. The
                // token is replaced in both full invoices. printInvoice still holds the token and
                // is replaced separately before each extra ticket.
                Page_invoiceNo = getInvoiceNo();
                printPCInvoice = printPCInvoice.Replace("%$%$%$", Page_invoiceNo.ToString());
                printCustomerInvoice = printCustomerInvoice.Replace("%$%$%$", Page_invoiceNo.ToString());
                // A reprint with no copies and no tags requested returns straight to history.
                // Otherwise it prints EditCopies copies of the chosen type. Type 3 prints nothing
                // in this loop and falls through to the shirt ticket section.
                if (Page_boReprint)
                {
                    if (EditCopies == 0 && (EditedNoDCTag + EditedNoShirtTag) == 0)
                    {
                        returnToHistory();
                        return;
                    }

                    for (int i = 0; i < EditCopies; i++)
                    {
                        if (whatCopies == 1)
                        {
                            Common.RawPrinterHelper.PrintString(PrinterName, printCustomerInvoice);
                        }
                        else if (whatCopies == 2)
                        {
                            Common.RawPrinterHelper.PrintString(PrinterName, printPCInvoice);
                        }
                    }

                    // Tags are printed through Print_Star700Tag only when a tag printer is
                    // configured, the no-tag toggle is off and at least one tag was requested.
                    if (Common.SettingInfo.TagPrinterOption != "0")
                    {
                        if (btnNoTag.IsChecked == false && (EditedNoDCTag + EditedNoShirtTag) > 0)
                        {
                            Print_Star700Tag();
                        }
                    }

                    // Every reprint except type 3 ends here. Type 3 continues to the shirt ticket,
                    // which returns after printing it.
                    if (whatCopies != 3)
                    {
                        returnToHistory();
                        return;
                    }
                }
                else
                {
                    if (Page_boEditMode)
                    {
                        // Before updating the old invoice and saving the new one, the edited
                        // slip's drop date is set: the original time with EditedDateOption 1, the
                        // current time otherwise.
                        if (Common.Options.EditedDateOption == 1 && Page_boEditMode)
                        {
                            slip.DropDate = Page_OriginalDropDateTime;
                        }
                        else
                        {
                            slip.DropDate = DateTime.Now;
                        }
                        updateOLDInvoice();
                        saveNEWInvoice();

                        // EditCopies 0 returns right after saving, so no shirt, box, household or
                        // rack tickets print. A value of 1 prints the chosen type. A value of 2
                        // prints customer then store. A value of 3 prints customer then two store
                        // copies. Counts above 3 print nothing in this block.
                        if (EditCopies == 0)
                        {
                            return;
                        }
                        else if (EditCopies == 1)
                        {
                            if (whatCopies == 1)
                            {
                                Common.RawPrinterHelper.PrintString(PrinterName, printCustomerInvoice);
                            }
                            else if (whatCopies == 2)
                            {
                                Common.RawPrinterHelper.PrintString(PrinterName, printPCInvoice);
                            }
                        }
                        else if (EditCopies > 1)
                        {
                            if (EditCopies == 2)
                            {
                                Common.RawPrinterHelper.PrintString(PrinterName, printCustomerInvoice);
                                Common.RawPrinterHelper.PrintString(PrinterName, printPCInvoice);
                            }
                            else if (EditCopies == 3)
                            {
                                Common.RawPrinterHelper.PrintString(PrinterName, printCustomerInvoice);
                                Common.RawPrinterHelper.PrintString(PrinterName, printPCInvoice);
                                Common.RawPrinterHelper.PrintString(PrinterName, printPCInvoice);
                            }
                        }
                    }
                    else if (Page_boHoldMode)
                    {
                        updateOLDInvoice();
                        saveNEWInvoice();
                        for (int i = 0; i < Common.Options.NoOfDropCopies; i++)
                        {
                            Common.RawPrinterHelper.PrintString(PrinterName, printPCInvoice);
                        }
                    }
                    else if (Page_boQuickMode)
                    {
                        updateOLDInvoice();
                        saveNEWInvoice();
                        for (int i = 0; i < Common.Options.NoOfQuickEditCopies; i++)
                        {
                            Common.RawPrinterHelper.PrintString(PrinterName, printPCInvoice);
                        }
                    }
                    else
                    {
                        // A new drop saves first, then prints a run of copies. Copy index 0 is the
                        // customer invoice and later indices are store invoices. The one-copy flag
                        // starts the count at 1, which drops the customer copy.
                        saveInvoice();
                        int NoOfCopy = 0;
                        if (Page_OneCopyFlag && Common.Options.PrintOneOption == 1)
                        {
                            NoOfCopy = 1;
                        }
                        else
                        {
                            NoOfCopy = 0;
                        }
                        // Example: 2 drop copies plus 1 delivery copy for a delivery customer
                        // gives a limit of 3: customer, store, store. With the one-copy option on,
                        // only two store copies print. A count label of "0" sets the limit to 0.
                        // Only customer.Delivery is checked here, not the delivery toggle.
                        int limitCopy = Common.Options.NoOfDropCopies;
                        if (Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                        {
                            limitCopy = Common.Options.NoOfDropCopies + Common.Options.NoOfDeliveryCopies;
                        }

                        if (lblCount.Content.ToString() == "0")
                        {
                            limitCopy = 0;
                        }
                        while (NoOfCopy < limitCopy)
                        {
                            if (NoOfCopy == 0)
                            {
                                Common.RawPrinterHelper.PrintString(PrinterName, printCustomerInvoice);
                            }
                            else
                            {
                                Common.RawPrinterHelper.PrintString(PrinterName, printPCInvoice);
                            }
                            NoOfCopy++;
                        }
                    }
                }

                // These are the pieces that are not shirts and the pieces that are not laundry.
                // They are used by the mode-9 rules below.
                var intNoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                var intTotalLaundryClothings = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_LaundryPcs;

                if (lblCount.Content.ToString() != "0")
                {
                    // Shirt " Custom " Copy
                    if ((Common.Options.NoOfShirtCopies == 1 && Common.Options.ShirtInvoiceItems == 0 && (Page_ShirtPcs > 0))
                        || (Common.Options.NoOfShirtCopies == 1 && Common.Options.ShirtInvoiceItems == 1 && (Page_LaundryPcs > 0))
                        || (Common.Options.NoOfShirtCopies == 9 && Common.Options.ShirtInvoiceItems == 0 && (Page_ShirtPcs > 0) && (intNoDCTag > 0))
                        || (Common.Options.NoOfShirtCopies == 9 && Common.Options.ShirtInvoiceItems == 1 && (Page_LaundryPcs > 0) && (intTotalLaundryClothings > 0))
                        || Common.Options.NoOfBoxCopies > 0)
                      
                    {
                        // Mode 9 with no non-shirt pieces skips the shirt ticket. The box ticket
                        // below can still print.
                        if ((Common.Options.NoOfShirtCopies != 9) || (intNoDCTag != 0))
                        {
                            if (Common.Options.NoOfShirtCopies > 0 &&
                                ((Common.Options.ShirtInvoiceItems == 0 && Page_ShirtPcs > 0) ||
                                 (Common.Options.ShirtInvoiceItems == 1 && Page_LaundryPcs > 0)))
                            {

                                // Mode 9 prints exactly one ticket. Other positive values print
                                // that many.
                                int shirtCopies = 1;
                                if (Common.Options.NoOfShirtCopies == 9)
                                {
                                    shirtCopies = 1;
                                }
                                else
                                {
                                    shirtCopies = Common.Options.NoOfShirtCopies;
                                }
                                for (int ab = 0; ab < shirtCopies; ab++)
                                {
                                    printInvoice = printInvoice.Replace("%$%$%$", Page_invoiceNo.ToString());

                                    // For type 1, PrintPhoneInShirtInv 0 or 2 hides the phone on
                                    // the ticket. With BigLetterForDropDate 0, 26 characters from
                                    // "Phone No. :" are overwritten with 26 spaces so the line
                                    // keeps its width. With 1, 49 characters are removed outright.
                                    // printInvoice itself is changed, so later copies and the box
                                    // and household tickets also lack the phone, and later passes
                                    // no longer find the text.
                                    if (Common.SettingInfo.InvoiceType == 1)
                                    {
                                        if (Common.Options.PrintPhoneInShirtInv == 0 ||
                                            Common.Options.PrintPhoneInShirtInv == 2)
                                        {
                                            int startIndex1 = printInvoice.IndexOf("Phone No. :");
                                            if (startIndex1 > 0)
                                            {
                                                if (Common.Options.BigLetterForDropDate == 0)
                                                {
                                                    printInvoice = printInvoice.Remove(startIndex1, 26);
                                                    printInvoice = printInvoice.Insert(startIndex1, "                          ");
                                                }
                                                else if (Common.Options.BigLetterForDropDate == 1)
                                                {
                                                    printInvoice = printInvoice.Remove(startIndex1, 49);
                                                }
                                            }
                                        }
                                    }

                                    string strShirtBody = "";
                                    string strShirtBody2 = "";

                                    // The ticket body comes from getShirtBodyString or
                                    // getLaundryBodyString. Its count line shows the shirt or
                                    // laundry count with the same D split as the main invoice.
                                    // Example: 7 total with 3 shirts prints 3 then "(D:4,
                                    // S:3)Pcs".
                                    if (Common.Options.ShirtInvoiceItems == 0)
                                    {
                                        strShirtBody = Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleHeight +
                                                       getShirtBodyString();
                                        strShirtBody += "------------------------------------------------";

                                        strShirtBody2 = Common.RawPrinterHelper.escBarcodeNo01 +
                                                        Page_intShirtPcs.ToString() + Common.RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) + ", S:" + Page_intShirtPcs + ")" + Common.RawPrinterHelper.escBigCharOff
                                                        + Common.RawPrinterHelper.escEmpOn + "Pcs";
                                    }
                                    else if (Common.Options.ShirtInvoiceItems == 1)
                                    {
                                        strShirtBody = Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleHeight +
                                                       getLaundryBodyString();
                                        strShirtBody += "------------------------------------------------";

                                        strShirtBody2 = Common.RawPrinterHelper.escBarcodeNo01 +
                                                        Page_intLaundryPcs.ToString() + Common.RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intLaundryPcs) + ", L:" + Page_intLaundryPcs + ")" + Common.RawPrinterHelper.escBigCharOff
                                                        + Common.RawPrinterHelper.escEmpOn + "Pcs";
                                    }
                                    strShirtBody2 += "\n";
                                    strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escClear + "------------------------------------------------";
                                    strShirtBody2 += "\n";
                                    strShirtBody2 += "\n";

                                    // Boxed orders get SHIRT and BOX * BOX labels. Otherwise the
                                    // label is SHIRT or LAUNDRY according to ShirtInvoiceItems.
                                    if (Page_boBox)
                                    {
                                        strDelivery = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                                      Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";

                                        strShirtBody2 = strShirtBody2 + strDelivery;
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escBarcodeNo02 +
                                                        "BOX * BOX";
                                        strShirtBody2 += "\n";
                                        strShirtBody2 += "\n";
                                    }
                                    else if (Common.Options.ShirtInvoiceItems == 0)
                                    {
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escCenter +
                                                        Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                        strShirtBody2 += "\n";
                                    }
                                    else if (Common.Options.ShirtInvoiceItems == 1)
                                    {
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escCenter +
                                                        Common.RawPrinterHelper.escBarcodeNo02 + "LAUNDRY";
                                        strShirtBody2 += "\n";
                                    }

                                    if (customer.Delivery == "True" || btnDelivery.IsChecked == true)
                                    {
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escClear +
                                                        Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleWidth + "\n*** DELIVERY ***\n" + Common.RawPrinterHelper.escLeft +
                                                        customer.Address + "\n";
                                    }
                                    //ready
                                    if (Common.SettingInfo.InvoiceType == 1)
                                    {
                                        var strReadyDate = getPickupDateElite();
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escClear +
                                                        Common.RawPrinterHelper.escLeft + "Ready:\n";
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escBarcodeNo + strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + strReadyDate.Substring(3) + "\n\n";
                                    }
                                    else
                                    {
                                        var strReadyDate = getPickupDateElite();
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escBarcodeNo + strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + strReadyDate.Substring(3) + "\n\n";
                                    }
                                    // Unlike the main invoice, end lines here print whenever they
                                    // are non-empty, with no minimum length. The default footer is
                                    // a thank-you line with no copy label.
                                    if (Common.Options.Endline1 != "")
                                    {
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                                        "\n" + Common.Options.Endline1 + "\n";
                                        if (Common.Options.Endline2 != "")
                                        {
                                            strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
                                            if (Common.Options.Endline3 != "")
                                            {
                                                strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escCenter +
                                                        "Thank you very much.\n";
                                    }
                                    // PrintWithDrycleaning adds a note when the order mixes shirts
                                    // with other pieces.
                                    if (Common.Options.PrintWithDrycleaning == 1)
                                    {
                                        if ((Page_intShirtPcs > 0) && ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) > 0))
                                        {
                                            strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter +
                                                            "\nWith Drycleaning\n";
                                        }
                                    }

                                    strShirtBody2 += Common.RawPrinterHelper.escCutPaperAfterFeed;
                                    strShirtBody2 += "\n";

                                    string printShirtInvoice = printInvoice + "\n" + strShirtBody + "\n" + strShirtBody2 + "\n";
                                    // A type-3 reprint prints one shirt ticket and returns, ending
                                    // the method. Otherwise the ticket prints for edit copy counts
                                    // of 2 or 3, for a count of 1 when type 3 was chosen, and
                                    // always outside edit mode.
                                    if (Page_boReprint && whatCopies == 3)
                                    {
                                        Common.RawPrinterHelper.PrintString(PrinterName, printShirtInvoice);
                                        returnToHistory();
                                        return;
                                    }
                                    if (EditCopies == 1 && whatCopies == 3)
                                    {
                                        Common.RawPrinterHelper.PrintString(PrinterName, printShirtInvoice);
                                    }
                                    else if (EditCopies == 2)
                                    {
                                        Common.RawPrinterHelper.PrintString(PrinterName, printShirtInvoice);
                                    }
                                    else if (EditCopies == 3)
                                    {
                                        Common.RawPrinterHelper.PrintString(PrinterName, printShirtInvoice);
                                    }
                                    else if (!Page_boEditMode)
                                    {
                                        Common.RawPrinterHelper.PrintString(PrinterName, printShirtInvoice);
                                    }
                                }
                            }
                        }

                        // Shirt " Box " Copy
                        if (Common.Options.NoOfBoxCopies == 1 && Page_boBox)
                        {
                            printInvoice = printInvoice.Replace("%$%$%$", Page_invoiceNo.ToString());
                            for (int ab = 0; ab < Common.Options.NoOfBoxCopies; ab++)
                            {
                                if (Page_intBoxPcs == Convert.ToInt16(lblTotalPcs.Content.ToString()))
                                    break;
                                if (Common.SettingInfo.InvoiceType == 1)
                                {
                                    // Type 1 blanks 26 characters at the phone label regardless of
                                    // BigLetterForDropDate. This has no effect if the shirt ticket
                                    // already removed the label.
                                    int startIndex1 = printInvoice.IndexOf("Phone No. :");
                                    if (startIndex1 > 0)
                                    {
                                        printInvoice = printInvoice.Remove(startIndex1, 26);
                                        printInvoice = printInvoice.Insert(startIndex1, "                          ");
                                    }
                                }
                                string strShirtBody = Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleHeight +
                                                getShirtBoxBodyString();
                                strShirtBody += "------------------------------------------------";

                                // Example: 4 box pieces print the count 4, then " Pcs(Box)".
                                string strShirtBody2 = Common.RawPrinterHelper.escBarcodeNo01 + " " +
                                                Page_intBoxPcs.ToString() + Common.RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                                strShirtBody2 += "\n";
                                strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escClear + "------------------------------------------------";
                                strShirtBody2 += "\n";
                                strShirtBody2 += "\n";

                                if (Page_boBox)
                                {
                                    strDelivery = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                                  Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";

                                    strShirtBody2 = strShirtBody2 + strDelivery;
                                    strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escBarcodeNo02 +
                                                    "BOX * BOX";
                                    strShirtBody2 += "\n";
                                    strShirtBody2 += "\n";
                                }
                                else
                                {
                                    strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escCenter +
                                                    Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                    strShirtBody2 += "\n";
                                }

                                //ready
                                if (Common.SettingInfo.InvoiceType == 1)
                                {
                                    var strReadyDate = getPickupDateElite();
                                    strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escClear +
                                                    Common.RawPrinterHelper.escLeft + "Ready:\n";
                                    strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escBarcodeNo +
                                                    strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + strReadyDate.Substring(3) + "\n";
                                }
                                else
                                {
                                    // Non-type-1 tickets add one more blank line after the Ready
                                    // block.
                                    var strReadyDate = getPickupDateElite();
                                    strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escClear +
                                                    Common.RawPrinterHelper.escLeft + "Ready:\n";
                                    strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escBarcodeNo + strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + strReadyDate.Substring(3) + "\n";
                                    strShirtBody2 += "\n";
                                }
                                if (Common.Options.Endline1 != "")
                                {
                                    strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escClear +
                                                    Common.RawPrinterHelper.escCenter + "\n" +
                                                    Common.Options.Endline1 + "\n";
                                    if (Common.Options.Endline2 != "")
                                    {
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escCenter +
                                                        Common.Options.Endline2 + "\n";
                                        if (Common.Options.Endline3 != "")
                                        {
                                            strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escCenter +
                                                            Common.Options.Endline3 + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escCenter +
                                                    "Thank you very much.\n";
                                }
                                if (Common.Options.PrintWithDrycleaning == 1)
                                {
                                    if ((Page_intShirtPcs > 0) && ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) > 0))
                                    {
                                        strShirtBody2 = strShirtBody2 + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter +
                                                        "\nWith Drycleaning\n";
                                    }
                                }
                                strShirtBody2 += Common.RawPrinterHelper.escCutPaperAfterFeed;
                                strShirtBody2 += "\n";
                                string printShirtInvoice = printInvoice + "\n" + strShirtBody + "\n" + strShirtBody2 +
                                                           "\n";
                                Common.RawPrinterHelper.PrintString(PrinterName, printShirtInvoice);
                            }
                        }

                        // Reprints that reach this point return to history, so they never print
                        // household or rack tickets.
                        if (Page_boReprint)
                        {
                            returnToHistory();
                            return;
                        }
                    }
                }

                //Household " Custom " Copy
                if (lblCount.Content.ToString() != "0" && (Page_intHHPcs > 0) && ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) > 0))
                {
                    printInvoice = printInvoice.Replace("%$%$%$", Page_invoiceNo.ToString());
                    for (int ab = 0; ab < Common.Options.NoOfHHCopies; ab++)
                    {
                        string strHouseHoldBody = Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleHeight +
                                                  getHouseHoldBodyString();
                        strHouseHoldBody += "------------------------------------------------";

                        string strHouseHoldBody2 = Common.RawPrinterHelper.escBarcodeNo01 + " " +
                                                   Page_intHHPcs.ToString() + Common.RawPrinterHelper.escBigCharOff + " Pcs";
                        strHouseHoldBody2 += "\n";
                        strHouseHoldBody2 = strHouseHoldBody2 + Common.RawPrinterHelper.escClear + "------------------------------------------------";
                        strHouseHoldBody2 += "\n";
                        strHouseHoldBody2 += "\n";

                        strHouseHoldBody2 = strHouseHoldBody2 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        strHouseHoldBody2 += "\n";
                        strHouseHoldBody2 += "\n";


                        // Only invoice type 1 adds a Ready block to the household ticket. Every
                        // other type adds a blank line instead.
                        switch (Common.SettingInfo.InvoiceType)
                        {
                            case 1:
                                var strReadyDate = getPickupDateElite();
                                strHouseHoldBody2 = strHouseHoldBody2 + Common.RawPrinterHelper.escClear +
                                                    Common.RawPrinterHelper.escLeft + "Ready:\n";
                                strHouseHoldBody2 = strHouseHoldBody2 + Common.RawPrinterHelper.escBarcodeNo +
                                                    strReadyDate.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + strReadyDate.Substring(3) + "\n";
                                break;
                            default:
                                strHouseHoldBody2 += "\n";
                                break;
                        }

                        // The end-line rule matches the shirt ticket: non-empty lines chain in
                        // order, and the thank-you line is the default.
                        if (Common.Options.Endline1 != "")
                        {
                            strHouseHoldBody2 = strHouseHoldBody2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                                "\n" + Common.Options.Endline1 + "\n";
                            if (Common.Options.Endline2 != "")
                            {
                                strHouseHoldBody2 = strHouseHoldBody2 + Common.RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
                                if (Common.Options.Endline3 != "")
                                {
                                    strHouseHoldBody2 = strHouseHoldBody2 + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            strHouseHoldBody2 = strHouseHoldBody2 + Common.RawPrinterHelper.escCenter +
                                                "Thank you very much.\n";
                        }
                        strHouseHoldBody2 += Common.RawPrinterHelper.escCutPaperAfterFeed;
                        strHouseHoldBody2 += "\n";

                        string printHouseHoldInvoice = printInvoice + "\n" + strHouseHoldBody + "\n" + strHouseHoldBody2 +
                                                   "\n";
                        Common.RawPrinterHelper.PrintString(PrinterName, printHouseHoldInvoice);

                    }
                }
                // The rack slip reuses printCustomerInvoice after all customer copies have been
                // sent. It carries the invoice number, "Last, First" name and an empty rack field
                // for writing in.
                if (Common.Options.PrintRackSlip > 0)
                {
                    printCustomerInvoice = Common.RawPrinterHelper.escBigCharOn + " Inv No : " + Page_invoiceNo.ToString() +
                                           "\n\n";
                    printCustomerInvoice = printCustomerInvoice + "   Name : " + customer.LastName + ", " +
                                           customer.FirstName + "\n\n";
                    printCustomerInvoice += "Rack No : \n\n";
                    printCustomerInvoice += Common.RawPrinterHelper.escCutPaperAfterFeed;
                    printCustomerInvoice += "\n";
                    Common.RawPrinterHelper.PrintString(PrinterName, printCustomerInvoice);
                }
            }
            catch (Exception ex)
            {
                // Any failure shows the full exception text. Saves and prints that finished before
                // the failure are not undone.
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
    }
}
