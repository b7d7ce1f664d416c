/*
 * Builds the text bodies of reprinted drop-off tickets from the items in slipItemsForReprint: a
 * full body with prices, a shirt-only body, and a body for items whose code contains "O". Each
 * method walks the items in order and writes one item line: group code, quantity, description and,
 * in the full body, the price. It then lays the item's options out beneath that line in blocks
 * wrapped at 33 characters, adding the alteration price or "A: LATER" in a right-hand column. Each
 * method also sums pieces and amounts per item code, but only the full and shirt bodies copy those
 * sums onto slip. All three reset Page_boBox first, and the full and shirt bodies set it again
 * when a starch option mentions a box. Errors are logged and shown in a message box, and the text
 * built so far is returned.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Data;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Text.RegularExpressions;
using System.Resources;
using System.Globalization;
using System.ComponentModel;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for History.xaml
    /// </summary>

    public partial class History : UserControl
    {
        #region PRIVATE METHODS




        /// <summary>
        /// Set invoice body string.
        /// </summary>
        /// <returns>
        /// Invoice
        /// </returns>
        /// 
        #region GetBodyString_2015_12_23

        private string getBodyString_2015_12_23()
        {
            // Invoice collects the finished item blocks one after another. It is returned even
            // when an exception stops the loop early, so a caller can receive a partial body.
            string Invoice = "";
            // These per-category piece counters and amount sums are filled by the ItemCode switch.
            // They are copied onto slip only after every item has been processed without error.
            int DCpcs = 0;
            int LDpcs = 0;
            int ALpcs = 0;
            int POpcs = 0;
            int OTpcs = 0;
            int ShirtPcs = 0;
            decimal DCAmount = 0;
            decimal LDAmount = 0;
            decimal POAmount = 0;
            decimal ALAmount = 0;
            decimal OTAmount = 0;
            decimal ShirtAmount = 0;
            // This is reset before the loop because the only assignment below sets it to true,
            // when an item with a starch option also has a box option. After the call it tells
            // whether any item in this body did.
            Page_boBox = false;
            try
            {
                // Items are processed in list order, and each completed item adds one block: its
                // item line plus any option lines.
                foreach (SlipItem slipItem in slipItemsForReprint)
                {
                    string line = "";
                    int optionLineNo = 1;
                    // The block starts with the text getCurrentGroupCode returns for the item's
                    // GroupID, followed directly by the quantity.
                    line = getCurrentGroupCode(slipItem.GroupID);
                    // PadLeft only widens: a quantity of 7 becomes " 7", while 100 stays three
                    // characters and pushes the rest of the line one place right.
                    line = line + slipItem.Quantity.ToString().PadLeft(2);
                    line = line + "  ";
                    // The description fills a 33-character column. A longer description is not cut
                    // and shifts the price column right by its excess.
                    line = line + slipItem.ItemDescription.PadRight(33);
                    // The price is formatted with InvariantCulture so the decimal separator is
                    // always a dot, then right-aligned in ten characters: 12.5 becomes "
                    // $12.50". This '$' is also where the starch branch below splits the line to
                    // reinsert the price.
                    line = line + ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    // The item line ends here, so option text appended later starts on its own
                    // line.
                    line = line + "\n";

                    // ItemCode must match exactly: an item with any other code is still printed
                    // but adds nothing to the totals. Pieces are UnitPieces times Quantity, so 3
                    // of a 2-piece item count as 6. Each category takes its amount from the item's
                    // matching amount field, not from the printed subtotal.
                    switch (slipItem.ItemCode)
                    {
                        case "D":
                            DCpcs = DCpcs + (slipItem.UnitPieces * slipItem.Quantity); DCAmount = DCAmount + slipItem.DCAmount;
                            break;
                        case "L":
                            LDpcs = LDpcs + (slipItem.UnitPieces * slipItem.Quantity); LDAmount = LDAmount + slipItem.LDAmount;
                            // Page_intLaundryPcs and Page_intShirtPcs are class fields that this
                            // method only adds to and never resets. Their totals therefore build
                            // on whatever value they hold when it is called.
                            Page_intLaundryPcs = Page_intLaundryPcs + (slipItem.UnitPieces * slipItem.Quantity);
                            // The match is case-sensitive, so a description containing "SHIRT" but
                            // not "Shirt" is not counted as a shirt here, unlike in the shirt body
                            // below.
                            if (slipItem.ItemDescription.Contains("Shirt"))
                            {
                                ShirtPcs = ShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                                ShirtAmount = ShirtAmount + slipItem.ShirtAmount;
                                Page_intShirtPcs = Page_intShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                            }
                            break;
                        case "A":
                            ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity); ALAmount = ALAmount + slipItem.ALAmount;
                            break;
                        case "P":
                            POpcs = POpcs + (slipItem.UnitPieces * slipItem.Quantity); POAmount = POAmount + slipItem.POAmount;
                            break;
                        case "O":
                            OTpcs = OTpcs + (slipItem.UnitPieces * slipItem.Quantity); OTAmount = OTAmount + slipItem.OTAmount;
                            break;

                        case "AD":      // Dry Cleaning - Alteration
                            // Combined alteration codes count the same pieces under two
                            // categories, here DC and AL. The category piece totals can therefore
                            // add up to more than the number of pieces on the slip.
                            DCpcs = DCpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                            DCAmount = DCAmount + slipItem.DCAmount; ALAmount = ALAmount + slipItem.ALAmount;
                            break;
                        case "AL":       // Laundry - Alteration
                            // The laundry alteration code counts under LD and AL, adds to
                            // Page_intLaundryPcs, and applies the same case-sensitive shirt check
                            // as plain "L".
                            LDpcs = LDpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                            Page_intLaundryPcs = Page_intLaundryPcs + (slipItem.UnitPieces * slipItem.Quantity);
                            if (slipItem.ItemDescription.Contains("Shirt"))
                            {
                                ShirtPcs = ShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                                ShirtAmount = ShirtAmount + slipItem.ShirtAmount;
                                Page_intShirtPcs = Page_intShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                            }
                            LDAmount = LDAmount + slipItem.LDAmount; ALAmount = ALAmount + slipItem.ALAmount;
                            break;
                        case "AP":       // Alteration - Press
                            POpcs = POpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                            POAmount = POAmount + slipItem.POAmount; ALAmount = ALAmount + slipItem.ALAmount;
                            break;
                        case "AO":       // Alteration - Other
                            OTpcs = OTpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                            OTAmount = OTAmount + slipItem.OTAmount; ALAmount = ALAmount + slipItem.ALAmount;
                            break;
                    }

                    // With a null option list the item line is printed alone, with no option text
                    // and no starch handling.
                    if (slipItem.listSlipItemOptions != null)
                    {
                        // count is the position of the current option. itemOption grows across all
                        // options, with Environment.NewLine between wrapped lines and ", " between
                        // options on the same line.
                        int count = 0;
                        string itemOption = "";
                        foreach (SlipItemOption mySlipItemOption in slipItem.listSlipItemOptions)
                        {
                            // The comment is appended to the Description property of the option
                            // object itself, so the change stays on the option after this method
                            // returns.
                            if (mySlipItemOption.Comment != "")
                            {
                                mySlipItemOption.Description = mySlipItemOption.Description + mySlipItemOption.Comment;
                            }
                            // Only the text after the last '\n' is measured, so the width check
                            // applies to the line currently being filled. On the first option this
                            // is the empty string.
                            string lastOnItemOption = itemOption.Split('\n').LastOrDefault();
                            // lastIndex and calIndex number the 33-character blocks the current
                            // line reaches before and after adding this option. calIndex counts ",
                            // ", the quantity and the description, with no space between the last
                            // two. Example: a 30-character line has lastIndex 0, and adding ", " +
                            // "1" + "Light Starch" gives 45 characters and calIndex 1, so the
                            // option starts a new line. A line already 40 long has lastIndex 1 and
                            // wraps only once it would reach 66.
                            int lastIndex = (lastOnItemOption.Length) / 33;
                            int calIndex = (lastOnItemOption + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;
                            // The first option always opens the text with a five-character indent,
                            // whatever its length.
                            if (count == 0)
                            {
                                itemOption = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                // An item with exactly one option and an ItemCode starting with
                                // "A" never reaches the later price branches, so its alteration
                                // price is added on this first line.
                                if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
                                {
                                    if (mySlipItemOption.isFuturePrice)
                                    {
                                        // The option text is padded to 38 characters and the label
                                        // right-aligned in the next ten, which puts it in columns
                                        // 38 to 47. Text already longer than 38 characters is not
                                        // cut and pushes the label right.
                                        itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                        // Status code 2 is written to slip whenever "A: LATER" is
                                        // printed. Nothing in these methods sets it back, so one
                                        // future-priced item marks the whole slip.
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        // A SubtotalAL of 15 gives "A: $15.00", nine characters,
                                        // padded left to ten.
                                        itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else if (calIndex > lastIndex)
                            {
                                // optionLineNo stays 1 until the first wrap happens. The alteration price
                                // is attached only to the first option line, just before the first
                                // wrap, and is never repeated on later lines.
                                if (optionLineNo == 1 && slipItem.ItemCode.Contains("A"))
                                {
                                    // If any option in the list is future-priced, the first line
                                    // shows "A: LATER" for the whole alteration instead of an
                                    // amount, whichever option triggered the wrap.
                                    if (mySlipItemOption.isFuturePrice)
                                    {
                                        if (slipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                        {
                                            itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else if (slipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                    {
                                        // The label ends with Environment.NewLine, so the wrapped
                                        // option appended next starts on the following line.
                                        itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10) + Environment.NewLine;
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                    }

                                }
                                else
                                {
                                    // Later wraps, or items whose code has no "A", just break the
                                    // line before the next option.
                                    itemOption = itemOption + Environment.NewLine;
                                }
                                // Every wrapped line restarts with the same five-character indent
                                // as the first option line.
                                itemOption = itemOption + "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                // Once optionLineNo passes 1, both price branches that require it
                                // are closed for the item's remaining options.
                                optionLineNo++;
                            }
                            else if (optionLineNo == 1 && (slipItem.listSlipItemOptions.Count - 1) == count)
                            {
                                // This is reached for the last option only when no wrap has
                                // happened, so a multi-option alteration whose options all fit on
                                // one line still gets its price at the end of that line. Together
                                // with the wrap branch, a multi-option item whose code contains
                                // "A" gets its price exactly once.
                                itemOption = itemOption + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                if (slipItem.ItemCode.Contains("A"))
                                {
                                    if (slipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                    {
                                        itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else
                            {
                                // Middle options that fit stay on the current line, separated by
                                // ", ".
                                itemOption = itemOption + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                            }
                            count++;
                        }
                        // The search is case-sensitive. Only option text containing "Starch" moves
                        // the starch setting up onto the item line as a short label and removes it
                        // from the option text.
                        if (itemOption.Contains("Starch"))
                        {
                            // Splitting on '$' separates the item text and its padding from the
                            // amount and trailing newline. Internal keeps the untrimmed width of
                            // the first part, so the rebuilt line can be padded back to it and the
                            // price stays in the same column.
                            string[] strLines = line.Split('$');
                            int Internal = strLines[0].Length;
                            // Trailing padding is removed so " / " follows the description
                            // directly.
                            strLines[0] = strLines[0].TrimEnd();
                            strLines[1] = strLines[1];
                            string[] items = itemOption.Split(',');

                            string starch = "";
                            // Only the first "Starch" in the option text is handled.
                            int starchTarget = itemOption.IndexOf("Starch");
                            int innerIndex = 0;
                            int spacesFound = 0;
                            // Scans back from two characters before "Starch" over at most 10
                            // characters, stopping at the second space found. This captures "<qty>
                            // <level> Starch". For example, in "     1 Light Starch" the scan
                            // finds the space before "Light", then the space before "1". If fewer
                            // than two spaces are found, innerIndex holds the last one found, or 0
                            // if none. If "Starch" sits near the start of the text, the scan can
                            // reach a negative index and throw. A two-word level ("Ext Heavy",
                            // "Extra Heavy") takes a third space and five more characters.
                            int starchSpaces = Regex.IsMatch(itemOption.Substring(0, starchTarget).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                            // Worked case with three spaces: in "     1 Ext Heavy Starch",
                            // "Starch" starts at 17. The scan runs from 15 down to 1 and finds
                            // spaces at 10, 6 and 4, stopping at 4. The captured span is " 1 Ext
                            // Heavy Starch", which later prints as "EXT HVY STARCH".
                            for (int a = (starchTarget - 2); a > (starchTarget - 2 - 5 * starchSpaces); a--)
                            {
                                if (itemOption[a] == ' ')
                                {
                                    innerIndex = a;
                                    spacesFound++;
                                    if (spacesFound == starchSpaces)
                                    {
                                        break;
                                    }
                                }
                            }
                            // The captured span runs from the space found by the scan to the end
                            // of "Starch", six characters. In "     1 Light Starch", "Starch"
                            // starts at 13 and the scan stops at 4, so the span is " 1 Light
                            // Starch", 15 characters.
                            starch = itemOption.Substring(innerIndex, (starchTarget - innerIndex) + 6);

                            // The same span is cut out of the option text, which is then trimmed
                            // and right-aligned to 44 characters. When starch was the only option,
                            // nothing but padding remains and nothing is printed below the item
                            // line.
                            itemOption = itemOption.Substring(0, innerIndex) + itemOption.Substring(starchTarget + 6);
                            itemOption = itemOption.TrimStart();
                            itemOption = itemOption.TrimEnd();
                            itemOption = itemOption.PadLeft(44);

                            // Digits are removed so the quantity does not lead the label: " 1
                            // Light Starch" becomes "Light Starch" after the left trim.
                            starch = Regex.Replace(starch, @"[0-9]", "");
                            starch = starch.TrimStart();
                            // The first word picks the printed label, so "Light Starch" prints as
                            // "LGT STARCH". A first word not listed leaves the digit-free,
                            // left-trimmed text as the label.
                            switch (starch.Split(' ')[0])
                            {
                                case "No":
                                    starch = "NO STARCH"; break;
                                case "Light":
                                    starch = "LGT STARCH"; break;
                                case "Medium":
                                    starch = "MED STARCH"; break;
                                case "Heavy":
                                    starch = "HVY STARCH"; break;
                                case "Extra":
                                case "Ext":
                                    starch = "EXT HVY STARCH"; break;
                            }
                            // A box option is checked for in two spellings. Finding one marks the
                            // page and adds " - BOX" to the label.
                            if (itemOption.Contains("Box") || itemOption.Contains("BOX"))
                            {
                                Page_boBox = true;
                                starch = starch + " - BOX";
                                int boxTarget = 0;
                                if (itemOption.Contains("Box"))
                                {
                                    boxTarget = itemOption.IndexOf("Box");
                                }
                                else if (itemOption.Contains("BOX"))
                                {
                                    boxTarget = itemOption.IndexOf("BOX");
                                }

                                // This cuts out "Box" together with the two characters before it,
                                // which in "1 Box" are the quantity and its space.
                                if (boxTarget > 2)
                                {
                                    itemOption = itemOption.Substring(0, boxTarget - 2) + itemOption.Substring(boxTarget + 3);
                                }
                                else if (itemOption.Length >= 4 && boxTarget == 1)
                                {
                                    // When "Box" sits at position 1, the first four characters are
                                    // dropped instead.
                                    itemOption = itemOption.Substring(4);
                                }

                                // After the cut, a line break within the first three characters is
                                // removed along with anything before it, so the remaining options
                                // do not begin with an empty line.
                                if (itemOption.Length > 0 && itemOption.Substring(0, 1) == "\n")
                                {
                                    itemOption = itemOption.Substring(1);
                                }
                                else if (itemOption.Length > 1 && itemOption.Substring(1, 1) == "\n")
                                {
                                    itemOption = itemOption.Substring(2);
                                }
                                else if (itemOption.Length > 2 && itemOption.Substring(2, 1) == "\n")
                                {
                                    itemOption = itemOption.Substring(3);
                                }
                                // The remainder is left with a single leading space.
                                itemOption = " " + itemOption.TrimStart();
                            }
                            // The item line is rebuilt as trimmed text, " / ", the label, padding
                            // back to Internal, then the '$' and the amount with its newline. A
                            // label that takes the text past Internal moves the price right, since
                            // PadRight never shortens.
                            line = strLines[0] + " / " + starch;
                            line = line.PadRight(Internal);
                            line = line + "$" + strLines[1];
                            itemOption = itemOption.TrimEnd();
                            // Remaining option text is printed after the item line's newline, with
                            // a further four-space indent.
                            if (itemOption != "")
                            {
                                line = line + "    " + itemOption;
                            }
                        }
                        else
                        {
                            // Without starch, the option text goes directly below the item line
                            // unchanged.
                            line = line + itemOption;
                        }
                        // A closing newline is added only when the option text holds something
                        // besides trailing whitespace.
                        itemOption = itemOption.TrimEnd();
                        if (itemOption != "")
                        {
                            line = line + "\n";
                        }
                    }
                    Invoice = Invoice + line;
                }

                // The totals reach slip only after the loop finishes. An exception skips these
                // assignments and leaves slip with its earlier values.
                slip.DCPcs = DCpcs;
                slip.LDPcs = LDpcs;
                slip.ALPcs = ALpcs;
                slip.POPcs = POpcs;
                slip.OTPcs = OTpcs;
                slip.ShirtPcs = ShirtPcs;
                slip.DCAmt = DCAmount;
                slip.LDAmt = LDAmount;
                slip.POAmt = POAmount;
                slip.ALAmt = ALAmount;
                slip.OTAmt = OTAmount;
                slip.ShirtAmt = ShirtAmount;

            }
            catch (Exception exp)
            {
                // The error is written to the log and shown to the user rather than rethrown, so
                // the caller always receives a string.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + exp.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + exp.Message.ToString());
            }

            // After an exception this holds the blocks of the items finished before the failure.
            return Invoice;
        }
        #endregion GetBodyString_2015_12_23

        #region Job Shirt Receipt_2016_03_26
        /// <summary>
        /// Builds a body with only the shirt items, using the full body's layout but without the
        /// item price. In the starch case, alteration amounts are also blanked from the option
        /// text. It sums and stores totals for the filtered items only, and it leaves
        /// Page_intLaundryPcs and Page_intShirtPcs untouched.
        /// </summary>
        private string getShirtBodyString_2015_12_23()
        {
            string Invoice = "";
            int DCpcs = 0;
            int LDpcs = 0;
            int ALpcs = 0;
            int POpcs = 0;
            int OTpcs = 0;
            int ShirtPcs = 0;
            decimal DCAmount = 0;
            decimal LDAmount = 0;
            decimal POAmount = 0;
            decimal ALAmount = 0;
            decimal OTAmount = 0;
            decimal ShirtAmount = 0;
            Page_boBox = false;
            try
            {
                foreach (SlipItem slipItem in slipItemsForReprint)
                {
                    // Items pass only when ItemCode contains "L" and the description contains
                    // "Shirt" or "SHIRT". Each check is case-sensitive.
                    if (slipItem.ItemCode.Contains("L"))
                    {
                        if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT") || slipItem.ItemDescription.Contains("Shirts") || slipItem.ItemDescription.Contains("Shirts"))
                        {
                            string line = "";
                            int optionLineNo = 1;
                            line = getCurrentGroupCode(slipItem.GroupID);
                            line = line + slipItem.Quantity.ToString().PadLeft(2);
                            line = line + "  ";
                            line = line + slipItem.ItemDescription.PadRight(33);
                            // Eleven spaces stand where the full body prints the price. Because
                            // the line carries no '$', the starch branch here splits on '\n'
                            // instead.
                            line = line + ("           ") + "\n";

                            // Only items that passed the filter reach this switch, so the totals
                            // stored on slip cover shirt items alone.
                            switch (slipItem.ItemCode)
                            {
                                case "D":
                                    DCpcs = DCpcs + (slipItem.UnitPieces * slipItem.Quantity); DCAmount = DCAmount + slipItem.DCAmount;
                                    break;
                                case "L":
                                    LDpcs = LDpcs + (slipItem.UnitPieces * slipItem.Quantity); LDAmount = LDAmount + slipItem.LDAmount;
                                    if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT"))
                                    {
                                        ShirtPcs = ShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                                        ShirtAmount = ShirtAmount + slipItem.ShirtAmount;
                                    }
                                    break;
                                case "A":
                                    ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity); ALAmount = ALAmount + slipItem.ALAmount;
                                    break;
                                case "P":
                                    POpcs = POpcs + (slipItem.UnitPieces * slipItem.Quantity); POAmount = POAmount + slipItem.POAmount;
                                    break;
                                case "O":
                                    OTpcs = OTpcs + (slipItem.UnitPieces * slipItem.Quantity); OTAmount = OTAmount + slipItem.OTAmount;
                                    break;
                                case "AD":      // Dry Cleaning - Alteration
                                    DCpcs = DCpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                                    DCAmount = DCAmount + slipItem.DCAmount; ALAmount = ALAmount + slipItem.ALAmount;
                                    break;
                                case "AL":       // Laundry - Alteration
                                    LDpcs = LDpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                                    if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT"))
                                    {
                                        ShirtPcs = ShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                                        ShirtAmount = ShirtAmount + slipItem.ShirtAmount;
                                    }
                                    LDAmount = LDAmount + slipItem.LDAmount; ALAmount = ALAmount + slipItem.ALAmount;
                                    break;
                                case "AP":       // Alteration - Press
                                    POpcs = POpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                                    POAmount = POAmount + slipItem.POAmount; ALAmount = ALAmount + slipItem.ALAmount;
                                    break;
                                case "AO":       // Alteration - Other
                                    OTpcs = OTpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                                    OTAmount = OTAmount + slipItem.OTAmount; ALAmount = ALAmount + slipItem.ALAmount;
                                    break;
                            }

                            // Options are wrapped at 33-character blocks and priced exactly as in
                            // the full body, including status code 2 for future prices.
                            if (slipItem.listSlipItemOptions != null)
                            {
                                int count = 0;
                                string itemOption = "";
                                foreach (SlipItemOption mySlipItemOption in slipItem.listSlipItemOptions)
                                {
                                    if (mySlipItemOption.Comment != "")
                                    {
                                        mySlipItemOption.Description = mySlipItemOption.Description + mySlipItemOption.Comment;
                                    }
                                    string lastOnItemOption = itemOption.Split('\n').LastOrDefault();
                                    int lastIndex = (lastOnItemOption.Length) / 33;
                                    int calIndex = (lastOnItemOption + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;
                                    if (count == 0)
                                    {
                                        itemOption = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
                                        {
                                            if (mySlipItemOption.isFuturePrice)
                                            {
                                                itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else if (calIndex > lastIndex)
                                    {
                                        if (optionLineNo == 1 && slipItem.ItemCode.Contains("A"))
                                        {
                                            if (mySlipItemOption.isFuturePrice)
                                            {
                                                if (slipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                                {
                                                    itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                                }
                                            }
                                            else if (slipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                            {
                                                itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }

                                        }
                                        else
                                        {
                                            itemOption = itemOption + Environment.NewLine;
                                        }
                                        itemOption = itemOption + "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        optionLineNo++;
                                    }
                                    else if (optionLineNo == 1 && (slipItem.listSlipItemOptions.Count - 1) == count)
                                    {
                                        itemOption = itemOption + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        if (slipItem.ItemCode.Contains("A"))
                                        {
                                            if (slipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                            {
                                                itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemOption = itemOption + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    }
                                    count++;
                                }
                                if (itemOption.Contains("Starch"))
                                {
                                    // strLines[0] is the item line without its newline, and
                                    // strLines[1] is the empty text after it. Internal is one less
                                    // than the item line's length.
                                    string[] strLines = line.Split('\n');
                                    int Internal = strLines[0].Length - 1;
                                    strLines[0] = strLines[0].TrimEnd();
                                    strLines[1] = strLines[1];
                                    string[] items = itemOption.Split(',');

                                    string starch = "";
                                    int starchTarget = itemOption.IndexOf("Starch");
                                    int innerIndex = 0;
                                    int spacesFound = 0;
                                    int starchSpaces = Regex.IsMatch(itemOption.Substring(0, starchTarget).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                                    for (int a = (starchTarget - 2); a > (starchTarget - 2 - 5 * starchSpaces); a--)
                                    {
                                        if (itemOption[a] == ' ')
                                        {
                                            innerIndex = a;
                                            spacesFound++;
                                            if (spacesFound == starchSpaces)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    starch = itemOption.Substring(innerIndex, (starchTarget - innerIndex) + 6);

                                    itemOption = itemOption.Substring(0, innerIndex) + itemOption.Substring(starchTarget + 6);
                                    itemOption = itemOption.TrimStart();
                                    itemOption = itemOption.TrimEnd();
                                    itemOption = itemOption.PadLeft(44);

                                    starch = Regex.Replace(starch, @"[0-9]", "");
                                    starch = starch.TrimStart();
                                    switch (starch.Split(' ')[0])
                                    {
                                        case "No":
                                            starch = "NO STARCH"; break;
                                        case "Light":
                                            starch = "LGT STARCH"; break;
                                        case "Medium":
                                            starch = "MED STARCH"; break;
                                        case "Heavy":
                                            starch = "HVY STARCH"; break;
                                        case "Extra":
                                        case "Ext":
                                            starch = "EXT HVY STARCH"; break;
                                    }
                                    if (itemOption.Contains("Box") || itemOption.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        starch = starch + " - BOX";
                                        int boxTarget = 0;
                                        if (itemOption.Contains("Box"))
                                        {
                                            boxTarget = itemOption.IndexOf("Box");
                                        }
                                        else if (itemOption.Contains("BOX"))
                                        {
                                            boxTarget = itemOption.IndexOf("BOX");
                                        }

                                        if (boxTarget > 2)
                                        {
                                            itemOption = itemOption.Substring(0, boxTarget - 2) + itemOption.Substring(boxTarget + 3);
                                        }
                                        else if (itemOption.Length >= 4 && boxTarget == 1)
                                        {
                                            itemOption = itemOption.Substring(4);
                                        }

                                        if (itemOption.Length > 0 && itemOption.Substring(0, 1) == "\n")
                                        {
                                            itemOption = itemOption.Substring(1);
                                        }
                                        else if (itemOption.Length > 1 && itemOption.Substring(1, 1) == "\n")
                                        {
                                            itemOption = itemOption.Substring(2);
                                        }
                                        else if (itemOption.Length > 2 && itemOption.Substring(2, 1) == "\n")
                                        {
                                            itemOption = itemOption.Substring(3);
                                        }
                                        itemOption = " " + itemOption.TrimStart();
                                    }
                                    line = strLines[0] + " / " + starch;
                                    // With a 50-character item line, Internal is 49 and the starch
                                    // line is padded to 48 before its newline.
                                    line = line.PadRight(Internal - 1);
                                    line = line + "\n";
                                    itemOption = itemOption.TrimEnd();
                                    if (itemOption != "")
                                    {
                                        // This blanks the alteration amount from the remaining
                                        // option text when "A:" is found past position 15. A '.'
                                        // six characters after "A:" marks a two-digit amount such
                                        // as "A: $15.00", whose nine characters become spaces. A
                                        // '.' seven after marks a three-digit amount, whose ten
                                        // characters become spaces. "A: LATER" and one-digit
                                        // amounts stay as printed.
                                        int startIndex = itemOption.IndexOf("A:");
                                        if (startIndex > 15)
                                        {
                                            if (itemOption.Substring(startIndex + 6, 1) == ".")
                                            {
                                                itemOption = itemOption.Substring(0, startIndex) + "         " + itemOption.Substring(startIndex + 9);
                                            }
                                            if (itemOption.Substring(startIndex + 7, 1) == ".")
                                            {
                                                itemOption = itemOption.Substring(0, startIndex) + "          " + itemOption.Substring(startIndex + 10);
                                            }
                                        }
                                        // The remaining options follow the item line with a
                                        // four-space indent.
                                        line = line + "    " + itemOption;
                                    }
                                }
                                else
                                {
                                    line = line + itemOption;
                                }
                                itemOption = itemOption.TrimEnd();
                                if (itemOption != "")
                                {
                                    line = line + "\n";
                                }
                            }
                            // Items that fail the filter add nothing to the text or the totals.
                            Invoice = Invoice + line;
                        }
                    }

                }

                // As in the full body, these assignments run only when the loop completes, so an
                // exception leaves slip unchanged.
                slip.DCPcs = DCpcs;
                slip.LDPcs = LDpcs;
                slip.ALPcs = ALpcs;
                slip.POPcs = POpcs;
                slip.OTPcs = OTpcs;
                slip.ShirtPcs = ShirtPcs;
                slip.DCAmt = DCAmount;
                slip.LDAmt = LDAmount;
                slip.POAmt = POAmount;
                slip.ALAmt = ALAmount;
                slip.OTAmt = OTAmount;
                slip.ShirtAmt = ShirtAmount;
            }
            catch (Exception exp)
            {
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + exp.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + exp.Message.ToString());
            }

            return Invoice;
        }

        #endregion Job Shirt Receipt_2016_03_26


        #region Job HouseHold Receipt_2016_03_26
        /// <summary>
        /// Builds a body with only the items whose ItemCode contains "O": item lines without a
        /// price and the same wrapped option layout, with no starch or box handling. Its piece and
        /// amount sums stay local and are not written to slip. The only page field it touches is
        /// Page_boBox, which it resets.
        /// </summary>
        private string getHouseHoldBodyString()
        {
            string Invoice = "";
            int DCpcs = 0;
            int LDpcs = 0;
            int ALpcs = 0;
            int POpcs = 0;
            int OTpcs = 0;
            int ShirtPcs = 0;
            decimal DCAmount = 0;
            decimal LDAmount = 0;
            decimal POAmount = 0;
            decimal ALAmount = 0;
            decimal OTAmount = 0;
            decimal ShirtAmount = 0;
            Page_boBox = false;
            try
            {
                foreach (SlipItem slipItem in slipItemsForReprint)
                {
                    // Only codes containing "O" pass, which among the switch's codes are "O" and
                    // "AO".
                    if (slipItem.ItemCode.Contains("O"))
                    {
                        string line = "";
                        int optionLineNo = 1;
                        line = getCurrentGroupCode(slipItem.GroupID);
                        line = line + slipItem.Quantity.ToString().PadLeft(2);
                        line = line + "  ";
                        line = line + slipItem.ItemDescription.PadRight(33);
                        // Nine spaces stand where the full body prints the price, ahead of the
                        // newline.
                        line = line + ("         ") + "\n";

                        switch (slipItem.ItemCode)
                        {
                            case "D":
                                DCpcs = DCpcs + (slipItem.UnitPieces * slipItem.Quantity); DCAmount = DCAmount + slipItem.DCAmount;
                                break;
                            case "L":
                                LDpcs = LDpcs + (slipItem.UnitPieces * slipItem.Quantity); LDAmount = LDAmount + slipItem.LDAmount;
                                if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT"))
                                {
                                    ShirtPcs = ShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                                    ShirtAmount = ShirtAmount + slipItem.ShirtAmount;
                                }
                                break;
                            case "A":
                                ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity); ALAmount = ALAmount + slipItem.ALAmount;
                                break;
                            case "P":
                                POpcs = POpcs + (slipItem.UnitPieces * slipItem.Quantity); POAmount = POAmount + slipItem.POAmount;
                                break;
                            case "O":
                                OTpcs = OTpcs + (slipItem.UnitPieces * slipItem.Quantity); OTAmount = OTAmount + slipItem.OTAmount;
                                break;
                            case "AD":      // Dry Cleaning - Alteration
                                DCpcs = DCpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                                DCAmount = DCAmount + slipItem.DCAmount; ALAmount = ALAmount + slipItem.ALAmount;
                                break;
                            case "AL":       // Laundry - Alteration
                                LDpcs = LDpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                                if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT"))
                                {
                                    ShirtPcs = ShirtPcs + (slipItem.UnitPieces * slipItem.Quantity);
                                    ShirtAmount = ShirtAmount + slipItem.ShirtAmount;
                                }
                                LDAmount = LDAmount + slipItem.LDAmount; ALAmount = ALAmount + slipItem.ALAmount;
                                break;
                            case "AP":       // Alteration - Press
                                POpcs = POpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                                POAmount = POAmount + slipItem.POAmount; ALAmount = ALAmount + slipItem.ALAmount;
                                break;
                            case "AO":       // Alteration - Other
                                OTpcs = OTpcs + (slipItem.UnitPieces * slipItem.Quantity); ALpcs = ALpcs + (slipItem.UnitPieces * slipItem.Quantity);
                                OTAmount = OTAmount + slipItem.OTAmount; ALAmount = ALAmount + slipItem.ALAmount;
                                break;
                        }

                        // The option text is built below the item line. A future-priced
                        // alteration also sets the invoice status code to 2.
                        if (slipItem.listSlipItemOptions != null)
                        {
                            int count = 0;
                            string itemOption = "";
                            foreach (SlipItemOption mySlipItemOption in slipItem.listSlipItemOptions)
                            {
                                // A null or empty Comment is never appended. A Comment the
                                // Description already ends with is also skipped, so the option
                                // object does not gain a second copy when the same options are
                                // laid out again.
                                if (mySlipItemOption.Comment != "" && !mySlipItemOption.Description.EndsWith(mySlipItemOption.Comment ?? "", StringComparison.Ordinal))
                                {
                                    mySlipItemOption.Description = mySlipItemOption.Description + mySlipItemOption.Comment;
                                }
                                // The wrap measurement and price placement that follow behave as
                                // in the full body.
                                string lastOnItemOption = itemOption.Split('\n').LastOrDefault();
                                int lastIndex = (lastOnItemOption.Length) / 33;
                                int calIndex = (lastOnItemOption + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;
                                if (count == 0)
                                {
                                    itemOption = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
                                    {
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else if (calIndex > lastIndex)
                                {
                                    if (optionLineNo == 1 && slipItem.ItemCode.Contains("A"))
                                    {
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            if (slipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                            {
                                                itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                        else if (slipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                        {
                                            itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10) + Environment.NewLine;
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                        }

                                    }
                                    else
                                    {
                                        itemOption = itemOption + Environment.NewLine;
                                    }
                                    itemOption = itemOption + "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    optionLineNo++;
                                }
                                else if (optionLineNo == 1 && (slipItem.listSlipItemOptions.Count - 1) == count)
                                {
                                    itemOption = itemOption + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    if (slipItem.ItemCode.Contains("A"))
                                    {
                                        if (slipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                        {
                                            itemOption = itemOption.PadRight(38) + ("A: LATER").PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            itemOption = itemOption.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else
                                {
                                    itemOption = itemOption + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                }
                                count++;
                            }
                            // The options and a closing newline are added only when some option
                            // text was built. Unlike the full body, trailing spaces are not
                            // trimmed first.
                            if (itemOption != "")
                            {
                                line += itemOption + "\n";
                            }
                        }
                        // The item line, with its option lines, is appended to the ticket.
                        Invoice = Invoice + line;

                    }
                }
            }
            catch (Exception exp)
            {
                // Errors are logged and shown rather than thrown. Since this method stores no
                // totals, a failure only shortens the returned text.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + exp.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + exp.Message.ToString());
            }

            // After an exception this holds the blocks completed before it.
            return Invoice;
        }

        #endregion Job HouseHold Receipt_2016_03_26

        #endregion PRIVATE METHODS
    }
}
