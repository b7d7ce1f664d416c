/*
 * Builds the drop-off printouts for the current ticket as strings of RawPrinterHelper codes and
 * text, saves the invoice, then sends the strings to the printer. A shared header (store block,
 * date, customer, barcode), an item body from getBodyString and a totals section are built once.
 * The totals section is then split into a store tag and a customer copy, and
 * Options.PriceAtInvoice decides which price lines the customer copy carries. The invoice number
 * is fetched after the optional edit-copies dialog and written over the "%$%$%$" token. After
 * that, the save method for the current page mode runs and the copies print. Extra shirt or
 * laundry, box, household and rack slips follow, driven by the Page_ counters and Options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Globalization;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Reads WPF controls (lblCustomerInfo, lblTotalPcs, btnDelivery) and may show a modal
        /// dialog, so it has to run on the control's UI thread. It reads slip, customer,
        /// SettingInfo, Options and the Page_ fields. It writes Page_invoiceNo, EditCopies and
        /// PrintAlterPriceMessage, and in edit mode also EditedNoDCTag, EditedNoShirtTag and
        /// slip.DropDate. Throughout, the literal "%$%$%$" marks where the invoice number goes; it
        /// stays in every string until getInvoiceNo has run further down.
        /// </summary>
        private void Print_T20Series()
        {
            try
            {
                DateTime printingDateTime = DateTime.Now;
                // tempReceiptText is reused three times: first as the opening store-name block,
                // later as the tail of the customer copy, and finally as the tail of each extra
                // shirt, box or household tag.
                string tempReceiptText = "";
                string strInvStoreInfo = "";
                string strHeader = "";
                // The two bodies differ only in the argument passed to getBodyString (0 or 1); the
                // later choice between them depends on Options.PriceAtInvoice.
                string strBody1 = "";
                string strBody2 = "";
                // strServiceTag1 becomes the tail of the store tag. strTotal2 starts as a copy of
                // its first part, taken before any money lines are added, and then receives the
                // same notes.
                string strServiceTag1 = "";
                string strServiceTag2 = "";
                string strTotal2 = "";
                decimal depositAmt;

                string[] tmpStringArray;
                string pickupDate;
                string pickupDateEmpName;
                int nTag;
                string strEmpName;

                // One business name, matched case-insensitively through ToUpper, gets a fixed
                // two-line form. Every other name goes through the wrapping rules below.
                if (BusinessInfo.BusinessName.ToUpper() == "CONTINENTAL DRY CLEANERS")
                {
                    strInvStoreInfo = "CONTINENTAL\nDRY CLEANERS";
                }
                else if (BusinessInfo.BusinessName.Length > 24 && (BusinessInfo.BusinessName.Contains("\n") == false))
                {
                    // Names longer than 24 characters with no line break of their own are split on
                    // single spaces and wrapped by word count. Consecutive spaces produce empty
                    // entries, which raise the count. For 3 or 4 words the break falls after the
                    // second word. For example, a 4-word, 28-character name prints as two lines of
                    // two words each.
                    tmpStringArray = BusinessInfo.BusinessName.Split(' ');

                    if (tmpStringArray.Length == 3)
                    {
                        strInvStoreInfo = tmpStringArray[0].Trim() + " " + tmpStringArray[1].Trim() + "\n" + tmpStringArray[2].Trim();
                    }
                    else if (tmpStringArray.Length == 4)
                    {
                        strInvStoreInfo = tmpStringArray[0].Trim() + " " + tmpStringArray[1].Trim() + "\n" + tmpStringArray[2].Trim() + " " + tmpStringArray[3].Trim();
                    }
                    else if (tmpStringArray.Length == 5)
                    {
                        // The 5-word case sums the lengths of the first four words. For "Best
                        // Quality Dry Cleaning Shop" this is 4+7+3+8 = 22, which is over 16, so
                        // the line breaks after "Dry". If the sum is 16 or less, only the fifth
                        // word moves to the second line.
                        if ((tmpStringArray[0].Count() + tmpStringArray[1].Count() + tmpStringArray[2].Count() + tmpStringArray[3].Count()) > 16)
                        {
                            strInvStoreInfo = tmpStringArray[0].Trim() + " " + tmpStringArray[1].Trim() + " " + tmpStringArray[2].Trim() + "\n" + tmpStringArray[3].Trim() + " " + tmpStringArray[4].Trim();
                        }
                        else
                        {
                            strInvStoreInfo = tmpStringArray[0].Trim() + " " + tmpStringArray[1].Trim() + " " + tmpStringArray[2].Trim() + " " + tmpStringArray[3].Trim() + "\n" + tmpStringArray[4].Trim();
                        }
                    }
                    else if (tmpStringArray.Length == 6)
                    {
                        // With six words the first three stay on line one and words four to six go
                        // to line two.
                        strInvStoreInfo = tmpStringArray[0].Trim() + " " + tmpStringArray[1].Trim() + " " + tmpStringArray[2].Trim() + "\n" + tmpStringArray[3].Trim() + " " + tmpStringArray[4].Trim() + tmpStringArray[5].Trim();
                    }
                    else
                    {
                        // Any other word count (1, 2, or 7 and more) prints the long name exactly
                        // as stored, with no break added.
                        strInvStoreInfo = BusinessInfo.BusinessName;
                    }
                }
                else if (BusinessInfo.BusinessName.Length > 24 && SettingInfo.InvoiceType == 20)
                {
                    strInvStoreInfo = BusinessInfo.BusinessName;
                }
                else if (BusinessInfo.BusinessName.Contains("\n"))
                {
                    strInvStoreInfo = BusinessInfo.BusinessName;
                }
                else
                {
                    strInvStoreInfo = BusinessInfo.BusinessName;
                }


                if (BusinessInfo.BusinessName.ToUpper() == "CONTINENTAL DRY CLEANERS")
                {
                    tempReceiptText = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strInvStoreInfo + "\n";
                }
                else
                {
                    tempReceiptText = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strInvStoreInfo + "\n";
                }

                // The header goes on in order: store name in the big-character mode, then phone,
                // street address, and city/state/zip, each on its own line.
                strHeader = tempReceiptText;
                strHeader = strHeader + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                strHeader = strHeader + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n";
                strHeader = strHeader + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";

                // The date line goes into the store block only when BigLetterForDropDate is 0.
                // When it is 1 and InvoiceType is 1, a "Drop :" line is added under the customer
                // instead. Both use the current culture's abbreviated day in upper case, its short
                // date ("d") and its long time ("T").
                if (Options.BigLetterForDropDate == 0)
                {
                    if (Options.EditedDateOption == 1 && Page_boEditMode == true)
                    {
                        strHeader = strHeader + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                    }
                    else
                    {
                        strHeader = strHeader + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                    }
                }

                strHeader += "\n" + "\n";

                // InvoiceType picks one of three header layouts. Type 0 puts the pickup date
                // first, then the barcode, then the customer and phone. Type 1 puts the customer
                // first and the barcode last. Type 2 puts the barcode first. Any other value adds
                // nothing here, so the header goes straight from the date to the separator.
                if (SettingInfo.InvoiceType == 0)
                {
                    pickupDate = getPickupDateElite();

                    strHeader = strHeader + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + pickupDate + RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    strHeader += "\n" + "\n";
                    strHeader += RawPrinterHelper.escCenter;
                    // Edit mode is tested before quick mode, so if both flags are set the suffix
                    // is E. The number later reads like "12345E" once the token is replaced.
                    if (Page_boEditMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    strHeader += "\n";

                    // The barcode data holds only the bare token, with no E or Q suffix. After the
                    // later Replace it encodes just the invoice number.
                    strHeader = strHeader + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strHeader += "\n";
                    // lblCustomerInfo.Content must be non-null here, since ToString is called on
                    // it. A null content throws, and the exception reaches the catch block.
                    strHeader = strHeader + " " + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    strHeader += "\n";
                    strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
                }
                else if (SettingInfo.InvoiceType == 1)
                {
                    // strBlankSpace indents the customer line and the phone line. Its length is
                    // also taken off the employee-name padding further down, so the name ends in
                    // the same column whatever the indent is.
                    strHeader = strHeader + RawPrinterHelper.escLeft + strBlankSpace + RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    strHeader += "\n";

                    // If the employee name is "OWNER" in any letter case, it is printed as
                    // "Manager". Options.PrintEmployeeID set to 0 blanks the name but still keeps
                    // the padding.
                    strEmpName = getEmployeeName();
                    if (strEmpName.ToUpper() == "OWNER")
                    {
                        strEmpName = "Manager";
                    }
                    if (Options.PrintEmployeeID == 0)
                    {
                        strEmpName = "";
                    }

                    // PhoneNoShow 0 masks the area code and middle part and shows only PhoneLast.
                    // 1 shows the full number. Any other value writes no phone line at all, so the
                    // employee name is dropped too.
                    if (Options.PhoneNoShow == 0)
                    {
                        // The name is right-aligned in a field of 20 minus the indent length. With
                        // a two-space indent, "Manager" becomes 11 spaces plus the 7 letters (18
                        // characters). strBlankSpace longer than 20 makes PadLeft throw.
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmpName.PadLeft(20 - strBlankSpace.Length) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmpName.PadLeft(20 - strBlankSpace.Length) + "\n";
                    }

                    if (Options.BigLetterForDropDate == 1)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + strBlankSpace + "Drop : " + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) + "\n";
                    }

                    // PrintTopReady writes the first three characters of the pickup date,
                    // upper-cased and right-aligned. getPickupDateElite must return at least three
                    // characters, or Substring throws into the catch block.
                    pickupDateEmpName = getPickupDateElite();

                    if (Options.PrintTopReady == 1)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + pickupDateEmpName.Substring(0, 3).ToUpper();
                        strHeader += "\n";
                    }

                    strHeader += RawPrinterHelper.escCenter;
                    if (Page_boEditMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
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
                else if (SettingInfo.InvoiceType == 2)
                {
                    // Type 2 prints the optional ready marker and the barcode before the customer,
                    // which is the reverse of type 1. It uses a fixed two-space indent and
                    // PadLeft(18) instead of strBlankSpace.
                    pickupDate = getPickupDateElite();

                    if (Options.PrintTopReady == 1)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + pickupDate.Substring(0, 3).ToUpper();
                        strHeader += "\n";
                    }

                    strHeader += RawPrinterHelper.escCenter;
                    if (Page_boEditMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        strHeader = strHeader + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    strHeader += "\n";

                    strHeader = strHeader + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                    strHeader = strHeader + RawPrinterHelper.escClear +"\n";
                    string tmpCustomerInfo;
                    // Here the customer text goes through GlobalModules.UppercaseWords, where the
                    // other two layouts use a plain ToUpper.
                    tmpCustomerInfo = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    strHeader = strHeader + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn +" "+tmpCustomerInfo ;
                    strHeader += "\n";

                    strEmpName = getEmployeeName();
                    if (strEmpName.ToUpper() == "OWNER")
                    {
                        strEmpName = "Manager";
                    }
                    if (Options.PrintEmployeeID == 0)
                    {
                        strEmpName = "";
                    }

                    if (Options.PhoneNoShow == 0)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmpName.PadLeft(18) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strHeader = strHeader + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strEmpName.PadLeft(18) + "\n";
                    }
                }
                // The 48-character '=' rule closes the header for all layouts. The '-' rules below
                // are also 48 characters, so every separator lines up.
                strHeader = strHeader + "\n" + RawPrinterHelper.escClear + "================================================";

                // Both bodies get escEmpOn in front and a 48-dash rule after them, then wait until
                // the final assembly decides which one goes into which copy.
                strBody1 = RawPrinterHelper.escEmpOn + getBodyString(0);
                strBody2 = RawPrinterHelper.escEmpOn + getBodyString(1);

                strBody1 += "------------------------------------------------";
                strBody2 += "------------------------------------------------";

                strServiceTag1 = "";
                strServiceTag2 = "";
                // TotalHowShow picks how the piece count is labelled. 0 gives the total plus " (S
                // n)" when there are shirts. 1 gives "(D:x, S:y)". 2 gives a per-category
                // breakdown. Any other value leaves strServiceTag1 empty before the rule below.
                if (Options.TotalHowShow == 0)
                {
                    strServiceTag1 = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (Page_intShirtPcs > 0)
                    {
                        strServiceTag1 = strServiceTag1 + RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                }
                else if (Options.TotalHowShow == 1)
                {
                    // D is the label's total minus the shirt count. For example, 7 pieces with 3
                    // shirts prints "7(D:4, S:3)". lblTotalPcs must hold an integer within Int16
                    // range, or Convert.ToInt16 throws.
                    strServiceTag1 = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                }
                else if (Options.TotalHowShow == 2)
                {
                    // The breakdown adds a code only for categories above zero: D dry cleaning, S
                    // shirts, L laundry, A alteration, P press, O household. Each count comes from
                    // its own Page_ counter, not from the label.
                    string tmpTotalBreak;
                    strServiceTag1 = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    tmpTotalBreak = "(";
                    if (Page_DryCleaningPcs > 0)
                    {
                        tmpTotalBreak = tmpTotalBreak + "D:" + Page_DryCleaningPcs.ToString();
                    }
                    if (Page_intShirtPcs > 0)
                    {
                        tmpTotalBreak = tmpTotalBreak + " S:" + Page_intShirtPcs.ToString();
                    }
                    // Shirts are taken out of the laundry figure so they are not counted twice.
                    // For example, Page_LaundryPcs 5 with 2 shirts prints "S:2 L:3".
                    if ((Page_LaundryPcs - Page_intShirtPcs) > 0)
                    {
                        tmpTotalBreak = tmpTotalBreak + " L:" + (Page_LaundryPcs - Page_intShirtPcs).ToString();
                    }

                    if (Page_AlterationPcs > 0)
                    {
                        tmpTotalBreak = tmpTotalBreak + " A:" + Page_AlterationPcs.ToString();
                    }
                    if (Page_PressPcs > 0)
                    {
                        tmpTotalBreak = tmpTotalBreak + " P:" + Page_PressPcs.ToString();
                    }
                    if (Page_HouseHoldPcs > 0)
                    {
                        tmpTotalBreak = tmpTotalBreak + " O:" + Page_HouseHoldPcs.ToString();
                    }
                    tmpTotalBreak = tmpTotalBreak.TrimStart() + ")";
                    // A breakdown of 18 characters or more moves to its own line. For example,
                    // "(D:12 S:10 L:5 A:2)" is 19 characters, so it gets a leading newline, while
                    // "(D:3 S:2 L:3)" at 13 characters stays beside the total.
                    if (tmpTotalBreak.Length >= 18)
                    {
                        tmpTotalBreak = "\n" + tmpTotalBreak;
                    }
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escBigCharOn + tmpTotalBreak;
                }
                strServiceTag1 += "\n";
                strServiceTag1 = strServiceTag1 + RawPrinterHelper.escClear + "------------------------------------------------";
                strServiceTag1 += "\n";
                // strTotal2 is copied here, after the piece count and rule but before subtotal,
                // tax, total, credit, deposit and balance. So strTotal2 never carries those money
                // lines, while strServiceTag1 goes on to get them.
                strTotal2 = strServiceTag1;

                // Amounts use the invariant culture with two decimals, so the decimal point is a
                // dot under any locale. They are right-aligned in 10 characters; for example, 12.5
                // prints as "    $12.50".
                strServiceTag1 = strServiceTag1 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strServiceTag1 += "\n";

                if (slip.Discount > 0)
                {
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" +("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                if (slip.Tax > 0)
                {
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The Total line, and any same-day line, prints only when Amount differs from
                // Subtotal. Page_SameDayAmount is compared as text against "0.00", so any other
                // spelling of zero, such as "0", would still print.
                if (slip.Amount != slip.Subtotal)
                {
                    if (Page_SameDayAmount != "0.00")
                    {
                        strServiceTag1 = strServiceTag1 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }

                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strServiceTag1 += "\n";
                }
                if (slip.Credit > 0)
                {
                    strServiceTag1 = strServiceTag1 + " Credit :" + ("$" + slip.Credit.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strServiceTag1 += "\n";
                }

                // The deposit is the sum of the cash, credit and check deposits. It is printed
                // even when the sum is 0.00.
                depositAmt = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;

                strServiceTag1 = strServiceTag1 + " Deposit :" + ("$" + depositAmt.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                strServiceTag1 += "\n";

                // Invoice status codes 1 and 2 print "LATER" instead of an amount. They also skip
                // the PREPAID check below.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
                }
                else
                {
                    // Types 1 and 2 put a space after the dollar sign. Any other InvoiceType
                    // writes no balance value, but the newline below is still added.
                    if (SettingInfo.InvoiceType == 0)
                    {
                        strServiceTag1 = strServiceTag1 + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 1)
                    {
                        strServiceTag1 = strServiceTag1 + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 2)
                    {
                        strServiceTag1 = strServiceTag1 + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    strServiceTag1 += "\n";

                    // PREPAID needs a zero balance on a non-zero amount. When the slip has
                    // alteration pieces, their amount must also be above zero; zero-priced
                    // alterations suppress the stamp.
                    if (slip.Balance == 0 && slip.Amount>0)
                    {
                        if (slip.ALPcs > 0)
                        {
                            if (slip.ALAmt>0)
                            {
                                strServiceTag1 = strServiceTag1 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                            }
                        }
                        else
                        {
                            strServiceTag1 = strServiceTag1 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                        }
                    }
                }

                // The condition message is right-aligned, goes onto both tails and is printed
                // whenever PrtAltCondition is the string "1".
                if (SettingInfo.PrtAltCondition == "1")
                {
                    strServiceTag1 = strServiceTag1 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + SettingInfo.ConditionMsg1 + "\n";
                    strTotal2 = strTotal2 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + SettingInfo.ConditionMsg1 + "\n";
                }
                string strDelivery;
                strDelivery = "";
                // Delivery shows when the customer record holds the string "True" or the delivery
                // button is checked. The copy count further down tests only the customer record.
                if (customer.Delivery == "True" || btnDelivery.IsChecked == true)
                {
                    strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                    strServiceTag1 = strServiceTag1 + strDelivery;
                    strTotal2 = strTotal2 + strDelivery;
                }

                // The ready section prints the first three characters of the pickup date in one
                // mode and the rest in big characters. It is added for types 1 and 2 only, because
                // type 0 already shows the pickup date in the header.
                if (SettingInfo.InvoiceType == 1)
                {
                    pickupDate = getPickupDateElite();
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0,3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                    strTotal2 = strTotal2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTotal2 = strTotal2 + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    pickupDate = getPickupDateElite();
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                    strTotal2 = strTotal2 + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strTotal2 = strTotal2 + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0,3 ) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                }

                // In edit mode the tag shows the original drop time from
                // Page_OriginalDropDateTime, not the time of this reprint.
                if (Page_boEditMode)
                {
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                    strTotal2 = strTotal2 + RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }

                if (boSameDayService == true)
                {
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                    strTotal2 = strTotal2 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }

                // The invoice memo and customer note are each skipped only when exactly empty.
                // Both must be non-null, since they are compared with "".
                if (strInvoiceMemo != "")
                {
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                    strTotal2 = strTotal2 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                    strTotal2 = strTotal2 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }

                // PriceAtInvoice 1 gives the customer copy the tail without money lines. Any other
                // value copies strServiceTag1 as it stands now, with amounts. From here on, the
                // two tails grow separately.
                tempReceiptText = "";
                if (Options.PriceAtInvoice == 1)
                {
                    tempReceiptText = strTotal2;
                }
                else
                {
                    tempReceiptText = strServiceTag1;
                }

                // Only business-hour lines longer than 5 characters are printed. When hours are
                // off, the customer copy gets a blank line and centring instead.
                if (Options.PrintBusinessHours == 1)
                {
                    if (Page_BusinessHour1.Length > 5)
                    {
                        tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour1 + "\n";
                    }
                    if (Page_BusinessHour2.Length > 5)
                    {
                        tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour2 + "\n";
                    }
                    if (Page_BusinessHour3.Length > 5)
                    {
                        tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour3 + "\n";
                    }
                    if (Page_BusinessHour4.Length > 5)
                    {
                        tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Page_BusinessHour4 + "\n";
                    }
                }
                else
                {
                    tempReceiptText = tempReceiptText + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }

                decimal tmpDec;
                // The remaining credit is the customer's stored credit minus what this slip used.
                // For example, 20.00 stored and 5.00 used prints "You have credit $15.00.".
                // customer.Credit must convert to a decimal. This line goes on the customer copy
                // and the store tag.
                if (Convert.ToDecimal(customer.Credit) > 0)
                {
                    tmpDec = Convert.ToDecimal(customer.Credit) - slip.Credit;
                    string tmpCredit = tmpDec.ToString("0.00", CultureInfo.InvariantCulture);
                    tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + tmpCredit + ".\n";
                    strServiceTag1 = strServiceTag1 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + tmpCredit + ".\n";
                }

                // The SHIRT (and BOX) marker goes only on the store tag, and only when every piece
                // is a shirt. Mixed tickets get separate shirt tags further down instead.
                if (Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) == 0)
                {
                    strServiceTag1 += "\n";
                    if (Page_boBox)
                    {
                        strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        strServiceTag1 += strDelivery;
                        strServiceTag1 = strServiceTag1 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        strServiceTag1 += "\n" + "\n";
                    }
                    else
                    {
                        strServiceTag1 = strServiceTag1 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        strServiceTag1 += "\n";
                    }
                }
                else if (Options.NoOfShirtCopies == 0 && Page_boBox == true)
                {
                    strServiceTag1 += "\n";
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    strServiceTag1 += "\n" + "\n";
                }
                // The HOUSEHOLD marker likewise goes only on the store tag, when all pieces are
                // household items. Mixed tickets get separate household tags further down.
                if (Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) == 0)
                {
                    strServiceTag1 += "\n";
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    strServiceTag1 += "\n";
                }

                if (Options.Endline1 != "" && Options.Endline1.Length > 3)
                {
                    tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Options.Endline1 + "\n";
                    strServiceTag1 = strServiceTag1 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                    if (Options.Endline2 != "" && Options.Endline2.Length > 3)
                    {
                        tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        strServiceTag1 = strServiceTag1 + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        if (Options.Endline3 != "" && Options.Endline3.Length > 3)
                        {
                            tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                            strServiceTag1 = strServiceTag1 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                        }
                    }
                }
                else
                {
                    tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + "Thank you very much.\n";
                }

                // Feed lines are counted separately for the customer copy and the store tag. A
                // count of zero or less adds none, and the cut code then ends each copy.
                for (int loop = 0; loop < Options.EndBlankLinesForCustomer; loop++)
                {
                    tempReceiptText += "\n";
                }
                tempReceiptText += RawPrinterHelper.escCutPaperAfterFeed;
                tempReceiptText += "\n";

                for (int loop = 0; loop < Options.EndBlankLinesForStore; loop++)
                {
                    strServiceTag1 += "\n";
                }
                strServiceTag1 += RawPrinterHelper.escCutPaperAfterFeed;
                strServiceTag1 += "\n";

                string strPriceAndTag;
                string strTag;
                strPriceAndTag = "";
                strTag = "";

                // PriceAtInvoice 1 or 11 puts the getBodyString(1) body on the customer copy, and
                // anything else uses body 0. The tail was chosen earlier by PriceAtInvoice 1
                // alone, so 11 pairs body 1 with the tail that has amounts.
                if (Options.PriceAtInvoice == 1 || Options.PriceAtInvoice == 11)
                {
                    strPriceAndTag = strHeader + "\n" + strBody2 + "\n" + tempReceiptText;
                }
                else
                {
                    strPriceAndTag = strHeader + "\n" + strBody1 + "\n" + tempReceiptText;
                }

                // The store tag always uses body 0 and the strServiceTag1 tail.
                strTag = strHeader + "\n" + strBody1 + "\n" + strServiceTag1;

                if (PrinterName.Contains("Jolimark"))
                {
                    strPriceAndTag = strPriceAndTag ?? "";
                    strTag = strTag ?? "";
                }

                // These defaults hold unless the edit dialog returns OK. Outside edit mode,
                // EditCopies stays 0 and the alteration flag stays 1.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;

                // In edit mode, a copies dialog comes before any save or invoice-number fetch.
                // Cancel returns at once, so nothing is saved or printed.
                if (Page_boEditMode)
                {
                    dlgHowManyCopies dlgCopies = new dlgHowManyCopies();
                    dlgCopies.EditMode = true;
                    // The dry-cleaning tag count given to the dialog is the label total minus
                    // shirts. For example, 7 pieces with 3 shirts gives 4.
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
                    // Only OK takes the dialog's values. Any result other than OK or Cancel leaves
                    // EditCopies at 0, so the invoice is still saved but no tag prints.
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

                // Every "%$%$%$" in both finished strings is replaced, including the one carrying
                // the E or Q suffix. strHeader itself keeps the token, so each extra tag below
                // repeats this Replace.
                Page_invoiceNo = getInvoiceNo();
                strTag = strTag.Replace("%$%$%$", Page_invoiceNo.ToString());
                strPriceAndTag = strPriceAndTag.Replace("%$%$%$", Page_invoiceNo.ToString());

                // With EditedDateOption 1 the invoice keeps its original drop date. Otherwise,
                // slip.DropDate is reset to now before saving.
                if (Page_boEditMode)
                {
                    if (Options.EditedDateOption == 1 && Page_boEditMode == true)
                    {
                        slip.DropDate = Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }

                    // In edit, hold and quick modes the old invoice is updated and then a new one
                    // saved, before any copy prints. Only the store tag prints in these modes,
                    // never the customer copy.
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int loop = 0; loop < EditCopies; loop++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strTag);
                    }
                }
                else if (Page_boHoldMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int loop = 0; loop < Options.NoOfDropCopies; loop++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strTag);
                    }
                }
                else if (Page_boQuickMode)
                {
                    updateOLDInvoice();
                    saveNEWInvoice();
                    for (int loop = 0; loop < Options.NoOfQuickEditCopies; loop++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strTag);
                    }
                }
                else
                {
                    // A new drop is saved once. Copy number 0 is the customer copy, and every
                    // later copy is the store tag.
                    saveInvoice();
                    int loop;
                    // With the one-copy flag and PrintOneOption 1, counting starts at 1, so the
                    // customer copy is skipped and only store tags print.
                    if (Page_OneCopyFlag == true && Options.PrintOneOption == 1)
                    {
                        loop = 1;
                    }
                    else
                    {
                        loop = 0;
                    }

                    // Delivery copies are added on top of the drop copies when the customer record
                    // says "True". For example, 2 drop copies and 1 delivery copy print the
                    // customer copy and then two store tags.
                    int targetCopyCount = Options.NoOfDropCopies;
                    if (Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        targetCopyCount = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    while (loop < targetCopyCount)
                    {
                        if (loop == 0)
                        {
                            RawPrinterHelper.PrintString(PrinterName, strPriceAndTag);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, strTag);
                        }
                        loop++;
                    }

                }

                // Extra tags are considered when there are shirts and shirt or box copies are on,
                // or when there is laundry and ShirtInvoiceItems is 1.
                if ((Page_intShirtPcs > 0 && (Options.NoOfShirtCopies > 0 || Options.NoOfBoxCopies > 0)) || (Page_intLaundryPcs > 0 && Options.ShirtInvoiceItems == 1))
                {
                    nTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    // NoOfShirtCopies 9 means one shirt tag, and only when other pieces exist. An
                    // all-shirt ticket already carries the SHIRT marker on the store tag. Other
                    // values print that many tags.
                    if (Options.NoOfShirtCopies != 9 || nTag != 0)
                    {
                        if (Options.NoOfShirtCopies > 0)
                        {
                            int loopMax = 1;
                            if (Options.NoOfShirtCopies == 9)
                            {
                                loopMax = 1;
                            }
                            else
                            {
                                loopMax = Options.NoOfShirtCopies;
                            }

                            for (int loop = 0; loop < loopMax; loop++)
                            {
                                // The header is reused from the main copies, so the token must be
                                // replaced here before it prints.
                                strHeader = strHeader.Replace("%$%$%$", Page_invoiceNo.ToString());

                                // For type 1, 26 characters from "Phone No. :" are swapped for 26
                                // spaces, which keeps later columns in place. With
                                // BigLetterForDropDate 1, 49 characters are cut with no refill.
                                // Because strHeader is reassigned, the label is gone after the
                                // first pass and IndexOf then finds nothing.
                                if (SettingInfo.InvoiceType == 1)
                                {
                                    int pos1;
                                    pos1 = strHeader.IndexOf("Phone No. :");
                                    if (pos1 > 0)
                                    {
                                        if (Options.BigLetterForDropDate == 0)
                                        {
                                            strHeader = strHeader.Remove(pos1, 26);
                                            strHeader = strHeader.Insert(pos1, "                          ");
                                        }
                                        else if (Options.BigLetterForDropDate == 1)
                                        {
                                            strHeader = strHeader.Remove(pos1, 49);
                                        }

                                    }
                                }

                                tempReceiptText = "";
                                string tempBody;
                                tempBody = "";
                                // ShirtInvoiceItems 0 lists shirt items with a count of shirts
                                // against the rest. 1 lists laundry items with a count of laundry
                                // against the rest. Any other value leaves the body empty and
                                // starts the tail at the newline.
                                if (Options.ShirtInvoiceItems == 0)
                                {
                                    tempBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                                    tempBody +="------------------------------------------------"; 
                                    tempReceiptText = RawPrinterHelper.escBarcodeNo01 + "" + Page_intShirtPcs.ToString() + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                                }
                                else if (Options.ShirtInvoiceItems == 1)
                                {
                                    tempBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getLaundryBodyString();
                                    tempBody +="------------------------------------------------";

                                    tempReceiptText = RawPrinterHelper.escBarcodeNo01 + "" + Page_intLaundryPcs.ToString() + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intLaundryPcs).ToString() + ", L:" + Page_intLaundryPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                                }
                                tempReceiptText +="\n";
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + "------------------------------------------------";
                                tempReceiptText += "\n" + "\n";

                                // When the order is boxed, the box marker replaces the SHIRT or
                                // LAUNDRY label.
                                if (Page_boBox)
                                {
                                    strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                    tempReceiptText += strDelivery;
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                    tempReceiptText += "\n" + "\n";
                                }
                                else if (Options.ShirtInvoiceItems == 0)
                                {
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                    tempReceiptText += "\n";
                                }
                                else if (Options.ShirtInvoiceItems == 1)
                                {
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "LAUNDRY";
                                    tempReceiptText += "\n";
                                }

                                // The delivery block uses escDoubleWidth here, where the main
                                // copies use escBigCharOn.
                                if (customer.Delivery == "True" || btnDelivery.IsChecked == true)
                                {
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                                }

                                // Both branches add the same ready section, so shirt and laundry
                                // tags show the pickup date for every InvoiceType.
                                if (SettingInfo.InvoiceType == 1)
                                {
                                    pickupDate = getPickupDateElite();
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                                    tempReceiptText += "\n";
                                }
                                else
                                {
                                    pickupDate = getPickupDateElite();
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                                    tempReceiptText += "\n";
                                }

                                // On these extra tags any non-empty end line prints, with no
                                // minimum length, unlike the more-than-3-characters rule on the
                                // main copies.
                                if (Options.Endline1 != "")
                                {
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                                    if (Options.Endline2 != "")
                                    {
                                        tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                        if (Options.Endline3 != "")
                                        {
                                            tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + "Thank you very much.\n";
                                }

                                // "With Drycleaning" is added when the option is on and the ticket
                                // also has non-shirt pieces. This is tested against shirts even
                                // when the tag lists laundry.
                                if (Options.PrintWithDrycleaning == 1 && Page_intShirtPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) > 0)
                                {
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nWith Drycleaning\n";
                                }

                                tempReceiptText += RawPrinterHelper.escCutPaperAfterFeed;
                                tempReceiptText += "\n";

                                string strBuf4;
                                // Each extra tag is the shared header, its own body and its own
                                // tail, sent as one print job.
                                strBuf4 = strHeader + "\n" + tempBody + "\n" + tempReceiptText + "\n";
                                RawPrinterHelper.PrintString(PrinterName, strBuf4);
                            }
                        }
                    }
                    // The box tag prints only when NoOfBoxCopies is exactly 1 and the order is
                    // boxed. It runs inside the shirt block, so it also needs the conditions
                    // above.
                    if (Options.NoOfBoxCopies == 1 && Page_boBox)
                    {
                        strHeader = strHeader.Replace("%$%$%$", Page_invoiceNo.ToString());
                        for (int loop = 0; loop < Options.NoOfBoxCopies; loop++)
                        {
                            // When every piece is in the box, no separate box tag prints, because
                            // the store tag already covers the whole ticket.
                            if (Page_intBoxPcs == Convert.ToInt16(lblTotalPcs.Content.ToString()))
                            {
                                break;
                            }

                            if (SettingInfo.InvoiceType == 1)
                            {
                                int pos1;
                                pos1 = strHeader.IndexOf("Phone No. :");
                                if (pos1 > 0)
                                {
                                    strHeader = strHeader.Remove(pos1, 26);
                                    strHeader = strHeader.Insert(pos1, "                          ");
                                }
                            }

                            string tempBody;
                            tempBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBoxBodyString();
                            tempBody +="------------------------------------------------";
                            // The count here is Page_intBoxPcs, printed with " Pcs(Box)" and no
                            // per-category breakdown.
                            tempReceiptText = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                            tempReceiptText += "\n";
                            tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + "------------------------------------------------";
                            tempReceiptText += "\n" + "\n";

                            if (Page_boBox)
                            {
                                strDelivery = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                tempReceiptText += strDelivery;
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                tempReceiptText += "\n" + "\n";
                            }
                            else
                            {
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                tempReceiptText += "\n";
                            }

                            if (SettingInfo.InvoiceType == 1)
                            {
                                pickupDate = getPickupDateElite();
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                            }
                            else
                            {
                                pickupDate = getPickupDateElite();
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                                tempReceiptText +="\n";
                            }

                            if (Options.Endline1 != "")
                            {
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                                if (Options.Endline2 != "")
                                {
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                    if (Options.Endline3 != "")
                                    {
                                        tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                    }
                                }
                            }
                            else
                            {
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }

                            if (Options.PrintWithDrycleaning == 1 && Page_intShirtPcs > 0 && (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) > 0)
                            {
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nWith Drycleaning\n";
                            }

                            tempReceiptText += RawPrinterHelper.escCutPaperAfterFeed;
                            tempReceiptText += "\n";

                            string strBuf4;
                            strBuf4 = strHeader + "\n" + tempBody + "\n" + tempReceiptText + "\n";
                            RawPrinterHelper.PrintString(PrinterName, strBuf4);

                        }
                    }
                }

                // Household tags print only when there are household pieces alongside other
                // pieces, one per NoOfHHCopies. This block does not depend on the shirt block and
                // uses whatever state strHeader was left in.
                if (Page_intHHPcs > 0 && ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) > 0))
                {
                    strHeader = strHeader.Replace("%$%$%$", Page_invoiceNo.ToString());
                    for (int loop = 0; loop < Options.NoOfHHCopies; loop++)
                    {
                        string tempBody;
                        tempBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();
                        tempBody +="------------------------------------------------";

                        tempReceiptText = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff +" Pcs";
                        tempReceiptText += "\n";
                        tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + "------------------------------------------------";
                        tempReceiptText += "\n" + "\n";

                        tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        tempReceiptText += "\n" + "\n";

                        // On household tags the ready section is added only for InvoiceType 1.
                        // Other types get a blank line instead.
                        if (SettingInfo.InvoiceType == 1)
                        {
                            pickupDate = getPickupDateElite();
                            tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            tempReceiptText = tempReceiptText + RawPrinterHelper.escBarcodeNo + pickupDate.Substring(0,3) + RawPrinterHelper.escBigCharOn + pickupDate.Substring(3) + "\n";
                        }
                        else
                        {
                            tempReceiptText += "\n";
                        }

                        if (Options.Endline1 != "")
                        {
                            tempReceiptText = tempReceiptText + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" + Options.Endline1 + "\n";
                            if (Options.Endline2 != "")
                            {
                                tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                if (Options.Endline3 != "")
                                {
                                    tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            tempReceiptText = tempReceiptText + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        tempReceiptText += RawPrinterHelper.escCutPaperAfterFeed;
                        tempReceiptText += "\n";

                        string strBuf4;
                        strBuf4 = strHeader + "\n" + tempBody + "\n" + tempReceiptText + "\n";
                        RawPrinterHelper.PrintString(PrinterName, strBuf4);
                    }
                }

                // Any positive PrintRackSlip prints one slip with the invoice number, "last,
                // first" name and an empty "Rack No" line to fill in by hand.
                if (Options.PrintRackSlip > 0)
                {
                    string strBuf4;
                    strBuf4 = RawPrinterHelper.escBigCharOn + " Inv No : " + Page_invoiceNo.ToString() + "\n\n";

                    strBuf4 = strBuf4 + "   Name : " + customer.LastName + ", " + customer.FirstName + "\n\n";
                    strBuf4 += "Rack No : \n\n";

                    strBuf4 += RawPrinterHelper.escCutPaperAfterFeed;
                    strBuf4 += "\n";
                    RawPrinterHelper.PrintString(PrinterName, strBuf4);
                }
            }
            catch (Exception ex)
            {
                // Any failure shows the full exception and is passed on, so the print button
                // does not carry on as if the ticket was saved and printed. Saves and prints
                // already done before the failure are not undone.
                MessageBox.Show(ex.ToString());
                throw;
            }
        }



    }
}
