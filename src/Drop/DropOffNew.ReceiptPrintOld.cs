/*
 * Builds and prints the drop-off tickets for one order as raw printer text, and saves the invoice
 * between building and printing. The method first assembles three pieces as strings: a header that
 * varies by invoice layout, an item body, and a totals section. The totals section is then split
 * into two different tails, and each tail is joined to the header and body to form one of two
 * tickets. Each ticket carries a placeholder that is swapped for the invoice number only after any
 * edit-copies dialog has closed. The mode flags choose whether the old invoice is updated or a new
 * one is saved, and how many copies print. Separate shirt, box and household tags follow, built
 * from the same header.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using System.Drawing.Printing;  

using MainModule.Common;


namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
		/// <summary>
		/// Every step runs inside one try block, so a failure at any point shows the exception text
		/// in a message box, and printing stops there. Any save or print that finished before the
		/// failure still stands.
		/// </summary>
		private void Print_T20Series_OLD()
        {
            try
            {
                // strInvoice holds the header block. The box, shirt and household tags reuse it
                // after the main tickets print, so changes made to it later carry into those tags.
                string strInvoice = "";

                // The header starts with escClear so no print state is left over from an earlier
                // job. The business name is printed uppercased between escBigCharOn and
                // escBigCharOff. The phone number and address follow as plain lines.
                strInvoice = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper()   + "\n";
                strInvoice += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo   + "\n";
                strInvoice += RawPrinterHelper.escBigCharOff + BusinessInfo.Address   + "\n";
                // The stamp is built from DateTime.Now as an uppercase abbreviated day name, then
                // the short date, then the long time. All three parts use the current culture's
                // patterns.
                if ((Options.EditedDateOption == 1) && (Page_boEditMode))
                {
                    strInvoice += string.Format("{0:ddd}", DateTime.Now).ToUpper();
                    strInvoice += " " + string.Format("{0:d}", DateTime.Now);
                    strInvoice += " " + string.Format("{0:T}", DateTime.Now);
                }
                else
                {
                    strInvoice += string.Format("{0:ddd}", DateTime.Now).ToUpper();
                    strInvoice += " " + string.Format("{0:d}", DateTime.Now);
                    strInvoice += " " + string.Format("{0:T}", DateTime.Now);
                }
                strInvoice += "\n\n";

                // SettingInfo.InvoiceType picks one of three header layouts, 0, 1 or 2. Any other
                // value adds no customer, phone or barcode block, and the header goes straight to
                // the separator.
                if (SettingInfo.InvoiceType == 0)
                {
                    // Layout 0 puts the pickup date first, printed large. The barcode and the
                    // customer block come after it.
                    string strPickupDate = getPickupDateElite();
                    strInvoice += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + strPickupDate + RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    strInvoice += "\n\n";
                    
                    strInvoice += RawPrinterHelper.escCenter;
                    
                    // The readable number under the barcode gets a mode suffix. Edit mode wins
                    // over quick mode. For example, invoice 1234 prints as "1234E" when editing,
                    // "1234Q" in quick mode, and "1234" otherwise. The barcode itself always
                    // encodes the bare number.
                    if (Page_boEditMode)
                    {
                        strInvoice += RawPrinterHelper.escBarcodeNo + "%$%$%$" + "E";
                    }
                    else
                    {
                        if (Page_boQuickMode)
                        {
                            strInvoice += RawPrinterHelper.escBarcodeNo + "%$%$%$" + "Q";
                        }
                        else
                        {
                            strInvoice += RawPrinterHelper.escBarcodeNo + "%$%$%$";
                        }
                    }
                    strInvoice += "\n";

                    // "%$%$%$" is a placeholder because the invoice number is only fetched after
                    // the dialog step further down. Every occurrence is replaced at that point.
                    strInvoice += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strInvoice += "\n";
                    // The customer label's Content is turned into text and uppercased. If Content
                    // is null, ToString throws, and the catch block reports it.
                    strInvoice += RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();

                    strInvoice += "\n";
                    // Layout 0 always prints the full phone number. Options.PhoneNoShow is not
                    // consulted here.
                    strInvoice += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
                }
                else if (SettingInfo.InvoiceType == 1)
                {
                    strInvoice += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    
                    strInvoice += "\n";
                    // The employee name is read as a caret/print label. A name equal to "OWNER" in
                    // any letter case is printed as "Manager". When PrintEmployeeID is 0 the name
                    // is blanked, and PadLeft(20) then pads the line with 20 spaces instead.
                    string strName = getEmployeeName();
                    if (strName.ToUpper() == "OWNER") strName = "Manager";
                    
                    if (Options.PrintEmployeeID == 0) strName = "";

                    // PhoneNoShow 0 masks all but the last part of the number, and 1 prints it in
                    // full. Any other value prints no phone line, and no employee name either,
                    // because both share this line.
                    if (Options.PhoneNoShow == 0)
                    {
                        strInvoice += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strName.PadLeft(20) + "\n";
                    }
                    else if ((Options.PhoneNoShow == 1))
                    {
                        strInvoice += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strName.PadLeft(20) + "\n";
                    }
                    
                    string strPickupDate = getPickupDateElite();
                    
                    // With PrintTopReady set to 1, the first three characters of the pickup date
                    // are printed on the right. Substring(0, 3) throws if the string is shorter
                    // than three characters, and the catch block handles that.
                    if (Options.PrintTopReady == 1)
                    {
                        strInvoice += RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strPickupDate.Substring(0, 3).ToUpper();
                        strInvoice += "\n";
                    }
                    
                    strInvoice += RawPrinterHelper.escCenter;
                    
                    if (Page_boEditMode)
                    {
                        strInvoice += RawPrinterHelper.escBarcodeNo + "%$%$%$" + "E";
                    }
                    else
                    {
                        if (Page_boQuickMode)
                        {
                            strInvoice += RawPrinterHelper.escBarcodeNo + "%$%$%$" + "Q";
                        }
                        else
                        {
                            strInvoice += RawPrinterHelper.escBarcodeNo + "%$%$%$";
                        }
                    }
                    strInvoice += "\n";

                    // The barcode block in layouts 1 and 2 repeats the layout 0 sequence. Both the
                    // number line and the encoded data carry the same placeholder.
                    strInvoice += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    string strPickupDate = getPickupDateElite();
            
                    if (Options.PrintTopReady == 1)
                    {
                        strInvoice += RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strPickupDate.Substring(0, 3).ToUpper();
                        strInvoice += "\n";
                    }

                    strInvoice += RawPrinterHelper.escCenter;

                    if (Page_boEditMode)
                    {
                        strInvoice += RawPrinterHelper.escBarcodeNo + "%$%$%$" + "E";
                    }
                    else
                    {
                        if (Page_boQuickMode)
                        {
                            strInvoice += RawPrinterHelper.escBarcodeNo + "%$%$%$" + "Q";
                        }
                        else
                        {
                            strInvoice += RawPrinterHelper.escBarcodeNo + "%$%$%$";
                        }
                    }
                    strInvoice += "\n";

                    strInvoice += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                    // Layout 2 puts the barcode above the customer block, not below it. The
                    // customer name keeps its own word casing through
                    // GlobalModules.UppercaseWords, instead of being fully uppercased.
                    strInvoice += RawPrinterHelper.escClear + "\n";
                    string strName = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    strInvoice += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + " " + strName;
                    strInvoice += "\n";

                    string strEmployeeName = getEmployeeName();
                    if (strEmployeeName.ToUpper() == "OWNER") strEmployeeName = "Manager";
                    if (Options.PrintEmployeeID == 0) strEmployeeName = "";

                    if (Options.PhoneNoShow == 0)
                    {
                        // Layout 2 indents the phone line by two extra spaces and pads the
                        // employee name to 18 instead of 20. Since 2 + 18 = 20, the line keeps the
                        // same overall width as in layout 1.
                        strInvoice += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployeeName.PadLeft(18) + "\n";
                    }
                    else if ((Options.PhoneNoShow == 1))
                    {
                        strInvoice += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmployeeName.PadLeft(18) + "\n";
                    }
                }

                

                // The header always ends with a separator line. escClear comes first so the rule
                // prints in normal style whatever the layout left active.
                strInvoice += "\n" + RawPrinterHelper.escClear + "================================================";
                
                // getBodyString(0) supplies the item list. It is the same body for both main
                // tickets.
                string strBody = RawPrinterHelper.escEmpOn + getBodyString(0);



                strBody += "------------------------------------------------";

                string strTotal = "";
                // TotalHowShow 0 prints the piece count from lblTotalPcs, plus an "(S n)" suffix
                // when there are shirt pieces. TotalHowShow 1 always splits the count. For
                // example, 7 total pieces with 3 shirts gives "(D:4, S:3)". Any other value prints
                // no count line, but the separator below is still added.
                if (Options.TotalHowShow == 0)
                {
                    strTotal = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (Page_intShirtPcs > 0)
                    {
                        strTotal += RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                }
                else if (Options.TotalHowShow == 1)
                {
                    strTotal = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    // Convert.ToInt16 on the label text throws if it is not a whole number in the
                    // Int16 range. That exception lands in the catch block.
                    strTotal += RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                }


                strTotal += "\n";
                strTotal += RawPrinterHelper.escClear + "------------------------------------------------";
                strTotal += "\n";

                // Amounts are formatted with InvariantCulture, so the decimal point is always "."
                // on any machine locale. They are right-aligned in 10 characters. For example, a
                // subtotal of 12.5 becomes "$12.50", which is padded to "    $12.50".
                strTotal += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                strTotal += "\n";

                // The discount and tax lines only appear for positive values. A zero or negative
                // value prints nothing.
                if (slip.Discount > 0)
                {
                    strTotal += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" + ("-$" + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                
                if (slip.Tax > 0)
                {
                    strTotal += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The Total line is printed only when Amount differs from Subtotal. Inside that
                // case, the same-day line is skipped only when Page_SameDayAmount is exactly the
                // text "0.00". This is a string comparison, so a value like "0" would still print.
                if (slip.Amount != slip.Subtotal) 
                {
                    if (Page_SameDayAmount != "0.00")
                    {
                        strTotal += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }
                    strTotal += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    strTotal += "\n";
                }

                // The deposit line sums cash, credit and check deposits. It is printed even when
                // the total is zero.
                decimal decDepositTotal = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;

                strTotal += " Deposit :" + ("$" + decDepositTotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                strTotal += "\n";

                // Invoice status codes 1 and 2 print "LATER" instead of an amount. They also skip
                // the PREPAID banner, even when the balance is zero.
                if (slip.InvoiceStatusCode == 2 ||slip.InvoiceStatusCode == 1)
                {
                    strTotal += RawPrinterHelper.escDoubleHeight + " Balance :" + ("LATER").PadLeft(10) + "\n";
                }
                else
                {
                    
                    if (SettingInfo.InvoiceType == 0)
                    {
                        strTotal += RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 1)
                    {
                        // Layouts 1 and 2 put a space after the dollar sign. For example, a
                        // balance of 12.5 becomes "$ 12.50", which is 7 characters padded to 10.
                        // Layout 0 gives "$12.50" padded to 10.
                        strTotal += RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 2)
                    {
                        strTotal += RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }


                    strTotal += "\n";

                    // The PREPAID banner is printed only when the balance is exactly zero. It does
                    // not print for a negative balance.
                    if (slip.Balance == 0)
                    {
                        strTotal += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***" + "\n";
                    }
                }

                // PrtAltCondition is compared as the text "1". When it matches, ConditionMsg1 is
                // printed right-aligned.
                if (SettingInfo.PrtAltCondition == "1")
                {
                    strTotal += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + SettingInfo.ConditionMsg1 + "\n";
                }


                string strDelivery = "";
                // Delivery is stored as text, and only an exact "True" adds the delivery banner
                // and the customer address.
                if (customer.Delivery == "True")
                {
                    strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n";
                    strDelivery += RawPrinterHelper.escLeft + customer.Address + "\n";
                    strTotal += strDelivery;
                }

                if (SettingInfo.InvoiceType == 1)
                {
                    // Layouts 1 and 2 add a Ready section. The first three characters of the
                    // pickup date go through escBarcodeNo, and the rest goes through escBigCharOn.
                    // For example, "ABCxyz" prints as "ABC" followed by "xyz".
                    string strPickupDate =  getPickupDateElite();

                    strTotal += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTotal += RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";

                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    string strPickupDate = getPickupDateElite();

                    strTotal += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTotal += RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";

                }



                // In edit mode, the ticket also shows the original drop date and time, in the same
                // day, date and time format as the header.
                if (Page_boEditMode)
                {
                    strTotal += RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper();
                    strTotal += " " + string.Format("{0:d}", Page_OriginalDropDateTime);
                    strTotal += " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }

                if (boSameDayService)
                {
                    strTotal += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }

                // The order memo and the customer's invoice note are printed centered and large,
                // but only when they are not empty.
                if (strInvoiceMemo != "")
                {
                    strTotal += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    strTotal += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }

                // strEnd is built from a copy of strTotal as it stands at this point. From here on
                // the two strings grow apart: strEnd gets business hours, the credit line, end
                // lines and the customer blank lines. strTotal gets the credit line, the shirt,
                // box and household banners, end lines and the store blank lines.
                string strEnd="";
                if (Options.PrintBusinessHours == 0)
                {
                    strEnd = strTotal + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }
                else
                {
                    strEnd = strTotal + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + SettingInfo.businessHour1 + "\n" + SettingInfo.businessHour2 + "\n" + SettingInfo.businessHour3 + "\n" + SettingInfo.businessHour4 + "\n";
                }

                // Convert.ToDecimal parses customer.Credit, and non-numeric text throws into the
                // catch block. The credit line is added to both tails, because strEnd was already
                // copied from strTotal and would not pick it up otherwise.
                if (Convert.ToDecimal(customer.Credit) > 0)
                {
                    strEnd += RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                    strTotal += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                }
                
                // The SHIRT banner goes on strTotal only when shirt copies are configured, there
                // are shirt pieces, and every piece is a shirt. For example, 5 total pieces with 5
                // shirts qualifies, while 5 pieces with 3 shirts does not. Adding Page_boBox
                // prints an extra "BOX * BOX" line.
                if ((Options.NoOfShirtCopies > 0) && (Page_intShirtPcs > 0) && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) == 0)
                {
                    strTotal += "\n";
                    if (Page_boBox)
                    {
                        strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        strTotal += strDelivery;
                        strTotal += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strTotal += "\n\n";
                    }
                    else
                    {
                        strTotal += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        strTotal += "\n";
                    }
                }
                else if ((Options.NoOfShirtCopies == 0) && (Page_boBox))
                {
                    strTotal += "\n";
                    strTotal += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    strTotal += "\n\n";
                }

                // The HOUSEHOLD banner needs household copies configured, household pieces
                // present, and every piece to be household.
                if ((Options.NoOfHHCopies > 0) && (Page_intHHPcs > 0) && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) == 0)
                {
                    strTotal += "\n";
                    strTotal += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    strTotal += "\n";
                }

                // The end lines are nested. Endline2 prints only when Endline1 is set, and
                // Endline3 prints only when both are set. When Endline1 is empty, only strEnd gets
                // the "Thank you very much." line, and strTotal gets nothing.
                if (Options.Endline1 != "")
                {
                    strEnd += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Options.Endline1 + "\n";
                    strTotal += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                    if (Options.Endline2 != "")
                    {
                        strEnd += RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        strTotal += RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        if (Options.Endline3 != "")
                        {
                            strEnd += RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                            strTotal += RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                        }

                    }
                }
                else
                {
                    strEnd += RawPrinterHelper.escCenter + "Thank you very much.\n";
                }

                // EndBlankLinesForCustomer feeds strEnd and EndBlankLinesForStore feeds strTotal.
                // A count of zero or less adds no lines. Each tail then ends with
                // escCutPaperAfterFeed.
                for(int i = 0; i < Options.EndBlankLinesForCustomer; i++)
                {
                    strEnd += "\n";
                }
                strEnd += RawPrinterHelper.escCutPaperAfterFeed;
                strEnd += "\n";

                for (int i = 0; i < Options.EndBlankLinesForStore; i++)
                {
                    strTotal += "\n";
                }
                strTotal += RawPrinterHelper.escCutPaperAfterFeed;
                strTotal += "\n";

                // The header and body are shared. strTagForCustomer ends with strTotal, and
                // strTagForStore ends with strEnd.
                string strTagForCustomer = strInvoice + "\n" + strBody + "\n" + strTotal + "\n";
                string strTagForStore = strInvoice + "\n" + strBody + "\n" + strEnd + "\n";

                // Both fields are reset on every call so values from an earlier print don't leak
                // in. Outside edit mode they stay at 0 and 1.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;
                if (Page_boEditMode)
                {
                    // Edit mode asks how many copies to print. The dialog starts with the
                    // non-shirt count as the DC tag count, the shirt count as the shirt tag count,
                    // and the alteration flag taken from PrtAltCondition.
                    dlgHowManyCopies objDlgHowMany = new dlgHowManyCopies();
                    objDlgHowMany.EditMode = true;

                    objDlgHowMany.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    objDlgHowMany.NoShirtTag = Page_intShirtPcs;

                    if (SettingInfo.PrtAltCondition == "1")
                    {
                        objDlgHowMany.AlterationMessage = 1;
                    }
                    else
                    {
                        objDlgHowMany.AlterationMessage = 0;
                    }

                    objDlgHowMany.ShowDialog();

                    // OK takes the copy count, alteration flag and tag counts from the dialog.
                    // Cancel returns before the invoice number is fetched, so nothing is saved or
                    // printed. Any other result carries on with EditCopies still 0, which means
                    // the invoice is saved but no ticket is printed.
                    if (objDlgHowMany.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = objDlgHowMany.TotalCopies;
                        PrintAlterPriceMessage = objDlgHowMany.AlterationMessage;
                        EditedNoDCTag = objDlgHowMany.NoDCTag;
                        EditedNoShirtTag = objDlgHowMany.NoShirtTag;
                    }
                    else if (objDlgHowMany.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }


                // The invoice number is fetched only now, after the dialog. Both tickets then have
                // every placeholder replaced, which covers the readable number and the barcode
                // data. strInvoice itself still holds the placeholder at this point.
                Page_invoiceNo = getInvoiceNo(); 

                strTagForCustomer = strTagForCustomer.Replace("%$%$%$", Page_invoiceNo.ToString());
                // This derives from strTagForStore, so the store copy printed below carries the
                // strEnd tail.
                strTagForStore = strTagForStore.Replace("%$%$%$", Page_invoiceNo.ToString());


                // The mode flags are checked in order: edit, hold, quick, then a new drop. Only
                // the first flag that is set applies. The first three paths call updateOLDInvoice
                // and then saveNEWInvoice, and print only strTagForCustomer.
                if (Page_boEditMode)
                {
                    // With EditedDateOption set to 1, an edited invoice keeps its original drop
                    // date. Otherwise the drop date is reset to now before the save.
                    if ((Options.EditedDateOption == 1) && (Page_boEditMode))
                    {
                        slip.DropDate = Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }
                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int i = 0; i < EditCopies; i++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strTagForCustomer);
                    }
                }
                else if (Page_boHoldMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int i = 0; i < Options.NoOfDropCopies; i++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strTagForCustomer);
                    }
                }
                else if (Page_boQuickMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();

                    for (int i = 0; i < Options.NoOfQuickEditCopies; i++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strTagForCustomer);
                    }
                }
                else
                {
                    // A new drop is saved with saveInvoice before anything prints. Copy 0 is the
                    // strTagForStore ticket and every later copy is strTagForCustomer. Starting at
                    // 1 skips copy 0.
                    saveInvoice();

                    int PrintCopies = 0;
                    if (Page_OneCopyFlag && (Options.PrintOneOption == 1))
                    {
                        PrintCopies = 1;
                    }
                    else
                    {
                        PrintCopies = 0;
                    }
                    int MaxCopies = Options.NoOfDropCopies;

                    // Delivery copies are added to the drop copies only for delivery customers.
                    // For example, 2 drop copies plus 1 delivery copy gives MaxCopies 3. That
                    // prints strTagForStore once and strTagForCustomer twice. With the one-copy
                    // start it prints strTagForCustomer twice, and nothing prints when MaxCopies
                    // is 0.
                    if ((Options.NoOfDeliveryCopies > 0) && (customer.Delivery == "True"))
                    {
                        MaxCopies = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    while (PrintCopies < MaxCopies)
                    {
                        if (PrintCopies == 0)
                        {
                            RawPrinterHelper.PrintString(PrinterName, strTagForStore);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, strTagForCustomer);
                        }
                        PrintCopies++;
                    }
                }

                // Shirt and box tags print only when there are shirt pieces and at least one of
                // the shirt or box copy counts is positive. They print after the main tickets, in
                // every mode.
                if (Page_intShirtPcs > 0)
                {
                    if ((Options.NoOfShirtCopies > 0) || (Options.NoOfBoxCopies > 0))
                    {
                        // The box tag runs only when exactly one box copy is configured and the
                        // order is a box order. It is skipped when the box pieces make up the
                        // whole ticket. strInvoice gets the invoice number here because only the
                        // composed tickets were replaced earlier.
                        if ((Options.NoOfBoxCopies == 1) && Page_boBox)
                        {
                            strInvoice = strInvoice.Replace("%$%$%$", Page_invoiceNo.ToString());
                            for (int i = 0; i < Options.NoOfBoxCopies; i++)
                            {
                                if (Page_intBoxPcs == Convert.ToInt16(lblTotalPcs.Content.ToString())) break;

                                //tag for Box...
                               
                                if (SettingInfo.InvoiceType == 1)
                                {
                                    // For layout 1, the phone text is blanked by overwriting 26
                                    // characters from "Phone No. :" with 26 spaces, so the length
                                    // and layout stay the same. The check index > 0 skips the case
                                    // where the text is missing, since IndexOf then returns -1.
                                    // strInvoice is reassigned, so later shirt and household tags
                                    // also print without the phone.
                                    int index = strInvoice.IndexOf("Phone No. :");

                                    if (index > 0)
                                    {
                                        strInvoice = strInvoice.Remove(index, 26);
                                        strInvoice = strInvoice.Insert(index, "                          ");   //26 space
                                    }                                    
                                }

                                // The box tag has its own body from getShirtBoxBodyString. Its
                                // count line shows Page_intBoxPcs instead of the ticket total.
                                strBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight  + getShirtBoxBodyString();
                                strBody += "------------------------------------------------";

                                strTotal = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                                strTotal += "\n";
                                strTotal += RawPrinterHelper.escClear + "------------------------------------------------";
                                strTotal += "\n\n";

                                if (Page_boBox)
                                {
                                    strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                    strTotal += strDelivery;
                                    strTotal += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                    strTotal += "\n\n";
                                }
                                else
                                {
                                    strTotal += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                    strTotal += "\n";
                                }

                                // Both branches add the Ready section. Layouts other than 1 add
                                // one extra blank line after it.
                                if (SettingInfo.InvoiceType == 1)
                                {
                                    string strPickupDate = getPickupDateElite();

                                    strTotal += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    strTotal += RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";
                                 
                                }
                                else
                                {
                                    string strPickupDate = getPickupDateElite();

                                    strTotal += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    strTotal += RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";
                                    
                                    strTotal += "\n";
                                }

                                if (Options.Endline1 != "")
                                {
                                    strTotal += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                                    if (Options.Endline2 != "")
                                    {
                                        strTotal += RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                        if (Options.Endline3 != "")
                                        {
                                            strTotal += RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                        }

                                    }
                                }
                                else
                                {
                                    strTotal += RawPrinterHelper.escCenter + "Thank you very much.\n";
                                }

                                // Each box tag ends with its own paper cut. It does not use the
                                // store or customer blank-line counts.
                                strTotal += RawPrinterHelper.escCutPaperAfterFeed;
                                strTotal += "\n";

                                string strTagForBox = strInvoice + "\n" + strBody + "\n" + strTotal + "\n";
                                RawPrinterHelper.PrintString(PrinterName, strTagForBox);
                            }
                        }

                        // One shirt tag is printed per configured shirt copy. Each pass rebuilds
                        // the same text. On passes after the first, Replace and the phone blanking
                        // find nothing left to change.
                        for (int i = 0; i < Options.NoOfShirtCopies; i++)
                        {
                            strInvoice = strInvoice.Replace("%$%$%$", Page_invoiceNo.ToString());

                            if (SettingInfo.InvoiceType == 1)
                            {
                                int index = strInvoice.IndexOf("Phone No. :");

                                if (index > 0)
                                {
                                    strInvoice = strInvoice.Remove(index, 26);
                                    strInvoice = strInvoice.Insert(index, "                          ");   //26 space
                                }
                            }

                            string strShirtBody;
                            strShirtBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();

                            strShirtBody += "------------------------------------------------";


                            // The shirt tag's count line shows the shirt pieces together with the
                            // D/S split. For example, 7 total pieces with 3 shirts prints "3(D:4,
                            // S:3)Pcs".
                            string strShirtTotal = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString();
                            strShirtTotal += RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                            strShirtTotal += "\n";
                            strShirtTotal += RawPrinterHelper.escClear + "------------------------------------------------";
                            strShirtTotal += "\n\n";

                            // Page_boBox chooses between the two-line SHIRT / BOX * BOX banner and
                            // a single SHIRT line.
                            if (Page_boBox)
                            {
                                strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                strShirtTotal += strDelivery;
                                strShirtTotal += RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                strShirtTotal += "\n\n";
                            }
                            else
                            {
                                strShirtTotal += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                strShirtTotal += "\n";
                            }

                            if (SettingInfo.InvoiceType == 1)
                            {
                                string strPickupDate = getPickupDateElite();

                                strShirtTotal += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strShirtTotal += RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n\n";
                                
                            }
                            else
                            {
                                string strPickupDate = getPickupDateElite();

                                strShirtTotal += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strShirtTotal += RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n\n";
                                
                            }

                            if (Options.Endline1 != "")
                            {
                                strShirtTotal += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                                if (Options.Endline2 != "")
                                {
                                    strShirtTotal += RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                    if (Options.Endline3 != "")
                                    {
                                        strShirtTotal += RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                    }

                                }
                            }
                            else
                            {
                                strShirtTotal += RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }

                            strShirtTotal += RawPrinterHelper.escCutPaperAfterFeed;
                            strShirtTotal += "\n";

                            string strTagForShirtStore = strInvoice + "\n" + strShirtBody + "\n" + strShirtTotal + "\n";
                            RawPrinterHelper.PrintString(PrinterName, strTagForShirtStore);
                        }


                    }
                }



                // Household tags print when there are household pieces that are not the whole
                // ticket. This is the opposite of the HOUSEHOLD banner condition above.
                // NoOfHHCopies sets the count, and zero prints none.
                if (Page_intHHPcs > 0 && Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs > 0)
                {
                    // The header gets the invoice number here, in case the shirt path did not
                    // already replace it. If the shirt path blanked the phone, it stays blanked on
                    // these tags.
                    strInvoice = strInvoice.Replace("%$%$%$", Page_invoiceNo.ToString());
                    for (int i = 0; i < Options.NoOfHHCopies; i++) 
                    {
                        string strHHBody;
                        strHHBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();

                        strHHBody += "------------------------------------------------";

                        string strHHTotal = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";
                        strHHTotal += "\n";
                        strHHTotal += RawPrinterHelper.escClear + "------------------------------------------------";
                        strHHTotal += "\n\n";

                        strHHTotal += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        strHHTotal += "\n\n";

                        // Only layout 1 prints the Ready section on household tags. Other layouts
                        // add a blank line instead.
                        if (SettingInfo.InvoiceType == 1)
                        {
                            string strPickupDate = getPickupDateElite();

                            strHHTotal += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            strHHTotal += RawPrinterHelper.escBarcodeNo + strPickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";

                        }
                        else
                        {
                            strHHTotal += "\n";
                        }

                        if (Options.Endline1 != "")
                        {
                            strHHTotal += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                            if (Options.Endline2 != "")
                            {
                                strHHTotal += RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                if (Options.Endline3 != "")
                                {
                                    strHHTotal += RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }

                            }
                        }
                        else
                        {
                            strHHTotal += RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        strHHTotal += RawPrinterHelper.escCutPaperAfterFeed;
                        strHHTotal += "\n";

                        // Each household tag is built from the shared header, the household body
                        // from getHouseHoldBodyString, and its own tail. Each tag is sent as a
                        // separate print job.
                        string strTagForHHStore = strInvoice + "\n" + strHHBody + "\n" + strHHTotal + "\n";
                        RawPrinterHelper.PrintString(PrinterName, strTagForHHStore);
                    }
                }             
            }
            catch (Exception ex)
            {
                // ex.ToString() shows the exception type, the message and the stack trace. No
                // rollback is done for invoices that were already saved.
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
