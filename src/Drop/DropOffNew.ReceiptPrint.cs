/*
 * Builds raw printer command text for a drop-off invoice and sends it, in several copies, to the
 * receipt printer through RawPrinterHelper.PrintString. Print_T20Series assembles one header
 * (strData) and one item body. It builds two footers: strPrinting for the customer copy and
 * strBottom for the store copy. The placeholder "%$%$%$" stands in for the invoice number until
 * getInvoiceNo is called. Page mode flags (edit, quick, hold, reprint) decide whether the invoice
 * is saved, updated or only reprinted, and how many copies go out. The header is then reused for
 * separate shirt or laundry, box and household slips and an optional rack slip, and any exception
 * ends the run in a message box.
 */
using MainModule.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using WebCam_Capture;
using GlobalModules = MainModule.Common;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Runs the print job in one pass. Header, body and footer strings are built first, then
        /// the copies dialog runs (edit mode only). The invoice number is fetched and substituted
        /// next, then the mode-specific save and print happen, and last come the optional shirt,
        /// box, household and rack slips. Page fields such as EditCopies, EditedNoDCTag,
        /// EditedNoShirtTag, Page_invoiceNo and slip.DropDate are assigned here before the save and
        /// tag helpers are called, so those assignments must stay ahead of the calls.
        /// </summary>
        private void Print_T20Series()
        {
            try
            {

                // adjustAmount runs before any slip amount is read below, so the subtotal,
                // discount, tax, total and balance lines print whatever values it leaves on slip.
                adjustAmount();

                DateTime currentDate = DateTime.Now;
                string strData = "";
                string strName = "";

                // The header name is broken onto two lines so it fits in large characters. Two
                // hard-coded business names get fixed break points whatever their length. Other
                // names longer than 24 characters with no newline are split on spaces by word
                // count. Names that already contain a newline, or that are 24 characters or
                // shorter, print as stored.
                if (GlobalModules.BusinessInfo.BusinessName.ToUpper() == "SAMPLE FABRIC CARE")
                {
                    strName = "SAMPLE\nFABRIC CARE";
                }
                else if (GlobalModules.BusinessInfo.BusinessName.ToUpper() == "EXAMPLE GARMENT SERVICE")
                {
                    strName = "EXAMPLE GARMENT\nSERVICE";
                }
                else if (GlobalModules.BusinessInfo.BusinessName.Length > 24 && !GlobalModules.BusinessInfo.BusinessName.Contains("\n"))
                {
                    // Split uses a single space, so a double space in the name yields an empty
                    // word and raises the count, sending the name to a different branch or to the
                    // unsplit fallback.
                    string[] arrSplit = GlobalModules.BusinessInfo.BusinessName.Split(' ');
                    if (arrSplit.Length == 3)
                    {
                        // Three words: the first two stay on line one and the third moves down.
                        // For example, "Riverside Quality Cleaners" (26 characters) prints as
                        // "Riverside Quality" over "Cleaners".
                        strName = arrSplit[0].Trim() + " " + arrSplit[1].Trim() + "\n" + arrSplit[2].Trim();
                    }
                    else if (arrSplit.Length == 4)
                    {
                        strName = arrSplit[0].Trim() + " " + arrSplit[1].Trim() + "\n" + arrSplit[2].Trim() + " " + arrSplit[3].Trim();
                    }
                    else if (arrSplit.Length == 5)
                    {
                        // Count() here is the LINQ count of characters, so this sums the lengths
                        // of the first four words. Example: "Alpha Beta Gamma Delta Epsilon" (30
                        // characters) gives 5+4+5+5 = 19, which is over 16, so the break falls
                        // after the third word: "Alpha Beta Gamma" over "Delta Epsilon". With a
                        // sum of 16 or less, the first four words stay on line one and only the
                        // fifth moves down.
                        if (arrSplit[0].Count() + arrSplit[1].Count() + arrSplit[2].Count() + arrSplit[3].Count() > 16)
                        {
                            strName = arrSplit[0].Trim() + " " + arrSplit[1].Trim() + " " + arrSplit[2].Trim() + "\n" + arrSplit[3].Trim() + " " + arrSplit[4].Trim();
                        }
                        else
                        {
                            strName = arrSplit[0].Trim() + " " + arrSplit[1].Trim() + " " + arrSplit[2].Trim() + " " + arrSplit[3].Trim() + "\n" + arrSplit[4].Trim();
                        }
                    }
                    else if (arrSplit.Length == 6)
                    {
                        // Six words: three on each line, with the last two words joined without a
                        // space between them.
                        strName = arrSplit[0].Trim() + " " + arrSplit[1].Trim() + " " + arrSplit[2].Trim() + "\n" + arrSplit[3].Trim() + " " + arrSplit[4].Trim() + arrSplit[5].Trim();
                    }
                    else
                    {
                        // One, two, or seven or more words are not split and print as a single
                        // long line.
                        strName = GlobalModules.BusinessInfo.BusinessName;
                    }
                }
                else if (GlobalModules.BusinessInfo.BusinessName.Length > 24 && GlobalModules.SettingInfo.InvoiceType == 20)
                {
                    strName = GlobalModules.BusinessInfo.BusinessName;
                }
                else if (GlobalModules.BusinessInfo.BusinessName.Contains("\n"))
                {
                    strName = GlobalModules.BusinessInfo.BusinessName;
                }
                else
                {
                    strName = GlobalModules.BusinessInfo.BusinessName;
                }

                // Pads one specific phrase with a leading and trailing space. This runs on every
                // result, including the fixed two-line forms above.
                strName = strName.Replace("7 Garments", " 7 Garments ");


                if (GlobalModules.BusinessInfo.BusinessName.ToUpper() == "SAMPLE FABRIC CARE")
                {
                    // The header opens with escClear, centering and big characters so the name
                    // prints large and centered. Both branches of this test emit the same text.
                    strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBigCharOn + strName + "\n";
                }
                else
                {
                    strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBigCharOn + strName + "\n";
                }

                // This tests the assembled header text rather than BusinessName, so it matches
                // when the marker appears in the printed name. For that business the phone goes
                // out in double width, followed by an extra centered, emphasized line. Every other
                // business gets the phone after big characters are turned off.
                if (strData.ToUpper().Contains("DEMO LAUNDRY"))
                {
                    strData = strData + GlobalModules.RawPrinterHelper.escDoubleWidth + GlobalModules.BusinessInfo.PhoneNo + "\n";
                    strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escCenter + "EXAMPLE PLAZA\n";
                }

                if (!strData.ToUpper().Contains("DEMO LAUNDRY"))
                {
                    strData = strData + GlobalModules.RawPrinterHelper.escBigCharOff + GlobalModules.BusinessInfo.PhoneNo + "\n";
                }

                // escBigCharOff is sent again here so the large name mode cannot carry into the
                // address and the city, state and zip line, which print emphasized at normal size.
                strData = strData + GlobalModules.RawPrinterHelper.escBigCharOff + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.BusinessInfo.Address + "\n";
                strData = strData + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.BusinessInfo.City + " " + GlobalModules.BusinessInfo.State + " " + GlobalModules.BusinessInfo.Zipcode + "\n";

                // With BigLetterForDropDate 0 the drop date prints in the header. With 1 it is
                // printed later as a separate "Drop :" line in the type 1 layout, and any other
                // value puts it in neither place. The format is the abbreviated day name in
                // capitals, the short date and the long time, all in the current culture.
                if (GlobalModules.Options.BigLetterForDropDate == 0)
                {
                    // When editing with EditedDateOption 1, the original drop time is shown
                    // instead of the current time. This matches how slip.DropDate is set before
                    // saving in the edit branch further down.
                    if (GlobalModules.Options.EditedDateOption == 1 && Page_boEditMode)
                    {
                        strData = strData + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime);
                    }
                    else
                    {
                        strData = strData + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                    }
                }

                // Ends the business block with a blank line before the customer block chosen by
                // InvoiceType.
                strData = strData + "\n\n";

                // InvoiceType picks one of three customer-block layouts (0, 1, 2). Any other value
                // adds nothing here, leaving only the header and the rule line before the body.
                // Every layout writes the invoice placeholder twice: once as visible text after
                // escBarcodeNo (or big characters) and once between escBarcodeBegin and
                // escBarcodeEnd.
                if (GlobalModules.SettingInfo.InvoiceType == 0)
                {
                    string pickupDate = getPickupDateElite();
                    // Type 0 leads with the pickup date, left-aligned in big characters, with the
                    // "(Pick Up)" label in normal size after it.
                    strData = strData + GlobalModules.RawPrinterHelper.escLeft + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate + GlobalModules.RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    strData = strData + "\n\n";
                    strData = strData + GlobalModules.RawPrinterHelper.escCenter;
                    // The visible number gets a one-letter suffix: E in edit mode, Q in quick
                    // mode, none otherwise. Edit mode wins if both flags are set. The barcode copy
                    // never has the suffix, so for invoice 1234 in edit mode the text reads 1234E
                    // while the barcode section carries 1234.
                    if (Page_boEditMode)
                    {
                        strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    strData = strData + "\n";
                    strData = strData + GlobalModules.RawPrinterHelper.escBarcodeHeight + GlobalModules.RawPrinterHelper.escBarcodeBegin + "%$%$%$" + GlobalModules.RawPrinterHelper.escBarcodeEnd + GlobalModules.RawPrinterHelper.escClear;
                    strData = strData + "\n";
                    // The customer label text is printed in capitals. If lblCustomerInfo.Content
                    // is null, ToString throws and the catch at the end stops the job.
                    strData = strData + " " + GlobalModules.RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    strData = strData + "\n";
                    // Type 0 always prints the full phone number, whatever PhoneNoShow says, and
                    // never prints an employee name.
                    strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;

                }
                else if (GlobalModules.SettingInfo.InvoiceType == 1)
                {
                    // Type 1 has two orders. Most businesses get name, phone and optional drop
                    // date first, then the number and barcode. The business matched by the else
                    // branch gets the number and barcode first, then the name and an unlabelled
                    // full phone.
                    if (!GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("DEMO LAUNDRY"))
                    {
                        // strBlankSpace is a left indent shared by these lines and by the
                        // employee-name field width further down.
                        strData = strData + GlobalModules.RawPrinterHelper.escLeft + strBlankSpace + GlobalModules.RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString();
                        strData = strData + "\n";

                        // The employee name is placed after the phone. OWNER prints as Manager,
                        // then PrintEmployeeID 0 blanks the name entirely, so the rename only
                        // matters when IDs are printed.
                        string empName = getEmployeeName();
                        if (empName.ToUpper() == "OWNER")
                        {
                            empName = "Manager";
                        }
                        if (GlobalModules.Options.PrintEmployeeID == 0)
                        {
                            empName = "";
                        }

                        if (GlobalModules.Options.PhoneNoShow == 0)
                        {
                            // PhoneNoShow 0 masks all but the last phone part and 1 prints it in
                            // full. Any other value prints no phone line, and with it no employee
                            // name. PadLeft(20 - strBlankSpace.Length) right-aligns the name in a
                            // field that shrinks as the indent grows: with a two-space indent,
                            // Manager becomes 11 spaces plus the name. An indent longer than 20
                            // makes the width negative, and PadLeft throws.
                            strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (***) *** -" + customer.PhoneLast + GlobalModules.RawPrinterHelper.escBigCharOff + empName.PadLeft(20 - strBlankSpace.Length) + "\n";
                        }
                        else if (GlobalModules.Options.PhoneNoShow == 1)
                        {
                            if (GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("DEMO LAUNDRY"))
                            {
                                strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escBigCharOn + strBlankSpace + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + GlobalModules.RawPrinterHelper.escBigCharOff + empName.PadLeft(20 - strBlankSpace.Length) + "\n";
                            }
                            else
                            {
                                strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + GlobalModules.RawPrinterHelper.escBigCharOff + empName.PadLeft(20 - strBlankSpace.Length) + "\n";
                            }
                        }
                        // With the big-letter option, the drop date moves here as a double-height
                        // "Drop :" line. It always uses the current time, not the original drop
                        // time the header form can use.
                        if (GlobalModules.Options.BigLetterForDropDate == 1)
                        {
                            strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escDoubleHeight + strBlankSpace + "Drop : " + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) + "\n";
                        }
                        // The pickup text is read even when PrintTopReady is off. When the option
                        // is 1, the first three characters print right-aligned in capitals after
                        // escBarcodeNo01, ahead of the invoice number. Substring(0, 3) throws if
                        // the returned text is shorter than three characters.
                        string pickupDate = getPickupDateElite();
                        if (GlobalModules.Options.PrintTopReady == 1)
                        {
                            strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escBarcodeNo01 + GlobalModules.RawPrinterHelper.escRight + pickupDate.Substring(0, 3).ToUpper();
                            strData = strData + "\n";
                        }

                        strData = strData + GlobalModules.RawPrinterHelper.escCenter;
                        // For one business the visible number uses big characters instead of
                        // escBarcodeNo. The E and Q suffix rule is the same.
                        if (GlobalModules.BusinessInfo.BusinessName.ToUpper() == "TEST VALET")
                        {
                            if (Page_boEditMode)
                            {
                                strData = strData + GlobalModules.RawPrinterHelper.escBigCharOn + "%$%$%$E";
                            }
                            else if (Page_boQuickMode)
                            {
                                strData = strData + GlobalModules.RawPrinterHelper.escBigCharOn + "%$%$%$Q";
                            }
                            else
                            {
                                strData = strData + GlobalModules.RawPrinterHelper.escBigCharOn + "%$%$%$";
                            }
                        }
                        else
                        {
                            if (Page_boEditMode)
                            {
                                strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                            }
                            else if (Page_boQuickMode)
                            {
                                strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                            }
                            else
                            {
                                strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                            }
                        }
                        strData = strData + "\n";
                        // Unlike the type 0 and type 2 barcodes, this one also sends
                        // escBarcodeWidth before escBarcodeBegin.
                        strData = strData + GlobalModules.RawPrinterHelper.escBarcodeHeight + GlobalModules.RawPrinterHelper.escBarcodeWidth + GlobalModules.RawPrinterHelper.escBarcodeBegin + "%$%$%$" + GlobalModules.RawPrinterHelper.escBarcodeEnd + GlobalModules.RawPrinterHelper.escClear;
                    }
                    else
                    {
                        // The matched business gets the number and barcode before the customer
                        // name. Its phone is always printed in full in big characters, with no
                        // PhoneNoShow masking and no indent.
                        strData = strData + GlobalModules.RawPrinterHelper.escCenter;
                        if (Page_boEditMode)
                        {
                            strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                        }
                        else if (Page_boQuickMode)
                        {
                            strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                        }
                        else
                        {
                            strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                        }

                        strData = strData + "\n";
                        strData = strData + GlobalModules.RawPrinterHelper.escBarcodeHeight + GlobalModules.RawPrinterHelper.escBarcodeBegin + "%$%$%$" + GlobalModules.RawPrinterHelper.escBarcodeEnd + GlobalModules.RawPrinterHelper.escClear;
                        strData = strData + GlobalModules.RawPrinterHelper.escLeft + GlobalModules.RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString();
                        strData = strData + "\n";

                        string empName = getEmployeeName();
                        if (empName.ToUpper() == "OWNER")
                        {
                            empName = "Manager";
                        }
                        if (GlobalModules.Options.PrintEmployeeID == 0)
                        {
                            empName = "";
                        }

                        // The employee field here uses the same 20 - strBlankSpace.Length width as
                        // the other type 1 branch, even though this line itself has no indent.
                        strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escBigCharOn + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + GlobalModules.RawPrinterHelper.escBigCharOff + empName.PadLeft(20 - strBlankSpace.Length) + "\n";

                    }
                }
                else if (GlobalModules.SettingInfo.InvoiceType == 2)
                {
                    // Type 2 prints the optional top ready marker, then the number and barcode,
                    // then the customer name passed through UppercaseWords with a one-space
                    // indent.
                    string pickupDate = getPickupDateElite();
                    if (GlobalModules.Options.PrintTopReady == 1)
                    {
                        strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escBarcodeNo01 + GlobalModules.RawPrinterHelper.escRight + pickupDate.Substring(0, 3).ToUpper();
                        strData = strData + "\n";
                    }

                    strData = strData + GlobalModules.RawPrinterHelper.escCenter;

                    if (Page_boEditMode)
                    {
                        strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strData = strData + GlobalModules.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    strData = strData + "\n";
                    strData = strData + GlobalModules.RawPrinterHelper.escBarcodeHeight + GlobalModules.RawPrinterHelper.escBarcodeBegin + "%$%$%$" + GlobalModules.RawPrinterHelper.escBarcodeEnd + GlobalModules.RawPrinterHelper.escClear;
                    strData = strData + GlobalModules.RawPrinterHelper.escClear + "\n";

                    string customerName = GlobalModules.GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    strData = strData + GlobalModules.RawPrinterHelper.escLeft + GlobalModules.RawPrinterHelper.escBigCharOn + " " + customerName;
                    strData = strData + "\n";

                    string empName = getEmployeeName();
                    if (empName.ToUpper() == "OWNER")
                    {
                        empName = "Manager";
                    }
                    if (GlobalModules.Options.PrintEmployeeID == 0)
                    {
                        empName = "";
                    }

                    // Type 2 uses a fixed two-space indent and a fixed PadLeft(18) for the
                    // employee name instead of strBlankSpace. PhoneNoShow values other than 0 and
                    // 1 again print no phone line.
                    if (GlobalModules.Options.PhoneNoShow == 0)
                    {
                        strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escDoubleHeight + "  Phone No. : (***) *** -" + customer.PhoneLast + GlobalModules.RawPrinterHelper.escBigCharOff + empName.PadLeft(18) + "\n";
                    }
                    else if (GlobalModules.Options.PhoneNoShow == 1)
                    {
                        strData = strData + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escDoubleHeight + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + GlobalModules.RawPrinterHelper.escBigCharOff + empName.PadLeft(18) + "\n";
                    }
                }

                if (GlobalModules.Options.InvoiceOption2 == 1)
                {
                    // InvoiceOption2 1 adds the customer ID on its own emphasized line. The rule
                    // line that follows closes the header shared by every copy and slip.
                    strData = strData + "\n" + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escEmpOn + "  " + customer.CustomerID;
                }
                strData = strData + "\n" + GlobalModules.RawPrinterHelper.escClear + "================================================";

                // Two bodies are built from the same order. getBodyString(0) feeds the store copy,
                // and getBodyString(1) feeds the customer copy when PriceAtInvoice is 1 or 11.
                // Each ends with a dashed rule.
                string strMiddle = GlobalModules.RawPrinterHelper.escEmpOn + getBodyString(0);
                string strMiddlePrice = GlobalModules.RawPrinterHelper.escEmpOn + getBodyString(1);

                strMiddle = strMiddle + "------------------------------------------------";
                strMiddlePrice = strMiddlePrice + "------------------------------------------------";

                // strBottom becomes the store footer. strBottomPrice is copied from it once the
                // piece count is written, so it shares the count line but none of the money lines
                // added after the copy. Later blocks append to both where both copies need them.
                string strBottom = "";
                string strBottomPrice = "";

                // TotalHowShow picks how the piece total is shown after escBarcodeNo01. Values
                // other than 0, 1 and 2 leave the count out and only the rule follows. Mode 0
                // prints the total plus "Total Pcs", and a shirt count such as (S4) when shirts
                // are present.
                if (GlobalModules.Options.TotalHowShow == 0)
                {
                    strBottom = " " + GlobalModules.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + GlobalModules.RawPrinterHelper.escBigCharOff + GlobalModules.RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (Page_intShirtPcs > 0)
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                }
                else if (GlobalModules.Options.TotalHowShow == 1)
                {
                    if (GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("DEMO LAUNDRY"))
                    {
                        // One business gets the total in reverse print framed by
                        // escBarcodeNo01Height. escReversePrintOff is sent below for every
                        // business.
                        strBottom = GlobalModules.RawPrinterHelper.escReversePrint + GlobalModules.RawPrinterHelper.escBarcodeNo01Height + " " + GlobalModules.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + GlobalModules.RawPrinterHelper.escBarcodeNo01Height;
                    }
                    else
                    {
                        strBottom = " " + GlobalModules.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    }

                    // Mode 1 splits the total, read from lblTotalPcs through Convert.ToInt16, into
                    // two parts. ShirtInvoiceItems 0 gives D and S, and any other value gives D
                    // and L. Example: 10 pieces with 4 shirts prints (D:6, S:4)Pcs. A label that
                    // is not a whole number in Int16 range throws, and the catch ends the job.
                    if (GlobalModules.Options.ShirtInvoiceItems == 0)
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escReversePrintOff + GlobalModules.RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) + ", S:" + Page_intShirtPcs.ToString() + ")" + GlobalModules.RawPrinterHelper.escBigCharOff + GlobalModules.RawPrinterHelper.escEmpOn + "Pcs";
                    }
                    else
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escReversePrintOff + GlobalModules.RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intLaundryPcs) + ", L:" + Page_intLaundryPcs.ToString() + ")" + GlobalModules.RawPrinterHelper.escBigCharOff + GlobalModules.RawPrinterHelper.escEmpOn + "Pcs";
                    }

                }
                else if (GlobalModules.Options.TotalHowShow == 2)
                {
                    strBottom = " " + GlobalModules.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();

                    // Mode 2 lists only non-zero categories: D from dry cleaning, S from shirts, L
                    // from laundry minus shirts, and A, P and O from the alteration, press and
                    // household counts. Example: D 3, S 2, laundry 5 and household 1 give (D:3 S:2
                    // L:3 O:1), 17 characters. Adding A 1 makes it 21 characters, and at 18 or
                    // more the list is moved to its own line.
                    string strPcsInfo = "(";
                    if (Page_DryCleaningPcs > 0)
                    {
                        strPcsInfo = strPcsInfo + "D:" + Page_DryCleaningPcs.ToString();
                    }
                    if (Page_intShirtPcs > 0)
                    {
                        strPcsInfo = strPcsInfo + " S:" + Page_intShirtPcs.ToString();
                    }
                    if ((Page_LaundryPcs - Page_intShirtPcs) > 0)
                    {
                        strPcsInfo = strPcsInfo + " L:" + (Page_LaundryPcs - Page_intShirtPcs).ToString();
                    }
                    if (Page_AlterationPcs > 0)
                    {
                        strPcsInfo = strPcsInfo + " A:" + Page_AlterationPcs.ToString();
                    }
                    if (Page_PressPcs > 0)
                    {
                        strPcsInfo = strPcsInfo + " P:" + Page_PressPcs.ToString();
                    }
                    if (Page_HouseHoldPcs > 0)
                    {
                        strPcsInfo = strPcsInfo + " O:" + Page_HouseHoldPcs.ToString();
                    }
                    strPcsInfo = strPcsInfo.TrimStart() + ")";
                    if (strPcsInfo.Length >= 18)
                    {
                        strPcsInfo = "\n" + strPcsInfo;
                    }
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escBigCharOn + strPcsInfo;
                }
                strBottom = strBottom + "\n";
                strBottom = strBottom + GlobalModules.RawPrinterHelper.escClear + "------------------------------------------------";
                strBottom = strBottom + "\n";
                strBottomPrice = strBottom;

                // Money lines are right-aligned. Each amount is "$" plus an invariant-culture
                // value with two decimals, left-padded to 10 characters so the colons line up;
                // $12.50 becomes four spaces then $12.50.
                strBottom = strBottom + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";

                if (slip.Discount > 0)
                {
                    // For one business the discount label is prefixed with a percentage:
                    // DiscountDC if positive, otherwise DiscountOT. strDiscountPercentOption is a
                    // field, so when neither is positive it keeps whatever it held before.
                    if (GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("DEMO LAUNDRY"))
                    {
                        if (customer.DiscountDC > 0)
                        {
                            strDiscountPercentOption = customer.DiscountDC + "%";
                        }
                        else if (customer.DiscountOT > 0)
                        {
                            strDiscountPercentOption = customer.DiscountOT + "%";
                        }
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escRight + strDiscountPercentOption + " Discount :" + ("-$" + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                    }
                    else
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escRight + "Discount :" + ("-$" + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                    }
                }

                // Discount and tax lines appear only when their amounts are positive. A zero value
                // prints no line at all.
                if (slip.Tax > 0)
                {
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The zero-pay figure combines deposit and payment made with that method. It
                // prints under the configured ZeroPayName and also forces the Total line below.
                decimal decZeroPaytotal = slip.DepositZeropay + slip.PaymentZeropay;
                if (decZeroPaytotal > 0)
                {
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escRight + " " + GlobalModules.Options.ZeroPayName + " :" + ("$" + decZeroPaytotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The Total line appears only when the amount differs from the subtotal or a
                // zero-pay amount exists. It prints slip.Amount plus PaymentZeropay, without the
                // zero-pay deposit. The same-day surcharge prints from Page_SameDayAmount as
                // stored text, unless that text is exactly 0.00.
                if (slip.Amount != slip.Subtotal || decZeroPaytotal > 0)
                {
                    if (Page_SameDayAmount != "0.00")
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }

                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escRight + "   Total :" + ("$" + (slip.Amount + slip.PaymentZeropay).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.Credit > 0)
                {
                    // This credit line and the Deposit or Paid line carry no escEmpOn or escRight
                    // of their own, so they inherit whatever modes are still active from the line
                    // before.
                    strBottom = strBottom + " Credit :" + ("$" + slip.Credit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // decPaytotal adds all four deposit methods and all four payment methods. Example:
                // a 10.00 cash deposit plus a 5.50 card payment prints $15.50.
                decimal decPaytotal = slip.DepositCash + slip.DepositCredit + slip.DepositCheck + slip.DepositZeropay;
                decPaytotal = decPaytotal + slip.PaymentCash + slip.PaymentCredit + slip.PaymentCheck + slip.PaymentZeropay;



                // An unset PickupDate is the default DateTime, whose short date text is 1/1/0001
                // under a month/day/year culture. That case labels the sum Deposit, and a set
                // pickup date labels it Paid. The same text test also separates the picked-up and
                // ready footers below.
                if (slip.PickupDate.ToShortDateString() == "1/1/0001")
                {
                    strBottom = strBottom + " Deposit :" + ("$" + decPaytotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                }
                else
                {
                    strBottom = strBottom + " Paid :" + ("$" + decPaytotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);

                }
                strBottom = strBottom + "\n";

                // Status codes 1 and 2 print LATER instead of a balance. Otherwise type 0 uses "$"
                // and types 1 and 2 use "$ " before the amount. Other types print no balance text
                // but still end the line.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
                }
                else
                {
                    if (GlobalModules.SettingInfo.InvoiceType == 0)
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (GlobalModules.SettingInfo.InvoiceType == 1)
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (GlobalModules.SettingInfo.InvoiceType == 2)
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    strBottom = strBottom + "\n";
                    // PREPAID is shown when nothing is owed, the amount is positive and the order
                    // is not picked up. If the slip has ALPcs, it also needs a positive ALAmt.
                    // PREPAID goes on the store footer only.
                    if (slip.Balance == 0 && slip.Amount > 0)
                    {
                        if (slip.PickupDate.ToShortDateString() == "1/1/0001")
                        {
                            if (slip.ALPcs > 0)
                            {
                                if (slip.ALAmt > 0)
                                {
                                    strBottom = strBottom + "\n" + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                                }
                            }
                            else
                            {
                                strBottom = strBottom + "\n" + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                            }
                        }
                    }
                }

                // customer.Credit is a string parsed with invariant culture, and a non-numeric
                // value throws. The remaining credit shown is the customer's credit minus what
                // this slip used: 20 minus 5 prints "You have credit $15.00."
                decimal decCredit = Convert.ToDecimal(customer.Credit, System.Globalization.CultureInfo.InvariantCulture);
                
                if (decCredit > 0)
                {
                    decimal decCrealit = decCredit - slip.Credit;
                    string strCrealit = decCrealit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    strBottom = strBottom + "\n" + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escEmpOn + " ** You have credit $" + strCrealit + ".\n";
                }

                // PrtAltCondition is compared as the string "1". ConditionMsg1 then goes on both
                // copies, right-aligned.
                if (GlobalModules.SettingInfo.PrtAltCondition == "1")
                {
                    strBottom = strBottom + "\n" + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escRight + GlobalModules.SettingInfo.ConditionMsg1 + "\n";
                    strBottomPrice = strBottomPrice + "\n" + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escRight + GlobalModules.SettingInfo.ConditionMsg1 + "\n";
                }

                String strDelivery = "";
                // Delivery comes from the customer record (the string "True") or from the
                // on-screen toggle. strDelivery keeps this block because the box shirt marker and
                // the shirt slips further down read and extend it.
                if (customer.Delivery == "True" || (btnDelivery.IsChecked == true))
                {
                    strDelivery = GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + GlobalModules.RawPrinterHelper.escLeft + customer.Address + "\n";
                    strBottom = strBottom + strDelivery;
                    strBottomPrice = strBottomPrice + strDelivery;
                }

                // A picked-up slip shows the Picked Up banner with the original drop time and the
                // pickup time. Otherwise types 1 and 2 print a Ready block: the first three
                // characters of the pickup text after escBarcodeNo and the rest in big characters.
                // In edit mode the original drop date follows.
                if (slip.PickupDate.ToShortDateString() != "1/1/0001")
                {
                    strBottom = strBottom + "\n" + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBigCharOn + "*** Picked Up ***\n";
                    strBottomPrice = strBottomPrice + "\n" + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBigCharOn + "*** Picked Up ***\n";
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                    strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escClear + "Picked up: " + string.Format("{0:ddd}", slip.PickupDate).ToUpper() + " " + string.Format("{0:d}", slip.PickupDate) + " " + string.Format("{0:T}", slip.PickupDate) + "\n";
                    strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escClear + "Picked up: " + string.Format("{0:ddd}", slip.PickupDate).ToUpper() + " " + string.Format("{0:d}", slip.PickupDate) + " " + string.Format("{0:T}", slip.PickupDate) + "\n";
                }
                else
                {
                    if (GlobalModules.SettingInfo.InvoiceType == 1)
                    {
                        string pickupDate = getPickupDateElite();
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escLeft + "Ready:\n";
                        strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escLeft + "Ready:\n";

                        if (GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("DEMO LAUNDRY"))
                        {
                            // For one business the store copy wraps the first three characters in
                            // reverse print with escBarcodeNo. The customer copy prints them the
                            // same way but without escBarcodeNo.
                            strBottom = strBottom + GlobalModules.RawPrinterHelper.escReversePrint + GlobalModules.RawPrinterHelper.escBarcodeNoHeight + " " + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBarcodeNoHeight + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escReversePrintOff + pickupDate.Substring(3) + "\n";
                            strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escReversePrint + GlobalModules.RawPrinterHelper.escBarcodeNoHeight + " " + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBarcodeNoHeight + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escReversePrintOff + pickupDate.Substring(3) + "\n";
                        }
                        else
                        {
                            strBottom = strBottom + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                            strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                        }

                    }
                    else if (GlobalModules.SettingInfo.InvoiceType == 2)
                    {
                        string pickupDate = getPickupDateElite();
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escLeft + "Ready:\n";
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                        strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escLeft + "Ready:\n";
                        strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                    }

                    if (Page_boEditMode)
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                        strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                    }
                }

                // The same-day banner, the invoice memo and the customer note go on both copies.
                // The memo and note print only when they are not empty strings.
                if (boSameDayService)
                {
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                    strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }
                if (strInvoiceMemo != "")
                {
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                    strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                    strBottomPrice = strBottomPrice + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }

                // strPrinting is the customer footer. PriceAtInvoice 1 uses strBottomPrice (no
                // money lines), and any other value takes strBottom as built so far, totals
                // included. From here the two footers diverge: strPrinting gets hours and customer
                // texts, and strBottom gets marker blocks and store texts.
                string strPrinting = "";
                if (GlobalModules.Options.PriceAtInvoice == 1)
                {
                    strPrinting = strBottomPrice;
                }
                else
                {
                    strPrinting = strBottom;
                }

                if (GlobalModules.Options.PrintBusinessHours == 1)
                {
                    if (Page_BusinessHour1.Length > 5)
                    {
                        if (GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("DEMO LAUNDRY"))
                        {
                            strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + "\nHave a Nice day !\n";
                        }

                        strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escCenter + "\n---- Business Hours ----\n";
                        if (GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("SAMPLEVILLE"))
                        {
                            strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escDoubleWidth + GlobalModules.RawPrinterHelper.escCenter + Page_BusinessHour1 + "\n";
                        }
                        else
                        {
                            strPrinting = strPrinting + Page_BusinessHour1 + "\n";
                        }
                    }
                    if (Page_BusinessHour2.Length > 5)
                    {
                        strPrinting = strPrinting + Page_BusinessHour2 + "\n";
                    }
                    if (Page_BusinessHour3.Length > 5)
                    {
                        strPrinting = strPrinting + Page_BusinessHour3 + "\n";
                    }
                    if (Page_BusinessHour4.Length > 5)
                    {
                        strPrinting = strPrinting + Page_BusinessHour4 + "\n";
                    }
                }
                else
                {
                    strPrinting = strPrinting + "\n" + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter;
                }

                strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear;

                // When the order is made only of shirts and shirt copies are enabled, the store
                // copy gets a SHIRT marker, plus BOX * BOX when boxed. Otherwise a boxed order
                // gets only BOX * BOX, and one business also adds it to the customer copy.
                if (GlobalModules.Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) == 0)
                {
                    strBottom = strBottom + "\n";

                    if (Page_boBox)
                    {
                        strDelivery = GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        strBottom = strBottom + strDelivery;
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strBottom = strBottom + "\n\n";
                    }
                    else
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        strBottom = strBottom + "\n";
                    }
                }
                else
                {
                    if (Page_boBox)
                    {
                        strBottom = strBottom + "\n";
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strBottom = strBottom + "\n\n";
                        if (GlobalModules.BusinessInfo.BusinessName.ToString().ToUpper().Contains("PLACEHOLDER PRESS"))
                        {
                            strPrinting = strPrinting + "\n";
                            strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                            strPrinting = strPrinting + "\n\n";
                        }
                    }
                }

                // An all-household order with household copies enabled gets a HOUSEHOLD marker on
                // the store copy. Mixed orders get separate household slips further down instead.
                if (GlobalModules.Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) == 0)
                {
                    strBottom = strBottom + "\n";
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    strBottom = strBottom + "\n";
                }

                if (GlobalModules.Options.Endline1 != "" && GlobalModules.Options.Endline1.Length > 3)
                {
                    strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline1 + "\n";
                    if (!GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("MODEL ALTERATIONS"))
                    {
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + "\n" + GlobalModules.Options.Endline1 + "\n";
                    }
                    if (GlobalModules.Options.Endline2 != "" && GlobalModules.Options.Endline2.Length > 3)
                    {
                        strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline2 + "\n";
                        if (!GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("MODEL ALTERATIONS"))
                        {
                            strBottom = strBottom + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline2 + "\n";
                        }
                        if (GlobalModules.Options.Endline3 != "" && GlobalModules.Options.Endline3.Length > 3)
                        {
                            strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline3 + "\n";
                            if (!GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("MODEL ALTERATIONS"))
                            {
                                strBottom = strBottom + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline3 + "\n";
                            }
                        }
                    }
                }
                else
                {
                    if (GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("DEMO LAUNDRY"))
                    {
                        strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escCenter + "\nIn Accordance With New Jersey State \nLaw. All Household Items Will Be Levied\nBy New Jersey State Sales Tax\n\n";
                        if (customer.IntCom2 == 0)
                        {
                            strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBigCharOn + "WELCOME NEW CUSTOMER\n\n";
                        }
                        strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + "---- Thank you for your business. ----\n";
                        strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escDoubleWidth +"Customer Copy\n";
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escDoubleWidth +"Store Copy\n";
                    }
                    else
                    {
                        strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + "Thank you very much.\n";//customer text bottom
                        strPrinting = strPrinting + "Customer Copy\n";//customer text bottom
                        strBottom = strBottom + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + "Store Copy\n";//store text bottom
                    }
                }

                // Extra blank lines per copy come from the options. Printers whose configured name
                // contains the checked marker get more feeds and escCut, and all others get
                // escCutPaperAfterFeed. This test reads localSettingInfo.InvoicePrinterName, while
                // the later null checks test PrinterName.
                for (int i = 0; i < GlobalModules.Options.EndBlankLinesForCustomer; i++)
                {
                    strPrinting = strPrinting + "\n";
                }
                if (GlobalModules.localSettingInfo.InvoicePrinterName.ToUpper().Contains("JOLIMARK"))
                {
                    strPrinting = strPrinting + "\n\n\n\n\n\n";
                    strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escCut;
                    strPrinting = (strPrinting == null) ? "" : strPrinting;
                }
                else
                {
                    strPrinting = strPrinting + GlobalModules.RawPrinterHelper.escCutPaperAfterFeed;
                    if (!GlobalModules.BusinessInfo.BusinessName.ToUpper().Contains("DEMO LAUNDRY"))
                    {
                        strPrinting = strPrinting + "\n";
                    }                    
                }

                for (int i = 0; i < GlobalModules.Options.EndBlankLinesForStore; i++)
                {
                    strBottom = strBottom + "\n";
                }
                if (GlobalModules.localSettingInfo.InvoicePrinterName.ToUpper().Contains("JOLIMARK"))
                {
                    strBottom = strBottom + "\n\n\n\n";
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escCut;
                    strBottom = strBottom + "\n";
                }
                else
                {
                    strBottom = strBottom + GlobalModules.RawPrinterHelper.escCutPaperAfterFeed;
                    strBottom = strBottom + "\n";
                }

                // Each main copy is header, body and footer joined by newlines. strPrintingPrice
                // is the customer copy, with the priced body when PriceAtInvoice is 1 or 11.
                // strPrint is the store copy, with the plain body and strBottom. PriceAtInvoice 11
                // therefore pairs the priced body with a footer that still carries the totals.
                string strPrint = "";
                string strPrintingPrice = "";
                if (GlobalModules.Options.PriceAtInvoice == 1 || GlobalModules.Options.PriceAtInvoice == 11)
                {
                    strPrintingPrice = strData + "\n" + strMiddlePrice + "\n" + strPrinting;
                }
                else
                {
                    strPrintingPrice = strData + "\n" + strMiddle + "\n" + strPrinting;
                }

                strPrint = strData + "\n" + strMiddle + "\n" + strBottom;
                if (PrinterName.Contains("Jolimark"))
                {
                    strPrintingPrice = (strPrintingPrice == null) ? "" : strPrintingPrice;
                    strPrint = (strPrint == null) ? "" : strPrint;
                }

                // Copy state is reset on every run: EditCopies 0, not cancelled, alteration
                // message 1. intWhatCopies 2 (the store copy) is the default when no dialog is
                // shown.
                EditCopies = 0;
                Page_boCopiesCancelled = false;
                PrintAlterPriceMessage = 1;
                int intWhatCopies = 2;
                if (Page_boEditMode)
                {
                    // Edit mode asks how many copies and tags to print. The dialog starts with the
                    // non-shirt and shirt piece counts as tag counts, and with the alteration
                    // message preset from PrtAltCondition. OK copies the choices back. Cancel sets
                    // Page_boCopiesCancelled, returns to history when reprinting, and leaves
                    // before the invoice number is fetched or anything is saved. Any other result
                    // keeps the defaults.
                    dlgHowManyCopies dlgCopies = new dlgHowManyCopies();
                    dlgCopies.EditMode = true;
                    dlgCopies.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    dlgCopies.NoShirtTag = Page_intShirtPcs;
                    if (GlobalModules.SettingInfo.PrtAltCondition == "1")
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
                        intWhatCopies = dlgCopies.WhatCopies;
                    }
                    else if (dlgCopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        Page_boCopiesCancelled = true;
                        if (Page_boReprint)
                        {
                            returnToHistory();
                        }
                        return;
                    }
                }

                // The invoice number is fetched only now and replaces every placeholder in both
                // main copies. strData still holds the placeholder, so each slip section below
                // substitutes it separately.
                Page_invoiceNo = getInvoiceNo();
                strPrint = strPrint.Replace("%$%$%$", Page_invoiceNo.ToString());
                strPrintingPrice = strPrintingPrice.Replace("%$%$%$", Page_invoiceNo.ToString());

                // The reprint branch calls no save method. With no copies and no tags it just
                // returns to history. Otherwise WhatCopies 1 prints the customer copy and 2 the
                // store copy, EditCopies times, while 3 prints neither and falls through to the
                // shirt slip. Tags go to Print_Star700Tag when a tag printer is set, No Tag is
                // unchecked and at least one tag was requested.
                if (Page_boReprint)
                {
                    if (EditCopies == 0 && EditedNoDCTag + EditedNoShirtTag == 0)
                    {
                        returnToHistory();
                        return;
                    }
                    for (int i = 0; i < EditCopies; i++)
                    {
                        if (intWhatCopies == 1)
                        {
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintingPrice);
                        }
                        else if (intWhatCopies == 2)
                        {
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrint);
                        }
                    }
                    if (GlobalModules.SettingInfo.TagPrinterOption != "0")
                    {
                        if (btnNoTag.IsChecked == false && EditedNoDCTag + EditedNoShirtTag > 0)
                        {
                            Print_Star700Tag();
                        }
                    }
                    if (intWhatCopies != 3)
                    {
                        returnToHistory();
                        return;
                    }
                }
                else if (Page_boEditMode)
                {
                    // slip.DropDate is set before updateOLDInvoice and saveNEWInvoice: the
                    // original time under EditedDateOption 1, the current time otherwise.
                    // EditCopies 0 returns with no printing, including slips. One copy prints the
                    // chosen kind, two print customer then store, and three add a second store
                    // copy. Counts above three print no main copy.
                    if (GlobalModules.Options.EditedDateOption == 1 && Page_boEditMode)
                    {
                        slip.DropDate = Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }
                    updateOLDInvoice();
                    saveNEWInvoice();
                    if (EditCopies == 0)
                    {
                        return;
                    }
                    if (EditCopies == 1)
                    {
                        if (intWhatCopies == 1)
                        {
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintingPrice);
                        }
                        else if (intWhatCopies == 2)
                        {
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrint);
                        }
                    }
                    else if (EditCopies > 1)
                    {
                        if (EditCopies == 2)
                        {
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintingPrice);
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrint);
                        }
                        else if (EditCopies == 3)
                        {
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintingPrice);
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrint);
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrint);
                        }
                    }
                }
                else if (Page_boHoldMode)
                {
                    // Hold and quick modes update and save like edit mode but show no dialog. They
                    // print only store copies: NoOfDropCopies or NoOfQuickEditCopies times.
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int i = 0; i < GlobalModules.Options.NoOfDropCopies; i++)
                    {
                        GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrint);
                    }
                }
                else if (Page_boQuickMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int i = 0; i < GlobalModules.Options.NoOfQuickEditCopies; i++)
                    {
                        GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrint);
                    }
                }
                else
                {
                    // A new drop is saved with saveInvoice. Copy index 0 is the customer copy, and
                    // every later index is a store copy. intStartCopy 1 skips the customer copy
                    // when the one-copy flag and PrintOneOption 1 are both set. Delivery customers
                    // add NoOfDeliveryCopies: 2 drop copies plus 1 delivery copy print customer,
                    // store, store. A count label of "0" prints no copies.
                    saveInvoice();
                    int intStartCopy = 0;
                    if (Page_OneCopyFlag && GlobalModules.Options.PrintOneOption == 1)
                    {
                        intStartCopy = 1;
                    }
                    else
                    {
                        intStartCopy = 0;
                    }
                    int intNoOfCopies = GlobalModules.Options.NoOfDropCopies;
                    if (GlobalModules.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        intNoOfCopies = GlobalModules.Options.NoOfDropCopies + GlobalModules.Options.NoOfDeliveryCopies;
                    }
                    if (lblCount.Content.ToString() == "0")
                    {
                        intNoOfCopies = 0;
                    }
                    for (int i = intStartCopy; i < intNoOfCopies; i++)
                    {
                        if (i == 0)
                        {
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintingPrice);
                        }
                        else
                        {
                            GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrint);
                        }
                    }
                }

                // These counts of pieces outside shirts and outside laundry drive the slip tests
                // below. Both parse lblTotalPcs again with Convert.ToInt16.
                int intNonShirtPcs = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                int intNonLaundryPcs = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_LaundryPcs;
                if (lblCount.Content.ToString() != "0")
                {
                    // Separate slips need a non-zero count and one of four cases. NoOfShirtCopies
                    // 1 with shirts (ShirtInvoiceItems 0) or laundry (1) present qualifies. So
                    // does option 9 with a mixed order, where shirts or laundry sit beside other
                    // pieces. The last case is any positive NoOfBoxCopies. && binds tighter than
                    // ||, so each line stands as its own case.
                    if (GlobalModules.Options.NoOfShirtCopies == 1 && GlobalModules.Options.ShirtInvoiceItems == 0 && Page_ShirtPcs > 0 ||
                        GlobalModules.Options.NoOfShirtCopies == 1 && GlobalModules.Options.ShirtInvoiceItems == 1 && Page_LaundryPcs > 0 ||
                        GlobalModules.Options.NoOfShirtCopies == 9 && GlobalModules.Options.ShirtInvoiceItems == 0 && (Page_ShirtPcs > 0 && intNonShirtPcs > 0) ||
                        GlobalModules.Options.NoOfShirtCopies == 9 && GlobalModules.Options.ShirtInvoiceItems == 1 && (Page_LaundryPcs > 0 && intNonLaundryPcs > 0) ||
                        GlobalModules.Options.NoOfBoxCopies > 0)
                    {
                        // Option 9 also stops here when every piece is laundry. The shirt loop
                        // itself needs shirt copies and Page_intShirtPcs above zero, even when
                        // laundry slips are selected.
                        if ((GlobalModules.Options.NoOfShirtCopies != 9 || intNonLaundryPcs != 0))
                        {

                            if (GlobalModules.Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0)
                            {
                                // Option 9 prints one slip, and any other value prints that many.
                                // NoOfShirtCopies 2 prints two identical slips.
                                int aaa = 1;
                                if (GlobalModules.Options.NoOfShirtCopies == 9)
                                {
                                    aaa = 1;
                                }
                                else
                                {
                                    aaa = GlobalModules.Options.NoOfShirtCopies;
                                }

                                for (int i = 0; i < aaa; i++)
                                {
                                    // strData is changed in place. The substituted number and the
                                    // phone removal below persist into later passes and into the
                                    // box and household slips.
                                    strData = strData.Replace("%$%$%$", Page_invoiceNo.ToString());

                                    if (GlobalModules.SettingInfo.InvoiceType == 1)
                                    {
                                        // For type 1 with PrintPhoneInShirtInv 0 or 2, the phone
                                        // label is cut from the header. With BigLetterForDropDate
                                        // 0, 26 characters from the label are swapped for spaces
                                        // so the rest of the line keeps its column. With 1, 49
                                        // characters are removed outright. A missing label gives
                                        // -1 and is skipped, and Remove throws if fewer characters
                                        // remain.
                                        if (GlobalModules.Options.PrintPhoneInShirtInv == 0 || GlobalModules.Options.PrintPhoneInShirtInv == 2)
                                        {
                                            int intIndex = strData.IndexOf("Phone No. :");
                                            if (intIndex > 0)
                                            {
                                                if (GlobalModules.Options.BigLetterForDropDate == 0)
                                                {
                                                    strData = strData.Remove(intIndex, 26);
                                                    strData = strData.Insert(intIndex, "                          ");
                                                }
                                                else if (GlobalModules.Options.BigLetterForDropDate == 1)
                                                {
                                                    strData = strData.Remove(intIndex, 49);
                                                }
                                            }
                                        }
                                    }

                                    string strMiddleShirt = "";
                                    string strBottomShirt = "";
                                    // ShirtInvoiceItems 0 builds the slip from shirt items and
                                    // counts S pieces, and 1 uses laundry items and counts L.
                                    // Other values leave the body and the count empty.
                                    if (GlobalModules.Options.ShirtInvoiceItems == 0)
                                    {
                                        strMiddleShirt = GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                                        strMiddleShirt = strMiddleShirt + "------------------------------------------------";
                                        strBottomShirt = GlobalModules.RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString();
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) + ", S:" + Page_intShirtPcs.ToString() + ")" + GlobalModules.RawPrinterHelper.escBigCharOff + GlobalModules.RawPrinterHelper.escEmpOn + "Pcs";
                                    }
                                    else if (GlobalModules.Options.ShirtInvoiceItems == 1)
                                    {
                                        strMiddleShirt = GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escDoubleHeight + getLaundryBodyString();
                                        strMiddleShirt = strMiddleShirt + "------------------------------------------------";
                                        strBottomShirt = GlobalModules.RawPrinterHelper.escBarcodeNo01 + Page_intLaundryPcs.ToString();
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intLaundryPcs) + ", L:" + Page_intLaundryPcs.ToString() + ")" + GlobalModules.RawPrinterHelper.escBigCharOff + GlobalModules.RawPrinterHelper.escEmpOn + "Pcs";
                                    }
                                    strBottomShirt = strBottomShirt + "\n";
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + "------------------------------------------------";
                                    strBottomShirt = strBottomShirt + "\n\n";
                                    // For a boxed order the marker is appended to strDelivery.
                                    // That variable still holds whatever was last assigned to it
                                    // (the delivery block, the box shirt marker or empty text) and
                                    // grows on each pass of this loop.
                                    if (Page_boBox)
                                    {
                                        if (GlobalModules.Options.ShirtInvoiceItems == 0)
                                        {
                                            strDelivery = strDelivery + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                            strDelivery = strDelivery + "\n";
                                        }
                                        else if (GlobalModules.Options.ShirtInvoiceItems == 1)
                                        {
                                            strDelivery = strDelivery + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "LAUNDRY";
                                            strDelivery = strDelivery + "\n";
                                        }
                                        strBottomShirt = strBottomShirt + strDelivery;

                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                        strBottomShirt = strBottomShirt + "\n\n";
                                    }
                                    else
                                    {
                                        if (GlobalModules.Options.ShirtInvoiceItems == 0)
                                        {
                                            strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                            strBottomShirt = strBottomShirt + "\n";
                                        }
                                        else if (GlobalModules.Options.ShirtInvoiceItems == 1)
                                        {
                                            strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "LAUNDRY";
                                            strBottomShirt = strBottomShirt + "\n";
                                        }

                                    }

                                    // The shirt slip repeats the delivery block in double width
                                    // and always ends with a Ready block. Both InvoiceType
                                    // branches produce the same lines.
                                    if (customer.Delivery == "True" || (btnDelivery.IsChecked == true))
                                    {
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escDoubleWidth + "\n*** DELIVERY ***\n" + GlobalModules.RawPrinterHelper.escLeft + customer.Address + "\n";
                                    }

                                    if (GlobalModules.SettingInfo.InvoiceType == 1)
                                    {
                                        string pickupDate = getPickupDateElite();
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escLeft + "Ready:\n";
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n\n";
                                    }
                                    else
                                    {
                                        string pickupDate = getPickupDateElite();
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escLeft + "Ready:\n";
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n\n";
                                    }


                                    if (GlobalModules.Options.Endline1 != "")
                                    {
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + "\n" + GlobalModules.Options.Endline1 + "\n";
                                        if (GlobalModules.Options.Endline2 != "")
                                        {
                                            strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline2 + "\n";
                                            if (GlobalModules.Options.Endline3 != "")
                                            {
                                                strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline3 + "\n";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + "Thank you very much.\n";
                                    }
                                    // When PrintWithDrycleaning is 1, "With Drycleaning" flags a
                                    // shirt slip whose order also has non-shirt pieces.
                                    if (GlobalModules.Options.PrintWithDrycleaning == 1 && Page_intShirtPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) > 0)
                                    {
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escCenter + "\nWith Drycleaning\n";
                                    }

                                    // Shirt, box and household slips always end with
                                    // escCutPaperAfterFeed, whatever the printer-name test chose
                                    // for the main copies.
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCutPaperAfterFeed;
                                    strBottomShirt = strBottomShirt + "\n";

                                    // The slip reuses the header, with the real number
                                    // substituted, but has its own body and footer. No money
                                    // totals appear on it.
                                    string strPrintShirt = strData + "\n" + strMiddleShirt + "\n" + strBottomShirt + "\n";

                                    // A reprint with WhatCopies 3 prints one slip and returns to
                                    // history at once. In edit mode a slip prints when EditCopies
                                    // is 2 or 3, or 1 with WhatCopies 3. Outside edit mode,
                                    // EditCopies stays 0 and the slip always prints.
                                    if (Page_boReprint && intWhatCopies == 3)
                                    {
                                        GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintShirt);
                                        returnToHistory();
                                        return;
                                    }
                                    else if (EditCopies == 1 && (intWhatCopies == 3))
                                    {
                                        GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintShirt);
                                    }
                                    else if (EditCopies == 2)
                                    {
                                        GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintShirt);
                                    }
                                    else if (EditCopies == 3)
                                    {
                                        GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintShirt);
                                    }
                                    else if (!Page_boEditMode)
                                    {
                                        GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintShirt);
                                    }
                                }
                            }
                        }
                        // With NoOfBoxCopies 1 on a boxed order, this loop runs once. It stops at
                        // once when every piece is a box piece. In type 1 the phone label is
                        // blanked with the 26-character swap, without the BigLetterForDropDate
                        // check used above.
                        if (GlobalModules.Options.NoOfBoxCopies == 1 && Page_boBox)
                        {
                            strData = strData.Replace("%$%$%$", Page_invoiceNo.ToString());
                            for (int i = 0; i < GlobalModules.Options.NoOfBoxCopies; i++)
                            {
                                if (Page_intBoxPcs == Convert.ToInt16(lblTotalPcs.Content.ToString()))
                                {
                                    break;
                                }

                                if (GlobalModules.SettingInfo.InvoiceType == 1)
                                {
                                    int intIndex = strData.IndexOf("Phone No. :");
                                    if (intIndex > 0)
                                    {
                                        strData = strData.Remove(intIndex, 26);
                                        strData = strData.Insert(intIndex, "                          ");
                                    }
                                }

                                // The body comes from getShirtBoxBodyString, and the count line
                                // shows Page_intBoxPcs as Pcs(Box). Page_boBox is already true
                                // here, so the SHIRT plus BOX * BOX markers are used.
                                string strMiddleShirt = GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escDoubleHeight + getShirtBoxBodyString();
                                strMiddleShirt = strMiddleShirt + "------------------------------------------------";

                                string strBottomShirt = GlobalModules.RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + GlobalModules.RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                                strBottomShirt = strBottomShirt + "\n";
                                strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + "------------------------------------------------";
                                strBottomShirt = strBottomShirt + "\n\n";

                                if (Page_boBox)
                                {
                                    strDelivery = GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                    strBottomShirt = strBottomShirt + strDelivery;

                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                    strBottomShirt = strBottomShirt + "\n\n";
                                }
                                else
                                {
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                    strBottomShirt = strBottomShirt + "\n";
                                }

                                // In type 1 the box slip's Ready block ends with one newline.
                                // Other types add one more blank line after it.
                                if (GlobalModules.SettingInfo.InvoiceType == 1)
                                {
                                    string pickupDate = getPickupDateElite();
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escLeft + "Ready:\n";
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                                }
                                else
                                {
                                    string pickupDate = getPickupDateElite();
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escLeft + "Ready:\n";
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                                    strBottomShirt = strBottomShirt + "\n";
                                }


                                if (GlobalModules.Options.Endline1 != "")
                                {
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + "\n" + GlobalModules.Options.Endline1 + "\n";
                                    if (GlobalModules.Options.Endline2 != "")
                                    {
                                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline2 + "\n";
                                        if (GlobalModules.Options.Endline3 != "")
                                        {
                                            strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline3 + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + "Thank you very much.\n";
                                }
                                if (GlobalModules.Options.PrintWithDrycleaning == 1 && Page_intShirtPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) > 0)
                                {
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBigCharOn + GlobalModules.RawPrinterHelper.escCenter + "\nWith Drycleaning\n";
                                }

                                strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCutPaperAfterFeed;
                                strBottomShirt = strBottomShirt + "\n";

                                string strPrintShirt = strData + "\n" + strMiddleShirt + "\n" + strBottomShirt + "\n";
                                GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintShirt);
                            }

                        }
                        // When the slip test above passed, a reprint returns to history here and
                        // skips the household and rack slips. When the test failed, the reprint
                        // goes on to them.
                        if (Page_boReprint)
                        {
                            returnToHistory();
                            return;
                        }
                    }
                }

                // Household slips are printed only for mixed orders: household pieces plus other
                // pieces, with a non-zero count. NoOfHHCopies identical slips print, each with
                // getHouseHoldBodyString, the HOUSEHOLD marker and, in type 1, a Ready block.
                if (lblCount.Content.ToString() != "0" && Page_intHHPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) > 0)
                {
                    strData = strData.Replace("%$%$%$", Page_invoiceNo.ToString());

                    for (int i = 0; i < GlobalModules.Options.NoOfHHCopies; i++)
                    {
                        string strMiddleShirt = GlobalModules.RawPrinterHelper.escEmpOn + GlobalModules.RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();
                        strMiddleShirt = strMiddleShirt + "------------------------------------------------";

                        string strBottomShirt = GlobalModules.RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + GlobalModules.RawPrinterHelper.escBigCharOff + " Pcs";
                        strBottomShirt = strBottomShirt + "\n";
                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + "------------------------------------------------";
                        strBottomShirt = strBottomShirt + "\n\n";
                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        strBottomShirt = strBottomShirt + "\n\n";

                        // Only type 1 household slips show the Ready block. Other types put a
                        // single blank line in its place.
                        if (GlobalModules.SettingInfo.InvoiceType == 1)
                        {
                            string pickupDate = getPickupDateElite();
                            strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escLeft + "Ready:\n";
                            strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + GlobalModules.RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                        }
                        else
                        {
                            strBottomShirt = strBottomShirt + "\n";
                        }

                        if (GlobalModules.Options.Endline1 != "")
                        {
                            strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escClear + GlobalModules.RawPrinterHelper.escCenter + "\n" + GlobalModules.Options.Endline1 + "\n";
                            if (GlobalModules.Options.Endline2 != "")
                            {
                                strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline2 + "\n";
                                if (GlobalModules.Options.Endline3 != "")
                                {
                                    strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + GlobalModules.Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        strBottomShirt = strBottomShirt + GlobalModules.RawPrinterHelper.escCutPaperAfterFeed;
                        strBottomShirt = strBottomShirt + "\n";

                        string strPrintHH = strData + "\n" + strMiddleShirt + "\n" + strBottomShirt + "\n";
                        GlobalModules.RawPrinterHelper.PrintString(PrinterName, strPrintHH);


                    }
                }
                // Any positive PrintRackSlip prints one rack slip: invoice number, customer last
                // and first names, and an empty Rack No field, all in big characters.
                if (GlobalModules.Options.PrintRackSlip > 0)
                {
                    string strRack = GlobalModules.RawPrinterHelper.escBigCharOn + " Inv No : " + Page_invoiceNo.ToString() + "\n\n";
                    strRack = strRack + "   Name : " + customer.LastName + ", " + customer.FirstName + "\n\n";
                    strRack = strRack + "Rack No : \n\n";
                    strRack = strRack + GlobalModules.RawPrinterHelper.escCutPaperAfterFeed;
                    strRack = strRack + "\n";

                    GlobalModules.RawPrinterHelper.PrintString(PrinterName, strRack);
                }
                 
               
            }
            catch (Exception exc)
            {
                // Any exception stops the job at that point: for example, a non-numeric piece
                // label or a pickup text under three characters. Invoices already saved and copies
                // already sent stay as they are, and the full exception text is shown in a message
                // box.
                System.Windows.MessageBox.Show(exc.ToString());
            }
        }
        
    }
}
