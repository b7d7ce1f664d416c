/*
 * Builds the raw printer text for a drop-off invoice, then saves the invoice, prints its copies,
 * writes a tag file for an external tag program and moves to the next screen. A shared header
 * holds the business name, barcode, customer, clerk and ready day. The header and item body are
 * extended into three texts: a customer copy, a store copy and a shirt ticket, each ending in a
 * paper cut. The invoice number is fetched only after the edit-copies dialog, so a marker string
 * sits where the number goes and is replaced just before printing. The code reads and changes page
 * state: labels, mode flags, the slip, the customer, the starch counters, EditCopies and
 * PrintAlterPriceMessage.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using MainModule.Common;
using MainModule.Royal.More;
using Microsoft.VisualBasic;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// DropOff.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropOffRoyal : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Runs the whole drop-off print flow inside one try block. An exception at any step is
        /// logged and shown, and every later step is skipped: saving, printing, tag output,
        /// navigation and the deposit record. Anything already saved or printed stays as it is.
        /// </summary>
        private void PrintNoSeperateELDEDEX()
        {
            try
            {
                // sDate is split on spaces further down. Its first token gives the day, cut to
                // three letters, and its third token is split on '/' to give the month/day. The
                // code needs at least three tokens and a '/' in the third; otherwise indexing
                // throws and the flow ends in the catch.
                string sDate = getPickupDateElite();

                // A deposit shown on the label is processed first, and a failed processDeposit
                // returns before anything is built, saved or printed. Both "$0.00" and "0.00"
                // count as no deposit.
                if (lblDeposit.Content.ToString() != "$0.00" && lblDeposit.Content.ToString() != "0.00")
                {
                    if (!processDeposit()) return;
                }
                else
                {
                    // With no deposit on the label, any cash, credit or check deposit still stored
                    // on the slip is cleared, so the deposit, fee and due lines below do not use
                    // stale amounts.
                    if (Convert.ToDecimal(slip.DepositCash) + Convert.ToDecimal(slip.DepositCredit) + Convert.ToDecimal(slip.DepositCheck) > 0)
                        clearDepositFromSlipNSlipItems();
                }

                // reOrderingItemGroup runs before getBodyString and getBodyString_GBS are called
                // below, so the body is built after it.
                reOrderingItemGroup();

                // The empty-invoice check comes after the deposit step, so a deposit may already
                // have been processed when an invoice with zero pieces is rejected here.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    // Only a message is shown; nothing is saved or printed for an empty invoice.
                    MainModule.Common.dlgOK iDialog = new MainModule.Common.dlgOK();
                    iDialog.StrInformation = "You didn't select any items!";
                    iDialog.ShowDialog();

                    return;
                }
                checkInvoiceStatus();

                // Despite their names, strDeclaimer becomes the customer copy, strFranchiseePress
                // the store copy, strAddress2 the shirt ticket and strFranchisee the shared
                // header.
                string strDeclaimer = "";
                string strInvoiceNo = "";
                string strLogo = "";
                string strFranchisee = "";
                string strFranchiseePress = "";
                string strAddress2 = "";

                // For LogoPrint 1 or 2 the logo command is built from fixed command bytes. It is
                // used only at the header step below: 1 prints it above the name block, and 2 uses
                // it in place of the name block.
                if (MainModule.Common.Options.LogoPrint == 1 || MainModule.Common.Options.LogoPrint == 2)
                {
                    strLogo = strLogo + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Strings.Chr(29).ToString() + "(L" + Strings.Chr(6).ToString() + Strings.Chr(0).ToString() + Strings.Chr(48).ToString() + Strings.Chr(69).ToString();
                    strLogo = strLogo + "G1";
                    strLogo = strLogo + Strings.Chr(1).ToString() + Strings.Chr(1).ToString();
                }

                string strBusiName = "";
                // A delivery customer (the string flag "True" or the page's boDelivery) gets a big
                // centered delivery banner for one specific business name only. The banner starts
                // the header, ahead of the business name.
                if ((customer.Delivery == "True" || boDelivery) )
                {
                    if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("FRANK'S CLEANERS & TAILORING"))
                        strFranchisee = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n***** DELIVERY *****\n\n";
                }

                // Print Place about Business Name or Logo if Exists
                if (MainModule.Common.BusinessInfo.BusinessName.Length > 24 && MainModule.Common.BusinessInfo.BusinessName.Contains("\n") == false)
                {
                    // Names over 24 characters with no line break are split on single spaces, and
                    // a line break is inserted according to the word count. Consecutive spaces
                    // produce empty entries that count as words. Any count other than 3 to 6
                    // prints the name unchanged.
                    string[] arrBusName = MainModule.Common.BusinessInfo.BusinessName.Split(' ');
                    if (arrBusName.Length == 3)
                    {
                        // With three words the break goes before the last word, so "A B C" prints
                        // as "A B" over "C".
                        strBusiName = arrBusName[0].Trim() + " " + arrBusName[1].Trim() + "\n" + arrBusName[2].Trim();
                    }
                    else if (arrBusName.Length == 4)
                    {
                        // With four words the break falls after the second word, giving two words
                        // per line.
                        strBusiName = arrBusName[0].Trim() + " " + arrBusName[1].Trim() + "\n" + arrBusName[2].Trim() + " " + arrBusName[3].Trim();
                    }
                    else if (arrBusName.Length == 5)
                    {
                        // With five words, Count() on each word counts its characters. If the
                        // first four words hold more than 16 characters together, the break goes
                        // after the third word; otherwise it goes after the fourth. For example,
                        // word lengths 5,3,3,8,2 give 19 in the first four, so the break falls
                        // after the third word.
                        if (arrBusName[0].Count() + arrBusName[1].Count() + arrBusName[2].Count() + arrBusName[3].Count() > 16)
                        {
                            strBusiName = arrBusName[0].Trim() + " " + arrBusName[1].Trim() + " " + arrBusName[2].Trim() + "\n" + arrBusName[3].Trim() + " " + arrBusName[4].Trim();
                        }
                        else
                        {
                            strBusiName = arrBusName[0].Trim() + " " + arrBusName[1].Trim() + " " + arrBusName[2].Trim() + " " + arrBusName[3].Trim() + "\n" + arrBusName[4].Trim();
                        }
                    }
                    else if (arrBusName.Length == 6)
                    {
                      
                            // With six words the break goes after the third word, giving three
                            // words per line.
                            strBusiName = arrBusName[0].Trim() + " " + arrBusName[1].Trim() + " " + arrBusName[2].Trim() + "\n" + arrBusName[3].Trim() + " " + arrBusName[4].Trim() + " " + arrBusName[5].Trim();

                    }
                    else
                    {
                        strBusiName = MainModule.Common.BusinessInfo.BusinessName;
                    }
                    // Every name branch starts with escClear, centered and big characters; only
                    // the last branch also turns emphasis on.
                    strFranchisee = strFranchisee + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBusiName.ToUpper() + "\n";
                }
                else if (MainModule.Common.BusinessInfo.BusinessName.Length > 24 && MainModule.Common.SettingInfo.InvoiceType == 20)
                {
                    // This branch is reached only by names over 24 characters that already contain
                    // a line break, because the branch above takes every other long name. It
                    // prints the name like the next branch.
                    strBusiName = MainModule.Common.BusinessInfo.BusinessName;
                    strFranchisee = strFranchisee + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBusiName.ToUpper() + "\n";
                }
                else if (MainModule.Common.BusinessInfo.BusinessName.Contains("\n"))
                {
                    // A name with its own line break prints unchanged, already split over lines.
                    strBusiName = MainModule.Common.BusinessInfo.BusinessName;
                    strFranchisee = strFranchisee + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBusiName.ToUpper() + "\n";
                }
                else if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("JH BELVEREX LAUNDRY"))
                {
                    // One specific business name is always printed on two fixed lines.
                    strBusiName = "JH BELVEREX\nLAUNDRY";
                    strFranchisee = strFranchisee + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBusiName.ToUpper() + "\n";
                }
                else
                {
                    strBusiName = MainModule.Common.BusinessInfo.BusinessName;
                    // Remaining names, 24 characters or fewer with no line break, print on one
                    // line with emphasis added.
                    strFranchisee = strFranchisee + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + strBusiName.ToUpper() + "\n";
                }                                     

                // With LogoPrint 2 the whole name block is dropped, including the delivery banner
                // built above, and only the logo remains; with 1 the logo goes before the block.
                if (MainModule.Common.Options.LogoPrint == 1)
                    strFranchisee = strLogo + strFranchisee;
                else if (MainModule.Common.Options.LogoPrint == 2)
                    strFranchisee = strLogo;


                // Endline3 with location 1 prints right under the business name. With location 0
                // it prints near the end of the customer and store copies instead, where it needs
                // more than three characters.
                if (MainModule.Common.Options.Endline3 != "" && MainModule.Common.Options.Endline3Location == 1)
                {
                    strFranchisee = strFranchisee + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + MainModule.Common.Options.Endline3 + "\n";
                }

                // Big characters are switched off before the phone and address, so these lines
                // print at double width only.
                strFranchisee = strFranchisee + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escDoubleWidth + MainModule.Common.BusinessInfo.PhoneNo + "\n";
                strFranchisee = strFranchisee + RawPrinterHelper.escDoubleWidth + MainModule.Common.BusinessInfo.Address + "\n" + MainModule.Common.BusinessInfo.City + " " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode + "\n";
        
                // InvoiceType 20 skips the blank spacer lines everywhere they are guarded like
                // this, which gives a shorter receipt.
                if (MainModule.Common.SettingInfo.InvoiceType != 20)
                    strFranchisee += "\n";

                // The header is centered before the visible invoice number and the barcode are
                // added.
                strFranchisee += RawPrinterHelper.escCenter;
                // The marker marks every spot the invoice number will take. Later, "B" plus the
                // marker is replaced with the bare number, and the remaining marker text is
                // replaced with the prefixed number.
                strInvoiceNo = "QQQQQQQQ";
                // Edit mode adds E and quick mode adds Q after the visible number. For example, a
                // dry-cleaning-only invoice 1234 in edit mode reads "D 1234E".
                if (Page_boEditMode == true)
                    strFranchisee = strFranchisee + RawPrinterHelper.escBarcodeNo + strInvoiceNo + "E";
                else if (Page_boQuickMode == true)
                    strFranchisee = strFranchisee + RawPrinterHelper.escBarcodeNo + strInvoiceNo + "Q";
                else
                    strFranchisee = strFranchisee + RawPrinterHelper.escBarcodeNo + strInvoiceNo;

                strFranchisee += "\n";
                // The barcode data is "B" followed by the marker. Replacing that combined text
                // first later leaves only the plain invoice number inside the barcode, without the
                // letter prefix.
                strFranchisee = strFranchisee + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "B" + strInvoiceNo + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                if (MainModule.Common.SettingInfo.InvoiceType != 20)
                    strFranchisee += "\n";
            

                // The customer name prints left aligned, big and emphasized, as "Last, First".
                strFranchisee = strFranchisee + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + customer.LastName + ", " + customer.FirstName + "\n";
                // PhoneNoShow 0 masks all but the last part of the phone number, 1 prints the full
                // number, and any other value prints no phone line.
                if (MainModule.Common.Options.PhoneNoShow == 0)
                {
                    strFranchisee = strFranchisee + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(***) *** -" + customer.PhoneLast + "\n";
                }
                else if (MainModule.Common.Options.PhoneNoShow == 1)
                {
                    strFranchisee = strFranchisee + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n";
                }
                // printAddress 1 always prints the customer address. A value of 2 prints it only
                // when the trimmed street address is longer than one character.
                if (MainModule.Common.SettingInfo.printAddress == 1 || (MainModule.Common.SettingInfo.printAddress == 2 & customer.Address.Trim().Length > 1))
                {
                    strFranchisee += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + customer.Address + " " + customer.Address2 + " " + customer.City + " " + customer.State + " " + customer.Zipcode + "\n";
                }

                if (MainModule.Common.SettingInfo.InvoiceType != 20)
                    strFranchisee += "\n";

                strFranchisee += RawPrinterHelper.escClear + RawPrinterHelper.escLeft;
                // With EditedDateOption 1, an edited invoice shows its original drop date and
                // time; otherwise the current time is printed.
                if (MainModule.Common.Options.EditedDateOption == 1 && Page_boEditMode == true)
                {
                    string strTemp1 = "Clerk:" + getEmployeeName();
                    // Clerk text over 18 characters is cut to 16. Text of 17 or 18 characters is
                    // kept whole, and PadLeft(16) then adds no spaces.
                    if (strTemp1.Length > 18)
                        strTemp1 = strTemp1.Substring(0, 16);
                    // Day, short date and long time all come from the original drop time, and the
                    // clerk text follows them directly.
                    strFranchisee = strFranchisee + " " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + strTemp1.PadLeft(16);
                }
                else
                {
                    string strTemp1 = "Clerk:" + getEmployeeName();
                    // Clerk text over 23 characters is cut to 21 and then left-padded to 24, so it
                    // ends at the right edge. For example, 26 characters become 21 with three
                    // leading spaces.
                    if (strTemp1.Length > 23)
                        strTemp1 = strTemp1.Substring(0, 21);
                    string sDate1 = "";
                    // The day name and date use the machine's culture. The day is upper-cased and
                    // the time is in 12-hour form with AM/PM.
                    sDate1 = string.Format("{0:ddd}", System.DateTime.Now).ToUpper() + " " + string.Format("{0:M/d/yyyy hh:mm tt}", System.DateTime.Now);
                    sDate1 = sDate1 + strTemp1.PadLeft(24);
                    strFranchisee = strFranchisee + sDate1;
                }
                strFranchisee += "\n";
                if (MainModule.Common.SettingInfo.InvoiceType != 20)
                    strFranchisee += "\n";

                          
                // The third space-separated token of sDate is split on '/', and its first two
                // parts are joined as a short month/day; any further part is dropped.
                string[] parsedReadyby = sDate.Split(' ')[2].Split('/');                
                string sEliteDate = parsedReadyby[0] + "/" + parsedReadyby[1];

                // InvoiceType 21 prints the day, the short date and "Pickup After" with the due
                // time, each in a different character size. Other types print only the
                // three-letter day in parentheses.
                if (MainModule.Common.SettingInfo.InvoiceType == 21)
                {
                    strFranchisee = strFranchisee + RawPrinterHelper.escChar2By3 + RawPrinterHelper.escEmpOn + " " + sDate.Substring(0, 3);
                    strFranchisee = strFranchisee + RawPrinterHelper.escChar2By2 + " " + sEliteDate + RawPrinterHelper.escChar2By1 + "--> Pickup After " + lblDueTime.Content.ToString() + "\n";
                }
                else
                {
                    strFranchisee = strFranchisee + RawPrinterHelper.escBigCharOn + "(" + sDate.Substring(0, 3) + ")\n";
                }
                // The 48-dash rule separates the header from the item body on every copy.
                strFranchisee = strFranchisee + RawPrinterHelper.escClear + "------------------------------------------------\n";

                string strBody1 = "";
                string strBodyWashFold = "";
                if (MainModule.Common.SettingInfo.InvoiceType == 21)
                {
                    strBody1 = RawPrinterHelper.escEmpOn + getBodyString_GBS();
                    strAddress2 = RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                }
                else
                {
                    strBodyWashFold = getBodyString();
                }

                // When wash-and-fold is the only kind of piece (wash-fold pieces above zero and
                // every other count zero), the body prints at double height. This same test recurs
                // below as the wash-fold-only case. The shirt ticket body always comes from
                // Page_ShirtBodyString.
                if (Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                {
                    strBody1 = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + strBodyWashFold;
                    strAddress2 = RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                }
                else
                {
                    strBody1 = RawPrinterHelper.escEmpOn + getBodyString();
                    strAddress2 = RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                }
                strBody1 = strBody1 + "------------------------------------------------\n";
                strAddress2 = strAddress2 + "------------------------------------------------\n";


                // The customer and store copies start from the same header and body. The shirt
                // ticket shares the header but uses the shirt body.
                strDeclaimer = strFranchisee + strBody1;
                strFranchiseePress = strFranchisee + strBody1;

                strAddress2 = strFranchisee + strAddress2;

                if (Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                {
                    strInvoiceNo = "W " + "" + Page_invoiceNo.ToString();
                }
                else if (Page_DryCleaningPcs > 0 && (Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                {
                    strInvoiceNo = "D " + "" + Page_invoiceNo.ToString();
                }
                else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && (Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs == Page_HouseHoldPcs))
                {
                    strInvoiceNo = "L " + "" + Page_invoiceNo.ToString();
                }
                else if (Page_AlterationPcs > 0 && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0))
                {
                    strInvoiceNo = "A " + "" + Page_invoiceNo.ToString();
                }
                else if (Page_PressPcs > 0 && (Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0))
                {
                    strInvoiceNo = "P " + "" + Page_invoiceNo.ToString();
                }
                else
                {
                    strInvoiceNo = "M " + "" + Page_invoiceNo.ToString();
                }

                // The store copy gets a D/L/A/P piece breakdown unless the invoice is wash-fold
                // only. Household and shirt counts are not part of this line.
                if (!(Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                {
                    strFranchiseePress = strFranchiseePress + "  D : " + Page_DryCleaningPcs.ToString() + " Pcs, L: " + Page_LaundryPcs.ToString() + " Pcs, A: " + Page_AlterationPcs.ToString() + " Pcs, P: "
                        + Page_PressPcs.ToString() + " Pcs\n";
                }

                string strTotalShirt = "";
                string strDepoCash = "";
                // Type 21 writes the TOTAL lines straight into the store copy, the customer copy
                // and the shirt total. Other types, unless the invoice is wash-fold only, start
                // strDepoCash with the piece TOTAL, so it prints just above the money lines. A
                // wash-fold-only invoice on another type prints no TOTAL line.
                if (MainModule.Common.SettingInfo.InvoiceType == 21)
                {
                    strFranchiseePress = strFranchiseePress + " TOTAL  " + RawPrinterHelper.escBarcodeNo01 + slip.Pieces.ToString().PadLeft(slip.Pieces.ToString().Length) + RawPrinterHelper.escBigCharOn + "PCS\n";
                    strDeclaimer = strDeclaimer + " TOTAL " + RawPrinterHelper.escBigCharOn + slip.Pieces.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOff + "PCS\n";
                    strTotalShirt = " TOTAL" + RawPrinterHelper.escBigCharOn + Page_ShirtPcs.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOn + "PCS\n";
                }
                else if (!(Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                {
                    strTotalShirt = " TOTAL" + RawPrinterHelper.escBigCharOn + Page_ShirtPcs.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOn + "PCS\n";
                    strDepoCash = " TOTAL " + RawPrinterHelper.escBigCharOn + slip.Pieces.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOff + "PCS\n";
                }
                // escClear is appended to each text before the money block is added, which resets
                // the big-character state set by the TOTAL lines.
                strFranchiseePress += RawPrinterHelper.escClear;
                strDeclaimer += RawPrinterHelper.escClear;
                strTotalShirt += RawPrinterHelper.escClear;

                // decTemp1 is the fee shown under ZeroPayName, decTemp2 is the slip's total
                // deposit, and decTemp3 is the subtotal read from its label with '$' removed. A
                // label that still fails to parse as a number throws.
                decimal decTemp1 = decimal.Zero;
                decimal decTemp2 = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                decimal decTemp3 = Convert.ToDecimal(lblSubtotal.Content.ToString().Replace("$", ""));

                // A deposit taken with card integration "1" and a positive decZeropay prints the
                // fee already stored on the slip. decTemp1 stays 0, so nothing more is added to
                // the subtotal or the due amount.
                if (decTemp2 > decimal.Zero && MainModule.Common.SettingInfo.CCIntegration == "1" && decZeropay > 0)
                {
                    strDepoCash = strDepoCash + "                " + MainModule.Common.Options.ZeroPayName.PadRight(20) + "$ " + slip.DepositZeropay.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    decTemp1 = 0;
                }
                else
                {
                    if (decTemp2 <= 0)
                    {
                        // With no deposit, the fee is the subtotal times ZeroPayRate percent,
                        // rounded to cents with midpoints away from zero. For example, a subtotal
                        // of 25.00 at rate "3.5" gives 0.035 × 25.00 = 0.875, which becomes 0.88.
                        decimal decTemp4 = Convert.ToDecimal(0.01) * Convert.ToDecimal(MainModule.Common.Options.ZeroPayRate.Replace("$", ""));
                        decTemp1 = Math.Round(decTemp3 * decTemp4, 2, MidpointRounding.AwayFromZero);
                    }
                    else
                        decTemp1 = decimal.Zero;

                    strDepoCash = strDepoCash + "                "+ MainModule.Common.Options.ZeroPayName.PadRight(20) + "$ " + decTemp1.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                }

                // The printed subtotal includes the fee: 25.00 + 0.88 = 25.88 in the example
                // above. DUE AMOUNT further down adds the same fee to slip.Balance.
                strDepoCash = strDepoCash + "                        " + "SUBTOTAL".PadRight(12) + "$ " + (decTemp3 + decTemp1).ToString().PadLeft(8) + "\n";
                // The TAX, ENV and DISCOUNT lines appear only when their trimmed label text is not
                // exactly "0.00", and the label text is printed as it stands.
                if (lblTax.Content.ToString().Trim() != "0.00")
                    strDepoCash = strDepoCash + "                        " + "TAX".PadRight(12) + "$ " + lblTax.Content.ToString().PadLeft(8) + "\n";
                if (lblEnv.Content.ToString().Trim() != "0.00")
                    strDepoCash = strDepoCash + "                        " + "ENV".PadRight(12) + "$ " + lblEnv.Content.ToString().PadLeft(8) + "\n";
                if (lblDiscount.Content.ToString().Trim() != "0.00")
                    strDepoCash = strDepoCash + "                        " + "DISCOUNT".PadRight(12) + "$ " + lblDiscount.Content.ToString().PadLeft(8) + "\n";

                // A cash deposit shows the deposit total. A card deposit, checked only when there
                // is no cash, also adds decZeropay. Any other deposit prints the total with no
                // payment label.
                if (decTemp2 > decimal.Zero)
                {
                    if (slip.DepositCash > decimal.Zero)
                    {
                        strDepoCash = strDepoCash + "                 (CASH) " + "DEPOSIT".PadRight(12) + "$ " + decTemp2.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    else if (slip.DepositCredit > decimal.Zero)
                    {
                        strDepoCash = strDepoCash + "                 (CARD) " + "DEPOSIT".PadRight(12) + "$ " + (decTemp2 + decZeropay).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    else
                    {
                        strDepoCash = strDepoCash + "                        " + "DEPOSIT".PadRight(12) + "$ " + decTemp2.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                }
                // A CREDIT line appears only for a positive slip credit.
                if (slip.Credit > decimal.Zero)
                    strDepoCash = strDepoCash + "                        " + "CREDIT".PadRight(12) + "$ " + slip.Credit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                strDepoCash += "                      =========================\n";

                // DUE AMOUNT is slip.Balance plus the fee. A zero balance also adds a centered
                // PREPAID banner at double height and double width.
                strDepoCash = strDepoCash + RawPrinterHelper.escDoubleHeight + "                        " + "DUE AMOUNT".PadRight(12) + "$ " + (slip.Balance + decTemp1).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                if (slip.Balance == decimal.Zero)
                {
                    strDepoCash = strDepoCash + RawPrinterHelper.escBigCharOff + "\n";
                    strDepoCash = strDepoCash + RawPrinterHelper.escDoubleHeight + RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escCenter + "** PREPAID **";
                }
                // The same money block goes on both the customer and store copies, while the shirt
                // ticket gets only its shirt TOTAL line.
                strFranchiseePress = strFranchiseePress + strDepoCash;
                strDeclaimer = strDeclaimer + strDepoCash;
                strAddress2 = strAddress2 + strTotalShirt;

                // Outside InvoiceType 20, each of the three texts gets a blank line after its
                // totals.
                if (MainModule.Common.SettingInfo.InvoiceType != 20)
                {
                    strDeclaimer += "\n";
                    strAddress2 += "\n";
                    strFranchiseePress += "\n";
                }

                // strDropDate reuses the sDate tokens: [0] is printed upper-cased as the day and
                // [2] as the date on the ready-by lines and tags.
                string[] strDropDate = sDate.Split(' ');
      
                strDeclaimer += RawPrinterHelper.escClear;

                // A wash-fold-only invoice lists only the three business-hour lines on the
                // customer copy.
                if (Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                {
                    strDeclaimer = strDeclaimer + " " + MainModule.Common.SettingInfo.businessHour1.PadRight(29) + "\n";
                    strDeclaimer = strDeclaimer + " " + MainModule.Common.SettingInfo.businessHour2.PadRight(29) + "\n";
                    strDeclaimer = strDeclaimer + " " + MainModule.Common.SettingInfo.businessHour3 + "\n";
                }
                else
                {
                    // Otherwise the first two hour lines also carry the ready time and the
                    // day/date, starting at column 31: one leading space plus the line padded to
                    // 29.
                    strDeclaimer = strDeclaimer + " " + MainModule.Common.SettingInfo.businessHour1.PadRight(29) + "Ready By " + lblDueTime.Content.ToString() + "\n";
                    strDeclaimer = strDeclaimer + " " + MainModule.Common.SettingInfo.businessHour2.PadRight(29) + strDropDate[0].ToUpper() + " " + strDropDate[2] + "\n";
                    strDeclaimer = strDeclaimer + " " + MainModule.Common.SettingInfo.businessHour3 + "\n";
                }

                // The fourth hours line prints only when it is longer than five characters, so
                // empty or short settings are skipped.
                if (MainModule.Common.SettingInfo.businessHour4.Length > 5)
                {
                    strDeclaimer = strDeclaimer + " " + MainModule.Common.SettingInfo.businessHour4 + "\n";
                }

                // For one specific business name, the ready-by lines go on the store copy and the
                // shirt ticket at double width and right aligned, even for wash-fold-only
                // invoices.
                if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("JH METRO"))
                {
                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escRight + "Ready By " + lblDueTime.Content.ToString() + "\n";
                    strFranchiseePress = strFranchiseePress + strDropDate[0].ToUpper() + " " + strDropDate[2] + "\n";

                    strAddress2 = strAddress2 + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escRight + "                              " + "Ready By " + lblDueTime.Content.ToString() + "\n";
                    strAddress2 = strAddress2 + strDropDate[0].ToUpper() + " " + strDropDate[2] + "\n";
                }
                else
                {
                    // Other businesses get an emphasized ready-by line indented 30 spaces on the
                    // store copy and the shirt ticket, and wash-fold-only invoices get none.
                    if (!(Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                    {
                        // Ready By For Pickup/Delivery
                        strFranchiseePress = strFranchiseePress + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "                              " + "Ready By " + lblDueTime.Content.ToString() + "\n";
                        strFranchiseePress = strFranchiseePress + "                              " + strDropDate[0].ToUpper() + " " + strDropDate[2] + "\n";

                        strAddress2 = strAddress2 + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "                              " + "Ready By " + lblDueTime.Content.ToString() + "\n";
                        strAddress2 = strAddress2 + "                              " + strDropDate[0].ToUpper() + " " + strDropDate[2] + "\n";
                    }
                }
                // The alteration, press and box banners go on the store copy here, and on the
                // customer copy further down after the visit count. Any press piece triggers the
                // press banner, even on a mixed invoice.
                if (Page_AlterationPcs > 0)
                {
                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                }
                if(Page_PressPcs > 0)
                {
                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                }
              
                if(Page_boBox)
                {
                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                }
                
                // The invoice comment needs more than two characters to print here. It goes at
                // double height on both copies.
                if (txtInvoiceComment.Text != "" && txtInvoiceComment.Text.Length > 2)
                {
                    strDeclaimer = strDeclaimer + RawPrinterHelper.escDoubleHeight + "   " + txtInvoiceComment.Text + "\n\n";
                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escDoubleHeight + "   " + txtInvoiceComment.Text + "\n\n";
                }

                // When visits are counted, a history line is written and both copies show a visit
                // count. With a deposit on the label the current value prints even if it is 0.
                // Otherwise a nonzero current value prints, else 1.
                if (MainModule.Common.Options.CouponCountMethod != "0")
                {
                    MainModule.Common.GlobalModules.writeHistoryToFile(101, "VistCount  - Name : " + customer.LastName + ", Invoice Nos : " + Page_invoiceNo.ToString() +
                        ", Visit # : " + page_FamilyWashVisitTimes.ToString());

                    if (lblDeposit.Content.ToString() != "$0.00" && lblDeposit.Content.ToString() != "0.00")
                    {
                        strFranchiseePress = strFranchiseePress + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                        strDeclaimer = strDeclaimer + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                    }
                    else if (page_ThisVisitTimes != 0)
                    {
                        strFranchiseePress = strFranchiseePress + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                        strDeclaimer = strDeclaimer + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                    }
                    else
                    {
                        strFranchiseePress = strFranchiseePress + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (1).ToString() + "\n";
                        strDeclaimer = strDeclaimer + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (1).ToString() + "\n";
                    }
                }

                if(Page_AlterationPcs > 0) 
                {
                    // The customer copy's banners follow the visit count, while on the store copy
                    // they came before the comment.
                    strDeclaimer = strDeclaimer + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                }

                if (Page_PressPcs > 0)
                {
                    strDeclaimer = strDeclaimer + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                }

                if (Page_boBox)
                {
                    strDeclaimer = strDeclaimer + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                }

                // The customer copy closes with the thank-you line, then Endline1, Endline2 and
                // Endline3 (location 0), each only when longer than three characters, then the
                // copy label.
                strDeclaimer = strDeclaimer + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + " Thank you for your business \n";
                if (MainModule.Common.Options.Endline1.Length > 3)
                {
                    strDeclaimer = strDeclaimer + MainModule.Common.Options.Endline1 + "\n";
                }
                if (MainModule.Common.Options.Endline2.Length > 3)
                {
                    strDeclaimer = strDeclaimer + MainModule.Common.Options.Endline2 + "\n";
                }
                if (MainModule.Common.Options.Endline3.Length > 3 && MainModule.Common.Options.Endline3Location == 0)
                {
                    strDeclaimer = strDeclaimer + MainModule.Common.Options.Endline3 + "\n";                   
                }

                    strDeclaimer += "Customer Copy\n";

                // A storage invoice gets a reverse-printed banner on both copies, each followed by
                // escClear.
                if (Page_Storage)
                {
                    strDeclaimer = strDeclaimer + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escReversePrint + " STORAGE \n";                 
                    strDeclaimer += RawPrinterHelper.escClear;                   

                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escReversePrint + " STORAGE \n";                  
                    strFranchiseePress += RawPrinterHelper.escClear;                  
                }

                string strFooter = "";
                // CouponOption "10" appends the footer from getFooterFromFile, below a dash rule,
                // to the customer copy only.
                if (MainModule.Common.Options.CouponOption == "10")
                {                      
                    strFooter = getFooterFromFile();
                    strDeclaimer = strDeclaimer + "\n------------------------------------------\n" + strFooter + "\n";
                }

                // Invoice types other than 20 and 21 add a line with the piece count and day to
                // the store copy, unless the invoice is wash-fold only.
                if (MainModule.Common.SettingInfo.InvoiceType != 20 && MainModule.Common.SettingInfo.InvoiceType != 21)
                {
                    if (!(Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                    {
                        strFranchiseePress = strFranchiseePress + RawPrinterHelper.escBarcodeNo + RawPrinterHelper.escCenter + slip.Pieces.ToString() + "PC " + strDropDate[0].ToUpper() + " \n";
                    }
                }

                // The separator and notes print when the customer has an invoice note or the
                // comment is longer than two characters. Inside, the comment prints whenever it is
                // not empty, so a one- or two-character comment shows when a customer note exists.
                if (customer.InvoiceNote != "" || txtInvoiceComment.Text.Length > 2)
                {
                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "============================================\n";
                    if (customer.InvoiceNote != "")
                    {                                               
                        strFranchiseePress = strFranchiseePress + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                    }
                    if (txtInvoiceComment.Text.Length > 0)
                    {                      
                        strFranchiseePress = strFranchiseePress + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + txtInvoiceComment.Text + "\n";
                    }
                }

                // Same-day service adds a rush banner to all three texts, except for one specific
                // business name.
                if (boSameDayService && !MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("TELBENOR"))
                {
                    strDeclaimer = strDeclaimer + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    strAddress2 = strAddress2 + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                }

                // For one specific business name, a positive customer credit prints on both
                // copies.
                if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("ELDEDEX LAUNDRY") && Page_CustomerCredit > 0)
                {
                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleWidth + "Credit : $" + Page_CustomerCredit.ToString("0.00", CultureInfo.InvariantCulture) + "\n";
                    strDeclaimer = strDeclaimer + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleWidth + "Credit : $" + Page_CustomerCredit.ToString("0.00", CultureInfo.InvariantCulture) + "\n";
                }
                // The store copy closes with escClear, Endline3 (location 0, over three
                // characters) and its copy label.
                strFranchiseePress += RawPrinterHelper.escClear;               
               
                if (MainModule.Common.Options.Endline3.Length > 3 && MainModule.Common.Options.Endline3Location == 0)
                {
                    strFranchiseePress = strFranchiseePress + RawPrinterHelper.escCenter + MainModule.Common.Options.Endline3 + "\n";
                }
                

                strFranchiseePress = strFranchiseePress + RawPrinterHelper.escCenter + "Store Copy\n";

                // The shirt ticket ends with a box banner for box orders and a plain shirt banner
                // otherwise.
                if (Page_boBox)
                {
                    strAddress2 = strAddress2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n *** SHIRT BOX ***\n\n";
                }
                else
                {
                    strAddress2 = strAddress2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n **** SHIRT ****\n\n";
                }

                // TagSpaceInInvoice 1 adds blank feed lines before the cut: four on the customer
                // copy and the shirt ticket, and five on the store copy.
                if (MainModule.Common.Options.TagSpaceInInvoice == 1)
                {
                    strDeclaimer += "\n\n\n\n";
                    strFranchiseePress += "\n\n\n\n\n";
                    strAddress2 += "\n\n\n\n";
                }
                // Each text ends with the feed-and-cut command, so every printed copy comes out as
                // its own piece.
                strDeclaimer = strDeclaimer + RawPrinterHelper.escCutPaperAfterFeed + "\n";               
                strFranchiseePress = strFranchiseePress + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                strAddress2 = strAddress2 + RawPrinterHelper.escCutPaperAfterFeed + "\n";               

                strFranchisee = strFranchisee + RawPrinterHelper.escEmpOn + strBody1 + RawPrinterHelper.escCutPaperAfterFeed;
                strFranchisee += "\n";

                // Print Process Starts Here

                EditCopies = 0;
                // Without a dialog these defaults hold: no edit copies, the alteration message on,
                // no tag counts and copy choice 2 (store copy). EditCopies and
                // PrintAlterPriceMessage are members, not locals, so other code sees the values
                // set here.
                PrintAlterPriceMessage = 1;
                int iTags1 = 0;
                int iTags2 = 0;
                int iTags3 = 2;

                // Edit mode asks how many copies and tags to print. The dialog starts with DC tags
                // = total pieces − shirt pieces and shirt tags = shirt pieces; for example, 10
                // pieces with 4 shirts gives 6 and 4.
                if (Page_boEditMode == true)
                {
                    MainModule.Drop.dlgHowManyCopies iDialog = new MainModule.Drop.dlgHowManyCopies();
                    iDialog.EditMode = true;
                    iDialog.NoDCTag = System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - slip.ShirtPcs;
                    iDialog.NoShirtTag = slip.ShirtPcs;

                    // The alteration message defaults to on only when PrtAltCondition is "1".
                    if (MainModule.Common.SettingInfo.PrtAltCondition == "1")
                        iDialog.AlterationMessage = 1;
                    else
                        iDialog.AlterationMessage = 0;
                    iDialog.ShowDialog();

                    // OK takes the copy count, the alteration message, the two tag counts and
                    // which copy to print. Any other result besides Cancel keeps the defaults
                    // above.
                    if (iDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = iDialog.TotalCopies;
                        PrintAlterPriceMessage = iDialog.AlterationMessage;
                        iTags1 = iDialog.NoDCTag;
                        iTags2 = iDialog.NoShirtTag;
                        iTags3 = iDialog.WhatCopies;
                    }
                    else if (iDialog.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancel stops before the invoice number is fetched and before any save,
                        // and a reprint returns to history first.
                        if (Page_boReprint == true)
                            returnToHistory();
                        return;
                    }
                }

                // The invoice number is fetched only after the dialog, so a cancelled edit returns
                // before getInvoiceNo is called.
                Page_invoiceNo = getInvoiceNo();

                // The prefix classifies the invoice by piece kinds. W is wash-fold only, D dry
                // cleaning only, and A alteration only. L means laundry plus shirts is above zero
                // and press + wash-fold + dry cleaning + alteration equals household; for example,
                // 3 shirts alone give L.
                if (Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                {
                    strInvoiceNo = "W " + "" + Page_invoiceNo.ToString();
                }
                else if (Page_DryCleaningPcs > 0 && (Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                {
                    strInvoiceNo = "D " + "" + Page_invoiceNo.ToString();
                }
                else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && (Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs == Page_HouseHoldPcs))
                {
                    strInvoiceNo = "L " + "" + Page_invoiceNo.ToString();
                }
                else if (Page_AlterationPcs > 0 && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0))
                {
                    strInvoiceNo = "A " + "" + Page_invoiceNo.ToString();
                }
                else if (Page_PressPcs > 0 && (Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0))
                {
                    strInvoiceNo = "P " + "" + Page_invoiceNo.ToString();
                }
                else
                {
                    strInvoiceNo = "M " + "" + Page_invoiceNo.ToString();
                }

                // The longer "B" plus marker is replaced first, so the barcode gets the bare
                // number. Replacing the plain marker first would also rewrite the marker inside
                // "B" plus marker and put the prefix into the barcode.
                strDeclaimer = strDeclaimer.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                strFranchiseePress = strFranchiseePress.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                strAddress2 = strAddress2.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());

                strDeclaimer = strDeclaimer.Replace("QQQQQQQQ", strInvoiceNo);
                strFranchiseePress = strFranchiseePress.Replace("QQQQQQQQ", strInvoiceNo);
                // The shirt ticket shows S where the visible number has M, so a mixed invoice 1234
                // reads "S 1234" on the ticket. Other prefixes stay as they are.
                string strInvoiceShirt = strInvoiceNo.Replace("M", "S");
                strAddress2 = strAddress2.Replace("QQQQQQQQ", strInvoiceShirt);

                // New and edited invoices, but not reprints, save wash-fold history when the page
                // is a wash-fold one or the business name contains a specific phrase.
                if (Page_boReprint == false)
                {
                    if (Page_boWashFold || MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH"))
                    {
                        saveWashFoldHistory();
                    }
                }

                // A reprint prints the chosen copy EditCopies times, may write tags, returns to
                // history and leaves without saving. EditCopies is set only by the edit-mode
                // dialog, so a reprint outside edit mode goes straight back to history.
                if (Page_boReprint == true)
                {
                    if (EditCopies == 0)
                        returnToHistory();
                    else
                    {                        
                        for (int i = 0; i < EditCopies; i++)
                        {
                            // WhatCopies chooses the text: 1 prints the customer copy, 2 the store
                            // copy and 3 the shirt ticket. Any other value prints nothing.
                            if (iTags3 == 1)
                            {
                                RawPrinterHelper.PrintString(PrinterName, strDeclaimer);
                            }
                            else if (iTags3 == 2)
                            {
                                RawPrinterHelper.PrintString(PrinterName, strFranchiseePress);
                            }
                            else if (iTags3 == 3)
                            {
                                RawPrinterHelper.PrintString(PrinterName, strAddress2);
                            }
                        }

                        // STAR700 Virtual Printing
                        if (MainModule.Common.SettingInfo.TagPrinterOption != "0" && (iTags1 + iTags2 > 0) && MainModule.Common.SettingInfo.TagPrinterName.Contains("Star700") && MainModule.Common.SettingInfo.TagPrinterOption.Contains("S"))
                        {
                            // Tag output needs tags enabled, a tag count from the dialog, a fixed
                            // tag printer model name and an S in the option. The option minus its
                            // first character is passed to the external program, and that first
                            // character starts each tag line.
                            string sInformation = MainModule.Common.SettingInfo.TagPrinterOption.Substring(1);
                            // By default DC tags are the pieces that are not LD and shirt tags are
                            // the LD pieces; for example, 10 pieces with 4 LD give 6 DC and 4
                            // shirt tags. TagShirtPrint "0" turns shirt tags off.
                            int iShirt = slip.LDPcs;
                            int iDC = (slip.Pieces - slip.LDPcs);
                            if (MainModule.Common.SettingInfo.TagShirtPrint == "0")
                                iShirt = 0;

                            // The working directory is read and then replaced by a fixed folder.
                            // That folder holds both the parameter file and the executable started
                            // below.
                            string strCurrentDir = Directory.GetCurrentDirectory();
                            string strParameterFileName = "parameter.txt";
                            strCurrentDir = @"C:\Global\";
                            string strFilePathName = System.IO.Path.Combine(strCurrentDir, strParameterFileName);

                            // Every tag line starts with the same comma-separated fields: the
                            // option letter, the invoice number zero-padded to six digits (42
                            // becomes 000042), the name, the phone, the ready day and today's day,
                            // with a trailing comma.
                            string strTemp1 = "";
                            strTemp1 = sInformation.Substring(0, 1);
                            strTemp1 = strTemp1 + ",";
                            strTemp1 = strTemp1 + String.Format("{0:D6}", Page_invoiceNo);
                            strTemp1 = strTemp1 + ",";
                            // Name
                            int tLen = customer.LastName.Length + customer.FirstName.Length;
                            if (tLen < 14)
                            {
                                strTemp1 = strTemp1 + customer.LastName.ToUpper();
                                strTemp1 = strTemp1 + ",";
                                strTemp1 = strTemp1 + customer.FirstName.ToUpper();
                                strTemp1 = strTemp1.PadRight(strTemp1.Length + (13 - tLen));
                            }
                            else
                            {
                                // Longer names fill 15 characters in their original case. A last
                                // name over 14 characters is cut to 14 plus a comma. Otherwise the
                                // first name is cut so the two names total 14; for example, a
                                // 7-character last name keeps 7 characters of the first name.
                                string substring = "";
                                if (customer.LastName.Length > 14)
                                {
                                    substring = customer.LastName.Substring(0, 14) + ",";
                                }
                                else
                                {
                                    substring = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                                }
                                strTemp1 = strTemp1 + substring;
                            }
                            strTemp1 = strTemp1 + ",";
                            strTemp1 = strTemp1 + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                            strTemp1 = strTemp1 + ",";

                            // In this path the ready day comes from sDate: the first token
                            // upper-cased, plus the month/day from the third token.
                            var parts = strDropDate[2].Split('/');
                            string strReadyDay = strDropDate[0].ToUpper() + " " + parts[0] + "/" + parts[1];

                            strTemp1 = strTemp1 + strReadyDay;
                            strTemp1 = strTemp1 + ",";
                            // Today's day and month/day use the invariant culture, so they come
                            // out as English abbreviations and zero-padded MM/dd on any machine.
                            strTemp1 = strTemp1 + System.DateTime.Now.ToString("ddd", CultureInfo.InvariantCulture);
                            strTemp1 = strTemp1 + " ";
                            strTemp1 = strTemp1 + System.DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture);
                            strTemp1 = strTemp1 + ",";

                            // The parameter file is deleted first, and every line below is
                            // appended, so the file holds only this invoice's tags.
                            if (System.IO.File.Exists(strFilePathName) == true)
                                System.IO.File.Delete(strFilePathName);

                            // In edit mode the dialog's counts replace the computed DC and shirt
                            // tag numbers.
                            if (Page_boEditMode == true)
                            {
                                iDC = iTags1;
                                iShirt = iTags2;
                            }
                            // Each DC tag writes one line, reopening the file in append mode and
                            // closing it each time.
                            for (int TagID = 0; TagID < iDC; TagID++)
                            {
                                string sA;                               
                                sA = strTemp1 + "DC" + "," + "" + "," + "1" + "," + "01/01/2000" + ",";
                                using (StreamWriter wStream1 = new StreamWriter(strFilePathName, true))
                                {
                                    wStream1.WriteLine(sA);
                                }
                            }

                            // Each shirt tag takes one starch level from the counters in the fixed
                            // order NO, LGT, MED, HVY, EXT and decrements the one it used. Once
                            // all counters are zero it writes ???. For example, 1 NO and 2 MED
                            // with 4 shirts give NO, MED, MED, ???. The counters are members, so
                            // they stay reduced afterwards.
                            for (int FoldID = 0; FoldID < iShirt; FoldID++)
                            {
                                string sA = strTemp1 + "LD" + ",";
                                if (intNoStarch != 0)
                                {
                                    sA = sA + "NO" + "," + "1" + "," + "01/01/2000" + ",";
                                    intNoStarch--;
                                }
                                else if (intLgtStarch != 0)
                                {
                                    sA = sA + "LGT" + "," + "1" + "," + "01/01/2000" + ",";
                                    intLgtStarch--;
                                }
                                else if (intMedStarch != 0)
                                {
                                    sA = sA + "MED" + "," + "1" + "," + "01/01/2000" + ",";
                                    intMedStarch--;
                                }
                                else if (intHvyStarch != 0)
                                {
                                    sA = sA + "HVY" + "," + "1" + "," + "01/01/2000" + ",";
                                    intHvyStarch--;
                                }
                                else if (intExtHvyStarch != 0)
                                {
                                    sA = sA + "EXT" + "," + "1" + "," + "01/01/2000" + ",";
                                    intExtHvyStarch--;
                                }                                   
                                else
                                {
                                    sA = sA + "???" + "," + "1" + "," + "01/01/2000" + ",";
                                }
                                using (StreamWriter wStream2 = new StreamWriter(strFilePathName, true))
                                {
                                    wStream2.WriteLine(sA);
                                }
                            }
                                                        
                            if (Page_boEditMode == false)
                            {                                
                                System.Threading.Thread.Sleep(1500);
                                // After a 1.5-second pause the executable in the fixed folder
                                // starts with the option text, and this method blocks until it
                                // exits.
                                System.Diagnostics.Process process1 = System.Diagnostics.Process.Start(System.IO.Path.Combine(strCurrentDir, "ts.exe"), sInformation);
                                process1.WaitForExit();
                            }
                            else
                            {
                                // In edit mode the program runs only when at least one tag was
                                // written.
                                if (iShirt + iDC > 0)
                                {
                                    System.Threading.Thread.Sleep(1500);
                                    System.Diagnostics.Process process1 = System.Diagnostics.Process.Start(System.IO.Path.Combine(strCurrentDir, "ts.exe"), sInformation);
                                    process1.WaitForExit();
                                }
                            }
                        }

                        returnToHistory();
                    }
                    return;
                }

                if (Page_boEditMode == true && Page_boReprint == false)
                {
                    // For an edited invoice the drop date is the original one when
                    // EditedDateOption is 1, otherwise now. updateOLDInvoice then runs before
                    // saveNEWInvoice.
                    if (MainModule.Common.Options.EditedDateOption == 1 && Page_boEditMode == true)
                        slip.DropDate = Page_OriginalDropDateTime;
                    else
                        slip.DropDate = System.DateTime.Now;

                    updateOLDInvoice();
                    saveNEWInvoice();
                    // The store copy prints EditCopies times, so an edit whose dialog did not
                    // return OK prints no copy here.
                    for (int i = 0; i < EditCopies; i++)
                    {                        
                        RawPrinterHelper.PrintString(PrinterName, strFranchiseePress);
                    }
                }
                else
                {
                    // New invoices are saved and printed only outside hold, quick and reprint
                    // modes. Hold and quick invoices skip both steps but still reach the shirt
                    // tickets and tags below.
                    if (Page_boHoldMode == false && Page_boQuickMode == false && Page_boReprint == false)
                    {
                        saveInvoice();

                        int counterPrintCopy = 0;

                        // Starting the counter at 1 skips the customer copy when both the one-copy
                        // flag and PrintOneOption 1 are set.
                        if (Page_OneCopyFlag && MainModule.Common.Options.PrintOneOption == 1)
                            counterPrintCopy = 1;
                        else
                            counterPrintCopy = 0;

                    
                        // The copy count is NoOfDropCopies, or the asked value when
                        // AskHowManyInvoices is 1. A delivery customer with delivery copies set
                        // gets drop plus delivery copies, which replaces the asked value.
                        // NoOfShirtCopies 2 with shirts adds one more.
                        int iInvoice = MainModule.Common.Options.NoOfDropCopies;
                        if(MainModule.Common.Options.AskHowManyInvoices == 1)
                        {
                            iInvoice = iNoOfInvoices_Ask;
                        }
                        if (MainModule.Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                        {
                            iInvoice = MainModule.Common.Options.NoOfDropCopies + MainModule.Common.Options.NoOfDeliveryCopies;
                        }
                        if (MainModule.Common.Options.NoOfShirtCopies == 2 && Page_ShirtPcs > 0)
                        {
                            // Add one more
                            iInvoice = iInvoice + 1;
                        }
                        while (counterPrintCopy < iInvoice)
                        {
                            // The first pass prints the customer copy unless only one copy is due
                            // or the one-copy button is pink; later passes print the store copy.
                            // For example, 2 copies from 0 print customer then store, and 1 copy
                            // prints one store copy.
                            if (counterPrintCopy == 0 && iInvoice != 1)
                            {
                                // When the button is pink, this pass prints nothing but still
                                // counts toward the total.
                                if (!btnOneCopy.Background.Equals(Brushes.LightPink))
                                    RawPrinterHelper.PrintString(PrinterName, strDeclaimer);
                            }
                            else
                            {
                                RawPrinterHelper.PrintString(PrinterName, strFranchiseePress);
                            }

                            counterPrintCopy++;
                        }
                    }
                }



                // Shirt tickets print NoOfShirtCopies times whenever there are shirt pieces, in
                // every mode that gets this far, including hold and quick.
                if (Page_ShirtPcs > 0)
                {
                    for (int i = 0; i < MainModule.Common.Options.NoOfShirtCopies; i++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strAddress2);
                    }
                }

                // Tags for new, edited, hold and quick invoices need tags enabled and a no-tag
                // button that is not pink. This code follows the reprint tag code above, except
                // that the ready day comes from the due labels and no dialog count is required.
                if (MainModule.Common.SettingInfo.TagPrinterOption != "0" && btnNoTag.Background != Brushes.LightPink)
                {
                    bool boprint = true;

                    if (MainModule.Common.SettingInfo.TagPrinterName.Contains("Star700"))
                    {
                        if (boprint && MainModule.Common.SettingInfo.TagPrinterOption.Contains("S"))
                        {
                            string sInformation = MainModule.Common.SettingInfo.TagPrinterOption.Substring(1);

                            // Default counts match the reprint path: shirt tags are the LD pieces,
                            // DC tags are the rest, and TagShirtPrint "0" zeroes the shirt tags.
                            int iShirt = slip.LDPcs;
                            int iDC = (slip.Pieces - slip.LDPcs);

                            if (MainModule.Common.SettingInfo.TagShirtPrint == "0")
                                iShirt = 0;

                            string strCurrentDir = Directory.GetCurrentDirectory();
                            string strParameterFileName = "parameter.txt";
                            strCurrentDir = @"C:\Global\";
                            string strFilePathName = System.IO.Path.Combine(strCurrentDir, strParameterFileName);

                            string strTemp1 = "";
                            strTemp1 = sInformation.Substring(0, 1);
                            strTemp1 = strTemp1 + ",";
                            strTemp1 = strTemp1 + String.Format("{0:D6}", Page_invoiceNo);
                            strTemp1 = strTemp1 + ",";
                            // Name
                            int tLen = customer.LastName.Length + customer.FirstName.Length;
                            // The same name field rules as above apply: under 14 combined
                            // characters pads to 14, and longer names are cut to a 15-character
                            // field.
                            if (tLen < 14)
                            {
                                strTemp1 = strTemp1 + customer.LastName.ToUpper();
                                strTemp1 = strTemp1 + ",";
                                strTemp1 = strTemp1 + customer.FirstName.ToUpper();
                                strTemp1 = strTemp1.PadRight(strTemp1.Length + (13 - tLen));
                            }
                            else
                            {
                                string substring = "";
                                if (customer.LastName.Length > 14)
                                {
                                    substring = customer.LastName.Substring(0, 14) + ",";
                                }
                                else
                                {
                                    substring = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                                }
                                strTemp1 = strTemp1 + substring;
                            }
                            strTemp1 = strTemp1 + ",";
                            strTemp1 = strTemp1 + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                            strTemp1 = strTemp1 + ",";
                            // The ready day here is the due-day label plus the first two '/' parts
                            // of the due date label, each zero-padded to two digits, so a part of
                            // 3 becomes 03. A part that is not a number throws.
                            strTemp1 = strTemp1 + lblDueDay.Content.ToString();
                            strTemp1 = strTemp1 + " ";
                            string[] dueParts = lblDueDate.Content.ToString().Split('/');
                            dueParts[0] = string.Format("{0:D2}", Convert.ToInt16(dueParts[0]));
                            dueParts[1] = string.Format("{0:D2}", Convert.ToInt16(dueParts[1]));
                            strTemp1 = strTemp1 + dueParts[0] + "/" + dueParts[1];
                            strTemp1 = strTemp1 + ",";
                            strTemp1 = strTemp1 + System.DateTime.Now.ToString("ddd", CultureInfo.InvariantCulture);
                            strTemp1 = strTemp1 + " ";
                            strTemp1 = strTemp1 + System.DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture);
                            strTemp1 = strTemp1 + ",";

                            // The file is cleared first, then one line per tag is appended.
                            if (System.IO.File.Exists(strFilePathName) == true)
                                System.IO.File.Delete(strFilePathName);

                            // Edit mode uses the dialog's tag counts, which may be zero when the
                            // dialog did not return OK.
                            if (Page_boEditMode == true)
                            {
                                iDC = iTags1;
                                iShirt = iTags2;
                            }

                            // One DC line is written per dry-cleaning tag.
                            for (int TagID = 0; TagID < iDC; TagID++)
                            {
                                string sA;
                                sA = strTemp1 + "DC" + "," + "" + "," + "1" + "," + "01/01/2000" + ",";
                                using (StreamWriter wStream1 = new StreamWriter(strFilePathName, true))
                                {
                                    wStream1.WriteLine(sA);
                                }                               
                            }

                            // Shirt lines use the same starch order, and they further decrement
                            // the shared counters.
                            for (int FoldID = 0; FoldID < iShirt; FoldID++)
                            {
                                string sA = strTemp1 + "LD" + ",";
                                if (intNoStarch != 0)
                                {
                                    sA = sA + "NO" + "," + "1" + "," + "01/01/2000" + ",";
                                    intNoStarch--;
                                }
                                else if (intLgtStarch != 0)
                                {
                                    sA = sA + "LGT" + "," + "1" + "," + "01/01/2000" + ",";
                                    intLgtStarch--;
                                }
                                else if (intMedStarch != 0)
                                {
                                    sA = sA + "MED" + "," + "1" + "," + "01/01/2000" + ",";
                                    intMedStarch--;
                                }
                                else if (intHvyStarch != 0)
                                {
                                    sA = sA + "HVY" + "," + "1" + "," + "01/01/2000" + ",";
                                    intHvyStarch--;
                                }
                                else if (intExtHvyStarch != 0)
                                {
                                    sA = sA + "EXT" + "," + "1" + "," + "01/01/2000" + ",";
                                    intExtHvyStarch--;
                                }
                                else
                                {
                                    sA = sA + "???" + "," + "1" + "," + "01/01/2000" + ",";
                                }

                                using (StreamWriter wStream2 = new StreamWriter(strFilePathName, true))
                                {
                                    wStream2.WriteLine(sA);
                                }
                            }

                            // A new invoice always starts the program after the pause, even with
                            // zero tags. An edited invoice starts it only when at least one tag
                            // was written.
                            if (Page_boEditMode == false)
                            {
                                System.Threading.Thread.Sleep(1500);
                                System.Diagnostics.Process process1 = System.Diagnostics.Process.Start(System.IO.Path.Combine(strCurrentDir, "ts.exe"), sInformation);
                                process1.WaitForExit();
                            }
                            else
                            {
                                if (iShirt + iDC > 0)
                                {
                                    System.Threading.Thread.Sleep(1500);
                                    System.Diagnostics.Process process1 = System.Diagnostics.Process.Start(System.IO.Path.Combine(strCurrentDir, "ts.exe"), sInformation);
                                    process1.WaitForExit();
                                }
                            }

                        }
                    }
                }                

                // A non-edit invoice returns to MainR.
                if (Page_boEditMode == false)
                {
                    MainR window = new MainR();
                    GlobalModules.JumpToWindow(this, window);                  
                }
                else
                {
                    if (Page_boEditMode == true && Page_boReprint == false)
                    {

                        // With a password check set, an edit goes to a login screen with code 21
                        // when it came from screen 1, and 26 otherwise.
                        if (MainModule.Common.SettingInfo.checkPassword == true)
                        {
                            if (FromScreen == 1) // front
                            { 
                                MainModule.Drop.Login window = new MainModule.Drop.Login(21);
                                window.FromScreen = 21;
                                GlobalModules.JumpToWindow(this, window);
                            }
                            else
                            {
                                MainModule.Drop.Login window = new MainModule.Drop.Login(26);
                                window.FromScreen = 26;
                                GlobalModules.JumpToWindow(this, window);
                            }
                        }
                        else
                        {
                            // Without a password check, an edit goes to customer search with
                            // FromScreen 99.
                            SearchCustomer window = new SearchCustomer();
                            window.FromScreen = 99; // Front
                            GlobalModules.JumpToWindow(this, window);
                        }
                    }
                    else if (Page_boReprint == true && Page_boReprint == true)
                    {
                        HistoryR window = new HistoryR(Convert.ToInt32(customer.ID));
                        window.CustomerName = customer.LastName + "," + customer.FirstName;
                        window.CustomerPhoneNo = customer.PhoneArea + customer.PhoneMid + customer.PhoneLast;
                        window.CustomerAddress = customer.Address + " " + customer.City + ", " + customer.State + " " + customer.Zipcode;
                        window.InvoiceNo = Page_EditInvoiceNo.ToString();
                        window.FromScreen = 2;
                        GlobalModules.JumpToWindow(this, window);
                    }
                }

                // The tendered deposit is recorded after the navigation call, unless it was an
                // integrated card deposit.
                if (!(slip.DepositCredit > 0 && MainModule.Common.SettingInfo.CCIntegration == "1"))
                {
                    if (Page_Cash + Page_Check + Page_Card > 0)
                    {
                        // A negative change records the cash as entered. Otherwise cash minus
                        // change is recorded; for example, 50.00 cash with 8.25 change records
                        // 41.75.
                        if (Page_Change < 0)
                            saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash, Page_Card, Page_Check, 1);
                        else
                            saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash - Page_Change, Page_Card, Page_Check, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                // The log and the message box both use the same fixed label plus the exception
                // message.
                GlobalModules.writeMessageToFile("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }
    }
}
