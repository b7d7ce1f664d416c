/*
 * Builds fixed-width text bodies for a drop-off slip from the partial class's slipItems list.
 * getBodyString_07072016 writes, for each item, a priced header line followed by its options. Any
 * starch choice is moved into that header. Along the way it sums piece counts and amounts per
 * service code, the starch and box tallies and the Page_ counters, and stores the per-service
 * totals on slip once every item is done. getShirtBodyString and getShirtBodyString42Columns write
 * only laundry shirt items, without prices: starch and box terms go in the header, with alteration
 * and other options below. All three reset Page_boBox and set it again when a box turns up, so the
 * flag reflects whichever of them ran last.
 */
#region

using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;

#endregion

namespace MainModule.Drop
{

    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Returns the body text for all items and fills the slip's per-service totals. Each item
        /// goes through three stages. First comes a header with quantity, description and price.
        /// Next its options are laid out into lines of about 33 characters, with an alteration
        /// price ending at character 48 when the item code includes A. Finally, when an option
        /// mentions starch, that phrase is moved into the header as an abbreviation and the rest is
        /// re-aligned below.
        /// </summary>
        private string getBodyString_07072016()
        {
            string strBody = "";
            // Piece counters by service, as stored on slip at the end: intCount is dry clean,
            // intCount5 laundry, intcount2 alteration, intCount6 press only, intCount9 others and
            // intCount8 shirts. Combined codes such as AD add their pieces to both their base
            // counter and intcount2.
            int intCount = 0;
            int intcount2 = 0;
            int intCount6 = 0;
            int intCount5 = 0;
            int intCount8 = 0;
            int intCount9 = 0;
            decimal decDCSubTotalAL = 0; // dry clean
            decimal decLDSubTotalAL = 0; // laundry
            decimal decPOSubTotalAL = 0; // press only
            decimal decALSubTotalAL = 0; // alteration
            decimal decOTSubTotalAL = 0; // others
            decimal decShirtSubTotalAL = 0;

            // The starch and box tallies are fields and start from zero on each call. The Page_
            // piece counters added to below (Page_intLaundryPcs, Page_intShirtPcs, Page_intBoxPcs,
            // Page_intHHPcs) are only added to and are not reset by this method.
            intNoStarch = 0; intLgtStarch = 0; intMedStarch = 0; intHvyStarch = 0; intExtHvyStarch = 0;
            intNoBox = 0; intLgtBox = 0; intMedBox = 0; intHvyBox = 0; intExtHvyBox = 0;
            Page_boBox = false;
            try
            {
                foreach (Model.SlipItem mySlipItem in slipItems)
                {
                    string strBodyPerItem = "";
                    // Counts the option lines for this item. It stays 1 until the options first
                    // wrap, which is how the layout knows whether the alteration price still
                    // belongs on the first line.
                    int intCountDescription = 1;

                    // Header line: group code, quantity right-aligned in 2, two spaces,
                    // description, then "$" and the amount right-aligned in 10. With an empty
                    // strBlankSpace field the description takes 33 characters, so quantity 3 at
                    // 12.5 gives " 3  " + 33 characters + "    $12.50" after the group code. A
                    // longer field narrows the description width.
                    strBodyPerItem = getCurrentGroupCode(mySlipItem.GroupID);
                    strBodyPerItem += mySlipItem.Quantity.ToString().PadLeft(2);
                    strBodyPerItem += "  ";
                    strBodyPerItem += mySlipItem.ItemDescription.PadRight(33 - this.strBlankSpace.Length);
                    // SubtotalButAL is shown here, so for a combined alteration code the header
                    // carries only the non-alteration part; the SubtotalAL amount appears on the
                    // option line.
                    strBodyPerItem += ("$" + mySlipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strBodyPerItem += "\n";

                    // Each code adds the item's pieces (UnitPieces × Quantity) to its service
                    // counter and its amount to the matching subtotal. Single codes use the
                    // per-service amount fields. Combined codes starting with A split the item:
                    // SubtotalButAL goes to the base service and SubtotalAL to alteration. A code
                    // not listed adds nothing but still prints.
                    switch (mySlipItem.ItemCode)
                    {
                        case "D":
                            intCount += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decDCSubTotalAL += mySlipItem.DCAmount;
                            break;
                        case "L":
                            // Items whose description contains LBS count as one laundry piece per
                            // slip line, whatever their quantity and unit pieces.
                            // Page_intLaundryPcs below still adds the full product.
                            if (mySlipItem.ItemDescription.ToUpper().Contains("LBS"))
                                intCount5++;
                            else
                                intCount5 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decLDSubTotalAL += mySlipItem.LDAmount;
                            Page_intLaundryPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            // shirt
                            if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                // Laundry items whose description contains SHIRT are counted again
                                // in the shirt totals, on top of the laundry totals.
                                intCount8 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decShirtSubTotalAL += mySlipItem.ShirtAmount;
                                Page_intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                // A shirt is boxed when its description says BOX. Its starch level
                                // then comes from the first option's wording, and that option's
                                // Quantity goes to the box counter for that level.
                                if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;

                                    if (mySlipItem.listSlipItemOptions != null)
                                    {
                                        // The order matters: HEAVY STARCH is also a substring of
                                        // EXT HEAVY STARCH and EXTRA HEAVY STARCH, so the heavy
                                        // test excludes them with the same regex the last branch
                                        // uses. Only the first option is examined. A description
                                        // matching no level adds to no box counter.
                                        if ((mySlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH")))
                                            intNoBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                        else if ((mySlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH")))
                                            intLgtBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                        else if ((mySlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH")))
                                            intMedBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                        else if ((mySlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH")) && !(Regex.IsMatch(mySlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH")))
                                            intHvyBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                        else if ((Regex.IsMatch(mySlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH")))
                                            intExtHvyBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                    }
                                }
                                else
                                {
                                    // Without BOX in the description, the shirt is treated as
                                    // boxed when its first option mentions BOX. The same starch
                                    // level tests then fill the box counters.
                                    if ((mySlipItem.listSlipItemOptions != null) && (mySlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("BOX")))
                                    {
                                        Page_boBox = true;
                                        Page_intBoxPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                        if ((mySlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH")))
                                            intNoBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                        else if ((mySlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH")))
                                            intLgtBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                        else if ((mySlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH")))
                                            intMedBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                        else if ((mySlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH")) && !(Regex.IsMatch(mySlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH")))
                                            intHvyBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                        else if ((Regex.IsMatch(mySlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH")))
                                            intExtHvyBox += mySlipItem.listSlipItemOptions[0].Quantity;
                                    }
                                }
                            }
                            break;
                        case "A":
                            intcount2 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decALSubTotalAL += mySlipItem.ALAmount;
                            break;
                        case "P":
                            intCount6 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decPOSubTotalAL += mySlipItem.POAmount;
                            break;
                        case "O":
                            intCount9 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decOTSubTotalAL += mySlipItem.OTAmount;
                            // Others also add to the household piece counter Page_intHHPcs.
                            Page_intHHPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            break;
                        // Dry clean plus alteration: the pieces count in both the dry clean and
                        // alteration counters, while the amount is split between them as
                        // SubtotalButAL and SubtotalAL.
                        case "AD":
                            intCount += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            intcount2 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decDCSubTotalAL += mySlipItem.SubtotalButAL;
                            decALSubTotalAL += mySlipItem.SubtotalAL;
                            break;
                        // Laundry plus alteration follows the L case with two differences. There
                        // is no LBS rule, and a boxed shirt's options are not read, so the
                        // per-level box counters are not filled here.
                        case "AL":
                            intCount5 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            intcount2 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            Page_intLaundryPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            // shirt
                            if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                intCount8 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decShirtSubTotalAL += mySlipItem.SubtotalButAL;
                                Page_intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                }

                            }
                            decLDSubTotalAL += mySlipItem.SubtotalButAL;
                            decALSubTotalAL += mySlipItem.SubtotalAL;
                            break;
                        // AO also adds to the household piece count.
                        case "AP":
                            // Press only plus alteration: the pieces go to both the press and
                            // alteration counters, and the amount is split between them.
                            intCount6 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            intcount2 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decPOSubTotalAL += mySlipItem.SubtotalButAL;
                            decALSubTotalAL += mySlipItem.SubtotalAL;
                            break;
                        case "AO":
                            intCount9 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            intcount2 += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decOTSubTotalAL += mySlipItem.SubtotalButAL;
                            decALSubTotalAL += mySlipItem.SubtotalAL;
                            Page_intHHPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            break;

                    }
                    // Lays out the options into the local strBlankSpace. The first option goes on
                    // its own indented line. Later ones are joined with ", " until a line would
                    // cross into the next 33-character band, and then a new indented line starts.
                    // Items with a null option list keep just their header.
                    if (mySlipItem.listSlipItemOptions != null)
                    {
                        int intOptionIndex = 0;
                        // This local hides the strBlankSpace field for the rest of the block. The
                        // field's value, or "" when null, only seeds it, and the field itself is
                        // not changed here.
                        string strBlankSpace = this.strBlankSpace ?? "";
                        foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                        {
                            // The comment is added to a local copy, so the option in the model
                            // keeps its own description.
                            string strDescription = mySlipItemOption.Description + mySlipItemOption.Comment;

                            int intLastLength, intCurrentLength;

                            // Wrapping compares the last line's 33-character band before and after
                            // the append. A last line "     2 LIGHT STARCH" (19 characters) is
                            // band 0; appending ", 1 BOX ON HANGER PLEASE" makes 43 characters,
                            // band 1, so the option starts a new line instead.
                            string strLast = strBlankSpace.Split('\n').LastOrDefault();
                            intLastLength = strLast.Length / 33;
                            intCurrentLength = (strLast + ", " + mySlipItemOption.Quantity.ToString() + " " + strDescription).Length / 33;

                            if (intOptionIndex == 0)
                            {
                                strBlankSpace = "     " + mySlipItemOption.Quantity.ToString() + " " + strDescription;
                                // With a single option on an alteration item, the first line is
                                // padded to 38. It then gets "A: LATER", or "A: $" plus
                                // SubtotalAL, right-aligned in 10, so the price ends at character
                                // 48.
                                if ((mySlipItem.listSlipItemOptions.Count == 1) && (mySlipItem.ItemCode.Substring(0, 1) == "A"))
                                {
                                    if (mySlipItemOption.isFuturePrice)
                                    {
                                        strBlankSpace = strBlankSpace.PadRight(38) + ("A: LATER").PadLeft(10);
                                        // A future-priced alteration sets the slip's
                                        // InvoiceStatusCode to 2; each "A: LATER" branch below
                                        // does the same.
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                        strBlankSpace = strBlankSpace.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                }
                            }
                            else
                            {
                                if (intCurrentLength > intLastLength)
                                {
                                    // On an alteration item's first wrap, the price goes on the
                                    // line being closed, so a multi-line option list shows the
                                    // price once, on its first line. It reads "A: LATER" when any
                                    // option is future-priced.
                                    if ((intCountDescription == 1) && (mySlipItem.ItemCode.Contains('A')))
                                    {
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                                strBlankSpace = strBlankSpace.PadRight(38) + ("A: LATER").PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                strBlankSpace = strBlankSpace.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                        else
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                                // On Windows, Environment.NewLine is "\r\n", so
                                                // lines ended here keep a '\r' after the later
                                                // splits on '\n'. The starch layout below looks for
                                                // that '\r' to find where the amount ends.
                                                strBlankSpace = strBlankSpace.PadRight(38) + ("A: LATER").PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                strBlankSpace = strBlankSpace.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                        }
                                    }
                                    else
                                    {
                                        // Lines after the first, and options of items without
                                        // alteration, just break to a new line.
                                        strBlankSpace += Environment.NewLine;
                                    }
                                    strBlankSpace = strBlankSpace + "     " + mySlipItemOption.Quantity.ToString() + " " + strDescription;
                                    intCountDescription++;
                                }
                                else if ((intCountDescription == 1) && ((mySlipItem.listSlipItemOptions.Count - 1) == intOptionIndex))
                                {
                                    strBlankSpace = strBlankSpace + ", " + mySlipItemOption.Quantity.ToString() + " " + strDescription;
                                    if (mySlipItem.ItemCode.Contains('A'))
                                    {
                                        if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                        {
                                            strBlankSpace = strBlankSpace.PadRight(38) + ("A: LATER").PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                            strBlankSpace = strBlankSpace.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                                else
                                {
                                    strBlankSpace = strBlankSpace + ", " + mySlipItemOption.Quantity.ToString() + " " + strDescription;
                                }
                            }
                            intOptionIndex++;
                        }
                        // An option mentioning starch (as "Starch" or "STARCH") moves out of the
                        // option text into the header as an abbreviated level, with " - BOX" added
                        // when a box option remains. The leftover options are cleaned up and
                        // re-aligned below the header. Only the first STARCH occurrence is moved.
                        if (strBlankSpace.Contains("Starch") || strBlankSpace.Contains("STARCH"))
                        { // starch
                            // The header splits at "$": part 0 is the padded text before the
                            // price, and part 1 is the amount with its newline. intToCount keeps
                            // part 0's full length so the rebuilt header can pad back to the same
                            // "$" column.
                            string[] strToCount = strBodyPerItem.Split('$');
                            int intToCount = strToCount[0].Length;
                            strToCount[0] = strToCount[0].TrimEnd();
                            strToCount[1] = strToCount[1];
                            string[] strStarchtoParse = strBlankSpace.Split(',');
                            string strStarch = "";
                            int intStarchStart = strBlankSpace.ToUpper().IndexOf("STARCH");
                            int intStarchIndexStart = 0;
                            int intStarchCount = 0;
                            // This scans back at most ten characters from two before "STARCH" and
                            // stops at the second space. That captures the quantity and level,
                            // e.g. " 2 LIGHT STARCH" out of "     2 LIGHT STARCH". A two-word level
                            // ("EXT HEAVY", "EXTRA HEAVY") takes a third space and five more characters.
                            int intStarchSpaces = Regex.IsMatch(strBlankSpace.Substring(0, intStarchStart).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                            // The window starts two characters before STARCH, which skips the
                            // space in front of it. In "     2 LIGHT STARCH", STARCH is at 13, so
                            // i runs from 11 down to 2, finds spaces at 6 and 4, and stops at 4.
                            // If fewer spaces turn up, the last one found is used, or 0 if none.
                            for (int i = (intStarchStart - 2); i > intStarchStart - 2 - 5 * intStarchSpaces; i--)
                            {
                                if (strBlankSpace[i] == ' ')
                                {
                                    intStarchIndexStart = i;
                                    intStarchCount++;
                                    if (intStarchCount == intStarchSpaces)
                                        break;
                                }
                            }

                            string strBlankSpaceToRemove = "";
                            // Takes the text from the found space through the six letters of
                            // STARCH: Substring(4, 13 − 4 + 6) gives " 2 LIGHT STARCH".
                            strStarch = strBlankSpace.Substring(intStarchIndexStart, intStarchStart - intStarchIndexStart + 6);
                            // Any text before the starch phrase is kept, minus its leading indent;
                            // for a starch first option this is empty.
                            strBlankSpaceToRemove = strBlankSpace.Substring(0, intStarchIndexStart).TrimStart();
                            // Drops the phrase, and also a following comma when more text comes
                            // after it. In "     2 LIGHT STARCH, 1 BOX" the ',' is at 19, so the
                            // kept tail starts at 20: " 1 BOX".
                            if ((strBlankSpace.Substring(intStarchStart + 6).Length > 1) && (strBlankSpace.Substring(intStarchStart + 6, 1) == ","))
                                strBlankSpace = strBlankSpaceToRemove + strBlankSpace.Substring(intStarchStart + 7);
                            else
                                strBlankSpace = strBlankSpaceToRemove + strBlankSpace.Substring(intStarchStart + 6);

                            // A remainder that opens with a comma loses it. If it then spans lines
                            // and its first line is under 20 characters, the first two lines are
                            // joined with ", "; the +1 skips the '\n'.
                            if ((strBlankSpace.Length > 1) && (strBlankSpace.Substring(0, 1) == ","))
                            {
                                strBlankSpace = strBlankSpace.Substring(1, strBlankSpace.Length - 1);
                                string[] strBlankSpaceSplit = strBlankSpace.Split('\n');
                                if ((strBlankSpaceSplit.Count() >= 2) && (strBlankSpaceSplit[0].Length < 20))
                                {
                                    strBlankSpace = strBlankSpaceSplit[0] + ", " + strBlankSpace.Substring(strBlankSpaceSplit[0].Length + 1).TrimStart();
                                }
                            }

                            // If an alteration price is in the remainder, the text before "A: $"
                            // is re-padded so that "A: $" and the amount end at character 43.
                            if (strBlankSpace.Contains("A: $"))
                            {
                                string[] stringSeparators = new string[] { "A: $" };
                                string[] cha = strBlankSpace.Split(stringSeparators, StringSplitOptions.None);
                                // intchalength is the length of "A: $" plus everything after it.
                                int intchalength = cha[1].Length + 4;

                                // A short tail is just the amount. For "10.00", intchalength is 9,
                                // the text before is padded to 34, and the line ends at 43.
                                // Padding never cuts text that is already longer.
                                if (cha[1].TrimEnd().Length < 12)
                                { //for : A: $ 10.00
                                    strBlankSpace = cha[0].PadRight(43 - intchalength);
                                    strBlankSpace = strBlankSpace + "A: $" + cha[1];
                                }
                                else //for : A: $ xx.xx \r\n remarks
                                {
                                    // A longer tail is the amount followed by "\r\n" and more
                                    // options, so the index of '\r' is the amount's length.
                                    // "12.50\r\n..." gives 5, padding to 34 and again an end at
                                    // 43. With no '\r', IndexOf gives −1 and the padding becomes
                                    // 40.
                                    int intremarksstart = cha[1].IndexOf('\r');
                                    strBlankSpace = cha[0].PadRight(39 - intremarksstart);
                                    strBlankSpace = strBlankSpace + "A: $" + cha[1];

                                    string[] strBlankSpaceSplit = strBlankSpace.Split('\n');
                                    // With more than two lines, the second and third are joined
                                    // with ", " when together they are under 42 characters. The
                                    // empty char arrays make TrimEnd and TrimStart remove all
                                    // whitespace, including the '\r' from Environment.NewLine. The
                                    // emptied third slot still adds a '\n' when the lines are
                                    // rejoined.
                                    if (strBlankSpaceSplit.Count() > 2)
                                    {
                                        if (strBlankSpaceSplit[1].Length + strBlankSpaceSplit[2].Length < 42)
                                        {
                                            strBlankSpaceSplit[1] = strBlankSpaceSplit[1].TrimEnd(new char[] { }) + ", " + strBlankSpaceSplit[2].TrimStart(new char[] { });
                                            strBlankSpaceSplit[2] = "";
                                        }

                                        strBlankSpace = "";
                                        for (int c = 0; c < strBlankSpaceSplit.Count(); c++)
                                        {
                                            if (c == 0)
                                                strBlankSpace = strBlankSpaceSplit[c];
                                            else
                                            {
                                                strBlankSpace = strBlankSpace + "\n" + strBlankSpaceSplit[c];
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without a price, the first two lines are joined under the same
                                // 42-character rule. The result then loses its leading indent and
                                // is padded to 43.
                                string[] strBlankSpaceSplit = strBlankSpace.Split('\n');
                                if (strBlankSpaceSplit.Count() > 1)
                                {
                                    if (strBlankSpaceSplit[0].Length + strBlankSpaceSplit[1].Length < 42)
                                    {
                                        strBlankSpaceSplit[0] = strBlankSpaceSplit[0].TrimEnd(new char[] { }) + ", " + strBlankSpaceSplit[1].TrimStart(new char[] { });
                                        strBlankSpaceSplit[1] = "";
                                    }

                                    strBlankSpace = "";
                                    for (int c = 0; c < strBlankSpaceSplit.Count(); c++)
                                    {
                                        if (c == 0)
                                            strBlankSpace = strBlankSpaceSplit[c];
                                        else
                                        {
                                            strBlankSpace = strBlankSpace + "\n" + strBlankSpaceSplit[c];
                                        }
                                    }
                                }

                                strBlankSpace = strBlankSpace.TrimStart().PadRight(43);
                            }

                            // Removing digits and leading spaces leaves only the level words, so "
                            // 2 LIGHT STARCH" becomes "LIGHT STARCH", and its first word selects
                            // the short form LGT STARCH.
                            strStarch = Regex.Replace(strStarch, "[0-9]", "");
                            strStarch = strStarch.TrimStart();
                            // EXT and EXTRA both map to EXT HVY STARCH. Each matched level adds
                            // the first option's Quantity to its tally, whichever option held the
                            // starch. An unmatched first word keeps the digit-free phrase and adds
                            // nothing.
                            switch (strStarch.Split(' ')[0].ToUpper())
                            {
                                case "NO":
                                    strStarch = "NO STARCH";
                                    intNoStarch += mySlipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "LIGHT":
                                    strStarch = "LGT STARCH";
                                    intLgtStarch += mySlipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "MEDIUM":
                                    strStarch = "MED STARCH";
                                    intMedStarch += mySlipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "HEAVY":
                                    strStarch = "HVY STARCH";
                                    intHvyStarch += mySlipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "EXTRA":
                                case "EXT":
                                    strStarch = "EXT HVY STARCH";
                                    intExtHvyStarch += mySlipItem.listSlipItemOptions[0].Quantity;
                                    break;
                            }

                            // A box among the leftover options moves into the header as " - BOX"
                            // and sets Page_boBox. The match is case-sensitive ("Box" or "BOX"),
                            // while the position is taken from an upper-cased copy.
                            if (strBlankSpace.Contains("Box") || strBlankSpace.Contains("BOX"))
                            { // box part
                                Page_boBox = true;
                                strStarch = strStarch + " - BOX";
                                // remove box
                                int intTemp = strBlankSpace.ToUpper().IndexOf("BOX");
                                strBlankSpace = strBlankSpace.Remove(intTemp, 3);

                                string strBox;
                                // After BOX is cut, the two characters just before it are dropped
                                // as well when it stood past index 2, such as the digit and space
                                // of "1 ". When it stood at index 1, the first four characters are
                                // dropped instead.
                                if (intTemp > 2)
                                {
                                    strBox = strBlankSpace.Substring(0, intTemp - 2);
                                    strBlankSpace = strBox + strBlankSpace.Substring(intTemp);
                                }
                                else if (strBlankSpace.Length >= 4 && intTemp == 1)
                                {
                                    strBlankSpace = strBlankSpace.Substring(4);
                                }

                                // A newline within the first three characters is removed along
                                // with anything before it, so the leftover options do not start
                                // with a blank line. The text then starts with exactly one space.
                                if ((strBlankSpace.Length > 0) && (strBlankSpace.Substring(0, 1) == "\n"))
                                    strBlankSpace = strBlankSpace.Substring(1);
                                else if ((strBlankSpace.Length > 1) && (strBlankSpace.Substring(1, 1) == "\n"))
                                    strBlankSpace = strBlankSpace.Substring(2);
                                else if ((strBlankSpace.Length > 2) && (strBlankSpace.Substring(2, 1) == "\n"))
                                    strBlankSpace = strBlankSpace.Substring(3);
                                strBlankSpace = " " + strBlankSpace.TrimStart();
                            }

                            // Rebuilds the header as its trimmed text plus " / " and the short
                            // starch form, for example "… 3  SHIRT / LGT STARCH - BOX". It is
                            // padded back to the old "$" column before the amount and its newline
                            // are reattached. A header longer than that column pushes "$" to the
                            // right.
                            strBodyPerItem = strToCount[0] + " / " + strStarch;
                            strBodyPerItem = strBodyPerItem.PadRight(intToCount);
                            strBodyPerItem = strBodyPerItem + "$" + strToCount[1];
                            strBlankSpace = strBlankSpace.TrimEnd();
                            // Leftover options follow on the next line, indented five spaces.
                            if (strBlankSpace != "")
                                strBodyPerItem = strBodyPerItem + "     " + strBlankSpace;
                        }
                        else
                        {
                            // Without starch, the option lines are appended as laid out, after the
                            // header's newline.
                            strBodyPerItem = strBodyPerItem + strBlankSpace;
                        }

                        // The option text ends with a newline only when there is some. In the
                        // starch branch it was already trimmed, so this adds the item's closing
                        // newline.
                        strBlankSpace = strBlankSpace.TrimEnd();
                        if (strBlankSpace != "")
                            strBodyPerItem += "\n";
                    }
                    strBody += strBodyPerItem;
                }
                // Totals reach slip only after every item is processed. The piece counts overlap,
                // because combined codes count in two services and shirts also count as laundry.
                slip.DCPcs = intCount;
                slip.LDPcs = intCount5;
                slip.ALPcs = intcount2;
                slip.POPcs = intCount6;
                slip.OTPcs = intCount9;
                slip.ShirtPcs = intCount8;
                slip.DCAmt = decDCSubTotalAL;
                slip.LDAmt = decLDSubTotalAL;
                slip.POAmt = decPOSubTotalAL;
                slip.ALAmt = decALSubTotalAL;
                slip.OTAmt = decOTSubTotalAL;
                slip.ShirtAmt = decShirtSubTotalAL;
            }
            catch (Exception ex)
            {
                // On any exception the message is logged and shown, the slip totals stay as they
                // were, and the text built for the earlier items is returned.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }
            return strBody;
        }

        /// <summary>
        /// Returns a priceless shirt-only body. Each laundry shirt item gets a header line, with
        /// its starch and box terms after " / ", followed by its alteration options and then its
        /// other options, each indented five spaces. Resets Page_boBox and sets it when the header
        /// or a starch or box term mentions BOX. It changes no counters and no slip totals.
        /// </summary>
        private string getShirtBodyString()
        {
            string strBody = "";
            Page_boBox = false;
            try
            {
                foreach (Model.SlipItem mySlipItem in slipItems)
                {
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        // ItemCode containing "L" admits L and AL items. The description test is
                        // case-sensitive, so only text containing "Shirt" or "SHIRT" passes.
                        if (mySlipItem.ItemDescription.Contains("Shirt") || mySlipItem.ItemDescription.Contains("SHIRT") || mySlipItem.ItemDescription.Contains("Shirts") || mySlipItem.ItemDescription.Contains("Shirts"))
                        {
                            string strBodyPerShirt = "";
                            // Same header layout as the priced body, but the price column is
                            // replaced by six spaces before the newline. These spaces are trimmed
                            // off when the options are processed.
                            strBodyPerShirt = getCurrentGroupCode(mySlipItem.GroupID);
                            strBodyPerShirt += mySlipItem.Quantity.ToString().PadLeft(2);
                            strBodyPerShirt += "  ";
                            strBodyPerShirt += mySlipItem.ItemDescription.PadRight(33);
                            strBodyPerShirt += "      " + "\n";

                            if (strBodyPerShirt.ToUpper().Contains("BOX"))
                                Page_boBox = true;

                            // The body append is inside this block, so a shirt with a null option
                            // list adds nothing, not even its header.
                            if (mySlipItem.listSlipItemOptions != null)
                            {
                                string strStarchBox = "";
                                foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    if ((mySlipItemOption.Description.ToUpper().Contains("STARCH")) || (mySlipItemOption.Description.ToUpper().Contains("BOX")))
                                    {
                                        // Each starch or box option adds ", " plus its
                                        // convertStarchTerms form, without the quantity. The BOX
                                        // check runs on the whole accumulated string.
                                        strStarchBox = strStarchBox + ", " + convertStarchTerms(mySlipItemOption.Description);
                                        if (strStarchBox.ToUpper().Contains("BOX"))
                                            Page_boBox = true;
                                    }
                                }
                                // Strips the leading comma of the first term; the space after it
                                // goes with the TrimStart below.
                                if ((strStarchBox.Length > 2) && (strStarchBox.Substring(0, 1) == ","))
                                    strStarchBox = strStarchBox.Substring(1);
                                // Terms totalling three characters or fewer are not shown, and the
                                // header just loses its padding before its newline.
                                if (strStarchBox.Length > 3)
                                    strBodyPerShirt = strBodyPerShirt.TrimEnd() + " / " + strStarchBox.TrimStart().ToUpper() + "\n";
                                else
                                    strBodyPerShirt = strBodyPerShirt.TrimEnd() + "\n";

                                // Each alteration option becomes its own line: quantity,
                                // description and comment.
                                string strAlteration = "";
                                foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    if (mySlipItemOption.IsAlteration)
                                    {
                                        strAlteration = strAlteration + "\n" + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description + mySlipItemOption.Comment;
                                    }
                                }
                                // Drops the leading newline, re-indents every line with five
                                // spaces, rejoins with "\n" and ends with a newline. Text of two
                                // characters or fewer is left out.
                                if (strAlteration.Length > 2)
                                {
                                    if (strAlteration.Substring(0, 1) == "\n")
                                        strAlteration = strAlteration.Substring(1);
                                    string[] strAlterationToSpace = strAlteration.Split('\n');
                                    for (int i = 0; i < strAlterationToSpace.Count(); i++)
                                    {
                                        strAlterationToSpace[i] = "     " + strAlterationToSpace[i].TrimStart();
                                    }
                                    strAlteration = "";
                                    for (int j = 0; j < strAlterationToSpace.Count(); j++)
                                    {
                                        if (j == 0)
                                            strAlteration = strAlterationToSpace[j];
                                        else
                                        {
                                            strAlteration = strAlteration + "\n" + strAlterationToSpace[j];
                                        }
                                    }
                                    strAlteration += "\n";
                                }
                                // Options that are neither starch, box nor alteration are joined
                                // with ", " and start a new line when the last line would move
                                // into the next 33-character band.
                                string strBlankSpace = "";
                                foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    if ((!(mySlipItemOption.Description.ToUpper().Contains("STARCH"))) && (!(mySlipItemOption.Description.ToUpper().Contains("BOX"))) && (!mySlipItemOption.IsAlteration))
                                    {
                                        // For example, a 30-character last line plus ", " and a
                                        // 10-character option reaches 42, band 1 against 0, so the
                                        // option goes on a new line.
                                        int intLastLength = strBlankSpace.Split('\n').LastOrDefault().Length / 33;
                                        int intCurrentLength = (strBlankSpace.Split('\n').LastOrDefault() + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;
                                        if (intCurrentLength > intLastLength)
                                            strBlankSpace = strBlankSpace + "\n" + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        else
                                            strBlankSpace = strBlankSpace + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    }
                                }
                                // Strips the comma left by the first option, then indents each
                                // line five spaces and ends with a newline, as for the
                                // alterations.
                                if (strBlankSpace.Length > 2)
                                {
                                    if (strBlankSpace.Substring(0, 1) == ",")
                                        strBlankSpace = strBlankSpace.Substring(1);
                                    string[] strBlankSpaceToSpace = strBlankSpace.Split('\n');
                                    for (int i = 0; i < strBlankSpaceToSpace.Count(); i++)
                                    {
                                        strBlankSpaceToSpace[i] = "     " + strBlankSpaceToSpace[i].TrimStart();
                                    }
                                    strBlankSpace = "";
                                    for (int j = 0; j < strBlankSpaceToSpace.Count(); j++)
                                    {
                                        if (j == 0)
                                            strBlankSpace = strBlankSpaceToSpace[j];
                                        else
                                        {
                                            strBlankSpace = strBlankSpace + "\n" + strBlankSpaceToSpace[j];
                                        }
                                    }
                                    strBlankSpace += "\n";
                                }

                                // Per shirt, the order is header, then alteration lines, then the
                                // other options.
                                strBody = strBody + strBodyPerShirt + strAlteration + strBlankSpace;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // On an exception the message is logged and shown, and the shirts built so far are
                // returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }
            return strBody;
        }

        /// <summary>
        /// Lays out the same shirt body as getShirtBodyString, with identical widths and steps. The
        /// only difference is that the shirt test upper-cases the description first.
        /// </summary>
        private string getShirtBodyString42Columns()
        {
            string strBody = "";
            Page_boBox = false;
            try
            {
                foreach (Model.SlipItem mySlipItem in slipItems)
                {
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        // Upper-casing lets any spelling of "shirt" pass.
                        if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT") || mySlipItem.ItemDescription.ToUpper().Contains("SHIRTS") )
                        {
                            string strBodyPerShirt = "";
                            strBodyPerShirt = getCurrentGroupCode(mySlipItem.GroupID);
                            strBodyPerShirt += mySlipItem.Quantity.ToString().PadLeft(2);
                            strBodyPerShirt += "  ";
                            strBodyPerShirt += mySlipItem.ItemDescription.PadRight(33);
                            strBodyPerShirt += "      " + "\n";

                            if (strBodyPerShirt.ToUpper().Contains("BOX"))
                                Page_boBox = true;

                            // As in getShirtBodyString, a shirt with a null option list adds
                            // nothing to the body.
                            if (mySlipItem.listSlipItemOptions != null)
                            {
                                string strStarchBox = "";
                                foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    if ((mySlipItemOption.Description.ToUpper().Contains("STARCH")) || (mySlipItemOption.Description.ToUpper().Contains("BOX")))
                                    {
                                        strStarchBox = strStarchBox + ", " + convertStarchTerms(mySlipItemOption.Description);
                                        if (strStarchBox.ToUpper().Contains("BOX"))
                                            Page_boBox = true;
                                    }
                                }
                                if ((strStarchBox.Length > 2) && (strStarchBox.Substring(0, 1) == ","))
                                    strStarchBox = strStarchBox.Substring(1);
                                if (strStarchBox.Length > 3)
                                    strBodyPerShirt = strBodyPerShirt.TrimEnd() + " / " + strStarchBox.TrimStart().ToUpper() + "\n";
                                else
                                    strBodyPerShirt = strBodyPerShirt.TrimEnd() + "\n";

                                string strAlteration = "";
                                foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    if (mySlipItemOption.IsAlteration)
                                    {
                                        strAlteration = strAlteration + "\n" + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description + mySlipItemOption.Comment;
                                    }
                                }
                                if (strAlteration.Length > 2)
                                {
                                    if (strAlteration.Substring(0, 1) == "\n")
                                        strAlteration = strAlteration.Substring(1);
                                    string[] strAlterationToSpace = strAlteration.Split('\n');
                                    for (int i = 0; i < strAlterationToSpace.Count(); i++)
                                    {
                                        strAlterationToSpace[i] = "     " + strAlterationToSpace[i].TrimStart();
                                    }
                                    strAlteration = "";
                                    for (int j = 0; j < strAlterationToSpace.Count(); j++)
                                    {
                                        if (j == 0)
                                            strAlteration = strAlterationToSpace[j];
                                        else
                                        {
                                            strAlteration = strAlteration + "\n" + strAlterationToSpace[j];
                                        }
                                    }
                                    strAlteration += "\n";
                                }
                                string strBlankSpace = "";
                                foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    if ((!(mySlipItemOption.Description.ToUpper().Contains("STARCH"))) && (!(mySlipItemOption.Description.ToUpper().Contains("BOX"))) && (!mySlipItemOption.IsAlteration))
                                    {
                                        int intLastLength = strBlankSpace.Split('\n').LastOrDefault().Length / 33;
                                        int intCurrentLength = (strBlankSpace.Split('\n').LastOrDefault() + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;
                                        if (intCurrentLength > intLastLength)
                                            strBlankSpace = strBlankSpace + "\n" + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        else
                                            strBlankSpace = strBlankSpace + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    }
                                }
                                if (strBlankSpace.Length > 2)
                                {
                                    if (strBlankSpace.Substring(0, 1) == ",")
                                        strBlankSpace = strBlankSpace.Substring(1);
                                    string[] strBlankSpaceToSpace = strBlankSpace.Split('\n');
                                    for (int i = 0; i < strBlankSpaceToSpace.Count(); i++)
                                    {
                                        strBlankSpaceToSpace[i] = "     " + strBlankSpaceToSpace[i].TrimStart();
                                    }
                                    strBlankSpace = "";
                                    for (int j = 0; j < strBlankSpaceToSpace.Count(); j++)
                                    {
                                        if (j == 0)
                                            strBlankSpace = strBlankSpaceToSpace[j];
                                        else
                                        {
                                            strBlankSpace = strBlankSpace + "\n" + strBlankSpaceToSpace[j];
                                        }
                                    }
                                    strBlankSpace += "\n";
                                }

                                // Header, alteration lines, then other options, as in the other
                                // shirt layout.
                                strBody = strBody + strBodyPerShirt + strAlteration + strBlankSpace;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Logs and shows the error under the same message text as getShirtBodyString, then
                // returns the text built so far.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }
            return strBody;
        }
    }
}
