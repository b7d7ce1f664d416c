/*
 * Splits the current drop-off into item groups, then builds, saves and prints a separate invoice
 * and tag set for each non-empty group. A single method processes any deposit, regroups the items,
 * and then loops over the groups. On each pass it points the shared fields gridItems, slip and
 * slipItems at one group. It builds the receipt texts with raw printer control codes and
 * placeholder invoice numbers, gets an invoice number, swaps it in, saves, and sends copies to the
 * receipt printer and tag records to an external tag program. After the loop it moves to the next
 * screen and records any tendered payment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Forms;

namespace MainModule.Royal.Drop
{
    public partial class DropOffRoyal : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Runs the whole separate-invoice flow in one call. The order is: deposit, regroup, build
        /// each group's receipt text, get the invoice number, save, print, and write tags. Every
        /// step reads and writes fields of the partial class instead of passing values, so the
        /// group being handled is whatever gridItems, slip and slipItems point at. Any exception
        /// inside is caught at the bottom, logged and shown. Work already done for earlier groups
        /// (saves, prints) is not undone.
        /// </summary>
        private void PrintSeperateELDEDEX()
        {
            try
            {
                // The pickup date string is read once and reused for every group. Later code
                // indexes its third space-separated token and its first three characters, so a
                // shorter string throws and ends in the catch block.
                string sDate = getPickupDateElite();

                // A deposit is processed only when the deposit label shows something other than
                // zero in either of its two zero spellings. If processDeposit returns false, the
                // method stops before any regrouping or printing.
                if (lblDeposit.Content.ToString() != "$0.00" && lblDeposit.Content.ToString() != "0.00")
                {
                    if (this.processDeposit() == false) return;
                }

                #region seperate actual item list
                // delete precious one
                gridItemLDs.Clear();
                // All five group grid lists and all five slip item lists are emptied before the
                // regrouping call, so no items from an earlier call remain in any group.
                gridItemHHs.Clear();
                gridItemALs.Clear();
                gridItemWFs.Clear();
                gridItemMains.Clear();

                // delete previous one
                slipItemsLDs.Clear();
                slipItemsHHs.Clear();
                slipItemsALs.Clear();
                slipItemsWFs.Clear();
                slipItemsMains.Clear();

                // Fills the per-group lists that the loop below reads. If the call leaves a group
                // list empty, that group gets no invoice.
                reOrderingItemGroupForSeperateInv();

                #endregion seperate actual item list

                // This check runs after the deposit step and the regrouping. When the total pieces
                // label reads exactly "0", the user is told nothing was selected and no invoice is
                // built.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    Common.dlgOK dlgOK = new Common.dlgOK();
                    dlgOK.StrInformation = "You didn't select any items!";
                    dlgOK.ShowDialog();
                    return;
                }
                checkInvoiceStatus();

                string receiptData = "";
                string bodyData = "";
                string rp_bodyData = "";
                string logo_receiptData1 = "";
                string logo_receiptData2 = "";
                string logo_ln = "";
                string logo_ln2 = "";
                string storeCopyShirtText = "";

                // before generation of invoice, regenerate slip data
                for (int idx = -1; idx < 4; idx++)
                {
                    // The loop index picks the group: -1 main, 0 LD, 1 HH, 2 AL, 3 WF. An empty
                    // group is skipped with continue, so one call can produce anywhere from zero
                    // to five invoices.
                    if (idx == -1)
                    {
                        if (gridItemMains.Count <= 0) continue;
                        gridItems = gridItemMains;
                        // gridItems must point at the group before regenerateSlipObject runs. slip
                        // and slipItems are switched to that group's objects only after it
                        // returns. Everything after this block reads the group only through these
                        // shared fields.
                        regenerateSlipObject(idx);
                        slip = slipMains;
                        slipItems = slipItemsMains;
                    }
                    else if (idx == 0)
                    {
                        if (gridItemLDs.Count <= 0) continue;
                        gridItems = gridItemLDs;
                        regenerateSlipObject(idx);
                        slip = slipLDs;
                        slipItems = slipItemsLDs;
                    }
                    else if (idx == 1)
                    {
                        if (gridItemHHs.Count <= 0) continue;

                        gridItems = gridItemHHs;
                        regenerateSlipObject(idx);
                        slip = slipHHs;
                        slipItems = slipItemsHHs;
                    }
                    else if (idx == 2)
                    {
                        if (gridItemALs.Count <= 0) continue;

                        gridItems = gridItemALs;
                        regenerateSlipObject(idx);
                        slip = slipALs;
                        slipItems = slipItemsALs;
                    }
                    else if (idx == 3)
                    {
                        if (gridItemWFs.Count <= 0) continue;

                        gridItems = gridItemWFs;
                        regenerateSlipObject(idx);
                        slip = slipWFs;
                        slipItems = slipItemsWFs;
                    }

                    // Every text buffer is reset at the start of each group, so header, body or
                    // footer text from the previous group cannot leak into this one.
                    receiptData = "";
                    bodyData = "";
                    rp_bodyData = "";
                    logo_receiptData1 = "";
                    logo_receiptData2 = "";
                    logo_ln = "";
                    logo_ln2 = "";
                    storeCopyShirtText = "";

                    // The invoice number stays 0 while the texts are built. The real number is
                    // fetched only after the copy dialog, and it replaces the placeholders then.
                    Page_invoiceNo = 0;

                    // Builds the logo control sequence from fixed character codes, but only for
                    // LogoPrint values 1 or 2. For any other value, logo_ln stays empty.
                    if ((Common.Options.LogoPrint == 1 || Common.Options.LogoPrint == 2))
                    {
                        logo_ln = logo_ln + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Strings.Chr(29).ToString() + "(L" + Strings.Chr(6).ToString() + Strings.Chr(0).ToString() + Strings.Chr(48).ToString() + Strings.Chr(69).ToString();
                        logo_ln += "G1";
                        logo_ln = logo_ln + Strings.Chr(1).ToString() + Strings.Chr(1).ToString();
                    }

                    string bizName = "";
                    // For a delivery order, the header starts with a large DELIVERY banner only
                    // when the business name contains one particular phrase. Every delivery order
                    // gets the lower delivery block near the footer.
                    if (customer.Delivery == "True" || boDelivery)
                    {
                        if (Common.BusinessInfo.BusinessName.ToUpper().Contains("BRIGHTSIDE GARMENT CARE"))
                        {
                            receiptData = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "\n***** DELIVERY *****" + "\n\n";
                        }
                    }

                    // Business names longer than 24 characters are wrapped onto two lines by
                    // counting words. Three words split 2+1, four split 2+2, five split by length,
                    // six split 3+3. Any other word count prints unchanged. Splitting is on single
                    // spaces, so doubled spaces add empty words and change the count.
                    if (Common.BusinessInfo.BusinessName.Length > 24)
                    {
                        string[] splitBizName = Common.BusinessInfo.BusinessName.Split(' ');
                        if (splitBizName.Length == 3)
                        {
                            bizName = splitBizName[0].Trim() + " " + splitBizName[1].Trim() + "\n" + splitBizName[2].Trim();
                        }
                        else if (splitBizName.Length == 4)
                        {
                            bizName = splitBizName[0].Trim() + " " + splitBizName[1].Trim() + "\n" + splitBizName[2].Trim() + " " + splitBizName[3].Trim();
                        }
                        else if (splitBizName.Length == 5)
                        {
                            // With five words, the first four word lengths are added before
                            // trimming. For example, lengths 5, 5, 8 and 4 give 22, which is over
                            // 21. The break then goes after the third word, putting "w1 w2 w3" on
                            // the first line and "w4 w5" on the second. A sum of 21 or less breaks
                            // after the fourth word.
                            int length = splitBizName[0].Count() + splitBizName[1].Count() + splitBizName[2].Count() + splitBizName[3].Count();
                            if (length > 21)
                            {
                                bizName = splitBizName[0].Trim() + " " + splitBizName[1].Trim() + " " + splitBizName[2].Trim() + "\n" + splitBizName[3].Trim() + " " + splitBizName[4].Trim();
                            }
                            else
                            {
                                bizName = splitBizName[0].Trim() + " " + splitBizName[1].Trim() + " " + splitBizName[2].Trim() + " " + splitBizName[3].Trim() + "\n" + splitBizName[4].Trim();
                            }
                        }
                        else if (splitBizName.Length == 6)
                        {
                            bizName = splitBizName[0].Trim() + " " + splitBizName[1].Trim() + " " + splitBizName[2].Trim() + "\n" + splitBizName[3].Trim() + " " + splitBizName[4].Trim() + " " + splitBizName[5].Trim();
                        }
                        else
                        {
                            // Names longer than 24 characters with a word count other than 3 to 6
                            // keep their full text on one big-character line.
                            bizName = Common.BusinessInfo.BusinessName;
                        }
                        receiptData = receiptData + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + bizName.ToUpper() + "\n";
                    }
                    else if (Common.BusinessInfo.BusinessName.Length > 24 && Common.SettingInfo.InvoiceType == 20) // special width format
                    {
                        bizName = Common.BusinessInfo.BusinessName;
                        receiptData = receiptData + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + bizName.ToUpper() + "\n";

                    }
                    else if (Common.BusinessInfo.BusinessName.ToUpper().Contains("ZX EXAMPLE WASHHOUSE"))
                    {
                        bizName = "ZX EXAMPLE\nWASHHOUSE";
                        receiptData = receiptData + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + bizName.ToUpper() + "\n";
                    }
                    else
                    {
                        bizName = Common.BusinessInfo.BusinessName;
                        receiptData = receiptData + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + bizName.ToUpper() + "\n";
                    }

                    // LogoPrint 1 puts the logo before the header built so far. LogoPrint 2
                    // replaces that header, including the business name and any delivery banner,
                    // with the logo alone.
                    if (Common.Options.LogoPrint == 1)
                    {
                        receiptData = logo_ln + receiptData;
                    }
                    else if (Common.Options.LogoPrint == 2)
                    {
                        receiptData = logo_ln;
                    }

                    // Endline3 goes in the header only when its location setting is 1. With
                    // location 0, the same line goes to the footers further down.
                    if (Common.Options.Endline3 != "" && Common.Options.Endline3Location == 1)
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleWidth + Common.Options.Endline3 + "\n";
                    }

                    receiptData = receiptData + Common.RawPrinterHelper.escBigCharOff + Common.BusinessInfo.PhoneNo + "\n";

                    // The length test counts the address, the newline, the city, state and ZIP
                    // with their spaces. Over 45 characters prints the address on two lines.
                    // Otherwise everything is joined on one line with spaces.
                    if ((Common.BusinessInfo.Address + "\n" + Common.BusinessInfo.City + " " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode).Length > 45)
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escBigCharOff + Common.BusinessInfo.Address + "\n" + Common.BusinessInfo.City + " " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode + "\n";
                    }
                    else
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escBigCharOff + Common.BusinessInfo.Address + " " + Common.BusinessInfo.City + " " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode + "\n";
                    }
                    // The blank lines after this point are skipped only for invoice type 20. Every
                    // other type gets them.
                    if (Common.SettingInfo.InvoiceType != 20)
                    {
                        receiptData += "\n"; // for smaller size receipt printer
                    }
                    receiptData += Common.RawPrinterHelper.escCenter;

                    // "QQQQQQQQ" is a placeholder because the invoice number is unknown until
                    // later. The human-readable line gets an "E" suffix in edit mode and a "Q"
                    // suffix in quick mode.
                    string sInvoiceNo = "QQQQQQQQ";
                    if (Page_boEditMode)
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escBarcodeNo + sInvoiceNo + "E";
                    }
                    else if (Page_boQuickMode)
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escBarcodeNo + sInvoiceNo + "Q";
                    }
                    else
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escBarcodeNo + sInvoiceNo;
                    }
                    receiptData += "\n";

                    // The barcode data is "B" followed by the placeholder. This gives the text
                    // "BQQQQQQQQ", which is later swapped for the bare invoice number, separately
                    // from the plain placeholder.
                    receiptData = receiptData + Common.RawPrinterHelper.escBarcodeHeight + Common.RawPrinterHelper.escBarcodeBegin + "B" + sInvoiceNo + Common.RawPrinterHelper.escBarcodeEnd +
                                    Common.RawPrinterHelper.escClear;
                    if (Common.SettingInfo.InvoiceType != 20)
                    {
                        receiptData += "\n"; // for smaller size receipt printer
                    }
                    receiptData = receiptData + Common.RawPrinterHelper.escLeft +
                    Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + " " + customer.LastName + ", " + customer.FirstName + "\n";

                    // PhoneNoShow 0 prints only the last phone part behind a mask, and 1 prints
                    // the full number. Any other value prints no phone line.
                    if (Common.Options.PhoneNoShow == 0)
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escEmpOn + "(***) *** -" + customer.PhoneLast + "\n";
                    }
                    else if (Common.Options.PhoneNoShow == 1)
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escBigCharOn + " (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n";
                    }

                    // printAddress 1 always prints the customer address. A value of 2 prints it
                    // only when the trimmed address is longer than one character. Any other value
                    // prints none.
                    if (Common.SettingInfo.printAddress == 1 || (Common.SettingInfo.printAddress == 2 & customer.Address.Trim().Length > 1))
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight + "  " + customer.Address + " " + customer.Address2 + " " + customer.City + " " + customer.State + " " + customer.Zipcode + "\n";
                    }
                    if (Common.SettingInfo.InvoiceType != 20)
                    {
                        receiptData += "\n"; // for smaller size receipt printer
                    }

                    receiptData = receiptData + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escLeft;
                    // In edit mode with EditedDateOption 1, the original drop date and time are
                    // printed without a clerk. Otherwise the current date and time are printed,
                    // with the clerk name right-aligned after it.
                    if (Common.Options.EditedDateOption == 1 && Page_boEditMode)
                    {
                        receiptData = receiptData + "  " + String.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + String.Format("{0:d}", Page_OriginalDropDateTime) + " " + String.Format("{0:T}", Page_OriginalDropDateTime);
                    }
                    else
                    {
                        // A clerk text over 23 characters is cut to its first 21. For example,
                        // "Clerk:" plus a 20-character name is 26 characters and prints as the
                        // first 21. PadLeft(24) then right-aligns whatever remains.
                        string clerkName = "Clerk:" + getEmployeeName();
                        if (clerkName.Length > 23)
                        {
                            clerkName = clerkName.Substring(0, 21);
                        }
                        string dropDateData = "  " + String.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + String.Format("{0:M/d/yyyy hh:mm tt}", DateTime.Now);
                        dropDateData = dropDateData + clerkName.PadLeft(24);
                        receiptData = receiptData + dropDateData;
                    }
                    receiptData = receiptData + "\n";

                    if (Common.SettingInfo.InvoiceType != 20)
                    {
                        receiptData += "\n"; // for smaller size receipt printer
                    }

                    // The due day is the first two slash-separated parts of the third
                    // space-separated token of sDate. A token with fewer than two parts throws.
                    string[] pickupDateAry = sDate.Split(' ')[2].Split('/');
                    string sDueDay = pickupDateAry[0] + "/" + pickupDateAry[1];

                    // Invoice type 21 prints a larger due line: the first three characters of
                    // sDate, the month/day, and a "Pickup After" time from the due-time label.
                    // Other types print only the three characters in parentheses.
                    if (Common.SettingInfo.InvoiceType == 21)
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escChar2By3 + Common.RawPrinterHelper.escEmpOn + " " + sDate.Substring(0, 3);
                        receiptData = receiptData + Common.RawPrinterHelper.escChar2By2 + " " + sDueDay + Common.RawPrinterHelper.escChar2By1 + "--> Pickup After " + lblDueTime.Content.ToString() + "\n";
                    }
                    else
                    {
                        receiptData = receiptData + Common.RawPrinterHelper.escBigCharOn + "(" + sDate.Substring(0, 3) + ")\n";
                    }

                    receiptData = receiptData + Common.RawPrinterHelper.escBigCharOff + "------------------------------------------------\n";
                    // Type 21 takes the item body from getBodyString_GBS, and every other type
                    // from getBodyString. The shirt copy uses Page_ShirtBodyString in both cases.
                    if (Common.SettingInfo.InvoiceType == 21)
                    {
                        bodyData = Common.RawPrinterHelper.escEmpOn + getBodyString_GBS();
                        storeCopyShirtText = Common.RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                    }
                    else
                    {
                        bodyData = Common.RawPrinterHelper.escEmpOn + getBodyString();
                        storeCopyShirtText = Common.RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                    }
                    bodyData = bodyData + "------------------------------------------------\n";
                    storeCopyShirtText = storeCopyShirtText + "------------------------------------------------\n";

                    // Three texts grow from the same header from here on. logo_receiptData1 ends
                    // as the "Store Copy", logo_receiptData2 as the "Customer Copy", and
                    // storeCopyShirtText as the "** SHIRT **" copy with its own body.
                    logo_receiptData1 = receiptData + bodyData;
                    logo_receiptData2 = receiptData + bodyData;
                    storeCopyShirtText = receiptData + storeCopyShirtText;

                    if (Page_WashFoldPcs > 0 && ((Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0))
                    {
                        sInvoiceNo = "W " + Page_invoiceNo.ToString();
                    }
                    else if (Page_DryCleaningPcs > 0 && ((Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0))
                    {
                        sInvoiceNo = "D " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && ((Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs) == Page_HouseHoldPcs))
                    {
                        sInvoiceNo = "L " + Page_invoiceNo.ToString();
                    }
                    else if (Page_AlterationPcs > 0 && ((Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs) == 0))
                    {
                        sInvoiceNo = "A " + Page_invoiceNo.ToString();
                    }
                    else if (Page_PressPcs > 0 && ((Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs) == 0))
                    {
                        sInvoiceNo = "P " + Page_invoiceNo.ToString();
                    }
                    else
                    {
                        sInvoiceNo = "M " + Page_invoiceNo.ToString();
                    }

                    // Only the store copy gets this per-category piece line.
                    logo_receiptData1 = logo_receiptData1 + "  D : " + Page_DryCleaningPcs.ToString() + " Pcs, L: " + Page_LaundryPcs.ToString() + " Pcs, A: " + Page_AlterationPcs.ToString() + " Pcs, P: " + Page_PressPcs.ToString() + " Pcs\n";

                    string shirtTagData = "";
                    // The shirt copy's total uses Page_ShirtPcs padded to four characters, not the
                    // slip's piece count.
                    shirtTagData = " TOTAL" + Common.RawPrinterHelper.escBarcodeNo01 + Page_ShirtPcs.ToString().PadLeft(4) + " " + Common.RawPrinterHelper.escBigCharOn + "PCS\n";

                    // The totals block goes on both the store and customer copies. Type 21 prints
                    // the piece count in a barcode-sized font and can add a reverse-printed BOX
                    // mark. Other types print the count padded to four characters.
                    if (Common.SettingInfo.InvoiceType == 21)
                    {
                        rp_bodyData = " TOTAL " + Common.RawPrinterHelper.escBarcodeNo01 + slip.Pieces.ToString().PadLeft(slip.Pieces.ToString().Length) + Common.RawPrinterHelper.escBigCharOn + "PCS";
                        if (Page_boBox)
                        {
                            rp_bodyData = rp_bodyData + "  " + Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escReversePrint + " BOX\n";
                        }
                        else
                        {
                            rp_bodyData = rp_bodyData + "\n";
                        }
                        rp_bodyData = rp_bodyData + Common.RawPrinterHelper.escClear;
                    }
                    else // Regular
                    {
                        rp_bodyData = " TOTAL " + Common.RawPrinterHelper.escBigCharOn +
                                                    slip.Pieces.ToString().PadLeft(4) + " " + Common.RawPrinterHelper.escBigCharOff + "PCS\n";
                    }
                    // Each money row has 24 spaces, a label padded to 12, "$ ", and the amount
                    // padded to 8, which is 46 columns in all. For example, a subtotal of 12.5
                    // prints as "SUBTOTAL    $    12.50". The amounts use the invariant culture,
                    // so the decimal point is always a dot.
                    rp_bodyData = rp_bodyData + "                        "
                                                            + "SUBTOTAL".PadRight(12) + "$ " + slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    // Whether the tax, environment and discount rows print depends on the
                    // on-screen labels for the whole drop. The amounts shown come from the current
                    // group's slip.
                    if (lblTax.Content.ToString().Trim() != "0.00")
                    {
                        rp_bodyData = rp_bodyData + "                        " + "TAX".PadRight(12) + "$ " + slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    if (lblEnv.Content.ToString().Trim() != "0.00")
                    {
                        rp_bodyData = rp_bodyData + "                        " + "ENV".PadRight(12) + "$ " + slip.EnvCharge.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    if (lblDiscount.Content.ToString().Trim() != "0.00")
                    {
                        rp_bodyData = rp_bodyData + "                        " + "DISCOUNT".PadRight(12) + "$ " + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }

                    // The deposit row shows the sum of cash, credit and check. Its tag is CASH if
                    // any cash was given, otherwise CARD if any credit was given, otherwise no
                    // tag. For example, cash 10 and card 5 print as "(CASH) DEPOSIT $ 15.00".
                    decimal deposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                    if (deposit > 0)
                    {
                        if (slip.DepositCash > 0)
                        {
                            rp_bodyData = rp_bodyData + "                 (CASH) " + "DEPOSIT".PadRight(12) + "$ " + deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                        else if (slip.DepositCredit > 0)
                        {
                            rp_bodyData = rp_bodyData + "                 (CARD) " + "DEPOSIT".PadRight(12) + "$ " + deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                        else
                        {
                            rp_bodyData = rp_bodyData + "                        " + "DEPOSIT".PadRight(12) + "$ " + deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                    }
                    if (slip.Credit > 0)
                    {
                        rp_bodyData = rp_bodyData + "                        " + "CREDIT".PadRight(12) + "$ " + slip.Credit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }

                    rp_bodyData = rp_bodyData + "                      =========================\n";
                    if (Common.SettingInfo.InvoiceType == 21)
                    {
                        rp_bodyData = rp_bodyData + Common.RawPrinterHelper.escDoubleHeight + "                        " + "TOTAL".PadRight(12) + "$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    else
                    {
                        rp_bodyData = rp_bodyData + Common.RawPrinterHelper.escDoubleHeight + "                        " + "DUE AMOUNT".PadRight(12) + "$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }

                    // A balance of exactly zero adds a large centered PREPAID banner after the
                    // total.
                    if (slip.Balance == 0)
                    {
                        rp_bodyData = rp_bodyData + Common.RawPrinterHelper.escBigCharOff + "\n";
                        rp_bodyData = rp_bodyData + Common.RawPrinterHelper.escDoubleHeight + Common.RawPrinterHelper.escDoubleWidth + Common.RawPrinterHelper.escCenter + "** PREPAID **";
                    }

                    logo_receiptData1 = logo_receiptData1 + rp_bodyData;
                    logo_receiptData2 = logo_receiptData2 + rp_bodyData;
                    storeCopyShirtText = storeCopyShirtText + shirtTagData;
                    if (Common.SettingInfo.InvoiceType != 20)
                    {
                        logo_receiptData1 = logo_receiptData1 + "\n";
                        logo_receiptData2 = logo_receiptData2 + "\n";
                        storeCopyShirtText = storeCopyShirtText + "\n";
                    }

                    // From sDate, element 0 (upper-cased) and element 2 of its space-split form
                    // are printed as the due day and date on the copies below.
                    string[] pickupDateDueDateAry = sDate.Split(' ');

                    // Store hours go only on the customer copy. For types other than 21, the first
                    // two hour lines are padded to 29 columns, with the ready-by time and due date
                    // in the right-hand column.
                    logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escBigCharOff + " Store Hours\n";
                    if (Common.SettingInfo.InvoiceType != 21)
                    {
                        logo_receiptData2 = logo_receiptData2 + " " + Common.SettingInfo.businessHour1.PadRight(29) + "Ready By " + lblDueTime.Content.ToString() + "\n";
                        logo_receiptData2 = logo_receiptData2 + " " + Common.SettingInfo.businessHour2.PadRight(29) + pickupDateDueDateAry[0].ToUpper() + " " + pickupDateDueDateAry[2] + "\n";
                    }
                    else
                    {
                        logo_receiptData2 = logo_receiptData2 + " " + Common.SettingInfo.businessHour1.PadRight(29) + "\n";
                    }
                    logo_receiptData2 = logo_receiptData2 + " " + Common.SettingInfo.businessHour3 + "\n";
                    // A fourth hours line prints only when its text is longer than five
                    // characters.
                    if (Common.SettingInfo.businessHour4.Length > 5)
                    {
                        logo_receiptData2 = logo_receiptData2 + " " + Common.SettingInfo.businessHour4 + "\n";
                    }

                    // A business name containing one specific phrase gets a right-aligned,
                    // double-width ready-by block on the store and shirt copies. Other types
                    // except 21 get a space-indented block. Type 21 gets none here.
                    if (Common.BusinessInfo.BusinessName.ToUpper().Contains("ZX EXAMPLE"))
                    {
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleWidth + Common.RawPrinterHelper.escRight + "Ready By " + lblDueTime.Content.ToString() + "\n";
                        logo_receiptData1 = logo_receiptData1 + pickupDateDueDateAry[0].ToUpper() + " " + pickupDateDueDateAry[2] + "\n";
                        storeCopyShirtText = storeCopyShirtText + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleWidth + Common.RawPrinterHelper.escRight + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                        storeCopyShirtText = storeCopyShirtText + pickupDateDueDateAry[0].ToUpper() + " " + pickupDateDueDateAry[2] + "\n";
                    }
                    else if (Common.SettingInfo.InvoiceType != 21)
                    {
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                        logo_receiptData1 = logo_receiptData1 + "                              " + pickupDateDueDateAry[0].ToUpper() + " " + pickupDateDueDateAry[2] + "\n";
                        storeCopyShirtText = storeCopyShirtText + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                        storeCopyShirtText = storeCopyShirtText + "                              " + pickupDateDueDateAry[0].ToUpper() + " " + pickupDateDueDateAry[2] + "\n";
                    }

                    // The invoice comment goes on both the customer and store copies only when it
                    // is longer than two characters.
                    if (txtInvoiceComment.Text != "" && txtInvoiceComment.Text.Length > 2)
                    {
                        logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escDoubleHeight + "   " + txtInvoiceComment.Text + "\n\n";
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escDoubleHeight + "   " + txtInvoiceComment.Text + "\n\n";
                    }

                    // These banners go on the store copy here. The same banners are added to the
                    // customer copy after the visit count further down.
                    if (Page_AlterationPcs > 0)
                    {
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                    }
                    if (Page_PressPcs > 0)
                    {
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                    }
                    if (Page_boBox)
                    {
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                    }

                    // The visit count prints only when CouponCountMethod is not "0". With a
                    // deposit, the value is page_ThisVisitTimes. Without one, it is that value
                    // minus one, or 0 when the value is already 0.
                    if (Common.Options.CouponCountMethod != "0")
                    {
                        if (lblDeposit.Content.ToString() != "$0.00" && lblDeposit.Content.ToString() != "0.00")
                        {
                            logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                            logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";

                        }
                        else if (page_ThisVisitTimes != 0)
                        {
                            logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (page_ThisVisitTimes - 1).ToString() + "\n";
                            logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (page_ThisVisitTimes - 1).ToString() + "\n";
                        }
                        else
                        {
                            logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (0).ToString() + "\n";
                            logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + (0).ToString() + "\n";

                        }
                    }

                    // The customer copy gets the same Alteration, Press Only and BOX banners as
                    // the store copy.
                    if (Page_AlterationPcs > 0)
                    {
                        logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                    }
                    if (Page_PressPcs > 0)
                    {
                        logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                    }
                    if (Page_boBox)
                    {
                        logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                    }

                    logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + " Thank you for your business \n";

                    // End lines print only when longer than three characters. Endline3 goes here
                    // only for location 0, because location 1 already placed it in the header.
                    if (Common.Options.Endline1.Length > 3)
                    {
                        logo_receiptData2 = logo_receiptData2 + Common.Options.Endline1 + "\n";

                    }
                    if (Common.Options.Endline2.Length > 3)
                    {
                        logo_receiptData2 = logo_receiptData2 + Common.Options.Endline2 + "\n";
                    }
                    if (Common.Options.Endline3.Length > 3 && Common.Options.Endline3Location == 0)
                    {
                        logo_receiptData2 = logo_receiptData2 + Common.Options.Endline3 + "\n";
                    }
                    logo_receiptData2 = logo_receiptData2 + "Customer Copy\n";
                    // Storage orders get a reverse-printed STORAGE line on both the customer and
                    // store copies, followed by a clear code so the style does not carry into the
                    // next lines.
                    if (Page_Storage)
                    {
                        logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                            Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escReversePrint + " STORAGE \n";
                        logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escClear;

                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter +
                                            Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escReversePrint + " STORAGE \n";
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear;

                    }

                    string coupon = "";
                    // When CouponOption is "10", the text returned by getFooterFromFile is added
                    // to the customer copy below a dashed rule.
                    if (Common.Options.CouponOption == "10")
                    {
                        coupon = getFooterFromFile();
                        logo_receiptData2 = logo_receiptData2 + "\n------------------------------------------\n" + coupon + "\n";
                    }

                    // A line with the piece count and due day is added to the store copy only for
                    // types other than 20 and 21.
                    if (Common.SettingInfo.InvoiceType != 20 && Common.SettingInfo.InvoiceType != 21)
                    {
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escBarcodeNo + Common.RawPrinterHelper.escCenter + slip.Pieces.ToString()
                                        + "PC " + pickupDateDueDateAry[0].ToUpper() + logo_ln2 + " \n";
                    }

                    // The note block prints when the customer has an invoice note or the comment
                    // is longer than two characters. Inside the block, the comment prints whenever
                    // it is not empty.
                    if (customer.InvoiceNote != "" || txtInvoiceComment.Text.Length > 2)
                    {
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "============================================\n";
                        if (customer.InvoiceNote != "")
                        {
                            logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                        }
                        if (txtInvoiceComment.Text.Length > 0)
                        {
                            logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + txtInvoiceComment.Text + "\n";
                        }
                    }

                    // Same-day service adds the rush banner to all three copies.
                    if (boSameDayService)
                    {
                        logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escClear + "\n" + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear + "\n" + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                        storeCopyShirtText = storeCopyShirtText + Common.RawPrinterHelper.escClear + "\n" + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    }
                    string deliveryAddress = "";
                    // The lower delivery block goes on the customer and store copies. Its address
                    // line is included only when the address is longer than two characters and
                    // does not start with " ,".
                    if (customer.Delivery == "True" || boDelivery)
                    {
                        deliveryAddress = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n";
                        if (customer.Address.Length > 2 && customer.Address.Substring(0, 2) != " ,")
                        {
                            deliveryAddress = deliveryAddress + Common.RawPrinterHelper.escLeft + customer.Address + "\n";
                        }

                        logo_receiptData2 = logo_receiptData2 + deliveryAddress;
                        logo_receiptData1 = logo_receiptData1 + deliveryAddress;
                        logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter;
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear;
                    }

                    logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escClear;

                    if (Common.Options.Endline3.Length > 3 && Common.Options.Endline3Location == 0)
                    {
                        logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                    }
                    logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escCenter + "Store Copy\n";

                    storeCopyShirtText = storeCopyShirtText + Common.RawPrinterHelper.escClear;
                    if (Common.Options.Endline3.Length > 3 && Common.Options.Endline3Location == 0)
                    {
                        storeCopyShirtText = storeCopyShirtText + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
                    }
                    storeCopyShirtText = storeCopyShirtText + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + " ** SHIRT **\n";

                    // EndBlankLinesForStore adds blank lines to the store copy only. A value of 0
                    // or less adds none.
                    for (int counter = 0; counter < Common.Options.EndBlankLinesForStore; counter++)
                    {
                        logo_receiptData1 = logo_receiptData1 + "\n";
                    }
                    // With TagSpaceInInvoice 1, the store copy gets seven extra blank lines and
                    // the other two copies get four.
                    if (Common.Options.TagSpaceInInvoice == 1)
                    {
                        logo_receiptData2 = logo_receiptData2 + "\n\n\n\n";
                        logo_receiptData1 = logo_receiptData1 + "\n\n\n\n\n\n\n";
                        storeCopyShirtText = storeCopyShirtText + "\n\n\n\n";
                    }

                    // Each copy ends with a cut command, so every copy that is printed comes off
                    // as its own slip.
                    logo_receiptData2 = logo_receiptData2 + Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";
                    logo_receiptData1 = logo_receiptData1 + Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";
                    storeCopyShirtText = storeCopyShirtText + Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";

                    receiptData = receiptData + Common.RawPrinterHelper.escEmpOn + bodyData + Common.RawPrinterHelper.escCutPaperAfterFeed;
                    receiptData += "\n"; // for printing company name
                                         // Somehow company name was eaten by printer adding one
                                         // more new line will solve

                    EditCopies = 0;
                    PrintAlterPriceMessage = 1;
                    int NoDCTag = 0;
                    int NoShirtTag = 0;
                    // By default, edit mode prints no copies and no tag counts come from the
                    // dialog. In edit mode, the copy dialog sets the copy count, the alteration
                    // message flag and the tag counts.
                    if (Page_boEditMode)
                    {
                        MainModule.Drop.dlgHowManyCopies dlgCopies = new MainModule.Drop.dlgHowManyCopies();
                        dlgCopies.EditMode = true;
                        // The DC tag default is the total pieces label for the whole drop minus
                        // this group's shirt pieces. The shirt tag default is this group's shirt
                        // pieces.
                        dlgCopies.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - slip.ShirtPcs; // for edit mode
                        dlgCopies.NoShirtTag = slip.ShirtPcs;
                        if (Common.SettingInfo.PrtAltCondition == "1")
                        {
                            dlgCopies.AlterationMessage = 1;
                        }
                        else
                        {
                            dlgCopies.AlterationMessage = 0;
                        }
                        dlgCopies.ShowDialog();

                        // Cancel returns from the whole method, so any later groups, the screen
                        // change and the payment recording at the end are all skipped. A result
                        // other than OK or Cancel keeps the defaults, so nothing is printed.
                        if (dlgCopies.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            EditCopies = dlgCopies.TotalCopies;
                            PrintAlterPriceMessage = dlgCopies.AlterationMessage;
                            NoDCTag = dlgCopies.NoDCTag;
                            NoShirtTag = dlgCopies.NoShirtTag;
                        }
                        else if (dlgCopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                    }

                    // The number is fetched once per group pass, after all the text has been built
                    // with placeholders.
                    Page_invoiceNo = getInvoiceNo();

                    // The prefix comes from this group's category piece counts. Only wash-fold
                    // gives W, only dry cleaning gives D, only alteration gives A, and only press
                    // gives P. Laundry or shirts whose other non-household counts add up to the
                    // household count give L. Anything else gives M. For example, 3 laundry pieces
                    // with nothing else and invoice 1234 give "L 1234".
                    if (Page_WashFoldPcs > 0 && ((Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0))
                    {
                        sInvoiceNo = "W " + Page_invoiceNo.ToString();
                    }
                    else if (Page_DryCleaningPcs > 0 && ((Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0))
                    {
                        sInvoiceNo = "D " + Page_invoiceNo.ToString();
                    }
                    else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && ((Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs) == Page_HouseHoldPcs))
                    {
                        sInvoiceNo = "L " + Page_invoiceNo.ToString();
                    }
                    else if (Page_AlterationPcs > 0 && ((Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs) == 0))
                    {
                        sInvoiceNo = "A " + Page_invoiceNo.ToString();
                    }
                    else if (Page_PressPcs > 0 && ((Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs) == 0))
                    {
                        sInvoiceNo = "P " + Page_invoiceNo.ToString();
                    }
                    else
                    {
                        sInvoiceNo = "M " + Page_invoiceNo.ToString();
                    }

                    // The barcode placeholder must be replaced before the plain one. If the order
                    // were reversed, "BQQQQQQQQ" would turn into "B" plus the prefixed text. For
                    // invoice 1234, the barcode gets "1234" and the text line gets, for example,
                    // "D 1234", or "D 1234E" in edit mode.
                    logo_receiptData1 = logo_receiptData1.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    logo_receiptData2 = logo_receiptData2.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    storeCopyShirtText = storeCopyShirtText.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());

                    logo_receiptData1 = logo_receiptData1.Replace("QQQQQQQQ", sInvoiceNo);
                    logo_receiptData2 = logo_receiptData2.Replace("QQQQQQQQ", sInvoiceNo);
                    // The shirt copy shows the prefixed number with every "M" changed to "S". For
                    // example, "M 1234" becomes "S 1234".
                    string TagNo = sInvoiceNo.Replace("M", "S");
                    storeCopyShirtText = storeCopyShirtText.Replace("QQQQQQQQ", TagNo);

                    // Wash-fold history is saved when this group has wash-fold pieces, or for one
                    // specific business name regardless of pieces.
                    if (slip.WFPcs > 0 || Common.BusinessInfo.BusinessName.Contains("Sample Suds"))
                    {
                        saveWashFoldHistory();
                    }

                    if (Page_boEditMode)
                    {
                        // In edit mode, the slip keeps the original drop date when
                        // EditedDateOption is 1, and otherwise takes the current time.
                        if (Common.Options.EditedDateOption == 1 && Page_boEditMode)
                        {
                            slip.DropDate = Page_OriginalDropDateTime;
                        }
                        else
                        {
                            slip.DropDate = DateTime.Now;
                        }

                        // The old invoice is updated before the new one is saved. Then only the
                        // store copy is printed, as many times as the dialog asked for.
                        updateOLDInvoice();
                        saveNEWInvoice();

                        for (int idx1 = 0; idx1 < EditCopies; idx1++)
                        {
                            Common.RawPrinterHelper.PrintString(PrinterName, logo_receiptData1);
                        }
                    }
                    else // New Drop
                    {
                        // Hold mode and quick mode neither save nor print here. Tag output below
                        // still runs for them.
                        if (Page_boHoldMode == false && Page_boQuickMode == false)
                        {
                            saveInvoice();
            
                            int iPrintingCopies = 0;
                            // When the one-copy flag and the PrintOneOption are both set, counting
                            // starts at 1. This skips the first pass, which would otherwise print
                            // the customer copy.
                            if (Page_OneCopyFlag == true && Common.Options.PrintOneOption == 1)
                            {
                                iPrintingCopies = 1;
                            }
                            else
                            {
                                iPrintingCopies = 0;
                            }

                            // The copy count comes from NoOfDropCopies, or from the asked number
                            // when AskHowManyInvoices is 1. A delivery customer with delivery
                            // copies configured overrides both with drop plus delivery copies.
                            int noOfCopies = Common.Options.NoOfDropCopies;
                            if (Common.Options.AskHowManyInvoices == 1)
                            {
                                noOfCopies = iNoOfInvoices_Ask;
                            }
                            if (Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                            {
                                noOfCopies = Common.Options.NoOfDropCopies + (Common.Options.NoOfDeliveryCopies);
                            }

                            while (iPrintingCopies < noOfCopies)
                            {
                                // With 3 copies starting at 0, the order is customer, store,
                                // store. Starting at 1, it is store, store. With exactly 1 copy,
                                // only the store copy prints. When the one-copy button is pink,
                                // the first pass prints nothing.
                                if (iPrintingCopies == 0 && noOfCopies != 1)
                                {
                                    if (btnOneCopy.Background != System.Windows.Media.Brushes.LightPink)
                                    {
                                        Common.RawPrinterHelper.PrintString(PrinterName, logo_receiptData2);
                                    }
                                }
                                else
                                {
                                    Common.RawPrinterHelper.PrintString(PrinterName, logo_receiptData1);
                                }

                                iPrintingCopies = iPrintingCopies + 1;
                            }
                        }
                    }

                    // Tags go out only when a tag printer option other than "0" is set, the no-tag
                    // button is not pink, and the tag printer name contains one particular model
                    // text.
                    if (Common.SettingInfo.TagPrinterOption != "0" && btnNoTag.Background != System.Windows.Media.Brushes.LightPink)
                    {
                        bool tag_PrintingOption = true;

                        if (Common.SettingInfo.TagPrinterName.Contains("Star700"))
                        {

                            // The option must contain "S". The text after its first character is
                            // passed to the external program as its argument, and the first
                            // character of that remainder starts every record.
                            if (tag_PrintingOption && Common.SettingInfo.TagPrinterOption.Contains("S")) // whether print or not
                            {
                                string tagPrintPortNo = Common.SettingInfo.TagPrinterOption.Substring(1);

                                // The LD tag count is this group's LD pieces. Every other piece in
                                // the group becomes a DC tag. TagShirtPrint "0" turns off LD tags
                                // entirely.
                                int noOfLD = slip.LDPcs;
                                int noOfDC_HH = slip.Pieces - slip.LDPcs; // not shirt

                                if (Common.SettingInfo.TagShirtPrint == "0")
                                {
                                    noOfLD = 0;
                                }

                                string fileLocation0 = System.IO.Directory.GetCurrentDirectory();
                                string fileName0 = "parameter.txt";

                                fileLocation0 = @"C:\Global\";
                                // The records are written to a text file in a fixed folder, and
                                // the external program is started from that same folder.
                                string pTemp0 = System.IO.Path.Combine(fileLocation0, fileName0);

                                string strTemp0 = "";

                                strTemp0 = tagPrintPortNo.Substring(0, 1); // sound of printing // 1: LD, 2: HH (for LD Label with One or Two tags), 3: DC, 4 Shirt
                                strTemp0 = strTemp0 + ",";
                                // The invoice number is zero-padded to six digits. For example,
                                // 1234 becomes "001234".
                                strTemp0 = strTemp0 + string.Format("{0:D6}", Page_invoiceNo); //inv#

                                strTemp0 = strTemp0 + ",";

                                int nameLength = customer.LastName.Length + customer.FirstName.Length;

                                string[] dateParts;

                                // When the last and first names together are under 14 characters,
                                // "LAST,FIRST" is padded so the field plus its comma is 14 wide.
                                // For example, LEE and ANN (6 characters) give "LEE,ANN" plus 7
                                // spaces. Longer names are cut and not upper-cased.
                                if (nameLength < 14) // print first and last name
                                {
                                    strTemp0 = strTemp0 + customer.LastName.ToUpper();
                                    strTemp0 = strTemp0 + ",";
                                    strTemp0 = strTemp0 + customer.FirstName.ToUpper();
                                    strTemp0 = strTemp0.PadRight(strTemp0.Length + (13 - nameLength));
                                }
                                else
                                {
                                    string cusLastName = "";
                                    if (customer.LastName.Length > 14)
                                    {
                                        cusLastName = customer.LastName.Substring(0, 14) + ",";
                                    }
                                    else
                                    {
                                        // A last name of up to 14 characters is followed by a
                                        // comma and enough of the first name to make 14 name
                                        // characters. For example, a 10-character last name takes
                                        // 4 first-name characters.
                                        cusLastName = customer.LastName + "," + customer.FirstName.Substring(0, (14 - customer.LastName.Length));
                                    }
                                    strTemp0 = strTemp0 + cusLastName;
                                }
                                strTemp0 = strTemp0 + ",";
                                strTemp0 = strTemp0 + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                                strTemp0 = strTemp0 + ",";

                                
                                strTemp0 = strTemp0 + lblDueDay.Content.ToString();
                                strTemp0 = strTemp0 + " ";

                                // format return date
                                dateParts = lblDueDate.Content.ToString().Split('/');
                                // Only the first two slash parts of the due date label are used,
                                // each padded to two digits. For example, "3/7/…" becomes "03/07".
                                // A non-numeric part throws.
                                dateParts[0] = string.Format("{0:D2}", Convert.ToInt16(dateParts[0]));
                                dateParts[1] = string.Format("{0:D2}", Convert.ToInt16(dateParts[1]));
                                strTemp0 = strTemp0 + dateParts[0] + "/" + dateParts[1];

                                strTemp0 = strTemp0 + ",";
                                strTemp0 = strTemp0 + System.DateTime.Now.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture);
                                strTemp0 = strTemp0 + " ";
                                strTemp0 = strTemp0 + System.DateTime.Now.ToString("MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                                strTemp0 = strTemp0 + ",";

                                // The file is deleted before this group's records are appended, so
                                // the external program reads only this group's tags.
                                System.IO.File.Delete(pTemp0);

                                // In edit mode, the tag counts entered in the copy dialog replace
                                // the counts taken from the slip.
                                if (Page_boEditMode)
                                {
                                    noOfDC_HH = NoDCTag;
                                    noOfLD = NoShirtTag;
                                }

                                // Each DC tag appends one line to the file. Each StreamWriter
                                // opens in append mode and creates the file if needed.
                                for (int ldCounter = 0; ldCounter < noOfDC_HH; ldCounter++)
                                {
                                    string strTempHH1 = strTemp0 + "DC,,1,01/01/2000,";

                                    using (StreamWriter w = new StreamWriter(pTemp0, true))
                                    {
                                        w.WriteLine(strTempHH1);
                                    }

                                }

                                for (int ldCounter = 0; ldCounter < noOfLD; ldCounter++)
                                {
                                    // The starch counters are class fields that are used up in
                                    // order: none, light, medium, heavy, extra heavy. Once they
                                    // run out, further LD tags get "???". For example, no=1 and
                                    // med=2 with 4 LD tags give NO, MED, MED, ???. Because the
                                    // counters are used up, later groups see what is left.
                                    string strTempLD1 = strTemp0 + "LD,";
                                    if (intNoStarch != 0)
                                    {
                                        strTempLD1 = strTempLD1 + "NO,1,01/01/2000,";
                                        intNoStarch = intNoStarch - 1;
                                    }
                                    else if (intLgtStarch != 0)
                                    {
                                        strTempLD1 = strTempLD1 + "LGT,1,01/01/2000,";
                                        intLgtStarch = intLgtStarch - 1;
                                    }
                                    else if (intMedStarch != 0)
                                    {
                                        strTempLD1 = strTempLD1 + "MED,1,01/01/2000,";
                                        intMedStarch = intMedStarch - 1;
                                    }
                                    else if (intHvyStarch != 0)
                                    {
                                        strTempLD1 = strTempLD1 + "HVY,1,01/01/2000,";
                                        intHvyStarch = intHvyStarch - 1;
                                    }
                                    else if (intExtHvyStarch != 0)
                                    {
                                        strTempLD1 = strTempLD1 + "EXT,1,01/01/2000,";
                                        intExtHvyStarch = intExtHvyStarch - 1;
                                    }
                                    else
                                    {
                                        strTempLD1 = strTempLD1 + "???,1,01/01/2000,";
                                    }

                                    using (StreamWriter w = new StreamWriter(pTemp0, true))
                                    {
                                        w.WriteLine(strTempLD1);
                                    }
                                }

                                // When at least one tag record was written, in either mode, the
                                // code waits 1.5 seconds, starts the external tag program with the
                                // port text, and blocks until that program exits.
                                if (Page_boEditMode == false && ((noOfLD + noOfDC_HH) > 0))
                                {
                                    System.Threading.Thread.Sleep(1500);
                                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(System.IO.Path.Combine(fileLocation0,"ts.exe"), tagPrintPortNo);
                                    p.WaitForExit();
                                }
                                else if ((noOfLD + noOfDC_HH) > 0)
                                {
                                    System.Threading.Thread.Sleep(1500);
                                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(System.IO.Path.Combine(fileLocation0, "ts.exe"), tagPrintPortNo);
                                    p.WaitForExit();
                                }
                            }
                        }
                    }
                }

                // calling Home Screen
                if (Page_boEditMode == false)
                {
                    // Screen changes happen only after every group is done. A new drop returns to
                    // the main window, and an edit goes to a login or search screen.
                    MainR mainWindow = new MainR();
                    Common.GlobalModules.JumpToWindow(this, mainWindow);
                }
                else // Edit Mode
                {
                    // When a password is required, the login screen is opened with 21 when
                    // FromScreen is 1 and with 26 otherwise. Without a password, the search screen
                    // opens with FromScreen 99.
                    if (Common.SettingInfo.checkPassword == true)
                    {
                        if (FromScreen == 1)
                        {
                            // Calling Login Screen
                            MainModule.Drop.Login dlgP = new MainModule.Drop.Login(21);
                            dlgP.FromScreen = 21;
                            Common.GlobalModules.JumpToWindow(this, dlgP);
                        }
                        else
                        {
                            // Calling Login Screen
                            MainModule.Drop.Login dlgP = new MainModule.Drop.Login(26);
                            dlgP.FromScreen = 26;
                            Common.GlobalModules.JumpToWindow(this, dlgP);
                        }
                    }
                    else
                    {
                        // Calling Search Screen
                        More.SearchCustomer dlgP = new More.SearchCustomer();
                        // for after edit
                        dlgP.FromScreen = 99;
                        Common.GlobalModules.JumpToWindow(this, dlgP);
                    }
                }

                // Payment recording is skipped for credit deposits when card integration is "1".
                // Otherwise it happens once, using Page_invoiceNo, which holds the number fetched
                // for the last group processed.
                if (!(slip.DepositCredit > 0 && Common.SettingInfo.CCIntegration == "1"))
                {
                    if (Page_Cash + Page_Check + Page_Card > 0)
                    {
                        if (Page_Change < 0)
                        {
                            saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash, Page_Card,
                                                     Page_Check, 1);
                        }
                        else
                        {
                            // Non-negative change is taken off the cash amount. For example, 20
                            // cash with 3.50 change records 16.50. Negative change records the
                            // cash unchanged.
                            saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash - Page_Change, Page_Card,
                                                        Page_Check, 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the method is written to the log file and shown in a message
                // box. The method then returns normally.
                Common.GlobalModules.writeMessageToFile("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }
    }
}
