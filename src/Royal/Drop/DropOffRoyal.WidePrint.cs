/*
 * Builds the 42-column raw-printer invoice for a drop-off order, prints it, saves the order where
 * the mode calls for it, writes tag-printer records and then moves to another screen. The one
 * method first settles deposits and checks the piece count. It then builds one shared header and
 * grows three text copies from it: a customer copy, a store copy and a shirt copy, plus a shorter
 * tag text. Every copy carries an eight-Q placeholder that is swapped for the invoice number only
 * once that number is final. Page flags for reprint, edit, quick, hold and new drop choose which
 * copies print, how many print and what gets saved, and a progress counter tells the catch block
 * where a failure happened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Speech.Synthesis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MainModule.Common;

using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers;
using AuthorizeNet.Api.Controllers.Bases;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Prism.Mvvm;
using System.Drawing.Printing;
using System.Media;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using MainModule.Model;
using MainModule.Royal.More;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Runs the whole print-and-save flow on the UI thread and reads totals and dates from
        /// on-screen labels instead of recomputing them. It stops early, with nothing printed, in
        /// three cases: deposit processing reports failure, the piece label reads "0", or the
        /// edit-copies dialog is cancelled. Dialogs, a fixed sleep and the wait on an external
        /// process all run inline, so the screen does not respond until they finish.
        /// </summary>
        private void printNoSeperate42Columns()
        {
            // Progress marker. It is raised at milestones below and written to the error log by
            // the catch block, so a logged TrNo shows how far the method got before an exception.
            int trNoForBug = 0;
            try
            {
                // The pickup text is split on single spaces. Later code prints tmpParts[0]
                // upper-cased next to tmpParts[2] and splits tmpParts[2] on '/', so the text needs
                // at least three tokens. With fewer, an IndexOutOfRangeException goes to the catch
                // block.
                String dueDateTimeFM = getPickupDateElite();
                String[] tmpParts = dueDateTimeFM.Split(' ');

                // A deposit label reading "$0.00" or "0.00" counts as no deposit. Any other value
                // must go through processDeposit first, and a false result ends the method with
                // nothing printed or saved. If the label shows no deposit but the slip still holds
                // cash, card or check deposit amounts, those are cleared so they do not reach the
                // totals block below.
                if (lblDeposit.Content.ToString() != "$0.00" && lblDeposit.Content.ToString() != "0.00")
                {
                    if (processDeposit() == false)
                        return;
                }
                else
                    if (slip.DepositCash + slip.DepositCredit + slip.DepositCheck > decimal.Zero)
                    clearDepositFromSlipNSlipItems();
                reOrderingItemGroup();
                // The piece label is compared as text, so only an exact "0" shows the no-items
                // message and returns.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK ddlg = new dlgOK();
                    ddlg.StrInformation = "You didn't select any items!";
                    ddlg.ShowDialog();
                    return;
                }
                checkInvoiceStatus();
                // On a reprint with a zero-pay amount, that amount is added back to the subtotal
                // and total labels and taken off the final label. Example: subtotal $20.00 with
                // decZeropay 5 becomes 25.00, and final $12.00 becomes 7.00. The new label text
                // has no "$", and the totals block below prints these labels as they stand.
                if (Page_boReprint && decZeropay > 0)
                {
                    lblSubtotal.Content = (System.Convert.ToDecimal(lblSubtotal.Content.ToString().Replace("$", "")) + decZeropay).ToString("0.00", CultureInfo.InvariantCulture);
                    lblTotal.Content = (System.Convert.ToDecimal(lblTotal.Content.ToString().Replace("$", "")) + decZeropay).ToString("0.00", CultureInfo.InvariantCulture);
                    lblFinal.Content = (System.Convert.ToDecimal(lblFinal.Content.ToString().Replace("$", "")) - decZeropay).ToString("0.00", CultureInfo.InvariantCulture);
                }
                String strTemp = "";
                String strItems = "";
                String strBody = "";
                String strItems42 = "";
                String strRecieptA = "";
                String strRecieptB = "";
                String strTotals = "";
                String strEndMsg = "";
                String strTags = "";
                String strInvoiceCode = "";
                // LogoPrint 1 or 2 builds a printer command sequence from fixed character codes in
                // strTemp. It is used only in the header step below.
                if ((Options.LogoPrint == 1) || (Options.LogoPrint == 2))
                {
                    strTemp = strTemp + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + (char)29 + "(L" + (char)6 + (char)0 + (char)48 + "E";
                    strTemp += "G1";
                    strTemp = strTemp + (char)1 + (char)1;
                }
                // A delivery banner at the very top appears only when the business name matches
                // one specific text. Every delivery order also gets a delivery block near the end
                // of the customer and store copies.
                if (customer.Delivery == "True" || boDelivery == true)
                {
                    if (BusinessInfo.BusinessName.ToUpper().Contains("FRANK'S CLEANERS & TAILORING"))
                    {
                        strItems = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n***** DELIVERY *****\n\n";
                    }
                }
                String strBRNAME = "";
                // Business names over 20 characters print in large characters and wrap onto two
                // lines by word count. With four or five words, the break moves right as long as
                // the first words stay within 19 letters. Example: words of 4, 6, 3 and 8 letters
                // give 4+6+3 = 13 and 13+8 = 21 > 19, so the first three words go on line one and
                // the last word on line two. Other word counts print the name as one piece.
                if (BusinessInfo.BusinessName.Length > 20)
                {
                    String[] arrBN = BusinessInfo.BusinessName.Split(' ');
                    if (arrBN.Length == 2)
                    {
                        strBRNAME = arrBN[0].Trim() + "\n" + arrBN[1].Trim();
                    }
                    else if (arrBN.Length == 3)
                    {
                        strBRNAME = arrBN[0].Trim() + " " + arrBN[1].Trim() + "\n" + arrBN[2].Trim();
                    }
                    else if (arrBN.Length == 4)
                    {
                        if (arrBN[0].Count() + arrBN[1].Count() + arrBN[2].Count() > 19)
                            strBRNAME = arrBN[0].Trim() + " " + arrBN[1].Trim() + "\n" + arrBN[2].Trim() + arrBN[3].Trim();
                        else if (arrBN[0].Count() + arrBN[1].Count() + arrBN[2].Count() + arrBN[3].Count() > 19)
                            strBRNAME = arrBN[0].Trim() + " " + arrBN[1].Trim() + " " + arrBN[2].Trim() + "\n" + arrBN[3].Trim();
                        else
                            strBRNAME = arrBN[0].Trim() + " " + arrBN[1].Trim() + " " + arrBN[2].Trim() + " " + arrBN[3].Trim();
                    }
                    else if (arrBN.Length == 5)
                    {
                        if (arrBN[0].Count() + arrBN[1].Count() + arrBN[2].Count() > 19)
                            strBRNAME = arrBN[0].Trim() + " " + arrBN[1].Trim() + "\n" + arrBN[2].Trim() + arrBN[3].Trim() + " " + arrBN[4].Trim();
                        else if (arrBN[0].Count() + arrBN[1].Count() + arrBN[2].Count() + arrBN[3].Count() > 19)
                            strBRNAME = arrBN[0].Trim() + " " + arrBN[1].Trim() + " " + arrBN[2].Trim() + "\n" + arrBN[3].Trim() + " " + arrBN[4].Trim();
                        else
                            strBRNAME = arrBN[0].Trim() + " " + arrBN[1].Trim() + " " + arrBN[2].Trim() + " " + arrBN[3].Trim() + "\n" + arrBN[4].Trim();
                    }
                    else if (arrBN.Length == 6)
                    {
                        strBRNAME = arrBN[0].Trim() + " " + arrBN[1].Trim() + " " + arrBN[2].Trim() + "\n" + arrBN[3].Trim() + " " + arrBN[4].Trim() + " " + arrBN[5].Trim();
                    }
                    else
                    {
                        strBRNAME = BusinessInfo.BusinessName;
                    }
                    // For names containing one specific text, a fixed split is used that reads
                    // five words, so such a name needs at least five space-separated parts.
                    if (BusinessInfo.BusinessName.ToUpper().Contains("PAT SAMPLE"))
                        strBRNAME = arrBN[0].Trim() + " " + arrBN[1].Trim() + "\n" + arrBN[2].Trim() + " " + arrBN[3].Trim() + " " + arrBN[4].Trim();

                    // The wrapped name is upper-cased, centred and appended after anything already
                    // in strItems, such as the delivery banner.
                    strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBRNAME.ToUpper() + "\n";
                }
                else if (Common.BusinessInfo.BusinessName.Length > 20 && Common.SettingInfo.InvoiceType == (int)EnumInvoiceType.Melmeza)
                {
                    strBRNAME = BusinessInfo.BusinessName;
                    strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strBRNAME.ToUpper() + "\n";
                }
                else
                {
                    strBRNAME = BusinessInfo.BusinessName;
                    // Names of 20 characters or fewer print differently by format. Lanlalix prints
                    // them left-aligned with a leading space, M34 prints them centred with a
                    // leading space, and every other format prints them centred with no space.
                    if (SettingInfo.InvoiceType == (int)EnumInvoiceType.Lanlalix)
                    {
                        strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + " " + strBRNAME.ToUpper() + "\n";
                    }
                    else if (SettingInfo.InvoiceType == (int)EnumInvoiceType.M34)
                    {
                        strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + " " + strBRNAME.ToUpper() + "\n";
                    }
                    else
                    {
                        strBRNAME = BusinessInfo.BusinessName;
                        strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escBigCharOn + strBRNAME.ToUpper() + "\n";
                        // When the name contains one specific text, two fixed lines follow it.
                        if (strBRNAME.Contains("Lanlalix"))
                        {
                            strItems = strItems + RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + "Organic Dry Cleaning & Tailing\n";
                            strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "www.store-cleaners.example\n";
                        }
                    }
                }
                // Option 1 puts the command sequence before the name block. Option 2 throws away
                // everything built so far, including any delivery banner and the business name,
                // and keeps only the command sequence.
                if (Common.Options.LogoPrint == 1)
                {
                    strItems = strTemp + strItems;
                }
                else if (Common.Options.LogoPrint == 2)
                {
                    strItems = strTemp;
                }
                // Endline3Location sets where Endline3 goes. A value of 1 prints it here, under
                // the business name, in double width. A value of 0 prints it at the bottom of the
                // customer and store copies. Any other value prints it in neither place.
                if (Options.Endline3 != "" && Options.Endline3Location == 1)
                {
                    strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                                RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleWidth + Options.Endline3 + "\n";
                }
                // Lanlalix and M34 indent the store address, city line and phone by two spaces.
                // They also repeat Endline3 under the phone when it is longer than 3 characters
                // and contains LIC or DCA in any case, wherever Endline3Location puts it.
                if (SettingInfo.InvoiceType == (int)EnumInvoiceType.Lanlalix)
                {
                    strItems = strItems + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "  " +
                                                        BusinessInfo.Address + "\n";
                    strItems = strItems + "  " + BusinessInfo.City + " " + BusinessInfo.State + " " +
                                                        BusinessInfo.Zipcode + "\n";
                    strItems = strItems + "  " + BusinessInfo.PhoneNo + "\n";
                    if (Options.Endline3.Length > 3)
                    {
                        if (Options.Endline3.ToUpper().Contains("LIC") || Options.Endline3.ToUpper().Contains("DCA"))
                        {
                            strItems = strItems + "  " + Options.Endline3 + "\n";
                        }
                    }
                    strItems += "\n";
                }
                else if (SettingInfo.InvoiceType == (int)EnumInvoiceType.M34)
                {
                    // For an exact business-name match, no newline follows the street, so the
                    // city, state and zip go on the same line.
                    if (Common.BusinessInfo.BusinessName == "34 Cleaners")
                    {
                        strItems = strItems + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "  " + BusinessInfo.Address;
                        strItems = strItems + "  " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                    }
                    else
                    {
                        strItems = strItems + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "  " + BusinessInfo.Address + "\n";
                        strItems = strItems + "  " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                    }
                    strItems = strItems + "  " + BusinessInfo.PhoneNo + "\n";
                    if (Options.Endline3.Length > 3)
                    {
                        if (Options.Endline3.ToUpper().Contains("LIC") || Options.Endline3.ToUpper().Contains("DCA"))
                        {
                            strItems = strItems + "  " + Options.Endline3 + "\n";
                        }
                    }
                    if (Common.BusinessInfo.BusinessName.ToUpper().Contains("34 CLEANERS"))
                    {
                        strItems += "www.sample-cleaners.example Order Online\n";
                    }
                    strItems += "\n";
                }
                else
                {
                    // Other formats join street and city on one line when the two-line version is
                    // at most 45 characters long. The length check counts the "\n" as one
                    // character. Example: a 30-character street and a 14-character city line give
                    // 30+1+14 = 45, so they share one line, with a space in place of the newline.
                    if ((BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode).Length > 45)
                    {
                        strItems = strItems + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" +
                                                BusinessInfo.City + " " + BusinessInfo.State + " " +
                                                BusinessInfo.Zipcode + "\n";
                    }
                    else
                    {
                        strItems = strItems + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + " " +
                                                BusinessInfo.City + " " + BusinessInfo.State + " " +
                                                BusinessInfo.Zipcode + "\n";
                    }

                    strItems = strItems + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                    // AMelmeza leaves out this blank line and several later ones, which keeps its
                    // slip shorter.
                    if (Common.SettingInfo.InvoiceType != (int)EnumInvoiceType.AMelmeza)
                        strItems += "\n";
                }
                // An eight-Q placeholder marks where the invoice code will go. It is replaced near
                // the end, once Page_invoiceNo is final, because a number can still be fetched
                // after the edit dialog.
                if (SettingInfo.InvoiceType == (int)EnumInvoiceType.Lanlalix || SettingInfo.InvoiceType == (int)EnumInvoiceType.M34)
                {
                    strItems = strItems + RawPrinterHelper.escCenter;
                    strInvoiceCode = "QQQQQQQQ";
                }
                else
                {
                    strItems = strItems + RawPrinterHelper.escCenter;
                    strInvoiceCode = "QQQQQQQQ";
                }
                String strInvoiceNoTemp = "";
                // InvoiceNoFont "Ext Large" picks the larger of the two number fonts.
                // strInvoiceNoTemp is kept because the store copy reuses it for its closing
                // invoice line.
                if (SettingInfo.InvoiceNoFont == "Ext Large")
                {
                    strInvoiceNoTemp = RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo + RawPrinterHelper.escCenter;
                }
                else
                {
                    strInvoiceNoTemp = RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escCenter;
                }
                strItems = strItems + strInvoiceNoTemp + strInvoiceCode;
                strItems += "\n";
                // The barcode data is "B" followed by the placeholder, so the barcode text matches
                // "BQQQQQQQQ" and is later replaced by the bare invoice number. The code line
                // above it gets the letter-prefixed code instead. Lanlalix and M34 leave out the
                // barcode when the business name contains "34".
                if (SettingInfo.InvoiceType == (int)EnumInvoiceType.Lanlalix || SettingInfo.InvoiceType == (int)EnumInvoiceType.M34)
                {
                    if (!strBRNAME.ToUpper().Contains("34"))
                    {
                        strItems = strItems + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "B" + strInvoiceCode + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    }
                }
                else
                {
                    strItems = strItems + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + "B" + strInvoiceCode + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                }
                if (SettingInfo.InvoiceType != (int)EnumInvoiceType.AMelmeza)
                    strItems += "\n";
                if (SettingInfo.InvoiceType == (int)EnumInvoiceType.Lanlalix ||
                    SettingInfo.InvoiceType == (int)EnumInvoiceType.M34)
                {
                    // Lanlalix and M34 print the customer name and address with a leading space.
                    // Other formats start them at the margin.
                    strItems = strItems + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + " "
                    + customer.LastName + ", " + customer.FirstName + "\n";
                    // printAddress 1 always prints the customer address. A value of 2 prints it
                    // only when the trimmed address is longer than one character, and other values
                    // leave it out.
                    if (SettingInfo.printAddress == 1 || (SettingInfo.printAddress == 2 && (customer.Address.Trim().Length > 1)))
                    {
                        String FulleAddress = customer.Address;
                        // With a second address line, every match of Address2 is removed from
                        // Address, and Address2 prints on its own line. Regex.Replace treats
                        // Address2 as a pattern, so characters such as '.' or '(' in it act as
                        // regex syntax. City, state and zip are not printed in this branch.
                        if (customer.Address2.Length > 0)
                        {
                            strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + " "
                            + Regex.Replace(FulleAddress, customer.Address2, "") + "\n";

                            strItems = strItems + " "
                                        + customer.Address2 + "\n";
                            strItems += RawPrinterHelper.escClear;

                        }
                        else
                        {
                            strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + " "
                            + customer.Address + "\n";

                            strItems = strItems + " " + customer.City + " " + customer.State + " " + customer.Zipcode + "\n";
                            strItems += RawPrinterHelper.escClear;

                        }
                    }
                    // PhoneNoShow 0 masks all but the last phone segment, 1 prints the full
                    // number, and any other value prints no phone line. In these formats an extra
                    // blank line follows the phone.
                    if (Options.PhoneNoShow == 0)
                    {
                        strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + " (***) *** -" + customer.PhoneLast + "\n\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + " (" + customer.PhoneArea + ") " +
                                        customer.PhoneMid + "-" + customer.PhoneLast + "\n\n";
                    }
                }
                else
                {
                    strItems = strItems + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn
                                + customer.LastName + ", " + customer.FirstName + "\n";
                    if (SettingInfo.printAddress == 1 || (SettingInfo.printAddress == 2 && (customer.Address.Trim().Length > 1)))
                    {
                        // If Address plus Address2 is longer than 21 characters, address, city,
                        // state and zip share one line. Shorter addresses put the city line below.
                        // Example: a 15-character Address with a 5-character Address2 gives 15+1+5
                        // = 21, which is not over 21, so the city goes on a second line.
                        if ((customer.Address + " " + customer.Address2).Length > 21)
                        {
                            strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn +
                                         RawPrinterHelper.escEmpOn + customer.Address + " " + customer.Address2 +
                                         " " + customer.City + " " + customer.State + " " + customer.Zipcode + "\n";
                        }
                        else
                        {
                            strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn +
                                    RawPrinterHelper.escEmpOn + customer.Address + " " + customer.Address2 + "\n" +
                                    customer.City + " " + customer.State + " " + customer.Zipcode + "\n";
                        }
                        strItems += RawPrinterHelper.escClear;

                    }
                    if (Options.PhoneNoShow == 0)
                    {
                        strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(***) *** -" + customer.PhoneLast + "\n";

                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n";
                    }
                }
                strItems = strItems + RawPrinterHelper.escClear + RawPrinterHelper.escLeft;
                // The clerk text is cut to 16 characters only when it is longer than 18, then
                // right-aligned in 16 columns. Example: "Clerk:" plus a 13-character name is 19
                // long, so it becomes its first 16 characters. A 17- or 18-character text is kept
                // whole, because PadLeft never shortens, so that line runs wider.
                String strClerk = "Clerk:" + getEmployeeName();
                if (strClerk.Length > 18)
                    strClerk = strClerk.Substring(0, 16);
                // With EditedDateOption 1 in edit mode, the stamp shows the original drop date and
                // time; otherwise it shows the current time. The two branches format differently:
                // {0:d} and {0:T} follow the current culture, while the current-time branch uses a
                // fixed M/d/yyyy hh:mm tt pattern.
                if (Options.EditedDateOption == 1 && Page_boEditMode == true)
                {
                    strItems = strItems + " " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime)
                                            + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + strClerk.PadLeft(16);
                }
                else
                {
                    String strDate = " " + string.Format("{0:ddd}", DateTime.Now).ToUpper() +
                        " " + System.DateTime.Now.ToString("M/d/yyyy hh:mm tt");
                    strDate += strClerk.PadLeft(16);
                    strItems = strItems + strDate;
                }
                strItems = strItems + "\n";

                // strTags copies the header as it stands now: business, invoice code, barcode,
                // customer, date and clerk. For one business-name match it becomes the short slip
                // that prints in place of the customer copy.
                strTags = strItems;
                if (SettingInfo.InvoiceType != (int)EnumInvoiceType.AMelmeza)
                    strItems += "\n";
                // The first two '/'-separated parts of the third pickup token form the short due
                // date. If that token has no '/', dtRTemp[1] throws and the catch block reports
                // it.
                String[] dtRTemp = tmpParts[2].Split('/');
                String dtR = dtRTemp[0] + "/" + dtRTemp[1];
                // ALa prints the due day and short date in enlarged characters, together with the
                // pickup time. One business-name match adds the day and full date. All other cases
                // print only the first three characters of the pickup text in parentheses.
                if (SettingInfo.InvoiceType == (int)EnumInvoiceType.ALa)
                {
                    strItems = strItems + RawPrinterHelper.escChar2By2 + RawPrinterHelper.escEmpOn + dueDateTimeFM.Substring(0, 3);
                    strItems = strItems + RawPrinterHelper.escChar2By2 + " " + dtR + RawPrinterHelper.escChar2By1 +
                        "--> Pickup After " + lblDueTime.Content.ToString() + "\n";
                }
                else
                    if (BusinessInfo.BusinessName.ToUpper().Contains("TELLARO"))
                    strItems = strItems + RawPrinterHelper.escBigCharOn + "(" + dueDateTimeFM.Substring(0, 3) + ") " + tmpParts[0].ToUpper() + " " + tmpParts[2] + "\n";
                else
                    strItems = strItems + RawPrinterHelper.escBigCharOn + "(" + dueDateTimeFM.Substring(0, 3) + ")\n";

                trNoForBug = 1;
                // Separators are 42 dashes, which matches the 42-column width the padded totals
                // below are laid out for.
                strItems = strItems + RawPrinterHelper.escClear + "------------------------------------------\n";
                // For one business name, wash items move after all other items. FindAll keeps each
                // group in its original order. The reordered list replaces slipItems, so later
                // users of that field see the new order too.
                if (BusinessInfo.BusinessName.ToUpper().Contains("IXDERA"))
                {
                    List<SlipItem> SImain = slipItems.FindAll(x => x.ItemID != (int)Enum_SlipItemID.Wash);
                    List<SlipItem> SIwash = slipItems.FindAll(x => x.ItemID == (int)Enum_SlipItemID.Wash);
                    slipItems = SImain.Concat(SIwash).ToList();
                }
                // ALa uses its own body builder for the item list. In every format the shirt copy
                // body is Page_ShirtBodyString, which this method reads but does not build.
                if (SettingInfo.InvoiceType == (int)EnumInvoiceType.ALa)
                {
                    strBody = RawPrinterHelper.escEmpOn + getBodyString_GBS42();
                    strRecieptB = RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                }
                else
                {
                    strBody = RawPrinterHelper.escEmpOn + getBodyString42();
                    strRecieptB = RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
                }
                strBody += "------------------------------------------\n";
                strRecieptB += "------------------------------------------\n";
                trNoForBug = 2;
                // The three copies now share the same header. strItems42 becomes the customer
                // copy, strRecieptA the store copy and strRecieptB the shirt copy, and each is
                // extended separately below.
                strItems42 = strItems + strBody;
                strRecieptA = strItems + strBody;
                strRecieptB = strItems + strRecieptB;
                // The code prefix names the only service on the order: W for wash-fold only, D for
                // dry cleaning only, A for alteration only and P for press only. L is chosen when
                // there are laundry or shirt pieces and the press, wash-fold, dry-cleaning and
                // alteration counts add up to the household count. Anything else gets M. Example:
                // 5 shirts and nothing else give 0 = 0, so invoice 1234 becomes "L 1234".
                if (Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs
                    + Page_AlterationPcs == 0)
                    strInvoiceCode = "W " + Page_invoiceNo.ToString();
                else if (Page_DryCleaningPcs > 0 && Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs
                    + Page_ShirtPcs + Page_AlterationPcs == 0)
                    strInvoiceCode = "D " + Page_invoiceNo.ToString();
                else if (Page_LaundryPcs + Page_ShirtPcs > 0 && Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs
                    + Page_AlterationPcs == Page_HouseHoldPcs)
                    strInvoiceCode = "L " + Page_invoiceNo.ToString();
                else if (Page_AlterationPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs
                    + Page_ShirtPcs + Page_WashFoldPcs == 0)
                    strInvoiceCode = "A " + Page_invoiceNo.ToString();
                else if (Page_PressPcs > 0 && Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs
                    + Page_ShirtPcs + Page_WashFoldPcs == 0)
                    strInvoiceCode = "P " + Page_invoiceNo.ToString();
                else
                    strInvoiceCode = "M " + Page_invoiceNo.ToString();
                // The store copy gets a one-line breakdown of dry-cleaning, laundry, alteration
                // and press counts. Wash-fold, household and shirt counts are not listed in it.
                strRecieptA = strRecieptA + "  D : " + Page_DryCleaningPcs.ToString()
                                    + " Pcs, L: " + Page_LaundryPcs.ToString() + " Pcs, A: "
                                    + Page_AlterationPcs.ToString() + " Pcs, P: " + Page_PressPcs.ToString() + " Pcs\n";
                String strTempItemName = "";
                // ALa writes the total-pieces line straight into the store and customer copies and
                // leaves strTotals empty. Other formats start strTotals with the TOTAL line, so
                // both copies get it when strTotals is appended. strTempItemName is the shirt
                // copy's total and counts shirt pieces only.
                if (SettingInfo.InvoiceType == (int)EnumInvoiceType.ALa)
                {
                    strRecieptA = strRecieptA + " TOTAL  " + RawPrinterHelper.escBarcodeNo01 + slip.Pieces.ToString().PadLeft(slip.Pieces.ToString().Length) + RawPrinterHelper.escBigCharOn + "PCS\n";
                    strItems42 = strItems42 + " TOTAL " + RawPrinterHelper.escBigCharOn + slip.Pieces.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOff + "PCS\n";
                    strTempItemName = " TOTAL" + RawPrinterHelper.escBigCharOn + Page_ShirtPcs.ToString().PadLeft(4) +
                                       " " + RawPrinterHelper.escBigCharOn + "PCS";
                }
                else
                {
                    strTempItemName = " TOTAL" + RawPrinterHelper.escBigCharOn + Page_ShirtPcs.ToString().PadLeft(4) +
                                       " " + RawPrinterHelper.escBigCharOn + "PCS";
                    strTotals = " TOTAL " + RawPrinterHelper.escBigCharOn + slip.Pieces.ToString().PadLeft(4) + " " + RawPrinterHelper.escBigCharOff + "PCS\n";
                }
                // The shirt copy total also shows the dry-cleaning count in parentheses.
                strTempItemName = strTempItemName + " (DC: " + Page_DryCleaningPcs.ToString() + ")\n";
                // The tag text ends with the total, the ready-by time, the due date, blank feed
                // lines and a cut command, so it prints as a complete slip by itself.
                strTags = strTags + "\n" + RawPrinterHelper.escClear + " TOTAL  " + RawPrinterHelper.escBarcodeNo01 +
                    slip.Pieces.ToString().PadLeft(slip.Pieces.ToString().Length) + RawPrinterHelper.escBigCharOn + "PCS\n";
                strTags = strTags + RawPrinterHelper.escClear + "                        Ready By " + lblDueTime.Content.ToString() + "\n";
                strTags = strTags + "                        " + tmpParts[0].ToUpper() + " " + tmpParts[2] + "\n";
                strTags = strTags + "\n\n\n\n" + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                strRecieptA += RawPrinterHelper.escClear;
                strItems42 += RawPrinterHelper.escClear;
                strTempItemName += RawPrinterHelper.escClear;
                // Each totals line is 18 spaces, a label padded to 12, "$ " and an amount padded
                // to 8, which makes 40 characters. Example: "SUBTOTAL" with "25.00" gives 18
                // spaces, "SUBTOTAL    ", "$ " and "   25.00". A zero-pay deposit gets its own
                // line, under Options.ZeroPayName, before the subtotal.
                if (slip.DepositZeropay > decimal.Zero)
                    strTotals = strTotals + "                  " + Options.ZeroPayName.PadRight(12) + "$ " + slip.DepositZeropay.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                strTotals = strTotals + "                  " + "SUBTOTAL".PadRight(12) + "$ " + lblSubtotal.Content.ToString().PadLeft(8) + "\n";
                // Tax, env and discount lines appear only when their trimmed label text is not
                // exactly "0.00".
                if (lblTax.Content.ToString().Trim() != "0.00")
                {
                    if (BusinessInfo.BusinessName.ToUpper().Contains("A 1 DRY CLEANERS"))
                        strTotals = strTotals + "                  " + "TAX".PadRight(12) + "$ " + lblTax.Content.ToString().PadLeft(8) + "\n";
                    else
                        strTotals = strTotals + "                  " + "TAX".PadRight(12) + "$ " + lblTax.Content.ToString().PadLeft(8) + "\n";
                }
                if (lblEnv.Content.ToString().Trim() != "0.00")
                    strTotals = strTotals + "                  " + "ENV".PadRight(12) + "$ " + lblEnv.Content.ToString().PadLeft(8) + "\n";
                if (lblDiscount.Content.ToString().Trim() != "0.00")
                    strTotals = strTotals + "                  " + "DISCOUNT".PadRight(12) + "$ " + lblDiscount.Content.ToString().PadLeft(8) + "\n";
                // The deposit line shows the cash, card, check and zero-pay deposits added
                // together. Its tag comes from the first kind present: (CASH) if there is any
                // cash, else (CARD), else no tag. Example: $10 cash plus $5 card prints "(CASH)
                // DEPOSIT" with 15.00.
                decimal totalDeposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck + slip.DepositZeropay;
                if (totalDeposit > decimal.Zero)
                {
                    if (slip.DepositCash > decimal.Zero)
                        strTotals = strTotals + "           (CASH) " + "DEPOSIT".PadRight(12) + "$ " + totalDeposit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    else if (slip.DepositCredit > decimal.Zero)
                        strTotals = strTotals + "           (CARD) " + "DEPOSIT".PadRight(12) + "$ " + totalDeposit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    else
                        strTotals = strTotals + "                  " + "DEPOSIT".PadRight(12) + "$ " + totalDeposit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                }
                if (slip.Credit > decimal.Zero)
                    strTotals = strTotals + "                  " + "CREDIT".PadRight(12) + "$ " + slip.Credit.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                // For one business-name match, a non-zero lblBalance1 is parsed into
                // Page_AccountBalance, so the field keeps this value after printing. It is then
                // added to the slip balance on the due line. Example: a slip balance of 10.00 and
                // a label of "$5.00" print UNPAID BAL 5.00 and DUE AMOUNT 15.00.
                if (BusinessInfo.BusinessName.ToUpper().Contains("TELLARO"))
                {
                    if (lblBalance1.Content.ToString() != "$0.00")
                    {
                        Page_AccountBalance = System.Convert.ToDecimal(lblBalance1.Content.ToString().Replace("$", ""));
                        strTotals = strTotals + RawPrinterHelper.escClear + "                  " + "UNPAID BAL".PadRight(12) + "$ " + Page_AccountBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        strTotals += "                =========================\n";
                        strTotals = strTotals + RawPrinterHelper.escDoubleHeight + "                  " + "DUE AMOUNT".PadRight(12) + "$ " + (slip.Balance + Page_AccountBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                    else
                    {
                        strTotals += "                =========================\n";
                        strTotals = strTotals + RawPrinterHelper.escDoubleHeight + "                  " + "DUE AMOUNT".PadRight(12) + "$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                    }
                }
                else
                {
                    strTotals += "                =========================\n";
                    strTotals = strTotals + RawPrinterHelper.escDoubleHeight + "                  " + "DUE AMOUNT".PadRight(12) + "$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                }
                trNoForBug = 3;
                // A slip balance of exactly zero adds a large PREPAID banner after the due line.
                if (slip.Balance == decimal.Zero)
                {
                    strTotals = strTotals + RawPrinterHelper.escBigCharOff + "\n";
                    strTotals = strTotals + RawPrinterHelper.escDoubleHeight + RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escCenter + "** PREPAID **";
                }
                // strTotals goes into the customer and store copies only. The shirt copy gets its
                // own shirt-count total instead.
                strRecieptA += strTotals;
                strItems42 += strTotals;
                strRecieptB += strTempItemName;
                if (SettingInfo.InvoiceType != (int)EnumInvoiceType.AMelmeza)
                {
                    strRecieptA += "\n";
                    strItems42 += "\n";
                    strRecieptB += "\n";
                }
                // The customer copy prints store hours in a 23-wide left column, next to the
                // ready-by time and due date. Hours 1 to 3 always print; businessHour4 prints only
                // when it is longer than 5 characters.
                strItems42 = strItems42 + RawPrinterHelper.escClear + " Store Hours\n";
                strItems42 = strItems42 + " " + SettingInfo.businessHour1.PadRight(23) + "Ready By " + lblDueTime.Content.ToString() + "\n";
                strItems42 = strItems42 + " " + SettingInfo.businessHour2.PadRight(23) + tmpParts[0].ToUpper() + " " + tmpParts[2] + "\n";
                strItems42 = strItems42 + " " + SettingInfo.businessHour3 + "\n";
                if (SettingInfo.businessHour4.Length > 5)
                    strItems42 = strItems42 + " " + SettingInfo.businessHour4 + "\n";
                // For one business-name match, the ready-by lines on the store and shirt copies
                // are double-width and right-aligned. All others indent them by 24 spaces.
                if (BusinessInfo.BusinessName.ToUpper().Contains("JH METRO"))
                {
                    strRecieptA = strRecieptA + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escRight + "Ready By " + lblDueTime.Content.ToString() + "\n";
                    strRecieptA = strRecieptA + tmpParts[0].ToUpper() + " " + tmpParts[2] + "\n";
                    strRecieptB = strRecieptB + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escRight + "                              Ready By " + lblDueTime.Content.ToString() + "\n";
                    strRecieptB = strRecieptB + tmpParts[0].ToUpper() + " " + tmpParts[2] + "\n";
                }
                else
                {
                    strRecieptA = strRecieptA + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "                        Ready By " + lblDueTime.Content.ToString() + "\n";
                    strRecieptA = strRecieptA + "                        " + tmpParts[0].ToUpper() + " " + tmpParts[2] + "\n";
                    strRecieptB = strRecieptB + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "                        Ready By " + lblDueTime.Content.ToString() + "\n";
                    strRecieptB = strRecieptB + "                        " + tmpParts[0].ToUpper() + " " + tmpParts[2] + "\n";
                }
                // Alteration, press-only and box banners are added to the store copy here, and to
                // the customer copy after the visit count.
                if (Page_AlterationPcs > 0)
                    strRecieptA = strRecieptA + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                if (Page_PressPcs > 0)
                    strRecieptA = strRecieptA + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                if (Page_boBox)
                    strRecieptA = strRecieptA + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                // Invoice comments of three or more characters print in double height on the
                // customer and store copies. The store copy may show the comment again in the note
                // block further down.
                if (txtInvoiceComment.Text != "" && txtInvoiceComment.Text.Length > 2)
                {
                    strItems42 = strItems42 + RawPrinterHelper.escDoubleHeight + "   " + txtInvoiceComment.Text + "\n\n";
                    strRecieptA = strRecieptA + RawPrinterHelper.escDoubleHeight + "   " + txtInvoiceComment.Text + "\n\n";
                }
                // Any CouponCountMethod other than "0" logs the visit and prints a reward visit
                // count on both copies. With a deposit shown on screen, page_ThisVisitTimes prints
                // as it is, even when 0. Without a deposit, a zero count prints as 1.
                if (Options.CouponCountMethod != "0")
                {
                    GlobalModules.writeHistoryToFile(101, "VistCount  - Name : " + customer.LastName + ", Invoice Nos : " + Page_invoiceNo.ToString() + ", Visit # : " + page_FamilyWashVisitTimes.ToString());
                    if (lblDeposit.Content.ToString() != "$0.00" && lblDeposit.Content.ToString() != "0.00")
                    {
                        strRecieptA = strRecieptA + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                        strItems42 = strItems42 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                    }
                    else if (page_ThisVisitTimes != 0)
                    {
                        strRecieptA = strRecieptA + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                        strItems42 = strItems42 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
                    }
                    else
                    {
                        strRecieptA = strRecieptA + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + "1" + "\n";
                        strItems42 = strItems42 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleHeight + "# of Visits for Reward : " + "1" + "\n";
                    }
                }
                trNoForBug = 4;
                if (Page_AlterationPcs > 0)
                    strItems42 = strItems42 + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
                if (Page_PressPcs > 0)
                    strItems42 = strItems42 + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
                if (Page_boBox)
                    strItems42 = strItems42 + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
                // Endline1 and Endline2 print only when longer than 3 characters. Endline3 prints
                // here only for location 0, which matches the header rule.
                strItems42 = strItems42 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + " Thank you for your business \n";
                if (Options.Endline1.Length > 3)
                    strItems42 = strItems42 + Options.Endline1 + "\n";
                if (Options.Endline2.Length > 3)
                    strItems42 = strItems42 + Options.Endline2 + "\n";
                if (Options.Endline3.Length > 3 && Options.Endline3Location == 0)
                    strItems42 = strItems42 + Options.Endline3 + "\n";
                strItems42 += "Customer Copy\n";
                // Storage orders get a reverse-printed STORAGE line on the customer and store
                // copies, each followed by escClear.
                if (Page_Storage)
                {
                    strItems42 = strItems42 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escReversePrint + " STORAGE \n";
                    strItems42 += RawPrinterHelper.escClear;
                    strRecieptA = strRecieptA + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escReversePrint + " STORAGE \n";
                    strRecieptA += RawPrinterHelper.escClear;
                }
                trNoForBug = 5;
                String strFooter = "";
                // CouponOption "10" adds a footer from getFooterFromFile, after a separator, to
                // the customer copy only.
                if (Options.CouponOption == "10")
                {
                    strFooter = getFooterFromFile();
                    strItems42 = strItems42 + "\n------------------------------------------\n" + strFooter + "\n";
                }
                // Adds a second invoice number line with the piece count and due weekday. This
                // line is left out for the AMelmeza and ALa formats.
                if (SettingInfo.InvoiceType != (int)EnumInvoiceType.AMelmeza && SettingInfo.InvoiceType != (int)EnumInvoiceType.ALa)
                    strRecieptA = strRecieptA + strInvoiceNoTemp + RawPrinterHelper.escCenter + slip.Pieces.ToString() + "PC " + tmpParts[0].ToUpper() + strEndMsg + " \n";
                // The store copy repeats the customer's invoice note and the invoice comment in
                // large characters under a double rule. The block opens when a note exists or the
                // comment is longer than 2 characters, and each part then prints if it is
                // non-empty.
                if (customer.InvoiceNote != "" || txtInvoiceComment.Text.Length > 2)
                {
                    strRecieptA = strRecieptA + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "==========================================\n";
                    if (customer.InvoiceNote != "")
                        strRecieptA = strRecieptA + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                    if (txtInvoiceComment.Text.Length > 0)
                        strRecieptA = strRecieptA + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + txtInvoiceComment.Text + "\n";
                }
                // Rush orders get a banner on all three copies, except for one business-name
                // match.
                if (boSameDayService == true && !BusinessInfo.BusinessName.ToUpper().Contains("CLEAN RITE"))
                {
                    strItems42 = strItems42 + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    strRecieptA = strRecieptA + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                    strRecieptB = strRecieptB + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
                }
                trNoForBug = 6;
                String strDeliveryMessage = "";
                // Every delivery order gets a delivery block on the customer and store copies. It
                // includes the customer address unless that address is 2 characters or shorter or
                // starts with " ,".
                if (customer.Delivery == "True" || boDelivery == true)
                {
                    strDeliveryMessage = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n";
                    if (customer.Address.Length > 2)
                        if (customer.Address.Substring(0, 2) != " ,")
                            strDeliveryMessage = strDeliveryMessage + RawPrinterHelper.escLeft + customer.Address + " " + customer.Address2 + "\n";
                    strItems42 += strDeliveryMessage;
                    strRecieptA += strDeliveryMessage;
                    strItems42 = strItems42 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                    strRecieptA += RawPrinterHelper.escClear;
                }
                strRecieptA += RawPrinterHelper.escClear;
                if (Options.Endline3.Length > 3 && Options.Endline3Location == 0)
                    strRecieptA = strRecieptA + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                // The store copy closes with a "Store Copy" line. The shirt copy closes with a
                // shirt or shirt-box banner, chosen by Page_boBox.
                strRecieptA = strRecieptA + RawPrinterHelper.escCenter + "Store Copy\n";
                if (Page_boBox)
                    strRecieptB = strRecieptB + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n *** SHIRT BOX ***\n\n";
                else
                    strRecieptB = strRecieptB + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n **** SHIRT ****\n\n";
                // TagSpaceInInvoice 1 adds blank feed lines before the cut: five on the store copy
                // and four on the others.
                if (Common.Options.TagSpaceInInvoice == 1)
                {
                    strItems42 += "\n\n\n\n";
                    strRecieptA += "\n\n\n\n\n";
                    strRecieptB += "\n\n\n\n";
                }
                // Each copy ends with a cut command, so every PrintString call below produces one
                // separate slip.
                strItems42 = strItems42 + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                strRecieptA = strRecieptA + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                strRecieptB = strRecieptB + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                trNoForBug = 7;

                // These defaults hold unless the edit dialog changes them: no edit copies, no tags
                // from the dialog, alteration message 1, and copy type 2, which is the store copy.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;
                int NoDCTagLive = 0;
                int NoShirtTagLive = 0;
                int WhatCopiesLive = 2;
                // In edit mode the dialog proposes dry-clean tags as total pieces minus shirt
                // pieces, and shirt tags as the slip's shirt count. PrtAltCondition "1" presets
                // the alteration message. OK takes the chosen counts and copy type. Cancel stops
                // the method and returns to history on a reprint. Any other result keeps the
                // defaults and carries on.
                if (Page_boEditMode)
                {
                    MainModule.Drop.dlgHowManyCopies dlgHw = new MainModule.Drop.dlgHowManyCopies();
                    dlgHw.EditMode = true;
                    dlgHw.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - slip.ShirtPcs;
                    dlgHw.NoShirtTag = slip.ShirtPcs;
                    if (SettingInfo.PrtAltCondition == "1")
                    {
                        dlgHw.AlterationMessage = 1;
                    }
                    else
                    {
                        dlgHw.AlterationMessage = 0;
                    }
                    dlgHw.ShowDialog();
                    if (dlgHw.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = dlgHw.TotalCopies;
                        PrintAlterPriceMessage = dlgHw.AlterationMessage;
                        NoDCTagLive = dlgHw.NoDCTag;
                        NoShirtTagLive = dlgHw.NoShirtTag;
                        WhatCopiesLive = dlgHw.WhatCopies;
                    }
                    else
                    {
                        if (dlgHw.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            if (Page_boReprint == true)
                                returnToHistory();
                            return;
                        }
                    }
                }
                trNoForBug = 8;
                // Invoice numbers below 100 are treated as not yet assigned, so a new one is
                // fetched here, after the dialog and before the placeholders are filled.
                if (Page_invoiceNo < 100)
                    Page_invoiceNo = getInvoiceNo();
                trNoForBug = 9;
                // The code prefix is worked out again because Page_invoiceNo may have just
                // changed. The result overwrites the earlier one.
                if (Page_WashFoldPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs
                    + Page_AlterationPcs == 0)
                    strInvoiceCode = "W " + Page_invoiceNo.ToString();
                else if (Page_DryCleaningPcs > 0 && Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs
                    + Page_ShirtPcs + Page_AlterationPcs == 0)
                    strInvoiceCode = "D " + Page_invoiceNo.ToString();
                else if (Page_LaundryPcs + Page_ShirtPcs > 0 && Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs
                    + Page_AlterationPcs == Page_HouseHoldPcs)
                    strInvoiceCode = "L " + Page_invoiceNo.ToString();
                else if (Page_AlterationPcs > 0 && Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs
                    + Page_ShirtPcs + Page_WashFoldPcs == 0)
                    strInvoiceCode = "A " + Page_invoiceNo.ToString();
                else if (Page_PressPcs > 0 && Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs
                    + Page_ShirtPcs + Page_WashFoldPcs == 0)
                    strInvoiceCode = "P " + Page_invoiceNo.ToString();
                else
                    strInvoiceCode = "M " + Page_invoiceNo.ToString();
                // "BQQQQQQQQ" must be replaced before the plain placeholder. Otherwise the plain
                // search would match inside it and leave a "B" in front of the code. On the shirt
                // copy every "M" in the code becomes "S", so "M 1234" prints as "S 1234", while
                // other prefixes pass through unchanged.
                if (SettingInfo.InvoiceType == (int)EnumInvoiceType.Lanlalix)
                {
                    strItems42 = strItems42.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strRecieptA = strRecieptA.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strRecieptB = strRecieptB.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strItems42 = strItems42.Replace("QQQQQQQQ", strInvoiceCode);
                    strRecieptA = strRecieptA.Replace("QQQQQQQQ", strInvoiceCode);
                    String strTempInvNo = strInvoiceCode.Replace("M", "S");
                    strRecieptB = strRecieptB.Replace("QQQQQQQQ", strTempInvNo);
                }
                else if (SettingInfo.InvoiceType == (int)EnumInvoiceType.M34)
                {
                    strItems42 = strItems42.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strRecieptA = strRecieptA.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strRecieptB = strRecieptB.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strItems42 = strItems42.Replace("QQQQQQQQ", strInvoiceCode);
                    strRecieptA = strRecieptA.Replace("QQQQQQQQ", strInvoiceCode);
                    String strTempInvNo = strInvoiceCode.Replace("M", "S");
                    strRecieptB = strRecieptB.Replace("QQQQQQQQ", strTempInvNo);
                }
                else
                {
                    strItems42 = strItems42.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strRecieptA = strRecieptA.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strRecieptB = strRecieptB.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
                    strItems42 = strItems42.Replace("QQQQQQQQ", strInvoiceCode);
                    strRecieptA = strRecieptA.Replace("QQQQQQQQ", strInvoiceCode);
                    String strTempInvNo = strInvoiceCode.Replace("M", "S");
                    strRecieptB = strRecieptB.Replace("QQQQQQQQ", strTempInvNo);
                }
                // The tag text gets the bare invoice number wherever the placeholder appears.
                strTags = strTags.Replace("QQQQQQQQ", Page_invoiceNo.ToString());
                trNoForBug = 10;
                // Wash-fold history is saved for wash-fold orders, or for one business-name match,
                // but never on a reprint.
                if (!Page_boReprint)
                {
                    if (Page_boWashFold || BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH"))
                        saveWashFoldHistory();
                }
                // Reprints save nothing. With no copies and no tags requested, they go back to
                // history at once. Otherwise they print EditCopies slips of the chosen type: 1 is
                // the customer copy (the tag text for one business-name match), 2 the store copy
                // and 3 the shirt copy. Any other value prints nothing.
                if (Page_boReprint)
                {
                    if ((EditCopies == 0) && (NoDCTagLive == 0) && (NoShirtTagLive == 0))
                    {
                        returnToHistory();
                        return;
                    }
                    for (int i = 0; i < EditCopies; i++)
                    {
                        if (WhatCopiesLive == 1)
                            if (BusinessInfo.BusinessName.ToUpper().Contains("A 1 DRY"))
                                RawPrinterHelper.PrintString(PrinterName, strTags);
                            else
                                RawPrinterHelper.PrintString(PrinterName, strItems42);
                        else if (WhatCopiesLive == 2)
                            RawPrinterHelper.PrintString(PrinterName, strRecieptA);
                        else if (WhatCopiesLive == 3)
                            RawPrinterHelper.PrintString(PrinterName, strRecieptB);
                    }
                    trNoForBug = 11;
                    // Tag records are written only when four things hold: TagPrinterOption is not
                    // "0", the tag printer name matches one model name, at least one tag was
                    // requested, and the option contains "S". The option text after its first
                    // character is passed to the external program, and that text's first character
                    // starts every record.
                    if (Common.SettingInfo.TagPrinterOption != "0")
                        if ((NoDCTagLive + NoShirtTagLive > 0) && (Common.SettingInfo.TagPrinterName.Contains("Star700")))
                        {
                            if (Common.SettingInfo.TagPrinterOption.Contains("S"))
                            {

                                String strTagOption = Common.SettingInfo.TagPrinterOption.Substring(1);
                                int tmpNoShirt = NoDCTagLive;
                                int tmpNoDC = NoShirtTagLive;
                                // TagShirtPrint "0" turns shirt tags off at first. In edit mode
                                // both counts are then replaced by the dialog's counts below.
                                if (Common.SettingInfo.TagShirtPrint == "0")
                                {
                                    tmpNoShirt = 0;
                                }
                                String strLocationTxt = Directory.GetCurrentDirectory();
                                String strParameter = "parameter.txt";
                                // Records go to parameter.txt in a fixed folder, which is also
                                // where the external tag program is started from.
                                strLocationTxt = @"C:\Global\";
                                String strTxtFilePath = Path.Combine(strLocationTxt, strParameter);
                                String tmpValue = "";
                                tmpValue = strTagOption.Substring(0, 1);
                                tmpValue += ",";
                                // Each record begins with the option character and the invoice
                                // number padded to six digits, so 1234 becomes "001234". A name
                                // field follows.
                                tmpValue += string.Format("{0:D6}", Page_invoiceNo);
                                tmpValue += ",";
                                // Short names, where last plus first is under 14 letters, print as
                                // LAST,FIRST upper-cased and padded with spaces to 14. Example: 3
                                // and 4 letters give 3+1+4 = 8 characters plus 13-7 = 6 spaces,
                                // which is 14. Longer names are not upper-cased. A last name over
                                // 14 letters is cut to 14 plus a comma; otherwise the first name
                                // is cut so that last name, comma and first name total 15.
                                int tmpCountAll = customer.LastName.Length + customer.FirstName.Length;
                                if (tmpCountAll < 14)
                                {
                                    tmpValue += customer.LastName.ToUpper();
                                    tmpValue += ",";
                                    tmpValue += customer.FirstName.ToUpper();
                                    tmpValue = tmpValue.PadRight(tmpValue.Length + (13 - tmpCountAll));
                                }
                                else
                                {
                                    String tmpLFName = "";
                                    if (customer.LastName.Length > 14)
                                        tmpLFName = customer.LastName.Substring(0, 14) + ",";
                                    else
                                        tmpLFName = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                                    tmpValue += tmpLFName;
                                }
                                tmpValue += ",";
                                // Next come the phone as area-mid-last, the due day with the
                                // month/day from the pickup text, and today's day and MM/dd in the
                                // invariant culture, each followed by a comma.
                                tmpValue += customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                                tmpValue += ",";
                                String[] arrDue = tmpParts[2].Split('/');
                                tmpValue += tmpParts[0].ToUpper() + " " + arrDue[0] + "/" + arrDue[1];
                                tmpValue += ",";
                                tmpValue += DateTime.Now.ToString("ddd", (CultureInfo.InvariantCulture));
                                tmpValue += " ";
                                tmpValue += DateTime.Now.ToString("MM/dd", (CultureInfo.InvariantCulture));
                                tmpValue += ",";
                                trNoForBug = 12;

                                // The file is deleted and rebuilt with one appended line per tag,
                                // so it holds only this order's tags. File.Delete does not fail
                                // when the file is absent.
                                File.Delete(strTxtFilePath);
                                if (Page_boEditMode == true)
                                {
                                    tmpNoDC = NoDCTagLive;
                                    tmpNoShirt = NoShirtTagLive;
                                }
                                trNoForBug = 13;

                                // One DC record is written per dry-clean tag. The writer opens in
                                // append mode and closes again for each line.
                                for (int i = 0; i < tmpNoDC; i++)
                                {
                                    String strTagPrint = tmpValue + "DC,,1,01/01/2000,";
                                    using (StreamWriter sw = new StreamWriter(strTxtFilePath, true))
                                    {
                                        sw.WriteLine(strTagPrint);
                                    }
                                }
                                trNoForBug = 14;
                                // Each shirt tag takes one unit from the first non-zero starch
                                // counter, in the order NO, LGT, MED, HVY, EXT, and decrements
                                // that shared field. Example: one NO and two MED with four tags
                                // give NO, MED, MED, then the fallback text. The counters stay
                                // used up afterwards, so a later tag run on this page starts from
                                // what is left.
                                for (int i = 0; i < tmpNoShirt; i++)
                                {
                                    String strTagPrint = tmpValue + "LD,";
                                    if (intNoStarch != 0)
                                    {
                                        strTagPrint = strTagPrint + "NO,1,01/01/2000,";
                                        intNoStarch--;
                                    }
                                    else if (intLgtStarch != 0)
                                    {
                                        strTagPrint = strTagPrint + "LGT,1,01/01/2000,";
                                        intLgtStarch--;
                                    }
                                    else if (intMedStarch != 0)
                                    {
                                        strTagPrint = strTagPrint + "MED,1,01/01/2000,";
                                        intMedStarch--;
                                    }
                                    else if (intHvyStarch != 0)
                                    {
                                        strTagPrint = strTagPrint + "HVY,1,01/01/2000,";
                                        intHvyStarch--;
                                    }
                                    else if (intExtHvyStarch != 0)
                                    {
                                        strTagPrint = strTagPrint + "EXT,1,01/01/2000,";
                                        intExtHvyStarch--;
                                    }
                                    else
                                        strTagPrint = strTagPrint + "???,1,01/01/2000,";
                                    using (StreamWriter sw = new StreamWriter(strTxtFilePath, true))
                                    {
                                        sw.WriteLine(strTagPrint);
                                    }
                                }
                                trNoForBug = 15;

                                // After a 1.5-second pause the external program starts with the
                                // option text, and the method blocks until it exits. In edit mode
                                // it starts only when at least one tag record was written.
                                if (Page_boEditMode == false)
                                {
                                    Thread.Sleep(1500);
                                    System.Diagnostics.Process process = System.Diagnostics.Process.Start(Path.Combine(strLocationTxt, "ts.exe"), strTagOption);
                                    process.WaitForExit();
                                }
                                else
                                {
                                    if (tmpNoDC + tmpNoShirt > 0)
                                    {
                                        Thread.Sleep(1500);
                                        System.Diagnostics.Process process = System.Diagnostics.Process.Start(Path.Combine(strLocationTxt, "ts.exe"), strTagOption);
                                        process.WaitForExit();
                                    }
                                }
                                trNoForBug = 16;
                            }
                        }
                    // Every reprint ends here. It returns to history and skips saving, shirt
                    // copies, new tags, navigation and deposit recording below.
                    returnToHistory();
                    return;
                }

                // For an edited invoice, the drop date is kept or reset according to
                // EditedDateOption. updateOLDInvoice runs before saveNEWInvoice, and then
                // EditCopies slips of the chosen type print, as on a reprint.
                if (Page_boEditMode == true && Page_boReprint == false)
                {

                    if (Common.Options.EditedDateOption == 1 && Page_boEditMode == true)
                    {
                        slip.DropDate = Page_OriginalDropDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }

                    trNoForBug = 17;
                    updateOLDInvoice();
                    trNoForBug = 18;
                    saveNEWInvoice();
                    trNoForBug = 19;
                    for (int i = 0; i < EditCopies; i++)
                    {
                        if (WhatCopiesLive == 1)
                            if (BusinessInfo.BusinessName.ToUpper().Contains("A 1 DRY"))
                                RawPrinterHelper.PrintString(PrinterName, strTags);
                            else
                                RawPrinterHelper.PrintString(PrinterName, strItems42);
                        else if (WhatCopiesLive == 2)
                            RawPrinterHelper.PrintString(PrinterName, strRecieptA);
                        else if (WhatCopiesLive == 3)
                            RawPrinterHelper.PrintString(PrinterName, strRecieptB);
                    }
                    trNoForBug = 20;
                }
                else
                {
                    // Hold mode prints and saves nothing in this branch. Quick mode also runs
                    // updateOLDInvoice and then saveNEWInvoice, and prints NoOfQuickEditCopies
                    // slips: index 1 is the store copy, index 2 the customer copy, and any other
                    // index the store copy. Example: 3 copies print store, store, customer.
                    if (!Page_boHoldMode)
                    {
                        if (Page_boQuickMode)
                        {
                            updateOLDInvoice();
                            saveNEWInvoice();
                            for (int i = 0; i < Common.Options.NoOfQuickEditCopies; i++)
                            {
                                if (i == 1)
                                    RawPrinterHelper.PrintString(PrinterName, strRecieptA);
                                else if (i == 2)
                                    RawPrinterHelper.PrintString(PrinterName, strItems42);
                                else
                                    RawPrinterHelper.PrintString(PrinterName, strRecieptA);
                            }
                        }
                        else
                            if (Page_boReprint == false)
                        {
                            trNoForBug = 21;
                            // A new drop is saved with saveInvoice before anything prints, so a
                            // printing error leaves the invoice saved.
                            saveInvoice();
                            // tmpStart 1 skips index 0, the customer copy, when the one-copy flag
                            // is set and PrintOneOption is One.
                            int tmpStart = 0;
                            if (Page_OneCopyFlag && Common.Options.PrintOneOption == (int)Enum_OOO.One)
                                tmpStart = 1;
                            else
                                tmpStart = 0;

                            // The copy count starts at NoOfDropCopies, or at the asked number
                            // under the Flex option. A delivery customer with NoOfDeliveryCopies
                            // set gets drop plus delivery copies, which replaces any asked number.
                            // The two-copy shirt setting adds one when there are shirts. One
                            // business-name match with wash-fold pieces forces 2. Example: 2 drop
                            // copies, 1 delivery copy and shirts under Two give 4.
                            int noOfCopies = Common.Options.NoOfDropCopies;
                            if (Common.Options.AskHowManyInvoices == (int)Enum_OOO.Flex)
                                noOfCopies = iNoOfInvoices_Ask;

                            if (Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                            {
                                noOfCopies = Common.Options.NoOfDropCopies + Common.Options.NoOfDeliveryCopies;
                            }

                            if (Common.Options.NoOfShirtCopies == (int)Enum_OOO.Two && Page_ShirtPcs > 0)
                                noOfCopies++;
                            trNoForBug = 22;
                            if ((BusinessInfo.BusinessName.ToUpper().Contains("NEW 31")) && Page_WashFoldPcs > 0)
                            {
                                noOfCopies = 2;
                            }
                            // Only this path converts the tag text and the customer copy with
                            // Utf8ToUtf16 before printing. The store copy is sent as built.
                            strTags = Common.GlobalModules.Utf8ToUtf16(strTags);
                            strItems42 = Common.GlobalModules.Utf8ToUtf16(strItems42);
                            // Index 0 prints the customer copy (or the tag text for one
                            // business-name match) unless the one-copy button is pink. Every other
                            // index prints the store copy. When the count is 1, index 0 prints the
                            // store copy. Example: 3 copies print customer, store, store.
                            for (int i = tmpStart; i < noOfCopies; i++)
                            {
                                if (i == 0 && noOfCopies != 1)
                                {
                                    if (btnOneCopy.Background != System.Windows.Media.Brushes.LightPink)
                                    {
                                        if (BusinessInfo.BusinessName.ToUpper().Contains("A 1 DRY"))
                                            RawPrinterHelper.PrintString(PrinterName, strTags);
                                        else
                                            RawPrinterHelper.PrintString(PrinterName, strItems42);
                                    }
                                }
                                else
                                    RawPrinterHelper.PrintString(PrinterName, strRecieptA);
                            }
                            trNoForBug = 23;
                        }
                    }
                }
                // The shirt copy prints once for the One setting, once for setting 9 when there
                // are dry-cleaning pieces, and not at all for Two, whose extra slip was added to
                // the drop count as a store copy. This step runs for new drops, edits, quick edits
                // and holds alike.
                if (Page_ShirtPcs > 0)
                {
                    trNoForBug = 24;
                    int NoOfShirts = 0;
                    if (Common.Options.NoOfShirtCopies == (int)Enum_OOO.One)
                        NoOfShirts = 1;
                    if (Common.Options.NoOfShirtCopies == (int)Enum_OOO.Two)
                        NoOfShirts = 0;

                    // Shirt by DC = 9
                    if (Common.Options.NoOfShirtCopies == 9 && Page_DryCleaningPcs > 0)
                        NoOfShirts = 1;
                    for (int i = 0; i < NoOfShirts; i++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, strRecieptB);
                    }
                }
                trNoForBug = 25;


                // New tags print unless tag printing is off ("0") or the no-tag button is pink.
                // The same printer-name and "S" checks apply as on a reprint.
                if (Common.SettingInfo.TagPrinterOption != "0" && btnNoTag.Background != System.Windows.Media.Brushes.LightPink)
                {

                    bool PrintTagLive = true;
                    if (Common.SettingInfo.TagPrinterName.Contains("Star700"))
                    {
                        if ((PrintTagLive == true) && (Common.SettingInfo.TagPrinterOption.Contains("S")))
                        {

                            trNoForBug = 26;
                            String strTagOption = Common.SettingInfo.TagPrinterOption.Substring(1);
                            // Shirt tags default to slip.LDPcs and dry-clean tags to the remaining
                            // pieces. Example: 6 pieces with 2 LD give 4 dry-clean tags and 2
                            // shirt tags.
                            int tmpNoShirt = slip.LDPcs;
                            int tmpNoDC = slip.Pieces - slip.LDPcs;
                            if (Common.SettingInfo.TagShirtPrint == "0")
                            {
                                tmpNoShirt = 0;
                            }

                            String strLocationTxt = Directory.GetCurrentDirectory();

                            String strParameter = "parameter.txt";
                            strLocationTxt = @"C:\Global\";

                            String strTxtFilePath = Path.Combine(strLocationTxt, strParameter);
                            String tmpValue = "";
                            tmpValue = strTagOption.Substring(0, 1);
                            tmpValue += ",";
                            tmpValue += string.Format("{0:D6}", Page_invoiceNo);
                            tmpValue += ",";
                            int tmpCountAll = customer.LastName.Length + customer.FirstName.Length;
                            trNoForBug = 27;
                            if (tmpCountAll < 14)
                            {
                                tmpValue += customer.LastName.ToUpper();
                                tmpValue += ",";
                                tmpValue += customer.FirstName.ToUpper();
                                tmpValue = tmpValue.PadRight(tmpValue.Length + (13 - tmpCountAll));
                            }
                            else
                            {
                                String tmpLFName = "";

                                if (customer.LastName.Length > 14)
                                    tmpLFName = customer.LastName.Substring(0, 14) + ",";
                                else
                                {
                                    tmpLFName = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                                }
                                tmpValue += tmpLFName;
                            }
                            trNoForBug = 28;
                            tmpValue += ",";

                            tmpValue += customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                            tmpValue += ",";
                            // Here the due part comes from the due-day and due-date labels, with
                            // month and day padded to two digits, so "3/5" becomes "03/05". A date
                            // label with fewer than two '/' parts, or with non-numeric parts,
                            // throws into the catch block.
                            tmpValue += lblDueDay.Content.ToString();
                            tmpValue += " ";
                            String[] arrDT = lblDueDate.Content.ToString().Split('/');
                            arrDT[0] = string.Format("{0:D2}", Convert.ToInt16(arrDT[0]));
                            arrDT[1] = string.Format("{0:D2}", Convert.ToInt16(arrDT[1]));
                            tmpValue += arrDT[0] + "/" + arrDT[1];
                            tmpValue += ",";
                            tmpValue += DateTime.Now.ToString("ddd", (CultureInfo.InvariantCulture));
                            tmpValue += " ";
                            tmpValue += DateTime.Now.ToString("MM/dd", (CultureInfo.InvariantCulture));
                            tmpValue += ",";
                            File.Delete(strTxtFilePath);
                            trNoForBug = 29;
                            // In edit mode the dialog's tag counts replace the slip-based counts.
                            if (Page_boEditMode == true)
                            {
                                tmpNoDC = NoDCTagLive;
                                tmpNoShirt = NoShirtTagLive;
                            }
                            trNoForBug = 30;
                            // The first slip.ALPcs dry-clean tags are marked AL and the rest DC.
                            // Example: 4 tags with ALPcs 1 give one AL record and three DC
                            // records.
                            for (int i = 0; i < tmpNoDC; i++)
                            {
                                String strTagPrint = "";
                                if (i < slip.ALPcs)
                                    strTagPrint = tmpValue + "AL,,1,01/01/2000,";
                                else
                                    strTagPrint = tmpValue + "DC,,1,01/01/2000,";
                                using (StreamWriter sw = new StreamWriter(strTxtFilePath, true))
                                {
                                    sw.WriteLine(strTagPrint);
                                }
                            }
                            trNoForBug = 31;
                            // Shirt tags draw on the same shared starch counters as on a reprint.
                            // Once those run out, records end with a fallback text that has no
                            // starch code.
                            for (int i = 0; i < tmpNoShirt; i++)
                            {
                                String strTagPrint = tmpValue + "LD,";
                                if (intNoStarch != 0)
                                {
                                    strTagPrint = strTagPrint + "NO,1,01/01/2000,";
                                    intNoStarch--;
                                }
                                else if (intLgtStarch != 0)
                                {
                                    strTagPrint = strTagPrint + "LGT,1,01/01/2000,";
                                    intLgtStarch--;
                                }
                                else if (intMedStarch != 0)
                                {
                                    strTagPrint = strTagPrint + "MED,1,01/01/2000,";
                                    intMedStarch--;
                                }
                                else if (intHvyStarch != 0)
                                {
                                    strTagPrint = strTagPrint + "HVY,1,01/01/2000,";
                                    intHvyStarch--;
                                }
                                else if (intExtHvyStarch != 0)
                                {
                                    strTagPrint = strTagPrint + "EXT,1,01/01/2000,";
                                    intExtHvyStarch--;
                                }
                                else
                                    strTagPrint = strTagPrint + " 1,01/01/2000,";
                                using (StreamWriter sw = new StreamWriter(strTxtFilePath, true))
                                {
                                    sw.WriteLine(strTagPrint);
                                }
                            }
                            trNoForBug = 32;

                            // As on a reprint, a 1.5-second pause and a blocking run of the
                            // external program follow. In edit mode this happens only when there
                            // are tags.
                            if (Page_boEditMode == false)
                            {
                                trNoForBug = 33;
                                Thread.Sleep(1500);
                                System.Diagnostics.Process process = System.Diagnostics.Process.Start(Path.Combine(strLocationTxt, "ts.exe"), strTagOption);
                                process.WaitForExit();
                                trNoForBug = 34;
                            }
                            else
                            {
                                if (tmpNoDC + tmpNoShirt > 0)
                                {
                                    Thread.Sleep(1500);
                                    System.Diagnostics.Process process = System.Diagnostics.Process.Start(Path.Combine(strLocationTxt, "ts.exe"), strTagOption);
                                    process.WaitForExit();
                                }
                            }
                            trNoForBug = 35;
                        }

                    }
                }
                trNoForBug = 36;



                // Outside edit mode the method moves to the main screen. An edited invoice goes to
                // the login screen when checkPassword is set, passing along which screen it came
                // from, or to customer search otherwise.
                if (Page_boEditMode == false)
                {
                    MainR pageMainR = new MainR();
                    Common.GlobalModules.JumpToWindow(this, pageMainR);
                }
                else
                {
                    if (Page_boEditMode == true && Page_boReprint == false)
                    {
                        if (SettingInfo.checkPassword == true)
                        {
                            if (FromScreen == (int)EnumScreenFrom.DropOpen)
                            {
                                MainModule.Drop.Login pageL = new MainModule.Drop.Login((int)EnumScreenFrom.DropOpen);
                                pageL.FromScreen = (int)EnumScreenFrom.DropOpen;
                                Common.GlobalModules.JumpToWindow(this, pageL);
                            }
                            else
                            {
                                MainModule.Drop.Login pageL = new MainModule.Drop.Login((int)EnumScreenFrom.DropOpenLive);
                                pageL.FromScreen = (int)EnumScreenFrom.DropOpenLive;
                                Common.GlobalModules.JumpToWindow(this, pageL);
                            }
                        }
                        else
                        {
                            SearchCustomer pageSC = new SearchCustomer();
                            pageSC.FromScreen = (int)EnumScreenFrom.Default;
                            Common.GlobalModules.JumpToWindow(this, pageSC);
                        }
                    }
                    else
                        if (Page_boReprint == true && Page_boReprint == true)
                    {
                        Royal.More.HistoryR pgHR = new Royal.More.HistoryR(Convert.ToInt32(customer.ID));
                        pgHR.CustomerName = customer.LastName + "," + customer.FirstName;
                        pgHR.CustomerPhoneNo = customer.PhoneArea + customer.PhoneMid + customer.PhoneLast;
                        pgHR.CustomerAddress = customer.Address + " " + customer.City + ", " + customer.State + " " + customer.Zipcode;
                        pgHR.InvoiceNo = Page_EditInvoiceNo.ToString();
                        pgHR.FromScreen = (int)EnumScreenFrom.HistoryReDrop;
                        Common.GlobalModules.JumpToWindow(this, pgHR);
                    }
                }
                // Payments taken now are recorded in the income table after navigation, except
                // when a card deposit went through card integration (CCIntegration "1"). With
                // non-negative change, cash is recorded net of change: $50 cash and $12.50 change
                // record $37.50. Negative change records the cash as given.
                if (slip.DepositCredit > 0 && Common.SettingInfo.CCIntegration == "1")
                { }
                else
                {
                    if (Page_Cash + Page_Check + Page_Card > 0)
                    {
                        trNoForBug = 37;
                        if (Page_Change < 0)
                            saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash, Page_Card, Page_Check, 1);
                        else
                            saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash - Page_Change, Page_Card, Page_Check, 1);
                    }
                }
                trNoForBug = 38;
            }
            catch (Exception trErr)
            {
                // Any exception is logged with the progress marker and shown in a message box.
                // Work already done, such as saved invoices, printed slips or written tag files,
                // is not undone.
                GlobalModules.writeMessageToFile("r - Drop Off-btnPrint_Click() : TrNo " + trNoForBug.ToString() + " " + trErr.Message.ToString());
                MessageBox.Show("r - Drop Off-btnPrint_Click() : " + trErr.Message.ToString());
            }

        }

    }
}
