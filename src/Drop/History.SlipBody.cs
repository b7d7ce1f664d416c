/*
 * Builds a reprint of a drop-off slip as one string of printer escape codes and text, sends it to
 * a raw receipt printer, then prints optional shirt tickets. The click handler reloads the
 * invoice, writes the business and customer header, then calls getBodyString, which formats each
 * slip item with its options, moves starch and box choices onto the item line and stores piece and
 * amount totals on slip. getBodyString must run before the totals block is built, because it sets
 * Page_boBox, adds to Page_intShirtPcs and can switch slip.InvoiceStatusCode to DroppedOff, which
 * turns the balance into LATER. getPickupDateElite turns slip.DueDate into the short pickup text
 * used on the slip and on shirt tickets.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Linq;
using Microsoft.Win32;
using MainModule.Common;
using MainModule.Model;
using System.Timers;
using System.Speech.Synthesis;

namespace MainModule.Drop
{
    public partial class History : UserControl
    {
        #region "Print"

        /// <summary>
        /// Reprints the current invoice. It reloads it by Page_invoiceID and stops with a dialog
        /// when no pieces are shown. Otherwise it prints one main slip and, when Page_intShirtPcs
        /// is above zero, Options.NoOfShirtCopies shirt tickets that reuse the same header text.
        /// Exceptions are written to the message file and shown in a message box.
        /// </summary>
        private void btnReprint_Click_OLD_1215_1229(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loads the invoice for Page_invoiceID before the label check and the slip text
                // below are read.
                getInvoiceInfoFromDB(Page_invoiceID);

                // The check compares the label's text, so only the exact string "0" stops the
                // print; any other text, including an empty one, goes on to print.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    var dlg = new dlgOK { StrInformation = "You didn't select any items!" };
                    dlg.ShowDialog();
                    return;
                }

                DateTime dt = DateTime.Now;
                String result = "";
                // The header starts from escClear and prints the business name upper-cased with
                // big characters on, then turns them off for the phone and address lines; each
                // line ends with \n.
                result = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
                result += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                result += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                // This is the time of the reprint, taken from DateTime.Now, not a date stored on
                // the invoice.
                result += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard) + "\n\n";

                // InvoiceType 0 puts the pickup date and barcode above the customer. Type 1 puts
                // the customer first and the barcode after the phone line. Any other value prints
                // neither block, only the separator that follows.
                if (SettingInfo.InvoiceType == 0)
                {
                    // InvoiceType == 0
                    String pickupDate = getPickupDateElite();

                    // The pickup text from getPickupDateElite prints large and left-aligned,
                    // starting like "MON 3PM", and is followed by a normal-size "(Pick Up)".
                    result += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + pickupDate + RawPrinterHelper.escBigCharOff + " (Pick Up)\n\n";
                    // The readable number line has an R after the invoice number, while the
                    // barcode on the next line encodes the number alone.
                    result += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "R" + "\n";
                    result += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear + "\n";
                    result += RawPrinterHelper.escBigCharOn + customerName.ToUpper() + "\n";
                    // No trailing newline here: the \n that opens the separator line below ends
                    // this line, and the same holds for the type 1 barcode line.
                    result += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : " + customerPhoneNo;
                }
                else if (SettingInfo.InvoiceType == 1)
                {
                    // InvoiceType == 1
                    result += RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + customerName.ToUpper() + "\n";
                    result += RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : " + customerPhoneNo + "\n\n";
                    result += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo + Page_InvoiceNo.ToString() + "R" + "\n";
                    result += RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                }

                // Both rule lines are 48 characters wide, matching item and option lines that are
                // padded to 38 plus a 10-wide price.
                result += "\n" + RawPrinterHelper.escClear + "================================================";
                // getBodyString runs before strTotalPcs is built because it resets Page_boBox,
                // adds shirt pieces to Page_intShirtPcs and may set slip.InvoiceStatusCode to
                // DroppedOff. Building the totals first would print box, shirt and balance values
                // that do not match the body.
                string strBody = RawPrinterHelper.escEmpOn + getBodyString();
                strBody += "------------------------------------------------";

                // The total count is read from the label, not from the piece counts getBodyString
                // stores on slip. When shirts are present their count follows in big characters,
                // so 12 pieces with 5 shirts read as 12, then "Total Pcs (S5)".
                string strTotalPcs = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
                if (Page_intShirtPcs > 0)
                {
                    strTotalPcs += RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                }
                strTotalPcs += "\n";
                strTotalPcs += RawPrinterHelper.escClear + "------------------------------------------------\n";
                // Each amount is "$" plus two invariant-culture decimals, left-padded to 10. With
                // its 10-character label, every total line is 20 characters and right-aligned, so
                // 12.5 prints as "Subtotal :    $12.50".
                strTotalPcs += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";

                // Discount and tax lines appear only when the value is above zero; zero or
                // negative values print nothing.
                if (slip.Discount > 0)
                {
                    strTotalPcs += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" + ("$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.Tax > 0)
                {
                    strTotalPcs += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The Total line prints only when slip.Amount differs from slip.Subtotal; when the
                // two are equal, only the subtotal is shown.
                if (slip.Amount != slip.Subtotal)
                {
                    strTotalPcs += RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // Deposit always prints and is the sum of the cash, credit and check deposits, so
                // 10 cash plus 5 credit shows $15.00.
                var intDeposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                strTotalPcs += " Deposit :" + ("$" + intDeposit.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";

                // Partial-pickup and dropped-off slips show LATER instead of an amount.
                // getBodyString sets DroppedOff when an alteration option has a future price, so
                // such slips also reach this branch.
                if (slip.InvoiceStatusCode == (int)InvoiceStatusType.PartialPickup || slip.InvoiceStatusCode == (int)InvoiceStatusType.DroppedOff)
                {
                    strTotalPcs += RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10);
                }
                else
                {
                    strTotalPcs += RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                string strBoxMark = "";
                // Page_boBox is set by getBodyString when a starch item also has a box option.
                if (Page_boBox)
                {
                    strBoxMark = RawPrinterHelper.escClear + RawPrinterHelper.escLeft + RawPrinterHelper.escBarcodeNo02 + " BOX " + "\n";
                    strTotalPcs += strBoxMark;
                }

                // Delivery is compared as text, so only the exact string "True" adds the centered
                // delivery banner and the customer address.
                if (customer.Delivery == "True")
                {
                    strBoxMark = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + customer.Address + "\n";
                    strTotalPcs += strBoxMark;
                }

                // Three blank lines and the cut command end the main slip, which goes to
                // PrinterName as a single PrintString call.
                strTotalPcs += "\n\n\n";
                strTotalPcs += RawPrinterHelper.escCutPaperAfterFeed;
                strTotalPcs += "\n";

                string total = result + "\n" + strBody + "\n" + strTotalPcs + "\n";
                RawPrinterHelper.PrintString(PrinterName, total);


                // Each shirt ticket repeats the header held in result, lists getShirtBodyString's
                // lines and ends with its own cut, as a separate print job.
                if (Page_intShirtPcs > 0)
                {
                    for (int i = 0; i < Options.NoOfShirtCopies; i++)
                    {
                        if (SettingInfo.InvoiceType == 1)
                        {
                            // delete phone no, if InvoiceType == 1 (no phone at the bottom part).
                            int intIndex = result.IndexOf("Phone No. :");
                            // The first copy removes the label from result itself, so on later
                            // copies IndexOf returns -1 and this guard skips the removal.
                            if (intIndex >= 0)
                            {
                                // Removes 27 characters starting at the label: the 12-character
                                // "Phone No. : " prefix and the 15 characters after it.
                                result = result.Remove(intIndex, 27);
                            }
                        }

                        string strShirtBody = RawPrinterHelper.escEmpOn + getShirtBodyString();
                        strShirtBody += "------------------------------------------------";

                        // The shirt ticket shows only the shirt count, for example " 5", in place
                        // of the full totals block.
                        string strShirtTPcs = RawPrinterHelper.escBarcodeNo01 + " " + Page_intShirtPcs.ToString() + "\n";
                        strShirtTPcs += RawPrinterHelper.escClear + "------------------------------------------------\n\n";

                        // With a box order, BOX and SHIRT share one left-aligned line; otherwise
                        // SHIRT alone is centered.
                        if (Page_boBox)
                        {
                            strBoxMark = RawPrinterHelper.escClear + RawPrinterHelper.escLeft + RawPrinterHelper.escBarcodeNo02 + "BOX ";
                            strShirtTPcs += strBoxMark;
                            strShirtTPcs += RawPrinterHelper.escBarcodeNo02 + "SHIRT" + "\n";
                        }
                        else
                        {
                            strShirtTPcs += RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT" + "\n";
                        }

                        // Only type 1 adds the Ready line with the pickup date, because the type 0
                        // header above already carries it.
                        if (SettingInfo.InvoiceType == 1)
                        {
                            String pickupDate = getPickupDateElite();

                            strShirtTPcs += RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n";
                            strShirtTPcs += RawPrinterHelper.escBigCharOn + pickupDate + "\n\n";
                        }
                        else
                        {
                            strShirtTPcs += "\n";
                        }

                        strShirtTPcs += RawPrinterHelper.escCutPaperAfterFeed;
                        strShirtTPcs += "\n";

                        string totalShirt = result + "\n" + strShirtBody + "\n" + strShirtTPcs + "\n";
                        RawPrinterHelper.PrintString(PrinterName, totalShirt);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from loading, date formatting or printing are caught here. Exceptions
                // inside getBodyString are caught in that method and do not reach this handler.
                GlobalModules.writeMessageToFile(" History - btnReprint_Click() : " + ex.Message.ToString());
                MessageBox.Show(" History - btnReprint_Click() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Formats slip.DueDate as the upper-cased day abbreviation, the 12-hour hour without a
        /// leading zero, the minutes only when they are not zero, the AM/PM designator and then
        /// M/d/yyyy. For example, 15:00 gives "3PM" and 09:30 gives "9:30AM" between the day and
        /// the date. Day names, the designator and the date separator follow the current culture.
        /// </summary>
        private string getPickupDateElite()
        {
            DateTime dueDateTime = slip.DueDate;
            string result = "";

            string hr = string.Format("{0:hh}", dueDateTime);
            // hh always yields two digits, so "03" becomes "3" while "10", "11" and "12" stay as
            // they are.
            if (hr.Substring(0, 1) == "0")
            {
                hr = hr.Substring(1);
            }

            // On a whole hour the ":00" is left out, giving "3PM" rather than "3:00PM".
            if (string.Format("{0:mm}", dueDateTime) == "00")
            {
                result = string.Format("{0:ddd}", dueDateTime).ToUpper() + " " + hr + string.Format("{0:tt}", dueDateTime) + " " + string.Format("{0:M/d/yyyy}", dueDateTime);
            }
            else
            {
                result = string.Format("{0:ddd}", dueDateTime).ToUpper() + " " + hr + ":" + string.Format("{0:mm}", dueDateTime) + string.Format("{0:tt}", dueDateTime) + " " + string.Format("{0:M/d/yyyy}", dueDateTime);
            }
            return result;
        }

        /// <summary>
        /// Builds the item section of the slip: one line per entry in slipItemsForReprint, followed
        /// by its option text, plus per-code piece and amount totals that are written to slip after
        /// the loop. It resets the starch counters and Page_boBox, adds to Page_intLaundryPcs,
        /// Page_intShirtPcs and Page_intHHPcs, and may set slip.InvoiceStatusCode. On an exception,
        /// the text built so far is returned.
        /// </summary>
        private string getBodyString()
        {
            string custMemo = "";
            int intDCPcs = 0, intLDPcs = 0, intALPcs = 0, intPOPcs = 0,intOTPcs = 0, intShirtPcs = 0;
            decimal intDCAmt = 0, intLDAmt = 0, intALAmt = 0, intPOAmt = 0,intOTAmt = 0, intShirtAmt = 0;
            // The starch counters and the box flag start from zero on each call, while the
            // Page_int piece totals below are only added to here.
            intNoStarch = 0; intLgtStarch = 0; intMedStarch = 0;
            intHvyStarch = 0; intExtHvyStarch = 0;
            Page_boBox = false;

            try
            {
                foreach (SlipItem drOrderedService in slipItemsForReprint.ToList())
                {
                    string orderLine = "";
                    // intMemo counts option lines and stays 1 until the first wrap; the alteration
                    // price is placed only while it is still 1.
                    int intMemo = 1;

                    // Item line layout: group code, quantity right-aligned in 2, two spaces,
                    // description padded to 33, then the price as "$0.00" padded to 10. A quantity
                    // of 3 at 7.5 reads " 3  " then the description, then "     $7.50". PadRight
                    // does not cut, so a longer description pushes the price to the right.
                    orderLine = getCurrentGroupCode(drOrderedService.GroupID);
                    orderLine += drOrderedService.Quantity.ToString().PadLeft(2);
                    orderLine += "  ";
                    orderLine += drOrderedService.ItemDescription.PadRight(33);
                    orderLine += ("$" + drOrderedService.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    orderLine += "\n";

                    // Pieces are UnitPieces times Quantity. Single-letter codes feed one category,
                    // while the A-prefixed pairs also add to the alteration totals. An item code
                    // not listed here adds to no total but still prints.
                    switch (drOrderedService.ItemCode)
                    {
                        case "D":
                            intDCPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intDCAmt += drOrderedService.DCAmount;
                            break;
                        case "L":
                            intLDPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intLDAmt += drOrderedService.LDAmount;
                            Page_intLaundryPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            // Shirts are recognised only by "Shirt" or "SHIRT" in the description;
                            // other casings are not counted.
                            if (drOrderedService.ItemDescription.Contains("Shirt") || drOrderedService.ItemDescription.Contains("SHIRT"))
                            {
                                intShirtPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                                intShirtAmt += drOrderedService.ShirtAmount;
                                Page_intShirtPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            }

                            break;
                        case "A":
                            intALPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intALAmt += drOrderedService.ALAmount;
                            break;
                        case "P":
                            intPOPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intPOAmt += drOrderedService.POAmount;
                            break;
                        case "O":
                            intOTPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intOTAmt += drOrderedService.OTAmount;
                            Page_intHHPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            break;
                        case "AD":
                            intDCPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intALPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intDCAmt += drOrderedService.DCAmount;
                            intALAmt += drOrderedService.ALAmount;
                            break;
                        case "AL":
                            intLDPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intALPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            Page_intLaundryPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            if (drOrderedService.ItemDescription.Contains("Shirt") || drOrderedService.ItemDescription.Contains("SHIRT"))
                            {
                                intShirtPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                                intShirtAmt += drOrderedService.ShirtAmount;
                                Page_intShirtPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            }
                            intLDAmt += drOrderedService.LDAmount;
                            intALAmt += drOrderedService.ALAmount;
                            break;
                        case "AP":
                            intPOPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intALPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intPOAmt += drOrderedService.POAmount;
                            intALAmt += drOrderedService.ALAmount;
                            break;
                        case "AO":
                            intOTPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intALPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            intOTAmt += drOrderedService.OTAmount;
                            intALAmt += drOrderedService.ALAmount;
                            Page_intHHPcs += drOrderedService.UnitPieces * drOrderedService.Quantity;
                            break;
                    }

                    // Option
                    if (drOrderedService.listSlipItemOptions != null)
                    {
                        // An item whose option list is null skips this block and prints only its
                        // item line. Otherwise options are joined with ", " behind a five-space
                        // indent and wrapped at 33-character blocks, and the alteration price goes
                        // on the first option line.
                        int intOption = 0;
                        string optionLine = "";

                        foreach (SlipItemOption drOption in drOrderedService.listSlipItemOptions)
                        {
                            // The comment is appended to the option object itself, so its
                            // Description keeps the comment after this method returns.
                            if (drOption.Comment != "")
                            {
                                drOption.Description = drOption.Description + drOption.Comment;
                            }

                            // blinkLengthA and blinkLengthB count how many 33-character blocks the
                            // last line fills before and after appending this option. When B is
                            // larger, the option starts a new line. For example, a 30-character
                            // line plus ", 1Box" makes 36 characters, giving 0 and 1, so the
                            // option wraps.
                            string lastCustMemo = optionLine.Split('\n').LastOrDefault();
                            int blinkLengthA = (lastCustMemo.Length / 33);
                            int blinkLengthB = ((lastCustMemo + ", " + drOption.Quantity.ToString() + drOption.Description).Length / 33);

                            
                            // The first option opens the text with five spaces. When it is the
                            // only option of an item whose code starts with A, the price is added
                            // at once, because no later option exists to add it.
                            if (intOption == 0)
                            {
                                optionLine = "     " + drOption.Quantity.ToString() + " " + drOption.Description;
                                if (drOrderedService.listSlipItemOptions.Count == 1 && drOrderedService.ItemCode.Substring(0, 1) == "A")
                                {
                                    // A future price prints "A: LATER" and marks the slip
                                    // DroppedOff, which later makes the reprint show the balance
                                    // as LATER.
                                    if (drOption.isFuturePrice == true)
                                    {
                                        optionLine = optionLine.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = (int)InvoiceStatusType.DroppedOff;
                                        

                                    }
                                    else
                                    {
                                        optionLine = optionLine.PadRight(38) + ("A: $" + drOrderedService.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else if (blinkLengthB > blinkLengthA)
                            {
                                // On the first wrap of an item whose code contains A, the price is
                                // attached to the end of the current line before the break, so it
                                // stays on the line that opens the options.
                                if (intMemo == 1 && drOrderedService.ItemCode.Contains('A'))
                                {
                                    if (drOption.isFuturePrice == true)
                                    {
                                        if (drOrderedService.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                        {
                                            optionLine = optionLine.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = (int)InvoiceStatusType.DroppedOff;
                                        }
                                        else
                                        {
                                            optionLine = optionLine.PadRight(38) + ("A: $" + drOrderedService.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else if (drOrderedService.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                    {
                                        optionLine = optionLine.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                        slip.InvoiceStatusCode = (int)InvoiceStatusType.DroppedOff;
                                    }
                                    else
                                    {
                                        optionLine = optionLine.PadRight(38) + ("A: $" + drOrderedService.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                    }
                                }
                                else
                                {
                                    // Later wraps, and items without A in the code, only break the
                                    // line. Environment.NewLine adds "\r\n", and the starch step
                                    // below searches for that '\r' to find where the price ends.
                                    optionLine += Environment.NewLine;
                                }

                                optionLine = optionLine + "     " + drOption.Quantity.ToString() + " " + drOption.Description;
                                intMemo++;
                            }
                            else if (intMemo == 1 && drOrderedService.listSlipItemOptions.Count - 1 == intOption)
                            {  
                                optionLine = optionLine + ", " + drOption.Quantity.ToString() + " " + drOption.Description;

                                // A: Price
                                if (drOrderedService.ItemCode.Contains('A'))
                                {
                                    if (drOrderedService.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                    {
                                        optionLine = optionLine.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = (int)InvoiceStatusType.DroppedOff;
                                    }
                                    else
                                    {
                                        optionLine = optionLine.PadRight(38) + ("A: $" + drOrderedService.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else
                            {
                                // Options that fit in the current block are joined to it with ",
                                // ".
                                optionLine = optionLine + ", " + drOption.Quantity.ToString() + " " + drOption.Description;
                            }

                            intOption++;
                        }

                        // Starch Option. - step 1
                        if (optionLine.Contains("Starch") || optionLine.Contains("STARCH"))
                        {
                            // The item line is split at its '$' so the description part can grow
                            // and then be padded back to intOriginalLength in front of the price.
                            string[] multilineItemWPFA = orderLine.Split('$');
                            int intOriginalLength = multilineItemWPFA[0].Length;

                            multilineItemWPFA[0] = multilineItemWPFA[0].TrimEnd();
                            multilineItemWPFA[1] = multilineItemWPFA[1];
                            string strStarch = "";

                            // index is where STARCH begins in either case; the phrase ends at
                            // index + 6, the length of that word.
                            int index = optionLine.ToUpper().IndexOf("STARCH");

                            int intStarsh = 0;
                            int intBlank = 0;
                            // Scans back up to 10 characters from just before the word and stops
                            // at the second space. For "…, 2 Medium Starch" this is the space
                            // before "2", so strStarch becomes " 2 Medium Starch". A two-word
                            // level ("Ext Heavy", "Extra Heavy") takes a third space and five more
                            // characters.
                            int intStarchSpaces = Regex.IsMatch(optionLine.Substring(0, index).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                            // The loop looks back at most 5 characters per space sought. If fewer
                            // spaces are found, intStarsh keeps the last one found, or 0 if there
                            // were none.
                            for (int i = index - 2; i > (index - 2 - 5 * intStarchSpaces); i--)
                            {
                                if (optionLine[i] == ' ')
                                {
                                    intStarsh = i;
                                    intBlank++;

                                    if (intBlank == intStarchSpaces)
                                    {
                                        break;
                                    }
                                }
                            }

                            string strFront = "";
                            // strStarch runs from the found space to the end of the word; strFront
                            // is everything before it, with the leading indent removed.
                            strStarch = optionLine.Substring(intStarsh, index - intStarsh + 6);
                            strFront = optionLine.Substring(0, intStarsh).TrimStart();

                            // A comma right after the word is removed with it, so "     2 Medium
                            // Starch, 1 Box" leaves " 1 Box".
                            if (optionLine.Substring(index + 6).Length > 1 && optionLine.Substring(index + 6, 1) == ",")
                            {
                                optionLine = strFront + optionLine.Substring(index + 7);
                            }
                            else
                            {
                                optionLine = strFront + optionLine.Substring(index + 6);
                            }

                            if (optionLine.Length > 1)
                            {
                                // A leading comma is dropped. If the text still spans lines and
                                // its first line is under 20 characters, the second line is joined
                                // to it after ", ".
                                if (optionLine.Substring(0, 1) == ",")
                                {
                                    optionLine = optionLine.Substring(1, optionLine.Length - 1);
                                    var multilineStr = optionLine.Split('\n');

                                    if (multilineStr.Count() >= 2)
                                    {
                                        if (multilineStr[0].Length < 20)
                                        {
                                            optionLine = multilineStr[0] + ", " + optionLine.Substring(multilineStr[0].Length + 1).TrimStart();
                                        }
                                    }
                                }
                            }

                            // With an alteration price in the text, the price is realigned to end
                            // at column 43; the five spaces added before optionLine on the item
                            // line bring that to 48. For "A: $12.50", intA is 9 and the front is
                            // padded to 34.
                            if (optionLine.Contains("A: $"))
                            {
                                string[] strOption = optionLine.Split(new string[] { "A: $" }, StringSplitOptions.None);
                                int intA = strOption[1].Length + 4;

                                // Under 12 characters means the price ends the text. Otherwise
                                // more lines follow, so the price digits are counted up to the
                                // '\r' and the front is padded to 39 minus that count, which again
                                // ends "A: $" plus the digits at column 43.
                                if (strOption[1].TrimEnd().Length < 12)
                                {
                                    optionLine = strOption[0].PadRight(43 - intA);
                                    optionLine = optionLine + "A: $" + strOption[1];
                                }
                                else
                                {
                                    int intB = strOption[1].IndexOf('\r');
                                    optionLine = strOption[0].PadRight(39 - intB);
                                    optionLine = optionLine + "A: $" + strOption[1];

                                    string[] multilineA = optionLine.Split('\n');

                                    // The two lines after the price line are joined with ", " when
                                    // together they are under 42 characters, leaving an empty
                                    // third line. The parts are then rejoined with '\n'.
                                    if (multilineA.Count() > 2)
                                    {
                                        if (multilineA[1].Length + multilineA[2].Length < 42)
                                        {
                                            // Splitting on '\n' leaves each line's '\r' at its
                                            // end, so TrimEnd here also removes it before the
                                            // join.
                                            multilineA[1] = multilineA[1].TrimEnd() + ", " + multilineA[2].TrimStart();
                                            multilineA[2] = "";
                                        }

                                        optionLine = "";
                                        for (int z = 0; z < multilineA.Count(); z++)
                                        {
                                            if (z == 0)
                                            {
                                                optionLine = multilineA[z];
                                            }
                                            else
                                            {
                                                optionLine = optionLine + "\n" + multilineA[z];
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without a price, the first two lines are joined with ", " when
                                // together they are under 42 characters, and the parts are
                                // rejoined with '\n'.
                                var multilineStr = optionLine.Split('\n');
                                if (multilineStr.Count() > 1)
                                {
                                    if (multilineStr[0].Length + multilineStr[1].Length < 42)
                                    {
                                        multilineStr[0] = multilineStr[0].TrimEnd() + ", " + multilineStr[1].TrimStart();
                                        multilineStr[1] = "";
                                    }

                                    optionLine = "";
                                    for (int i = 0; i < multilineStr.Count(); i++)
                                    {
                                        if (i == 0)
                                        {
                                            optionLine = multilineStr[i];
                                        }
                                        else
                                        {
                                            optionLine = optionLine + "\n" + multilineStr[i];
                                        }
                                    }
                                }

                                optionLine = optionLine.TrimStart().PadRight(43);
                            }

                            // Digits and leading spaces are stripped so the first word names the
                            // level: " 2 Medium Starch" becomes "Medium Starch", which is read as
                            // MEDIUM. A word that matches no case leaves the trimmed text as it
                            // is.
                            strStarch = Regex.Replace(strStarch, "[0-9]", "");
                            strStarch = strStarch.TrimStart();

                            switch (strStarch.Split(' ')[0].ToUpper())
                            {
                                case "NO":
                                    strStarch = "NO STARCH";
                                    // Each starch counter grows by the quantity of
                                    // listSlipItemOptions[0], the item's first option.
                                    intNoStarch += drOrderedService.listSlipItemOptions[0].Quantity;
                                    break;
                                case "LIGHT":
                                    strStarch = "LGT STARCH";
                                    intLgtStarch += drOrderedService.listSlipItemOptions[0].Quantity;
                                    break;
                                case "MEDIUM":
                                    strStarch = "MED STARCH";
                                    intMedStarch += drOrderedService.listSlipItemOptions[0].Quantity;
                                    break;
                                case "HEAVY":
                                    strStarch = "HVY STARCH";
                                    intHvyStarch += drOrderedService.listSlipItemOptions[0].Quantity;
                                    break;
                                case "EXTRA":
                                case "EXT":
                                    strStarch = "EXT HVY STARCH";
                                    intExtHvyStarch += drOrderedService.listSlipItemOptions[0].Quantity;
                                    break;
                            }

                            // A box option sets Page_boBox for the BOX marks in the totals and on
                            // shirt tickets, and adds " - BOX" to the starch text. It is then cut
                            // from the option text along with the two characters before it, for
                            // example a ", " separator.
                            if (optionLine.Contains("Box") || optionLine.Contains("BOX"))
                            {
                                Page_boBox = true;
                                strStarch += " - BOX";
                                int intIndex = 0;
                                if (optionLine.Contains("Box"))
                                {
                                    intIndex = optionLine.IndexOf("Box");
                                }
                                else if (optionLine.Contains("BOX"))
                                {
                                    intIndex = optionLine.IndexOf("BOX");
                                }

                                // When Box is at index 1, as in " Box, ...", the first four
                                // characters are dropped; when it is at index 0 or 2, nothing is
                                // cut.
                                if (intIndex > 2)
                                {
                                    optionLine = optionLine.Substring(0, intIndex - 2) + optionLine.Substring(intIndex + 3);
                                }
                                else if (optionLine.Length >= 4 && intIndex == 1)
                                {
                                    optionLine = optionLine.Substring(4);
                                }

                                // A line break within the first three characters is dropped, then
                                // the text is given exactly one leading space.
                                if (optionLine.Length > 0)
                                {
                                    if (optionLine.Substring(0, 1) == "\n")
                                    {
                                        optionLine = optionLine.Substring(1);
                                    }
                                    else if (optionLine.Length > 1 && optionLine.Substring(1, 1) == "\n")
                                    {
                                        optionLine = optionLine.Substring(2);
                                    }
                                    else if (optionLine.Length > 2 && optionLine.Substring(2, 1) == "\n")
                                    {
                                        optionLine = optionLine.Substring(3);
                                    }

                                }

                                optionLine = " " + optionLine.TrimStart();
                            }



                            // The item line becomes description + " / " + starch text, padded back
                            // to the old length of the part before '$' so the price keeps its
                            // column; longer text pushes the price right. The price part still
                            // ends with the item line's "\n", so any remaining option text goes on
                            // a new line with a five-space indent.
                            orderLine = multilineItemWPFA[0] + " / " + strStarch;
                            orderLine = orderLine.PadRight(intOriginalLength);
                            orderLine = orderLine + "$" + multilineItemWPFA[1];
                            optionLine = optionLine.TrimEnd();

                            if (optionLine != "")
                            {
                                orderLine = orderLine + "     " + optionLine;
                            }
                        }
                        else
                        {
                            // Without starch, the option text is appended as built, already
                            // indented by five spaces.
                            orderLine += optionLine;
                        }

                        

                        // A closing newline is added only when there is option text; an item with
                        // no remaining options ends with the "\n" of its own item line.
                        optionLine = optionLine.TrimEnd();
                        if (optionLine != "")
                        {
                            orderLine += "\n";
                        }
                    }

                    custMemo += orderLine;
                }

                

                // Totals are written to slip only after every item has been formatted; an
                // exception above skips these assignments.
                slip.DCPcs = intDCPcs;
                slip.LDPcs = intLDPcs;
                slip.ALPcs = intALPcs;
                slip.POPcs = intPOPcs;
                slip.OTPcs = intOTPcs;
                slip.ShirtPcs = intShirtPcs;
                slip.DCAmt = intDCAmt;
                slip.LDAmt = intLDAmt;
                slip.POAmt = intPOAmt;
                slip.ALAmt = intALAmt;
                slip.OTAmt = intOTAmt;
                slip.ShirtAmt = intShirtAmt;
            }
            catch (Exception ex)
            {
                // Errors are logged and shown here, and the caller still receives custMemo and
                // prints whatever lines were built before the failure.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return custMemo;
        }
        #endregion
    }
}
