/*
 * Builds the item body of a reprinted slip as fixed-width text. Both methods walk
 * slipItemsForReprint and give each item a header line made of its group code, quantity and
 * description. The item's options follow as indented comment text that wraps near 33 characters,
 * and an alteration label is right-aligned so that it ends at column 48. When the options name a
 * starch level, that level is moved onto the header line as an abbreviation, and a Box option is
 * folded into it. getShirtBodyString keeps only shirt laundry items and leaves the price column
 * blank, while getBodyString_0617 prints every item with a price and then stores per-category
 * totals on slip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Globalization;
using System.ServiceProcess;
using System.Text.RegularExpressions;

using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for History.xaml
    /// </summary>
    public partial class History : UserControl
    {

        /// <summary>
        /// Returns the slip body for shirt laundry items only, one block per item. The header line
        /// keeps the width of the price column but fills it with spaces. Both methods set
        /// slip.InvoiceStatusCode to 2 whenever an alteration label reads LATER, and this one also
        /// sets Page_boBox when a starched shirt has a Box option. On an exception, the text built
        /// so far is returned.
        /// </summary>
        private string getShirtBodyString()
        {
            // Grows one item block at a time. If an item throws partway through, its block is
            // never appended, and neither is any block after it.
            string strSlipItem = "";
            int intDCPcs = 0;
            int intLDPcs = 0;
            int intPOPcs = 0;
            int intALPcs = 0;
            int intOTPcs = 0;
            int intShirtPcs = 0;

            decimal dcAmount = 0;
            decimal ldAmount = 0;
            decimal poAmount = 0;
            decimal alAmount = 0;
            decimal otAmount = 0;
            decimal shirtAmt = 0;

            // Cleared before the loop so that the flag reflects only the items handled by this
            // call. It is set to true further down, and only when a shirt's options hold both a
            // starch level and a Box option.
            Page_boBox = false;

            try
            {
                // slipItemsForReprint must be filled before this call. An empty list yields an
                // empty string.
                foreach (SlipItem slipItem in slipItemsForReprint)
                {
                    // Both tests are case-sensitive substring checks. The code has to contain an
                    // "L", as "L" and "AL" do. The description has to contain "Shirt" or "SHIRT",
                    // which also covers "Shirts" and words like "T-Shirt".
                    if (slipItem.ItemCode.Contains("L"))
                    {
                        if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT") || slipItem.ItemDescription.Contains("Shirts") || slipItem.ItemDescription.Contains("Shirts"))
                        {
                            string tmp = "";
                            // Counts the option lines of this item. It starts at 1 and goes up by
                            // one at each wrap, so the iCounter == 1 tests below pick the first
                            // line, which is the one that gets the alteration label.
                            int iCounter = 1;

                            // Header line layout: the group code, the quantity right-aligned in
                            // two characters (3 gives " 3"), two spaces, and the description
                            // padded to 33 characters. Then come eleven spaces where the price
                            // would be, and a newline. PadRight never truncates, so a description
                            // longer than 33 characters pushes the rest of the line to the right.
                            tmp = getCurrentGroupCode(slipItem.GroupID);
                            tmp += slipItem.Quantity.ToString().PadLeft(2);
                            tmp += "  ";
                            tmp += slipItem.ItemDescription.PadRight(33);
                            tmp += "           \n";

                            // The piece count is UnitPieces times Quantity, so 2 pieces per unit
                            // and a quantity of 3 adds 6. Combined codes such as "AL" add the same
                            // pieces and their own amount to both categories.
                            switch (slipItem.ItemCode)
                            {
                                case "D": //DRY CLEAN
                                    intDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    dcAmount += slipItem.DCAmount;
                                    break;
                                case "L": //LAUNDRY
                                    intLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    ldAmount += slipItem.LDAmount;

                                    // Within laundry, a shirt subtotal is kept by testing the
                                    // description again, this time for "Shirt" or "SHIRT" only.
                                    if (slipItem.ItemDescription.Contains("Shirt") || (slipItem.ItemDescription.Contains("SHIRT")))
                                    {
                                        intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                        shirtAmt += slipItem.ShirtAmount;
                                    }
                                    break;
                                case "A": //ALTERATIONS
                                    intALPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    alAmount += slipItem.ALAmount;
                                    break;
                                case "P": //PRESSING
                                    intPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    poAmount += slipItem.POAmount;
                                    break;
                                case "O": //OTHERS
                                    intOTPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    otAmount += slipItem.OTAmount;
                                    break;
                                case "AD":
                                    intDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    intALPcs += slipItem.UnitPieces * slipItem.Quantity;

                                    dcAmount += slipItem.DCAmount;
                                    alAmount += slipItem.ALAmount;
                                    break;
                                case "AL":
                                    intLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    intALPcs += slipItem.UnitPieces * slipItem.Quantity;

                                    if (slipItem.ItemDescription.Contains("Shirt") || (slipItem.ItemDescription.Contains("SHIRT")))
                                    {
                                        intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                        shirtAmt += slipItem.ShirtAmount;
                                    }

                                    ldAmount += slipItem.LDAmount;
                                    alAmount += slipItem.ALAmount;
                                    break;
                                case "AP":
                                    intPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    intALPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    poAmount += slipItem.POAmount;
                                    alAmount += slipItem.ALAmount;
                                    break;
                                case "AO":
                                    intOTPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    intALPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    otAmount += slipItem.OTAmount;
                                    alAmount += slipItem.ALAmount;
                                    break;
                            }

                            // With no option list, the block is just the header line.
                            if (slipItem.listSlipItemOptions != null)
                            {
                                int i = 0;
                                string strComments = "";

                                foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                                {
                                    // The comment is joined to the description with no separator.
                                    // It is written back into the option object itself, not into a
                                    // copy.
                                    if (slipItemOption.Comment != "")
                                    {
                                        slipItemOption.Description = slipItemOption.Description + slipItemOption.Comment;
                                    }

                                    // Only the text after the last '\n' counts toward wrapping.
                                    // Environment.NewLine is "\r\n" on Windows, so splitting on
                                    // '\n' still finds the current line, but that line begins with
                                    // nothing left of the break.
                                    string lastLine = strComments.Split('\n').LastOrDefault();

                                    // A new line starts when appending the option would cross a
                                    // multiple of 33 characters, using integer division. Example:
                                    // a current line of 30 characters gives 0. Adding ", " + "1" +
                                    // "Light Starch" makes 45 characters, which gives 1, so the
                                    // option starts a new line. The test string leaves out the
                                    // space that is later put between the quantity and the
                                    // description.
                                    int iCountLines = (lastLine).Length / 33;
                                    int iCountLines2 = (lastLine + ", " + slipItemOption.Quantity.ToString() + slipItemOption.Description).Length / 33;

                                    if (i == 0)
                                    {
                                        // The first option opens the comment text with a
                                        // five-space indent.
                                        strComments = "     " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;

                                        // An alteration item with exactly one option gets its
                                        // label at once. The text is padded to 38 characters and
                                        // the label is right-aligned in 10 more, so it ends at
                                        // column 48. "A: LATER" is used when the option is priced
                                        // later, and that also sets the invoice status code to 2.
                                        // Otherwise SubtotalAL is printed, for example "A:
                                        // $15.00".
                                        if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
                                        {
                                            if (slipItemOption.isFuturePrice == true)
                                            {
                                                strComments = strComments.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                strComments = strComments.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The option overflows the current line, so the line is
                                        // closed before the option is written.
                                        if (iCountLines2 > iCountLines)
                                        {
                                            // At the first wrap of an alteration item, the label
                                            // goes on the line being closed. The label is LATER if
                                            // any option of the item is priced later, and
                                            // SubtotalAL otherwise.
                                            if (iCounter == 1 && slipItem.ItemCode.Contains('A'))
                                            {
                                                if (slipItemOption.isFuturePrice == true)
                                                {
                                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                                    {
                                                        strComments = strComments.PadRight(38) + "A: LATER".PadLeft(10);
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        strComments = strComments.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                                    }
                                                }
                                                else
                                                {
                                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                                    {
                                                        strComments = strComments.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        strComments = strComments.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                    }

 
                                                }
                                            }
                                            else
                                            {
                                                // At later wraps, or for items whose code has no
                                                // 'A', the line is simply broken with no label.
                                                strComments += Environment.NewLine;
                                            }

                                            // The wrapped option starts its own line with the same
                                            // five-space indent as the first option.
                                            strComments = strComments + "     " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;

                                            iCounter++;
                                        }
                                        else
                                        {
                                            // Everything fits on the first line and this is the
                                            // last option. The option is appended, then the label
                                            // is added at the end, using the same LATER or price
                                            // rule as at a wrap.
                                            if (iCounter == 1 && slipItem.listSlipItemOptions.Count - 1 == i)//One Line
                                            {
                                                strComments = strComments + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;

                                                if (slipItem.ItemCode.Contains('A'))
                                                {
                                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                                    {
                                                        strComments = strComments.PadRight(38) + "A: LATER".PadLeft(10);
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        strComments = strComments.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Middle options on a line are joined with ", ". Any
                                                // label waits for a wrap or for the last option.
                                                strComments = strComments + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                                            }                                          
                                        }
                                    }

                                    i++;
                                }

                                // The starch level is lifted out of the comment text and placed on
                                // the header line as an abbreviation. Matching is on "Starch" or
                                // "STARCH" only.
                                if (strComments.Contains("Starch") || (strComments.Contains("STARCH")))
                                {
                                    // tmp is still just the header line ending in "\n" here. So
                                    // firstLine[0] is the header text and firstLine[1] is the
                                    // empty text after the break.
                                    string[] firstLine = tmp.Split('\n');

                                    //Padding calc
                                    int pCalc = firstLine[0].Length - 1;

                                    // Trailing padding is trimmed so that " / " follows the
                                    // description directly.
                                    firstLine[0] = firstLine[0].TrimEnd();
                                    firstLine[1] = firstLine[1];

                                    string tmpGetStarch = "";

                                    // The search runs backward from two characters before "STARCH"
                                    // over at most ten positions, and stops at the second space.
                                    // For "     1 Light Starch", the first space found is the one
                                    // before "Light" and the second is the one before "1". The
                                    // removed text is therefore "1 Light Starch". A two-word
                                    // level ("Ext Heavy", "Extra Heavy") takes a third space and
                                    // five more positions. If fewer than
                                    // two spaces are found, the last space seen is used, or
                                    // position 0 when there is none.
                                    int s = strComments.ToUpper().IndexOf("STARCH");
                                    int startSpace = 0;
                                    int spacesFound = 0; ;

                                    int starchSpaces = Regex.IsMatch(strComments.Substring(0, s).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                                    for (int j = s - 2; j > s - 2 - 5 * starchSpaces; j--)
                                    {
                                        if (strComments[j] == ' ')
                                        {
                                            startSpace = j;
                                            spacesFound++;

                                            if (spacesFound == starchSpaces)
                                                break;
                                        }
                                    }

                                    // The taken span runs from startSpace to the end of the six
                                    // letters of "STARCH". Example: "     1 Light Starch" gives s
                                    // = 13 and startSpace = 4, so tmpGetStarch is " 1 Light
                                    // Starch". The remainder is then the four leading spaces plus
                                    // whatever followed "Starch".
                                    tmpGetStarch = strComments.Substring(startSpace, s - startSpace + 6);
                                    strComments = strComments.Substring(0, startSpace) + strComments.Substring(s + 6);

                                    // Trimming turns a remainder with nothing but spaces into "".
                                    // Any other remainder is then right-aligned by PadLeft(44),
                                    // which only pads text shorter than 44 characters.
                                    strComments = strComments.TrimStart();
                                    strComments = strComments.TrimEnd();

                                    strComments = strComments.PadLeft(44);

                                    // Digits are stripped and only the first word is matched. " 1
                                    // Light Starch" becomes "Light Starch", and its first word
                                    // "Light" gives "LGT STARCH". An unmatched first word leaves
                                    // the text as it is, minus its digits.
                                    tmpGetStarch = Regex.Replace(tmpGetStarch, "[0-9]", "");
                                    tmpGetStarch = tmpGetStarch.TrimStart();

                                    switch (tmpGetStarch.Split(' ')[0])
                                    {
                                        case "No":
                                            tmpGetStarch = "NO STARCH";
                                            break;
                                        case "Light":
                                            tmpGetStarch = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            tmpGetStarch = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            tmpGetStarch = "HVY STARCH";
                                            break;
                                        case "Extra":
                                        case "Ext":
                                            tmpGetStarch = "EXT HVY STARCH";
                                            break;
                                    }

                                    // A Box option in the leftover comments is moved onto the
                                    // header, after the starch abbreviation. The test is
                                    // case-sensitive: "Box" or "BOX".
                                    if (strComments.Contains("Box") || (strComments.Contains("BOX")))
                                    {
                                        Page_boBox = true;

                                      tmpGetStarch += " - BOX";

                                        int iStartBox = 0;

                                        // "Box" is searched first. "BOX" is used only when "Box"
                                        // is absent.
                                        if (strComments.Contains("Box"))
                                            iStartBox = strComments.IndexOf("Box");
                                        else if (strComments.Contains("BOX"))
                                            iStartBox = strComments.IndexOf("BOX");

                                        // When the word sits past index 2, it is cut out together
                                        // with the two characters in front of it, which is the ",
                                        // " separator in a list like "Crease, Box". At index 1,
                                        // the first four characters are dropped. At index 0 or 2,
                                        // nothing is removed.
                                        if (iStartBox > 2)
                                        {
                                            strComments = strComments.Substring(0, iStartBox - 2) + strComments.Substring(iStartBox + 3);
                                        }
                                        else if (strComments.Length >= 4 && iStartBox == 1)
                                        {
                                            strComments = strComments.Substring(4);
                                        }

                                        // If a line break appears within the first three
                                        // characters, that break and everything before it is
                                        // dropped. Only the first such break is checked.
                                        if (strComments.Length > 0 && strComments.Substring(0, 1) == "\n")
                                            strComments = strComments.Substring(1);
                                        else if (strComments.Length > 1 && strComments.Substring(1, 1) == "\n")
                                            strComments = strComments.Substring(2);
                                        else if (strComments.Length > 2 && strComments.Substring(2, 1) == "\n")
                                            strComments = strComments.Substring(3);
                                                                       
                                        // The leftover text is left-trimmed and then given exactly
                                        // one leading space.
                                        strComments = " " + strComments.TrimStart();
                                    }



                                    // Rebuilds the header as the trimmed description, " / ", and
                                    // the abbreviation. The line is padded to two characters fewer
                                    // than the original header line, and longer text is not cut.
                                    tmp = firstLine[0] + " / " + tmpGetStarch;
                                    tmp = tmp.PadRight(pCalc - 1);
                                    tmp += "\n";
                                    strComments = strComments.TrimEnd();

                                    if (strComments != "")
                                    {
                                        // Blanks a printed alteration price so it does not repeat
                                        // next to the starch header. The test looks at where the
                                        // '.' falls. At iPose+6 it is a two-digit amount, so "A:
                                        // $15.00" becomes nine spaces. At iPose+7 it is a
                                        // three-digit amount, which becomes ten spaces. "A: LATER"
                                        // and one-digit amounts are left as they are.
                                        int iPose = strComments.IndexOf("A:");

                                        if (iPose > 15)
                                        {
                                            if (strComments.Substring(iPose + 6, 1) == ".")
                                                strComments = strComments.Substring(0, iPose) + "         " + strComments.Substring(iPose + 9);

                                            if (strComments.Substring(iPose + 7, 1) == ".")
                                                strComments = strComments.Substring(0, iPose) + "          " + strComments.Substring(iPose + 10);
                                        }

                                        // The leftover comments go on the next line with a
                                        // four-space indent.
                                        tmp = tmp + "    " + strComments;
                                    }


                                }
                                else
                                {
                                    // Without starch, the comment text follows the header line
                                    // unchanged.
                                    tmp += strComments;
                                }

                                // A closing newline is added only when visible comment text
                                // remains. An item whose options all moved to the header therefore
                                // ends right after its rebuilt header line.
                                strComments = strComments.TrimEnd();

                                if (strComments != "")
                                {
                                    tmp += "\n";
                                }
                            }

                            // Item blocks are concatenated in list order.
                            strSlipItem += tmp;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // The message is written to the log file and also shown in a dialog. The partial
                // body is still returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + e.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + e.Message.ToString());
            }


            return (strSlipItem);
        }

        /// <summary>
        /// Returns the body for every item, with its price. It uses the same option wrapping and
        /// alteration labels as getShirtBodyString, but a different starch rule. After the loop, it
        /// writes per-category piece counts and amounts to slip.
        /// </summary>
        private string getBodyString_0617()
        {
            string strSlipItem = "";
            int intDCPcs = 0;
            int intLDPcs = 0;
            int intPOPcs = 0;
            int intALPcs = 0;
            int intOTPcs = 0;
            int intShirtPcs = 0;

            decimal dcAmount = 0;
            decimal ldAmount = 0;
            decimal poAmount = 0;
            decimal alAmount = 0;
            decimal otAmount = 0;
            decimal shirtAmt = 0;

            // Reset here but never set to true in this method, so after this call Page_boBox is
            // false.
            Page_boBox = false;

           

            try
            {
                // No filter applies, so every reprint item gets a block.
                foreach (SlipItem slipItem in slipItemsForReprint)
                {
                    string tmp = "";
                    int iCounter = 1;

                    tmp = getCurrentGroupCode(slipItem.GroupID);
                    tmp += slipItem.Quantity.ToString().PadLeft(2);
                    tmp += "  ";
                    tmp += slipItem.ItemDescription.PadRight(33);
                    // The price column shows SubtotalButAL as "$" followed by two
                    // invariant-culture decimals, right-aligned in 10 characters: 12.5 prints as "
                    // $12.50".
                    tmp += ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    tmp += "\n";

                    switch (slipItem.ItemCode)
                    {
                        case "D": //DRY CLEAN
                            intDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            dcAmount += slipItem.DCAmount;
                            break;
                        case "L": //LAUNDRY
                            intLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                            ldAmount += slipItem.LDAmount;

                            // The Page_ counters are added to here and never reset in this method,
                            // so their values build up across calls.
                            Page_intLaundryPcs += slipItem.UnitPieces * slipItem.Quantity;

                            // Here the shirt test matches "Shirt" only, and is case-sensitive.
                            if (slipItem.ItemDescription.Contains("Shirt"))
                            {
                                intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                shirtAmt += slipItem.ShirtAmount;

                                Page_intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                            }
                            break;
                        case "A": //ALTERATIONS
                            intALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            alAmount += slipItem.ALAmount;
                            break;
                        case "P": //PRESSING
                            intPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                            poAmount += slipItem.POAmount;
                            break;
                        case "O": //OTHERS
                            intOTPcs += slipItem.UnitPieces * slipItem.Quantity;
                            otAmount += slipItem.OTAmount;
                            break;
                        case "AD":
                            intDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            intALPcs += slipItem.UnitPieces * slipItem.Quantity;

                            dcAmount += slipItem.DCAmount;
                            alAmount += slipItem.ALAmount;
                            break;
                        case "AL":
                            intLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                            intALPcs += slipItem.UnitPieces * slipItem.Quantity;

                            Page_intLaundryPcs += slipItem.UnitPieces * slipItem.Quantity;

                            if (slipItem.ItemDescription.Contains("Shirt"))
                            {
                                intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                shirtAmt += slipItem.ShirtAmount;

                                Page_intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                            }

                            ldAmount += slipItem.LDAmount;
                            alAmount += slipItem.ALAmount;
                            break;
                        case "AP":
                            intPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                            intALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            poAmount += slipItem.POAmount;
                            alAmount += slipItem.ALAmount;
                            break;
                        case "AO":
                            intOTPcs += slipItem.UnitPieces * slipItem.Quantity;
                            intALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            otAmount += slipItem.OTAmount;
                            alAmount += slipItem.ALAmount;
                            break;
                    }

                    // Options are formatted with exactly the same wrapping, indent and label rules
                    // as in getShirtBodyString.
                    if (slipItem.listSlipItemOptions != null)
                    {
                        int i = 0;
                        string strComments = "";

                        foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                        {
                            if (slipItemOption.Comment != "")
                            {
                                slipItemOption.Description = slipItemOption.Description + slipItemOption.Comment;
                            }

                            string lastLine = strComments.Split('\n').LastOrDefault();

                            // The wrap is computed by integer division by 33. A new line starts
                            // when the candidate text crosses the next multiple of 33.
                            int iCountLines = (lastLine).Length / 33;
                            int iCountLines2 = (lastLine + ", " + slipItemOption.Quantity.ToString() + slipItemOption.Description).Length / 33;

                            if (i == 0)
                            {
                                strComments = "     " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;

                                if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
                                {
                                    if (slipItemOption.isFuturePrice == true)
                                    {
                                        strComments = strComments.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        strComments = strComments.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else
                            {
                                if (iCountLines2 > iCountLines)
                                {
                                    if (iCounter == 1 && slipItem.ItemCode.Contains('A'))
                                    {
                                        if (slipItemOption.isFuturePrice == true)
                                        {
                                            if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                            {
                                                strComments = strComments.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                strComments = strComments.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                        else
                                        {
                                            if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                            {
                                                strComments = strComments.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                strComments = strComments.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        strComments += Environment.NewLine;
                                    }

                                    strComments = strComments + "     " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;

                                    iCounter++;
                                }
                                else
                                {
                                    if (iCounter == 1 && slipItem.listSlipItemOptions.Count - 1 == i)//One Line
                                    {
                                        strComments = strComments + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;

                                        if (slipItem.ItemCode.Contains('A'))
                                        {
                                            if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                            {
                                                strComments = strComments.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                strComments = strComments.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        strComments = strComments + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                                    }
                                }
                            }

                            i++;
                        }

                        // Only the exact word "Starch" starts starch handling in this method.
                        if (strComments.Contains("Starch"))
                        {
                            // Splitting on '$' divides the header at the price. firstLine[0] is
                            // everything before it, and firstLine[1] is the amount with its
                            // trailing "\n". pCalc is the column of '$', which is kept below so
                            // the price stays aligned.
                            string[] firstLine = tmp.Split('$');

                            //Padding calc
                            int pCalc = firstLine[0].Length;

                            firstLine[0] = firstLine[0].TrimEnd();
                            firstLine[1] = firstLine[1];

                            // The starch level is taken to be the first comma-separated part of
                            // the comments, and the other parts are joined back together. Example:
                            // "     1 Light Starch, 1 Box" gives "     1 Light Starch" and " 1
                            // Box". The commas between the rejoined parts are not put back. With
                            // no comma, the whole text is taken as the starch level and nothing is
                            // left over.
                            string[] comments = strComments.Split(',');

                            string tmpGetStarch = "";

                            if (comments.Length >= 2) //Check for count
                            {
                                tmpGetStarch = comments[0];

                                strComments = "";

                                i = 1;

                                for (; i < comments.Length; i++)
                                {
                                    strComments += comments[i];
                                }
                            }
                            else
                            {
                                tmpGetStarch = comments[0];
                                strComments = "";
                            }

                            // Digits are stripped and the first word is mapped to an abbreviation.
                            // This table has no "Ext" entry, so that word falls through unchanged.
                            tmpGetStarch = Regex.Replace(tmpGetStarch, "[0-9]", "");
                            tmpGetStarch = tmpGetStarch.TrimStart();

                            switch (tmpGetStarch.Split(' ')[0])
                            {
                                case "No":
                                    tmpGetStarch = "NO STARCH";
                                    break;
                                case "Light":
                                    tmpGetStarch = "LGT STARCH";
                                    break;
                                case "Medium":
                                    tmpGetStarch = "MED STARCH";
                                    break;
                                case "Heavy":
                                    tmpGetStarch = "HVY STARCH";
                                    break;
                                case "Extra":
                                    tmpGetStarch = "EXT HVY STARCH";
                                    break;
                            }

                            // Box removal uses the same rule as the shirt body: the word and the
                            // two characters before it are cut when its index is past 2. Unlike
                            // the shirt body, it has no index-1 case, and Page_boBox is left
                            // untouched.
                            if (strComments.Contains("Box") || (strComments.Contains("BOX")))
                            {
                                tmpGetStarch += " - BOX";

                                int iStartBox = 0;

                                if (strComments.Contains("Box"))
                                    iStartBox = strComments.IndexOf("Box");
                                else if (strComments.Contains("BOX"))
                                    iStartBox = strComments.IndexOf("BOX");

                                if (iStartBox > 2)
                                {
                                    strComments = strComments.Substring(0, iStartBox - 2) + strComments.Substring(iStartBox + 3);
                                }

                                // A line break within the first three characters is dropped along
                                // with everything before it.
                                if (strComments.Length > 0 && strComments.Substring(0, 1) == "\n")
                                    strComments = strComments.Substring(1);
                                else if (strComments.Length > 1 && strComments.Substring(1, 1) == "\n")
                                    strComments = strComments.Substring(2);
                                else if (strComments.Length > 2 && strComments.Substring(2, 1) == "\n")
                                    strComments = strComments.Substring(3);

                                strComments = " " + strComments.TrimStart();
                            }



                            // The abbreviation is added and the text is padded back to pCalc, so
                            // '$' lands in its original column. If the header text with " / " and
                            // the abbreviation is longer than pCalc, the price shifts right.
                            tmp = firstLine[0] + " / " + tmpGetStarch;
                            tmp = tmp.PadRight(pCalc);
                            tmp = tmp + "$" + firstLine[1];
                            // firstLine[1] already ends in "\n", so the leftover comments start a
                            // new line with a four-space indent.
                            if (strComments != "")
                            {
                                tmp = tmp + "    " + strComments;
                            }
                        }
                        else
                        {
                            tmp += strComments;
                        }

                        if (strComments != "")
                        {
                            tmp += "\n";
                        }
                    }

                    strSlipItem += tmp;
                }

                // The totals are stored only after every item formats without error. An exception
                // skips these assignments, and slip keeps its earlier totals.
                slip.DCPcs = intDCPcs;
                slip.LDPcs = intLDPcs;
                slip.ALPcs = intALPcs;
                slip.POPcs = intPOPcs;
                slip.OTPcs = intOTPcs;
                slip.ShirtPcs = intShirtPcs;
                slip.DCAmt = dcAmount;
                slip.LDAmt = ldAmount;
                slip.POAmt = poAmount;
                slip.ALAmt = alAmount;
                slip.OTAmt = otAmount;
                slip.ShirtAmt = shirtAmt;
            }
            catch (Exception e)
            {
                // The error is logged and shown with a "History" prefix. Text built before the
                // failure is still returned.
                GlobalModules.writeMessageToFile("History : getBodyString() " + e.Message.ToString());
                MessageBox.Show("History : getBodyString() " + e.Message.ToString());
            }


            return (strSlipItem);
        }
    }
}
