/*
 * Turns the slip's items (slipItems) into fixed-width receipt text. Two household builders print
 * only items whose code contains "O". They pack each item's options onto lines measured in
 * 33-character bands and place the alteration price after column 38 or 32. When that price is
 * deferred they set slip.InvoiceStatusCode to 2. getBodyString_42Cols prints every item with its
 * base price, boxing and starch tags, and wrapped alteration and other-option lines, then writes
 * per-service piece and amount totals onto slip and rebuilds the Page_ counters. All three reset
 * Page_boBox first, and on an exception they log it, show it and return the text built so far.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Builds the household section at 38-column padding and collects per-service totals. The
        /// totals are local and are not stored on the slip; only Page_boBox outlives the call.
        /// </summary>
        string getHouseHoldBodyString()
        {
            // Collects each selected item's header line and option lines in slipItems order; this
            // is also what the catch path returns.
            string strInvoiceBody = "";

            // Piece counts grow by UnitPieces times Quantity, so an item of quantity 2 with 3 unit
            // pieces adds 6.
            int intDryPcs = 0;
            int intWashPcs = 0;
            int intPOPcs = 0;
            int intALPcs = 0;
            int intOTPcs = 0;
            int intShirtPcs = 0;

            // Amounts here come from the item's per-service properties such as DCAmount and
            // OTAmount, not from its subtotals.
            decimal decDryAmt = 0;
            decimal decWashAmt = 0;
            decimal decPOAmt = 0;
            decimal decALAmt = 0;
            decimal decOTAmt = 0;
            decimal decShirtsAmt = 0;

            // Page_boBox is cleared before each build so that an earlier slip cannot leave the box
            // flag set.
            Page_boBox = false;

            // The whole loop sits in one try block, so a failure on one item also stops every item
            // after it.
            try
            {
                // A null slipItems makes the foreach throw inside the try, so it is reported by
                // the catch and an empty body is returned.
                foreach (SlipItem item in slipItems)
                {
                    // Only items whose code contains "O" are listed in the household section; that
                    // covers "O" and "AO". The switch cases below for other codes are never
                    // reached from here.
                    if (item.ItemCode.Contains("O"))
                    {
                        // str holds this item's complete block: the header line first, then any
                        // option text.
                        string str = "";
                        // row counts the printed option lines of this item; it starts at 1 and
                        // grows only when an option wraps.
                        int row = 1;

                        // The header line is the group code text, then the quantity, then the
                        // description.
                        str = getCurrentGroupCode(item.GroupID);

                        // PadLeft only pads, so a quantity of 100 prints as three digits and moves
                        // the description one column right.
                        str += item.Quantity.ToString().PadLeft(2);
                        str += "  ";
                        // PadRight never shortens, so a description over 33 characters lengthens
                        // the header line.
                        str += item.ItemDescription.PadRight(33);
                        // After the group code the header is 2 + 2 + 33 + 9 = 46 characters; it
                        // carries no price, because prices appear only on option lines.
                        str += "         \n";

                        switch (item.ItemCode)
                        {
                            case "D":
                                intDryPcs += item.UnitPieces * item.Quantity;
                                decDryAmt += item.DCAmount;
                                break;
                            case "L":
                                intWashPcs += item.UnitPieces * item.Quantity;
                                decWashAmt += item.LDAmount;
                                // The SHIRT and BOX checks use ToUpper, so they match descriptions
                                // in any case. BOX counts only inside a shirt description.
                                if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                                {
                                    intShirtPcs += item.UnitPieces * item.Quantity;
                                    decShirtsAmt += item.ShirtAmount;
                                    if (item.ItemDescription.ToUpper().Contains("BOX"))
                                        Page_boBox = true;
                                }
                                break;
                            case "A":
                                intALPcs += item.UnitPieces * item.Quantity;
                                decALAmt += item.ALAmount;
                                break;
                            case "P":
                                intPOPcs += item.UnitPieces * item.Quantity;
                                decPOAmt += item.POAmount;
                                break;
                            // An "O" item adds only to the OT totals.
                            case "O":
                                intOTPcs += item.UnitPieces * item.Quantity;
                                decOTAmt += item.OTAmount;
                                break;

                            case "AD":
                                intDryPcs += item.UnitPieces * item.Quantity;
                                intALPcs += (item.UnitPieces * item.Quantity);
                                decDryAmt += item.DCAmount;
                                decALAmt += item.ALAmount;
                                break;
                            case "AL":
                                intWashPcs += item.UnitPieces * item.Quantity;
                                intALPcs += (item.UnitPieces * item.Quantity);
                                if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                                {
                                    intShirtPcs += (item.UnitPieces * item.Quantity);
                                    decShirtsAmt += item.ShirtAmount;
                                    if (item.ItemDescription.ToUpper().Contains("BOX"))
                                        Page_boBox = true;
                                }
                                decWashAmt += item.LDAmount;
                                decALAmt += item.ALAmount;
                                break;
                            case "AP":
                                intPOPcs += item.UnitPieces * item.Quantity;
                                intALPcs += (item.UnitPieces * item.Quantity);
                                decPOAmt += item.POAmount;
                                decALAmt += item.ALAmount;
                                break;
                            // An "AO" item adds the same pieces to both the OT and the AL counts,
                            // so the piece totals can exceed the item's real piece count.
                            case "AO":
                                intOTPcs += item.UnitPieces * item.Quantity;
                                intALPcs += (item.UnitPieces * item.Quantity);
                                decOTAmt += item.OTAmount;
                                decALAmt += item.ALAmount;
                                break;
                        }

                        // Slip option is not empty
                        if (item.listSlipItemOptions != null)
                        {
                            // c is the index of the current option in the list; temp gathers this
                            // item's option text across iterations.
                            int c = 0;
                            string temp = "";
                            // Each option either starts the text, starts a new wrapped line, or is
                            // joined to the current line after ", ".
                            foreach (SlipItemOption slipItemOption in item.listSlipItemOptions)
                            {
                                // The comment is added to a local copy, so the option in the
                                // shared list keeps its own description.
                                string strDescription = slipItemOption.Description + slipItemOption.Comment;

                                // Only the text after the last '\n' decides wrapping.
                                // Environment.NewLine on Windows ends in '\n', so earlier wrapped
                                // lines are excluded from the measurement.
                                string lastLine = temp.Split('\n').LastOrDefault();

                                // Both counts are whole 33-character line bands, so a wrap happens
                                // only when appending the option would carry the last line into
                                // the next band. Example: a last line of 30 chars is band 0;
                                // adding ", 1 HEM" (7 chars) gives 37, band 1, so the option
                                // starts a new line.
                                int intCurrentLineLength = lastLine.Length / 33;
                                // The probe omits the space that is actually written between
                                // quantity and description, so the real appended text is one
                                // character longer than the length measured here.
                                int intTempLength = (lastLine + ", " + slipItemOption.Quantity.ToString() + strDescription).Length / 33;


                                // The first option always replaces the empty temp, whatever the
                                // band measurement gave; for it lastLine is "" and its band is 0.
                                if (c == 0)
                                {
                                    // Example: quantity 1, description "HEM" and an empty comment
                                    // give "     1 HEM".
                                    temp = "     " + slipItemOption.Quantity.ToString() + " " + strDescription;

                                    // A single option on an alteration item ends the line at once.
                                    // The price is placed after column 38, so an option text
                                    // longer than 38 chars pushes it further right.
                                    if (item.listSlipItemOptions.Count == 1 && item.ItemCode.Substring(0, 1) == "A")
                                    {
                                        // For a lone option, the option's own isFuturePrice
                                        // decides between "LATER" and the SubtotalAL amount.
                                        if (slipItemOption.isFuturePrice)
                                        {
                                            // "A: LATER" is 8 characters, so PadLeft(10) adds two
                                            // spaces; a price such as 12.5 gives "A: $12.50", 9
                                            // characters, padded to 10.
                                            temp = temp.PadRight(38) + "A: LATER".PadLeft(10);
                                            // InvoiceStatusCode 2 is set whenever an alteration
                                            // price is shown as "LATER". It is never reset to
                                            // another value in these methods.
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                            temp = temp.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                                else if (intTempLength > intCurrentLineLength)
                                {
                                    // The price is attached only when the first printed line
                                    // wraps, so it appears once per item, at the end of the first
                                    // line.
                                    if (row == 1 && item.ItemCode.Contains('A'))
                                    {
                                        if (slipItemOption.isFuturePrice)
                                        {
                                            // This count is always at least 1 here, because the
                                            // current option is itself a future-price one, so this
                                            // branch always prints "LATER".
                                            int iCountIsFuture = item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count();
                                            if (iCountIsFuture > 0)
                                            {
                                                // The newline ends the priced first line, so the
                                                // wrapped option added below starts on its own line.
                                                temp = temp.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                temp = temp.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                        else
                                        {                                            
                                            // This count covers every option in the item's list,
                                            // including ones not yet reached, so a single deferred
                                            // option makes the first line show "LATER" even when
                                            // the current option has a price.
                                            int iCountIsFuture = item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count();
                                            if (iCountIsFuture > 0)
                                            {
                                                // As in the future-price branch above, a newline is
                                                // added here before the next option.
                                                temp = temp.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                temp = temp.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                        }
                                    } 
                                    else
                                    {
                                        // Items without an alteration code, and every wrap after
                                        // the first line, only break the line and attach no price.
                                        temp += Environment.NewLine;
                                    }
                                    // The wrapped option starts its line with the same five-space
                                    // indent as the first option.
                                    temp += "     " + slipItemOption.Quantity.ToString() + " " + strDescription;

                                    // Once row passes 1, neither the wrap branch nor the
                                    // last-option branch attaches a price again for this item.
                                    row++;
                                }
                                else if (row == 1 && item.listSlipItemOptions.Count - 1 == c)
                                {
                                    // When the last option still fits on the unwrapped first line,
                                    // it is joined there and the price follows it, because no
                                    // later wrap will attach one.
                                    temp += ", " + slipItemOption.Quantity.ToString() + " " + strDescription;

                                    if (item.ItemCode.Contains('A'))
                                    {
                                        // This is the same list-wide future-price check as in the
                                        // wrap branch, so any deferred option shows "LATER".
                                        int iCountIsFuture = item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count();
                                        if (iCountIsFuture > 0)
                                        {
                                            temp = temp.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                            temp = temp.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                                else
                                {
                                    // Middle options, and any option after the first wrap, are
                                    // joined with ", " on the current line.
                                    temp += ", " + slipItemOption.Quantity.ToString() + " " + strDescription;
                                }
                                // c advances after every option, so the last-option test compares
                                // it with Count - 1.
                                c++;
                            }
                            // temp is non-empty after the first option because of its five-space
                            // indent, so it stays empty only for an empty option list.
                            if (temp != "")
                            {
                                // The trailing "\n" ends the option text, so the next item's
                                // header starts on a new line.
                                str += temp + "\n";
                            }
                        }
                        // The item header line and its option text are added to the body.
                        strInvoiceBody += str;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and shown, and the body built so far is returned, so a
                // slip can print with only part of its body.
                GlobalModules.writeMessageToFile("Drop-Off : getHouseHoldBodyString() " + ex.Message.ToString());
                // MessageBox.Show is modal, so the partial body is not returned until the user
                // closes the message.
                MessageBox.Show("Drop-Off : getHouseHoldBodyString() " + ex.Message.ToString());
            }

            // Returns "" when no item's code contains "O"; no newline is added beyond each item's
            // own.
            return strInvoiceBody;
        }

        /// <summary>
        /// Same as getHouseHoldBodyString except that the price column is padded to 32 for a
        /// 42-column printer. The 32-char text plus the 10-char price gives 42.
        /// </summary>
        string getHouseHoldBodyString42Columns()
        {
            // Item selection, header layout and the 33-character wrap bands follow the 38-column
            // builder; the price column starts at 32 instead of 38.
            string strInvoiceBody = "";

            // These totals are gathered as in the 38-column builder and are not passed on from
            // this method.
            int intDryPcs = 0;
            int intWashPcs = 0;
            int intPOPcs = 0;
            int intALPcs = 0;
            int intOTPcs = 0;
            int intShirtPcs = 0;

            decimal decDryAmt = 0;
            decimal decWashAmt = 0;
            decimal decPOAmt = 0;
            decimal decALAmt = 0;
            decimal decOTAmt = 0;
            decimal decShirtsAmt = 0;

            // The flag is cleared for the same reason as in the 38-column builder, so an earlier
            // slip's box flag does not carry over.
            Page_boBox = false;

            try
            {
                foreach (SlipItem item in slipItems)
                {
                    // Contains("O") selects the "O" and "AO" codes of the switch below; items with
                    // other codes add nothing.
                    if (item.ItemCode.Contains("O"))
                    {
                        string str = "";
                        int row = 1;

                        str = getCurrentGroupCode(item.GroupID);

                        str += item.Quantity.ToString().PadLeft(2);
                        str += "  ";

                        // The header keeps the 33-character description column, so after the group
                        // code it is 2 + 2 + 33 + 9 = 46 characters, as in the 38-column builder.
                        str += item.ItemDescription.PadRight(33);
                        str += "         \n";

                        switch (item.ItemCode)
                        {
                            case "D":
                                intDryPcs += item.UnitPieces * item.Quantity;
                                decDryAmt += item.DCAmount;
                                break;
                            case "L":
                                intWashPcs += item.UnitPieces * item.Quantity;
                                decWashAmt += item.LDAmount;
                                if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                                {
                                    intShirtPcs += item.UnitPieces * item.Quantity;
                                    decShirtsAmt += item.ShirtAmount;
                                    if (item.ItemDescription.ToUpper().Contains("BOX"))
                                        Page_boBox = true;
                                }
                                break;
                            case "A":
                                intALPcs += item.UnitPieces * item.Quantity;
                                decALAmt += item.ALAmount;
                                break;
                            case "P":
                                intPOPcs += item.UnitPieces * item.Quantity;
                                decPOAmt += item.POAmount;
                                break;
                            case "O":
                                intOTPcs += item.UnitPieces * item.Quantity;
                                decOTAmt += item.OTAmount;
                                break;

                            case "AD":
                                intDryPcs += item.UnitPieces * item.Quantity;
                                intALPcs += (item.UnitPieces * item.Quantity);
                                decDryAmt += item.DCAmount;
                                decALAmt += item.ALAmount;
                                break;
                            case "AL":
                                intWashPcs += item.UnitPieces * item.Quantity;
                                intALPcs += (item.UnitPieces * item.Quantity);
                                if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                                {
                                    intShirtPcs += (item.UnitPieces * item.Quantity);
                                    decShirtsAmt += item.ShirtAmount;
                                    if (item.ItemDescription.ToUpper().Contains("BOX"))
                                        Page_boBox = true;
                                }
                                decWashAmt += item.LDAmount;
                                decALAmt += item.ALAmount;
                                break;
                            case "AP":
                                intPOPcs += item.UnitPieces * item.Quantity;
                                intALPcs += (item.UnitPieces * item.Quantity);
                                decPOAmt += item.POAmount;
                                decALAmt += item.ALAmount;
                                break;
                            case "AO":
                                intOTPcs += item.UnitPieces * item.Quantity;
                                intALPcs += (item.UnitPieces * item.Quantity);
                                decOTAmt += item.OTAmount;
                                decALAmt += item.ALAmount;
                                break;
                        }

                        // Slip option is not empty
                        if (item.listSlipItemOptions != null)
                        {
                            int c = 0;
                            string temp = "";
                            foreach (SlipItemOption slipItemOption in item.listSlipItemOptions)
                            {
                                string strDescription = slipItemOption.Description + slipItemOption.Comment;

                                // Only the text after the last '\n' is measured, and wrapping
                                // still uses 33-character bands although the price column moves to
                                // 32.
                                string lastLine = temp.Split('\n').LastOrDefault();

                                int intCurrentLineLength = lastLine.Length / 33;
                                int intTempLength = (lastLine + ", " + slipItemOption.Quantity.ToString() + strDescription).Length / 33;

                                if (c == 0)
                                {
                                    temp = "     " + slipItemOption.Quantity.ToString() + " " + strDescription;

                                    // ItemCode contains "O" here, so Substring(0, 1) has a
                                    // character to read.
                                    if (item.listSlipItemOptions.Count == 1 && item.ItemCode.Substring(0, 1) == "A")
                                    {
                                        if (slipItemOption.isFuturePrice)
                                        {
                                            // Example: a 20-character option text padded to 32,
                                            // plus "A: LATER" padded to 10, makes a 42-character
                                            // line.
                                            temp = temp.PadRight(32) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                            temp = temp.PadRight(32) + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                                else if (intTempLength > intCurrentLineLength)
                                {
                                    if (row == 1 && item.ItemCode.Contains('A'))
                                    {
                                        if (slipItemOption.isFuturePrice)
                                        {
                                            // This count includes the current option, which is
                                            // itself a future-price one.
                                            int iCountIsFuture = item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count();
                                            if (iCountIsFuture > 0)
                                            {
                                                temp = temp.PadRight(32) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                temp = temp.PadRight(32) + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                        else
                                        {
                                            int iCountIsFuture = item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count();
                                            if (iCountIsFuture > 0)
                                            {
                                                // The trailing newline puts the wrapped option on
                                                // its own line below the priced first line.
                                                temp = temp.PadRight(32) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                temp = temp.PadRight(32) + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                        }                                            
                                    }
                                    else
                                    {
                                        // Without an alteration price, or after the first wrap,
                                        // the line is simply broken.
                                        temp += Environment.NewLine;
                                    }
                                    temp += "     " + slipItemOption.Quantity.ToString() + " " + strDescription;

                                    // row now exceeds 1, so this item's price is not attached
                                    // again.
                                    row++;
                                }
                                else if (row == 1 && item.listSlipItemOptions.Count - 1 == c)
                                {
                                    // The last option joins the unwrapped first line, and the
                                    // price is placed after it because no wrap is left to carry
                                    // it.
                                    temp += ", " + slipItemOption.Quantity.ToString() + " " + strDescription;

                                    if (item.ItemCode.Contains('A'))
                                    {
                                        int iCountIsFuture = item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count();
                                        if (iCountIsFuture > 0)
                                        {
                                            temp = temp.PadRight(32) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                            temp = temp.PadRight(32) + ("A: $" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                                else
                                {
                                    // Options that neither start the text nor wrap are joined with
                                    // ", " on the current line.
                                    temp += ", " + slipItemOption.Quantity.ToString() + " " + strDescription;
                                }
                                c++;
                            }
                            // temp is empty only when the item has an empty option list.
                            if (temp != "")
                            {
                                str += temp + "\n";
                            }
                        }
                        // The item's header and option lines are added in slipItems order.
                        strInvoiceBody += str;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message names the method without the 42-column suffix, so log entries from
                // both variants look the same.
                GlobalModules.writeMessageToFile("Drop-Off : getHouseHoldBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getHouseHoldBodyString() " + ex.Message.ToString());
            }

            // Returns "" when no item's code contains "O".
            return strInvoiceBody;
        }


        /// <summary>
        /// Builds the full item body for a 42-column ticket and stores the per-service piece and
        /// amount totals on the slip. Layout: 26-char text plus 10-char price, after a 6-space
        /// indent.
        /// </summary>
        string getBodyString_42Cols()
        {
            // 6-space indent + 26 + 10 = 42 columns.
            int intLength = 26;
            // A price such as "$1234.56" is 8 characters and is right-aligned in 10; PadLeft never
            // shortens, so a longer price runs past column 42.
            int intLengthPrice = 10;

            // invoice collects every item's block; the items are separated as described at the
            // join below.
            string invoice = "";

            // Unlike the household builders, these totals are written onto slip after the loop.
            int intDryPcs = 0;
            int intWashPcs = 0;
            int intPOPcs = 0;
            int intALPcs = 0;
            int intOTPcs = 0;
            int intShirtPcs = 0;

            decimal decDryAmt = 0;
            decimal decWashAmt = 0;
            decimal decPOAmt = 0;
            decimal decALAmt = 0;
            decimal decOTAmt = 0;
            decimal decShirtsAmt = 0;

            // Starch counters are reset here but not incremented in this method.
            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;

            // The box flag is set again only by a shirt item whose description contains BOX.
            Page_boBox = false;

            // Page counters are rebuilt from scratch on each call, so calling this twice does not
            // double them.
            Page_intLaundryPcs = 0;
            Page_intShirtPcs = 0;
            Page_intBoxPcs = 0;
            Page_intHHPcs = 0;

            // For each item, boxing and starch text join the description on its main line, while
            // alteration and other options become lines under it.
            string strBoxing = "";
            string strStarch = "";
            string strAlter = "";
            string strOther = "";
            string strOtherLines = "";

            // intAlertCount counts the current item's alteration options, so only the first
            // alteration line carries the price.
            int intAlertCount = 0;

            try
            {
                foreach (SlipItem item in slipItems)
                {
                    // str is rebuilt for each item from the group code, the quantity, the
                    // description with its tags, the price and the option lines.
                    string str = "";

                    // This switch sees every item code, not only the household ones.
                    switch (item.ItemCode)
                    {
                        case "D":
                            intDryPcs += item.UnitPieces * item.Quantity;
                            decDryAmt += item.DCAmount;
                            break;
                        case "L":
                            // Items sold by weight ("LBS") count as one laundry piece no matter
                            // what their quantity is.
                            if (item.ItemDescription.ToUpper().Contains("LBS"))
                            {
                                intWashPcs += 1;
                                Page_intLaundryPcs += 1;
                            }
                            else
                            {
                                intWashPcs += item.UnitPieces * item.Quantity;
                                Page_intLaundryPcs += item.UnitPieces * item.Quantity;
                            }

                            // The amount still comes from LDAmount, so the LBS rule changes only
                            // the piece counts.
                            decWashAmt += item.LDAmount;

                            if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                // A laundry shirt is counted in both the wash totals and the shirt
                                // totals, not moved from one to the other.
                                intShirtPcs += item.UnitPieces * item.Quantity;
                                decShirtsAmt += item.ShirtAmount;
                                Page_intShirtPcs += item.UnitPieces * item.Quantity;

                                if (item.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    // Box pieces are counted only for shirt items whose
                                    // description contains BOX.
                                    Page_intBoxPcs += item.UnitPieces * item.Quantity;
                                }
                            }
                            break;
                        case "A":
                            intALPcs += item.UnitPieces * item.Quantity;
                            decALAmt += item.ALAmount;
                            break;
                        case "P":
                            intPOPcs += item.UnitPieces * item.Quantity;
                            decPOAmt += item.POAmount;
                            break;
                        case "O":
                            intOTPcs += item.UnitPieces * item.Quantity;
                            decOTAmt += item.OTAmount;
                            // Page_intHHPcs is fed only by the "O" and "AO" codes.
                            Page_intHHPcs += item.UnitPieces * item.Quantity;
                            break;

                        case "AD":
                            intDryPcs += item.UnitPieces * item.Quantity;
                            intALPcs += item.UnitPieces * item.Quantity;
                            // For combined codes the non-alteration part goes to the base service
                            // and the alteration part goes to AL. This way the slip's service
                            // totals add up to the item subtotals.
                            decDryAmt += item.SubtotalButAL;
                            decALAmt += item.SubtotalAL;
                            break;
                        case "AL":
                            // The LBS rule of the "L" case does not apply to "AL", so weight items
                            // with an alteration count UnitPieces times Quantity.
                            intWashPcs += item.UnitPieces * item.Quantity;
                            intALPcs += item.UnitPieces * item.Quantity;
                            Page_intLaundryPcs += item.UnitPieces * item.Quantity;

                            if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                intShirtPcs += (item.UnitPieces * item.Quantity);
                                // An "AL" shirt's shirt amount is SubtotalButAL, while a plain "L"
                                // shirt uses ShirtAmount.
                                decShirtsAmt += item.SubtotalButAL;
                                Page_intShirtPcs += item.UnitPieces * item.Quantity;
                                if (item.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += item.UnitPieces * item.Quantity;
                                }
                            }

                            decWashAmt += item.SubtotalButAL;
                            decALAmt += item.SubtotalAL;
                            break;
                        case "AP":
                            intPOPcs += item.UnitPieces * item.Quantity;
                            intALPcs += item.UnitPieces * item.Quantity;
                            decPOAmt += item.SubtotalButAL;
                            decALAmt += item.SubtotalAL;
                            break;
                        case "AO":
                            intOTPcs += item.UnitPieces * item.Quantity;
                            intALPcs += item.UnitPieces * item.Quantity;
                            decOTAmt += item.SubtotalButAL;
                            decALAmt += item.SubtotalAL;
                            // An "AO" item counts as household pieces for the page as well as in
                            // the OT and AL totals.
                            Page_intHHPcs += item.UnitPieces * item.Quantity;
                            break;
                    }

                    // The option strings are reset for each item, so an item without options
                    // prints none of the previous item's boxing, starch and alteration text.
                    strBoxing = "";
                    strStarch = "";
                    strAlter = "";
                    strOther = "";
                    strOtherLines = "";

                    // Resetting the count for each item gives each item's first alteration its own
                    // price line.
                    intAlertCount = 0;

                    // Slip option is not empty
                    if (item.listSlipItemOptions != null)
                    {
                        // Options are classified one by one in list order, so alteration lines
                        // print in the order of the list.
                        foreach (SlipItemOption slipItemOption in item.listSlipItemOptions)
                        {
                            // Each option falls into one of these branches, checked in order. A
                            // boxed-starch description counts as BOX only, and an alteration whose
                            // text contains BOX or STARCH is not listed as an alteration.
                            if (slipItemOption.Description.ToUpper().Contains("BOX"))
                            {                                
                                // Boxing and starch text are appended straight onto the item
                                // description with no separator, before padding to 26.
                                strBoxing += "BOX";
                            }
                            else if (slipItemOption.Description.ToUpper().Contains("STARCH"))
                            {
                                // Starch descriptions are appended whole and back to back, so two
                                // starch options run together in the item text.
                                strStarch += slipItemOption.Description;
                            }
                            else if (slipItemOption.IsAlteration)
                            {
                                // Only the first alteration line carries the "A:$" subtotal; later
                                // alterations print without a price.
                                if (intAlertCount == 0)
                                {
                                    // Example: quantity 1, description "HEM" and an empty comment
                                    // give "1 HEM ", 6 characters, which fits in 26 and takes the
                                    // single-line path.
                                    string strTemp = slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + " " + slipItemOption.Comment;

                                    // When the text fits in 26 chars it goes on one line.
                                    // Otherwise it is word-wrapped, and the wrap test counts the
                                    // joining space, so a line of several words stays within 26
                                    // chars.
                                    if (strTemp.Length <= intLength)
                                    {
                                        // The line is a 6-space indent, the text padded to 26, and
                                        // "A:$" plus the subtotal right-aligned in 10; 8.5 becomes
                                        // "A:$8.50", padded with three spaces.
                                        strAlter = "      " + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + " " + slipItemOption.Comment).PadRight(intLength);
                                        strAlter += ("A:$" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(intLengthPrice);
                                    }
                                    else
                                    {
                                        // Splitting on single spaces keeps empty entries, so an
                                        // empty Comment leaves a trailing space in the text.
                                        string[] arrTemp = strTemp.Split(' ');
                                        // newText holds the words of the line being built; each
                                        // line is flushed when the next word would push it past
                                        // 26.
                                        String newText = "";

                                        // intV is 1 until the priced first line has been written.
                                        int intV = 1;

                                        for (int i = 0; i < arrTemp.Count(); i++)
                                        {
                                            if (i == 0)
                                            {
                                                newText = arrTemp[i];
                                            }
                                            else
                                            {
                                                // Example: a 22-character line and a 4-character
                                                // word need 22 + 1 + 4 = 27, more than 26, so the
                                                // line is closed and the word starts the next one.
                                                if ((newText.Length + 1 + arrTemp[i].Length) > intLength)
                                                {
                                                    // Only the first full wrapped line gets the price.
                                                    // Text longer than 26 chars always wraps at least
                                                    // once, so the price is always attached.
                                                    if (intV == 1)
                                                    {
                                                        // strAlter is assigned here, not appended to,
                                                        // because this is the item's first alteration line.
                                                        strAlter = "      " + newText.PadRight(intLength);
                                                        strAlter += ("A:$" + item.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(intLengthPrice);
                                                        newText = arrTemp[i];
                                                        intV++;
                                                    }
                                                    else
                                                    {
                                                        // Later wrapped lines carry no price, only the text
                                                        // padded to 26 on a new line.
                                                        strAlter += ("\n      " + newText.PadRight(intLength));
                                                        newText = arrTemp[i];
                                                    }
                                                }
                                                else
                                                {
                                                    // The word still fits, so it is joined with one
                                                    // space.
                                                    newText += " " + arrTemp[i];
                                                }
                                            }
                                        }

                                        if (newText.Length > 0)
                                        {
                                            // The leftover words are indented 8 spaces, 2 more
                                            // than the wrapped lines, so they read as a
                                            // continuation.
                                            strAlter += ("\n        " + newText);
                                        }
                                    }
                                    // Raising the count sends every later alteration of this item
                                    // to the unpriced branch below.
                                    intAlertCount++;
                                }
                                else
                                {
                                    // Later alterations are built the same way but never carry a
                                    // price.
                                    string strTemp = slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + " " + slipItemOption.Comment;

                                    if (strTemp.Length <= intLength)
                                    {
                                        // Each later alteration begins with "\n" because strAlter
                                        // already holds the earlier lines.
                                        strAlter += ("\n      " + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + " " + slipItemOption.Comment).PadRight(intLength));
                                    }
                                    else
                                    {
                                        string[] arrTemp = strTemp.Split(' ');
                                        String newText = "";

                                        int intV = 1;

                                        for (int i = 0; i < arrTemp.Count(); i++)
                                        {
                                            if (i == 0)
                                            {
                                                newText = arrTemp[i];
                                                intV = 1;
                                            }
                                            else
                                            {
                                                if ((newText.Length + arrTemp[i].Length) > intLength)
                                                {
                                                    if (intV == 1)
                                                    {
                                                        strAlter += ("\n      " + newText.PadRight(intLength));
                                                        newText = arrTemp[i];
                                                    }
                                                    else
                                                    {
                                                        strAlter += ("\n      " + newText.PadRight(intLength));
                                                        newText = arrTemp[i];
                                                    }
                                                }
                                                else
                                                {
                                                    newText += " " + arrTemp[i];
                                                }
                                            }
                                        }

                                        if (newText.Length > 0)
                                        {
                                            // The leftover words are indented 8 spaces, like the
                                            // leftover words of the first alteration.
                                            strAlter += ("\n        " + newText);
                                        }
                                    }
                                    // The count keeps rising, but only the difference between zero
                                    // and non-zero affects the layout.
                                    intAlertCount++;
                                }
                            }
                            else
                            {
                                // Each entry in this list begins with ", ". The leading one is
                                // trimmed below so the list reads as comma-separated.
                                strOther += ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + " " + slipItemOption.Comment;
                            }
                        }

                        // strOther is empty when every option was boxing, starch or an alteration;
                        // then no other-option lines are printed.
                        if (strOther.Length > 0)
                        {
                            // strOther always starts with ", " here, because every append above
                            // adds that prefix.
                            if(strOther.Substring(0, 2) == ", ")
                            {
                                // Removing the first ", " leaves the options separated by ", ", so
                                // the list reads "1 A, 1 B" apart from the spaces an empty comment
                                // leaves.
                                strOther = strOther.Substring(2);
                            }

                            // Splitting on spaces re-wraps the whole comma list by word, so one
                            // option's text can continue on the next line.
                            string[] arrOther = strOther.Split(' ');
                            String newOther = "";

                            int intO = 1;

                            for (int i = 0; i < arrOther.Count(); i++)
                            {
                                if (i == 0)
                                {
                                    newOther = arrOther[i];
                                    intO = 1;
                                }
                                else
                                {
                                    if ((newOther.Length + arrOther[i].Length) > intLength)
                                    {
                                        if (intO == 1)
                                        {
                                            // Each finished line begins with "\n" and six spaces,
                                            // and its text is padded to 26.
                                            strOtherLines += ("\n      " + newOther.PadRight(intLength));
                                            newOther = arrOther[i];
                                        }
                                        else
                                        {
                                            strOtherLines += ("\n      " + newOther.PadRight(intLength));
                                            newOther = arrOther[i];
                                        }
                                    }
                                    else
                                    {
                                        newOther += " " + arrOther[i];
                                    }
                                }
                            }

                            // The words still held in newOther have not been written yet and
                            // become the last other-option line.
                            if (newOther.Length > 0)
                            {
                                // The first "other" line begins with only an indent, because the
                                // item line above already ends in "\n". Later lines start with a
                                // newline.
                                if (strOtherLines.Length > 0)
                                {
                                    strOtherLines += ("\n      " + newOther);
                                }
                                else
                                {
                                    strOtherLines += ("      " + newOther);
                                }
                            }
                        }
                    }

                    // The leading space and 2-char quantity come before the 26-char text and
                    // 10-char price, so with the group code the line can exceed 42.
                    str = " " + getCurrentGroupCode(item.GroupID);
                    // PadLeft(2) only pads, so quantities of 100 or more take an extra column.
                    str += item.Quantity.ToString().PadLeft(2);
                    str += "  ";
                    // With a BOX option a "SHIRT" item reads "SHIRTBOX" before padding; text
                    // longer than 26 characters is not cut and moves the price right.
                    str += (item.ItemDescription + strBoxing + strStarch).PadRight(intLength);
                    // The main line shows SubtotalButAL, for example "$3.50" right-aligned in 10;
                    // the alteration part appears on the first alteration line instead.
                    str += ("$" + item.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(intLengthPrice);
                    str += "\n";
                    str += strAlter;
                    // An item with alteration or other-option lines ends without "\n", so the next
                    // item's leading "\n" only ends that last line.
                    str += strOtherLines;

                    // Once the body holds more than 26 chars, which in practice means after the
                    // first item, each item is separated from the previous one by a blank line.
                    if (invoice.Length > intLength)
                    {
                        // The first item is never preceded by a break, because invoice is still
                        // empty when it is added.
                        str = "\n" + str; // Break Line
                    }

                    // Items are added in slipItems order, so the printed order follows the list.
                    invoice += str;
                }

                // Update Reciept Summary
                slip.DCPcs = intDryPcs;
                slip.LDPcs = intWashPcs;
                slip.ALPcs = intALPcs;
                slip.POPcs = intPOPcs;
                slip.OTPcs = intOTPcs;
                slip.ShirtPcs = intShirtPcs;

                // For single codes the amounts came from the per-service properties, and for
                // combined codes from SubtotalButAL and SubtotalAL.
                slip.DCAmt = decDryAmt;
                slip.LDAmt = decWashAmt;
                slip.POAmt = decPOAmt;
                slip.ALAmt = decALAmt;
                slip.OTAmt = decOTAmt;
                slip.ShirtAmt = decShirtsAmt;
            }
            catch (Exception ex)
            {
                // An exception skips the slip summary assignments above, so the slip keeps
                // whatever totals it held before this call.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                // The message names getBodyString without the column suffix, like the log line.
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            // The extra newline ends the body even when there are no items, in which case only
            // "\n" is returned.
            return invoice + "\n";
        }

    }
}
