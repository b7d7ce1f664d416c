/*
 * Builds and prints separate drop-off receipts for each non-empty item group of the current order,
 * saving each group as its own invoice and optionally writing a tag file for an external tag
 * program. printSeperate42Columns first settles any deposit and regroups the items into five
 * lists. It then loops over them in a fixed order, pointing the shared gridItems, slipItems and
 * slip fields at one group per pass. Each pass assembles customer and store copies as raw printer
 * strings for a 42-column layout, with marker text where the invoice number goes; it then obtains
 * a number, substitutes it, saves, prints, writes tags and records deposits. After all passes it
 * jumps to a follow-up screen chosen by edit mode and password settings, and any exception is
 * logged and shown instead.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.VisualBasic;
using MainModule.Common;
using MainModule.Royal.More;

namespace MainModule.Royal.Drop
{
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Reads on-screen labels (deposit, totals, due date, balance), customer data and settings,
        /// and writes shared fields such as slip, gridItems, slipItems, Page_invoiceNo, EditCopies,
        /// decZeropay and the starch counters. It returns early without navigating when the deposit
        /// step fails, when there are no pieces, or when the copies dialog is cancelled in edit
        /// mode. Passes finished before such a return stay saved and printed.
        /// </summary>
        private void printSeperate42Columns()
        {
            try
            {
                bLaundrySeperate = false;
                // The pickup text is split on spaces twice: into strDateTime here and into pArray
                // inside the loop. Later code indexes element 2 and splits it on '/', so the text
                // needs at least three space-separated tokens with a slash in the third. Otherwise
                // an exception ends the method in the catch block.
                string strFullPickupDateTime = getPickupDateElite();
                string[] strDateTime = strFullPickupDateTime.Split(' ');
                // The deposit label can read either "$0.00" or "0.00" when empty, so both are
                // tested. A non-zero deposit is processed once, before any grouping, and a false
                // result from processDeposit stops everything before any invoice is saved or
                // printed.
                if (lblDeposit.Content.ToString() != "$0.00" & lblDeposit.Content.ToString() != "0.00")
                {
                    if (!processDeposit())
                    {
                        return;
                    }
                }
                // All ten per-group lists are emptied before reOrderingItemGroupForSeperateInv
                // runs, so what they hold afterwards comes from that call and not from an earlier
                // print.
                gridItemLDs.Clear();
                gridItemHHs.Clear();
                gridItemALs.Clear();
                gridItemWFs.Clear();
                gridItemMains.Clear();
                slipItemsLDs.Clear();
                slipItemsHHs.Clear();
                slipItemsALs.Clear();
                slipItemsWFs.Clear();
                slipItemsMains.Clear();
                reOrderingItemGroupForSeperateInv();
                // The piece count is read from the label after regrouping; "0" shows a notice and
                // returns with nothing saved, printed or navigated.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    var winOK = new dlgOK { StrInformation = "You didn't select any items!" };

                    winOK.ShowDialog();
                    return;
                }
                checkInvoiceStatus();

                // These buffers are declared once and reset at the top of every pass. strLD is the
                // shared header, strGD the item body, strTotal the totals block, strComment the
                // customer copy, strComment2 the store copy, strShirt a shirt copy and strInv the
                // invoice label.
                string strLD = "";
                string strGD = "";
                string strTotal = "";
                string strComment = "";
                string strComment2 = "";
                string strInv = "";
                string strDriveway = "";
                string strInvTemp = "";
                string strShirt = "";
                // The Zeropay amount held before the loop is copied aside, because the deposit
                // step at the end of each pass overwrites decZeropay with the current slip's
                // value.
                decTempZeropayDepositTotal = decZeropay;
                // Five passes run in a fixed order: -1 is the main group, then 0 to 3 for the LD,
                // HH, AL and WF groups. A group with no grid items is skipped with continue. An
                // order whose items fall into one group yields one invoice, and one spread over
                // three groups yields three, each with its own number.
                for (int iLoopCount = -1; iLoopCount < 4; iLoopCount++)
                {
                    // bLaundrySeperate is cleared on each pass and set only in the pass for index
                    // 0, so it is true only while the LD group is being built.
                    bLaundrySeperate = false;
                    if (iLoopCount == -1)
                    {
                        if (gridItemMains.Count <= 0)
                            continue;
                        // Points the shared gridItems and slipItems fields at this group's lists
                        // and swaps slip for the group's own slip object. The billed, charged,
                        // delivery, storage and storage-due values are copied from whatever slip
                        // holds after regenerateSlipObject returns, before the swap, so they carry
                        // over from pass to pass.
                        gridItems = gridItemMains;
                        regenerateSlipObject(iLoopCount);
                        slipMains.IsBilled = slip.IsBilled;
                        slipMains.IsCharged = slip.IsCharged;
                        slipMains.IsDelivery = slip.IsDelivery;
                        slipMains.IsStorage = slip.IsStorage;
                        slipMains.StorageDueDate = slip.StorageDueDate;
                        slip = slipMains;
                        slipItems = slipItemsMains;
                    }
                    else if (iLoopCount == 0)
                    {
                        if (gridItemLDs.Count <= 0)
                            continue;
                        // Same pattern as the main group; the only difference is that this pass
                        // also turns bLaundrySeperate on.
                        gridItems = gridItemLDs;
                        regenerateSlipObject(iLoopCount);
                        slipLDs.IsBilled = slip.IsBilled;
                        slipLDs.IsCharged = slip.IsCharged;
                        slipLDs.IsDelivery = slip.IsDelivery;
                        slipLDs.IsStorage = slip.IsStorage;
                        slipLDs.StorageDueDate = slip.StorageDueDate;
                        slip = slipLDs;
                        slipItems = slipItemsLDs;
                        bLaundrySeperate = true;
                    }
                    else if (iLoopCount == 1)
                    {
                        if (gridItemHHs.Count <= 0)
                            continue;
                        // The HH, AL and WF passes repeat the main-group pattern with their own
                        // lists and slip objects.
                        gridItems = gridItemHHs;
                        regenerateSlipObject(iLoopCount);
                        slipHHs.IsBilled = slip.IsBilled;
                        slipHHs.IsCharged = slip.IsCharged;
                        slipHHs.IsDelivery = slip.IsDelivery;
                        slipHHs.IsStorage = slip.IsStorage;
                        slipHHs.StorageDueDate = slip.StorageDueDate;
                        slip = slipHHs;
                        slipItems = slipItemsHHs;
                    }
                    else if (iLoopCount == 2)
                    {
                        if (gridItemALs.Count <= 0)
                            continue;
                        gridItems = gridItemALs;
                        regenerateSlipObject(iLoopCount);
                        slipALs.IsBilled = slip.IsBilled;
                        slipALs.IsCharged = slip.IsCharged;
                        slipALs.IsDelivery = slip.IsDelivery;
                        slipALs.IsStorage = slip.IsStorage;
                        slipALs.StorageDueDate = slip.StorageDueDate;
                        slip = slipALs;
                        slipItems = slipItemsALs;
                    }
                    else if (iLoopCount == 3)
                    {
                        if (gridItemWFs.Count <= 0)
                            continue;
                        gridItems = gridItemWFs;
                        regenerateSlipObject(iLoopCount);
                        slipWFs.IsBilled = slip.IsBilled;
                        slipWFs.IsCharged = slip.IsCharged;
                        slipWFs.IsDelivery = slip.IsDelivery;
                        slipWFs.IsStorage = slip.IsStorage;
                        slipWFs.StorageDueDate = slip.StorageDueDate;
                        slip = slipWFs;
                        slipItems = slipItemsWFs;
                    }
                    strLD = "";
                    strGD = "";
                    strTotal = "";
                    strComment = "";
                    strComment2 = "";
                    strInv = "";
                    strDriveway = "";
                    strInvTemp = "";
                    strShirt = "";
                    // Page_invoiceNo is zeroed on every pass so that the check after the copies
                    // dialog asks getInvoiceNo for a fresh number per group instead of reusing the
                    // previous group's.
                    Page_invoiceNo = 0;
                    // With LogoPrint 1 or 2 a fixed raw command sequence is built into
                    // strDriveway. Option 1 later puts it in front of the header, while option 2
                    // replaces the whole header with it, discarding the delivery banner and
                    // business name built in between.
                    if (Options.LogoPrint == 1 | Options.LogoPrint == 2)
                    {
                        strDriveway = strDriveway + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                        strDriveway = strDriveway + Strings.Chr(29) + "(L" + Strings.Chr(6) + Strings.Chr(0) + Strings.Chr(48) + Strings.Chr(69) + "G1" + Strings.Chr(1) + Strings.Chr(1);
                    }
                    // The top delivery banner is added for one business name only. All delivery
                    // orders, that one included, also get a delivery block near the end of each
                    // copy.
                    if (customer.Delivery == "True" | boDelivery)
                    {
                        if (BusinessInfo.BusinessName.ToUpper().Contains("OAKVIEW GARMENT SHOP") == true)
                        {
                            strLD = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn +
                                "\n" + "***** DELIVERY *****" + "\n\n";
                        }
                    }
                    string strBusinessName = "";
                    // Names longer than 20 characters are split on spaces and rebuilt with one
                    // line break for the large header font. Two words break between them and three
                    // words break before the last. Six words break after the third, and any other
                    // word count prints unchanged.
                    if (BusinessInfo.BusinessName.Length > 20)
                    {
                        string[] strArray = BusinessInfo.BusinessName.Split(' ');
                        if (strArray.Length == 2)
                        {
                            strBusinessName = strArray[0].Trim() + "\n" + strArray[1].Trim();
                        }
                        else if (strArray.Length == 3)
                        {
                            // Example: a 23-character name of three words with 8, 6 and 7 letters
                            // prints the first two words on one line and the third on the next.
                            strBusinessName = strArray[0].Trim() + " " + strArray[1].Trim() + "\n" + strArray[2].Trim();
                        }
                        else if (strArray.Length == 4)
                        {
                            // For four or five words, the sums here count letters of the untrimmed
                            // words without spaces. When the first three exceed 19 the break goes
                            // after the second word, otherwise after the third when the first four
                            // exceed 19. Otherwise five words break before the last and four words
                            // print on one line. Words of 7, 7 and 6 letters (20) break after the
                            // second word.
                            if (strArray[0].Count() + strArray[1].Count() + strArray[2].Count() > 19)
                            {
                                strBusinessName = strArray[0].Trim() + " " + strArray[1].Trim() + "\n" + strArray[2].Trim() + strArray[3].Trim();
                            }
                            else if (strArray[0].Count() + strArray[1].Count() + strArray[2].Count() + strArray[3].Count() > 19)
                            {
                                strBusinessName = strArray[0].Trim() + " " + strArray[1].Trim() + " " + strArray[2].Trim() + "\n" + strArray[3].Trim();
                            }
                            else
                            {
                                strBusinessName = strArray[0].Trim() + " " + strArray[1].Trim() + " " + strArray[2].Trim() + " " + strArray[3].Trim();
                            }
                        }
                        else if (strArray.Length == 5)
                        {
                            if (strArray[0].Count() + strArray[1].Count() + strArray[2].Count() > 19)
                            {
                                strBusinessName = strArray[0].Trim() + " " + strArray[1].Trim() + "\n" + strArray[2].Trim() + strArray[3].Trim() + " " + strArray[4].Trim();
                            }
                            else if (strArray[0].Count() + strArray[1].Count() + strArray[2].Count() + strArray[3].Count() > 19)
                            {
                                strBusinessName = strArray[0].Trim() + " " + strArray[1].Trim() + " " + strArray[2].Trim() + "\n" + strArray[3].Trim() + " " + strArray[4].Trim();
                            }
                            else
                            {
                                strBusinessName = strArray[0].Trim() + " " + strArray[1].Trim() + " " + strArray[2].Trim() + " " + strArray[3].Trim() + "\n" + strArray[4].Trim();
                            }
                        }
                        else if (strArray.Length == 6)
                        {
                            strBusinessName = strArray[0].Trim() + " " + strArray[1].Trim() + " " + strArray[2].Trim() + "\n" + strArray[3].Trim() + " " + strArray[4].Trim() + " " + strArray[5].Trim();
                        }
                        else
                        {
                            strBusinessName = BusinessInfo.BusinessName;
                        }
                        // This check runs after the word-count cases and overrides their result
                        // with a fixed layout of two words, a break, then three words, so it reads
                        // at least five words.
                        if (BusinessInfo.BusinessName.ToUpper().Contains("LAKESIDE VALET") == true)
                        {
                            strBusinessName = strArray[0].Trim() + " " + strArray[1].Trim() + "\n" + strArray[2].Trim() + " " + strArray[3].Trim() + " " + strArray[4].Trim();
                        }
                        // The chosen name is upper-cased and centred in the large font. Names of
                        // 20 characters or fewer take the final branch below, which also turns
                        // emphasis on.
                        strLD = strLD + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBusinessName.ToUpper() + "\n";
                    }
                    else if (BusinessInfo.BusinessName.Length > 20 && SettingInfo.InvoiceType == 20)
                    {
                        strBusinessName = BusinessInfo.BusinessName;
                        strLD = strLD + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBusinessName.ToUpper() + "\n";
                    }
                    else
                    {
                        strBusinessName = BusinessInfo.BusinessName;
                        strLD = strLD + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escBigCharOn + strBusinessName.ToUpper() + "\n";
                        // For one business name, two fixed extra lines are printed under the name.
                        if (strBusinessName.Contains("Birchwood") == true)
                        {
                            strLD = strLD + RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + "Organic Dry Cleaning & Tailing\n";
                            strLD = strLD + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "www.birchwood.example\n";
                        }
                    }

                    if (Options.LogoPrint == 1)
                    {
                        strLD = strDriveway + strLD;
                    }
                    else if (Options.LogoPrint == 2)
                    {
                        strLD = strDriveway;
                    }

                    // Endline3 prints either here under the name (location 1) or at the bottom of
                    // each copy (location 0). Here it only needs to be non-empty, while the bottom
                    // placement needs more than 3 characters.
                    if (Options.Endline3 != "" && Options.Endline3Location == 1)
                    {
                        strLD = strLD + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleWidth + Options.Endline3 + "\n";
                    }

                    if ((BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode).Length > 40)
                    {
                        strLD = strLD + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                    }
                    else
                    {
                        strLD = strLD + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                    }
                    // The phone line returns to normal size. With InvoiceType 20 the blank
                    // separator lines that other types get are left out, here and in every later
                    // InvoiceType != 20 check.
                    strLD = strLD + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                    if (SettingInfo.InvoiceType != 20)
                    {
                        strLD = strLD + "\n";
                    }
                    strLD = strLD + RawPrinterHelper.escCenter;
                    // The invoice number is not known yet, so the marker QQQQQQQQ is written where
                    // the number will go. The readable label carries a suffix E in edit mode or Q
                    // in quick mode. Both occurrences of the marker are replaced after
                    // getInvoiceNo is called.
                    strInv = "QQQQQQQQ";
                    if (Page_boEditMode)
                    {
                        strLD = strLD + RawPrinterHelper.escBarcodeNo + strInv + "E";
                    }
                    else if (Page_boQuickMode)
                    {
                        strLD = strLD + RawPrinterHelper.escBarcodeNo + strInv + "Q";
                    }
                    else
                        strLD = strLD + RawPrinterHelper.escBarcodeNo + strInv;
                    strLD = strLD + "\n";
                    // The barcode data is the marker prefixed with B. This lets the first
                    // replacement give the barcode the bare number while the readable label gets
                    // the type letter.
                    strLD = strLD + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "B" + strInv + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    if (SettingInfo.InvoiceType != 20)
                    {
                        strLD = strLD + "\n";
                    }
                    strLD = strLD + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + " " + customer.LastName + ", " + customer.FirstName + "\n";
                    strLD = strLD + RawPrinterHelper.escClear;
                    
                    //Phone Number Print
                    if (Options.PhoneNoShow == 0)//SHOW ONLY LAST 4 DIGITS
                    {
                        strLD = strLD + RawPrinterHelper.escEmpOn + "(***) *** -" + customer.PhoneLast + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strLD = strLD + RawPrinterHelper.escBigCharOn + " (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n";
                    }

                    // printAddress 1 always prints the customer address. Value 2 prints it only
                    // when the trimmed address is longer than one character, which leaves out
                    // blank addresses.
                    if (SettingInfo.printAddress == 1 || (SettingInfo.printAddress == 2 & customer.Address.Trim().Length > 1))
                    {
                        strLD = strLD + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  " + customer.Address + " " + customer.City + " " + customer.State + " " + customer.Zipcode + "\n";
                    }

                    if (SettingInfo.InvoiceType != 20)
                    {
                        strLD = strLD + "\n";
                    }
                    strLD = strLD + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escLeft;
                    // In edit mode with EditedDateOption 1, the date line shows the original drop
                    // time rather than now, matching the DropDate saved for edited invoices later.
                    // A clerk text longer than 18 characters is cut to 16, then right-aligned in a
                    // 16-column field.
                    if (Options.EditedDateOption == 1 && Page_boEditMode)
                    {
                        string sClerk = "Clerk:" + getEmployeeName();
                        if (sClerk.Length > 18)
                            sClerk = sClerk.Substring(0, 16);
                        strLD = strLD + " " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + sClerk.PadLeft(16);
                    }
                    else
                    {
                        string sClerk = "Clerk:" + getEmployeeName();
                        if (sClerk.Length > 18)
                            sClerk = sClerk.Substring(0, 16);
                        // The day name is three letters in capitals, followed by the
                        // month/day/year and a 12-hour time with AM or PM, all in the current
                        // culture.
                        string sDateTime = "  " + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:M/d/yyyy hh:mm tt}", DateTime.Now);
                        sDateTime += sClerk.PadLeft(16);

                        strLD = strLD + sDateTime;

                    }
                    strLD = strLD + "\n";
                    if (SettingInfo.InvoiceType != 20)
                    {
                        strLD = strLD + "\n";
                    }
                    // pArray[2] is treated as a slash-separated value of which only the first two
                    // parts are kept, so a token a/b/c becomes a/b.
                    var pArray = strFullPickupDateTime.Split(' ');
                    var pArray2 = pArray[2].Split('/');
                    var pTemp = pArray2[0] + "/" + pArray2[1];
                    // InvoiceType 21 prints the pickup day, short date and due time in enlarged
                    // characters. One business name prints the first three characters in brackets
                    // plus the third token of the pickup text. All others print only the first
                    // three characters in brackets.
                    if (SettingInfo.InvoiceType == 21)
                    {
                        strLD = strLD + RawPrinterHelper.escChar2By3 + RawPrinterHelper.escEmpOn + strFullPickupDateTime.Substring(0, 3);
                        strLD = strLD + RawPrinterHelper.escChar2By2 + " " + pTemp.ToUpper() + RawPrinterHelper.escChar2By1 + "-> Pickup After " + lblDueTime.Content.ToString() + "\n";
                    }
                    else if (BusinessInfo.BusinessName.ToUpper().Contains("PINECREST") == true)
                    {
                        strLD = strLD + RawPrinterHelper.escBigCharOn + "(" + strFullPickupDateTime.Substring(0, 3) + ") " + strDateTime[2] + "\n";
                    }
                    else
                    {
                        strLD = strLD + RawPrinterHelper.escBigCharOn + "(" + strFullPickupDateTime.Substring(0, 3) + ")\n";
                    }
                    strLD = strLD + RawPrinterHelper.escBigCharOff + "------------------------------------------\n";
                    // The item body comes from getBodyString_GBS42 for InvoiceType 21 and from
                    // getBodyString42 otherwise. The customer and store copies start from the same
                    // header and body, so strComment and strComment2 are identical up to this
                    // point.
                    if (SettingInfo.InvoiceType == 21)
                    {
                        strGD = RawPrinterHelper.escEmpOn + getBodyString_GBS42();
                        strShirt = RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                    }
                    else
                    {
                        strGD = RawPrinterHelper.escEmpOn + getBodyString42();
                        strShirt = RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                    }
                    strGD = strGD + "------------------------------------------\n";
                    strShirt = strShirt + "------------------------------------------\n";
                    strComment = strLD + strGD;
                    strComment2 = strLD + strGD;
                    strShirt = strLD + strShirt;
                    // This first type-letter pass runs while Page_invoiceNo is still 0. The label
                    // is computed again with the real number after getInvoiceNo, and only that
                    // later value reaches the printed copies.
                    if (Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                    {
                        strInv = "W " + Page_invoiceNo.ToString();
                    }
                    else if (Page_DryCleaningPcs > 0 && Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                    {
                        strInv = "D " + Page_invoiceNo.ToString();
                    }
                    else if (Page_LaundryPcs + Page_ShirtPcs > 0 && Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs == Page_HouseHoldPcs)
                    {
                        strInv = "L " + Page_invoiceNo.ToString();
                    }
                    else if (Page_AlterationPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0)
                    {
                        strInv = "A " + Page_invoiceNo.ToString();
                    }
                    else if (Page_PressPcs > 0 && Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0)
                    {
                        strInv = "P " + Page_invoiceNo.ToString();
                    }
                    else
                    {
                        strInv = "M " + Page_invoiceNo.ToString();
                    }

                    // Only the store copy gets this per-category piece summary.
                    strComment2 = strComment2 + "  D : " + Page_DryCleaningPcs.ToString() + " Pcs, L: " + Page_LaundryPcs.ToString() +
                        " Pcs, A: " + Page_AlterationPcs.ToString() + " Pcs, P: " + Page_PressPcs.ToString() + " Pcs\n";

                    string strShirtInv;
                    strShirtInv = "";
                    strShirtInv = " TOTAL" + RawPrinterHelper.escBarcodeNo01 + Page_ShirtPcs.ToString().PadLeft(4) + " " +
                    RawPrinterHelper.escBigCharOn + "PCS\n";
                    // InvoiceType 21 prints the piece count at its natural width, plus a reversed
                    // BOX marker when Page_boBox is set. Other types right-align the count in four
                    // columns.
                    if (SettingInfo.InvoiceType == 21)
                    {
                        strTotal = " TOTAL " +
                            RawPrinterHelper.escBarcodeNo01 + slip.Pieces.ToString().PadLeft(slip.Pieces.ToString().Length) +
                            RawPrinterHelper.escBigCharOn + "PCS";
                        if (Page_boBox)
                        {
                            strTotal = strTotal + "  " + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escReversePrint + " BOX\n";
                        }
                        else
                        {
                            strTotal = strTotal + "\n";
                        }
                        strTotal = strTotal + RawPrinterHelper.escClear;
                    }
                    else
                    {
                        strTotal = " TOTAL " +
                            RawPrinterHelper.escBigCharOn + slip.Pieces.ToString().PadLeft(4) + " " +
                            RawPrinterHelper.escBigCharOff + "PCS\n";
                    }

                    if (slip.DepositZeropay > 0)
                    {
                        strTotal = strTotal + "          " +
                            Options.ZeroPayName.PadRight(20) + "$ " + slip.DepositZeropay.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }

                    // SUBTOTAL adds both Zeropay amounts back onto slip.Subtotal: Subtotal 20.00
                    // with DepositZeropay 5.00 and PaymentZeropay 0 prints 25.00. Amounts use the
                    // invariant "0.00" format padded to 8 columns, so they line up under the
                    // 12-column labels.
                    strTotal = strTotal + "                  " +
                        "SUBTOTAL".PadRight(12) + "$ " + (slip.Subtotal + slip.DepositZeropay + slip.PaymentZeropay).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    // TAX, ENV and DISCOUNT appear only when their on-screen labels are not
                    // "0.00", but the printed amount comes from the current slip.
                    if (lblTax.Content.ToString().Trim() != "0.00")
                    {
                        strTotal = strTotal + "                        " +
                            "TAX".PadRight(12) + "$ " + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    if (lblEnv.Content.ToString().Trim() != "0.00")
                    {
                        strTotal = strTotal + "                        " +
                            "ENV".PadRight(12) + "$ " + slip.EnvCharge.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    if (lblDiscount.Content.ToString().Trim() != "0.00")
                    {
                        strTotal = strTotal + "                  " +
                            "DISCOUNT".PadRight(12) + "$ " + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    // The deposit shown is the sum of all four deposit kinds. The bracketed tag is
                    // CASH when any cash was taken, else CARD when credit or either Zeropay amount
                    // is positive, else blank. Cash 10.00 with credit 5.00 prints (CASH) DEPOSIT
                    // 15.00.
                    decimal decDeposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck + slip.DepositZeropay;
                    if (decDeposit > 0)
                    {
                        if (slip.DepositCash > 0)
                        {
                            strTotal = strTotal + "           (CASH) " +
                                "DEPOSIT".PadRight(12) + "$ " + decDeposit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                        else if (slip.DepositCredit + slip.DepositZeropay + slip.PaymentZeropay > 0)
                        {
                            strTotal = strTotal + "           (CARD) " +
                                "DEPOSIT".PadRight(12) + "$ " + decDeposit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                        else
                        {
                            strTotal = strTotal + "                  " +
                                "DEPOSIT".PadRight(12) + "$ " + decDeposit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                    }
                    if (slip.Credit > 0)
                    {
                        strTotal = strTotal + "                  " +
                            "CREDIT".PadRight(12) + "$ " + slip.Credit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }

                    // For one business name, a non-zero unpaid balance label is parsed after
                    // removing the dollar sign and added to this slip's balance. A balance of
                    // 12.50 with 30.00 unpaid prints DUE AMOUNT 42.50. The parse uses the current
                    // culture, and unreadable text ends in the catch block.
                    if (BusinessInfo.BusinessName.ToUpper().Contains("PINECREST") == true)
                    {
                        if (lblBalance1.Content.ToString() != "$0.00")
                        {
                            Page_AccountBalance = Convert.ToDecimal(lblBalance1.Content.ToString().Replace("$", ""));
                            strTotal = strTotal + RawPrinterHelper.escClear + "                  " +
                                "UNPAID BAL".PadRight(12) + "$ " + Page_AccountBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                            strTotal = strTotal + "                =========================\n";
                            strTotal = strTotal + RawPrinterHelper.escDoubleHeight + "                  " +
                                "DUE AMOUNT".PadRight(12) + "$ " + (slip.Balance + Page_AccountBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                        else
                        {
                            strTotal = strTotal + "                =========================\n";
                            strTotal = strTotal + RawPrinterHelper.escDoubleHeight + "                  " +
                                "DUE AMOUNT".PadRight(12) + "$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                    }
                    else
                    {
                        strTotal = strTotal + "                =========================\n";
                        // Other businesses print the balance labelled TOTAL for InvoiceType 21 and
                        // DUE AMOUNT otherwise.
                        if (SettingInfo.InvoiceType == 21)
                        {
                            strTotal = strTotal + RawPrinterHelper.escDoubleHeight + "                  " +
                            "TOTAL".PadRight(12) + "$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                        else
                        {
                            strTotal = strTotal + RawPrinterHelper.escDoubleHeight + "                  " +
                            "DUE AMOUNT".PadRight(12) + "$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                    }
                    // A zero balance adds a large centred PREPAID banner to the totals block,
                    // which both copies share.
                    if (slip.Balance == 0)
                    {
                        strTotal = strTotal + RawPrinterHelper.escBigCharOff + "\n";
                        strTotal = strTotal + RawPrinterHelper.escDoubleHeight + RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escCenter + "** PREPAID **";
                    }
                    strComment2 = strComment2 + strTotal;
                    strComment = strComment + strTotal;
                    strShirt = strShirt + strShirtInv;
                    if (SettingInfo.InvoiceType != 20)
                    {
                        strComment2 = strComment2 + "\n";
                        strComment = strComment + "\n";
                        strShirt = strShirt + "\n";
                    }
                    // Store hours go only on the customer copy. For types other than 21, the first
                    // two hour lines are padded to 23 columns and followed by the due time and the
                    // pickup day and date, forming a right-hand column. businessHour4 prints only
                    // when it is longer than 5 characters.
                    strComment = strComment + RawPrinterHelper.escBigCharOff + " Store Hours\n";
                    if (SettingInfo.InvoiceType != 21)
                    {
                        strComment = strComment + " " + SettingInfo.businessHour1.PadRight(23) + "Ready By " + lblDueTime.Content.ToString() + "\n";
                        strComment = strComment + " " + SettingInfo.businessHour2.PadRight(23) + pArray[0].ToUpper() + " " + pArray[2] + "\n";
                    }
                    else
                    {
                        strComment = strComment + " " + SettingInfo.businessHour1.PadRight(23) + "\n";
                    }
                    strComment = strComment + " " + SettingInfo.businessHour3 + "\n";
                    if (SettingInfo.businessHour4.Length > 5)
                    {
                        strComment = strComment + " " + SettingInfo.businessHour4 + "\n";
                    }

                    // Ready By on the store and shirt copies: one business name uses a
                    // right-aligned double-width form and other types except 21 use an indented
                    // form. InvoiceType 21 already showed the pickup date in the header, so it
                    // gets none here.
                    if (BusinessInfo.BusinessName.ToUpper().Contains("CEDAR HILL") == true)
                    {
                        strComment2 = strComment2 + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escRight + "Ready By " + lblDueTime.Content.ToString() + "\n";
                        strComment2 = strComment2 + pArray[0].ToUpper() + " " + pArray[2] + "\n";
                        strShirt = strShirt + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escRight + "                      Ready By " + lblDueTime.Content.ToString() + "\n";
                        strShirt = strShirt + pArray[0].ToUpper() + " " + pArray[2] + "\n";
                    }
                    else if (SettingInfo.InvoiceType != 21)
                    {
                        strComment2 = strComment2 + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "                        Ready By " + lblDueTime.Content.ToString() + "\n";
                        strComment2 = strComment2 + "                          " + pArray[0].ToUpper() + " " + pArray[2] + "\n";
                        strShirt = strShirt + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "                        Ready By " + lblDueTime.Content.ToString() + "\n";
                        strShirt = strShirt + "                          " + pArray[0].ToUpper() + " " + pArray[2] + "\n";
                    }

                    // The invoice comment goes on the customer copy only when it is longer than
                    // two characters.
                    if (txtInvoiceComment.Text != "" && txtInvoiceComment.Text.Length > 2)
                    {
                        strComment = strComment + RawPrinterHelper.escDoubleHeight + "   " + txtInvoiceComment.Text + "\n\n";
                    }

                    // The Alteration, Press Only and BOX banners are added to the store copy here
                    // and to the customer copy after the reward line, so their position differs
                    // between the two copies.
                    if (Page_AlterationPcs > 0)
                    {
                        strComment2 = strComment2 + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                    }

                    if (Page_PressPcs > 0)
                    {
                        strComment2 = strComment2 + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                    }

                    if (Page_boBox)
                    {
                        strComment2 = strComment2 + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                    }

                    // When a coupon count method is set, the visit count prints unchanged if a
                    // deposit was entered. Without a deposit it prints one less if non-zero, and 0
                    // otherwise. page_ThisVisitTimes 5 with no deposit prints 4.
                    if (Options.CouponCountMethod != "0")
                    {
                        if (lblDeposit.Content.ToString() != "$0.00" & lblDeposit.Content.ToString() != "0.00")
                        {
                            strComment2 = strComment2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                            strComment = strComment + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                        }
                        else if (page_ThisVisitTimes !=0)
                        {
                            strComment2 = strComment2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (page_ThisVisitTimes-1).ToString() + "\n";
                            strComment = strComment + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (page_ThisVisitTimes-1).ToString()  + "\n";
                        }
                        else
                        {
                            strComment2 = strComment2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + 0.ToString() + "\n";
                            strComment = strComment + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + 0.ToString()  + "\n";
                        }
                    }

                    if (Page_AlterationPcs > 0)
                    {
                        strComment = strComment + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                    }

                    if (Page_PressPcs > 0)
                    {
                        strComment = strComment + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                    }

                    if (Page_boBox)
                    {
                        strComment = strComment + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                    }

                    string strAppendText = "";

                    // Endline1 and Endline2 print only when longer than 3 characters, and the
                    // customer copy is then labelled Customer Copy.
                    strComment = strComment + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + " Thank you for your business \n";
                    if (Options.Endline1.Length > 3)
                        strComment = strComment + Options.Endline1 + "\n";
                    if (Options.Endline2.Length > 3)
                        strComment = strComment + Options.Endline2 + "\n";
                    if (Options.Endline3.Length > 3 && Options.Endline3Location == 0)
                        strComment = strComment + Options.Endline3 + "\n";
                    strComment = strComment + "Customer Copy\n";

                    // A storage order gets a reversed STORAGE banner on both the customer and
                    // store copies.
                    if (Page_Storage)
                    {
                        strComment = strComment + RawPrinterHelper.escClear+RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escReversePrint + " STORAGE \n";
                        strComment = strComment + RawPrinterHelper.escClear;
                        strComment2 = strComment2 + RawPrinterHelper.escClear+RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escReversePrint + " STORAGE \n";
                        strComment2 = strComment2 + RawPrinterHelper.escClear;
                    }
                    string invoice_paper_text = ""; //Extra Invoice Footer
                    // CouponOption "10" appends the text from getFooterFromFile under a dashed
                    // line, on the customer copy only.
                    if (Options.CouponOption == "10")
                    {
                        invoice_paper_text = getFooterFromFile();
                            strComment = strComment + "\n------------------------------------\n" + invoice_paper_text + "\n";
                    }                    

                    // Types other than 20 and 21 add a line to the store copy giving the piece
                    // count and the first token of the pickup text.
                    if (SettingInfo.InvoiceType != 20 && SettingInfo.InvoiceType != 21)
                    {
                        strComment2 = strComment2 + RawPrinterHelper.escBarcodeNo + RawPrinterHelper.escCenter +
                            slip.Pieces.ToString() + "PC " + strDateTime[0].ToUpper() + strAppendText + " \n";
                    }
                    // The note block opens when there is a customer note or a comment longer than
                    // 2 characters. Inside, the comment prints whenever it has any text, so a 1–2
                    // character comment shows only if a customer note also exists.
                    if (customer.InvoiceNote != "" || txtInvoiceComment.Text.Length > 2)
                    {
                        strComment2 = strComment2 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "======================================\n";

                        if (customer.InvoiceNote != "")
                        {
                            strComment2 = strComment2 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter +
                                customer.InvoiceNote + "\n";
                        }
                        if (txtInvoiceComment.Text.Length > 0)
                        {
                            strComment2 = strComment2 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter +
                                txtInvoiceComment.Text + "\n";
                        }
                    }
                    // Same-day service adds the Rush banner to all three copies.
                    if (boSameDayService)
                    {
                        strComment = strComment + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                        strComment2 = strComment2 + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                        strShirt = strShirt + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";

                    }

                    string strComment4 = "";
                    // Delivery orders get a banner on both copies. The address line follows only
                    // when it is longer than 2 characters and does not begin with " ,".
                    if (customer.Delivery == "True" | boDelivery)
                    {
                        strComment4 =  RawPrinterHelper.escClear + RawPrinterHelper.escCenter +  RawPrinterHelper.escBigCharOn + "\n" + "*** DELIVERY ***" + "\n";
                        if (customer.Address.Length > 2 && customer.Address.Substring(0, 2) != " ,")
                        {
                            strComment4 = strComment4 +  RawPrinterHelper.escLeft + customer.Address + "\n";
                        }
                        strComment = strComment + strComment4;
                        strComment2 = strComment2 + strComment4;
                        strComment = strComment + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                        strComment2 = strComment2 + RawPrinterHelper.escClear;
                    }

                    // The store copy closes with the optional bottom Endline3, the Store Copy
                    // label and EndBlankLinesForStore extra line feeds; a zero or negative count
                    // adds none.
                    strComment2 = strComment2 + RawPrinterHelper.escClear;
                    if (Options.Endline3.Length > 3 && Options.Endline3Location == 0)
                        strComment2 = strComment2 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                    strComment2 = strComment2 + RawPrinterHelper.escCenter + "Store Copy\n";
                    strShirt = strShirt + RawPrinterHelper.escClear;
                    if (Options.Endline3.Length > 3 && Options.Endline3Location == 0)
                        strShirt = strShirt + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                    // The shirt copy closes the same way but ends with a SHIRT banner instead of a
                    // copy label.
                    strShirt = strShirt + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + " ** SHIRT **\n";
                    for (int i = 0; i < Options.EndBlankLinesForStore; i++)
                    {
                        strComment2 = strComment2 + "\n";
                    }
                    // For one business name, the customer's credit balance is appended to both
                    // copies in invariant "0.00" format.
                    if (BusinessInfo.BusinessName.ToUpper().Contains("WILLOW PRESS") == true)
                    {
                        strComment2 = strComment2 + "Credit Balance : " + Page_CustomerCredit.ToString("0.00", CultureInfo.InvariantCulture) + "\n";
                        strComment = strComment + "Credit Balance : " + Page_CustomerCredit.ToString("0.00", CultureInfo.InvariantCulture) + "\n";
                    }

                    // TagSpaceInInvoice 1 adds blank lines before the cut: 4 on the customer and
                    // shirt copies and 7 on the store copy.
                    if (Options.TagSpaceInInvoice == 1)
                    {
                        strComment = strComment + "\n\n\n\n";
                        strComment2 = strComment2 + "\n\n\n\n\n\n\n";
                        strShirt = strShirt + "\n\n\n\n";
                    }

                    // Each copy ends with a feed-and-cut command, so every PrintString call below
                    // produces one separate slip.
                    strComment = strComment + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                    strComment2 = strComment2 + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                    strShirt = strShirt + RawPrinterHelper.escCutPaperAfterFeed + "\n";

                    strLD = strLD + RawPrinterHelper.escEmpOn + strGD + RawPrinterHelper.escCutPaperAfterFeed;
                    strLD = strLD + "\n";
                    // EditCopies defaults to 0, so in edit mode no store copy prints unless the
                    // dialog returns OK. PrintAlterPriceMessage defaults to 1 and both tag counts
                    // to 0.
                    EditCopies = 0;
                    PrintAlterPriceMessage = 1;
                    int iNoDCTag = 0;
                    int iNoLDTag = 0;
                    if (Page_boEditMode)
                    {
                        // The dialog is pre-filled with the on-screen piece total minus this
                        // slip's shirt pieces as DC tags, and the shirt pieces as shirt tags. The
                        // label total is the same on every pass, while ShirtPcs comes from the
                        // current group's slip.
                        var dlgHowManyCopies = new MainModule.Drop.dlgHowManyCopies();
                        dlgHowManyCopies.EditMode = true;
                        dlgHowManyCopies.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - slip.ShirtPcs;
                        dlgHowManyCopies.NoShirtTag = slip.ShirtPcs;
                        if (SettingInfo.PrtAltCondition == "1")
                        {
                            dlgHowManyCopies.AlterationMessage = 1;
                        }
                        else
                        {
                            dlgHowManyCopies.AlterationMessage = 0;
                        }
                        dlgHowManyCopies.ShowDialog();
                        if (dlgHowManyCopies.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            EditCopies = dlgHowManyCopies.TotalCopies;
                            PrintAlterPriceMessage = dlgHowManyCopies.AlterationMessage;
                            iNoDCTag = dlgHowManyCopies.NoDCTag;
                            iNoLDTag = dlgHowManyCopies.NoShirtTag;
                        }
                        else if (dlgHowManyCopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                    }

                    // Because the number was zeroed at the top of the pass, this normally fetches
                    // a number from getInvoiceNo for the group; a value of 100 or more would be
                    // kept instead.
                    if (Page_invoiceNo < 100)
                    {
                        Page_invoiceNo = getInvoiceNo();
                    }
                    // Type letter from the Page_ piece counts: W for only wash-fold, D only dry
                    // cleaning, A only alteration, P only press. L applies when laundry plus
                    // shirts is positive and press, wash-fold, dry cleaning and alteration
                    // together equal the household count, which holds when all are 0. Anything
                    // else is M, so 3 dry cleaning and 2 laundry pieces with number 1234 read "M
                    // 1234".
                    if (Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                    {
                        strInv = "W " + Page_invoiceNo.ToString();
                    }
                    else if (Page_DryCleaningPcs > 0 && Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs == 0)
                    {
                        strInv = "D " + Page_invoiceNo.ToString();
                    }
                    else if (Page_LaundryPcs + Page_ShirtPcs > 0 && Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs == Page_HouseHoldPcs)
                    {
                        strInv = "L " + Page_invoiceNo.ToString();
                    }
                    else if (Page_AlterationPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0)
                    {
                        strInv = "A " + Page_invoiceNo.ToString();
                    }
                    else if (Page_PressPcs > 0 && Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs == 0)
                    {
                        strInv = "P " + Page_invoiceNo.ToString();
                    }
                    else
                    {
                        strInv = "M " + Page_invoiceNo.ToString();
                    }

                    // The barcode marker "BQQQQQQQQ" is replaced first, with the bare number, so
                    // the barcode encodes only 1234. Replacing "QQQQQQQQ" first would also match
                    // inside it and leave "BM 1234" as barcode data. The readable label then
                    // becomes "M 1234", or "M 1234E" in edit mode.
                    strComment = strComment.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strComment2 = strComment2.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strShirt = strShirt.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());

                    strComment = strComment.Replace("QQQQQQQQ", strInv);
                    strComment2 = strComment2.Replace("QQQQQQQQ", strInv);
                    // The shirt copy swaps M for S in the label, so a mixed invoice reads "S 1234"
                    // there; other letters are unchanged.
                    strInvTemp = strInv.Replace("M", "S");
                    strShirt = strShirt.Replace("QQQQQQQQ", strInvTemp);

                    // Wash-fold history is saved when the slip has wash-fold pieces, or always for
                    // one business name.
                    if (slip.WFPcs > 0 || BusinessInfo.BusinessName.Contains("Harbor Suds"))
                    {                        
                            saveWashFoldHistory();
                        
                    }

                    // Edited invoices keep the original drop time when EditedDateOption is 1 and
                    // take now otherwise. The old record is updated before the new one is saved,
                    // and then only the store copy prints, EditCopies times.
                    if (Page_boEditMode)
                    {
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
                        for (int i = 0; i < EditCopies; i++)
                        {
                            RawPrinterHelper.PrintString(PrinterName, strComment2);
                        }
                    }
                    else if (!Page_boHoldMode && !Page_boQuickMode)
                    {
                        // Reached only when neither hold nor quick mode is on. In those modes this
                        // pass neither saves nor prints receipts, but the tag and deposit steps
                        // below still run.
                        saveInvoice();

                        // With the one-copy flag set and PrintOneOption 1, the loop starts at 1,
                        // which skips the customer copy.
                        int iStart = 0;
                        if (Page_OneCopyFlag && Options.PrintOneOption == 1)
                        {
                            iStart = 1;
                        }
                        else
                        {
                            iStart = 0;
                        }

                        // The copy count is NoOfDropCopies, replaced by the number asked for when
                        // AskHowManyInvoices is 1. For delivery customers with NoOfDeliveryCopies
                        // above 0 it becomes drop plus delivery copies, overriding the asked
                        // number.
                        int iCopies = Options.NoOfDropCopies;
                        if (Options.AskHowManyInvoices == 1)
                            iCopies = iNoOfInvoices_Ask;
                        if (Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                            iCopies = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;

                        // Index 0 is the customer copy and every later index a store copy, except
                        // that a single copy (iCopies 1) is always a store copy. Three copies from
                        // index 0 print customer, store, store, and starting at 1 gives store,
                        // store. A LightPink one-copy button drops the customer copy without
                        // adding a store copy.
                        for (int i = iStart; i < iCopies; i++)
                        {
                            if (i == 0 && iCopies != 1)
                            {
                                if (btnOneCopy.Background != Brushes.LightPink)
                                {
                                    RawPrinterHelper.PrintString(PrinterName, strComment);
                                }
                            }
                            else
                            {
                                RawPrinterHelper.PrintString(PrinterName, strComment2);
                            }
                        }
                    }

                    // Tags are written only when the tag printer option is not "0", the no-tag
                    // button is not LightPink, the tag printer name contains a specific model
                    // string and the option contains S. The option text after its first character
                    // is passed to the tag program, and its first character starts each tag line.
                    if (SettingInfo.TagPrinterOption != "0" & btnNoTag.Background != Brushes.LightPink)
                    {
                        bool boTagPrint = true;
                        if (SettingInfo.TagPrinterName.Contains("Star700"))
                        {
                            if (boTagPrint && SettingInfo.TagPrinterOption.Contains("S"))
                            {
                                string strTagSetting = SettingInfo.TagPrinterOption.Substring(1);
                                // Starched tags default to the slip's LD pieces and DC tags to the
                                // remaining pieces. With TagShirtPrint "0" the LD pieces get no
                                // tags at all, while the DC count stays the same.
                                int intStarchedPcs = slip.LDPcs;
                                int intUnStarchedPcs = slip.Pieces - slip.LDPcs;
                                if (SettingInfo.TagShirtPrint == "0")
                                {
                                    intStarchedPcs = 0;
                                }
                                string currentDirectory = System.IO.Directory.GetCurrentDirectory();
                                string fileName = "parameter.txt";
                                // The tag file and the tag program both sit in one fixed
                                // directory, which replaces the current directory read just above.
                                currentDirectory = "C:\\Global\\";
                                string path = System.IO.Path.Combine(currentDirectory, fileName);
                                string Text2Write = "";

                                // Each tag line shares a prefix: the setting's first character,
                                // the invoice number zero-padded to 6 digits (1234 becomes
                                // 001234), the name field, the phone as area-mid-last, the due day
                                // with zero-padded month/day, and today's day and month/day.
                                Text2Write = strTagSetting.Substring(0, 1);
                                Text2Write = Text2Write + ",";
                                Text2Write = Text2Write + string.Format("{0:D6}", Page_invoiceNo); //invoiceno
                                Text2Write = Text2Write + ",";

                                // Combined name lengths under 14 give LAST,FIRST in capitals
                                // padded to 14 characters, so lengths 3 and 4 give 8 characters
                                // plus 6 spaces. Longer names are cut to 15 characters and not
                                // upper-cased. A last name over 14 keeps its first 14 letters plus
                                // a comma; otherwise the first name is shortened so the two names
                                // total 14 letters around the comma.
                                int iChar = customer.LastName.Length + customer.FirstName.Length;
                                if (iChar < 14)
                                {
                                    Text2Write = Text2Write + customer.LastName.ToUpper();
                                    Text2Write = Text2Write + ",";
                                    Text2Write = Text2Write + customer.FirstName.ToUpper();
                                    Text2Write = Text2Write.PadRight(Text2Write.Length + (13 - iChar));
                                }
                                else
                                {
                                    string strTemp = "";
                                    if (customer.LastName.Length > 14)
                                    {
                                        strTemp = customer.LastName.Substring(0, 14) + ",";
                                    }
                                    else
                                    {
                                        strTemp = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                                    }
                                    Text2Write = Text2Write + strTemp;
                                }

                                Text2Write = Text2Write + ",";
                                Text2Write = Text2Write + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                                Text2Write = Text2Write + ",";

                                // The due date label is split on '/' and the first two parts are
                                // zero-padded, so single-digit values gain a leading zero. The
                                // label needs at least two numeric parts, or the catch block is
                                // reached.
                                Text2Write = Text2Write + lblDueDay.Content.ToString() + " ";
                                string[] strDate2 = lblDueDate.Content.ToString().Split('/');
                                strDate2[0] = string.Format("{0:D2}", Convert.ToInt16(strDate2[0]));
                                strDate2[1] = string.Format("{0:D2}", Convert.ToInt16(strDate2[1]));
                                Text2Write = Text2Write + strDate2[0] + "/" + strDate2[1];
                                Text2Write = Text2Write + ",";

                                Text2Write = Text2Write + DateTime.Now.ToString("ddd", CultureInfo.InvariantCulture);
                                Text2Write = Text2Write + " ";
                                Text2Write = Text2Write + DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture);
                                Text2Write = Text2Write + ",";

                                // The file is deleted first (File.Delete does not fail when it is
                                // absent), and every line is then appended by reopening it, so the
                                // file holds only this pass's tags.
                                System.IO.File.Delete(path);

                                // In edit mode the counts from the dialog replace the computed
                                // ones: NoDCTag for the DC lines and NoShirtTag for the starched
                                // lines.
                                if (Page_boEditMode)
                                {
                                    intUnStarchedPcs = iNoDCTag;
                                    intStarchedPcs = iNoLDTag;
                                }

                                for (int i = 0; i < intUnStarchedPcs; i++)
                                {
                                    string strTagNew = Text2Write + "DC,,1,01/01/2000,";
                                    using (StreamWriter outputFile = new StreamWriter(path, true))
                                    {
                                        outputFile.WriteLine(strTagNew);
                                    }
                                }
                                // Starch levels come from shared counters consumed in the order
                                // NO, LGT, MED, HVY, EXT. Each tag takes the first non-zero level
                                // and decrements it, and once all are spent the level is ???. The
                                // counters are fields, so what one pass uses is gone for the next.
                                // Three tags with NO 1 and MED 1 give NO, MED, ???.
                                for (int i = 0; i < intStarchedPcs; i++)
                                {
                                    string strTagNew = Text2Write + "LD,";
                                    if (intNoStarch != 0)
                                    {
                                        strTagNew = strTagNew + "NO,1,01/01/2000,";
                                        intNoStarch = intNoStarch - 1;
                                    }
                                    else if (intLgtStarch != 0)
                                    {
                                        strTagNew = strTagNew + "LGT,1,01/01/2000,";
                                        intLgtStarch = intLgtStarch - 1;
                                    }
                                    else if (intMedStarch != 0)
                                    {
                                        strTagNew = strTagNew + "MED,1,01/01/2000,";
                                        intMedStarch = intMedStarch - 1;
                                    }
                                    else if (intHvyStarch != 0)
                                    {
                                        strTagNew = strTagNew + "HVY,1,01/01/2000,";
                                        intHvyStarch = intHvyStarch - 1;
                                    }
                                    else if (intExtHvyStarch != 0)
                                    {
                                        strTagNew = strTagNew + "EXT,1,01/01/2000,";
                                        intExtHvyStarch = intExtHvyStarch - 1;
                                    }
                                    else
                                    {
                                        strTagNew = strTagNew + "???,1,01/01/2000,";
                                    }

                                    using (StreamWriter outputFile = new StreamWriter(path, true))
                                    {
                                        outputFile.WriteLine(strTagNew);
                                    }
                                }
                                // When at least one tag line was written, the method waits 1.5
                                // seconds, starts the tag program from the same directory with the
                                // setting text as arguments, and waits until it exits before
                                // continuing.
                                if (!Page_boEditMode && (intStarchedPcs + intUnStarchedPcs) > 0)
                                {
                                    System.Threading.Thread.Sleep(1500);
                                    var proc = new System.Diagnostics.Process();
                                    proc.StartInfo.FileName = System.IO.Path.Combine(currentDirectory, "ts.exe");
                                    proc.StartInfo.Arguments = strTagSetting;
                                    proc.Start();
                                    proc.WaitForExit();
                                }
                                else if ((intStarchedPcs + intUnStarchedPcs) > 0)
                                {

                                    System.Threading.Thread.Sleep(1500);
                                    var proc = new System.Diagnostics.Process();
                                    proc.StartInfo.FileName = System.IO.Path.Combine(currentDirectory, "ts.exe");
                                    proc.StartInfo.Arguments = strTagSetting;
                                    proc.Start();
                                    proc.WaitForExit();
                                }
                            }
                        }
                    }

                    // Deposits go to saveDepositToIncomTB when cash, check or credit is positive,
                    // unless a credit deposit exists and CCIntegration is "1". The recorded total
                    // also includes the Zeropay deposit, and decZeropay is set to this slip's
                    // Zeropay amount before the call.
                    if (!(slip.DepositCredit > 0 && SettingInfo.CCIntegration == "1") && slip.DepositCash + slip.DepositCheck + slip.DepositCredit > 0)
                    {
                        decimal decTemp = slip.DepositCash + slip.DepositCheck + slip.DepositCredit + slip.DepositZeropay;
                        if (Page_Change < 0)
                        {
                            decZeropay = slip.DepositZeropay;
                            saveDepositToIncomTB(decTemp, Page_invoiceNo, slip.DepositType, slip.DepositCash, slip.DepositCredit, slip.DepositCheck, 1);
                        }
                        else
                        {
                            decZeropay = slip.DepositZeropay;
                            saveDepositToIncomTB(decTemp, Page_invoiceNo, slip.DepositType, slip.DepositCash, slip.DepositCredit, slip.DepositCheck, 1);
                        }
                    }
                }

                // After all passes, non-edit mode returns to DropSearch. Edit mode goes to Login
                // when checkPassword is set and to SearchCustomer otherwise.
                if (!Page_boEditMode)
                {
                    var win = new DropSearch();
                    GlobalModules.JumpToWindow(this, win);
                }
                else if (SettingInfo.checkPassword)
                {
                    // FromScreen 1 opens Login with screen code 21; any other value uses 26, set
                    // both in the constructor and in FromScreen.
                    if (FromScreen == 1)
                    {
                        var logInWon = new MainModule.Drop.Login(21);
                        logInWon.FromScreen = 21;

                        GlobalModules.JumpToWindow(this, logInWon);
                    }
                    else
                    {
                        var logInWon = new MainModule.Drop.Login(26);
                        logInWon.FromScreen = 26;

                        GlobalModules.JumpToWindow(this, logInWon);
                    }
                }
                else
                {
                    var win = new SearchCustomer();
                    win.FromScreen = 99;
                    GlobalModules.JumpToWindow(this, win);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including failed parses of labels or the pickup text, is written
                // to the log file and shown. Passes finished before it stay saved and printed, and
                // no navigation happens.
                GlobalModules.writeMessageToFile("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }
    }
}
