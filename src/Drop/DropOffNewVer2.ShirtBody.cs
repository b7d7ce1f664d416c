/*
 * Builds the fixed-width text bodies of a drop-off slip from the control's slipItems list, one
 * block per item: an item line followed by indented option lines. getBodyString_07072016 prints
 * every item with its non-alteration price and wraps options at 33-character steps. It puts any
 * alteration amount or "A: LATER" in a right-hand column and moves a starch grade, and any box, up
 * onto the item line. While walking the items it tallies pieces and amounts per service code into
 * locals copied to slip at the end, and adds starch, box and page piece counts into fields shared
 * with the rest of the class. getShirtBodyString prints only laundry shirt items, without prices.
 * Both reset Page_boBox and set it when a box is found, and both log and display any exception and
 * return the text built so far.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Returns the full slip body, one block per item in slipItems order. As side effects it
        /// fills the slip's per-service piece and amount totals, the starch and box counter fields
        /// and the Page_ counters, and may set the slip's InvoiceStatusCode.
        /// </summary>
        private string getBodyString_07072016()
        {
            // Each item's block is appended here; it stays empty when slipItems has no entries.
            string body = "";
            // Local tallies, written to slip only after the loop has finished without an
            // exception.
            int DCPcs = 0, LDPcs = 0, POPcs = 0, ALPcs = 0, OTPcs = 0, ShirtPcs = 0;
            decimal DCAmt = 0, LDAmt = 0, POAmt = 0, ALAmt = 0, OTAmt = 0, ShirtAmt = 0;
            // The starch and box counters are reset at the start of each call. Page_intLaundryPcs,
            // Page_intShirtPcs, Page_intBoxPcs and Page_intHHPcs are only added to in this method,
            // never reset here.
            intNoStarch = 0; intLgtStarch = 0; intMedStarch = 0; intHvyStarch = 0; intExtHvyStarch = 0;
            intNoBox = 0; intLgtBox = 0; intMedBox = 0; intHvyBox = 0; intExtHvyBox = 0;
            // Set true below when any item is recognised as boxed.
            Page_boBox = false;

            try
            {
                // Each item first gets its printed line, then its pieces and amount go to the
                // tally of its ItemCode, and last its options are formatted under it.
                foreach (MainModule.Model.SlipItem item in slipItems)
                {
                    string bodyIT = "";
                    // Counts the printed option lines; the alteration price is only ever placed
                    // while this is still 1.
                    int intOptions = 1;

                    // Item line layout: group code, quantity right-aligned in two columns, two
                    // spaces, then the padded description.
                    bodyIT += getCurrentGroupCode(item.GroupID);
                    bodyIT += item.Quantity.ToString().PadLeft(2);
                    bodyIT += "  ";
                    // PadRight never truncates, so a description longer than the pad width pushes
                    // the price column to the right.
                    bodyIT += item.ItemDescription.PadRight(33 - strBlankSpace.Length);
                    // Only SubtotalButAL is printed here, with the invariant culture so the
                    // separator is always a dot (12.5 becomes "$12.50", right-aligned in ten
                    // columns). For alteration codes SubtotalAL is printed separately on the
                    // options line as "A: $...".
                    bodyIT += ("$" + item.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    bodyIT += "\n";

                    // An ItemCode that matches no case is still printed but adds to no tally.
                    switch (item.ItemCode)
                    {
                        case "D":   // "D" is Dry Clean Code
                            // Pieces are UnitPieces times Quantity; amounts come from the
                            // per-service amount property of the item.
                            DCPcs += (item.UnitPieces * item.Quantity);
                            DCAmt += item.DCAmount;
                            break;
                        case "L":   // "L" is Laundry Code
                            // A weight-priced laundry item counts as one piece whatever its
                            // quantity, while Page_intLaundryPcs still adds UnitPieces times
                            // Quantity. Example: Quantity 3, UnitPieces 1, description containing
                            // "LBS" adds 1 to LDPcs and 3 to Page_intLaundryPcs.
                            if (item.ItemDescription.ToUpper().Contains("LBS"))
                            {
                                LDPcs += 1;
                            }
                            else
                            {
                                LDPcs += (item.UnitPieces * item.Quantity);
                            }

                            LDAmt += item.LDAmount;
                            Page_intLaundryPcs += (item.UnitPieces * item.Quantity);

                            // Shirt detection is a case-insensitive substring test on the
                            // description, so shirt pieces and amount are counted in the laundry
                            // totals as well as in the shirt totals.
                            if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                ShirtPcs += (item.UnitPieces * item.Quantity);
                                ShirtAmt += item.ShirtAmount;
                                Page_intShirtPcs += (item.UnitPieces * item.Quantity);

                                // Box counts go by the first option's starch grade only. "EXT
                                // HEAVY" and "EXTRA HEAVY" go to the extra-heavy counter.
                                if (item.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += (item.UnitPieces * item.Quantity);

                                    if (item.listSlipItemOptions != null)
                                    {
                                        if (item.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                        {
                                            intNoBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                        {
                                            intLgtBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                        {
                                            intMedBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intHvyBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intExtHvyBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                    }
                                }
                                else if (item.listSlipItemOptions != null)
                                {
                                    // A shirt whose description lacks "BOX" is still counted as
                                    // boxed when its first option's description contains "BOX",
                                    // using the same starch grading.
                                    if (item.listSlipItemOptions[0].Description.ToUpper().Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        Page_intBoxPcs += (item.UnitPieces * item.Quantity);

                                        if (item.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                        {
                                            intNoBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                        {
                                            intLgtBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                        {
                                            intMedBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intHvyBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intExtHvyBox += item.listSlipItemOptions[0].Quantity;
                                        }
                                    }
                                }
                            }
                            break;
                        case "A":   // "A" is Alteration Code
                            ALPcs += (item.UnitPieces * item.Quantity);
                            ALAmt += item.ALAmount;
                            break;
                        case "P":   // "P" is Press only Code
                            POPcs += (item.UnitPieces * item.Quantity);
                            POAmt += item.POAmount;
                            break;
                        case "O":   // "O" is Household laundry
                            OTPcs += (item.UnitPieces * item.Quantity);
                            OTAmt += item.OTAmount;
                            Page_intHHPcs += (item.UnitPieces * item.Quantity);
                            break;
                        // The combined codes split one item across two services: its pieces count
                        // in both, SubtotalButAL goes to the base service amount and SubtotalAL to
                        // the alteration amount.
                        case "AD":   // "AD" is Alteration added Dry Clean Code
                            DCPcs += (item.UnitPieces * item.Quantity);
                            ALPcs += (item.UnitPieces * item.Quantity);
                            DCAmt += item.SubtotalButAL;
                            ALAmt += item.SubtotalAL;
                            break;
                        // Unlike plain "L", this path has no "LBS" rule and adds nothing to the
                        // per-grade box counters; a boxed shirt only raises Page_boBox and
                        // Page_intBoxPcs.
                        case "AL":   // "AL" is Alteration added Laundry Code
                            LDPcs += (item.UnitPieces * item.Quantity);
                            ALPcs += (item.UnitPieces * item.Quantity);
                            Page_intLaundryPcs += (item.UnitPieces * item.Quantity);
                            if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                ShirtPcs += (item.UnitPieces * item.Quantity);
                                ShirtAmt += item.SubtotalButAL;
                                Page_intShirtPcs += (item.UnitPieces * item.Quantity);
                                if (item.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += (item.UnitPieces * item.Quantity);
                                }
                            }
                            LDAmt += item.SubtotalButAL;
                            ALAmt += item.SubtotalAL;
                            break;
                        case "AP":   // "AP" is Alteration added Press only Code
                            POPcs += (item.UnitPieces * item.Quantity);
                            ALPcs += (item.UnitPieces * item.Quantity);
                            POAmt += item.SubtotalButAL;
                            ALAmt += item.SubtotalAL;
                            break;
                        case "AO":   // "AO" is Alteration added Household laundry Code
                            OTPcs += (item.UnitPieces * item.Quantity);
                            ALPcs += (item.UnitPieces * item.Quantity);
                            OTAmt += item.SubtotalButAL;
                            ALAmt += item.SubtotalAL;
                            Page_intHHPcs += (item.UnitPieces * item.Quantity);
                            break;
                    }

                    // Items without an option list get only their item line.
                    if (item.listSlipItemOptions != null)
                    {

                        int intOptionCount = 0;
                        // The starting value is only ever measured as the last line; the first
                        // option replaces it outright.
                        string sOptionsBody = strBlankSpace + "";

                        foreach (MainModule.Model.SlipItemOption itemOption in item.listSlipItemOptions)
                        {
                            // The comment is appended onto the option object's own Description, so
                            // any later code reading that option sees the combined text.
                            if (itemOption.Comment != "")
                            {
                                itemOption.Description = itemOption.Description + itemOption.Comment;
                            }

                            string[] linesOptions = sOptionsBody.Split('\n');
                            int intOptionsFirstLine = 0;
                            string sLastLine = linesOptions.LastOrDefault();
                            // Wrapping rule: an option goes on a new line when adding ", qty desc"
                            // would carry the last line across a multiple of 33 characters.
                            // Example: a 30-character last line plus ", 1 Hanger" gives 40, and
                            // 40/33 = 1 > 30/33 = 0, so it wraps.
                            intOptionsFirstLine = sLastLine.Length / 33;

                            int intOptionsNewLine = 0;
                            intOptionsNewLine = (sLastLine + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description).Length / 33;

                            if (intOptionCount == 0)
                            {
                                // The first option always opens the options text with a five-space
                                // indent.
                                sOptionsBody = "     " + itemOption.Quantity.ToString() + " " + itemOption.Description;

                                // Alteration added solely
                                if (item.listSlipItemOptions.Count == 1)
                                {
                                    // A single option on a code starting with "A" gets the
                                    // alteration column: the text is padded to 38 and the ten-wide
                                    // field right-aligns the amount to column 48.
                                    if (item.ItemCode.Substring(0, 1) == "A")
                                    {
                                        if (itemOption.isFuturePrice)
                                        {
                                            sOptionsBody = sOptionsBody.PadRight(38) + "A: LATER".PadLeft(10);
                                            // A future-priced alteration prints "A: LATER" in
                                            // place of an amount and sets the slip's
                                            // InvoiceStatusCode to 2.
                                            this.slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            sOptionsBody = sOptionsBody.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }

                                }

                            }
                            else if (intOptionsNewLine > intOptionsFirstLine)
                            {
                                // Laundry + Alteration
                                if (intOptions == 1 && item.ItemCode.Contains('A'))
                                {
                                    // When the first wrap happens on an alteration item, the
                                    // alteration field is put on the first line before the break,
                                    // since it is only placed while intOptions is 1.
                                    if (itemOption.isFuturePrice)
                                    {
                                        if (item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                        {
                                            sOptionsBody = sOptionsBody.PadRight(38) + "A: LATER".PadLeft(10);
                                            this.slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            sOptionsBody = sOptionsBody.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else if (item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                    {
                                        // Here the break comes from Environment.NewLine, which is
                                        // "\r\n" on Windows; the '\r' search in the starch path
                                        // depends on that.
                                        sOptionsBody = sOptionsBody.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                        this.slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        sOptionsBody = sOptionsBody.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                    }
                                }
                                else
                                {
                                    // Non-alteration items simply break the line at the wrap
                                    // point.
                                    sOptionsBody += Environment.NewLine;
                                }

                                // Each new line starts with the same five-space indent; intOptions
                                // then marks that the first line is closed.
                                sOptionsBody = sOptionsBody + "     " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                intOptions++;
                            }
                            else if (intOptions == 1 && item.listSlipItemOptions.Count - 1 == intOptionCount)
                            {
                                // The last option, reached without any wrap, is joined with ", ",
                                // and for alteration codes the alteration field is then placed
                                // after it on that single line.
                                sOptionsBody = sOptionsBody + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                if (item.ItemCode.Contains('A'))
                                {
                                    if (item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                    {
                                        sOptionsBody = sOptionsBody.PadRight(38) + "A: LATER".PadLeft(10);
                                        this.slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        sOptionsBody = sOptionsBody.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else
                            {
                                // Any other option continues the current line after ", ".
                                sOptionsBody = sOptionsBody + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                            }
                            intOptionCount++;
                        }


                        // Starch path: the first starch phrase is cut out of the options, turned
                        // into a short label and appended to the item line after " / ", and the
                        // remaining options are re-laid out under it.
                        if (sOptionsBody.Contains("Starch") || sOptionsBody.Contains("STARCH"))
                        {
                            #region adjust item and starch spaces
                            // Splitting on '$' separates the text before the price from the digits
                            // and trailing "\n" after it.
                            string[] arrBodyIT = bodyIT.Split('$');
                            // The untrimmed width is kept so the rebuilt item line can be padded
                            // back to it, holding the "$" in the same column.
                            int intBodyItLen = arrBodyIT[0].Length;
                            arrBodyIT[0] = arrBodyIT[0].TrimEnd();

                            string sStarch = "";
                            // Only the first "STARCH" occurrence is handled, found
                            // case-insensitively.
                            int intStarchIndex = sOptionsBody.ToUpper().IndexOf("STARCH");
                            int intStarchTitleIndex = 0, intStarchStopIndex = 0;

                            // Walks back from two characters before "STARCH" for at most ten
                            // characters, stopping at the second space. For "     2 Light Starch"
                            // that space is the one before the quantity, so the cut keeps the
                            // count and the starch words. A two-word grade ("Ext Heavy", "Extra
                            // Heavy") takes a third space and five more characters. If no space
                            // is found, intStarchTitleIndex stays 0 and the cut starts at the
                            // beginning of the options text.
                            int intStarchSpaces = Regex.IsMatch(sOptionsBody.Substring(0, intStarchIndex).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                            for (int i = intStarchIndex - 2; i > (intStarchIndex - 2 - 5 * intStarchSpaces); i--)
                            {
                                if (sOptionsBody[i] == ' ')
                                {
                                    intStarchTitleIndex = i;
                                    intStarchStopIndex++;

                                    if (intStarchStopIndex == intStarchSpaces)
                                    {
                                        break;
                                    }
                                }
                            }
                            // The cut runs from the found space through the six letters of
                            // "STARCH". Example: in "     2 Light Starch" the start is 4 and the
                            // length 13 - 4 + 6 = 15, giving " 2 Light Starch".
                            sStarch = sOptionsBody.Substring(intStarchTitleIndex, intStarchIndex - intStarchTitleIndex + 6);

                            // Text before the cut loses its leading indent; the "     " prefix is
                            // added back when the options are appended.
                            string sFrontText = sOptionsBody.Substring(0, intStarchTitleIndex).TrimStart();
                            // A comma right after "STARCH" is skipped along with the phrase so the
                            // remaining list does not keep a separator that belonged to it.
                            if (sOptionsBody.Substring(intStarchIndex + 6).Length > 1 && sOptionsBody.Substring(intStarchIndex + 6, 1) == ",")
                            {
                                sOptionsBody = sFrontText + sOptionsBody.Substring(intStarchIndex + 7);
                            }
                            else
                            {
                                sOptionsBody = sFrontText + sOptionsBody.Substring(intStarchIndex + 6);
                            }

                            // If the cut still leaves a leading comma, it is dropped, and when the
                            // first remaining line is shorter than 20 characters the next line is
                            // pulled up onto it after ", ".
                            if (sOptionsBody.Length > 1 && sOptionsBody.Substring(0, 1) == ",")
                            {
                                sOptionsBody = sOptionsBody.Substring(1, sOptionsBody.Length - 1);

                                string[] sOptionsBodyArr = sOptionsBody.Split('\n');
                                if (sOptionsBodyArr.Count() >= 2 && sOptionsBodyArr[0].Length < 20)
                                {
                                    sOptionsBody = sOptionsBodyArr[0] + ", " + sOptionsBody.Substring(sOptionsBodyArr[0].Length + 1).TrimStart();
                                }
                            }


                            // The alteration field is realigned so that "A: $amount" ends at
                            // column 43 of the un-indented text, which becomes column 48 once the
                            // five-space prefix is added, matching the non-starch layout.
                            if (sOptionsBody.Contains("A: $"))
                            {
                                string[] sAlOptionAmt = sOptionsBody.Split(new string[] { "A: $" }, StringSplitOptions.None);

                                // The 4 is the length of "A: $". Example: amount "12.50" gives 9,
                                // the front is padded to 34, and "A: $12.50" ends exactly at 43.
                                int intOptionAmtSpace = sAlOptionAmt[1].Length + 4;
                                // A short remainder means the amount ends the text; a longer one
                                // means more option lines follow the amount.
                                if (sAlOptionAmt[1].TrimEnd().Length < 12)
                                {
                                    sOptionsBody = sAlOptionAmt[0].PadRight(43 - intOptionAmtSpace);
                                    sOptionsBody = sOptionsBody + "A: $" + sAlOptionAmt[1];
                                }
                                else
                                {
                                    // The '\r' of the line break marks where the amount ends, so
                                    // padding to 39 minus its length again ends the field at
                                    // column 43.
                                    int intAlOptionLen = sAlOptionAmt[1].IndexOf('\r');
                                    sOptionsBody = sAlOptionAmt[0].PadRight(39 - intAlOptionLen);
                                    sOptionsBody = sOptionsBody + "A: $" + sAlOptionAmt[1];

                                    string[] sOptionsBodyArr = sOptionsBody.Split('\n');
                                    // With three or more lines, the second and third are merged
                                    // after ", " when their combined length is under 42; the
                                    // emptied third entry is still joined back with its "\n".
                                    if (sOptionsBodyArr.Count() > 2)
                                    {
                                        if ((sOptionsBodyArr[1].Length + sOptionsBodyArr[2].Length) < 42)
                                        {
                                            sOptionsBodyArr[1] = sOptionsBodyArr[1].TrimEnd() + ", " + sOptionsBodyArr[2].TrimStart();
                                            sOptionsBodyArr[2] = "";
                                        }

                                        sOptionsBody = "";
                                        for (int i = 0; i < sOptionsBodyArr.Count(); i++)
                                        {
                                            if (i == 0)
                                            {
                                                sOptionsBody = sOptionsBodyArr[i];
                                            }
                                            else
                                            {
                                                sOptionsBody = sOptionsBody + "\n" + sOptionsBodyArr[i];
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {

                                // Without an alteration field, the first two lines are merged the
                                // same way when they fit in 42 characters.
                                string[] sOptionsBodyArr = sOptionsBody.Split('\n');
                                if (sOptionsBodyArr.Count() > 1)
                                {
                                    if ((sOptionsBodyArr[0].Length + sOptionsBodyArr[1].Length) < 42)
                                    {

                                        sOptionsBodyArr[0] = sOptionsBodyArr[0].TrimEnd() + ", " + sOptionsBodyArr[1].TrimStart();
                                        sOptionsBodyArr[1] = "";
                                    }

                                    sOptionsBody = "";
                                    for (int i = 0; i < sOptionsBodyArr.Count(); i++)
                                    {
                                        if (i == 0)
                                        {
                                            sOptionsBody = sOptionsBodyArr[i];
                                        }
                                        else
                                        {
                                            sOptionsBody = sOptionsBody + "\n" + sOptionsBodyArr[i];
                                        }
                                    }
                                }


                                // Padding to 43 keeps the trailing width of the options text equal
                                // to the alteration layout before the box handling and final
                                // TrimEnd.
                                sOptionsBody = sOptionsBody.TrimStart().PadRight(43);
                            }

                            // Digits are removed so the quantity does not become the label's first
                            // word; " 2 Light Starch" becomes "Light Starch".
                            sStarch = System.Text.RegularExpressions.Regex.Replace(sStarch, "[0-9]", "");
                            sStarch = sStarch.TrimStart();
                            // The first word picks the printed label. A first word not listed
                            // leaves the cut text as the label and changes no counter.
                            string sStarchType = sStarch.Split(' ')[0].ToUpper();
                            switch (sStarchType)
                            {
                                case "NO":
                                    sStarch = "NO STARCH";
                                    // Each grade adds the first option's Quantity, whichever
                                    // option carried the starch words.
                                    intNoStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                                case "LIGHT":
                                    sStarch = "LGT STARCH";
                                    intLgtStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                                case "MEDIUM":
                                    sStarch = "MED STARCH";
                                    intMedStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                                case "HEAVY":
                                    sStarch = "HVY STARCH";
                                    intHvyStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                                case "EXTRA":
                                case "EXT":
                                    sStarch = "EXT HVY STARCH";
                                    intExtHvyStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                            }

                            // A box mentioned in the remaining options is moved into the label as
                            // " - BOX" and removed from the options text.
                            if (sOptionsBody.Contains("Box") || sOptionsBody.Contains("BOX"))
                            {
                                Page_boBox = true;
                                sStarch += " - BOX";
                                int intBoxStart = sOptionsBody.ToUpper().IndexOf("BOX");
                                sOptionsBody = sOptionsBody.Remove(intBoxStart, 3);
                                // For "..., 1 Box" the two characters before "BOX" are the count
                                // and its space, so both go with the word.
                                if (intBoxStart > 2)
                                {
                                    sOptionsBody = sOptionsBody.Substring(0, intBoxStart - 2) + sOptionsBody.Substring(intBoxStart);
                                }
                                else if (sOptionsBody.Length >= 4 && intBoxStart == 1)
                                {
                                    // When "BOX" was found at index 1, the first four characters
                                    // of what remains are dropped instead.
                                    sOptionsBody = sOptionsBody.Substring(4);
                                }


                                // A line break within the first three characters is removed so the
                                // options do not begin with an empty line.
                                if (sOptionsBody.Length > 0 && sOptionsBody.Substring(0, 1) == "\n")
                                {
                                    sOptionsBody = sOptionsBody.Substring(1);
                                }
                                else if (sOptionsBody.Length > 1 && sOptionsBody.Substring(1, 1) == "\n")
                                {
                                    sOptionsBody = sOptionsBody.Substring(2);
                                }
                                else if (sOptionsBody.Length > 2 && sOptionsBody.Substring(2, 1) == "\n")
                                {
                                    sOptionsBody = sOptionsBody.Substring(3);
                                }

                                // The remainder always starts with exactly one space before it is
                                // indented.
                                sOptionsBody = " " + sOptionsBody.TrimStart();
                            }


                            // Example: a before-price part of 40 characters ending in "Shirt" is
                            // trimmed, becomes "... Shirt / LGT STARCH", and is padded back to 40
                            // so "$" keeps its column; a longer result pushes the price right.
                            bodyIT = arrBodyIT[0] + " / " + sStarch;
                            bodyIT = bodyIT.PadRight(intBodyItLen);
                            bodyIT = bodyIT + "$" + arrBodyIT[1];

                            // Options that become blank after the cut add nothing under the item.
                            sOptionsBody = sOptionsBody.TrimEnd();
                            if (sOptionsBody != "")
                            {
                                bodyIT = bodyIT + "     " + sOptionsBody;
                            }
                            #endregion adjust item and starch spaces
                        }
                        else
                        {
                            // Non-starch options are appended as built, already indented and
                            // carrying any alteration column.
                            bodyIT += sOptionsBody;
                        }

                        // The item line already ends with "\n", so a break is added only after a
                        // non-blank options block.
                        sOptionsBody = sOptionsBody.TrimEnd();
                        if (sOptionsBody != "")
                        {
                            bodyIT += "\n";
                        }
                    }

                    body += bodyIT;
                }


                // Reached only when every item was processed; after an exception the slip totals
                // are not assigned here.
                this.slip.DCPcs = DCPcs;
                this.slip.LDPcs = LDPcs;
                this.slip.ALPcs = ALPcs;
                this.slip.POPcs = POPcs;
                this.slip.OTPcs = OTPcs;
                this.slip.ShirtPcs = ShirtPcs;

                this.slip.DCAmt = DCAmt;
                this.slip.LDAmt = LDAmt;
                this.slip.POAmt = POAmt;
                this.slip.ALAmt = ALAmt;
                this.slip.OTAmt = OTAmt;
                this.slip.ShirtAmt = ShirtAmt;
            }
            catch (Exception ex)
            {
                // The error is written to the log file and shown in a message box, and the method
                // then returns the body built up to the failing item.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }


            return body;
        }


        /// <summary>
        /// Returns a shirt-only body: for laundry shirt items it prints the item line without a
        /// price, puts starch and box terms after " / ", lists alteration options one per line and
        /// wraps the remaining options, all indented five spaces.
        /// </summary>
        private string getShirtBodyString()
        {
            string body = "";

            #region item
            // Reset here and set true when an item line or its starch and box terms contain "BOX".
            Page_boBox = false;
            try
            {
                foreach (MainModule.Model.SlipItem item in slipItems)
                {
                    // Any ItemCode containing "L" qualifies, which takes in both "L" and "AL".
                    if (item.ItemCode.Contains("L"))
                    {
                        // Only the exact spellings "Shirt" and "SHIRT" match, as String.Contains
                        // compares case-sensitively.
                        if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
                        {
                            string bodyIT = "";
                            bodyIT = getCurrentGroupCode(item.GroupID);
                            bodyIT += item.Quantity.ToString().PadLeft(2);
                            bodyIT += "  ";
                            // The full 33-column pad and the six spaces before "\n" are trimmed
                            // away again when the options are added.
                            bodyIT += item.ItemDescription.PadRight(33);
                            bodyIT += "      \n";

                            // The test covers the whole line, group code included.
                            if (bodyIT.ToUpper().Contains("BOX"))
                            {
                                Page_boBox = true;
                            }

                            #region Option
                            // An item's text is added to the body only inside this block, so a
                            // shirt whose option list is null prints nothing.
                            if (item.listSlipItemOptions != null)
                            {
                                // starch
                                string sStarch = "";
                                foreach (MainModule.Model.SlipItemOption itemOption in item.listSlipItemOptions)
                                {
                                    // Options mentioning starch or a box are converted by
                                    // convertStarchTerms and collected as a ", "-separated list.
                                    if (itemOption.Description.ToUpper().Contains("STARCH") || itemOption.Description.ToUpper().Contains("BOX"))
                                    {
                                        sStarch = sStarch + ", " + convertStarchTerms(itemOption.Description);

                                        if (sStarch.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                }

                                // The leading comma from the first term is removed; the space
                                // after it goes with the TrimStart when the list is appended.
                                if (sStarch.Length > 2 && sStarch.Substring(0, 1) == ",")
                                {
                                    sStarch = sStarch.Substring(1);
                                }

                                // At least one collected term is appended to the item line after "
                                // / " in upper case; otherwise the line is only stripped of its
                                // padding.
                                if (sStarch.Length > 3)
                                {
                                    bodyIT = bodyIT.TrimEnd() + " / " + sStarch.TrimStart().ToUpper() + "\n";
                                }
                                else
                                {
                                    bodyIT = bodyIT.TrimEnd() + "\n";
                                }



                                // Shirt alteration
                                string sOptionAlBody = "";
                                foreach (MainModule.Model.SlipItemOption itemOption in item.listSlipItemOptions)
                                {
                                    // Each alteration option gets its own line, with its comment
                                    // attached directly after the description.
                                    if (itemOption.IsAlteration)
                                    {
                                        sOptionAlBody = sOptionAlBody + "\n" + itemOption.Quantity.ToString() + " " + itemOption.Description + itemOption.Comment;
                                    }
                                }

                                // The leading break is dropped and every line gets a five-space
                                // indent; the block ends with "\n".
                                if (sOptionAlBody.Length > 2)
                                {
                                    if (sOptionAlBody.Substring(0, 1) == "\n")
                                    {
                                        sOptionAlBody = sOptionAlBody.Substring(1);
                                    }

                                    string[] sOptionsBodyArr = sOptionAlBody.Split('\n');
                                    for (int i = 0; i < sOptionsBodyArr.Count(); i++)
                                    {
                                        sOptionsBodyArr[i] = "     " + sOptionsBodyArr[i].TrimStart();
                                    }

                                    sOptionAlBody = "";
                                    for (int i = 0; i < sOptionsBodyArr.Count(); i++)
                                    {
                                        if (i == 0)
                                        {
                                            sOptionAlBody = sOptionsBodyArr[i];
                                        }
                                        else
                                        {
                                            sOptionAlBody = sOptionAlBody + "\n" + sOptionsBodyArr[i];
                                        }
                                    }

                                    sOptionAlBody += "\n";
                                }


                                // others
                                string sOptionsOtherBody = "";
                                foreach (MainModule.Model.SlipItemOption itemOption in item.listSlipItemOptions)
                                {
                                    // Options that are neither starch, box nor alteration are
                                    // gathered here.
                                    if (!itemOption.Description.ToUpper().Contains("STARCH") &&
                                        !itemOption.Description.ToUpper().Contains("BOX") &&
                                        !itemOption.IsAlteration)
                                    {

                                        #region attach Other Options
                                        string[] linesOptions = sOptionsOtherBody.Split('\n');
                                        int intOptionsFirstLine = 0;
                                        string sLastLine = linesOptions.LastOrDefault();
                                        // Uses the same 33-character wrapping test as the full
                                        // slip body: a new line starts when the addition would
                                        // cross a multiple of 33.
                                        intOptionsFirstLine = sLastLine.Length / 33;

                                        int intOptionsNewLine = 0;
                                        intOptionsNewLine = (sLastLine + ", " + itemOption.Quantity.ToString() + itemOption.Description).Length / 33;

                                        if (intOptionsNewLine > intOptionsFirstLine)
                                        {
                                            sOptionsOtherBody = sOptionsOtherBody + "\n" + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                        }
                                        else
                                        {
                                            sOptionsOtherBody = sOptionsOtherBody + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                        }
                                        #endregion attach Other Options
                                    }
                                }

                                // The comma left by the first option is removed, each line is
                                // indented five spaces, and the block ends with "\n".
                                if (sOptionsOtherBody.Length > 2)
                                {
                                    if (sOptionsOtherBody.Substring(0, 1) == ",")
                                    {
                                        sOptionsOtherBody = sOptionsOtherBody.Substring(1);
                                    }

                                    string[] sOptionsBodyArr = sOptionsOtherBody.Split('\n');
                                    for (int i = 0; i < sOptionsBodyArr.Count(); i++)
                                    {
                                        sOptionsBodyArr[i] = "     " + sOptionsBodyArr[i].TrimStart();
                                    }

                                    sOptionsOtherBody = "";
                                    for (int i = 0; i < sOptionsBodyArr.Count(); i++)
                                    {
                                        if (i == 0)
                                        {
                                            sOptionsOtherBody = sOptionsBodyArr[i];
                                        }
                                        else
                                        {
                                            sOptionsOtherBody = sOptionsOtherBody + "\n" + sOptionsBodyArr[i];
                                        }
                                    }

                                    sOptionsOtherBody += "\n";
                                }

                                // Each shirt block is the item line, then its alteration lines,
                                // then its other options, in that order.
                                body = body + bodyIT + sOptionAlBody + sOptionsOtherBody;
                            }
                            #endregion Option
                        }
                    }
                }




            }
            catch (Exception ex)
            {
                // The error is logged and shown, and the shirt text gathered up to the failing
                // item is returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }
            #endregion item
            return body;
        }
    }
}
