/*
 * Reprints a drop-off invoice as raw receipt-printer text and, when configured, writes a tag file
 * for an external tag program. It first asks how many copies and tags to make, and a Cancel
 * returns before anything is printed. It then builds a shared header (business, barcode, customer,
 * date) and joins it to the item body, totals and footers to make three receipts: a customer copy,
 * a store copy and a shirt slip. Its data comes from page state (slip, customer, labels, Page_*
 * counts) and static settings. Class-level starch counters are used up as tag lines are written.
 */
using System;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Data.SqlClient;
using MainModule.Common;
using MainModule.Drop;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Interaction logic for HistoryR.xaml
    /// </summary>
    public partial class HistoryR : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Builds the customer copy in thirdString, the store copy in fiveString and the shirt slip
        /// in fourthString. isReprint is set to true below and never changed, so the store copy is
        /// printed once per requested copy. Shirt slips and the tag step follow, each under its own
        /// settings.
        /// </summary>
        private void reprintRoyal_0626()
        {
            int totalCopies = 0;

            // These flags are fixed locals, and they choose the branches taken below, including
            // the barcode suffix, the drop-date handling and the tag counts.
            bool isReprint = true;
            bool isReprintButton = false;
            bool isVoid = false;
            bool ol_isDelivery = false;
            bool isIrregular_SpotClean = false;

            bool isBirthdayBtn = false;
            // A zero invoice number is replaced later by getInvoiceNo before the barcode is built.
            int ol_invoice_no = Page_InvoiceNo;

            string clientInfo = "";

            // The original drop date is captured before slip.DropDate is overwritten near the end.
            // It is printed when EditedDateOption is 1.
            DateTime ol_DropDayTime = slip.DropDate;


            // These labels are never shown; they only hold formatted text read later. The
            // invariant "0.00" format turns 2.5 into "2.50", which matches the exact "0.00" test
            // that hides a zero ENV line.
            Label lblEnv = new Label();
            lblEnv.Content = slip.EnvCharge.ToString("0.00", CultureInfo.InvariantCulture);
            Label lblDueTime = new Label();
            // "hh:mm tt" gives a 12-hour time with AM/PM, e.g. "03:05 PM", printed after "Ready
            // By".
            lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);
            Label lblDueDate = new Label();
            // "M/d" gives text such as "3/7", which the tag step splits on '/' and zero-pads.
            lblDueDate.Content = slip.DueDate.ToString("M/d", CultureInfo.InvariantCulture);
            Label lblDueday = new Label();
            // Full weekday name in upper case, e.g. "FRIDAY", used only in the tag file line.
            lblDueday.Content = slip.DueDate.DayOfWeek.ToString().ToUpper();


            // ol_isDelivery mirrors the slip flag and is combined with the customer's own delivery
            // setting before the delivery banner.
            if (slip.IsDelivery)
            {
                ol_isDelivery = true;
            }
            else
            {
                ol_isDelivery = false;
            }

            totalCopies = 0;
            int valueDC = 0;
            int valueShirt = 0;
            // The dialog is prefilled with tag counts. Dry-cleaning tags are total pieces minus
            // shirts, so 10 pieces with 4 shirts gives 6. This conversion runs before the try
            // block, so a non-numeric piece label throws to the caller.
            dlgHowManyCopies dlg = new dlgHowManyCopies();
            dlg.EditMode = true;
            dlg.NoDCTag = (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_ShirtPcs);
            dlg.NoShirtTag = Page_ShirtPcs;

            // Only the setting text "1" turns on the alteration message; any other value turns it
            // off.
            if (SettingInfo.PrtAltCondition == "1")
            {
                dlg.AlterationMessage = 1;
            }
            else
            {
                dlg.AlterationMessage = 0;
            }

            // On OK the chosen copy and tag counts replace the defaults. Cancel returns before any
            // printing. Any other result keeps totalCopies at 0, so no store copy is printed
            // later.
            dlg.ShowDialog();
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                totalCopies = dlg.TotalCopies;
                valueDC = dlg.NoDCTag;
                valueShirt = dlg.NoShirtTag;
            }
            else if (dlg.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }


            try
            {
                // The pickup text is used by its first three characters and by its first and third
                // space-separated words. With fewer than three words the indexing below throws,
                // and the catch block reports it.
                string strPickupDateElite = getPickupDateElite();
                // With zero pieces, a message is shown and the method returns, even though the
                // copies dialog has already been answered.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK ok = new dlgOK();
                    ok.StrInformation = "You didn't select any items!";
                    ok.ShowDialog();
                    return;
                }

                string firstString = "";
                string secondString = "";
                string totalString = "";
                string fing = "";
                string thirdString = "";
                string fourthString = "";
                string fiveString = "";
                string shirtTotalString = "";

                // An invoice number of zero is fetched here so the barcode and tag file get a real
                // number.
                if (ol_invoice_no == 0)
                {
                    ol_invoice_no = getInvoiceNo();
                }


                string strBusinessName = "";

                // A name over 24 characters is broken into two lines by word count: 3 words split
                // 2+1, 4 split 2+2, and 6 split 3 + the rest. Any other word count prints
                // unchanged.
                if (BusinessInfo.BusinessName.Length > 24)
                {
                    string[] brs = BusinessInfo.BusinessName.Split(' ');
                    if (brs.Length == 3)
                    {
                        strBusinessName = brs[0].Trim() + " " + brs[1].Trim() + "\n" + brs[2].Trim();

                    }
                    else if (brs.Length == 4)
                    {
                        strBusinessName = brs[0].Trim() + " " + brs[1].Trim() + "\n" + brs[2].Trim() + " " + brs[3].Trim();
                    }

                    else if (brs.Length == 5)
                    {
                        // With five words, the break comes after three words when the first four
                        // words total more than 21 letters, otherwise after four. For example,
                        // word lengths 4, 6, 8, 3 total 21, so the break falls before the fifth
                        // word.
                        if (brs[0].Count() + brs[1].Count() + brs[2].Count() + brs[3].Count() > 21)
                            strBusinessName = brs[0].Trim() + " " + brs[1].Trim() + " " + brs[2].Trim() + "\n" + brs[3].Trim() + " " + brs[4].Trim();
                        else
                            strBusinessName = brs[0].Trim() + " " + brs[1].Trim() + " " + brs[2].Trim() + " " + brs[3].Trim() + "\n" + brs[4].Trim();
                    }
                    else if (brs.Length == 6)
                    {
                        strBusinessName = brs[0].Trim() + " " + brs[1].Trim() + " " + brs[2].Trim() + "\n" + brs[3].Trim() + " " + brs[4].Trim() + brs[5].Trim();
                    }
                    else
                    {
                        strBusinessName = BusinessInfo.BusinessName;
                    }


                    // The header starts by clearing modes, centering and turning on big
                    // characters. The name is printed in upper case.
                    firstString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBusinessName.ToUpper() + "\n";
                }
                else if (BusinessInfo.BusinessName.Length > 24 && SettingInfo.InvoiceType == 20)
                {
                    strBusinessName = BusinessInfo.BusinessName ;
                    firstString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBusinessName.ToUpper() + "\n";
                }
                else
                {
                    strBusinessName = BusinessInfo.BusinessName;
                    firstString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBusinessName.ToUpper() + "\n";
                }
                // An optional third end line is printed emphasized and double width under the
                // business name.
                if (Options.Endline3 != "")
                {
                    firstString += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleWidth + Options.Endline3 + "\n";
                }

                // Big characters are switched off before the phone number so the contact lines
                // print at normal size.
                firstString += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";

                // The length test counts the newline. When the address with city, state and zip is
                // over 45 characters, it prints on two lines; otherwise it prints as one line
                // joined by a space.
                if ((BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode).Length > 45)
                {
                    firstString += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                }
                else
                {
                    firstString += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + " " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";

                }
                 
                // Invoice type 20 drops this spacer line, and the same test drops the other blank
                // lines below, giving a more compact receipt.
                if(SettingInfo.InvoiceType != 20)
                {
                    firstString += "\n";
                }
                firstString += RawPrinterHelper.escCenter;
                // The eight-Q text is printed as the barcode number line. After the three copies
                // are joined, each copy's text is replaced by the type letter and invoice number.
                // With isReprint true an "E" follows, e.g. "M 1234E".
                string WWWWW = "QQQQQQQQ";
                if (isReprint)
                {
                    firstString = firstString + RawPrinterHelper.escBarcodeNo + WWWWW + "E";
                }
                else
                {
                    if (isReprintButton)
                    {
                        firstString = firstString + RawPrinterHelper.escBarcodeNo + WWWWW + "Q";
                    }
                    else
                    {
                        firstString = firstString + RawPrinterHelper.escBarcodeNo + WWWWW;
                    }
                }
                firstString += "\n";
                // The barcode itself encodes only the invoice number, framed by the begin and end
                // codes. escClear then resets the printer modes.
                firstString = firstString + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + ol_invoice_no.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;

                if(SettingInfo.InvoiceType != 20)
                {
                    firstString += "\n";
                }
                // Customer name prints left-aligned in big characters as "Last, First".
                firstString = firstString + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + customer.LastName + ", " + customer.FirstName + "\n";

                // PhoneNoShow 0 masks the area code and middle digits, 1 prints the full number,
                // and any other value prints no phone line.
                if (Options.PhoneNoShow == 0)
                {
                    firstString = firstString + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(***) *** -" + customer.PhoneLast + "\n";
                }
                else if (Options.PhoneNoShow == 1)
                {
                    firstString = firstString + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n";
                }

                // printAddress 1 always prints the address. A value of 2 prints it only when the
                // trimmed address has more than one character.
                if (SettingInfo.printAddress == 1 || (SettingInfo.printAddress == 2 & customer.Address.Trim().Length > 1))
                {
                    firstString = firstString + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + customer.Address + " " + customer.City + " " + customer.State + " " + customer.Zipcode + "\n";
                }

                if(SettingInfo.InvoiceType != 20)
                {
                    firstString += "\n";
                }

                firstString = firstString + RawPrinterHelper.escClear + RawPrinterHelper.escLeft;


                // With EditedDateOption 1, the original drop date and time are printed. Otherwise
                // the current time is printed, followed by the clerk name.
                if (Options.EditedDateOption == 1 && isReprint != false)
                {
                    firstString += string.Format("{0:ddd}", ol_DropDayTime).ToUpper() + " " + string.Format("{0:d}", ol_DropDayTime) + " " + string.Format("{0:T}", ol_DropDayTime);
                }
                else
                {
                    string clientName = "Clerk:" + getEmployeeName();
                    // Clerk text over 23 characters is cut to 21, then right-aligned in 25
                    // columns. For example, "Clerk:" plus a 20-letter name is 26 characters, which
                    // is cut to 21 and padded with 4 spaces.
                    if (clientName.Length > 23)
                        clientName = clientName.Substring(0, 21);
                    clientInfo = string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:M/d/yyyy h:m tt}", DateTime.Now) ;
                    clientInfo += clientName.PadLeft(25);
                    firstString += clientInfo;
 
                }
                firstString += "\n";
                if (SettingInfo.InvoiceType != 20)
                {
                    firstString += "\n";
                }


                // The first three characters of the pickup text print in big characters inside
                // parentheses, followed by a divider.
                firstString = firstString + RawPrinterHelper.escBigCharOn + "(" + strPickupDateElite.Substring(0, 3) + ")\n";
                firstString = firstString + RawPrinterHelper.escClear + "------------------------------------------------\n";
                // The item body goes on the customer and store copies, and the shirt body on the
                // shirt slip. Each ends with its own divider.
                secondString = RawPrinterHelper.escEmpOn + getBodyRoyalString();
                fourthString = RawPrinterHelper.escEmpOn + Page_ShirtBodyString;

                secondString += "------------------------------------------------\n";
                fourthString += "------------------------------------------------\n";

                // All three copies share the same header, so the marker appears in each and must
                // be replaced after these joins.
                thirdString = firstString + secondString;
                fiveString = firstString + secondString;
                fourthString = firstString + fourthString;

                // Prefix letter: W when only wash-and-fold pieces exist, and D when only dry
                // cleaning. L means laundry or shirts with no dry cleaning, wash-and-fold or
                // alteration; household pieces may still be present. M covers everything else,
                // e.g. 3 dry-cleaning pieces plus 2 shirts.
                if (Page_WashFoldPcs > 0 && ((Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0))
                    WWWWW = "W " + ol_invoice_no.ToString();
                else if (Page_DryCleaningPcs > 0 && ((Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0))
                    WWWWW = "D " + ol_invoice_no.ToString();
                else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && ((Page_DryCleaningPcs + Page_WashFoldPcs + Page_AlterationPcs) == 0))
                    WWWWW = "L " + ol_invoice_no.ToString();
                else
                    WWWWW = "M " + ol_invoice_no.ToString();

                thirdString = thirdString.Replace("QQQQQQQQ", WWWWW);
                fiveString = fiveString.Replace("QQQQQQQQ", WWWWW);
                fourthString = fourthString.Replace("QQQQQQQQ", WWWWW);
                // Only the store copy gets the per-category piece counts for dry cleaning,
                // laundry, alteration and press.
                fiveString = fiveString + "  D : " + Page_DryCleaningPcs.ToString() + " Pcs, L: " + Page_LaundryPcs.ToString() + " Pcs, A: " + Page_AlterationPcs.ToString() + " Pcs, P: " + Page_PressPcs.ToString() + " Pcs\n";

                // Piece totals print in big characters padded to 4 columns. Money lines use 24
                // spaces, a 12-column label, "$ " and an 8-column right-aligned amount.
                totalString = " TOTAL " + RawPrinterHelper.escBigCharOn + lblTotalPcs.Content.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOff + "PCS\n";
                shirtTotalString = " TOTAL " + RawPrinterHelper.escBigCharOn + Page_ShirtPcs.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOff + "PCS\n";
                totalString = totalString + "                        " + "SUBTOTAL".PadRight(12) + "$ " + lblSubtotal.Content.ToString().PadLeft(8) + "\n";
                // Tax, ENV and discount lines are skipped only when the label text is exactly
                // "0.00" after trimming.
                if (lblTax.Content.ToString().Trim() != "0.00")
                {
                    totalString = totalString + "                        " + "TAX".PadRight(12) + "$ " + lblTax.Content.ToString().PadLeft(8) + "\n";
                }
                if (lblEnv.Content.ToString().Trim() != "0.00")
                {
                    totalString = totalString + "                        " + "ENV".PadRight(12) + "$ " + lblEnv.Content.ToString().PadLeft(8) + "\n";
                }
                if (lblDiscount.Content.ToString().Trim() != "0.00")
                {
                    totalString = totalString + "                        " + "DISCOUNT".PadRight(12) + "$ " + lblDiscount.Content.ToString().PadLeft(8) + "\n";
                }
                // The deposit is the sum of cash, credit and check deposits, and it is printed
                // only when above zero.
                decimal deposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                if (deposit > 0)
                {
                    totalString = totalString + "                        " + "DEPOSIT".PadRight(12) + "$ " + deposit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                }
                totalString += "                      =========================\n";
                // The due amount comes from slip.Balance, not from the labels, and prints double
                // height.
                totalString = totalString + RawPrinterHelper.escDoubleHeight + "                        " + "DUE AMOUNT".PadRight(12) + "$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";

                // Customer and store copies get the money totals, but the shirt slip gets only its
                // shirt piece count.
                fiveString += totalString;
                thirdString += totalString;
                fourthString += shirtTotalString;



                if (SettingInfo.InvoiceType != 20)
                {
                    fiveString += "\n";
                    thirdString += "\n";
                    fourthString += "\n"; ;
                }
                // Only the customer copy gets the store-hours block. The ready-by time and pickup
                // words are placed beside the first two hour lines, which are padded to 29
                // columns.
                string[] arr = strPickupDateElite.Split(' ');
                thirdString = thirdString + RawPrinterHelper.escClear + " Store Hours\n";
                thirdString = thirdString + " " + SettingInfo.businessHour1.PadRight(29) + "Ready By " + lblDueTime.Content.ToString() + "\n";
                thirdString = thirdString + " " + SettingInfo.businessHour2.PadRight(29) + arr[0].ToUpper() + " " + arr[2] + "\n";

                thirdString = thirdString + " " + SettingInfo.businessHour3 + "\n";
                // The fourth hours line prints only when it is longer than five characters.
                if (SettingInfo.businessHour4.Length > 5)
                {
                    thirdString = thirdString + " " + SettingInfo.businessHour4 + "\n";
                }

                // Store and shirt copies print the ready-by time and pickup day starting at column
                // 31.
                fiveString = fiveString + RawPrinterHelper.escClear + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                fiveString = fiveString + "                              " + arr[0].ToUpper() + " " + arr[2] + "\n";

                fourthString = fourthString + RawPrinterHelper.escClear + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                fourthString = fourthString + "                              " + arr[0].ToUpper() + " " + arr[2] + "\n";

                // The invoice comment goes on the customer and store copies only when it is longer
                // than two characters.
                if (Page_InvoiceComment != "" && Page_InvoiceComment.Length > 2)
                {
                    thirdString = thirdString + RawPrinterHelper.escDoubleHeight + "   " + Page_InvoiceComment + "\n\n";
                    fiveString = fiveString + RawPrinterHelper.escDoubleHeight + "   " + Page_InvoiceComment + "\n\n";

                }

                // Footer lines appear on the customer copy only.
                thirdString = thirdString + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + " Thank you for your business \n";

                thirdString = thirdString + "Not responsible for items left over 30days\n";
                thirdString = thirdString + "Customer Copy\n";

                // For invoice types other than 20, the store copy gets a centered piece-count line
                // with the pickup weekday.
                if (SettingInfo.InvoiceType != 20)
                {
                    fiveString = fiveString + RawPrinterHelper.escBarcodeNo + RawPrinterHelper.escCenter + lblTotalPcs.Content.ToString() + "PC " + arr[0].ToUpper() + fing + " \n";
                }
                // The note block opens when there is a customer note or a comment longer than two
                // characters. Inside it, any non-empty comment prints, so a one- or two-character
                // comment appears only when a customer note also exists.
                if (customer.InvoiceNote != "" || Page_InvoiceComment.Length > 2)
                {
                    fiveString = fiveString + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "============================================\n";

                    if (customer.InvoiceNote != "")
                    {
                        fiveString = fiveString + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                    }
                    if (Page_InvoiceComment.Length > 0)
                    {
                        fiveString = fiveString + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + Page_InvoiceComment + "\n";
                    }

                }
                // When the flag is set, a rush banner is added to all three copies.
                if (isIrregular_SpotClean)
                {
                    thirdString = thirdString + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    fiveString = fiveString + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    fourthString = fourthString + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                }




                string DeliveryLine = "";
                // Delivery is shown when the customer's setting text is exactly "True" or the slip
                // is marked for delivery. The banner goes on the customer and store copies only.
                if (customer.Delivery == "True" || ol_isDelivery)
                {
                    DeliveryLine = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n";

                    // The address line is added only when it is longer than two characters and
                    // does not start with " ,".
                    if (customer.Address.Length > 2 && customer.Address.Substring(0, 2) != " ,")
                    {
                        DeliveryLine = DeliveryLine + RawPrinterHelper.escLeft + customer.Address + "\n";
                    }

                    thirdString = thirdString + DeliveryLine;
                    fiveString = fiveString + DeliveryLine;

                    thirdString = thirdString + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                    fiveString = fiveString + RawPrinterHelper.escClear;

                }
                // Each copy ends with a label naming its purpose: store copy or shirt slip.
                fiveString = fiveString + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "Store Copy\n";
                fourthString = fourthString + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + " ** SHIRT **\n";

                // TagSpaceInInvoice 1 adds blank feed lines: four on the customer and shirt copies
                // and five on the store copy.
                if (Options.TagSpaceInInvoice == 1)
                {
                    thirdString = thirdString + "\n" + "\n" + "\n" + "\n";
                    fiveString = fiveString + "\n" + "\n" + "\n" + "\n" + "\n";
                    fourthString = fourthString + "\n" + "\n" + "\n" + "\n";
                }
                // Each copy ends with a feed-and-cut command so every printed copy is a separate
                // slip.
                thirdString = thirdString + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                fiveString = fiveString + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                fourthString = fourthString + RawPrinterHelper.escCutPaperAfterFeed + "\n";


                firstString =  firstString + RawPrinterHelper.escEmpOn + secondString + RawPrinterHelper.escCutPaperAfterFeed;
                firstString += "\n";

                // Before printing, the drop date is reset: the original is kept when
                // EditedDateOption is 1, otherwise it becomes now. The store copy then prints
                // totalCopies times, and zero copies prints none.
                if (isReprint == true) //Reprint Button Click
                {
                    if (Options.EditedDateOption == 1 && isReprint != false)
                    {
                        slip.DropDate = ol_DropDayTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }

                    for (int i = 0; i < totalCopies; ++i)
                    {
                        RawPrinterHelper.PrintString(PrinterName, fiveString);
                    }

                }
                else if (isVoid == false && isReprintButton == false) //Drop Button Click
                {
                    saveInvoice();

                    int iMax = 0;
                    if (isBirthdayBtn == true && Options.PrintOneOption == 1)
                    {
                        iMax = 1;
                    }
                    else
                        iMax = 0;
                    for (int i = iMax; i < totalCopies; ++i)
                    {
                        if (i == 0 && totalCopies != 1)
                        {
                            RawPrinterHelper.PrintString(PrinterName, thirdString);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, fiveString);
                        }
                    }
                }

                // Shirt slips print NoOfShirtCopies times whenever shirts exist, regardless of the
                // copy count chosen in the dialog.
                if (Page_ShirtPcs > 0)
                {
                    for (var i = 0; i < Options.NoOfShirtCopies; ++i)
                    {
                        RawPrinterHelper.PrintString(PrinterName, fourthString);
                    }
                }

                // The tag step runs only when the tag option is not "0", the tag printer name
                // contains the checked model text and the option contains "S".
                if (SettingInfo.TagPrinterOption != "0")
                {
                    bool isValid = true;
                    if (SettingInfo.TagPrinterName.Contains("Star700"))
                    {
                        if (isValid && SettingInfo.TagPrinterOption.Contains("S"))
                        {

                            // The option minus its first character is passed whole to the external
                            // program, and its first character starts every tag record.
                            string ExternalAppOption = SettingInfo.TagPrinterOption.Substring(1);

                            // Tag counts default to the slip's LD pieces and the remaining pieces
                            // as DC. On reprint they are replaced by the dialog values.
                            int NoOfLD = slip.LDPcs;
                            int NoOfDC = slip.Pieces - slip.LDPcs;

                            string path = Directory.GetCurrentDirectory();
                            string fileName = "parameter.txt";
                            // The parameter file always goes in this fixed folder; the
                            // current-directory value is discarded.
                            path = @"C:\Global\";
                            string fullPath = System.IO.Path.Combine(path, fileName);
                            string text = "";
                            text = ExternalAppOption.Substring(0, 1);
                            text += ",";
                            // The invoice number is zero-padded to six digits, e.g. 42 becomes
                            // "000042".
                            text += string.Format("{0:D6}", ol_invoice_no);
                            text += ",";
                            // When the combined name length is under 14, the name prints as
                            // "LAST,FIRST" padded to 14 characters. For example, 3+3 letters gives
                            // 7 characters plus 7 spaces.
                            int leng = customer.LastName.Length + customer.FirstName.Length;
                            if (leng < 14)
                            {
                                text += customer.LastName.ToUpper();
                                text += ",";
                                text += customer.FirstName.ToUpper();
                                text = text.PadRight(text.Length + (13 - leng));
                            }
                            else
                            {
                                // Longer names are cut to 15 characters, including the comma, and
                                // keep their original case. A last name over 14 letters keeps its
                                // first 14 and ends with the comma.
                                string strName2 = "";
                                if (customer.LastName.Length > 14)
                                    strName2 = customer.LastName.Substring(0, 14) + ",";
                                else
                                    strName2 = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);

                                text += strName2;
                            }

                            text += ",";
                            // The phone is written as area-mid-last separated by hyphens, unmasked
                            // whatever the receipt setting.
                            text = text + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                            text += ",";
                            text += lblDueday.Content.ToString();
                            text += " ";
                            // Due month and day are zero-padded to two digits. For example, "3/7"
                            // becomes "03/07". This relies on the M/d format producing a '/'
                            // separator, which the invariant culture does.
                            string[] bb = lblDueDate.Content.ToString().Split('/');
                            bb[0] = string.Format("{0:D2}", Convert.ToInt16(bb[0]));
                            bb[1] = string.Format("{0:D2}", Convert.ToInt16(bb[1]));
                            text = text + bb[0] + "/" + bb[1];
                            text += ",";
                            // After the due day and date come today's abbreviated weekday and
                            // MM/dd date, both in invariant culture, e.g. "Fri 03/07".
                            text += DateTime.Now.ToString("ddd", CultureInfo.InvariantCulture);
                            text += " ";
                            text += DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture);
                            text += ",";

                            // The file is deleted first so each run starts empty, since every line
                            // is appended afterwards. File.Delete does not throw when the file is
                            // absent.
                            File.Delete(fullPath);

                            if (isReprint)
                            {
                                NoOfDC = valueDC;
                                NoOfLD = valueShirt;
                            }
                            // One DC record is written per dry-cleaning tag, each opening the file
                            // in append mode.
                            for (int i = 0; i < NoOfDC; ++i)
                            {
                                string strText2 = text + "DC,,1,01/01/2000,";
                                using (StreamWriter outputFile = new StreamWriter(fullPath, true))
                                {
                                    outputFile.WriteLine(strText2);
                                }
                            }

                            // Each LD record takes the starch level from the class-level counters
                            // in the order NO, LGT, MED, HVY, EXT and decrements that counter. For
                            // example, NO=1 and MED=2 with 4 tags gives NO, MED, MED, ???. The
                            // counters stay reduced after this call.
                            for (int i = 0; i < NoOfLD; ++i)
                            {
                                string LDstr = text + "LD,";
                                if (intNoStarch != 0)
                                {
                                    LDstr += "NO,1,01/01/2000,";
                                    intNoStarch--;
                                }
                                else if (intLgtStarch != 0)
                                {
                                    LDstr += "LGT,1,01/01/2000,";
                                    intLgtStarch--;
                                }
                                else if (intMedStarch != 0)
                                {
                                    LDstr += "MED,1,01/01/2000,";
                                    intMedStarch--;
                                }
                                else if (intHvyStarch != 0)
                                {
                                    LDstr += "HVY,1,01/01/2000,";
                                    intHvyStarch--;
                                }
                                else if (intExtHvyStarch != 0)
                                {
                                    LDstr += "EXT,1,01/01/2000,";
                                    intExtHvyStarch--;
                                }
                                else
                                    LDstr += "???,1,01/01/2000,";
                                using (StreamWriter outputFile = new StreamWriter(fullPath, true))
                                {
                                    outputFile.WriteLine(LDstr);
                                }
                            }
                            // The external program starts after a 1.5-second pause, and the UI
                            // thread waits for it to exit. On reprint it runs only when at least
                            // one tag record was written.
                            if (isReprint == false)
                            {
                                Thread.Sleep(1500);
                                Process pr3 = Process.Start(System.IO.Path.Combine(path, "ts.exe"), ExternalAppOption);
                                pr3.WaitForExit();
                            }
                            else
                            {
                                if ((NoOfLD + NoOfDC) > 0)
                                {
                                    Thread.Sleep(1500);
                                    Process pr3 = Process.Start(System.IO.Path.Combine(path, "ts.exe"), ExternalAppOption);
                                    pr3.WaitForExit();
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try is both logged and shown. Copies already sent to the
                // printer stay printed, and the tag file may be left partly written.
                GlobalModules.writeMessageToFile("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }
    }
}
