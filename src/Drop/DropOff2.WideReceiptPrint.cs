/*
 * Builds drop-off tickets for a wide receipt printer as plain strings mixed with RawPrinterHelper
 * control sequences, then sends them out with RawPrinterHelper.PrintString. A shared header
 * (business details, date, pickup date, invoice barcode, customer and phone line) and a 42-column
 * item body are built once. Two footers follow: a store footer that carries shirt, box and
 * household banners, and a customer footer that carries business hours and a thank-you line. The
 * edit, hold, quick or new-drop mode decides whether a copy-count dialog appears and how many
 * copies of each variant print, after the invoice is saved through updateOLDInvoice and
 * saveNEWInvoice. Extra shirt, box and household slips reuse the header with only that section's
 * items.
 */
using MainModule.Common;
using MainModule.Model;
using POSLink;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Reads page state (Page_ fields, lblTotalPcs, lblCustomerInfo, customer, slip) and the
        /// Options and SettingInfo settings, so every label and the customer must be filled before
        /// it is called. It sets EditCopies, PrintAlterPriceMessage, EditedNoDCTag and
        /// EditedNoShirtTag as side effects.
        /// </summary>
        private void Print_T88Series()
        {
            // Any failure inside, such as a non-numeric piece count, a ready date shorter than
            // three characters or a printer error, is caught at the end and shown to the user.
            // Everything appended or printed before the failure stays as it was.
            try
            {
                string strPrinter = "";

                // escClear comes first so that styles left over from a previous job do not carry
                // into this header. The business name prints centred, in large characters and
                // upper case.
                strPrinter = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
                strPrinter = strPrinter + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                strPrinter = strPrinter + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                // Both branches end the header with the current day, date and time, formatted by
                // the current culture's short date and long time patterns. The original drop date
                // is printed further down, in the footer.
                if (Options.EditedDateOption == 1 && Page_boEditMode)
                {
                    strPrinter = strPrinter + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }
                else
                {
                    strPrinter = strPrinter + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);  //print current drop date.
                }
                strPrinter += "\n\n";

                //print customer/Employee/Ready/barcode etc  

                if (SettingInfo.InvoiceType == 0) //Elite
                {
                    // For InvoiceType 0 the whole pickup date string prints large and left-aligned
                    // near the top, followed by the " (Pick Up)" label in normal size.
                    string readyDate = getPickupDateElite();
                    strPrinter = strPrinter + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + readyDate + RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    strPrinter += "\n\n";

                    strPrinter += RawPrinterHelper.escCenter;
                    // The line above the barcode shows the invoice number, suffixed "E" in edit
                    // mode or "Q" in quick mode. Edit mode wins if both flags are set. The barcode
                    // itself always encodes the bare number, so the suffix only marks the printed
                    // text.
                    if (Page_boEditMode)
                    {
                        strPrinter = (strPrinter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString()) + "E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strPrinter = (strPrinter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString()) + "Q";
                    }
                    else
                    {
                        strPrinter = strPrinter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString();
                    }
                    strPrinter += "\n";
                    // escBarcodeHeight is sent before the begin and end markers so that the
                    // barcode prints at the configured height. The trailing escClear resets styles
                    // before the customer text.
                    strPrinter = strPrinter + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + Page_invoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strPrinter += "\n";
                    strPrinter = strPrinter + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    strPrinter += "\n";
                    // Type 0 always prints the full phone number, regardless of
                    // Options.PhoneNoShow.
                    strPrinter = strPrinter + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
                }
                else if (SettingInfo.InvoiceType == 1) //Economy
                {
                    strPrinter = strPrinter + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    strPrinter += "\n";

                    // An employee name of "OWNER" in any letter case is printed as "Manager". The
                    // name is blanked entirely when PrintEmployeeID is 0, and it then pads to 14
                    // spaces.
                    string empNAME = getEmployeeName();
                    if (empNAME.ToUpper() == "OWNER")
                    {
                        empNAME = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)   //0: unchecked
                    { empNAME = ""; }

                    //Added on 2/2020  

                    if (Options.PhoneNoShow == 0)
                    { strPrinter = strPrinter + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + empNAME.PadLeft(14) + "\n"; }  //Show last 4 digits of Telephone only
                    else if (Options.PhoneNoShow == 1)
                    { strPrinter = strPrinter + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + empNAME.PadLeft(14) + "\n"; }  //Show whole Telephone Numbre

                    // The ready date is fetched once here. When PrintTopReady is 1, its first
                    // three characters are printed right-aligned in the escBarcodeNo01 size above
                    // the barcode.
                    string readyDate = getPickupDateElite();

                    //Print Large Ready top
                    if (Options.PrintTopReady == 1)   //1; check
                    {
                        // Substring(0, 3) requires readyDate to have at least three characters. A
                        // shorter string throws, and the outer catch then stops the whole print.
                        strPrinter = strPrinter + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + readyDate.Substring(0, 3).ToUpper();
                        strPrinter += "\n";
                    }

                    strPrinter += RawPrinterHelper.escCenter;
                    if (Page_boEditMode)
                    {
                        strPrinter = (strPrinter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString()) + "E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strPrinter = (strPrinter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString()) + "Q";
                    }
                    else
                    {
                        strPrinter = strPrinter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString();
                    }
                    strPrinter += "\n";
                    strPrinter = strPrinter + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + Page_invoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                }
                else if (SettingInfo.InvoiceType == 2) //Economy2
                {
                    // Type 2 uses the same top-ready and barcode block as type 1, but it moves the
                    // customer and phone lines below the barcode and indents them by extra spaces.
                    string readyDate = getPickupDateElite();

                    //Print Large Ready top
                    if (Options.PrintTopReady == 1)   //1; check
                    {
                        strPrinter = strPrinter + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + readyDate.Substring(0, 3).ToUpper();
                        strPrinter += "\n";
                    }

                    strPrinter += RawPrinterHelper.escCenter;
                    if (Page_boEditMode)
                    {
                        strPrinter = (strPrinter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString()) + "E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strPrinter = (strPrinter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString()) + "Q";
                    }
                    else
                    {
                        strPrinter = strPrinter + RawPrinterHelper.escBarcodeNo + Page_invoiceNo.ToString();
                    }
                    strPrinter += "\n";
                    strPrinter = strPrinter + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + Page_invoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                    strPrinter = strPrinter + RawPrinterHelper.escClear + "\n";

                    // Type 2 passes the customer label through GlobalModules.UppercaseWords, while
                    // types 0 and 1 upper-case the whole label with ToUpper.
                    string strCustInfo = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    strPrinter = strPrinter + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + " " + strCustInfo;
                    strPrinter += "\n";

                    string empNAME = getEmployeeName();
                    if (empNAME.ToUpper() == "OWNER")
                    {
                        empNAME = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    { empNAME = ""; }

                    // Same masking rule as type 1: PhoneNoShow 0 masks all but PhoneLast, 1 shows
                    // the full number, and other values print no phone line.
                    if (Options.PhoneNoShow == 0)
                    { strPrinter = strPrinter + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + empNAME.PadLeft(14) + "\n"; }  //Show last 4 digits of Telephone only
                    else if (Options.PhoneNoShow == 1)
                    { strPrinter = strPrinter + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + empNAME.PadLeft(14) + "\n"; }  //Show whole Telephone Numbre

                }

                // A 42-character rule closes the header. 42 is the column width the body and
                // totals are laid out for.
                strPrinter = strPrinter + "\n" + RawPrinterHelper.escClear + "==========================================";



                //Start building the body of the ticket
                string strItemsBody = "";
                // strTotal becomes the store copy's footer. strPrinterForCust is later copied from
                // it part way through, so anything appended to strTotal before that copy also
                // reaches the customer slip.
                string strTotal = "";

                //EMPHASIZED ON
                strItemsBody = RawPrinterHelper.escEmpOn + getBodyString_42Cols();

                // The body from getBodyString_42Cols is printed emphasised and ends with another
                // 42-column dashed rule.
                strItemsBody += "------------------------------------------";

                //print buttom part
                strTotal = "";


                // With TotalHowShow 0 the footer shows the count and "Total Pcs", plus "(S<n>)"
                // when shirts exist. With 1 it shows the count and a split: for 10 pieces with 4
                // shirts, "10(D:6, S:4)Pcs". Other values leave strTotal empty here.
                if (Options.TotalHowShow == 0)
                {
                    strTotal = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";  //= Use Number+Pcs
                    if (Page_intShirtPcs > 0)
                    {
                        strTotal = strTotal + RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";  //DROP ITEMS (RAW)
                    }

                }
                else if (Options.TotalHowShow == 1)
                {
                    strTotal = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();  //= use Number ONLY
                    // Convert.ToInt16 needs lblTotalPcs to hold an integer string. The D figure is
                    // the total minus Page_intShirtPcs.
                    strTotal = strTotal + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                }

                strTotal += "\n";
                strTotal = strTotal + RawPrinterHelper.escClear + "------------------------------------------";  //42-cols
                strTotal += "\n";
                // Money amounts are formatted with the invariant culture to two decimals and
                // right-padded into 10 columns, so 12.5 prints as "    $12.50" whatever the
                // machine's regional settings are.
                strTotal = strTotal + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strTotal += "\n";

                // Discount and tax lines appear only when they are greater than zero, so a zero or
                // negative value prints nothing.
                if (slip.Discount > 0)
                {
                    strTotal = strTotal + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" + ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                if (slip.Tax > 0)
                {
                    strTotal = strTotal + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                // The total line, and the same-day surcharge before it, appear only when the
                // amount differs from the subtotal. Page_SameDayAmount is compared as text, so
                // only the exact string "0.00" suppresses the surcharge.
                if (slip.Amount != slip.Subtotal)
                {
                    if (Page_SameDayAmount != "0.00")
                    {
                        strTotal = strTotal + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }
                    //Following two lines re-located from the end 8/4/2019	
                    strTotal = strTotal + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strTotal += "\n";
                }

                // The deposit line always prints. It is the sum of the cash, credit and check
                // deposits, so with no deposits it reads "$0.00".
                decimal depositTotal = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                strTotal = strTotal + " Deposit :" + ("$" + depositTotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strTotal += "\n";

                //Added LATER +Balance on 8/4/2019 following cwChargeFrame_CWClicked
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    strTotal = strTotal + RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
                }
                else
                {
                    if (SettingInfo.InvoiceType == 0) //Elite
                    {
                        strTotal = strTotal + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 1) //Economy
                    {
                        strTotal = strTotal + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);

                    }
                    else if (SettingInfo.InvoiceType == 2) //Economy
                    {
                        strTotal = strTotal + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);

                    }
                    strTotal += "\n";
                }


                // The alteration condition message is added only when PrtAltCondition is the
                // string "1", and it is printed right-aligned and emphasised.
                if (SettingInfo.PrtAltCondition == "1")
                {
                    strTotal = strTotal + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + SettingInfo.ConditionMsg1 + "\n";
                }

                //print special message
                string strSpCase = "";
                // customer.Delivery is compared with the exact string "True", so any other casing
                // or value skips the delivery banner and address.
                if (customer.Delivery == "True")
                {
                    strSpCase = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                    strTotal = strTotal + strSpCase;
                }

                //*Economy+ shows qty.
                if (SettingInfo.InvoiceType == 1) //Economy
                {
                    // Types 1 and 2 repeat the ready date at the bottom. The first three
                    // characters print in the escCharHeightQ size and the rest in big characters.
                    // Like the top-ready block, this needs at least three characters.
                    string readyDate = getPickupDateElite();
                    strTotal = strTotal + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTotal = strTotal + RawPrinterHelper.escCharHeightQ + readyDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + readyDate.Substring(3) + "\n";
                }
                else if (SettingInfo.InvoiceType == 2) //Economy2
                {
                    string readyDate = getPickupDateElite();
                    strTotal = strTotal + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTotal = strTotal + RawPrinterHelper.escCharHeightQ + readyDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + readyDate.Substring(3) + "\n";
                }


                if (Page_boEditMode)
                {
                    // Edit mode adds the original drop date from Page_OriginalDropDateTime, since
                    // the header always shows the current time.
                    strTotal = strTotal + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n"; //Previous drop date time.
                }

                if (boSameDayService)   //If SameDay Service is made on the slip
                {
                    //Bold full size
                    strTotal = strTotal + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }

                // The invoice memo and the customer's invoice note each print only when not empty,
                // centred in big characters.
                if (strInvoiceMemo != "")
                {
                    strTotal = strTotal + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    strTotal = strTotal + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }

                //Added on 8/1/2019
                string strPrinterForCust = "";
                // The customer footer is copied from strTotal at this point, so it shares
                // everything above, from totals down to the notes. It then gets the four business
                // hour lines when PrintBusinessHours is not 0.
                if (Options.PrintBusinessHours == 0) //0: unchecked, 1:checked
                {
                    strPrinterForCust = strTotal + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }
                else
                {
                    strPrinterForCust = strTotal + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + SettingInfo.businessHour1 + "\n" + SettingInfo.businessHour2 + "\n" + SettingInfo.businessHour3 + "\n" + SettingInfo.businessHour4 + "\n";
                }

                // customer.Credit is converted with Convert.ToDecimal and must parse as a number.
                // Positive credit is added to both footers, and it uses the raw Credit text, not a
                // reformatted amount.
                if (Convert.ToDecimal(customer.Credit) > 0)
                {
                    strPrinterForCust = strPrinterForCust + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";   //Show Credit
                    strTotal = strTotal + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";  //Show Credit

                }


                //print shirt a separate slip for the shirt if needed
                if (Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs == 0))
                {
                    strTotal += "\n";
                    if (Page_boBox)
                    {
                        strSpCase = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        strTotal += strSpCase;
                        strTotal = strTotal + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strTotal += "\n\n";
                    }
                    else
                    {
                        strTotal = strTotal + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        strTotal += "\n";
                    }
                }
                else if (Options.NoOfShirtCopies == 0 && Page_boBox)  //box only
                {
                    strTotal += "\n";
                    strTotal = strTotal + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    strTotal += "\n\n";
                }

                // The HOUSEHOLD banner goes on the store footer only when household copies are
                // configured and every piece is household. Mixed orders get a separate household
                // slip later instead.
                if (Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs == 0))  //everything is household
                {
                    strTotal += "\n";
                    strTotal = strTotal + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    strTotal += "\n";
                }


                // The end lines are chained: Endline2 prints only if Endline1 is set, and Endline3
                // only if Endline2 is also set. When Endline1 is empty, only the customer footer
                // gets the "Thank you very much." fallback.
                if ((Options.Endline1 != ""))
                {
                    strPrinterForCust = strPrinterForCust + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Options.Endline1 + "\n";
                    strTotal = strTotal + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                    if ((Options.Endline2 != ""))
                    {
                        strPrinterForCust = strPrinterForCust + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        strTotal = strTotal + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        if ((Options.Endline3 != ""))
                        {
                            strPrinterForCust = strPrinterForCust + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                            strTotal = strTotal + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                        }
                    }
                }
                else
                {
                    strPrinterForCust = strPrinterForCust + RawPrinterHelper.escCenter + "Thank you very much.\n";
                }

                // Both trailing-blank loops add exactly the configured number of lines, one
                // counting from 0 and one from 1. A zero or negative setting adds none. The cut
                // sequence follows, so the blanks feed paper before the cut.
                for (int index = 0, customerBlankLines = Options.EndBlankLinesForCustomer; index < customerBlankLines; index++)
                {
                    strPrinterForCust += "\n";
                }

                //Cut papaers
                strPrinterForCust += RawPrinterHelper.escCutPaperAfterFeed;
                strPrinterForCust += "\n";

                for (int index = 1, storeBlankLines = Options.EndBlankLinesForStore; index <= storeBlankLines; index++)
                {
                    strTotal += "\n";
                }
                strTotal += RawPrinterHelper.escCutPaperAfterFeed;
                strTotal += "\n";


                // Both variants share the header and item body and differ only in their footer.
                // The store copy carries the banners, while the customer copy carries the business
                // hours and thank-you line.
                string strSlipFormated = strPrinter + "\n" + strItemsBody + "\n" + strTotal + "\n";
                string strSlipFormatedForCust = strPrinter + "\n" + strItemsBody + "\n" + strPrinterForCust + "\n";

                // These defaults hold when the dialog is not shown or not confirmed. In edit mode
                // a result other than OK or Cancel keeps EditCopies at 0, so the invoice is still
                // saved but nothing prints.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;
                if (Page_boEditMode)
                {
                    dlgHowManyCopies dlgPrintCopy = new dlgHowManyCopies();
                    dlgPrintCopy.EditMode = true;
                    // The dialog is seeded with the non-shirt count (total minus shirts) and the
                    // shirt count, and it may change either. The edited tag counts and the
                    // alteration flag are read back only on OK.
                    dlgPrintCopy.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    dlgPrintCopy.NoShirtTag = Page_intShirtPcs;
                    if (SettingInfo.PrtAltCondition == "1")
                    { dlgPrintCopy.AlterationMessage = 1; }
                    else
                    { dlgPrintCopy.AlterationMessage = 0; }

                    dlgPrintCopy.ShowDialog();
                    if (dlgPrintCopy.DialogResult == System.Windows.Forms.DialogResult.OK)   //Print
                    {
                        EditCopies = dlgPrintCopy.TotalCopies;
                        PrintAlterPriceMessage = dlgPrintCopy.AlterationMessage;
                        EditedNoDCTag = dlgPrintCopy.NoDCTag;
                        EditedNoShirtTag = dlgPrintCopy.NoShirtTag;
                    }
                    else if (dlgPrintCopy.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancel leaves before any saving or printing, so the invoice stays
                        // untouched.
                        return;
                    }
                }



                // Edit takes precedence over hold, hold over quick, and quick over a new drop.
                // Each of the first three saves through updateOLDInvoice and then saveNEWInvoice
                // before printing only the store variant.
                if (Page_boEditMode)
                {
                    // With EditedDateOption 1 the edited invoice keeps its original drop date.
                    // Otherwise the drop date is reset to now before saving.
                    if (Options.EditedDateOption == 1 && Page_boEditMode)
                    {
                        slip.DropDate = Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }
                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int lc = 0, editCopyCount = EditCopies; lc < editCopyCount; lc++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strSlipFormated);  //printing
                    }
                }
                else if (Page_boHoldMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();
                    // Hold mode prints NoOfDropCopies store slips, and quick mode prints
                    // NoOfQuickEditCopies. No customer variant is printed in these modes.
                    for (int lc = 0, holdCopyCount = Options.NoOfDropCopies; lc < holdCopyCount; lc++)
                    { RawPrinterHelper.PrintString(PrinterName, strSlipFormated); }
                }
                else if (Page_boQuickMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int lc = 0, quickCopyCount = Options.NoOfQuickEditCopies; lc < quickCopyCount; lc++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strSlipFormated);
                    }
                }
                else
                {
                    //Print out the slip related to options
                    int CopyCount = 0;
                    // On a new drop, copy index 0 is the customer variant and every later index is
                    // the store variant. Starting the count at 1 when Page_OneCopyFlag is set and
                    // PrintOneOption is 1 skips the customer copy: with NoOfDropCopies 2 that
                    // prints one store slip instead of customer plus store.
                    if ((Page_OneCopyFlag && (Options.PrintOneOption == 1)))
                    {
                        CopyCount = 1;
                    }
                    else
                    {
                        CopyCount = 0;
                    }
                    int TargetCopyCount = Options.NoOfDropCopies;  //num of customer slips

                    // Delivery customers get NoOfDeliveryCopies extra store slips. For example, 2
                    // drop copies plus 1 delivery copy gives one customer slip and two store
                    // slips.
                    if (Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        TargetCopyCount = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    while (CopyCount < TargetCopyCount)
                    {
                        if (CopyCount == 0)
                        {
                            RawPrinterHelper.PrintString(PrinterName, strSlipFormatedForCust);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, strSlipFormated);
                        }
                        CopyCount = CopyCount + 1;
                    }
                }

                // Shirt and box slips print after the main slips in every mode, including edit,
                // whenever shirts exist and shirt copies are configured. They ignore the edit
                // dialog's copy count.
                if ((Page_intShirtPcs > 0 && Options.NoOfShirtCopies > 0))
                {
                    //Added Box condition block on 8/1/2019
                    if (Options.NoOfBoxCopies == 1 && Page_boBox)
                    {
                        // The box block runs only when NoOfBoxCopies is exactly 1, so this loop
                        // prints a single box slip.
                        for (int index = 0, boxCopyCount = Options.NoOfBoxCopies; index < boxCopyCount; index++)
                        {
                            string strSlipBox = "";
                            string strItemsBodyBox = "";
                            string strTotalBox = "";
                            if (SettingInfo.InvoiceType == 1) //remove phone No if any
                            {
                                // For type 1 the phone text is overwritten in the shared header
                                // with 26 spaces. This keeps the header length while hiding the
                                // number on the tag slips. The change persists in strPrinter, so
                                // every later shirt and household slip gets the blanked header
                                // too, and it only acts when the label is found past position 0.
                                int niPhone = strPrinter.IndexOf("Phone No. :");
                                if (niPhone > 0)
                                {
                                    strPrinter = strPrinter.Remove(niPhone, 26);
                                    strPrinter = strPrinter.Insert(niPhone, "                          ");
                                }
                            }

                            // getShirtBodyString supplies only the shirt items. The count line
                            // below uses Page_intBoxPcs rather than the shirt count.
                            strItemsBodyBox = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                            strItemsBodyBox += "------------------------------------------";

                            //print buttom part
                            strTotalBox = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                            strTotalBox += "\n";
                            strTotalBox = strTotalBox + RawPrinterHelper.escClear + "------------------------------------------";
                            strTotalBox += "\n\n";

                            if (Page_boBox)
                            {
                                strSpCase = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                strTotalBox += strSpCase;
                                strTotalBox = strTotalBox + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                strTotalBox += "\n\n";
                            }
                            else
                            {
                                strTotalBox = strTotalBox + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                strTotalBox += "\n";
                            }

                            // Only type 1 adds the full ready date to tag slips, in big
                            // characters. Other types add just a blank line.
                            if (SettingInfo.InvoiceType == 1)  //Economy shows ready date
                            {
                                string readyDate = getPickupDateElite();
                                strTotalBox = strTotalBox + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strTotalBox = strTotalBox + RawPrinterHelper.escBigCharOn + readyDate + "\n\n";

                            }
                            else
                            {
                                strTotalBox += "\n";
                            }


                            // The same chained Endline1, Endline2 and Endline3 rule applies as on
                            // the main slips, with the "Thank you very much." fallback here as
                            // well.
                            if ((Options.Endline1 != ""))
                            {
                                strTotalBox = strTotalBox + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                                if ((Options.Endline2 != ""))
                                {
                                    strTotalBox = strTotalBox + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                    if ((Options.Endline3 != ""))
                                    {
                                        strTotalBox = strTotalBox + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                    }
                                }
                            }
                            else
                            {
                                strTotalBox = strTotalBox + RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }

                            //Cut papaers
                            strTotalBox += RawPrinterHelper.escCutPaperAfterFeed;
                            strTotalBox += "\n";

                            strSlipBox = strPrinter + "\n" + strItemsBodyBox + "\n" + strTotalBox + "\n";

                            RawPrinterHelper.PrintString(PrinterName, strSlipBox);
                        }

                    } //--------------Ends here

                    // Prints NoOfShirtCopies shirt slips, each rebuilt from scratch. The header
                    // reuses the possibly blanked strPrinter, and the body holds shirt items only.
                    for (int index = 0, shirtCopyCount = Options.NoOfShirtCopies; index < shirtCopyCount; index++)
                    {
                        string strSlipShirt = "";
                        string strItemsBodyShirt = "";
                        string strTotalShirt = "";
                        if (SettingInfo.InvoiceType == 1) //remove phone No if any
                        {
                            int niPhone = strPrinter.IndexOf("Phone No. :");
                            if (niPhone > 0)
                            {
                                strPrinter = strPrinter.Remove(niPhone, 26);
                                strPrinter = strPrinter.Insert(niPhone, "                          ");
                            }
                        }

                        strItemsBodyShirt = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                        strItemsBodyShirt += "------------------------------------------------";

                        //print buttom part
                        strTotalShirt = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString();
                        // The shirt slip shows the shirt count followed by the same D/S split as
                        // the main footer. For 4 shirts out of 10 pieces it prints "4(D:6,
                        // S:4)Pcs".
                        strTotalShirt = strTotalShirt + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                        strTotalShirt += "\n";
                        strTotalShirt = strTotalShirt + RawPrinterHelper.escClear + "------------------------------------------------";
                        strTotalShirt += "\n\n";

                        // A box order adds "BOX * BOX" under the SHIRT banner. Otherwise only a
                        // centred SHIRT banner prints.
                        if (Page_boBox)
                        {
                            strSpCase = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                            strTotalShirt += strSpCase;
                            strTotalShirt = strTotalShirt + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                            strTotalShirt += "\n\n";
                        }
                        else
                        {
                            strTotalShirt = strTotalShirt + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                            strTotalShirt += "\n";
                        }

                        if (SettingInfo.InvoiceType == 1)  //Economy shows ready date
                        {
                            string readyDate = getPickupDateElite();
                            strTotalShirt = strTotalShirt + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            strTotalShirt = strTotalShirt + RawPrinterHelper.escBigCharOn + readyDate + "\n\n";
                        }
                        else
                        {
                            strTotalShirt += "\n";
                        }


                        if ((Options.Endline1 != ""))
                        {
                            strTotalShirt = strTotalShirt + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                            if ((Options.Endline2 != ""))
                            {
                                strTotalShirt = strTotalShirt + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                if ((Options.Endline3 != ""))
                                {
                                    strTotalShirt = strTotalShirt + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            strTotalShirt = strTotalShirt + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        //Cut papaers
                        strTotalShirt += RawPrinterHelper.escCutPaperAfterFeed;
                        strTotalShirt += "\n";

                        strSlipShirt = strPrinter + "\n" + strItemsBodyShirt + "\n" + strTotalShirt + "\n";

                        RawPrinterHelper.PrintString(PrinterName, strSlipShirt);
                    }
                }

                // A household slip prints only for mixed orders, meaning household pieces exist
                // along with some other pieces. Orders that are entirely household got the banner
                // on the store footer instead.
                if ((Page_intHHPcs > 0 && Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs > 0))
                {
                    // One slip is printed per NoOfHHCopies, each with the household items from
                    // getHouseHoldBodyString and the household piece count.
                    for (int index = 0, householdCopyCount = Options.NoOfHHCopies; index < householdCopyCount; index++)
                    {
                        string strSlipHH = "";
                        string strItemsBodyHH = "";
                        string strTotalHH = "";
                        strItemsBodyHH = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();
                        strItemsBodyHH += "------------------------------------------------";

                        //print buttom part
                        strTotalHH = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";
                        strTotalHH += "\n";
                        strTotalHH = strTotalHH + RawPrinterHelper.escClear + "------------------------------------------------";
                        strTotalHH += "\n\n";

                        strTotalHH = strTotalHH + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        strTotalHH += "\n\n";

                        // Only type 1 tag slips repeat the ready date, in big characters. Other
                        // types get a blank line in its place.
                        if (SettingInfo.InvoiceType == 1)  //Economy shows ready date
                        {
                            string readyDate = getPickupDateElite();
                            strTotalHH = strTotalHH + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            strTotalHH = strTotalHH + RawPrinterHelper.escBigCharOn + readyDate + "\n\n";
                        }
                        else
                        {
                            strTotalHH += "\n";
                        }


                        if ((Options.Endline1 != ""))
                        {
                            strTotalHH = strTotalHH + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                            if ((Options.Endline2 != ""))
                            {
                                strTotalHH = strTotalHH + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                if ((Options.Endline3 != ""))
                                {
                                    strTotalHH = strTotalHH + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            strTotalHH = strTotalHH + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        //Cut papaers
                        strTotalHH += RawPrinterHelper.escCutPaperAfterFeed;
                        strTotalHH += "\n";


                        // Each household slip ends with its own cut sequence, so each copy comes
                        // out as a separate ticket.
                        strSlipHH = strPrinter + "\n" + strItemsBodyHH + "\n" + strTotalHH + "\n";

                        RawPrinterHelper.PrintString(PrinterName, strSlipHH);
                    }


                }

            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace, is shown in a message box,
                // and the method returns without printing the remaining slips.
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
