/*
 * Prints a drop-off ticket as separate invoices, one per item group. After an optional deposit is
 * processed, the ticket's items are regrouped into a main group (index -1) and four typed groups
 * (indices 0 to 3). Each non-empty group gets its own slip and invoice number and is saved and
 * printed according to the page mode. For each group, one pass builds a customer copy, a store
 * copy and a shirt copy as raw printer strings and fills the barcode placeholders once the invoice
 * number is known. The pass then saves the invoice, sends copies to the printer and may write a
 * tag file and launch an external tag program. Per-group state is held in shared fields
 * (gridItems, slip, slipItems, Page_invoiceNo) that each pass repoints, and after the loop the
 * control navigates away and records the page payment.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Diagnostics;
using Microsoft.VisualBasic;


namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Runs the whole separate-invoice print flow. Any exception is caught at the end, logged
        /// and shown. That stops processing at whatever group was current, while groups finished
        /// earlier stay saved and printed.
        /// </summary>
        private void PrintSeperate()
        {
            try
            {
                string strPickupdate;

                // The pickup date string is read once and reused in every group's header and
                // footer. Later code splits it on spaces and expects at least three tokens, the
                // third holding a '/'-separated month and day.
                strPickupdate = getPickupDateElite();

                // A deposit label showing anything other than "$0.00" or "0.00" must be processed
                // first. If processDeposit returns false, the method returns before any list is
                // cleared or anything is printed.
                if ((lblDeposit.Content.ToString() != "$0.00") && (lblDeposit.Content.ToString() != "0.00"))
                {
                    if (processDeposit() == false)
                        return;
                }

                // Grid item lists for all five groups are emptied before
                // reOrderingItemGroupForSeperateInv refills them, so items from an earlier print
                // attempt cannot carry into this one.
                gridItemLDs.Clear();
                gridItemHHs.Clear();
                gridItemALs.Clear();
                gridItemWFs.Clear();
                gridItemMains.Clear();

                // Slip item lists are cleared for the same reason. Each group's list is later
                // handed to slipItems during that group's pass.
                slipItemsLDs.Clear();
                slipItemsHHs.Clear();
                slipItemsALs.Clear();
                slipItemsWFs.Clear();
                slipItemsMains.Clear();

                // Distributes the ticket's items into the per-group lists cleared above. The loop
                // below processes only groups whose grid list ends up non-empty.
                reOrderingItemGroupForSeperateInv();

                // The total pieces label is checked after regrouping. A value of exactly "0" shows
                // a notice and leaves without saving, printing or navigating.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    MainModule.Common.dlgOK ok = new MainModule.Common.dlgOK();
                    ok.StrInformation = "You didn't select any items!";
                    ok.ShowDialog();
                    return;
                }

                checkInvoiceStatus();


                // On a reprint with a positive zero-pay amount, the page labels are adjusted:
                // subtotal and total gain the amount and the final amount loses it. For example, a
                // subtotal of "$20.00" with decZeropay 5 becomes "25.00". The new text has no
                // dollar sign and uses invariant culture.
                if (Page_boReprint)
                {
                    if (decZeropay > 0)
                    {
                        lblSubtotal.Content = (Convert.ToDecimal(lblSubtotal.Content.ToString().Replace("$", "")) + decZeropay).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        lblTotal.Content = (Convert.ToDecimal(lblTotal.Content.ToString().Replace("$", "")) + decZeropay).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        lblFinal.Content = (Convert.ToDecimal(lblFinal.Content.ToString().Replace("$", "")) - decZeropay).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // These buffers are declared outside the loop but reset at the start of every
                // group pass, so no text carries over from one group's copies to the next.
                string strHeader = "";
                string strBody = "";
                string strPrintString = "";
                string strTotal = "";
                string strFooter = "";
                string strMiscellaneousDues = "";
                string strTotalForShirt = "";
                string strRoyalCustCopy = "";

                // Index -1 is the main group and 0 to 3 are the typed groups. Each branch skips an
                // empty group and points gridItems at that group's list. It then calls
                // regenerateSlipObject with the index and only afterwards copies that group's slip
                // and slip item fields into slip and slipItems, which the rest of the pass reads.
                for (int i = -1; i < 4; i++)
                {

                    if (i == -1)
                    {
                        if (gridItemMains.Count <= 0)
                            continue;

                        gridItems = gridItemMains;

                        regenerateSlipObject(i);

                        slip = slipMains;
                        slipItems = slipItemsMains;
                    }
                    else if (i == 0)
                    {
                        // Group 0 uses the LD lists and slipLDs; groups 1, 2 and 3 below use the
                        // HH, AL and WF lists and slips in the same way.
                        if (gridItemLDs.Count <= 0)
                            continue;

                        gridItems = gridItemLDs;

                        regenerateSlipObject(i);

                        slip = slipLDs;
                        slipItems = slipItemsLDs;
                    }
                    else if (i == 1)
                    {
                        if (gridItemHHs.Count <= 0)
                            continue;

                        gridItems = gridItemHHs;

                        regenerateSlipObject(i);

                        slip = slipHHs;
                        slipItems = slipItemsHHs;
                    }
                    else if (i == 2)
                    {

                        if (gridItemALs.Count <= 0)
                            continue;

                        gridItems = gridItemALs;

                        regenerateSlipObject(i);

                        slip = slipALs;
                        slipItems = slipItemsALs;
                    }
                    else if (i == 3)
                    {
                        if (gridItemWFs.Count <= 0)
                            continue;

                        gridItems = gridItemWFs;

                        regenerateSlipObject(i);

                        slip = slipWFs;
                        slipItems = slipItemsWFs;
                    }

                    // Every text buffer is emptied so this group's three copies start from
                    // nothing.
                    strHeader = "";
                    strBody = "";
                    strPrintString = "";
                    strTotal = "";
                    strFooter = "";
                    strMiscellaneousDues = "";
                    strTotalForShirt = "";
                    strRoyalCustCopy = "";

                    // Resetting the invoice number to 0 makes the later check for a value below
                    // 100 call getInvoiceNo again. Each group's slip is therefore saved and
                    // printed under a number fetched during its own pass.
                    Page_invoiceNo = 0;

                    // With logo option 1 or 2, a fixed raw command sequence is stored in
                    // strPrintString after clear and center codes. Option 1 later puts it before
                    // the name header, and option 2 uses it in place of that header.
                    if (MainModule.Common.Options.LogoPrint == 1 || MainModule.Common.Options.LogoPrint == 2)
                    {
                        strPrintString += Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter;
                        strPrintString += Strings.Chr(29).ToString() + "(L" + Strings.Chr(6).ToString() + Strings.Chr(0).ToString() + Strings.Chr(48).ToString() + 'E';
                        strPrintString += "G1";
                        strPrintString += Strings.Chr(1).ToString() + Strings.Chr(1).ToString();
                    }


                    string strTemp = "";
                    // The delivery banner at the top is emitted only for one particular business
                    // name. The delivery block near the end of the copies is added for every
                    // delivery ticket regardless of business.
                    if ((customer.Delivery == "True") || (boDelivery == true))
                    {
                        if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("BELLWOOD GARMENT & SEWING"))
                            strHeader = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "\n" + "***** DELIVERY *****" + "\n" + "\n";
                    }

                    string strBusName = "";

                    // One exact business name is split onto two lines by a hard-coded string and
                    // printed in big characters.
                    if (MainModule.Common.BusinessInfo.BusinessName == "418 MAPLE LEAF GARMENT CARE")
                    {
                        strBusName = "418 MAPLE LEAF\nGARMENT CARE";
                        strHeader += Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + strBusName.ToUpper() + "\n";
                    }
                    else if (MainModule.Common.BusinessInfo.BusinessName.Length > 24)
                    {
                        string[] strLongNames;

                        strLongNames = MainModule.Common.BusinessInfo.BusinessName.Split(' ');

                        if (strLongNames.Length == 3)
                        {
                            strBusName = strLongNames[0].Trim() + " " + strLongNames[1].Trim() + "\n" + strLongNames[2].Trim();
                        }
                        else if (strLongNames.Length == 4)
                        {
                            strBusName = strLongNames[0].Trim() + " " + strLongNames[1].Trim() + "\n" + strLongNames[2].Trim() + " " + strLongNames[3].Trim();
                        }
                        else if (strLongNames.Length == 5)
                        {
                            // With five words, the break depends on the combined length of the
                            // first four. Above 21 characters it breaks after the third word;
                            // otherwise after the fourth. "CITYWIDE EXPRESS DRYCLEANING AND
                            // TAILORING" sums 8+7+11+3=29, so it prints "CITYWIDE EXPRESS
                            // DRYCLEANING" over "AND TAILORING".
                            if (strLongNames[0].Count() + strLongNames[1].Count() + strLongNames[2].Count() + strLongNames[3].Count() > 21)
                            {
                                strBusName = strLongNames[0].Trim() + " " + strLongNames[1].Trim() + " " + strLongNames[2].Trim() + "\n" + strLongNames[3].Trim() + " " + strLongNames[4].Trim();
                            }
                            else
                            {
                                strBusName = strLongNames[0].Trim() + " " + strLongNames[1].Trim() + " " + strLongNames[2].Trim() + " " + strLongNames[3].Trim() + "\n" + strLongNames[4].Trim();
                            }
                        }
                        else if (strLongNames.Length == 6)
                        {
                            strBusName = strLongNames[0].Trim() + " " + strLongNames[1].Trim() + " " + strLongNames[2].Trim() + "\n" + strLongNames[3].Trim() + " " + strLongNames[4].Trim() + " " + strLongNames[5].Trim();
                        }
                        else
                        {
                            strBusName = MainModule.Common.BusinessInfo.BusinessName;
                        }
                        // For a name containing one particular text, the word-count result is
                        // replaced by a fixed break after the second word, with words three to
                        // five on the second line.
                        if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("ALDEN PRESSWORKS"))
                        {
                            strBusName = strLongNames[0].Trim() + " " + strLongNames[1].Trim() + "\n" + strLongNames[2].Trim() + " " + strLongNames[3].Trim() + " " + strLongNames[4].Trim();
                        }
                        // Whichever wrapped form was chosen is upper-cased and printed centered in
                        // big characters.
                        strHeader += Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + strBusName.ToUpper() + "\n";
                    }
                    else if ((MainModule.Common.BusinessInfo.BusinessName.Length > 24) && (MainModule.Common.SettingInfo.InvoiceType == 20))
                    {
                        strBusName = MainModule.Common.BusinessInfo.BusinessName;

                        if (strBusName == "5170 7TH ST WASHERY")
                            strBusName = "5170 7TH St\nWASHERY";

                        strHeader += Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + strBusName.ToUpper() + "\n";
                    }
                    else if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("QX HARBORSIDE WASHHOUSE"))
                    {
                        strBusName = "QX HARBORSIDE\nWASHHOUSE";
                        strHeader += Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + strBusName.ToUpper() + "\n";
                    }
                    else
                    {
                        // Any other name of 24 characters or fewer prints on one line, except one
                        // exact name that receives a hand-placed line break.
                        strBusName = MainModule.Common.BusinessInfo.BusinessName;
                        if (strBusName == "5170 7TH ST WASHERY")
                            strBusName = "5170 7TH St\nWASHERY";

                        strHeader += Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + strBusName.ToUpper() + "\n";
                    }

                    // Logo option 1 puts the logo sequence before the name header. Option 2
                    // discards the name header built above and keeps only the logo sequence; the
                    // address, phone and everything after are still appended.
                    if (MainModule.Common.Options.LogoPrint == 1)
                    {
                        strHeader = strPrintString + strHeader;
                    }
                    else if (MainModule.Common.Options.LogoPrint == 2)
                    {
                        strHeader = strPrintString;
                    }

                    // Endline3 goes under the business name when its location setting is 1. With
                    // location 0 it is printed near the bottom of the copies instead, and then
                    // only if it is longer than 3 characters.
                    if ((MainModule.Common.Options.Endline3 != "") && (MainModule.Common.Options.Endline3Location == 1))
                    {
                        strHeader += Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter
                            + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleWidth
                            + MainModule.Common.Options.Endline3 + "\n";
                    }

                    // Address, city, state and zip go in normal-size characters on two lines, with
                    // the business phone number on the line after.
                    if ((MainModule.Common.BusinessInfo.Address + "\n" + MainModule.Common.BusinessInfo.City + " " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode).Length > 45)
                    {
                        strHeader += Common.RawPrinterHelper.escBigCharOff + MainModule.Common.BusinessInfo.Address + "\n" + MainModule.Common.BusinessInfo.City + " " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode + "\n";
                    }
                    else
                    {
                        strHeader += Common.RawPrinterHelper.escBigCharOff + MainModule.Common.BusinessInfo.Address + "\n" + MainModule.Common.BusinessInfo.City + " " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode + "\n";
                    }
                    strHeader += Common.RawPrinterHelper.escBigCharOff + MainModule.Common.BusinessInfo.PhoneNo + "\n";

                    // Invoice type 20 leaves out the blank spacer lines added here and at several
                    // later points, giving a more compact slip.
                    if (MainModule.Common.SettingInfo.InvoiceType != 20)
                        strHeader += "\n";

                    strHeader += Common.RawPrinterHelper.escCenter;

                    // The eight Q characters are a placeholder for the invoice text, which is
                    // unknown until the invoice number is fetched further down. They are replaced
                    // in each copy just before saving.
                    string strT = "QQQQQQQQ";

                    // Edit mode appends E and quick mode appends Q after the placeholder; a normal
                    // drop-off appends nothing, so the printed invoice text carries a mode marker.
                    if (Page_boEditMode)
                    {
                        strHeader += Common.RawPrinterHelper.escBarcodeNo + strT + "E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strHeader += Common.RawPrinterHelper.escBarcodeNo + strT + "Q";
                    }
                    else
                    {
                        strHeader += Common.RawPrinterHelper.escBarcodeNo + strT;
                    }

                    strHeader += "\n";

                    // The barcode data is written as "B" followed by the placeholder, giving
                    // "BQQQQQQQQ". Later that whole token is replaced with the bare invoice
                    // number, while the human-readable placeholder above gets the lettered form.
                    strHeader += Common.RawPrinterHelper.escBarcodeHeight + Common.RawPrinterHelper.escBarcodeBegin + 'B' + strT + Common.RawPrinterHelper.escBarcodeEnd + Common.RawPrinterHelper.escClear;

                    if (MainModule.Common.SettingInfo.InvoiceType != 20)
                        strHeader += "\n";


                    // The customer's name is printed left-aligned as "Last, First" in big
                    // emphasized characters.
                    strHeader = strHeader + Common.RawPrinterHelper.escLeft + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + " " + customer.LastName + ", " + customer.FirstName + "\n";

                    // PhoneNoShow 0 masks everything but the last part of the number, 1 prints the
                    // full number, and any other value prints no phone line.
                    if (MainModule.Common.Options.PhoneNoShow == 0)
                    {
                        strHeader = strHeader + Common.RawPrinterHelper.escEmpOn + "(***) *** -" + customer.PhoneLast + "\n";
                    }
                    else if (MainModule.Common.Options.PhoneNoShow == 1)
                    {
                        strHeader = strHeader + Common.RawPrinterHelper.escBigCharOn + " (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n";
                    }

                    // printAddress 1 always prints the customer address, 2 prints it only when the
                    // trimmed address has more than one character, and other values skip it.
                    if (MainModule.Common.SettingInfo.printAddress == 1 || (MainModule.Common.SettingInfo.printAddress == 2 && customer.Address.Trim().Length > 1))
                        strHeader = strHeader + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight + "  " + customer.Address + " " + customer.City + " " + customer.State + " " + customer.Zipcode + "\n";

                    if (MainModule.Common.SettingInfo.InvoiceType != 20)
                        strHeader += "\n";

                    strHeader = strHeader + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escLeft;

                    // With EditedDateOption 1, an edited ticket shows its original drop date and
                    // time. Otherwise, and for every new ticket, the current time is printed.
                    if (MainModule.Common.Options.EditedDateOption == 1)
                    {
                        if (Page_boEditMode == true)
                        {
                            // In this branch a clerk string longer than 18 characters is cut to
                            // 16. Strings of 16 or fewer are right-aligned in 16 columns, while 17
                            // or 18 characters pass through unchanged.
                            string strCfCopyName = "Clerk:" + getEmployeeName();

                            if (strCfCopyName.Length > 18)
                            {
                                strCfCopyName = strCfCopyName.Substring(0, 16);
                            }

                            strHeader = strHeader + " "
                                + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " "
                                + string.Format("{0:d}", Page_OriginalDropDateTime) + " "
                                + string.Format("{0:T}", Page_OriginalDropDateTime) + strCfCopyName.PadLeft(16);
                        }
                        else
                        {
                            // Clerk strings over 23 characters are cut to 21, and the result is
                            // right-aligned in 24 columns. A 15-character clerk string therefore
                            // gets 9 leading spaces.
                            string strCfCopyName = "Clerk:" + getEmployeeName();

                            if (strCfCopyName.Length > 23)
                            {
                                strCfCopyName = strCfCopyName.Substring(0, 21);
                            }

                            // The day name comes from the current culture. The date uses M/d/yyyy
                            // with a 12-hour clock and AM/PM marker.
                            string strHeader1 = "  "
                                + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " "
                                + string.Format("{0:M/d/yyyy hh:mm tt}", DateTime.Now);
                            strHeader1 = strHeader1 + strCfCopyName.PadLeft(24);

                            strHeader = strHeader + strHeader1;
                        }
                    }
                    else
                    {
                        // Same clerk-name truncation and 24-column alignment as the new-ticket
                        // branch above, used whenever EditedDateOption is not 1.
                        string strCfCopyName = "Clerk:" + getEmployeeName();

                        if (strCfCopyName.Length > 23)
                        {
                            strCfCopyName = strCfCopyName.Substring(0, 21);
                        }

                        string strHeader1 = "  "
                            + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " "
                            + string.Format("{0:M/d/yyyy hh:mm tt}", DateTime.Now);
                        strHeader1 = strHeader1 + strCfCopyName.PadLeft(24);

                        strHeader = strHeader + strHeader1;

                    }

                    strHeader = strHeader + "\n";

                    if (MainModule.Common.SettingInfo.InvoiceType != 20)
                        strHeader += "\n";

                    // The pickup string is split on spaces. Token 0 becomes the day word in the
                    // footer and token 2 the date, whose first two '/'-parts form monthDayStr, so
                    // a token of m/d/y form yields m/d.
                    string[] strPickupDays = strPickupdate.Split(' ');
                    string[] monthDay = strPickupDays[2].Split('/');
                    string monthDayStr = monthDay[0] + "/" + monthDay[1];

                    // Invoice type 21 prints the first three characters of the pickup string in
                    // tall emphasized type, then the month/day and a pickup-after time from the
                    // due-time label. Other types print those three characters in parentheses.
                    if (MainModule.Common.SettingInfo.InvoiceType == 21)
                    {
                        strHeader = strHeader + Common.RawPrinterHelper.escChar2By3 + Common.RawPrinterHelper.escEmpOn + " " + strPickupdate.Substring(0, 3);
                        strHeader = strHeader + Common.RawPrinterHelper.escChar2By2 + " " + monthDayStr + Common.RawPrinterHelper.escChar2By1 + "--> Pickup After " + lblDueTime.Content.ToString() + "\n";
                    }
                    else
                    {
                        strHeader = strHeader + Common.RawPrinterHelper.escBigCharOn + "(" + strPickupdate.Substring(0, 3) + ")\n";
                    }

             

                    strHeader = strHeader + Common.RawPrinterHelper.escBigCharOff
                        + "------------------------------------------------\n";


                    // Type 21 builds the item lines with getBodyString_GBS and all other types use
                    // getBodyString. The shirt copy uses Page_ShirtBodyString instead of either.
                    if (MainModule.Common.SettingInfo.InvoiceType == 21)
                        strBody = Common.RawPrinterHelper.escEmpOn + getBodyString_GBS();
                    else
                        strBody = Common.RawPrinterHelper.escEmpOn + getBodyString();

                    strTotalForShirt = Common.RawPrinterHelper.escEmpOn + Page_ShirtBodyString;

                    strBody += "------------------------------------------------\n";
                    strTotalForShirt += "------------------------------------------------\n";


                    // The customer copy (strFooter) and the store copy (strRoyalCustCopy) start
                    // from the same header and body. The shirt copy shares the header with its own
                    // body, and from here the three diverge.
                    strFooter = strHeader + strBody;
                    strRoyalCustCopy = strHeader + strBody;


                    strTotalForShirt = strHeader + strTotalForShirt;

                    // Picks a letter for the invoice text from the piece counts: W for wash-fold
                    // only, D for dry cleaning only, and L when laundry plus shirts is positive
                    // and press+wash-fold+dry cleaning+alteration equals household. A is
                    // alteration only, P is press only, and M covers everything else. The
                    // classification is repeated after the invoice number is fetched, and only
                    // that later value reaches the placeholders.
                    if ((Page_WashFoldPcs > 0)
                        && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                    {
                        strT = "W " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_DryCleaningPcs > 0)
                        && (Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                    {
                        strT = "D " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_LaundryPcs + Page_ShirtPcs > 0)
                        && (Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs == Page_HouseHoldPcs))
                    {
                        strT = "L " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_AlterationPcs > 0) && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0))
                    {
                        strT = "A " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_PressPcs > 0) && (Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0))
                    {
                        strT = "P " + Page_invoiceNo.ToString();
                    }
                    else
                    {
                        strT = "M " + Page_invoiceNo.ToString();
                    }


                    // Only the store copy gets the per-category piece summary for D, L, A and P.
                    strRoyalCustCopy = strRoyalCustCopy + "  D : " + Page_DryCleaningPcs.ToString()
                                      + " Pcs, L: " + Page_LaundryPcs.ToString()
                                      + " Pcs, A: " + Page_AlterationPcs.ToString()
                                      + " Pcs, P: " + Page_PressPcs.ToString()
                                      + " Pcs\n";

                    strPrintString = "";

                    // strPrintString is reused here for the shirt copy's total line, with the
                    // shirt piece count right-aligned in 4 columns.
                    strPrintString = " TOTAL"
                        + Common.RawPrinterHelper.escBarcodeNo01 + Page_ShirtPcs.ToString().PadLeft(4)
                        + " " + Common.RawPrinterHelper.escBigCharOn + "PCS\n";


                    // Type 21 prints this group's piece count, followed by a reverse-printed BOX
                    // marker when Page_boBox is set. Other types print the count right-aligned in
                    // 4 columns in big characters.
                    if (MainModule.Common.SettingInfo.InvoiceType == 21)
                    {
                        strTotal = " TOTAL " + Common.RawPrinterHelper.escBarcodeNo01 + slip.Pieces.ToString().PadLeft(slip.Pieces.ToString().Length)
                        + Common.RawPrinterHelper.escBigCharOn + "PCS";

                        if (Page_boBox == true)
                        {
                            strTotal += "  " + Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escReversePrint + " BOX\n";
                        }
                        else
                        {
                            strTotal += "\n";
                        }


                        strTotal += Common.RawPrinterHelper.escClear;
                    }
                    else
                    {
                        strTotal = " TOTAL " + Common.RawPrinterHelper.escBigCharOn + slip.Pieces.ToString().PadLeft(4).ToString()
                        + " " + Common.RawPrinterHelper.escBigCharOff + "PCS\n";
                    }



                    // Money lines put the label padded to 12 characters and the amount
                    // right-aligned in 8 columns after "$ ", so 7.5 prints as "    7.50". The
                    // zero-pay deposit line appears only when positive.
                    if (slip.DepositZeropay > 0)
                    {
                        strTotal += "          " + MainModule.Common.Options.ZeroPayName.PadRight(20)
                            + "$ " + slip.DepositZeropay.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    strTotal += "                        "
                        + "SUBTOTAL".PadRight(12) + "$ "
                        + slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";

                    // Tax, ENV and discount lines are shown when the corresponding page label is
                    // not "0.00". The amounts printed come from this group's slip.
                    if (lblTax.Content.ToString().Trim() != "0.00")
                    {
                        strTotal += "                        "
                            + "TAX".PadRight(12) + "$ "
                            + slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }

                    if (lblEnv.Content.ToString().Trim() != "0.00")
                    {
                        strTotal += "                        "
                            + "ENV".PadRight(12) + "$ "
                            + slip.EnvCharge.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }

                    if (lblDiscount.Content.ToString().Trim() != "0.00")
                    {
                        strTotal += "                        "
                            + "DISCOUNT".PadRight(12) + "$ "
                            + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    decimal decDeposit;

                    // All three deposit kinds are summed and printed on one line. The label prefix
                    // comes from the first non-zero kind in the order cash, then card. For
                    // example, cash 10 and card 5 print "(CASH) DEPOSIT" with 15.00, and a
                    // check-only deposit gets no prefix.
                    decDeposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;

                    if (decDeposit > 0)
                    {

                        if (slip.DepositCash > 0)
                        {
                            strTotal += "                 " + "(CASH) " + "DEPOSIT".PadRight(12) + "$ "
                                + decDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                        else if (slip.DepositCredit > 0)
                        {
                            strTotal += "                 " + "(CARD) " + "DEPOSIT".PadRight(12) + "$ "
                                + decDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                        else
                        {
                            strTotal += "                        "
                                + "DEPOSIT".PadRight(12) + "$ "
                                + decDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                    }

                    // A credit line is printed only when the slip's credit is positive.
                    if (slip.Credit > 0)
                    {
                        strTotal += "                        "
                            + "CREDIT".PadRight(12) + "$ "
                            + slip.Credit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }

                    strTotal += "                      =========================\n";

                    // Type 21 labels the slip balance TOTAL and other types label it DUE AMOUNT;
                    // both print in double height.
                    if (MainModule.Common.SettingInfo.InvoiceType == 21)
                    {
                        strTotal += Common.RawPrinterHelper.escDoubleHeight + "                        "
                            + "TOTAL".PadRight(12) + "$ "
                            + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    else
                    {
                        strTotal += Common.RawPrinterHelper.escDoubleHeight + "                        "
                            + "DUE AMOUNT".PadRight(12) + "$ "
                            + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }


                    // For one business name, the unpaid balance label text is appended below the
                    // total as well.
                    if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("BRAMANTI"))
                    {
                        if (lblBalance1.Content != (object)"$0.00")
                        {
                            strTotal += " => Unpaid Balance : " + lblBalance1.Content + "\n";
                        }
                        else
                        {
                            strTotal += Common.RawPrinterHelper.escBigCharOff + " => Unpaid Balance : " + lblBalance1.Content + "\n";
                        }

                    }

                    // A zero balance adds a centered, double-size PREPAID banner.
                    if (slip.Balance == 0)
                    {
                        strTotal += Common.RawPrinterHelper.escBigCharOff + "\n";
                        strTotal += Common.RawPrinterHelper.escDoubleHeight + Common.RawPrinterHelper.escDoubleWidth
                            + Common.RawPrinterHelper.escCenter + "** PREPAID **";
                    }

                    // The same totals block is appended to the customer and store copies. The
                    // shirt copy gets the shirt total line from strPrintString instead.
                    strRoyalCustCopy = strRoyalCustCopy + strTotal;
                    strFooter = strFooter + strTotal;
                    strTotalForShirt = strTotalForShirt + strPrintString;

                    if (MainModule.Common.SettingInfo.InvoiceType != 20)
                    {
                        strRoyalCustCopy = strRoyalCustCopy + "\n";
                        strFooter = strFooter + "\n";
                        strTotalForShirt = strTotalForShirt + "\n";
                    }

                    // Store hours go only on the customer copy. For types other than 21, the first
                    // two hour lines are padded to 29 columns with the ready time and the pickup
                    // day and date on their right.
                    strFooter = strFooter + Common.RawPrinterHelper.escBigCharOff + " Store Hours\n";

                    if (MainModule.Common.SettingInfo.InvoiceType != 21)
                    {
                        strFooter = strFooter + " " + MainModule.Common.SettingInfo.businessHour1.PadRight(29) + "Ready By " + lblDueTime.Content.ToString() + "\n";
                        strFooter = strFooter + " " + MainModule.Common.SettingInfo.businessHour2.PadRight(29) + strPickupDays[0].ToUpper() + " " + strPickupDays[2] + "\n";
                    }
                    else
                    {
                        strFooter = strFooter + " " + MainModule.Common.SettingInfo.businessHour1.PadRight(29) + "\n";
                    }

                    strFooter = strFooter + " " + MainModule.Common.SettingInfo.businessHour3 + "\n";

                    // The fourth hours line is printed only when longer than 5 characters, so
                    // blank or very short settings are skipped.
                    if (MainModule.Common.SettingInfo.businessHour4.Length > 5)
                    {
                        strFooter = strFooter + " " + MainModule.Common.SettingInfo.businessHour4 + "\n";
                    }

                    // The ready time and pickup day go on the store and shirt copies. They are
                    // right-aligned in double width for one business name and indented 30 spaces
                    // for other non-21 types. Type 21 omits them here.
                    if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("QX HARBOR"))
                    {
                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleWidth + Common.RawPrinterHelper.escRight + "Ready By " + lblDueTime.Content.ToString() + "\n";
                        strRoyalCustCopy = strRoyalCustCopy + strPickupDays[0].ToUpper() + " " + strPickupDays[2] + "\n";
                        strTotalForShirt = strTotalForShirt + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleWidth + Common.RawPrinterHelper.escRight + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                        strTotalForShirt = strTotalForShirt + strPickupDays[0].ToUpper() + " " + strPickupDays[2] + "\n";
                    }
                    else if (MainModule.Common.SettingInfo.InvoiceType != 21)
                    {
                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                        strRoyalCustCopy = strRoyalCustCopy + "                              " + strPickupDays[0].ToUpper() + " " + strPickupDays[2] + "\n";
                        strTotalForShirt = strTotalForShirt + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                        strTotalForShirt = strTotalForShirt + "                              " + strPickupDays[0].ToUpper() + " " + strPickupDays[2] + "\n";
                    }

                    // A comment longer than 2 characters goes on both the customer and store
                    // copies in double height.
                    if ((txtInvoiceComment.Text != "") && (txtInvoiceComment.Text.Length > 2))
                    {
                        strFooter = strFooter + Common.RawPrinterHelper.escDoubleHeight + "   " + txtInvoiceComment.Text + "\n\n";
                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escDoubleHeight + "   " + txtInvoiceComment.Text + "\n\n";
                    }

                    // Alteration, press-only and box flags each add a centered banner. They are
                    // added to the store copy here and to the customer copy further down, after
                    // the visit count.
                    if (Page_AlterationPcs > 0)
                    {
                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                    }

                    if (Page_PressPcs > 0)
                    {
                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                    }

                    if (Page_boBox == true)
                    {
                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                    }

                    // When coupon counting is on, both copies show a visit count. It is
                    // page_ThisVisitTimes when a deposit was taken, one less when there was no
                    // deposit and the count is non-zero, and otherwise 0. With 4 visits and no
                    // deposit it prints 3.
                    if (MainModule.Common.Options.CouponCountMethod != "0")
                    {
                        if ((lblDeposit.Content.ToString() != "$0.00") && (lblDeposit.Content.ToString() != "0.00"))
                        {
                            strRoyalCustCopy = strRoyalCustCopy + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter
                                + MainModule.Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                            strFooter = strFooter + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter
                                + MainModule.Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                        }
                        else if (page_ThisVisitTimes != 0)
                        {
                            strRoyalCustCopy = strRoyalCustCopy + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter
                                + MainModule.Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (page_ThisVisitTimes - 1).ToString() + "\n";
                            strFooter = strFooter + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter
                                + MainModule.Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (page_ThisVisitTimes - 1).ToString() + "\n";
                        }
                        else
                        {
                            strRoyalCustCopy = strRoyalCustCopy + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter
                                + MainModule.Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + 0.ToString() + "\n";
                            strFooter = strFooter + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter
                                + MainModule.Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + 0.ToString() + "\n";
                        }
                    }

                    if (Page_AlterationPcs > 0)
                    {
                        strFooter = strFooter + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                    }

                    if (Page_PressPcs > 0)
                    {
                        strFooter = strFooter + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                    }

                    if (Page_boBox == true)
                    {
                        strFooter = strFooter + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                    }


                    // A thank-you line follows, then each of Endline1 and Endline2 that is longer
                    // than 3 characters. Endline3 goes here only when its location is 0.
                    strFooter = strFooter + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + " Thank you for your business " + "\n";

                    if (MainModule.Common.Options.Endline1.Length > 3)
                    {
                        strFooter = strFooter + MainModule.Common.Options.Endline1 + "\n";
                    }

                    if (MainModule.Common.Options.Endline2.Length > 3)
                    {
                        strFooter = strFooter + MainModule.Common.Options.Endline2 + "\n";
                    }

                    if ((MainModule.Common.Options.Endline3.Length > 3) && (MainModule.Common.Options.Endline3Location == 0))
                    {
                        strFooter = strFooter + MainModule.Common.Options.Endline3 + "\n";
                    }

                    // This label marks strFooter as the customer copy; strRoyalCustCopy ends with
                    // "Store Copy" further down.
                    strFooter = strFooter + "Customer Copy\n";

                    // A storage ticket gets a reverse-printed STORAGE banner on both copies, each
                    // followed by a clear code to reset formatting.
                    if (Page_Storage)
                    {
                        strFooter = strFooter + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escReversePrint + " STORAGE " + "\n";

                        strFooter = strFooter + Common.RawPrinterHelper.escClear;

                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escReversePrint + " STORAGE " + "\n";

                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escClear;
                    }


                    string strProm = "";

                    // CouponOption "10" appends promotion text from getFooterFromFile to the
                    // customer copy only, under a dashed line.
                    if (MainModule.Common.Options.CouponOption == "10")
                    {
                        strProm = getFooterFromFile();
                        strFooter = strFooter + "\n------------------------------------------\n" + strProm + "\n";
                    }


                    // Types other than 20 and 21 add a summary line to the store copy with the
                    // piece count and pickup day. strMiscellaneousDues is still empty at this
                    // point.
                    if (MainModule.Common.SettingInfo.InvoiceType != 20 && MainModule.Common.SettingInfo.InvoiceType != 21)
                    {
                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escBarcodeNo + Common.RawPrinterHelper.escCenter
                            + slip.Pieces.ToString() + "PC " + strPickupDays[0].ToUpper() + strMiscellaneousDues + " \n";
                    }

                    // A note section is added to the store copy when the customer has an invoice
                    // note or the comment exceeds 2 characters. Inside the section, the comment
                    // prints if it has any characters at all.
                    if ((customer.InvoiceNote != "") || (txtInvoiceComment.Text.Length > 2))
                    {
                        strRoyalCustCopy = strRoyalCustCopy + MainModule.Common.RawPrinterHelper.escClear
                            + MainModule.Common.RawPrinterHelper.escCenter + "============================================\n";

                        if (customer.InvoiceNote != "")
                        {
                            strRoyalCustCopy = strRoyalCustCopy
                                + MainModule.Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                        }

                        if (txtInvoiceComment.Text.Length > 0)
                        {
                            strRoyalCustCopy = strRoyalCustCopy
                                + MainModule.Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + txtInvoiceComment.Text + "\n";
                        }
                    }



                    // Same-day service adds a rush banner to all three copies.
                    if (boSameDayService)
                    {
                        strFooter = strFooter + Common.RawPrinterHelper.escClear + "\n"
                       + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";

                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escClear + "\n"
                          + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";

                        strTotalForShirt = strTotalForShirt + Common.RawPrinterHelper.escClear + "\n"
                         + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    }

                    strTemp = "";
                    // Delivery tickets get a DELIVERY banner on both copies. The customer address
                    // is included unless it is 2 characters or shorter or starts with " ,".
                    if ((customer.Delivery == "True") || (boDelivery == true))
                    {
                        strTemp = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "\n" + "*** DELIVERY ***" + "\n";
                        if (customer.Address.Length > 2)
                        {
                            if (customer.Address.Substring(0, 2) != " ,")
                                strTemp = strTemp + Common.RawPrinterHelper.escLeft + customer.Address + "\n";
                        }

                        strFooter = strFooter + strTemp;
                        strRoyalCustCopy = strRoyalCustCopy + strTemp;
                        strFooter = strFooter + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter;
                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escClear;
                    }

                    // The store copy closes with Endline3 (location 0 only) and the Store Copy
                    // label. The shirt copy gets the same end line and a SHIRT label.
                    strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escClear;

                    if ((MainModule.Common.Options.Endline3.Length > 3) && (MainModule.Common.Options.Endline3Location == 0))
                    {
                        strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escCenter + MainModule.Common.Options.Endline3 + "\n";
                    }
                    strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escCenter + "Store Copy\n";

                    strTotalForShirt += Common.RawPrinterHelper.escClear;
                    if ((MainModule.Common.Options.Endline3.Length > 3) && (MainModule.Common.Options.Endline3Location == 0))
                    {
                        strTotalForShirt = strTotalForShirt + Common.RawPrinterHelper.escCenter + MainModule.Common.Options.Endline3 + "\n";
                    }
                    strTotalForShirt = strTotalForShirt + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + " ** SHIRT **" + "\n";

                    // EndBlankLinesForStore adds extra feed lines to the store copy only; a value
                    // of 0 adds none.
                    for (int k = 0; k < MainModule.Common.Options.EndBlankLinesForStore; k++)
                    {
                        strRoyalCustCopy = strRoyalCustCopy + "\n";
                    }

                    // For one business name, both copies also show the customer's credit balance.
                    if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("HILLCREST WASHWORKS"))
                    {
                        strRoyalCustCopy = strRoyalCustCopy + "Credit Balance : " + Page_CustomerCredit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "\n";
                        strFooter = strFooter + "Credit Balance : " + Page_CustomerCredit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "\n";
                    }

                    // With tag space on, extra blank lines are fed: 4 on the customer and shirt
                    // copies and 7 on the store copy.
                    if (MainModule.Common.Options.TagSpaceInInvoice == 1)
                    {
                        strFooter = strFooter + "\n\n\n\n";
                        strRoyalCustCopy = strRoyalCustCopy + "\n\n\n\n\n\n\n";
                        strTotalForShirt = strTotalForShirt + "\n\n\n\n";
                    }


                    // Each copy ends with a feed-and-cut command, so copies printed back to back
                    // come out as separate slips.
                    strFooter = strFooter + Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";
                    strRoyalCustCopy = strRoyalCustCopy + Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";
                    strTotalForShirt = strTotalForShirt + Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";

                    // These are the defaults before the edit-mode dialog: no edit copies,
                    // alteration message on, and zero edit tag counts. Outside edit mode they stay
                    // as set here.
                    EditCopies = 0;
                    PrintAlterPriceMessage = 1;
                    int edNoDC_Tag = 0;
                    int edNoLD_Tag = 0;

                    //  Duplicate copy Asking.............
                    if (Page_boEditMode == true)
                    {
                        // Edit mode asks how many copies and tags to print. DC tags are prefilled
                        // with the ticket's total piece label minus this group's shirt pieces, and
                        // shirt tags with the shirt pieces. OK takes the choices. Cancel returns
                        // from PrintSeperate entirely, so remaining groups are skipped and no
                        // navigation or payment recording happens. Any other result keeps the
                        // defaults.
                        MainModule.Drop.dlgHowManyCopies dlgcopies = new MainModule.Drop.dlgHowManyCopies();

                        dlgcopies.EditMode = true;
                        dlgcopies.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - slip.ShirtPcs;
                        dlgcopies.NoShirtTag = slip.ShirtPcs;

                        if (MainModule.Common.SettingInfo.PrtAltCondition == "1")
                        {
                            dlgcopies.AlterationMessage = 1;
                        }
                        else
                        {
                            dlgcopies.AlterationMessage = 0;
                        }
                        dlgcopies.ShowDialog();

                        if (dlgcopies.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            EditCopies = dlgcopies.TotalCopies;
                            PrintAlterPriceMessage = dlgcopies.AlterationMessage;
                            edNoDC_Tag = dlgcopies.NoDCTag;
                            edNoLD_Tag = dlgcopies.NoShirtTag;
                        }
                        else if (dlgcopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                    // end of duplicating
                    // find the invoice No

                    if (Page_invoiceNo < 100)
                    {
                        // Because the number was reset to 0 at the start of the pass, this fetch
                        // runs once for each group.
                        Page_invoiceNo = getInvoiceNo();
                    }

                    // The invoice letter is recomputed now that the number is known. For example,
                    // 3 dry-cleaning pieces and nothing else gives "D 4521", while 3 dry-cleaning
                    // plus 2 laundry gives "M 4521".
                    if ((Page_WashFoldPcs > 0)
                        && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                    {
                        strT = "W " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_DryCleaningPcs > 0)
                        && (Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0))
                    {
                        strT = "D " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_LaundryPcs + Page_ShirtPcs > 0)
                        && (Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs == Page_HouseHoldPcs))
                    {
                        strT = "L " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_AlterationPcs > 0) && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0))
                    {
                        strT = "A " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_PressPcs > 0) && (Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0))
                    {
                        strT = "P " + Page_invoiceNo.ToString();
                    }
                    else
                    {
                        strT = "M " + Page_invoiceNo.ToString();
                    }


                    // The barcode token must be replaced before the shorter placeholder; replacing
                    // "QQQQQQQQ" first would turn the barcode data into "B" plus the lettered
                    // text. The barcode gets the bare number, for example 4521, and the printed
                    // text gets "D 4521".
                    strFooter = strFooter.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strRoyalCustCopy = strRoyalCustCopy.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strTotalForShirt = strTotalForShirt.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());


                    strFooter = strFooter.Replace("QQQQQQQQ", strT);
                    strRoyalCustCopy = strRoyalCustCopy.Replace("QQQQQQQQ", strT);

                    // The shirt copy swaps M for S, so "M 4521" prints as "S 4521"; other letters
                    // are unchanged.
                    string strT1 = strT.Replace("M", "S");
                    strTotalForShirt = strTotalForShirt.Replace("QQQQQQQQ", strT1);

                    // Wash-fold history is saved when this group's slip has wash-fold pieces, and
                    // always for one business name.
                    if ((slip.WFPcs > 0) || (MainModule.Common.BusinessInfo.BusinessName.Contains("Sunny Suds")))
                    {
                        saveWashFoldHistory();
                    }


                    // In edit mode the drop date is the original date with EditedDateOption 1 and
                    // the current time otherwise. The old invoice is updated before the new one is
                    // saved. Then the store copy is printed EditCopies times, which is zero unless
                    // the dialog returned OK.
                    if (Page_boEditMode == true)
                    {
                        if (MainModule.Common.Options.EditedDateOption == 1 && Page_boEditMode == true)
                        {
                            slip.DropDate = Page_OriginalDropDateTime;
                        }
                        else
                        {
                            slip.DropDate = DateTime.Now;
                        }

                        updateOLDInvoice();

                        saveNEWInvoice();

                        for (int k = 0; k < EditCopies; k++)
                        {
                            Common.RawPrinterHelper.PrintString(PrinterName, strRoyalCustCopy);
                        }
                    }
                    else
                    {
                        // New tickets are saved and printed only outside hold and quick modes. In
                        // those modes nothing is saved or printed here, though tags can still be
                        // written below.
                        if (Page_boHoldMode == false && Page_boQuickMode == false)
                        {
                            // Print the Receipt
                            saveInvoice();

                            int k = 0;

                            // Starting k at 1 skips the first iteration, which is the only one
                            // that can print the customer copy.
                            if (Page_OneCopyFlag && (MainModule.Common.Options.PrintOneOption == 1))
                            {
                                k = 1;
                            }
                            else
                            {
                                k = 0;
                            }

                            // The copy count comes from NoOfDropCopies and is replaced by the
                            // asked count when AskHowManyInvoices is 1. For delivery customers
                            // with delivery copies configured, it becomes drop plus delivery
                            // copies, overriding any asked count.
                            int totalPrtCopies = MainModule.Common.Options.NoOfDropCopies;

                            if (MainModule.Common.Options.AskHowManyInvoices == 1)
                            {
                                totalPrtCopies = iNoOfInvoices_Ask;
                            }

                            if (MainModule.Common.Options.NoOfDeliveryCopies > 0)
                            {
                                if (customer.Delivery == "True")
                                {
                                    totalPrtCopies = MainModule.Common.Options.NoOfDropCopies + MainModule.Common.Options.NoOfDeliveryCopies;
                                }
                            }


                            // When more than one copy is printed, the first iteration gives the
                            // customer copy, unless the one-copy button is pink, in which case
                            // that iteration prints nothing. Every other iteration prints the
                            // store copy. With 3 copies and no flags the result is customer,
                            // store, store; with 1 copy, just the store copy.
                            while (k < totalPrtCopies)
                            {
                                if (k == 0 && totalPrtCopies != 1)
                                {
                                    if (btnOneCopy.Background != System.Windows.Media.Brushes.LightPink)
                                    {
                                        Common.RawPrinterHelper.PrintString(PrinterName, strFooter);
                                    }
                                }
                                else
                                {
                                    Common.RawPrinterHelper.PrintString(PrinterName, strRoyalCustCopy);
                                }

                                k++;
                            }

                        }

                    }

                    //to print Tag
                    if (MainModule.Common.SettingInfo.TagPrinterOption != "0")
                    {
                        // Tags are produced only when a tag printer option is set, the no-tag
                        // button is not pink, the tag printer name contains a particular model
                        // text, and the option contains "S".
                        if (btnNoTag.Background != System.Windows.Media.Brushes.LightPink)
                        {
                            bool boTag = true;

                            if (MainModule.Common.SettingInfo.TagPrinterName.Contains("Star700"))
                            {

                                if ((boTag) && (MainModule.Common.SettingInfo.TagPrinterOption.Contains("S")))
                                {
                                    // The option text after its first character is the argument
                                    // passed to the tag program. Its first character also starts
                                    // every tag line.
                                    string strPrinterName = MainModule.Common.SettingInfo.TagPrinterOption.Substring(1);

                                    // tagNoDC holds the LD piece count and drives the LD lines
                                    // below, while tagNoLD holds the other pieces and drives the
                                    // DC lines. TagShirtPrint "0" sets the LD line count to 0.
                                    int tagNoDC = slip.LDPcs;
                                    int tagNoLD = slip.Pieces - slip.LDPcs;

                                    if (MainModule.Common.SettingInfo.TagShirtPrint == "0")
                                    {
                                        tagNoDC = 0;
                                    }

                                    // The tag file is written to a fixed folder, replacing the
                                    // current-directory value read just before.
                                    string folderName = Directory.GetCurrentDirectory();

                                    string exefilename = "parameter.txt";

                                    folderName = "C:\\Global\\";

                                    string strPath = Path.Combine(folderName, exefilename);

                                    string strTempHeader;
                                    strTempHeader = "";

                                    // Every tag line starts with a shared header: printer letter,
                                    // invoice number zero-padded to 6 digits (4521 becomes
                                    // 004521), name, phone, due day and date, and today's day and
                                    // date.
                                    strTempHeader = strPrinterName.Substring(0, 1);
                                    strTempHeader = strTempHeader + ",";

                                    strTempHeader = strTempHeader + String.Format("{0:D6}", (Page_invoiceNo));
                                    strTempHeader = strTempHeader + ",";

                                    int iLength;

                                    iLength = customer.LastName.Length + customer.FirstName.Length;

                                    string strName;

                                    // When last plus first name is under 14 characters, the field
                                    // is "LAST,FIRST" padded to 14, so "AB" and "CD" give "AB,CD"
                                    // plus 9 spaces. Otherwise a last name over 14 characters is
                                    // cut to 14 plus a comma. If the last name is 14 or fewer, the
                                    // first name is trimmed so both together keep 14 letters, e.g.
                                    // "ABCDEFG,HIJKLMN". These long forms keep their original
                                    // case.
                                    if (iLength < 14)
                                    {
                                        strTempHeader = strTempHeader + customer.LastName.ToUpper();
                                        strTempHeader = strTempHeader + ",";
                                        strTempHeader = strTempHeader + customer.FirstName.ToUpper();
                                        strTempHeader = strTempHeader.PadRight(strTempHeader.Length + 13 - iLength);
                                    }
                                    else
                                    {
                                        strName = "";

                                        if (customer.LastName.Length > 14)
                                            strName = customer.LastName.Substring(0, 14) + ",";
                                        else
                                            strName = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);

                                        strTempHeader = strTempHeader + strName;
                                    }
                                    strTempHeader = strTempHeader + ",";
                                    strTempHeader = strTempHeader + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                                    strTempHeader = strTempHeader + ",";

                                    strTempHeader = strTempHeader + lblDueDay.Content.ToString();
                                    strTempHeader = strTempHeader + " ";

                                    // The due day label is copied as is. The due date label is
                                    // split on '/', and month and day are zero-padded to two
                                    // digits, so a label starting 3/7 gives 03/07. Convert.ToInt16
                                    // throws on a non-numeric part, which ends in the catch below.
                                    string[] split1 = lblDueDate.Content.ToString().Split('/');

                                    split1[0] = String.Format("{0:D2}", Convert.ToInt16(split1[0]));
                                    split1[1] = String.Format("{0:D2}", Convert.ToInt16(split1[1]));

                                    strTempHeader = strTempHeader + split1[0] + "/" + split1[1];
                                    strTempHeader = strTempHeader + ",";

                                    // Today's day name and date use invariant culture, unlike the
                                    // receipt header.
                                    strTempHeader = strTempHeader + DateTime.Now.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture);
                                    strTempHeader = strTempHeader + " ";
                                    strTempHeader = strTempHeader + DateTime.Now.ToString("MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                                    strTempHeader = strTempHeader + ",";

                                    // The previous tag file is deleted before this group's lines
                                    // are appended, so the file holds only the current group's
                                    // tags. File.Delete does nothing when the file is absent.
                                    File.Delete(strPath);

                                    // In edit mode the dialog counts replace the defaults. The
                                    // dialog's DC tag count drives the DC lines, and its shirt tag
                                    // count drives the LD lines.
                                    if (Page_boEditMode == true)
                                    {
                                        tagNoLD = edNoDC_Tag;
                                        tagNoDC = edNoLD_Tag;
                                    }

                                    // One line is written per DC tag, with fixed trailing fields.
                                    // The file is reopened in append mode for each line.
                                    for (int k = 0; k < tagNoLD; k++)
                                    {
                                        strT = strTempHeader + "DC,,1,01/01/2000,";

                                        //Write the text to the file
                                        using (StreamWriter sw = new StreamWriter(strPath, true))
                                        {
                                            sw.WriteLine(strT);
                                        }
                                    }

                                    // LD tag lines take starch levels from the starch counters in
                                    // the order NO, LGT, MED, HVY, EXT, using each counter up
                                    // before the next. With NO at 1, MED at 2 and four tags, the
                                    // lines get NO, MED, MED, ???. The counters are fields, so
                                    // amounts used by one group are gone for later groups.
                                    for (int k = 0; k < tagNoDC; k++)
                                    {
                                        strT = strTempHeader + "LD,";

                                        if (intNoStarch != 0)
                                        {
                                            strT = strT + "NO,1,01/01/2000,";
                                            intNoStarch = intNoStarch - 1;
                                        }
                                        else if (intLgtStarch != 0)
                                        {
                                            strT = strT + "LGT,1,01/01/2000,";
                                            intLgtStarch = intLgtStarch - 1;
                                        }
                                        else if (intMedStarch != 0)
                                        {
                                            strT = strT + "MED,1,01/01/2000,";
                                            intMedStarch = intMedStarch - 1;
                                        }
                                        else if (intHvyStarch != 0)
                                        {
                                            strT = strT + "HVY,1,01/01/2000,";
                                            intHvyStarch = intHvyStarch - 1;
                                        }
                                        else if (intExtHvyStarch != 0)
                                        {
                                            strT = strT + "EXT,1,01/01/2000,";
                                            intExtHvyStarch = intExtHvyStarch - 1;
                                        }
                                        else
                                        {
                                            strT = strT + "???,1,01/01/2000,";
                                        }

                                        //Write the text to the file
                                        using (StreamWriter sw = new StreamWriter(strPath, true))
                                        {
                                            sw.WriteLine(strT);
                                        }
                                    }

                                    // After a 1.5-second pause, the external tag program is
                                    // started with the printer argument, and the thread blocks
                                    // until it exits. It runs only if at least one tag line was
                                    // written.
                                    if (Page_boEditMode == false && (tagNoLD + tagNoDC > 0))
                                    {
                                        System.Threading.Thread.Sleep(1500);

                                        Process exefile = Process.Start(Path.Combine(folderName, "ts.exe"), strPrinterName);
                                        exefile.WaitForExit();
                                    }
                                    else if (tagNoLD + tagNoDC > 0)
                                    {
                                        System.Threading.Thread.Sleep(1500);

                                        Process exefile = Process.Start(Path.Combine(folderName, "ts.exe"), strPrinterName);
                                        exefile.WaitForExit();
                                    }
                                }
                            }
                        }
                    }
                }

                // Navigation happens once, after every group is done. New tickets return to the
                // MainR screen. Edited tickets go to a login screen (21 when FromScreen is 1, else
                // 26) if passwords are checked, or to customer search with FromScreen 99.
                if (Page_boEditMode == false)
                {
                    // Jump to Drop off page
                    MainR dropoff = new MainR();
                    Common.GlobalModules.JumpToWindow(this, dropoff);
                }
                else
                {
                    if (MainModule.Common.SettingInfo.checkPassword)
                    {
                        if (FromScreen == 1)
                        {
                            MainModule.Drop.Login dropoff = new MainModule.Drop.Login(21);
                            dropoff.FromScreen = 21;
                            Common.GlobalModules.JumpToWindow(this, dropoff);
                        }
                        else
                        {
                            MainModule.Drop.Login dropoff = new MainModule.Drop.Login(26);
                            dropoff.FromScreen = 26;
                            Common.GlobalModules.JumpToWindow(this, dropoff);
                        }

                    }
                    else
                    {
                        MainModule.Royal.More.SearchCustomer cust = new MainModule.Royal.More.SearchCustomer();
                        cust.FromScreen = 99;
                        Common.GlobalModules.JumpToWindow(this, cust);

                    }
                }

                // The page payment is recorded once, and skipped when the slip has a credit
                // deposit and card integration is "1". slip and Page_invoiceNo here belong to the
                // last group processed. A negative change records the full cash; otherwise cash
                // minus change is recorded, e.g. cash 50 and change 12.50 records 37.50.
                if (!((slip.DepositCredit > 0) && MainModule.Common.SettingInfo.CCIntegration == "1"))
                {
                    if (Page_Cash + Page_Check + Page_Card > 0)
                    {
                        if (Page_Change < 0)
                        {
                            saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash, Page_Card, Page_Check, 1);
                        }
                        else
                        {
                            saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash - Page_Change, Page_Card, Page_Check, 1);
                        }
                    }
                }
            }
            catch (Exception er)
            {
                // The error text, with a fixed prefix, is written to the log file and then shown
                // in a message box.
                MainModule.Common.GlobalModules.writeMessageToFile("r - Drop Off-btnPrint_Click() : " + er.Message.ToString());
                MessageBox.Show("r - Drop Off-btnPrint_Click() : " + er.Message.ToString());
            }
        }
    }
}
