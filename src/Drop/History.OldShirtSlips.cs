/*
 * Renders the laundry items of a reprinted slip as fixed-width text lines and, in the same pass,
 * totals piece counts and amounts per service category onto slip. Both methods walk
 * slipItemsForReprint and keep only items whose ItemCode contains "L". For each kept item they
 * write a header line with group code, quantity and padded description, then wrap its options onto
 * indented lines in 33-character blocks, adding a right-hand price column when the code contains
 * "A". When the options mention starch, the starch choice is shortened and moved onto the header
 * line, and a box option is folded into it. Totals reach slip only after every item is processed;
 * an exception is logged and shown while the text built so far is returned.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using MainModule.Model;

namespace MainModule.Drop
{
    // Interaction logic for History.xaml
    public partial class History : UserControl
    {
        /// <summary>
        /// Returns the body text for the laundry items and, as a side effect, writes the category
        /// totals into slip and sets slip.InvoiceStatusCode to 2 when a price is printed as LATER.
        /// The result is empty when no item's code contains "L".
        /// </summary>
        string getShirtBodyString_0617()
        {
            // Grows by one item's finished text at a time, appended only after all of that item's
            // options are handled, so an exception partway through an item leaves that item out of
            // the result.
            string returnBodyString = "";

            // Running piece totals per category, each summed as UnitPieces times Quantity; an item
            // with Quantity 3 and 2 pieces per unit adds 6.
            int intDCPcs = 0;
            int intLDPcs = 0;
            int intALPcs = 0;
            int intPOPcs = 0;
            int intOTPcs = 0;
            int intShirtPcs = 0;

            // Running amount totals. Unlike the pieces, these add the item's per-category amount
            // as it is, without multiplying by Quantity.
            decimal decDCAmt = 0;
            decimal decLDAmt = 0;
            decimal decPOAmt = 0;
            decimal decALAmt = 0;
            decimal decOTAmt = 0;
            decimal decShirtAmt = 0;
            // Cleared on every call, before any item is read.
            Page_boBox = false;
            try
            {
                // slipItemsForReprint is a field of this control and must be filled before the
                // call; a null list throws here and lands in the catch block with no totals
                // written.
                foreach (SlipItem mySlipItem in slipItemsForReprint)
                {
                    #region code
                    // Only items whose code contains an uppercase "L" produce a line or count
                    // toward the totals; every other item is skipped entirely.
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        string s = "";
                        // iNew stays 1 until the options first wrap to a new line. The price
                        // column is printed only while it is 1, so it appears on the first option
                        // line only.
                        int iNew = 1;
                        s = getCurrentGroupCode(mySlipItem.GroupID);
                        // Header layout: group code, quantity right-aligned in 2 columns, two
                        // spaces, then the description left-aligned in 33 columns. Neither pad
                        // truncates, so a quantity of 100 or a description over 33 characters
                        // makes the line longer.
                        s += mySlipItem.Quantity.ToString().PadLeft(2);
                        s += "  ";
                        s += mySlipItem.ItemDescription.PadRight(33);
                        // The trailing spaces count toward the header width that the starch step
                        // later restores, and the newline means options normally start on the next
                        // line.
                        s += "           " + '\n';

                        #region Calculate Pcs/Amts
                        // Exact match on the whole code; a code with no matching case adds nothing
                        // to any total, but its line is still printed.
                        switch (mySlipItem.ItemCode)
                        {
                            case "D":
                                intDCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decDCAmt += mySlipItem.DCAmount;
                                break;
                            // Plain laundry pieces and LDAmount go to the laundry totals. A
                            // description containing "Shirt" (case-sensitive) also feeds the shirt
                            // totals from ShirtAmount, so a shirt is counted in both.
                            case "L":
                                intLDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decLDAmt += mySlipItem.LDAmount;
                                if (mySlipItem.ItemDescription.Contains("Shirt"))
                                {
                                    intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    decShirtAmt += mySlipItem.ShirtAmount;
                                }
                                break;
                            case "A":
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                            case "P":
                                intPOPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decPOAmt += mySlipItem.POAmount;
                                break;
                            case "O":
                                intOTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decOTAmt += mySlipItem.OTAmount;
                                break;
                            case "AD":
                                intDCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decDCAmt += mySlipItem.DCAmount;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                            // A combined code adds the same piece count to each of its categories,
                            // so the category piece totals can add up to more than the number of
                            // pieces handed in.
                            case "AL":
                                intLDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                if (mySlipItem.ItemDescription.Contains("Shirt"))
                                {
                                    intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    decShirtAmt += mySlipItem.ShirtAmount;
                                }
                                decLDAmt += mySlipItem.LDAmount;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                            case "AP":
                                intPOPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decPOAmt += mySlipItem.POAmount;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                            case "AO":
                                intOTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decOTAmt += mySlipItem.OTAmount;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                        }
                        #endregion

                        #region Options
                        // With no options list, the item is just its header line, which already
                        // ends in a newline.
                        if (mySlipItem.listSlipItemOptions != null)
                        {
                            // icount_alterations is the zero-based index of the current option,
                            // used to recognise the first and the last one.
                            int icount_alterations = 0;
                            string alteration_Single;
                            alteration_Single = "";
                            foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                            {
                                #region code
                                // Writes the comment into the option's own Description, so the
                                // SlipItemOption object is changed, not only the printed text. A
                                // null Comment also passes this check, and appending null leaves
                                // Description as it was.
                                if (mySlipItemOption.Comment != "")
                                {
                                    mySlipItemOption.Description = mySlipItemOption.Description + mySlipItemOption.Comment;
                                }
                                string lastLine = "";
                                // Split always yields at least one element, so lastLine is never
                                // null; it is the text after the last '\n', the option line
                                // currently being filled.
                                lastLine = alteration_Single.Split('\n').LastOrDefault();
                                // Wrapping works in 33-character blocks. Integer division counts
                                // the full blocks the current line holds, and the next line counts
                                // them as if this option were appended.
                                int lastLine_lengh = lastLine.Length / 33;

                                // A wrap happens when the appended text would reach a new block.
                                // Example: a 25-character line gives 0; adding ", 1" and "Button"
                                // makes 34 characters, which gives 1, so the option starts a new
                                // line.
                                int current_length = (lastLine + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;

                                if (icount_alterations == 0)
                                {
                                    // The first option opens the options text with a five-space
                                    // indent and no leading comma; with nothing before it on the
                                    // line, it never wraps.
                                    alteration_Single = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;

                                    //2019-07-23 for futurePrice logic
                                    if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0, 1) == "A")
                                    {
                                        // Reached only for a sole option on a code starting with
                                        // "A". The option is padded to 38 columns and a 10-column
                                        // right-aligned price follows, for a 48-character line.
                                        // Example: SubtotalAL 12.5 prints " A: $12.50". Longer
                                        // option text is not cut and pushes the price to the
                                        // right.
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            alteration_Single = alteration_Single.PadRight(38) + "A: LATER".PadLeft(10);
                                            // Printing LATER instead of an amount also marks
                                            // slip.InvoiceStatusCode as 2.
                                            slip.InvoiceStatusCode = 2; //2019-08-19
                                        }
                                        else
                                        {
                                            // Invariant culture keeps a period and exactly two
                                            // decimals whatever the machine's regional settings.
                                            alteration_Single = alteration_Single.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else if (current_length > lastLine_lengh)
                                {
                                    //2019-07-23 for futurePrice logic
                                    if (iNew == 1 && mySlipItem.ItemCode.Contains('A'))
                                    {
                                        // First wrap on a code containing 'A': the price column
                                        // closes the line being left, so it sits on the first
                                        // option line. Both branches below give the same result,
                                        // because the choice depends on whether any option of the
                                        // item has isFuturePrice, not on the current option.
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            //check if there's a later price on any of the option items. if yes, print the price approp. on the 1st option line
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                                // Environment.NewLine ends the line here while
                                                // wrapping splits on '\n'. On Windows, the '\r'
                                                // stays at the end of the finished line and is not
                                                // part of the next lastLine.
                                                alteration_Single = alteration_Single.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2; //2019-08-19
                                            }
                                            else
                                            {
                                                alteration_Single = alteration_Single.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                        else
                                        {
                                            // Same check as in the branch above: a single
                                            // future-price option anywhere in the list turns the
                                            // whole item's price into LATER.
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                            alteration_Single = alteration_Single.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                            alteration_Single = alteration_Single.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Later wraps, and wraps on codes without 'A', just end
                                        // the current line without a price.
                                        alteration_Single = alteration_Single + Environment.NewLine;
                                    }

                                    // Each wrapped line repeats the five-space indent and has no
                                    // leading comma.
                                    alteration_Single = alteration_Single + "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    // Once above 1, iNew keeps this branch and the last-option
                                    // branch below from adding another price column.
                                    iNew++;
                                }
                                else if (iNew == 1 && (mySlipItem.listSlipItemOptions.Count - 1) == icount_alterations)
                                {
                                    // Reached for the last of several options when nothing has
                                    // wrapped. The whole list fits on one line, so the price
                                    // column goes at its end.
                                    alteration_Single = alteration_Single + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;

                                    //2019-07-23 for futurePrice logic
                                    if (mySlipItem.ItemCode.Contains('A'))
                                    {
                                        // As on the wrap path, any future-price option in the list
                                        // prints LATER and sets the invoice status.
                                        if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                        {
                                            alteration_Single = alteration_Single.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2; //2019-08-19
                                        }
                                        else
                                        {
                                            alteration_Single = alteration_Single.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else
                                {
                                    // Options that still fit on the current line are joined with
                                    // ", ".
                                    alteration_Single = alteration_Single + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                }
                                // The index moves on only after the option's text is added, so the
                                // last-option test compares against Count - 1.
                                icount_alterations++;
                                #endregion
                            }

                            //Handle Starch Option
                            if (alteration_Single.Contains("Starch"))
                            {
                                // Starch handling treats the text before the first comma as the
                                // starch setting and moves it onto the header line. Because s ends
                                // with '\n', the split gives the header line and an empty second
                                // element.
                                string[] splitline = s.Split('\n');
                                // Keeps the header width, less one, from before trimming so the
                                // rebuilt line can be padded back. Example: a 2-character group
                                // code and a short description make a 50-character header, so
                                // lineLength is 49.
                                int lineLength = splitline[0].Length - 1;
                                // Dropping the description padding lets " / " and the starch text
                                // follow the description directly.
                                splitline[0] = splitline[0].TrimEnd();
                                splitline[1] = splitline[1];

                                // The options were joined with ", ", so each part after the first
                                // starts with a space; a comma inside an option's own text also
                                // splits here.
                                string[] arrOptions = alteration_Single.Split(',');

                                string starchOption = "";

                                // With two or more parts, everything after the starch entry is
                                // joined back without commas; the leading space of each part
                                // stays.
                                if (arrOptions.Length >= 2)
                                {
                                    starchOption = arrOptions[0];
                                    alteration_Single = "";

                                    for (int j = 1; j < arrOptions.Length; j++)
                                    {
                                        alteration_Single += arrOptions[j];
                                    }
                                }
                                else
                                {
                                    // A single part means the starch entry was the only option, so
                                    // nothing remains to print after it.
                                    starchOption = arrOptions[0];
                                    alteration_Single = "";
                                }

                                // Removing every digit drops the option's quantity, and TrimStart
                                // removes the indent. Example: "     1 Light Starch" becomes
                                // "Light Starch", whose first word maps to "LGT STARCH".
                                starchOption = Regex.Replace(starchOption, "[0-9]", "");
                                starchOption = starchOption.TrimStart();

                                // A first word not listed here falls to default and keeps the
                                // digit-free text unchanged, so "Starch" alone stays "Starch".
                                switch (starchOption.Split(' ')[0])
                                {
                                    case "No":
                                        starchOption = "NO STARCH";
                                        break;
                                    case "Light":
                                        starchOption = "LGT STARCH";
                                        break;
                                    case "Medium":
                                        starchOption = "MED STARCH";
                                        break;
                                    case "Heavy":
                                        starchOption = "HVY STARCH";
                                        break;
                                    case "Extra":
                                        starchOption = "EXT HVY STARCH";
                                        break;
                                    default:
                                        break;
                                }

                                //Handle Box Option
                                if (alteration_Single.Contains("Box") || alteration_Single.Contains("BOX"))
                                {
                                    // A box option, spelled "Box" or "BOX", is shown as a " - BOX"
                                    // suffix on the starch text and removed from the remaining
                                    // options.
                                    starchOption += " - BOX";
                                    int iBoxcount = 0;
                                    if (alteration_Single.Contains("Box"))
                                    {
                                        iBoxcount = alteration_Single.IndexOf("Box");
                                    }
                                    else if (alteration_Single.Contains("BOX"))
                                    {
                                        iBoxcount = alteration_Single.IndexOf("BOX");
                                    }
                                    // The cut starts two characters before the word, which takes
                                    // out the quantity and space in front of it, and ends just
                                    // after the word. Example: " 1 Box" finds the word at 3 and
                                    // keeps only " ". When the word lies within the first three
                                    // characters, nothing is cut.
                                    if (iBoxcount > 2)
                                    {
                                        alteration_Single = alteration_Single.Substring(0, iBoxcount - 2) + alteration_Single.Substring(iBoxcount + 3);
                                    }
                                    // If a line break is left within the first three characters,
                                    // everything up to and including it is dropped, so the
                                    // remaining options do not open with an empty line.
                                    if (alteration_Single.Length > 0 && alteration_Single.Substring(0, 1) == "\n")
                                    {
                                        alteration_Single = alteration_Single.Substring(1);
                                    }
                                    else if (alteration_Single.Length > 1 && alteration_Single.Substring(1, 1) == "\n")
                                    {
                                        alteration_Single = alteration_Single.Substring(2);
                                    }
                                    else if (alteration_Single.Length > 2 && alteration_Single.Substring(2, 1) == "\n")
                                    {
                                        alteration_Single = alteration_Single.Substring(3);
                                    }
                                    // One leading space is put back. After the " 1 Box" example
                                    // the result is " ", which is not empty and so still gets the
                                    // four-space gap and a trailing newline.
                                    alteration_Single = " " + alteration_Single.TrimStart();
                                }

                                // Rebuilds the header as description, " / " and starch text,
                                // padded back toward the old width. PadRight leaves longer text as
                                // it is, and the remaining options, if any, follow on the same
                                // line after four spaces.
                                s = splitline[0] + " / " + starchOption;
                                s = s.PadRight(lineLength);
                                s += splitline[1];
                                if (alteration_Single != "")
                                    s = s + "    " + alteration_Single;
                            }
                            else
                            {
                                // Without a starch entry, the options go on the lines after the
                                // header, which already ends with '\n'.
                                s += alteration_Single;
                            }

                            // The item's text gets a closing newline only when some options text
                            // was written.
                            if (alteration_Single != "")
                                s = s + "\n";
                        }
                        #endregion
                        returnBodyString += s;
                    }
                    #endregion
                }

                // Totals reach slip only after every item has been processed. An exception in the
                // loop skips all of these writes, so slip keeps whatever totals it held before the
                // call.
                slip.DCPcs = intDCPcs;
                slip.LDPcs = intLDPcs;
                slip.ALPcs = intALPcs;
                slip.POPcs = intPOPcs;
                slip.OTPcs = intOTPcs;
                slip.ShirtPcs = intShirtPcs;

                slip.DCAmt = decDCAmt;
                slip.LDAmt = decLDAmt;
                slip.POAmt = decPOAmt;
                slip.ALAmt = decALAmt;
                slip.OTAmt = decOTAmt;
                slip.ShirtAmt = decShirtAmt;
            }
            catch (Exception ex)
            {
                // The error is logged to a file and shown to the user instead of being rethrown,
                // so the caller receives the text built so far.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }
            return returnBodyString;
        }

        /// <summary>
        /// Builds the same header lines, option wrapping, price column and totals as
        /// getShirtBodyString_0617. It leaves Page_boBox untouched and handles the options after
        /// the starch entry and the box option differently; see the starch and box steps below.
        /// </summary>
        string getShirtBodyString_BasicSample()
        {            
            string returnBodyString = "";

            // The tallies are locals, so every call starts from zero instead of adding to what
            // slip already holds.
            int intDCPcs = 0;
            int intLDPcs = 0;
            int intALPcs = 0;
            int intPOPcs = 0;
            int intOTPcs = 0;
            int intShirtPcs = 0;

            decimal decDCAmt = 0;
            decimal decLDAmt = 0;
            decimal decPOAmt = 0;
            decimal decALAmt = 0;
            decimal decOTAmt = 0;
            decimal decShirtAmt = 0;

            // The whole pass, including the final writes to slip, runs inside this try block.
            try
            {
                foreach (SlipItem mySlipItem in slipItemsForReprint)
                {
                    #region code
                    // An item whose code lacks an uppercase "L" produces neither text nor totals.
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        string s = "";
                        int iNew = 1;
                        s = getCurrentGroupCode(mySlipItem.GroupID);
                        // Quantities of 100 or more take three columns and push the rest of the
                        // header to the right.
                        s += mySlipItem.Quantity.ToString().PadLeft(2);
                        s += "  ";
                        s += mySlipItem.ItemDescription.PadRight(33);
                        s += "           " + '\n';

                        #region Calculate Pcs/Amts
                        // Shirt totals grow only under "L" and "AL", and only when the description
                        // contains "Shirt".
                        switch (mySlipItem.ItemCode)
                        {
                            case "D":
                                intDCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decDCAmt += mySlipItem.DCAmount;
                                break;
                            case "L":
                                intLDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decLDAmt += mySlipItem.LDAmount;
                                if (mySlipItem.ItemDescription.Contains("Shirt"))
                                {
                                    intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    decShirtAmt += mySlipItem.ShirtAmount;
                                }
                                break;
                            case "A":
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                            case "P":
                                intPOPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decPOAmt += mySlipItem.POAmount;
                                break;
                            case "O":
                                intOTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decOTAmt += mySlipItem.OTAmount;
                                break;
                            case "AD":
                                intDCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decDCAmt += mySlipItem.DCAmount;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                            // Pieces go to both the laundry and the alteration tallies; the two
                            // amounts come from separate item fields.
                            case "AL":
                                intLDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                if (mySlipItem.ItemDescription.Contains("Shirt"))
                                {
                                    intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    decShirtAmt += mySlipItem.ShirtAmount;
                                }
                                decLDAmt += mySlipItem.LDAmount;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                            case "AP":
                                intPOPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decPOAmt += mySlipItem.POAmount;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                            case "AO":
                                intOTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decOTAmt += mySlipItem.OTAmount;
                                decALAmt += mySlipItem.ALAmount;
                                break;
                        }
                        #endregion

                        #region Options
                        // A null options list is skipped. An empty one runs no iterations and
                        // leaves alteration_Single empty, so in either case nothing follows the
                        // header.
                        if (mySlipItem.listSlipItemOptions != null)
                        {
                            int icount_alterations = 0;
                            string alteration_Single;
                            alteration_Single = "";

                            foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                            {
                                #region code
                                // The combined Description is what gets measured for wrapping and
                                // printed, and the change stays on the option object.
                                if (mySlipItemOption.Comment != "")
                                {
                                    mySlipItemOption.Description = mySlipItemOption.Description + mySlipItemOption.Comment;
                                }
                                string lastLine = "";
                                lastLine = alteration_Single.Split('\n').LastOrDefault();
                                int lastLine_lengh = lastLine.Length / 33;

                                // Example of the block test: a 40-character line is in block 1,
                                // and appending up to 25 more characters (at most 65) keeps it in
                                // block 1, so the option stays on that line.
                                int current_length = (lastLine + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;

                                if (icount_alterations == 0)
                                {
                                    alteration_Single = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;

                                    //2019-07-23 for futurePrice logic
                                    if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0, 1) == "A")
                                    {
                                        // A sole option has no later option to carry the price, so
                                        // the price is appended to it at once when the code starts
                                        // with "A".
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            alteration_Single = alteration_Single.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2; //2019-08-19
                                        }
                                        else
                                        {
                                            alteration_Single = alteration_Single.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else if (current_length > lastLine_lengh)
                                {
                                    //2019-07-23 for futurePrice logic
                                    if (iNew == 1 && mySlipItem.ItemCode.Contains('A'))
                                    {
                                        // The first wrap on an 'A' code closes the first line with
                                        // the price column. This outer isFuturePrice test does not
                                        // change the output, because both inner checks look at the
                                        // whole list.
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            //check if there's a later price on any of the option items. if yes, print the price approp. on the 1st option line
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                                alteration_Single = alteration_Single.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                // LATER on the first line also sets the invoice
                                                // status to 2.
                                                slip.InvoiceStatusCode = 2; //2019-08-19
                                            }
                                            else
                                            {
                                                alteration_Single = alteration_Single.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                        else
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                            alteration_Single = alteration_Single.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                            alteration_Single = alteration_Single.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A wrap with no price column just ends the current line.
                                        alteration_Single = alteration_Single + Environment.NewLine;
                                    }

                                    // The new line starts with the same five-space indent as the
                                    // first option.
                                    alteration_Single = alteration_Single + "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    iNew++;
                                }
                                else if (iNew == 1 && (mySlipItem.listSlipItemOptions.Count - 1) == icount_alterations)
                                {
                                    // The last option when nothing wrapped; a single option never
                                    // gets here because the first-option branch already handled
                                    // it.
                                    alteration_Single = alteration_Single + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;

                                    //2019-07-23 for futurePrice logic
                                    if (mySlipItem.ItemCode.Contains('A'))
                                    {
                                        if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                        {
                                            alteration_Single = alteration_Single.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2; //2019-08-19
                                        }
                                        else
                                        {
                                            alteration_Single = alteration_Single.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else
                                {
                                    // Options in the middle of a line that still has room.
                                    alteration_Single = alteration_Single + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                }
                                // Counts the options handled so far for the last-option test.
                                icount_alterations++;
                                #endregion
                            }

                            //Handle Starch Option
                            if (alteration_Single.Contains("Starch"))
                            {
                                // The split gives the header line and the empty text after its
                                // newline; the header width minus one is kept for padding the
                                // rebuilt line.
                                string[] splitline = s.Split('\n');
                                int lineLength = splitline[0].Length - 1;
                                splitline[0] = splitline[0].TrimEnd();
                                splitline[1] = splitline[1];

                                string[] arrOptions = alteration_Single.Split(',');

                                string starchOption = "";

                                // Only exactly two parts keep a remainder: the second part, with
                                // its leading space. With three or more parts, everything after
                                // the starch entry is dropped.
                                if (arrOptions.Length == 2)
                                {
                                    starchOption = arrOptions[0];
                                    alteration_Single = arrOptions[1];
                                }
                                else
                                {
                                    // One part means there was nothing besides the starch entry.
                                    starchOption = arrOptions[0];
                                    alteration_Single = "";
                                }

                                // The quantity digits are stripped and the indent trimmed so the
                                // first word can pick the abbreviation.
                                starchOption = Regex.Replace(starchOption, "[0-9]", "");
                                starchOption = starchOption.TrimStart();

                                // Unlisted first words leave the digit-free text unchanged.
                                switch (starchOption.Split(' ')[0])
                                {
                                    case "No":
                                        starchOption = "NO STARCH";
                                        break;
                                    case "Light":
                                        starchOption = "LGT STARCH";
                                        break;
                                    case "Medium":
                                        starchOption = "MED STARCH";
                                        break;
                                    case "Heavy":
                                        starchOption = "HVY STARCH";
                                        break;
                                    case "Extra":
                                        starchOption = "EXT HVY STARCH";
                                        break;
                                    default:
                                        break;
                                }

                                //Handle Box Option
                                if (alteration_Single.Contains("Box"))
                                {
                                    // Only the capitalised spelling "Box" is recognised here.
                                    starchOption += " - BOX";
                                    int iBoxcount = alteration_Single.IndexOf("Box");
                                    // Cuts from two characters before the word to just after it.
                                    // Example: remainder " 1 Box" has the word at 3, so
                                    // Substring(0, 1) + Substring(6) leaves " ". No line break is
                                    // stripped afterwards, and text after the word is kept.
                                    alteration_Single = alteration_Single.Substring(0, iBoxcount - 2) + alteration_Single.Substring(iBoxcount + 3);
                                }

                                // The header now carries the starch text padded back toward its
                                // old width; any remainder follows after four spaces.
                                s = splitline[0] + " / " + starchOption;
                                s = s.PadRight(lineLength);
                                s += splitline[1];
                                if (alteration_Single != "")
                                    s = s + "    " + alteration_Single;
                            }
                            else
                            {
                                // Without starch, the options text follows the header's newline.
                                s += alteration_Single;
                            }

                            // A closing newline is added only when options text remains.
                            if (alteration_Single != "")
                                s = s + "\n";
                        }
                        #endregion
                        returnBodyString += s;
                    }
                    #endregion
                }

                // These writes are reached only when the loop finishes without an exception.
                slip.DCPcs = intDCPcs;
                slip.LDPcs = intLDPcs;
                slip.ALPcs = intALPcs;
                slip.POPcs = intPOPcs;
                slip.OTPcs = intOTPcs;
                slip.ShirtPcs = intShirtPcs;

                slip.DCAmt = decDCAmt;
                slip.LDAmt = decLDAmt;
                slip.POAmt = decPOAmt;
                slip.ALAmt = decALAmt;
                slip.OTAmt = decOTAmt;
                slip.ShirtAmt = decShirtAmt;
            }
            catch (Exception ex)
            {
                // Uses the same log and message text as the other method, so the message alone
                // does not show which method failed.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }
            return returnBodyString;            
        }


        void readInvoiceInfoFromDB()
        {
        }
    }
}
