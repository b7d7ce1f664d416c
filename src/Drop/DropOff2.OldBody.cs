/*
 * Builds the item body text of a drop-off slip and, in the same pass, tallies piece counts and
 * amounts per service category. For each entry in slipItems it writes a fixed-column header row,
 * adds the item's pieces and amounts to the category chosen by ItemCode, then lays out the item's
 * options on indented, wrapped lines, with an alteration amount or "A: LATER" at the right margin.
 * When the option text names a starch level, that phrase is moved onto the header row as a short
 * label and counted, and a BOX mention joins the label. The starch and box counters and Page_boBox
 * are class fields reset at the start, while the Page_int piece counters are only added to here.
 * After the loop the category totals are copied into slip and the Page_ summary fields, and the
 * joined text is returned.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Printing;
using System.Speech.Synthesis;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using static MainModule.Common.GlobalModules;
using static MainModule.Common.GlobalVariables;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Returns the concatenated text of every item's header row and option block, in slipItems
        /// order. On any exception it logs and shows the message and returns what was built before
        /// the failure, and the totals at the end of the try block are then not written by this
        /// call.
        /// </summary>
        private string getBodyString_OLD()
        {
            string strRow;
            string print = "";
            // Per-call category counters; they are copied into slip and the Page_ fields only
            // after every item has been processed.
            int DCPcs = 0, LndPcs = 0, ALTPcs = 0, POPcs = 0, OTPcs = 0, Shirt = 0;
            decimal decDCTotal = 0.00m, decLNDTotal = 0.00m, decPOTotal = 0.00m, decALTotal = 0.00m, decOthersTotal = 0.00m, decShirtTotal = 0.00m;
            // These starch and box counters are class fields, so zeroing them here makes each call
            // count only the current slipItems. The Page_int piece counters added to further down
            // are not reset in this method, so their starting values come from outside it.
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

                foreach (SlipItem slipItem in slipItems)
                {

                    // Header row: indent, group code, quantity right-aligned in two columns, two
                    // spaces, description, then price. Padding the description to 33 minus the
                    // indent width keeps the price column in place whatever strBlankSpace holds;
                    // with a two-character indent the description gets 31 columns. A longer
                    // description is not cut and pushes the price to the right.
                    strRow = strBlankSpace + "";
                    // Counts the printed option lines for this item. A value of 1 means the
                    // options are still on their first line, which decides whether an alteration
                    // amount can still be placed on that line.
                    int intRowCount = 1;

                    strRow += getCurrentGroupCode(slipItem.GroupID);
                    strRow += slipItem.Quantity.ToString().PadLeft(2);
                    strRow += "  ";
                    strRow += slipItem.ItemDescription.PadRight(33 - strBlankSpace.Length); //  need to make up the number of blank spaces between description and postal.
                    // SubtotalButAL is printed with invariant two-decimal formatting,
                    // right-aligned in ten columns, so 12.5 prints as "    $12.50". The later
                    // starch step finds this price by splitting the row at its first '$'.
                    strRow += ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strRow += "\n";


                    // Pieces are UnitPieces times Quantity and amounts come from the item's
                    // per-category amount. Codes not listed here are still printed but add to no
                    // total.
                    switch (slipItem.ItemCode)
                    {
                        case "D":
                            DCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            decDCTotal += slipItem.DCAmount;
                            break;
                        case "L":
                            // Items whose description contains LBS count as one laundry piece
                            // whatever their quantity, so a weighed item with quantity 12 adds 1
                            // to LndPcs. Page_intLaundryPcs below still adds UnitPieces times
                            // Quantity for them.
                            if (slipItem.ItemDescription.ToUpper().Contains("LBS"))
                            { LndPcs += 1; }
                            else
                            { LndPcs += slipItem.UnitPieces * slipItem.Quantity; }

                            decLNDTotal += slipItem.LDAmount;

                            Page_intLaundryPcs += slipItem.UnitPieces * slipItem.Quantity;
                            // Shirt pieces are added to the shirt totals on top of the laundry
                            // totals above, so they are counted in both. Descriptions containing
                            // GOLF are left out of the shirt count in this case.
                            if (slipItem.ItemDescription.ToUpper().Contains("SHIRT") && !slipItem.ItemDescription.ToUpper().Contains("GOLF"))
                            {
                                Shirt += slipItem.UnitPieces * slipItem.Quantity;
                                decShirtTotal += slipItem.ShirtAmount;
                                Page_intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;

                                // A box shirt adds all its pieces to Page_intBoxPcs. The starch
                                // level is read from the first option's description only and its
                                // quantity goes to the matching box counter. NO, LIGHT and MEDIUM
                                // are tested in that order, and plain HEAVY is taken only when the
                                // text does not match EXT or EXTRA HEAVY, so "EXTRA HEAVY STARCH"
                                // lands in intExtHvyBox.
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
                                    // Without BOX in the description, the first option whose
                                    // description contains BOX decides: its quantity becomes the
                                    // box piece count. No such option, or a quantity of zero,
                                    // leaves every box total unchanged.
                                    if (slipItem.listSlipItemOptions != null)
                                    {
                                        var box_count = 0;
                                        for (int i = 0; i < slipItem.listSlipItemOptions.Count; i++)
                                        {
                                            if (slipItem.listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                                            {
                                                box_count = slipItem.listSlipItemOptions[i].Quantity;
                                                break;
                                            }
                                        }
                                        if (box_count > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += box_count;

                                            // The starch level still comes from the first option,
                                            // not from the option that mentioned BOX.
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
                        // Plain alteration items count their pieces and ALAmount under alterations
                        // only.
                        case "A":
                            ALTPcs += slipItem.UnitPieces * slipItem.Quantity;
                            decALTotal += slipItem.ALAmount;
                            break;
                        case "P":
                            POPcs += slipItem.UnitPieces * slipItem.Quantity;
                            decPOTotal += slipItem.POAmount;
                            break;
                        case "O":
                            OTPcs += slipItem.UnitPieces * slipItem.Quantity;
                            decOthersTotal += slipItem.OTAmount;

                            // Items coded O also feed the household page counter.
                            Page_intHHPcs += slipItem.UnitPieces * slipItem.Quantity;
                            break;
                        // "AD" adds its base pieces and SubtotalButAL to dry cleaning, "AP" to
                        // press and "AO" to others. "AO" also adds to the household piece
                        // count.
                        case "AD":
                            DCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            // Alteration pieces come from getAlterationPieceCount, and the item's
                            // price is split: SubtotalButAL goes to the base category and
                            // SubtotalAL to alterations.
                            ALTPcs += getAlterationPieceCount(slipItem.listAlterationItemOptions);
                            decDCTotal += slipItem.SubtotalButAL;
                            decALTotal += slipItem.SubtotalAL;
                            break;
                        case "AL":
                            // AL follows the L case for laundry, but it always adds UnitPieces
                            // times Quantity to LndPcs, including for LBS items.
                            LndPcs += slipItem.UnitPieces * slipItem.Quantity;
                            ALTPcs += getAlterationPieceCount(slipItem.listAlterationItemOptions);

                            Page_intLaundryPcs += slipItem.UnitPieces * slipItem.Quantity;

                            // The shirt test here does not exclude GOLF. The box and starch
                            // tallies that follow repeat the L case.
                            if (slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                Shirt += slipItem.UnitPieces * slipItem.Quantity;
                                decShirtTotal += slipItem.SubtotalButAL;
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
                                        var box_count = 0;
                                        for (int i = 0; i < slipItem.listSlipItemOptions.Count; i++)
                                        {
                                            if (slipItem.listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                                            {
                                                box_count = slipItem.listSlipItemOptions[i].Quantity;
                                                break;
                                            }
                                        }
                                        if (box_count > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += box_count;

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
                            // The base amount is added to laundry after the shirt step, so a
                            // shirt's SubtotalButAL ends up in both the shirt and laundry totals.
                            decLNDTotal += (slipItem.SubtotalButAL);
                            decALTotal += slipItem.SubtotalAL;
                            break;
                        case "AP":
                            POPcs += slipItem.UnitPieces * slipItem.Quantity;
                            ALTPcs += getAlterationPieceCount(slipItem.listAlterationItemOptions);
                            decPOTotal += slipItem.SubtotalButAL;
                            decALTotal += slipItem.SubtotalAL;
                            break;
                        case "AO":
                            OTPcs += slipItem.UnitPieces * slipItem.Quantity;
                            ALTPcs += getAlterationPieceCount(slipItem.listAlterationItemOptions);
                            decOthersTotal += slipItem.SubtotalButAL;
                            decALTotal += slipItem.SubtotalAL;

                            Page_intHHPcs += slipItem.UnitPieces * slipItem.Quantity;
                            break;
                    }

                    // Items with options get a second block of indented option text. strText keeps
                    // the header row, and strRow is restarted so it builds only the option lines.
                    if (slipItem.listSlipItemOptions != null)
                    {
                        var count = 0;
                        var strText = strRow;
                        strRow = strBlankSpace + "";
                        string strDesc = "";
                        // Options are laid out in list order, each written as quantity, a space
                        // and its description, separated by ", " within a line.
                        foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                        {
                            // A non-empty Comment is appended straight after the description, with
                            // no separator.
                            if (slipItemOption.Comment != "")
                            {
                                slipItemOption.Description = slipItemOption.Description;
                                strDesc = slipItemOption.Description + slipItemOption.Comment;
                            }
                            else
                            {
                                strDesc = slipItemOption.Description;
                            }

                            int now_len, now_len_new;
                            // Wrapping is judged on the last line built so far: integer division
                            // by 33 gives the 33-character band where that line ends. If appending
                            // ", qty desc" would move it into a later band, the option starts a
                            // new line. For example, a 30-character line plus ", 1 Light Starch"
                            // gives 46, and 46 / 33 = 1 is above 30 / 33 = 0, so it wraps.
                            string strLastOne = strRow.Split('\n').LastOrDefault();
                            now_len = strLastOne.Length / 33;

                            now_len_new = (strLastOne + ", " + slipItemOption.Quantity + " " + strDesc).Length / 33;

                            // The first option always opens the block on its own indented line;
                            // the wrap values just computed are not used for it.
                            if (count == 0)
                            {
                                // Five spaces plus strBlankSpace indent each option line under the
                                // description.
                                strRow = "     " + strBlankSpace + slipItemOption.Quantity + " " + strDesc;

                                // For an alteration item with a single option, the amount goes on
                                // this same line: the text is padded to 38 and "A: $x.xx" is
                                // right-aligned in 10, ending at column 48. A future-priced option
                                // prints "A: LATER" instead and sets slip.InvoiceStatusCode to 2.
                                if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
                                {
                                    if (slipItemOption.isFuturePrice)
                                    {
                                        strRow = strRow.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        if (strRow.Length < 38)
                                        {
                                            strRow = strRow.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                        else
                                        {
                                            // A line already 38 or more characters long is split
                                            // at position 35 so the amount still fits. A space at
                                            // that position is dropped; otherwise "-" marks the
                                            // broken word. For a 40-character line breaking inside
                                            // a word, 35 characters stay, "-  " and the amount
                                            // follow, and characters 35 to 39 move to a new
                                            // indented line.
                                            if (strRow.Substring(35, 1) == " ")
                                            {
                                                strRow = strRow.Substring(0, 35) + "   " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine + "     " + strBlankSpace + strRow.Substring(36);
                                                intRowCount++;
                                            }
                                            else
                                            {
                                                strRow = strRow.Substring(0, 35) + "-  " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine + "     " + strBlankSpace + strRow.Substring(35);
                                                intRowCount++;
                                            }
                                        }
                                    }
                                }
                                else if (slipItem.ItemCode.Substring(0, 1) == "A")
                                {
                                    // With several options, the amount or LATER is written on the
                                    // first option's line and a line break is added, so the next
                                    // option starts on a fresh line and intRowCount moves past 1.
                                    // Any future-priced option in the list makes the whole item
                                    // print LATER.
                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                    {
                                        strRow = strRow.PadRight(38) + "A: LATER".PadLeft(10) + System.Environment.NewLine;
                                        slip.InvoiceStatusCode = 2;
                                        intRowCount++;
                                    }
                                    else if (strRow.Length < 38)
                                    {
                                        strRow = strRow.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine;
                                        intRowCount++;
                                    }
                                    else
                                    {
                                        if (strRow.Substring(35, 1) == " ")
                                        {
                                            strRow = strRow.Substring(0, 35) + "   " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine + "     " + strBlankSpace + strRow.Substring(36);
                                            intRowCount++;
                                        }
                                        else
                                        {
                                            strRow = strRow.Substring(0, 35) + "-  " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine + "     " + strBlankSpace + strRow.Substring(35);
                                            intRowCount++;
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Wrap case. While the block is still on its first line for an
                                // alteration code, the amount or LATER is placed at the end of
                                // that line before the break, using the same 38-column and
                                // split-at-35 rules as above. Other items only get a line break.
                                if (now_len_new > now_len)
                                {
                                    if (intRowCount == 1 && slipItem.ItemCode.Contains('A'))
                                    {
                                        if (slipItemOption.isFuturePrice)
                                        {
                                            if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                strRow = strRow.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                strRow = strRow.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                        else
                                        {
                                            if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                strRow = strRow.PadRight(38) + "A: LATER".PadLeft(10) + System.Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                if (strRow.Length < 38)
                                                {
                                                    strRow = strRow.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine;
                                                }
                                                else
                                                {
                                                    if (strRow.Substring(35, 1) == " ")
                                                    {
                                                        strRow = strRow.Substring(0, 35) + "   " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine + "     " + strBlankSpace + strRow.Substring(36);
                                                        intRowCount++;
                                                    }
                                                    else
                                                    {
                                                        strRow = strRow.Substring(0, 35) + "-  " + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine + "     " + strBlankSpace + strRow.Substring(35);
                                                        intRowCount++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        strRow += System.Environment.NewLine;
                                    }

                                    // The option then opens the new indented line.
                                    strRow += "     " + strBlankSpace + slipItemOption.Quantity + " " + strDesc;
                                    intRowCount++;
                                }
                                else
                                {
                                    // No wrap is needed. If the block is still on its first line
                                    // and this is the last option, it closes that line, and for a
                                    // code containing 'A' the amount or LATER is added there. An
                                    // empty strLastOne means the text so far ends with a line
                                    // break, so the option starts a new indented line instead of
                                    // following a comma.
                                    if (intRowCount == 1 && slipItem.listSlipItemOptions.Count - 1 == count)
                                    {
                                        strRow += ", " + slipItemOption.Quantity + " " + strDesc;

                                        if (slipItem.ItemCode.Contains('A'))
                                        {
                                            if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                strRow = strRow.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                strRow = strRow.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else if (strLastOne == "")
                                    {
                                        strRow += "     " + strBlankSpace + slipItemOption.Quantity + " " + strDesc;
                                    }
                                    else
                                    {
                                        strRow += ", " + slipItemOption.Quantity + " " + strDesc;
                                    }
                                }
                            }
                            count++;
                        }



                        // When the option text mentions starch, the starch phrase is taken out of
                        // the option lines and shown on the header row as a short label such as
                        // "LGT STARCH". Only the first occurrence of STARCH is handled.
                        if (strRow.Contains("Starch") || strRow.Contains("STARCH"))
                        {
                            string[] arrText;
                            // Splitting the header at '$' separates the text before the price from
                            // the amount and its line ending. price_leng keeps the original width
                            // so the price can be put back in the same column.
                            arrText = strText.Split(new char[] { '$' });
                            int price_leng = arrText[0].Length;
                            arrText[0] = arrText[0].TrimEnd();
                            arrText[1] = arrText[1];

                            string[] arrComma;
                            arrComma = strRow.Split(new char[] { ',' });

                            string strStar = "";

                            // The index is taken from the upper-cased text, so Starch and STARCH
                            // are both found, while strRow keeps its own case.
                            int star_index = strRow.ToUpper().IndexOf("STARCH");
                            int count_index = 0;
                            int count_space = 0;
                            string strRow_Other = "";

                            // The scan walks back up to 10 characters (16 for "Ext Heavy" or "Extra Heavy")
                            // from just before "STARCH" to find the second space (third for a two-word
                            // level). That position is where the "qty level" phrase begins.
                            // Because it is bounded, a level word longer than that is not found
                            // cleanly, and if "STARCH" sits near the start the indexes go negative
                            // and throw.
                            int spaces_needed = Regex.IsMatch(strRow.ToUpper().Substring(0, star_index), "EXT(RA)? HEAVY $") ? 3 : 2;
                            for (int i = star_index - 2; i > star_index - (spaces_needed == 3 ? 18 : 12); i--)
                            {
                                if (strRow[i] == ' ')
                                {
                                    count_index = i;
                                    count_space++;
                                    if (count_space == spaces_needed)
                                        break;
                                }
                            }

                            strRow_Other = "";
                            // strStar runs from the found space through the end of STARCH, which
                            // is six letters, for example " 2 Light Starch". strRow_Other is the
                            // option text before it, with the indent trimmed.
                            strStar = strRow.Substring(count_index, (star_index - count_index) + 6);
                            strRow_Other = strRow.Substring(0, count_index).TrimStart();

                            // The phrase is removed, together with one comma right after it.
                            // "Pressed, 2 Light Starch, Box" becomes "Pressed," plus " Box", which
                            // is "Pressed, Box".
                            if (strRow.Substring(star_index + 6).Length > 1 && strRow.Substring(star_index + 6, 1) == ",")
                            {
                                strRow = strRow_Other + strRow.Substring(star_index + 7);
                            }
                            else
                            {
                                strRow = strRow_Other + strRow.Substring(star_index + 6);
                            }
                            // A comma left at the start is dropped. Then, if at least two lines
                            // remain and the first is under 20 characters, everything after the
                            // first line break is pulled up onto it after ", ".
                            if (strRow.Length > 1 && strRow.Substring(0, 1) == ",")
                            {
                                strRow = strRow.Substring(1, strRow.Length - 1);

                                string[] arrReturn = strRow.Split('\n');

                                if (arrReturn.Count() >= 2)
                                {
                                    if (arrReturn[0].Length < 20)
                                    {
                                        strRow = arrReturn[0] + ", " + strRow.Substring(arrReturn[0].Length + 1).TrimStart();
                                    }
                                }
                            }

                            // An alteration amount in the remaining text is realigned so its line
                            // ends at column 43 minus the indent width. With a two-character
                            // strBlankSpace and amount "12.00", ta_len is 9, the text before it is
                            // padded to 32, and 32 + 9 = 41 = 43 - 2.
                            if (strRow.Contains("A: $"))
                            {
                                string[] arrA;
                                arrA = strRow.Split(new string[] { "A: $" }, StringSplitOptions.None);

                                int ta_len = arrA[1].Length + 4;
                                if (arrA[1].TrimEnd().Length < 12)
                                {
                                    strRow = arrA[0].PadRight(43 - strBlankSpace.Length - ta_len);
                                    strRow = strRow + "A: $" + arrA[1];
                                }
                                else
                                {
                                    // When more than 11 characters follow "A: $" after trimming,
                                    // more lines follow the amount. The pad then uses only the
                                    // amount's length up to '\r', which starts Environment.NewLine
                                    // on Windows.
                                    int lastIndexOfr = arrA[1].IndexOf('\r');
                                    strRow = arrA[0].PadRight(43 - strBlankSpace.Length - 4 - lastIndexOfr);
                                    strRow = strRow + "A: $" + arrA[1];
                                    string[] arrEnter;
                                    arrEnter = strRow.Split('\n');
                                    // With three or more lines, the second and third are merged
                                    // with ", " if together they are under 42 characters, leaving
                                    // an empty third line. The lines are then rejoined with '\n'.
                                    if (arrEnter.Count() > 2)
                                    {
                                        if (arrEnter[1].Length + arrEnter[2].Length < 42)
                                        {
                                            arrEnter[1] = arrEnter[1].TrimEnd() + ", " + arrEnter[2].TrimStart();
                                            arrEnter[2] = "";
                                        }
                                        strRow = "";
                                        for (int i = 0; i < arrEnter.Count(); i++)
                                        {
                                            if (i == 0)
                                            {
                                                strRow = arrEnter[i];
                                            }
                                            else
                                            {
                                                strRow = strRow + "\n" + arrEnter[i];
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without an alteration amount, the first two lines are merged the
                                // same way if together they are under 42 minus the indent width.
                                // Later lines get strBlankSpace in front, and the result is padded
                                // to 43.
                                string[] arrEnter;
                                arrEnter = strRow.Split('\n');

                                if (arrEnter.Count() > 1)
                                {
                                    if (arrEnter[0].Length + arrEnter[1].Length < 42 - strBlankSpace.Length)
                                    {
                                        arrEnter[0] = arrEnter[0].TrimEnd() + ", " + arrEnter[1].TrimStart();
                                        arrEnter[1] = "";
                                    }
                                    strRow = strBlankSpace + "";
                                    for (int i = 0; i < arrEnter.Count(); i++)
                                    {
                                        if (i == 0)
                                        {
                                            strRow = arrEnter[i];
                                        }
                                        else
                                        {
                                            strRow = strRow + "\n" + strBlankSpace + arrEnter[i];
                                        }
                                    }
                                }
                                strRow = strRow.PadRight(43);
                            }

                            // Digits and leading spaces are stripped, and the first word picks the
                            // label and counter: NO, LIGHT, MEDIUM, HEAVY, or EXT/EXTRA for extra
                            // heavy. " 2 Light Starch" becomes "Light Starch" and then "LGT
                            // STARCH". Any other first word leaves the phrase as written and
                            // counts nothing.
                            strStar = System.Text.RegularExpressions.Regex.Replace(strStar, "[0-9]", "");
                            strStar = strStar.TrimStart();

                            string strItemDesc = strStar.Split(new char[] { ' ' })[0].ToUpper();
                            switch (strItemDesc)
                            {
                                case "NO":
                                    strStar = "NO STARCH";
                                    // Each starch counter grows by the first option's quantity,
                                    // whichever option held the starch phrase.
                                    intNoStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "LIGHT":
                                    strStar = "LGT STARCH";
                                    intLgtStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "MEDIUM":
                                    strStar = "MED STARCH";
                                    intMedStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "HEAVY":
                                    strStar = "HVY STARCH";
                                    intHvyStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                                case "EXTRA":
                                case "EXT":
                                    strStar = "EXT HVY STARCH";
                                    intExtHvyStarch += slipItem.listSlipItemOptions[0].Quantity;
                                    break;
                            }

                            // A BOX mention in the leftover text becomes " - BOX" on the label and
                            // is cut from the option text. Only its first occurrence is removed.
                            if (strRow.Contains("Box") || strRow.Contains("BOX"))
                            {
                                Page_boBox = true;
                                strStar += " - BOX";
                                int box_Index = strRow.ToUpper().IndexOf("BOX");
                                strRow = strRow.Remove(box_Index, "BOX".Length);


                                if (box_Index > 2)
                                {
                                    // removeIndex starts at the character just before the removed
                                    // word. removeLength starts one or two characters further
                                    // back, skipping a space that sat right before the word.
                                    int removeIndex = box_Index - 1;
                                    int removeLength = 0;
                                    if (strRow.Substring(box_Index - 1, 1) != " ")
                                    {
                                        removeLength = box_Index - 1;
                                    }
                                    else
                                    {
                                        removeLength = box_Index - 2;
                                    }

                                    // The walk steps back over the quantity in front of BOX until
                                    // it reaches a space, and testLen characters are then cut. For
                                    // "A, 12 Box", B is at 6; after BOX is removed the walk passes
                                    // '2' and '1', stops at the space at 2, and testLen 2 removes
                                    // "12", leaving "A,  ".
                                    for (int i = removeLength; i > 0; i--)
                                    {
                                        if (strRow.Substring(i, 1) == " ")
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            removeIndex -= 1;
                                            removeLength -= 1;
                                        }
                                    }

                                    int testLen = (box_Index - 1) - removeIndex;

                                    if (testLen > 0)
                                    {
                                        strRow = strRow.Substring(0, removeIndex) + strRow.Substring(removeIndex + testLen);
                                    }
                                }
                                else if (strRow.Length >= 4 && box_Index == 1)
                                {
                                    // With BOX at index 1, the first four characters are dropped,
                                    // which covers a one-character prefix and the word itself.
                                    strRow = strRow.Substring(4);
                                }

                                // A line break within the first three characters is cut together
                                // with whatever precedes it, and the text is then given exactly
                                // one leading space.
                                if (strRow.Length > 0 && strRow.Substring(0, 1) == "\n")
                                {
                                    strRow = strRow.Substring(1);
                                }
                                else if (strRow.Length > 1 && strRow.Substring(1, 1) == "\n")
                                {
                                    strRow = strRow.Substring(2);
                                }
                                else if (strRow.Length > 2 && strRow.Substring(2, 1) == "\n")
                                {
                                    strRow = strRow.Substring(3);
                                }

                                strRow = " " + strRow.TrimStart();
                            }

                            // The header is rebuilt as the text before the price, " / ", and the
                            // label, then padded back to the original width so the price stays in
                            // place. If the label makes it longer, padding adds nothing and the
                            // price moves right, for example "... Shirt / LGT STARCH - BOX
                            // $12.50".
                            strText = arrText[0] + " / " + strStar;
                            strText = strText.PadRight(price_leng);
                            strText = strText + "$" + arrText[1];
                            strRow = strRow.TrimEnd();
                            if (strRow != "")
                            {
                                // Remaining option text follows the header's line ending with the
                                // usual option indent, its own leading spaces trimmed.
                                strText = strText + "     " + strBlankSpace + strRow.TrimStart();
                            }

                        }
                        else
                        {
                            // An empty option list leaves strRow as just strBlankSpace, so only
                            // the header row is kept for the item.
                            if (strRow == strBlankSpace)
                            {
                                strText = strText + "";
                            }
                            else
                            {
                                strText += strRow;
                            }

                        }

                        // A closing line break is added only when option text remains, because the
                        // header row already ends with one.
                        strRow = strRow.TrimEnd();
                        if (strRow != "")
                        {
                            strText = strText + "\n";
                        }
                        // strRow now holds the header plus the options, so the whole item is
                        // appended to print.
                        strRow = strText;
                    }

                    print += strRow;
                }

                // The category totals reach slip only after all items are done. An exception
                // inside the loop skips every assignment from here on.
                slip.DCPcs = DCPcs;
                slip.LDPcs = LndPcs;
                slip.ALPcs = ALTPcs;
                slip.POPcs = POPcs;
                slip.OTPcs = OTPcs;
                slip.ShirtPcs = Shirt;
                slip.DCAmt = decDCTotal;
                slip.LDAmt = decLNDTotal;
                slip.POAmt = decPOTotal;
                slip.ALAmt = decALTotal;
                slip.OTAmt = decOthersTotal;
                slip.ShirtAmt = decShirtTotal;

                // Household pieces are written to both Page_HHPcs and Page_HouseHoldPcs. O and AO
                // items are counted under household here, and Page_OthersPcs is set to 0.
                Page_DryCleaningPcs = DCPcs;
                Page_LaundryPcs = LndPcs;
                Page_ShirtPcs = Shirt;
                Page_PressPcs = POPcs;
                Page_AlterationPcs = ALTPcs;
                Page_HHPcs = OTPcs;
                Page_HouseHoldPcs = OTPcs;
                Page_OthersPcs = 0;

            }
            catch (Exception ex)
            {
                // Failures are written to the log file and shown in a message box, and the method
                // still returns the text built so far.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }


            return print;
        }

        /// <summary>
        /// Returns the Quantity of the first alteration option, or 0 for an empty list. For options
        /// with quantities 2 and 3 it returns 2.
        /// </summary>
        private int getAlterationPieceCount(List<AlterationOption> parListAlterationItemOptions)
        {
            int iPcs = 0;
            // Only index 0 is read, so later alteration options never add to the piece count.
            if (parListAlterationItemOptions.Count > 0)
                iPcs += parListAlterationItemOptions[0].Quantity;

            return iPcs;
        }
    }
}
