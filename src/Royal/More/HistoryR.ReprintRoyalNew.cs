/*
 * Reprints a receipt for an existing invoice and, where set up, its garment tags. The method first
 * asks how many copies and tags to print, then builds one shared header (business, barcode,
 * customer, dates) and copies it into three texts: a store copy, a customer copy and a shirt slip.
 * A placeholder in the header is swapped for a service-type tag once the piece counts are known.
 * The texts go to the receipt printer through RawPrinterHelper.PrintString. A tag parameter file
 * may then be written and an external program run. The method reads the shared slip, customer and
 * Page_* state and uses up the instance starch counters.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Threading;
using MainModule.Common;
using MainModule.Drop;

namespace MainModule.Royal.More
{
    public partial class HistoryR : UserControl
    {
        /// <summary>
        /// Builds and prints the reprint in strict order: header, then item body, totals, hours,
        /// messages, paper cut, then tags. Any exception inside the try block is logged and shown,
        /// and the remaining steps are skipped. Copies already sent to the printer stay printed.
        /// </summary>
        void reprintRoyal_0626New()
        {
            int totCopy;
            // These flags fix which print path runs below. With dbPrint true, the store-copy loop
            // and the dialog-driven tag counts are the ones used.
            bool dbPrint = true, isSelectCopy = false, isEmail = false;
            bool isDelivery = false;
            int invoiceNo = Page_InvoiceNo;

            bool RushBit = false;
            DateTime dropDate = slip.DropDate;
            bool GoStoragePageNow = false;
            // These labels are never shown. They only hold formatted text for the string building
            // below. The envelope charge uses the invariant culture, so a zero charge reads
            // exactly "0.00" and matches the check that skips the ENV line.
            Label lblEnvelope = new Label() { Content = slip.EnvCharge.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) };
            Label lblDueTime = new Label() { Content = slip.DueDate.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture) };
            Label lblDueDate = new Label() { Content = slip.DueDate.ToString("M/d", System.Globalization.CultureInfo.InvariantCulture) };
            // DayOfWeek.ToString() gives the English day name, upper-cased here (for example
            // "MONDAY"), and it goes into the tag file's due field.
            Label lblDueDay = new Label() { Content = slip.DueDate.DayOfWeek.ToString().ToUpper() };
            isDelivery = slip.IsDelivery;
            totCopy = 0;
            int noDCTag = 0, noShirtTag = 0;
            dlgHowManyCopies dlg = new dlgHowManyCopies();
            dlg.EditMode = true;
            // The dry-clean tag count defaults to total pieces minus shirt pieces. For example, 10
            // total with 4 shirts gives 6. Convert.ToInt16 throws if the total label is not a
            // whole number, and this line runs before the try block.
            dlg.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_ShirtPcs;
            dlg.NoShirtTag = Page_ShirtPcs;

            // Only the exact setting "1" turns on the dialog's alteration message. Any other
            // value, including an empty one, turns it off.
            if (SettingInfo.PrtAltCondition == "1")
            {
                dlg.AlterationMessage = 1;
            }
            else
            {
                dlg.AlterationMessage = 0;
            }
            dlg.ShowDialog();
            // The dialog's counts are used only on OK. On Cancel nothing is printed. For any other
            // result totCopy stays 0, so no receipt copies print, but shirt slips and tags can
            // still be produced.
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                totCopy = dlg.TotalCopies;
                noDCTag = dlg.NoDCTag;
                noShirtTag = dlg.NoShirtTag;
            }
            else if (dlg.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            try
            {
                // The pickup-date text is later cut to its first three characters and split on
                // spaces. Its third space-separated part is also read, so the text needs at least
                // three parts.
                String Dueday = getPickupDateElite();

                // A zero piece total stops the reprint before anything is built or printed.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK dlg1 = new dlgOK() { StrInformation = "You didn't select any items!" };
                    dlg1.ShowDialog();
                    return;
                }


                String strBody = "";
                String strItems = "";
                String strSum = "";
                String strComments = "";
                String strPayment = "";
                String tNo = "";
                String tag;
                //----------------------------------------START ELITE and ZAPS-------------------------------
                if (invoiceNo == 0)
                {
                    // An invoice number of 0 means the page has none yet, so one is obtained here.
                    // It is then used in the barcode, the tag letter and the tag file.
                    invoiceNo = getInvoiceNo();
                }


                //Title and Address

                string businessName = "";
                // Long business names are broken onto two lines by word count. For example, "Alpha
                // Beta Gamma Delta Laundry" is 30 characters and has five words. Its first four
                // words total 19 characters, which is not over 21, so the first four stay on one
                // line and "Laundry" moves to the second.
                if (BusinessInfo.BusinessName.Length > 24)
                {
                    string[] strWord = BusinessInfo.BusinessName.Split(' ');
                    if (strWord.Length == 3)
                        businessName = strWord[0].Trim() + " " + strWord[1].Trim() + "\n" + strWord[2].Trim();
                    else if (strWord.Length == 4)
                        businessName = strWord[0].Trim() + " " + strWord[1].Trim() + "\n" + strWord[2].Trim() + " " + strWord[3].Trim();
                    else if (strWord.Length == 5)
                    {
                        if (strWord[0].Count() + strWord[1].Count() + strWord[2].Count() + strWord[3].Count() > 21)
                            businessName = strWord[0].Trim() + " " + strWord[1].Trim() + " " + strWord[2].Trim() + "\n" + strWord[3].Trim() + " " + strWord[4].Trim();
                        else
                            businessName = strWord[0].Trim() + " " + strWord[1].Trim() + " " + strWord[2].Trim() + " " + strWord[3].Trim() + "\n" + strWord[4].Trim();
                    }
                    else if (strWord.Length == 6)
                        businessName = strWord[0].Trim() + " " + strWord[1].Trim() + " " + strWord[2].Trim() + "\n" + strWord[3].Trim() + " " + strWord[4].Trim() + strWord[5].Trim();
                    else
                        businessName = BusinessInfo.BusinessName;
                    // Each branch starts the header by resetting the print mode, centring, and
                    // turning on large characters for the business name.
                    strItems = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + businessName.ToUpper() + "\n";
                }
                else if (BusinessInfo.BusinessName.Length > 24 && SettingInfo.InvoiceType == 20)
                {
                    businessName = BusinessInfo.BusinessName;
                    strItems = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + businessName.ToUpper() + "\n";
                }
                else
                {
                    businessName = BusinessInfo.BusinessName;
                    strItems = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + businessName.ToUpper() + "\n";
                }
                // The extra business line is printed only when it is not empty.
                if (Options.Endline3 != "")
                {
                    strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleWidth + Options.Endline3 + "\n";
                }

                strItems = strItems + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                // When address plus city line, joined by a newline, is over 45 characters, they
                // print on two lines. Otherwise they print on one line joined by a space.
                if ((BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode).Length > 45)
                    strItems = strItems + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                else
                    strItems = strItems + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + " " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                // Invoice type 20 drops the blank spacer lines that other types get throughout the
                // receipt.
                if (SettingInfo.InvoiceType != 20)
                    strItems += "\n";



                strItems += RawPrinterHelper.escCenter;

                // The eight-Q text marks where the service tag goes. Each of the three copies
                // replaces it once the piece counts are known. The storage text built from
                // strItems keeps the marker.
                tag = "QQQQQQQQ";

                // The letter after the marker depends on the print mode. With dbPrint set, "E"
                // follows it.
                if (dbPrint == true)
                {
                    strItems = strItems + RawPrinterHelper.escBarcodeNo + tag + "E";
                }
                else if (isSelectCopy == true)
                {
                    strItems = strItems + RawPrinterHelper.escBarcodeNo + tag + "Q";
                }
                else
                {
                    strItems = strItems + RawPrinterHelper.escBarcodeNo + tag;
                }
                strItems += "\n";
                // The barcode encodes the invoice number alone. The marked tag text prints above
                // it.
                strItems = strItems + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + invoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                if (SettingInfo.InvoiceType != 20)
                    strItems += "\n";
                //Buyer's Name and Phone

                strItems = strItems + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + customer.LastName + ", " + customer.FirstName + "\n";
                // Setting 0 masks all but the last phone digits and setting 1 prints the full
                // number. Any other value prints no phone line.
                if (Options.PhoneNoShow == 0)
                {
                    strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(***) *** -" + customer.PhoneLast + "\n";
                }
                else if (Options.PhoneNoShow == 1)
                {
                    strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n";
                }
                // This parses as printAddress == 1 OR (printAddress == 2 AND address longer than
                // one character). Because & does not short-circuit, the address is trimmed
                // whenever printAddress is not 1, so it must not be null then.
                if (SettingInfo.printAddress == 1 || SettingInfo.printAddress == 2 & customer.Address.Trim().Length > 1)
                {
                    strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + customer.Address + " " + customer.City + " " + customer.State + " " + customer.Zipcode + "\n";
                }
                if (SettingInfo.InvoiceType != 20)
                    strItems += "\n";
                //Transaction Date, Dropday, Pickupdate

                strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escLeft;
                // With the edited-date option, the stored drop date is printed using
                // current-culture short date and long time. Otherwise the current time is printed
                // with the clerk's name.
                if (Options.EditedDateOption == 1 && dbPrint != false)
                {
                    strItems = strItems + String.Format("{0:ddd}", dropDate).ToUpper()
                            + " " + String.Format("{0:d}", dropDate) + " " + String.Format("{0:T}", dropDate);
                }
                else
                {
                    string empName = "Clerk:" + getEmployeeName();
                    // Names over 23 characters including the "Clerk:" prefix are cut to 21.
                    // PadLeft(25) then right-aligns the name after the date on the same line.
                    if (empName.Length > 23) empName = empName.Substring(0, 21);
                    string dropdate = String.Format("{0:ddd}", DateTime.Now).ToUpper()
                        + " " + String.Format("{0:M/d/yyyy h:m tt}", DateTime.Now);
                    dropdate += empName.PadLeft(25);
                    strItems += dropdate;
                }
                strItems += "\n";
                if (SettingInfo.InvoiceType != 20)
                    strItems += "\n";

                // Only the first three characters of the pickup text are printed, in brackets and
                // large type.
                strItems = strItems + RawPrinterHelper.escBigCharOn + "(" + Dueday.Substring(0, 3) + ")\n";

                strItems = strItems + RawPrinterHelper.escClear + "------------------------------------------------\n";

                // The body and shirt texts each get their own closing rule. The header is then put
                // in front of them, so all three copies share the same top.
                strBody = RawPrinterHelper.escEmpOn + getBodyRoyalString();
                strComments = RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                strBody += "------------------------------------------------\n";
                strComments += "------------------------------------------------\n";
                strPayment = strItems + strBody;
                strSum = strItems + strBody;
                strComments = strItems + strComments;
                // The tag letter gives the mix of services. W is wash and fold only, and D is dry
                // cleaning only. L is laundry and/or shirts with no wash and fold, dry cleaning or
                // alteration (household pieces are not checked in this case). M covers everything
                // else. For example, laundry 2, shirts 3, household 1 and all others 0 gives "L "
                // plus the invoice number.
                if (Page_WashFoldPcs > 0 && (Page_DryCleaningPcs +
                    Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0)
                    tag = "W " + invoiceNo.ToString();
                else if (Page_DryCleaningPcs > 0 && (Page_WashFoldPcs +
                    Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0)
                    tag = "D " + invoiceNo.ToString();
                else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && (Page_WashFoldPcs +
                    Page_DryCleaningPcs + Page_AlterationPcs) == 0)
                    tag = "L " + invoiceNo.ToString();
                else
                    tag = "M " + invoiceNo.ToString();

                strPayment = strPayment.Replace("QQQQQQQQ", tag);
                strSum = strSum.Replace("QQQQQQQQ", tag);
                strComments = strComments.Replace("QQQQQQQQ", tag);

                // Only the store copy gets the per-service piece summary line.
                strSum = strSum + "  D : " + Page_DryCleaningPcs.ToString() + " Pcs, L: " + Page_LaundryPcs.ToString() + " Pcs, A: " + Page_AlterationPcs.ToString() + " Pcs, P: " + Page_PressPcs.ToString() + " Pcs\n";

                // The shirt slip's total counts only shirt pieces, while the other copies count
                // all pieces.
                string totalTag = " TOTAL " + RawPrinterHelper.escBigCharOn + lblTotalPcs.Content.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOff + "PCS\n";
                string totalTagShirt = " TOTAL " + RawPrinterHelper.escBigCharOn + Page_ShirtPcs.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOff + "PCS\n";


                totalTag = totalTag + "                        " + "SUBTOTAL".PadRight(12) + "$ " + lblSubtotal.Content.ToString().PadLeft(8) + "\n";

                // A line is skipped only when the label text, trimmed, is exactly "0.00". Text
                // such as "0" or "0.0" would still print a line.
                if (lblTax.Content.ToString().Trim() != "0.00")
                {
                    totalTag = totalTag + "                        " + "TAX".PadRight(12) + "$ " + lblTax.Content.ToString().PadLeft(8) + "\n";
                }
                if (lblEnvelope.Content.ToString().Trim() != "0.00")
                {
                    totalTag = totalTag + "                        " + "ENV".PadRight(12) + "$ " + lblEnvelope.Content.ToString().PadLeft(8) + "\n";
                }
                if (lblDiscount.Content.ToString().Trim() != "0.00")
                {
                    totalTag = totalTag + "                        " + "DISCOUNT".PadRight(12) + "$ " + lblDiscount.Content.ToString().PadLeft(8) + "\n";
                }

                // The deposit is the sum of cash, credit and check deposits. It is printed only
                // when positive.
                decimal deposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                if (deposit > 0m)
                {
                    totalTag = totalTag + "                        " + "DEPOSIT".PadRight(12) + "$ " + deposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                }

                totalTag += "                      =========================\n";
                // The amount due comes straight from the slip balance, not from the labels above.
                // It is formatted with the invariant culture.
                totalTag = totalTag + RawPrinterHelper.escDoubleHeight + "                        " + "DUE AMOUNT".PadRight(12) + "$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";


                // The customer copy gets the same money block as the store copy. The shirt slip
                // gets only its shirt count.
                strSum += totalTag;
                strPayment += totalTag; //in case of buyer's copy
                strComments += totalTagShirt;

                if (SettingInfo.InvoiceType != 20)
                {
                    strSum += "\n";
                    strPayment += "\n";
                    strComments += "\n";
                }

                // The first part of the pickup text is used as the day and the third as the date,
                // so the second part is skipped.
                String[] strDue = Dueday.Split(' ');
                strPayment += RawPrinterHelper.escClear + " Store Hours\n";
                strPayment += " " + SettingInfo.businessHour1.PadRight(29) + "Ready By " + lblDueTime.Content.ToString() + "\n";
                strPayment += " " + SettingInfo.businessHour2.PadRight(29) + strDue[0].ToUpper() + " " + strDue[2] + "\n";
                strPayment += " " + SettingInfo.businessHour3 + "\n";
                // The fourth hours line is printed only when it is longer than five characters, so
                // short or blank entries are left out.
                if (SettingInfo.businessHour4.Length > 5)
                    strPayment += " " + SettingInfo.businessHour4 + "\n";
                // The store copy and shirt slip show the ready time and day, but not the store
                // hours.
                strSum += RawPrinterHelper.escClear + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                strSum += "                              " + strDue[0].ToUpper() + " " + strDue[2] + "\n";
                strComments += RawPrinterHelper.escClear + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                strComments += "                              " + strDue[0].ToUpper() + " " + strDue[2] + "\n";
                //----------------------------InvoiceComment-----------------------------------
                if (Page_InvoiceComment != "" && Page_InvoiceComment.Length > 2)
                {
                    strPayment += RawPrinterHelper.escDoubleHeight + "   " + Page_InvoiceComment + "\n\n";
                    strSum += RawPrinterHelper.escDoubleHeight + "   " + Page_InvoiceComment + "\n\n";
                }
                //------------------Buyer's Copy--------------------
                strPayment += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + " Thank you for your business \n";
                strPayment += "Not responsible for items left over 30days\n";
                strPayment += "Customer Copy\n";
                //-------------------------------------
                if (SettingInfo.InvoiceType != 20)
                    strSum = strSum + RawPrinterHelper.escBarcodeNo + RawPrinterHelper.escCenter + lblTotalPcs.Content.ToString() + "PC " + strDue[0].ToUpper() + tNo + " \n";

                // Invoice Message
                if (customer.InvoiceNote != "" || Page_InvoiceComment.Length > 2)
                {
                    strSum = strSum + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "============================================\n";
                    if (customer.InvoiceNote != "")
                    {
                        strSum = strSum + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                    }
                    if (Page_InvoiceComment.Length > 0)
                    {
                        strSum = strSum + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + Page_InvoiceComment + "\n";
                    }
                }
                if (RushBit)
                {
                    // Each of the three copies gets the same centred banner, so all of them show
                    // the same flag.
                    strPayment = strPayment + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn
                                 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    strSum = strSum + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn
                             + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    strComments = strComments + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn
                              + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                }

                string delAdd = "";
                // The delivery banner is used when either the customer record's text flag is
                // exactly "True" or the slip is marked for delivery.
                if (customer.Delivery == "True" || isDelivery)
                {
                    delAdd = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n";
                    // The address line is added only when it is longer than two characters and
                    // does not start with a space and comma.
                    if (customer.Address.Length > 2 && customer.Address.Substring(0, 2) != " ,")
                        delAdd = delAdd + RawPrinterHelper.escLeft + customer.Address + "\n";

                    strPayment += delAdd;
                    strSum += delAdd;
                    strPayment = strPayment + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                    strSum += RawPrinterHelper.escClear;
                }
                // The closing label is added after the delivery block, so it always comes last
                // before spacing and the cut.
                strSum = strSum + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "Store Copy\n";
                strComments = strComments + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + " ** SHIRT **\n";
                // This option adds blank space at the foot of each copy. The store copy gets five
                // lines and the others get four.
                if (Options.TagSpaceInInvoice == 1)
                {
                    strPayment += "\n\n\n\n";
                    strSum += "\n\n\n\n\n";
                    strComments += "\n\n\n\n";
                }

                // Each copy ends with a feed-and-cut, so every PrintString call produces one
                // separate slip.
                strSum = strSum + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                strPayment = strPayment + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                strComments = strComments + RawPrinterHelper.escCutPaperAfterFeed + "\n";

                //------------copy to Storage --------------------

                strItems = strItems + RawPrinterHelper.escEmpOn + strBody + RawPrinterHelper.escCutPaperAfterFeed;

                strItems += "\n";
                //------------only receipt-----------
                if (dbPrint)
                {
                    // Before printing, the slip's drop date is set either to the stored date or to
                    // the current time, matching the choice made for the printed date line.
                    if (Options.EditedDateOption == 1 && dbPrint != false)
                    {
                        slip.DropDate = dropDate;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }
                    // The store copy is printed once per copy chosen in the dialog. With a count
                    // of 0 nothing prints here.
                    for (int intCopy = 0; intCopy < totCopy; intCopy++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strSum);
                    }
                }
                //---------------------------------------------
                else if (!isEmail && !isSelectCopy) //only print
                {
                    //send to storage and db
                    saveInvoice();
                    // Starting the counter at 1 skips the first copy in that case.
                    int intCopy = 0;
                    if (GoStoragePageNow && Options.PrintOneOption == 1)
                    {
                        intCopy = 1;
                    }
                    else
                    {
                        intCopy = 0;
                    }
                    for (; intCopy < totCopy; intCopy++)
                    {
                        // On this path the first copy is the customer copy, unless only one copy
                        // is asked for. Every other copy is a store copy.
                        if (intCopy == 0 && totCopy != 1)
                            RawPrinterHelper.PrintString(PrinterName, strPayment);
                        else
                            RawPrinterHelper.PrintString(PrinterName, strSum);

                    }
                }

                // Shirt slips print a configured number of times, separate from the dialog's copy
                // count, and only when there are shirts.
                if (Page_ShirtPcs > 0)
                {
                    for (int copy = 0; copy < Options.NoOfShirtCopies; copy++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strComments);

                    }
                }



                //---------------------------------Tag-------------------------------------------------

                if (SettingInfo.TagPrinterOption != "0")
                {
                    // Tags are written only when the tag printer option is not "0", the tag
                    // printer name contains a set model string, and the option contains "S".
                    // strTag is the option without its first character. Its first character starts
                    // each record and the whole of it is passed to the external program.
                    bool checkTagprinting = true;
                    String[] who;
                    if (SettingInfo.TagPrinterName.Contains("Star700"))
                    {
                        if (checkTagprinting && SettingInfo.TagPrinterOption.Contains("S"))
                        {
                            string strTag = SettingInfo.TagPrinterOption.Substring(1);
                            // By default, shirt tags come from the slip's LD pieces and the rest
                            // of the pieces count as dry cleaning.
                            int LDpcc = slip.LDPcs, DCpcc = slip.Pieces - slip.LDPcs;
                            String parentPath = Directory.GetCurrentDirectory();
                            string parameterfile = "parameter.txt";
                            parentPath = "C:\\Global\\";
                            string fileToCheck = Path.Combine(parentPath, parameterfile);
                            string filetext = "";
                            filetext = strTag.Substring(0, 1);
                            filetext += ",";
                            // The invoice number is zero-padded to six digits, so 1234 becomes
                            // 001234.
                            filetext += string.Format("{0:D6}", invoiceNo);
                            filetext += ",";
                            // With under 14 name characters in total, the field is "LAST,FIRST"
                            // upper-cased and padded to 14 characters. For example, Smith and Ann
                            // (8 letters) give "SMITH,ANN" plus five spaces.
                            int readcount = customer.LastName.Length + customer.FirstName.Length;
                            if (readcount < 14)
                            {
                                filetext += customer.LastName.ToUpper();

                                filetext += ",";
                                filetext += customer.FirstName.ToUpper();
                                filetext = filetext.PadRight(filetext.Length + (13 - readcount));
                            }
                            else
                            {
                                // With 14 or more characters in total, the field is 15 characters:
                                // 14 name letters and one comma. This branch keeps the original
                                // letter case.
                                string str_temp = "";

                                if (customer.LastName.Length > 14)
                                {
                                    str_temp = customer.LastName.Substring(0, 14) + ",";
                                }
                                else
                                {
                                    // The last name is at most 14 here and the two names total at
                                    // least 14, so the first name always has enough characters for
                                    // this Substring.
                                    str_temp = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);

                                }

                                filetext += str_temp;

                            }
                            filetext += ",";

                            filetext = filetext + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                            filetext += ",";
                            filetext += lblDueDay.Content.ToString();
                            filetext += " ";
                            // The date was formatted as "M/d" in the invariant culture, so this
                            // split relies on its "/" separator. Each part is zero-padded, so 3/7
                            // becomes 03/07.
                            who = lblDueDate.Content.ToString().Split('/');
                            who[0] = string.Format("{0:D2}", Convert.ToInt16(who[0]));
                            who[1] = string.Format("{0:D2}", Convert.ToInt16(who[1]));
                            filetext = filetext + who[0] + "/" + who[1];
                            filetext += ",";
                            // The current day and date use the invariant culture, giving an
                            // English abbreviated day and a zero-padded month/day such as 03/07.
                            filetext += DateTime.Now.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture);
                            filetext += " ";
                            filetext += DateTime.Now.ToString("MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                            filetext += ",";
                            // The file is cleared before writing so it holds only this invoice's
                            // tags. A missing file is not an error.
                            File.Delete(fileToCheck);

                            // On this path, the dialog's tag counts replace the counts taken from
                            // the slip.
                            if (dbPrint)
                            {
                                DCpcc = noDCTag;
                                LDpcc = noShirtTag;
                            }

                            // One line is written per dry-clean tag. Each write opens the file in
                            // append mode, adds one line and closes it again.
                            for (int i = 0; i < DCpcc; i++)
                            {
                                //---------------Add to text file
                                String param2 = filetext + "DC,,1,01/01/2000,";
                                using (StreamWriter file = new StreamWriter(fileToCheck, true))
                                {
                                    file.WriteLine(param2);
                                }
                            }

                            // Shirt tags use up the instance starch counters in order: none,
                            // light, medium, heavy, extra heavy. For example, none=1, medium=2 and
                            // four shirts give NO, MED, MED, ???. The counters stay lowered after
                            // this call.
                            for (int i = 0; i < LDpcc; i++)
                            {
                                String param2 = filetext + "LD,"; //Ironing method

                                if (intNoStarch != 0)
                                {
                                    param2 += $"NO,1,01/01/2000,";
                                    intNoStarch--;
                                }
                                else if (intLgtStarch != 0)
                                {
                                    param2 += $"LGT,1,01/01/2000,";
                                    intLgtStarch--;
                                }
                                else if (intMedStarch != 0)
                                {
                                    param2 += $"MED,1,01/01/2000,";
                                    intMedStarch--;
                                }
                                else if (intHvyStarch != 0)
                                {
                                    param2 += $"HVY,1,01/01/2000,";
                                    intHvyStarch--;
                                }
                                else if (intExtHvyStarch != 0)
                                {
                                    param2 += $"EXT,1,01/01/2000,";
                                    intExtHvyStarch--;
                                }
                                else
                                    param2 += $"???,1,01/01/2000,";

                                using (StreamWriter file = new StreamWriter(fileToCheck, true))
                                {
                                    file.WriteLine(param2);
                                }
                            }

                            // After a 1.5-second pause, the external program is started from the
                            // same folder with strTag as its argument. This thread then waits for
                            // it to exit.
                            if (!dbPrint)
                            {
                                Thread.Sleep(1500);
                                System.Diagnostics.Process.Start(Path.Combine(parentPath, "ts.exe"), strTag).WaitForExit();
                            }
                            else
                            {
                                // When the dialog counts are used, the program is started only if
                                // at least one tag line was written.
                                if (LDpcc + DCpcc > 0)
                                {
                                    Thread.Sleep(1500);
                                    System.Diagnostics.Process.Start(Path.Combine(parentPath, "ts.exe"), strTag).WaitForExit();
                                }
                            }
                        }


                    }
                }

            }
            catch (Exception ex)
            {
                //Write error to file

                GlobalModules.writeMessageToFile("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
                // The same message is logged and shown in a dialog, using the prefix written in
                // the code rather than this method's name.
                System.Windows.MessageBox.Show("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());


            }
        }

        
    }
}
