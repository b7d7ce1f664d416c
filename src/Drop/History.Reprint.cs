/*
 * Reprints a stored drop-off slip from the History view as raw printer command text and can also
 * write a tag parameter file and run an external tag-printing program. The click handler loads the
 * slip named by Page_invoiceID and asks how many copies and which tags to print. It then builds a
 * shared header (business details, date, customer, barcode), an item section and a totals section,
 * and joins them into a short receipt and a long receipt. Copies go to PrinterName through
 * RawPrinterHelper, followed by separate shirt and household receipts when those piece counts are
 * positive. State is shared through page fields such as slip, customer, Page_InvoiceNo, the piece
 * counters and the starch counters, which the tag step uses up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.IO;
using System.Threading;
using System.Speech.Synthesis;
using System.Diagnostics;

using MainModule.Model;
using MainModule.Common;
using System.Data.SqlClient;
using System.Speech.Recognition;
using System.Windows.Interop;

using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using Spire.Pdf;
using System.Printing;
using System.Drawing.Printing;
using Spire.Pdf.Graphics;
using System.Windows.Media.Animation;
using System.Windows.Forms;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for History.xaml
    /// </summary>
    public partial class History : System.Windows.Controls.UserControl
    {
        #region Reprint 
        /// <summary>
        /// Rebuilds and prints the receipt for the invoice in Page_invoiceID, then handles tag
        /// output. The steps run strictly in order: load the slip, check the piece count, choose
        /// copies, compose the header, compose the items and totals, print receipts, then write
        /// tags. An early return at the piece check, the version branch or a dialog cancel skips
        /// everything after it, including tags.
        /// </summary>
        private void btnReprint_Click_0627(object sender, RoutedEventArgs e)
        {
            try
            {
                // step 01. Get Slip from DB based on invoceID
                getInvoiceInfoFromDB(Page_invoiceID);
                // The slip loader fills lblTotalPcs, and a label reading "0" means the slip has no
                // items. In that case the user is told, and nothing is printed or written to the
                // tag file.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK m_dlgOK = new dlgOK { StrInformation = "You didn't select any items!" };
                    m_dlgOK.ShowDialog();
                    return;
                }

                // Version 1 uses its own grid rearrangement and print routine and returns, so none
                // of the receipt or tag steps below run for it.
                if (Options.Version == 1)
                {
                    reOrganizeInVoiceGrid();
                    reprintRoyal();
                    return;
                }

                // The three piece counters are cleared before the body strings are built. The
                // shirt and household receipts further down print only when these counters are
                // above zero.
                Page_intLaundryPcs = 0;
                Page_intShirtPcs = 0;
                Page_intHHPcs = 0;

                #region Local variabel
                bool ShirtTag = false;
                bool DCTag = true;

                string strPrtBody = "";
                bool blnBalanceLater = false;
                bool blnEdit = false;
                bool blnQuickEdit = false;
                bool blnReprint = false;
                bool boSameDay = false;
                // intAppendCopy stays zero unless the copies dialog returns OK, and it sets how
                // many receipts the plain print path sends.
                int intAppendCopy = 0;

                #endregion

                #region Local data division
                // same day fee
                if (slip.DropDate.ToShortDateString() == slip.DueDate.ToShortDateString())
                {
                    // Comparing short date strings ignores the time of day: a drop at 10:00 and a
                    // due time of 18:00 on the same date give true, which adds the SAME DAY
                    // SERVICE banner later.
                    boSameDay = true;
                }
                else
                {
                    boSameDay = false;
                }

                DateTime editDateTime = slip.DropDate;
                // Information to print
                string strMemo = slip.InvoiceMemo;
                // strDue holds the upper-case day abbreviation of the due date and strPickupTime
                // its month/day. Both are used only in the tag line.
                string strDue = string.Format("{0:ddd}", slip.DueDate).ToUpper();
                string strPickupTime = slip.DueDate.ToString("MM/dd");
                // strDie carries the same-day surcharge text from StrCom1. It is printed as stored
                // when the total differs from the subtotal and the text is not "0.00".
                string strDie = slip.StrCom1;

                #endregion
                

                // Step 02 : Select Copies of Tag print
                dlgHowManyCopies m_dlgHowManyCopies = new dlgHowManyCopies();
                if (SettingInfo.PrtAltCondition == "1")
                {
                    // The alteration flag follows PrtAltCondition, the same setting that later
                    // appends ConditionMsg1 to the receipt.
                    m_dlgHowManyCopies.AlterationMessage = 1;
                }
                else
                {
                    m_dlgHowManyCopies.AlterationMessage = 0;
                }
                // Default tag counts come from the slip: shirt tags equal LDPcs and dry-clean tags
                // take the remaining pieces, so 10 pieces with 4 LDPcs give 4 shirt and 6
                // dry-clean tags. The chained assignment also stores them in the page fields read
                // by the tag step.
                m_dlgHowManyCopies.NoShirtTag = Page_NoShirtTag = slip.LDPcs;
                m_dlgHowManyCopies.NoDCTag = Page_NODCTag = slip.Pieces - slip.LDPcs;
                m_dlgHowManyCopies.ShowDialog();
                // OK replaces the copy count, tag choices and tag counts with the user's values,
                // and Cancel stops the reprint before anything prints. Any other result keeps the
                // defaults above: zero appended copies, dry-clean tags on and shirt tags off.
                if (m_dlgHowManyCopies.DialogResult == DialogResult.OK)
                {
                    intAppendCopy = m_dlgHowManyCopies.TotalCopies;
                    ShirtTag = m_dlgHowManyCopies.ShirtTag;
                    DCTag = m_dlgHowManyCopies.DCTag;
                    Page_NoShirtTag = m_dlgHowManyCopies.NoShirtTag;
                    Page_NODCTag = m_dlgHowManyCopies.NoDCTag;
                }
                else if(m_dlgHowManyCopies.DialogResult==DialogResult.Cancel)
                {
                    return;
                }


                // Step 03-01 : Organize INVOICE
                //    Print Business Information
                strPrtBody = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn +
                    BusinessInfo.BusinessName.ToUpper() + "\n";
                //    Print Phone No.
                strPrtBody += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                
                //    Print Address
                strPrtBody += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" +
                     BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";

                // Print created Date with day of weeks
                if (Options.EditedDateOption == 1 && blnEdit != false)
                {
                    strPrtBody += string.Format("{0:ddd}", editDateTime).ToUpper() + " " +
                    string.Format("{0:d}", editDateTime) + " " + string.Format("{0:T}", editDateTime);
                }
                else
                {
                    // The date line shows the moment of printing (day abbreviation, short date and
                    // long time), not the slip's drop date.
                    strPrtBody += string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " +
                       string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
                }

                strPrtBody += "\n\n";
                // step 04 : Print Customer Inofrmation 
                if (SettingInfo.InvoiceType == 0)
                {
                    // Layout 0 prints the pickup date in large type, then the invoice number as
                    // text, the barcode, the upper-case name and the full phone number.
                    string strPickupDateElite = getPickupDateElite();
                    strPrtBody += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + strPickupDateElite + RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    strPrtBody += "\n\n";

                    #region Old PrintOut print barcode only
                    strPrtBody += RawPrinterHelper.escCenter;

                    if (blnEdit)
                    {
                        strPrtBody += RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "E";
                    }
                    else if (blnQuickEdit)
                    {
                        strPrtBody += RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "Q";
                    }
                    else
                    {
                        strPrtBody += RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString();
                    }
                    strPrtBody += "\n";

                    // print barcode first
                    strPrtBody += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin
                        + Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    strPrtBody += "\n";
                    strPrtBody += RawPrinterHelper.escBigCharOn + customerName.ToString().ToUpper();
                    strPrtBody += "\n";
                    strPrtBody += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
                    #endregion                    
                }
                else if (SettingInfo.InvoiceType == 1)
                {
                    // Layout 1 prints the name first, then a phone line that also carries the
                    // employee name right-aligned.
                    strPrtBody += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + customerName.ToString().ToUpper();
                    strPrtBody += "\n";
                    string strName = getEmployeeName();

                    // Upper-casing both sides makes the match case-insensitive, so "owner" or
                    // "OWNER" prints as Manager. PrintEmployeeID 0 then blanks the name whatever
                    // it was.
                    if (strName.ToUpper() == ("Owner").ToUpper())
                    {
                        strName = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    {
                        strName = "";
                    }

                    // PhoneNoShow 0 masks all but the last part of the number, 1 prints it in
                    // full, and any other value omits the phone line. PadLeft(20) right-aligns the
                    // employee name in 20 columns, so "Manager" gets 13 leading spaces.
                    if (Options.PhoneNoShow == 0)
                    {
                        strPrtBody += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight
                       + "Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strName.PadLeft(20) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strPrtBody += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight
                       + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strName.PadLeft(20) + "\n";
                    }

                  


                    string strPickupDateElite = getPickupDateElite();
                    // With PrintTopReady 1, the first three characters of the pickup date are
                    // printed right-aligned above the barcode.
                    if (Options.PrintTopReady == 1)
                    {
                        strPrtBody += RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strPickupDateElite.Substring(0, 3).ToUpper();
                        strPrtBody += "\n";
                    }

                    #region Old PrintOut print barcode only
                    strPrtBody += RawPrinterHelper.escCenter;

                    if (blnEdit)
                    {
                        strPrtBody += RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "E";
                    }
                    else if (blnQuickEdit)
                    {
                        strPrtBody += RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "Q";
                    }
                    else
                    {
                        strPrtBody += RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString();
                    }

                    strPrtBody += "\n";

                    // print barcode first
                    strPrtBody += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    #endregion
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    // Layout 2 puts the optional ready line and barcode first. The title-cased
                    // name and the phone line follow, indented by two spaces, with the employee
                    // name padded to 18 columns.
                    string strPickupDateElite = getPickupDateElite();
                    if (Options.PrintTopReady == 1)
                    {
                        strPrtBody += RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + strPickupDateElite.Substring(0, 3).ToUpper();
                        strPrtBody += "\n";
                    }

                    #region Old PrintOut print barcode only
                    strPrtBody += RawPrinterHelper.escCenter;

                    if (blnEdit)
                    {
                        strPrtBody += RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "E";
                    }
                    else if (blnQuickEdit)
                    {
                        strPrtBody += RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "Q";
                    }
                    else
                    {
                        strPrtBody += RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString();
                    }
                    strPrtBody += "\n";

                    // print barcode first
                    strPrtBody += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin
                        + Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    #endregion
                    strPrtBody += RawPrinterHelper.escClear + "\n";
                    string strName = GlobalModules.UppercaseWords(customerName);
                    strPrtBody += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + " " + strName;
                    strPrtBody += "\n";
                    string strName1 = getEmployeeName();
                    if (strName1.ToUpper() == ("Owner").ToUpper())
                    {
                        strName1 = "Manager";
                    }
                    if (Options.PrintEmployeeID == 0)
                    {
                        strName1 = "";
                    }
                    
                    
                    if (Options.PhoneNoShow == 0)
                    {
                        strPrtBody += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight
                       + "  Phone No. : (***) *** -" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strName1.PadLeft(18) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        strPrtBody += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight
                       + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + RawPrinterHelper.escBigCharOff + strName1.PadLeft(18) + "\n";
                    }
                }

             
                // The double rule ends the header. Every receipt variant, including the shirt and
                // household ones, starts with the text built up to here.
                strPrtBody += "\n" + RawPrinterHelper.escClear + "================================================";

                // step 04-02 : Body part 

                // Get body String
                string strBody0 = RawPrinterHelper.escEmpOn + getBodyString();

                strBody0 += "------------------------------------------------";
                string strBody = "";
                // TotalHowShow 1 splits the total into dry-clean and shirt counts, so a label of
                // "10" with 3 shirt pieces prints "(D:7, S:3)". Mode 0 adds "(S3)" only when shirt
                // pieces exist, and any other value leaves only the separator lines.
                if (Options.TotalHowShow == 0)
                {
                    strBody = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (Page_intShirtPcs > 0)
                    {
                        strBody += RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                }
                else if (Options.TotalHowShow == 1)
                {
                    strBody = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOn + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                }
                strBody += "\n";
                strBody += RawPrinterHelper.escClear + "------------------------------------------------";
                strBody += "\n";

                // Organize Money part
                strBody +=  RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                strBody += "\n";

                // The discount and tax lines print only when their values are positive.
                if (slip.Discount > 0)
                {
                    strBody += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" + ("-$" + slip.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

              
                if (slip.Tax > 0)
                {
                    strBody += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The surcharge and total lines appear only when Amount differs from Subtotal.
                // With no discount, tax or surcharge, the receipt shows the subtotal alone.
                if (slip.Amount != slip.Subtotal)
                {
                    if (strDie != "0.00")
                    {
                        strBody += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + strDie).PadLeft(10) + "\n";
                    }
                    strBody += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    strBody += "\n";
                }

                // Deposit is the sum of the cash, credit and check deposits and is printed even
                // when zero.
                decimal decDeposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                strBody += " Deposit :" + ("$" + decDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                strBody += "\n";


                // Status codes 1 and 2 print LATER instead of an amount and skip the prepaid
                // banner. Other codes print the balance, with a space after "$" for layouts 1 and
                // 2, and add PREPAID when the balance is exactly zero.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    strBody += RawPrinterHelper.escDoubleHeight + " Balance :" + ("LATER").PadLeft(10) + "\n";
                }
                else
                {
                    if (SettingInfo.InvoiceType == 0)
                    {
                        strBody += RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 1)
                    {
                        strBody += RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    else if (SettingInfo.InvoiceType == 2)
                    {
                        strBody += RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    strBody += "\n";

                    if (slip.Balance == 0)
                    {
                        strBody += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
                    }
                }

                // sub message from XL
                if (SettingInfo.PrtAltCondition == "1")
                {
                    strBody += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + SettingInfo.ConditionMsg1 + "\n";
                }

                // print 'BOX' 
                string strBoxShirt = "";
                if (Page_boBox)
                {
                    strBoxShirt = RawPrinterHelper.escClear + RawPrinterHelper.escLeft + RawPrinterHelper.escBarcodeNo02 + " BOX \n";
                    strBody += strBoxShirt;
                }

                // print if it is a delivery orders.
                if (customer.Delivery == "True")
                {
                    strBoxShirt = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn
                        + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                    strBody += strBoxShirt;
                }

             
                if (SettingInfo.InvoiceType == 1)
                {
                    string strPickupDateElite = getPickupDateElite();
                    strBody += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    // Layouts 1 and 2 end with a ready block: the first three characters of the
                    // pickup date in the barcode-number style, then the rest in big characters.
                    strBody += RawPrinterHelper.escBarcodeNo + strPickupDateElite.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strPickupDateElite.Substring(3) + "\n";
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    string strPickupDateElite = getPickupDateElite();
                    strBody += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                    strBody += RawPrinterHelper.escBarcodeNo + strPickupDateElite.Substring(0, 3) + RawPrinterHelper.escBigCharOn + strPickupDateElite.Substring(3) + "\n";
                }
                              



                // Same day service
                if (boSameDay)
                {
                    strBody += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
                }

                // special memo to customers
                if (strMemo != "")
                {
                    strBody += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + strMemo + "\n";
                }
                if ((customer.InvoiceNote != ""))
                {
                    strBody += RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
                }

                // Print Business Hours
                string strInvoice2 = "";
                // strInvoice2 copies strBody at this point and then adds the business hours when
                // enabled, the credit and thank-you lines, and its own feed and cut. strBody gets
                // its credit line and cut separately, so the two variants differ only in the hours
                // and thank-you text.
                if (Options.PrintBusinessHours == 0)
                {
                    strInvoice2 = strBody + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }
                else
                {
                    strInvoice2 = strBody + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + SettingInfo.businessHour1 + "\n" + SettingInfo.businessHour2 + "\n" + SettingInfo.businessHour3 + "\n" + SettingInfo.businessHour4 + "\n";
                }


                // Credit is parsed with Convert.ToDecimal. Text that is not a number makes the
                // conversion throw, which ends the reprint in the catch block before any copy is
                // printed. The stored text is printed as is.
                if (Convert.ToDecimal(customer.Credit) > 0)
                {
                    strInvoice2 += RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                    strBody += "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                }
                // add Thank you message
                strInvoice2 += RawPrinterHelper.escCenter + "Thank you very much.\n";

                // Each variant ends with three line feeds followed by the cut command.
                strInvoice2 += "\n\n\n";
                strInvoice2 += RawPrinterHelper.escCutPaperAfterFeed;
                strInvoice2 += "\n";

                strBody += "\n\n\n";
                strBody += RawPrinterHelper.escCutPaperAfterFeed;
                strBody += "\n";
                // set Body string
                string strInvoice01 = strPrtBody + "\n" + strBody0 + "\n" + strBody + "\n";

                // set body2 String
                string strInvoice02 = strPrtBody + "\n" + strBody0 + "\n" + strInvoice2 + "\n";

                if (blnEdit)
                {
                    if (Options.EditedDateOption == 1 && blnEdit != false)
                    {
                        slip.DropDate = editDateTime;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }
                }
                else if (blnReprint)
                {
                    for (int i = 0; i < Options.NoOfDropCopies; i++)
                        RawPrinterHelper.PrintString(PrinterName, strInvoice01);
                }
                else if (blnQuickEdit)
                {
                    for (int i = 0; i < Options.NoOfQuickEditCopies; i++)
                        RawPrinterHelper.PrintString(PrinterName, strInvoice01);
                }
                else
                {
                    // step 04-03 : Extra copy if need from boxes
                    int intPrintOne = 0;
                    // intPrintOne is both the starting index and the loop counter. Starting it at
                    // 1 skips index 0, the long receipt, so one fewer copy prints.
                    if (blnBalanceLater && Options.PrintOneOption == 1)
                    {
                        intPrintOne = 1;
                    }
                    else
                    {
                        intPrintOne = 0;
                    }

                    int tmpCopy = intAppendCopy;

                    // For delivery customers, when delivery copies are configured, the count
                    // becomes NoOfDropCopies plus NoOfDeliveryCopies (1 + 2 = 3, for example).
                    // This replaces the number chosen in the dialog.
                    if (Options.NoOfDeliveryCopies > 0)
                    {
                        if (customer.Delivery == "True")
                            tmpCopy = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }


                    // Index 0 prints the long receipt and every later index prints the short one,
                    // so 3 copies give one long and two short receipts. A count of zero prints no
                    // receipt.
                    for (; intPrintOne < tmpCopy; intPrintOne++)
                    {
                        if (intPrintOne == 0)
                            RawPrinterHelper.PrintString(PrinterName, strInvoice02);
                        else
                            RawPrinterHelper.PrintString(PrinterName, strInvoice01);
                    }

                    // Shirt receipts reuse the header with the shirt item list, the shirt piece
                    // count and a SHIRT marker, once per configured shirt copy.
                    if (Page_intShirtPcs > 0)
                    {
                        for (int i = 0; i < Options.NoOfShirtCopies; i++)
                        {
                            if (SettingInfo.InvoiceType == 1)
                            {
                                // For layout 1, the phone text is overwritten in place with 26
                                // spaces, the length of a full line such as "Phone No. : (212)
                                // 555-1234". Because strPrtBody itself changes, later iterations
                                // find no match, and the household receipts also get the blanked
                                // header.
                                int loc = strPrtBody.IndexOf("Phone No. :");
                                if (loc >= 0)
                                {
                                    strPrtBody = strPrtBody.Remove(loc, 26);

                                    strPrtBody = strPrtBody.Insert(loc, "                          ");
                                }
                            }
                            strBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getShirtBodyString();
                            strBody += "------------------------------------------------";

                            // The shirt piece count is printed in the barcode-number style,
                            // followed by " Pcs" in normal size.
                            strInvoice2 = RawPrinterHelper.escBarcodeNo01 + " " + Page_intShirtPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";
                            strInvoice2 += "\n";
                            strInvoice2 += RawPrinterHelper.escClear + "------------------------------------------------";
                            strInvoice2 += "\n\n";

                            // With a box, BOX and SHIRT share one left-aligned line; otherwise
                            // SHIRT is centered alone.
                            if (Page_boBox)
                            {
                                strBoxShirt = RawPrinterHelper.escClear + RawPrinterHelper.escLeft + RawPrinterHelper.escBarcodeNo02 + "BOX ";
                                strInvoice2 += strBoxShirt;
                                strInvoice2 += RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                strInvoice2 += "\n\n";
                            }
                            else
                            {
                                strInvoice2 += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                strInvoice2 += "\n";
                            }

                            // Only layout 1 repeats the whole pickup date in big characters under
                            // Ready; the other layouts add a blank line instead.
                            if (SettingInfo.InvoiceType == 1)
                            {
                                string strPickupDateElite = getPickupDateElite();
                                strInvoice2 += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strInvoice2 += RawPrinterHelper.escBigCharOn + strPickupDateElite + "\n\n";
                            }
                            else
                            {
                                strInvoice2 += "\n";
                            }


                            strInvoice2 += RawPrinterHelper.escCutPaperAfterFeed;
                            strInvoice2 += "\n";
                            string strInvoice03 = strPrtBody + "\n" + strBody + "\n" + strInvoice2 + "\n";

                            RawPrinterHelper.PrintString(PrinterName, strInvoice03);
                        }
                    }

                    // Household receipts follow the shirt structure with the household item list
                    // and a HOUSEHOLD marker. They do not blank the phone themselves but use any
                    // blanking already done to strPrtBody.
                    if (Page_intHHPcs > 0)
                    {
                        for (int i = 0; i < Options.NoOfHHCopies; i++)
                        {
                            strBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();
                            strBody += "------------------------------------------------";

                            strInvoice2 = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs";
                            strInvoice2 += "\n";
                            strInvoice2 += RawPrinterHelper.escClear + "------------------------------------------------";
                            strInvoice2 += "\n\n";
                            strInvoice2 += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                            strInvoice2 += "\n\n";

                            if (SettingInfo.InvoiceType == 1)
                            {
                                string strPickupDateElite = getPickupDateElite();
                                strInvoice2 += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                                strInvoice2 += RawPrinterHelper.escBigCharOn + strPickupDateElite + "\n\n";
                            }
                            else
                            {
                                strInvoice2 += "\n";
                            }


                            strInvoice2 += RawPrinterHelper.escCutPaperAfterFeed;
                            strInvoice2 += "\n";
                            string strInvoice03 = strPrtBody + "\n" + strBody + "\n" + strInvoice2 + "\n";
                            RawPrinterHelper.PrintString(PrinterName, strInvoice03);
                            
                        }
                    }
                }
                     

                #region Start PRT 
                // Print Tags
                //step 01 TagPrinterOption:Position
                //   : "0" --> No Tag Print
                //   : "S" --> At the solid
                if (SettingInfo.TagPrinterOption != "0")
                {
                    bool blnPrint = true;
                    // Option to let user print if SameDay
                    if ((customer.wholeSaleCustomer) || (blnEdit && SettingInfo.editTagPrinting == 0))
                    {
                        dlgYesNo m_dlgYesNo = new dlgYesNo();
                        m_dlgYesNo.MyQuestion = "Do you want to print tags?";

                        m_dlgYesNo.ShowDialog();
                        if (m_dlgYesNo.DialogResult == DialogResult.Yes)
                        {
                            blnPrint = true;
                        }
                        else
                        {
                            blnPrint = false;
                        }
                    }


                    // Tags are produced only when the tag printer name contains the text checked
                    // here and the option contains "S"; otherwise nothing further happens.
                    if (SettingInfo.TagPrinterName.Contains("Star700"))
                    {
                        if (blnPrint && SettingInfo.TagPrinterOption.Contains("S"))
                        {
                            // The characters after the first option character form the position
                            // argument, so an option of "S2" gives "2". Its first character also
                            // opens every tag line.
                            string strPosition = SettingInfo.TagPrinterOption.Substring(1);

                            int intShirtPcs = Page_NoShirtTag;
                            int intDCPcs = Page_NODCTag;

                            // set path 
                            string strBaseDirectory = System.IO.Directory.GetCurrentDirectory();
                            string parameterFile = "parameter.txt";
                            strBaseDirectory = @"C:\Global\";
                            // The parameter file sits in a fixed folder and is rebuilt from
                            // scratch on each run.
                            string FilePath = System.IO.Path.Combine(strBaseDirectory, parameterFile);

                            // strLine is the prefix shared by every tag line. It holds the
                            // position, the six-digit invoice number (4521 becomes "004521"), the
                            // name, the phone, the due day and date, and the drop day and date,
                            // each followed by a comma.
                            string strLine = "";

                            strLine = strPosition.Length > 0 ? strPosition.Substring(0, 1) : "";
                            strLine += ",";
                            strLine += string.Format("{0:D6}", Page_InvoiceNo);
                            strLine += ",";

                            // If the two names total under 14 characters, both are written in full
                            // and padded: "SMITH" and "JOHN" total 9, giving "SMITH,JOHN" plus 4
                            // spaces. Otherwise a last name over 14 characters is cut to 14 with a
                            // trailing comma, or else the first name is cut to fill 14 letters, so
                            // "WASHINGTON" with "ELIZABETH" gives "WASHINGTON,ELIZ".
                            int a = customer.LastName.Length + customer.FirstName.Length;
                            if (a < 14)
                            {
                                strLine += customer.LastName.ToUpper();
                                strLine += ",";
                                strLine += customer.FirstName.ToUpper();
                                strLine = strLine.PadRight(strLine.Length + (13 - a));
                            }
                            else
                            {
                                string str = "";
                                if (customer.LastName.Length > 14)
                                {
                                    str = customer.LastName.Substring(0, 14) + ",";
                                }
                                else
                                {
                                    str = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                                }
                                strLine += str;

                            }


                            strLine += ",";
                            strLine += customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;

                            // add pickup time
                            strLine += ",";
                            strLine += strDue.ToString();
                            strLine += " ";

                            // Each month and day part is parsed and re-padded to two digits, so
                            // "3" would become "03".
                            string[] arrPickTime = strPickupTime.ToString().Split('/');
                            arrPickTime[0] = string.Format("{0:D2}", Convert.ToInt16(arrPickTime[0]));
                            arrPickTime[1] = string.Format("{0:D2}", Convert.ToInt16(arrPickTime[1]));

                            strLine += (arrPickTime[0] + "/" + arrPickTime[1]);
                            strLine += ",";
                            // add drop off time
                            strLine += DateTime.Now.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture);
                            strLine += " ";    // there is only one space for numeric due date
                            strLine += DateTime.Now.ToString("MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                            strLine += ",";

                            // Deleting first keeps lines from an earlier run out of the file.
                            // File.Delete does not throw when the file is missing.
                            File.Delete(FilePath);

                            if (DCTag)
                            {
                                // One DC line is appended per dry-clean tag, and each write opens
                                // the file in append mode and closes it again.
                                for (int i = 0; i < intDCPcs; i++)
                                {
                                    // if Drycleaning Items is selected
                                    string str = strLine + "DC,,1,01/01/2000,";

                                    using (StreamWriter outputFile = new StreamWriter(FilePath, true))
                                    {
                                        outputFile.WriteLine(str);
                                    }
                                }
                            }

                            if (ShirtTag)
                            {
                                // Each shirt tag takes one from the first nonzero starch counter,
                                // in the order NO, LGT, MED, HVY, EXT. With 1 no-starch and 2
                                // medium, three tags get NO, MED, MED. The counters are fields and
                                // stay reduced afterwards, and a tag with all counters at zero
                                // ends after "LD,".
                                for (int i = 0; i < intShirtPcs; i++)
                                {
                                    string str;
                                    str = strLine + "LD,";
                                    if (intNoStarch != 0)
                                    {
                                        str += "NO,1,01/01/2000,";
                                        intNoStarch--;
                                    }
                                    else if (intLgtStarch != 0)
                                    {
                                        str += "LGT,1,01/01/2000,";
                                        intLgtStarch--;
                                    }
                                    else if (intMedStarch != 0)
                                    {
                                        str += "MED,1,01/01/2000,";
                                        intMedStarch--;
                                    }
                                    else if (intHvyStarch != 0)
                                    {
                                        str += "HVY,1,01/01/2000,";
                                        intHvyStarch--;
                                    }
                                    else if (intExtHvyStarch != 0)
                                    {
                                        str += "EXT,1,01/01/2000,";
                                        intExtHvyStarch--;
                                    }
                                    using (StreamWriter outputFile = new StreamWriter(FilePath, true))
                                    {
                                        outputFile.WriteLine(str);
                                    }
                                }
                            }

                            if (DCTag || ShirtTag)
                            {
                                // After the file is written, the code waits 1.5 seconds, starts
                                // the tag program from the same folder with the position argument,
                                // and blocks the calling thread until it exits.
                                Thread.Sleep(1500);
                                Process proc = System.Diagnostics.Process.Start(System.IO.Path.Combine(strBaseDirectory, "ts.exe"), strPosition);
                                proc.WaitForExit();
                            }
                        }
                    }
                }
                #endregion 

            }
            catch (Exception ex)
            {
                // An exception in any step is logged and shown with the same text. Steps after the
                // failing one, such as tag output, do not run, but copies already sent stay
                // printed.
                GlobalModules.writeMessageToFile("Drop Off-btnPrint_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }
        #endregion

        int getInvoiceNo()
        {
            // Returns the page's current invoice number with no other work.
            return Page_InvoiceNo;
        }

        void saveInvoice()
        {
          
        }
    }
}
