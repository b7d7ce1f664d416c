/*
 * Turns the slip's items into the fixed-width text body of a drop-off ticket and, in the same
 * pass, totals pieces and amounts per service category. getBodyString_OLD walks slipItems in
 * order. Each item gets one line with its group code, quantity, description and a right-aligned
 * amount, followed by its option text wrapped at about 33 characters. Alteration amounts go at the
 * right edge. A starch option is lifted onto the item line as a short label, with any box mention
 * folded in, while the starch and box counters are bumped. getAlterationPieceCount supplies the
 * alteration pieces for the A-prefixed item codes. The per-call totals are written to slip at the
 * end, so slip and slipItems must be set before the call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;

using MainModule.Model;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Page-level piece counters for laundry, shirts, boxed shirts and the household/others
        /// group. getBodyString_OLD only adds to these and never zeroes them, so their values carry
        /// over between calls.
        /// </summary>
        int Page_intLaundryPcs = 0;
        int Page_intShirtPcs = 0;
        int Page_intBoxPcs = 0;
        int Page_intHHPcs = 0;
        /// <summary>
        /// Set whenever any item is a boxed shirt or has a box option or box text.
        /// getBodyString_OLD clears it at the start of each call.
        /// </summary>
        bool Page_boBox = false;

        /// <summary>
        /// Receives the category piece counts and amounts at the end of getBodyString_OLD, and gets
        /// InvoiceStatusCode 2 when an alteration price is deferred.
        /// </summary>
        Slip slip;
        /// <summary>
        /// Items rendered in list order. A null list throws inside the try, so the body comes back
        /// empty and slip is left untouched.
        /// </summary>
        List<SlipItem> slipItems;

        /// <summary>
        /// Page copies of the per-call category counts, overwritten wholesale once the loop over
        /// slipItems finishes.
        /// </summary>
        int Page_DryCleaningPcs = 0;

        int Page_LaundryPcs = 0;
        int Page_ShirtPcs = 0;
        int Page_PressPcs = 0;
        int Page_HHPcs = 0;
        int Page_AlterationPcs = 0;
        int Page_HouseHoldPcs = 0;
        int Page_OthersPcs = 0;

        /// <summary>
        /// Starch counts by level, taken from items whose option text contains STARCH. Each gets
        /// the first option's quantity, whichever option named the starch.
        /// </summary>
        int intNoStarch = 0;
        int intLgtStarch = 0;
        int intMedStarch = 0;
        int intHvyStarch = 0;
        int intExtHvyStarch = 0;


        /// <summary>
        /// Box counts by starch level for boxed shirts. The level is read from the first option's
        /// description, and the quantity comes from that same first option.
        /// </summary>
        int intNoBox = 0;
        int intLgtBox = 0;
        int intMedBox = 0;
        int intHvyBox = 0;
        int intExtHvyBox = 0;

        /// <summary>
        /// Prefix put in front of every rendered line. Its length is subtracted from several column
        /// widths so the amount columns stay aligned when it is non-empty.
        /// </summary>
        string strBlankSpace = "";

        /// <summary>
        /// Returns the concatenated item lines. If an exception occurs, the text built so far is
        /// still returned, and the slip totals are only written if every item succeeded.
        /// </summary>
        string getBodyString_OLD()
        {
            string strBody = "";

            // Category accumulators for this call: pieces and amounts for dry cleaning, laundry,
            // alteration, press and others, plus shirts as a subset of laundry.
            int intDCPcs = 0;
            int intLDPcs = 0;
            int intALPcs = 0;
            int intPOPcs = 0;
            int intOTHPcs = 0;

            int intShirtPcs = 0;

            decimal dDCTotal = 0;
            decimal dLDTotal = 0;
            decimal dPOTotal = 0;
            decimal dALTotal = 0;
            decimal dOTHTotal = 0;
            decimal dShirtTotal = 0;

            // Zeroed on each call because the starch and box counters are fields that the loop
            // only increments.
            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;

            intNoBox = 0;
            intLgtBox = 0;
            intMedBox = 0;
            intHvyBox = 0;
            intExtHvyBox = 0;

            Page_boBox = false;

            try
            {
                // For each item, the item line is built first, then the category counters are
                // updated, then the option text is appended, so the starch lift-out can still
                // rewrite the item line.
                foreach (SlipItem slipItem in slipItems)
                {
                    string strResult = strBlankSpace == null ? "" : strBlankSpace;
                    // Counts the physical lines of option text for this item. The alteration
                    // amount is placed on the first line only while this is still 1.
                    int intLineCount = 1;

                    strResult += getCurrentGroupCode(slipItem.GroupID);
                    // Quantity is right-aligned in two columns, so 3 becomes " 3". Three or more
                    // digits simply widen the line.
                    strResult += slipItem.Quantity.ToString().PadLeft(2);

                    // Description is padded to 33 minus the prefix length. PadRight never
                    // truncates, so a longer description pushes the amount to the right.
                    strResult += "  " + slipItem.ItemDescription.PadRight(33 - strBlankSpace.Length);

                    // Amount excludes alterations and is formatted with invariant culture. It is
                    // padded to 10 so it ends at a fixed column; 4.5 renders as "     $4.50". The
                    // starch code later splits this line at the first "$" to keep that column.
                    strResult += ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strResult += "\n";

                    // Item codes pick the category. Codes outside the listed cases are still
                    // rendered but add to no totals.
                    switch (slipItem.ItemCode)
                    {
                        case "D":
                            intDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            dDCTotal += slipItem.DCAmount;
                            break;
                        case "L":
                            // A laundry item whose description mentions LBS counts as a single
                            // piece regardless of quantity. The page laundry counter below still
                            // adds the full unit pieces times quantity.
                            if (slipItem.ItemDescription.ToUpper().Contains("LBS"))
                            {
                                intLDPcs += 1;
                            }
                            else
                            {
                                intLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                            }

                            dLDTotal += slipItem.LDAmount;
                            Page_intLaundryPcs += slipItem.UnitPieces * slipItem.Quantity;

                            // Shirts are laundry items whose description contains SHIRT but not
                            // GOLF. They feed both the per-call shirt total and the page shirt
                            // counter.
                            if (slipItem.ItemDescription.ToUpper().Contains("SHIRT") && !slipItem.ItemDescription.ToUpper().Contains("GOLF"))
                            {
                                intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                dShirtTotal += slipItem.ShirtAmount;
                                Page_intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;

                                // A description mentioning BOX marks the whole quantity as boxed.
                                // The starch level is then read from the first option only; if
                                // that option matches none of the five phrases, no box-by-starch
                                // counter changes.
                                if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    if (slipItem.listSlipItemOptions != null)
                                    {
                                        // The order of the tests matters. HEAVY STARCH also
                                        // matches inside EXT HEAVY STARCH and EXTRA HEAVY STARCH,
                                        // so the regex excludes those from plain heavy and routes
                                        // them to extra heavy instead.
                                        if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                            intNoBox += slipItem.listSlipItemOptions[0].Quantity;
                                        else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                            intLgtBox += slipItem.listSlipItemOptions[0].Quantity;
                                        else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                            intMedBox += slipItem.listSlipItemOptions[0].Quantity;
                                        else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(slipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intHvyBox += slipItem.listSlipItemOptions[0].Quantity;
                                        else if (Regex.IsMatch(slipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intExtHvyBox += slipItem.listSlipItemOptions[0].Quantity;
                                    }
                                }
                                else
                                {
                                    // Without BOX in the description, the first option whose
                                    // description contains BOX decides the boxed quantity. For
                                    // example, options [LIGHT STARCH x4, BOX x2] add 2 to the box
                                    // pieces and 4, the first option's quantity, to the
                                    // light-starch box count.
                                    if (slipItem.listSlipItemOptions != null)
                                    {
                                        int intCheckQuantity = 0;
                                        int i;
                                        for (i = 0; i < slipItem.listSlipItemOptions.Count; i++)
                                        {
                                            if (slipItem.listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                                            {
                                                intCheckQuantity = slipItem.listSlipItemOptions[i].Quantity;
                                                break;
                                            }
                                        }
                                        // A BOX option with quantity 0, or no BOX option at all,
                                        // leaves the item unboxed.
                                        if (intCheckQuantity > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += intCheckQuantity;
                                            if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                                intNoBox += slipItem.listSlipItemOptions[0].Quantity;
                                            else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                                intLgtBox += slipItem.listSlipItemOptions[0].Quantity;
                                            else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                                intMedBox += slipItem.listSlipItemOptions[0].Quantity;
                                            else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(slipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intHvyBox += slipItem.listSlipItemOptions[0].Quantity;
                                            else if (Regex.IsMatch(slipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intExtHvyBox += slipItem.listSlipItemOptions[0].Quantity;
                                        }
                                    }
                                }
                            }

                            break;
                        case "A":
                            intALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            dALTotal += slipItem.ALAmount;

                            break;
                        case "P":
                            intPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                            dPOTotal += slipItem.POAmount;

                            break;
                        case "O":
                            // Others items also feed the page household counter.
                            intOTHPcs += slipItem.UnitPieces * slipItem.Quantity;
                            dOTHTotal += slipItem.OTAmount;
                            Page_intHHPcs += slipItem.UnitPieces * slipItem.Quantity;
                            break;
                        // "AD", "AP" and "AO" book the base piece and amount as dry cleaning, press
                        // and others respectively; "AO" also adds to the household page count.
                        case "AD":
                            intDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            // Alteration pieces come only from the first alteration option's
                            // quantity (see getAlterationPieceCount). The amount is split so the
                            // base price goes to the category and SubtotalAL to alterations.
                            intALPcs += getAlterationPieceCount(slipItem.listAlterationItemOptions);
                            dDCTotal += slipItem.SubtotalButAL;
                            dALTotal += slipItem.SubtotalAL;
                            break;
                        // Laundry with alteration follows the same shirt and box rules as "L",
                        // with two differences: there is no GOLF exclusion, and the LBS
                        // single-piece rule does not apply.
                        case "AL":
                            intLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                            intALPcs += getAlterationPieceCount(slipItem.listAlterationItemOptions);
                            Page_intLaundryPcs += slipItem.UnitPieces * slipItem.Quantity;

                            if (slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                dShirtTotal += slipItem.SubtotalButAL;
                                Page_intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;

                                if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    if (slipItem.listSlipItemOptions != null)
                                    {
                                        if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                            intNoBox += slipItem.listSlipItemOptions[0].Quantity;
                                        else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                            intLgtBox += slipItem.listSlipItemOptions[0].Quantity;
                                        else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                            intMedBox += slipItem.listSlipItemOptions[0].Quantity;
                                        else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(slipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intHvyBox += slipItem.listSlipItemOptions[0].Quantity;
                                        else if (Regex.IsMatch(slipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intExtHvyBox += slipItem.listSlipItemOptions[0].Quantity;
                                    }
                                }
                                else
                                {
                                    if (slipItem.listSlipItemOptions != null)
                                    {
                                        int intCheckQuantity = 0;
                                        int i;
                                        for (i = 0; i < slipItem.listSlipItemOptions.Count; i++)
                                        {
                                            if (slipItem.listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                                            {
                                                intCheckQuantity = slipItem.listSlipItemOptions[i].Quantity;
                                                break;
                                            }
                                        }
                                        if (intCheckQuantity > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += intCheckQuantity;
                                            if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                                intNoBox += slipItem.listSlipItemOptions[0].Quantity;
                                            else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                                intLgtBox += slipItem.listSlipItemOptions[0].Quantity;
                                            else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                                intMedBox += slipItem.listSlipItemOptions[0].Quantity;
                                            else if (slipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(slipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intHvyBox += slipItem.listSlipItemOptions[0].Quantity;
                                            else if (Regex.IsMatch(slipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intExtHvyBox += slipItem.listSlipItemOptions[0].Quantity;
                                        }
                                    }
                                }
                            }

                            // Laundry and alteration totals use the split subtotals here rather
                            // than LDAmount.
                            dLDTotal += slipItem.SubtotalButAL;
                            dALTotal += slipItem.SubtotalAL;

                            break;
                        case "AP":
                            intPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                            intALPcs += getAlterationPieceCount(slipItem.listAlterationItemOptions);
                            dPOTotal += slipItem.SubtotalButAL;
                            dALTotal += slipItem.SubtotalAL;

                            break;
                        case "AO":
                            intOTHPcs += slipItem.UnitPieces * slipItem.Quantity;
                            intALPcs += getAlterationPieceCount(slipItem.listAlterationItemOptions);
                            dOTHTotal += slipItem.SubtotalButAL;
                            dALTotal += slipItem.SubtotalAL;
                            Page_intHHPcs += slipItem.UnitPieces * slipItem.Quantity;

                            break;
                    }
                    // Option text is built in strSkipSpace, which starts as the prefix. An item
                    // with no options, or an empty list, adds only its single item line.
                    if (slipItem.listSlipItemOptions != null)
                    {
                        int intOptionloopCount = 0;
                        string strSkipSpace = strBlankSpace == null ? "" : strBlankSpace;
                        string strCheckComment = "";

                        foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                        {
                            // strCheckComment is the description with any comment appended
                            // directly, with no separator, and it is the text printed for the
                            // option.
                            if (slipItemOption.Comment != "")
                            {
                                slipItemOption.Description = slipItemOption.Description;
                                strCheckComment = slipItemOption.Description + slipItemOption.Comment;
                            }
                            else
                            {
                                strCheckComment = slipItemOption.Description;
                            }

                            // Only the current last line matters for wrapping. After a trailing
                            // Environment.NewLine, the piece after the final '\n' is empty, which
                            // the empty-line branch further down relies on.
                            string lastLineString = strSkipSpace.Split('\n').LastOrDefault();
                            int intLineLeft = lastLineString.Length / 33;//현재 몇라인데 있는지 
                            int intAfterLineLeft = (lastLineString + ", " + slipItemOption.Quantity.ToString() + " " + strCheckComment).Length / 33;//append아이템  들어갔을때 몇라인이되는지

                            // The first option always starts the option line, indented five spaces
                            // after the prefix, and replaces the initial prefix-only value.
                            if (intOptionloopCount == 0)
                            {
                                strSkipSpace = "     " + strBlankSpace + slipItemOption.Quantity.ToString() + " " + strCheckComment;
                                // A single option on an alteration item puts the alteration amount
                                // on that same line, right-aligned so that "A: $x.xx" fills
                                // columns 38 to 47.
                                if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
                                {
                                    if (slipItemOption.isFuturePrice)
                                    {
                                        // A deferred price prints "A: LATER" in place of an amount
                                        // and sets the slip's InvoiceStatusCode to 2.
                                        strSkipSpace = strSkipSpace.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else if (strSkipSpace.Length < 38)
                                    {
                                        // A short line is padded to 38 and the amount padded to
                                        // 10, giving a 48-character line.
                                        strSkipSpace = strSkipSpace.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                    else if (strSkipSpace.Substring(35, 1) == " ")
                                    {
                                        // At 38 characters or more, the text is cut at column 35.
                                        // The space found there is replaced by three spaces before
                                        // the amount, and the text from column 36 continues on an
                                        // indented new line.
                                        strSkipSpace = strSkipSpace.Substring(0, 35) + "   " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10)
                                                       + Environment.NewLine + "     " + strBlankSpace + strSkipSpace.Substring(36);
                                        intLineCount++;
                                    }
                                    else
                                    {
                                        // When column 35 falls mid-word, a hyphen marks the break
                                        // and the text from column 35 continues on the next line.
                                        // For example, 45 characters become 35 + "-  " + the
                                        // amount, then the remaining 10 characters.
                                        strSkipSpace = strSkipSpace.Substring(0, 35) + "-  " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10)
                                                       + Environment.NewLine + "     " + strBlankSpace + strSkipSpace.Substring(35);
                                        intLineCount++;
                                    }
                                }
                                else if (slipItem.ItemCode.Substring(0, 1) == "A")
                                {
                                    // With several options on an alteration item, the amount line
                                    // is ended with a newline at once, so later options start on
                                    // following lines.
                                    if (strSkipSpace.Length < 38)
                                    {
                                        strSkipSpace = strSkipSpace.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                        intLineCount++;
                                    }
                                    else if (strSkipSpace.Substring(35, 1) == " ")
                                    {
                                        strSkipSpace = strSkipSpace.Substring(0, 35) + "   " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10)
                                                       + Environment.NewLine + "     " + strBlankSpace + strSkipSpace.Substring(36);
                                        intLineCount++;
                                    }
                                    else
                                    {
                                        strSkipSpace = strSkipSpace.Substring(0, 35) + "-  " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10)
                                                       + Environment.NewLine + "     " + strBlankSpace + strSkipSpace.Substring(35);
                                        intLineCount++;
                                    }
                                }
                            }

                            else if (intAfterLineLeft > intLineLeft)
                            {
                                // Appending would cross a 33-character boundary, so this option
                                // starts a new line. If the first line has no amount yet and the
                                // item code contains A, the amount, or "A: LATER" when any option
                                // is deferred, is placed there first.
                                if (intLineCount == 1 && slipItem.ItemCode.Contains('A'))
                                {
                                    if (slipItemOption.isFuturePrice)
                                    {
                                        if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                        {
                                            strSkipSpace = strSkipSpace.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            strSkipSpace = strSkipSpace.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0) //add A: LATER
                                    {
                                        strSkipSpace = strSkipSpace.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else if (strSkipSpace.Length < 38)
                                    {
                                        strSkipSpace = strSkipSpace.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                    }
                                    else if (strSkipSpace.Substring(35, 1) == " ")
                                    {
                                        strSkipSpace = strSkipSpace.Substring(0, 35) + "   " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10)
                                                       + Environment.NewLine + "     " + strBlankSpace + strSkipSpace.Substring(36);
                                        intLineCount++;
                                    }
                                    else
                                    {
                                        strSkipSpace = strSkipSpace.Substring(0, 35) + "-  " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10)
                                                  + Environment.NewLine + "     " + strBlankSpace + strSkipSpace.Substring(35);
                                        intLineCount++;
                                    }

                                }
                                else
                                {
                                    // Non-alteration items, and later lines, just break the line
                                    // before the option.
                                    strSkipSpace += Environment.NewLine;
                                }

                                // Each wrapped option adds one to the line count, which keeps the
                                // amount from being placed again.
                                strSkipSpace += "     " + strBlankSpace + slipItemOption.Quantity.ToString() + " " + strCheckComment;
                                intLineCount++;
                            }

                            else if (intLineCount == 1 && slipItem.listSlipItemOptions.Count - 1 == intOptionloopCount)
                            {
                                // The last option still fits on the first line, so it joins with a
                                // comma and the alteration amount or "A: LATER" closes that line.
                                strSkipSpace += ", " + slipItemOption.Quantity.ToString() + " " + strCheckComment;
                                if (slipItem.ItemCode.Contains('A'))
                                {
                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                    {
                                        strSkipSpace = strSkipSpace.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        strSkipSpace = strSkipSpace.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else if (lastLineString == "")
                            {
                                // After a line that already ended with a newline, the option
                                // starts a fresh indented line rather than following a comma.
                                strSkipSpace += "     " + strBlankSpace + slipItemOption.Quantity.ToString() + " " + strCheckComment;
                            }
                            else
                            {
                                // Otherwise the option joins the current line as ", qty text".
                                strSkipSpace += ", " + slipItemOption.Quantity.ToString() + " " + strCheckComment;
                            }
                            intOptionloopCount++;
                        }

                        // Only the first STARCH occurrence is lifted out of the option text.
                        // Matching is case-sensitive here ("Starch" or "STARCH"), while the index
                        // search below is not.
                        if (strSkipSpace.Contains("Starch") || strSkipSpace.Contains("STARCH"))
                        {
                            // Splits the item line at its first "$". intStart records where the
                            // amount began so it can be restored after the starch label is
                            // inserted; the second part keeps the amount and its trailing newline.
                            string[] strBodyTemp = strResult.Split('$');
                            int intStart = strBodyTemp[0].Length;
                            strBodyTemp[0] = strBodyTemp[0].TrimEnd();
                            strBodyTemp[1] = strBodyTemp[1];

                            string[] strItems = strSkipSpace.Split(',');
                            string strOptionTemp = "";

                            int intSplitChar = strSkipSpace.ToUpper().IndexOf("STARCH");
                            int intKeepLengthForSpace = 0;
                            int intPos = 0;
                            // Scans up to 10 characters back from just before "STARCH" and stops
                            // at the second space. This captures "qty LEVEL STARCH", so for "2
                            // LIGHT STARCH" the position lands on the space before "2". For "Ext
                            // Heavy Starch" or "Extra Heavy Starch" the walk starts before "Heavy", so
                            // "Ext" or "Extra" is taken in too.
                            int intSearchFrom = Regex.IsMatch(strSkipSpace.ToUpper().Substring(0, intSplitChar), "EXT(RA)? HEAVY $") ? intSplitChar - "HEAVY ".Length : intSplitChar;
                            for (int intCount = intSearchFrom - 2; intCount > intSearchFrom - 12; intCount--)
                            {
                                if (strSkipSpace[intCount] == ' ')
                                {
                                    intPos = intCount;
                                    intKeepLengthForSpace++;
                                    if (intKeepLengthForSpace == 2)
                                        break;
                                }
                            }
                            string strTemp1 = "";
                            // Takes the text from the found space through the end of "STARCH" (6
                            // characters), e.g. " 2 LIGHT STARCH". strTemp1 keeps what came before
                            // it.
                            strOptionTemp = strSkipSpace.Substring(intPos, intSplitChar - intPos + 6);
                            strTemp1 = strSkipSpace.Substring(0, intPos).TrimStart();
                            // Drops the starch phrase, and its following comma if there is one.
                            // For "     2 LIGHT STARCH, 1 BOX" this leaves " 1 BOX".
                            if (strSkipSpace.Substring(intSplitChar + 6).Length > 1 && strSkipSpace.Substring(intSplitChar + 6, 1) == ",")
                                strSkipSpace = strTemp1 + strSkipSpace.Substring(intSplitChar + 7);
                            else
                                strSkipSpace = strTemp1 + strSkipSpace.Substring(intSplitChar + 6);

                            // If removal leaves a leading comma, it is dropped. When a second line
                            // exists and the first is under 20 characters, the rest is pulled up
                            // onto the first line after ", ", skipping the '\n'.
                            if (strSkipSpace.Length > 1 && strSkipSpace.Substring(0, 1) == ",")
                            {
                                strSkipSpace = strSkipSpace.Substring(1, strSkipSpace.Length - 1);
                                string[] lines = strSkipSpace.Split('\n');
                                if (lines.Count() >= 2 && lines[0].Length < 20)
                                {
                                    strSkipSpace = lines[0]+ ", " + strSkipSpace.Substring (lines[0].Length+1).TrimStart();
                                }
                            }

                            // When an alteration amount is present, it is re-aligned after the
                            // removal so that it ends at column 43 minus the prefix length.
                            if (strSkipSpace.Contains("A: $"))
                            {
                                string[] strSkipSpaceLine = strSkipSpace.Split(new string[] { "A: $" }, StringSplitOptions.None);
                                // intAfterLength is the amount text plus the four-character "A: $"
                                // label. For "12.00" that is 9, so the head is padded to 34 and
                                // the line totals 43.
                                int intAfterLength = strSkipSpaceLine[1].Length + 4;
                                if (strSkipSpaceLine[1].TrimEnd().Length < 12)
                                {
                                    strSkipSpace = strSkipSpaceLine[0].PadRight(43 - strBlankSpace.Length - intAfterLength);
                                    strSkipSpace = strSkipSpace + "A: $" + strSkipSpaceLine[1];
                                }
                                else
                                {
                                    // A longer tail holds later lines. The padding then uses the
                                    // position of '\r', the length of the amount before the
                                    // Environment.NewLine, so only the amount text is aligned.
                                    int enterNum = strSkipSpaceLine[1].IndexOf('\r');
                                    strSkipSpace = strSkipSpaceLine[0].PadRight(43 - strBlankSpace.Length - 4 - enterNum);
                                    strSkipSpace = strSkipSpace + "A: $" + strSkipSpaceLine[1];

                                    string[] line = strSkipSpace.Split('\n');
                                    if (line.Count() > 2)
                                    {
                                        if (line[1].Length + line[2].Length < 42)
                                        {
                                            line[1] = line[1].TrimEnd() + ", " + line[2].TrimStart();
                                            line[2] = "";
                                        }
                                        strSkipSpace = "";
                                        for (int intCount2 = 0; intCount2 < line.Count(); intCount2++)
                                        {
                                            if (intCount2 == 0)
                                                strSkipSpace = line[intCount2];
                                            else
                                                strSkipSpace += "\n" + line[intCount2];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without an alteration amount, the first two lines are merged
                                // when they fit within 42 minus the prefix length. Later lines are
                                // re-prefixed with strBlankSpace when rejoined.
                                string[] line = strSkipSpace.Split('\n');
                                if (line.Count() > 1)
                                {
                                    if (line[0].Length + line[1].Length < 42 - strBlankSpace.Length)
                                    {
                                        line[0] = line[0].TrimEnd() + ", " + line[1].TrimStart();
                                        line[1] = "";
                                    }
                                    strSkipSpace = strBlankSpace == null ? "" : strBlankSpace;
                                    for (int intCount2 = 0; intCount2 < line.Count(); intCount2++)
                                    {
                                        if (intCount2 == 0)
                                            strSkipSpace = line[intCount2];
                                        else
                                            strSkipSpace += "\n" + strBlankSpace + line[intCount2];
                                    }
                                }
                                // Padded to 43 so that trailing-space checks and the box removal
                                // below see a fixed width. The trailing blanks are trimmed before
                                // the text is appended.
                                strSkipSpace = strSkipSpace.PadRight(43);
                            }

                            // Digits and leading spaces are stripped so the first word is the
                            // level, e.g. " 2 LIGHT STARCH" becomes "LIGHT".
                            strOptionTemp = Regex.Replace(strOptionTemp, "[0-9]", ""); ;
                            strOptionTemp = strOptionTemp.TrimStart();
                            string[] strSpaceArray = strOptionTemp.Split(' ');

                            // The first word maps to a short label and bumps one starch counter by
                            // the first option's quantity. An unmatched word leaves the raw phrase
                            // as the label and counts nothing.
                            switch (strSpaceArray[0].ToUpper())
                            {
                                case "NO":
                                    strOptionTemp = "NO STARCH";
                                    intNoStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "LIGHT":
                                    strOptionTemp = "LGT STARCH";
                                    intLgtStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "MEDIUM":
                                    strOptionTemp = "MED STARCH";
                                    intMedStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "HEAVY":
                                    strOptionTemp = "HVY STARCH";
                                    intHvyStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "EXTRA":
                                case "EXT":
                                    strOptionTemp = "EXT HVY STARCH";
                                    intExtHvyStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                            }

                            // A remaining BOX mention marks the page as boxed and appends " - BOX"
                            // to the label. The word is then cut out of the option text along with
                            // the quantity in front of it.
                            if (strSkipSpace.Contains("Box") || strSkipSpace.Contains("BOX"))
                            {
                                Page_boBox = true;

                                strOptionTemp += " - BOX";
                                // IndexOf runs on the upper-cased copy, but that copy has the same
                                // positions, so the Remove call cuts out the same three
                                // characters.
                                int intSplitChar2 = strSkipSpace.ToUpper().IndexOf("BOX");
                                strSkipSpace = strSkipSpace.Remove(intSplitChar2, 3);
                                // After removing BOX, the code walks back over the preceding word,
                                // usually the quantity, and deletes it. In " 1 BOX", BOX sits at
                                // 3, rbCount ends at 1 and one character is removed, which leaves
                                // only spaces.
                                if (intSplitChar2 > 2)
                                {
                                    int rbCount = intSplitChar2 - 1;
                                    int add = 0;
                                    if (strSkipSpace.Substring(intSplitChar2 - 1, 1) != " ")
                                        add = (intSplitChar2 - 1);
                                    else
                                        add = (intSplitChar2 - 2);
                                    while (add > 0)
                                    {
                                        if (strSkipSpace.Substring(add, 1) == " ")
                                            break;
                                        rbCount--;
                                        add--;
                                    }
                                    int removeLenth = intSplitChar2 - 1 - rbCount;
                                    if(removeLenth > 0)
                                        strSkipSpace = strSkipSpace.Substring(0, rbCount) + strSkipSpace.Substring(rbCount + removeLenth);
                                }
                                else if (strSkipSpace.Length >= 4 && intSplitChar2 == 1)
                                {
                                    // When BOX sat at index 1, the first four remaining characters
                                    // are dropped instead.
                                    strSkipSpace = strSkipSpace.Substring(4);
                                }

                                // A newline within the first three characters, left behind by the
                                // removal, is dropped together with whatever precedes it.
                                if (strSkipSpace.Length > 0 && strSkipSpace.Substring(0, 1) == "\n")
                                    strSkipSpace = strSkipSpace.Substring(1);
                                else if (strSkipSpace.Length > 1 && strSkipSpace.Substring(1, 1) == "\n")
                                    strSkipSpace = strSkipSpace.Substring(2);
                                else if (strSkipSpace.Length > 2 && strSkipSpace.Substring(2, 1) == "\n")
                                    strSkipSpace = strSkipSpace.Substring(3);

                                strSkipSpace = " " + strSkipSpace.TrimStart();
                            }
                            // The item line becomes description + " / " + label, e.g. "... SHIRT /
                            // LGT STARCH - BOX". It is padded back to intStart so the "$" amount
                            // stays in its column, unless the label makes the text longer.
                            strResult = strBodyTemp[0] + " / " + strOptionTemp;
                            strResult = strResult.PadRight(intStart);
                            strResult = strResult + "$" + strBodyTemp[1];
                            strSkipSpace = strSkipSpace.TrimEnd();
                            // The leftover option text, if any, follows on an indented line after
                            // the amount's newline.
                            if (strSkipSpace != "")
                                strResult += "     " + strBlankSpace + strSkipSpace.TrimStart();
                        }
                        else if (strSkipSpace == strBlankSpace)
                        {
                            // Option text equal to the prefix means nothing was added, so the item
                            // line stays as it is.
                            strResult = strResult == null ? "" : strResult;
                            ;
                        }
                        else
                            strResult += strSkipSpace;
                        // A newline closes the option text only when some text was actually
                        // appended.
                        strSkipSpace = strSkipSpace.TrimEnd();
                        if (strSkipSpace != "")
                            strResult += "\n";


                    }
                    // Each item's text is appended in order.
                    strBody += strResult;
                }
                // Totals are copied to the slip only after every item has been processed. If any
                // item threw, control jumps to the catch and these assignments are skipped.
                slip.DCPcs = intDCPcs;
                slip.LDPcs = intLDPcs;
                slip.ALPcs = intALPcs;
                slip.POPcs = intPOPcs;
                slip.OTPcs = intOTHPcs;
                slip.ShirtPcs = intShirtPcs;

                slip.DCAmt = dDCTotal;
                slip.LDAmt = dLDTotal;
                slip.POAmt = dPOTotal;
                slip.ALAmt = dALTotal;
                slip.OTAmt = dOTHTotal;
                slip.ShirtAmt = dShirtTotal;

                // The page counters mirror the per-call totals. Both household fields receive the
                // others count, and Page_OthersPcs is set to 0.
                Page_DryCleaningPcs = intDCPcs;
                Page_LaundryPcs = intLDPcs;
                Page_ShirtPcs = intShirtPcs;
                Page_PressPcs = intPOPcs;
                Page_AlterationPcs = intALPcs;
                Page_HHPcs = intOTHPcs;
                Page_HouseHoldPcs = intOTHPcs;
                Page_OthersPcs = 0;
            }
            catch (Exception ex)
            {
                // Failures are logged to file and shown in a message box. The method then returns
                // the partly built body rather than throwing.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }
            return strBody;
        }

        /// <summary>
        /// Returns the quantity of the first alteration option, or 0 for an empty list. Any further
        /// options are not counted, so [2, 3] yields 2.
        /// </summary>
        private int getAlterationPieceCount(List<AlterationOption> parListAlterationItemOptions)
        {
            int intResut = 0;
            if (parListAlterationItemOptions.Count > 0)
            {
                intResut += parListAlterationItemOptions[0].Quantity;
            }

            return intResut;
        }
    }
}
