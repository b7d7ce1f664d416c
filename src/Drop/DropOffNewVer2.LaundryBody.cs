/*
 * Builds the fixed-width laundry text for a drop-off slip, returning one string per call. Three
 * builders walk the shared slipItems list and keep items whose code contains "L", filtered by a
 * shirt description, by a box marker, or not filtered at all. Each writes a header line from
 * getCurrentGroupCode, the quantity and the description, followed by the item's options. The first
 * two builders fold a starch option into the header, place alteration prices at column 48, may set
 * slip.InvoiceStatusCode to 2, and append comments to option descriptions in place. The third
 * builder shortens terms through convertStarchTerms. Each builder clears Page_boBox first, and on
 * any exception it logs, shows a message and returns the text built so far.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Builds the ticket body for laundry items whose description mentions shirts. Each one
        /// gets a header line: group code, quantity right-aligned in 2 columns, description padded
        /// to 33, and a trailing newline. Its options follow, with starch and box folded into the
        /// header. The piece and amount totals built in the switch are never returned; only the
        /// text and Page_boBox leave this method.
        /// </summary>
        private string getShirtBodyString_OLD()
        {
            // Collects the finished text of every matching item, one item after another, in
            // slipItems order.
            string myShirtBody = "";
            // Piece counters per service, filled in the switch below. Each one adds UnitPieces
            // times Quantity for the item.
            int myNumOfDry = 0;
            int myNumOfLaundry = 0;
            int myNumOfPremium = 0;
            int myNumOfAlter = 0;
            int myNumOfOther = 0;
            int myNumOfShirt = 0;

            // Amount totals that match the counters. Each adds the item's own amount for that
            // service, such as DCAmount or LDAmount, and does not multiply it by Quantity.
            decimal myDryAmt = 0;
            decimal myLDAmt = 0;
            decimal myPrAmt = 0;
            decimal myAlAmt = 0;
            decimal myOtAmt = 0;
            decimal myShirtAmt = 0;

            // Reset before each build so a box seen on an earlier ticket does not carry over. Any
            // box found below sets it back to true.
            Page_boBox = false;

            // One try covers the whole loop, so an exception on any item also stops every later
            // item; the catch at the end handles it.
            try
            {
                // slipItems is a field read by all three builders. Items are taken in list order
                // and their text appears in that order.
                foreach (SlipItem mySlipItem in slipItems)
                {
                    // Ordinal, case-sensitive test, so every code containing "L" passes, including
                    // "AL".
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        // This test is case-sensitive, so "Shirt" or "SHIRT" must appear. A
                        // description with only lower-case "shirt" is skipped here, even though
                        // the upper-cased checks inside the switch would accept it.
                        if ((mySlipItem.ItemDescription.Contains("Shirt") || mySlipItem.ItemDescription.Contains("SHIRT") ||
                            mySlipItem.ItemDescription.Contains("Shirts") || mySlipItem.ItemDescription.Contains("Shirts")))
                        {
                            // Per-item text. It starts as the header line and later gets the
                            // option lines, or a rewritten header, appended.
                            string myShirtSlipItem = "";
                            // Counts the option lines for this item. It starts at 1 and rises each
                            // time an option wraps, so the value 1 means the first option line is
                            // still open.
                            int lineNumber_internal = 1;
                            // If getCurrentGroupCode returns n characters, the header is n + 45
                            // characters before its "\n" (2 for the quantity, 2 spaces, 33 for the
                            // description, 8 spaces). A quantity over 99 or a description over 33
                            // characters is not cut, so the columns shift.
                            myShirtSlipItem = getCurrentGroupCode(mySlipItem.GroupID);
                            myShirtSlipItem = myShirtSlipItem + mySlipItem.Quantity.ToString().PadLeft(2);
                            myShirtSlipItem = myShirtSlipItem + "  ";
                            myShirtSlipItem = myShirtSlipItem + mySlipItem.ItemDescription.PadRight(33);
                            myShirtSlipItem = myShirtSlipItem + "        " + "\n";

                            // Matches the exact code rather than testing Contains, so a code such
                            // as "LA" falls to default and adds to no total.
                            switch (mySlipItem.ItemCode)
                            {
                                case "D":
                                    // Pieces are UnitPieces times Quantity. For example, 2 pieces
                                    // per unit at quantity 3 adds 6.
                                    myNumOfDry = myNumOfDry + (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    myDryAmt = myDryAmt + mySlipItem.DCAmount;

                                    break;
                                // Plain laundry adds pieces and LDAmount. It also counts shirt
                                // pieces and ShirtAmount when the description contains SHIRT in
                                // any case.
                                case "L":
                                    myNumOfLaundry = myNumOfLaundry + (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    myLDAmt = myLDAmt + mySlipItem.LDAmount;

                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        myNumOfShirt = myNumOfShirt + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                        myShirtAmt = myShirtAmt + mySlipItem.ShirtAmount;
                                        // A box named in the item description sets the flag here.
                                        // A box given as an option is handled later, in the starch
                                        // step.
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }

                                    break;
                                // Single codes add to one service. Each combined code below adds
                                // the same pieces to both of its services and adds both service
                                // amounts.
                                case "A":
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                case "P":
                                    myNumOfPremium = myNumOfPremium + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myPrAmt = myPrAmt + mySlipItem.POAmount;
                                    break;
                                case "O":
                                    myNumOfOther = myNumOfOther + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myOtAmt = myOtAmt + mySlipItem.OTAmount;
                                    break;
                                case "AD":
                                    myNumOfDry = myNumOfDry + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myDryAmt = myDryAmt + mySlipItem.DCAmount;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                // AL counts both laundry and alteration pieces and runs the same
                                // shirt and box checks as L before adding LDAmount and ALAmount.
                                case "AL":
                                    myNumOfLaundry = myNumOfLaundry + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        myNumOfShirt = myNumOfShirt + (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                        myShirtAmt = myShirtAmt + mySlipItem.ShirtAmount;
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                    myLDAmt = myLDAmt + mySlipItem.LDAmount;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                case "AP":
                                    myNumOfPremium = myNumOfPremium + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myPrAmt = myPrAmt + mySlipItem.POAmount;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                case "AO":
                                    myNumOfOther = myNumOfOther + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myOtAmt = myOtAmt + mySlipItem.OTAmount;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                default:
                                    break;
                            }

                            // An item with a null option list keeps only its header line, which
                            // the header's own "\n" already ends.
                            if (mySlipItem.listSlipItemOptions != null)
                            {
                                // Index of the current option. The value 0 selects the
                                // first-option branch, and comparing it with Count - 1 finds the
                                // last option.
                                int myico = 0;
                                // Option text for the item. Lines after the first are joined with
                                // Environment.NewLine, which is "\r\n" on Windows, while the
                                // header uses a plain "\n".
                                string mySlipOptionBody = "";
                                foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    // An empty Comment leaves Description unchanged. Any other
                                    // comment, even spaces, is appended directly with no
                                    // separator.
                                    if (mySlipItemOption.Comment != "")
                                    {
                                        // This changes Description on the option object itself.
                                        // Any later pass over the same option starts from text
                                        // that already ends with the comment.
                                        mySlipItemOption.Description = mySlipItemOption.Description + mySlipItemOption.Comment;
                                    }
                                    // Split always returns at least one element, so lastLine is
                                    // the current last line even while the text is empty. A "\r"
                                    // from Environment.NewLine stays at the end of the earlier
                                    // line.
                                    string lastLine = mySlipOptionBody.Split('\n').LastOrDefault();
                                    // Options wrap at multiples of 33 characters. Integer division
                                    // gives the 33-column band the last line ends in, before and
                                    // after adding the option. If the band changes, the option
                                    // starts a new line. Example: a 30-character last line plus ",
                                    // 2Heavy Starch" is 45 long; 45/33 = 1 > 30/33 = 0, so it
                                    // wraps. The measured text leaves out the space that is
                                    // actually written after the quantity.
                                    int lastLineLength = (lastLine.Length / 33);
                                    int lastLineLength_new = ((lastLine + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33);
                                    // The first option always opens the text with a 5-space indent
                                    // and its quantity, however long it is.
                                    if (myico == 0)
                                    {
                                        // Example: quantity 2 and "Hanger" give "     2 Hanger",
                                        // which is 13 characters.
                                        mySlipOptionBody = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        // An alteration item with a single option never reaches
                                        // the later branches, so its price must go on this first
                                        // line.
                                        if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0, 1) == "A")
                                        {
                                            // If this single option has a future price, the line
                                            // shows LATER instead of SubtotalAL.
                                            if (mySlipItemOption.isFuturePrice)
                                            {
                                                // The text is padded to 38 columns and the price
                                                // right-aligned in 10 more, so the price always ends
                                                // at column 48. Example: "A: $12.50" is 9 characters
                                                // and gets one leading space.
                                                mySlipOptionBody = mySlipOptionBody.PadRight(38) + "A: LATER".PadLeft(10);
                                                // Printing LATER always goes with setting the
                                                // invoice status to 2. Keep the two together
                                                // wherever a LATER line is added.
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                // SubtotalAL is formatted with two decimals in the
                                                // invariant culture, so the decimal separator is
                                                // always a dot, which the later blanking step looks
                                                // for. For example, 12.5 prints as "A: $12.50".
                                                mySlipOptionBody = mySlipOptionBody.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else if (lastLineLength_new > lastLineLength)
                                    {
                                        // The alteration price only goes on the first line, when
                                        // that line is about to be closed. lineNumber_internal
                                        // rises after each wrap, so this happens at most once per
                                        // item.
                                        if (lineNumber_internal == 1 && mySlipItem.ItemCode.Contains('A'))
                                        {
                                            // In either arm, the open first line is padded to 38,
                                            // closed with the price or LATER, and ended with a
                                            // newline, so the wrapping option starts on line two.
                                            if (mySlipItemOption.isFuturePrice)
                                            {
                                                // LATER is chosen if any option on the item is
                                                // future-priced, not only the current one.
                                                if (mySlipItem.listSlipItemOptions.Where(itemOption => itemOption.isFuturePrice).Count() > 0)
                                                {
                                                    // Example: a first line of "     1 Hem, 1 Taper" (19
                                                    // characters) is padded to 38. "A: LATER" is 8
                                                    // characters, so PadLeft(10) puts 2 spaces before
                                                    // it, and the newline follows.
                                                    mySlipOptionBody = mySlipOptionBody.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    // Same layout with the price. A price text longer
                                                    // than 10 characters, such as "A: $1234.50", runs
                                                    // past column 48, because PadLeft never cuts.
                                                    mySlipOptionBody = mySlipOptionBody.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                }
                                            }
                                            else
                                            {
                                                // The current option has no future price here, but
                                                // if any other option on the item has one, LATER is
                                                // still printed and the status is set.
                                                if (mySlipItem.listSlipItemOptions.Where(itemOption => itemOption.isFuturePrice).Count() > 0)
                                                {
                                                    mySlipOptionBody = mySlipOptionBody.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    mySlipOptionBody = mySlipOptionBody.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For codes without 'A', or once the first line has
                                            // closed, the wrap only ends the current line before
                                            // the next option.
                                            mySlipOptionBody = mySlipOptionBody + Environment.NewLine;
                                        }
                                        // The wrapping option opens its new line with the same
                                        // 5-space indent and quantity as the first line.
                                        mySlipOptionBody = mySlipOptionBody + "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        // Once this rises past 1, both the first-line price step
                                        // and the last-option price step are skipped for this
                                        // item.
                                        lineNumber_internal++;
                                    }
                                    else if (lineNumber_internal == 1 && (mySlipItem.listSlipItemOptions.Count - 1) == myico)
                                    {
                                        // Reached only for the last option when nothing has
                                        // wrapped. The option joins line one, and for codes
                                        // containing 'A' the price closes it. Example: "     1
                                        // Hem" plus ", 1 Taper" is 19 characters, padded to 38,
                                        // then the 10-column price.
                                        mySlipOptionBody = mySlipOptionBody + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        if (mySlipItem.ItemCode.Contains('A'))
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(itemOption => itemOption.isFuturePrice).Count() > 0)
                                            {
                                                mySlipOptionBody = mySlipOptionBody.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                mySlipOptionBody = mySlipOptionBody.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Middle options, and the last option after a wrap, join
                                        // the current line with ", " and get no price.
                                        mySlipOptionBody = mySlipOptionBody + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    }

                                    myico++;
                                }

                                // Case-sensitive check: only "Starch" or "STARCH" trigger the
                                // header rewrite. Other casings stay in the option lines.
                                if (mySlipOptionBody.Contains("Starch") || mySlipOptionBody.Contains("STARCH"))
                                {
                                    // The header always ends in "\n", so the split gives two
                                    // elements and index 1 exists, holding an empty string.
                                    string[] mySlipItems = myShirtSlipItem.Split('\n');
                                    // Taken before trimming, so the rebuilt header can be padded
                                    // back to roughly its original width.
                                    int mySlipItemLength_LastLine = mySlipItems[0].Length - 1;
                                    // Trailing padding is removed so that " / " and the starch
                                    // term follow the description directly.
                                    mySlipItems[0] = mySlipItems[0].TrimEnd();
                                    mySlipItems[1] = mySlipItems[1];
                                    string[] arraySlipOptions = mySlipOptionBody.Split(',');

                                    // Receives the starch phrase cut from the options. It is later
                                    // replaced by its short form when the first word is known.
                                    string myStarchWord = "";

                                    // Position of the first STARCH in any case. The enclosing test
                                    // guarantees that "Starch" or "STARCH" is present, so this is
                                    // never -1.
                                    int starchTenPosition = mySlipOptionBody.ToUpper().IndexOf("STARCH");

                                    // Start index of the phrase, and the number of spaces met so
                                    // far in the backward walk.
                                    int starchTermStartPosition = 0;
                                    int starchTermNumberFoundPosition = 0;
                                    // Walks back from two characters before "STARCH", over at most
                                    // 10 positions, and stops at the second space. That space sits
                                    // just before the option's quantity. Example: in "     1 Light
                                    // Starch", STARCH is at 13. Spaces are found at 6 and then 4,
                                    // so the start is 4. For "Extra Heavy Starch" or "Ext Heavy
                                    // Starch" the walk starts from "Heavy" instead, so "Extra" or
                                    // "Ext" is taken in too.
                                    int starchTermSearchPosition = starchTenPosition;
                                    // Example of the Extra form: in "     1 Extra Heavy Starch"
                                    // STARCH is at 19, and the text before it ends in "EXTRA HEAVY
                                    // ". The walk therefore starts from 13, finds spaces at 6 and
                                    // then 4, and takes " 1 Extra Heavy Starch".
                                    if (Regex.IsMatch(mySlipOptionBody.ToUpper().Substring(0, starchTenPosition), "EXT(RA)? HEAVY $"))
                                    {
                                        starchTermSearchPosition = starchTenPosition - "HEAVY ".Length;
                                    }
                                    // The loop checks ten positions, from search - 2 down to
                                    // search - 11. With one space found, that space is the start;
                                    // with none, the start stays 0 and everything before STARCH is
                                    // taken. If the walk reaches below index 0 first, the indexer
                                    // throws and the catch takes over.
                                    for (int i = starchTermSearchPosition - 2; i > (starchTermSearchPosition - 12); i--)
                                    {
                                        if (mySlipOptionBody[i] == ' ')
                                        {
                                            starchTermStartPosition = i;
                                            starchTermNumberFoundPosition = starchTermNumberFoundPosition + 1;
                                            // The second space ends the walk. The first space
                                            // found is the one between the quantity and the term's
                                            // first word.
                                            if (starchTermNumberFoundPosition == 2)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    // The 6 added is the length of "STARCH". In the example above
                                    // this takes Substring(4, 15) = " 1 Light Starch".
                                    myStarchWord = mySlipOptionBody.Substring(starchTermStartPosition, starchTenPosition - starchTermStartPosition + 6);

                                    // Cuts the starch option, with its quantity, out of the option
                                    // text. The text is then trimmed and right-aligned in 44
                                    // columns.
                                    mySlipOptionBody = mySlipOptionBody.Substring(0, starchTermStartPosition) + mySlipOptionBody.Substring(starchTenPosition + 6);
                                    mySlipOptionBody = mySlipOptionBody.TrimStart();
                                    mySlipOptionBody = mySlipOptionBody.TrimEnd();
                                    // Example: if the cut leaves only spaces, trimming gives an
                                    // empty text and PadLeft(44) makes 44 spaces. The later
                                    // TrimEnd turns these back into an empty text, so only the
                                    // header is printed.
                                    mySlipOptionBody = mySlipOptionBody.PadLeft(44);

                                    // Digits are removed so the quantity does not become the first
                                    // word. Only the first word picks the short form. A first word
                                    // not in the list leaves the phrase as written, without its
                                    // digits.
                                    myStarchWord = Regex.Replace(myStarchWord, "[0-9]", "");
                                    // Removing digits leaves the leading space and the space after
                                    // the quantity, and TrimStart drops both. Example: " 1 Light
                                    // Starch" becomes "Light Starch", whose first word is "Light".
                                    myStarchWord = myStarchWord.TrimStart();

                                    // The comparison below is case-sensitive, so "LIGHT STARCH"
                                    // matches no case and stays as written, with its digits
                                    // removed.
                                    string myStarchWordtmp = myStarchWord.Split(' ')[0];

                                    switch (myStarchWordtmp)
                                    {
                                        case "No":
                                            myStarchWord = "NO STARCH";
                                            break;
                                        case "Light":
                                            myStarchWord = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            myStarchWord = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            myStarchWord = "HVY STARCH";
                                            break;
                                        case "Extra":
                                        case "Ext":
                                            myStarchWord = "EXT HVY STARCH";
                                            break;
                                        default:
                                            break;
                                    }

                                    // A box option is also moved into the header after the starch
                                    // term, and Page_boBox is set. "Box" is searched first, then
                                    // "BOX".
                                    if (mySlipOptionBody.Contains("Box") || mySlipOptionBody.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        myStarchWord = myStarchWord + " - BOX";
                                        // Start of the box word inside the right-aligned text.
                                        // "Box" is used over "BOX" when both occur.
                                        int mySlipOptionBoxPosition = 0;
                                        if (mySlipOptionBody.Contains("Box"))
                                        {
                                            mySlipOptionBoxPosition = mySlipOptionBody.IndexOf("Box");
                                        }
                                        else if (mySlipOptionBody.Contains("BOX"))
                                        {
                                            mySlipOptionBoxPosition = mySlipOptionBody.IndexOf("BOX");
                                        }

                                        // Removes the box word together with the two characters
                                        // just before it, normally the quantity and its space.
                                        if (mySlipOptionBoxPosition > 2)
                                        {
                                            // Cuts the two characters before the word plus its
                                            // three letters, so the text shortens by 5. With a
                                            // two-digit quantity, its first digit stays in the
                                            // text.
                                            mySlipOptionBody = mySlipOptionBody.Substring(0, mySlipOptionBoxPosition - 2) + mySlipOptionBody.Substring(mySlipOptionBoxPosition + 3);
                                        }
                                        else
                                        {
                                            // Position 1 or 2 reaches this branch. Only position 1
                                            // with at least 4 characters drops the first 4
                                            // characters, and position 2 leaves the text as it is.
                                            if (mySlipOptionBody.Length >= 4 && mySlipOptionBoxPosition == 1)
                                            {
                                                mySlipOptionBody = mySlipOptionBody.Substring(4);
                                            }
                                        }
                                        // Drops a line break left within the first three
                                        // characters after removal, so the remaining options do
                                        // not begin with an empty line.
                                        if (mySlipOptionBody.Length > 0 && mySlipOptionBody.Substring(0, 1) == "\n")
                                        {
                                            mySlipOptionBody = mySlipOptionBody.Substring(1);
                                        }
                                        else if (mySlipOptionBody.Length > 1 && mySlipOptionBody.Substring(1, 1) == "\n")
                                        {
                                            // Each branch drops everything up to and including the
                                            // line break, so up to two characters before it are
                                            // lost as well. Only the first match is applied.
                                            mySlipOptionBody = mySlipOptionBody.Substring(2);
                                        }
                                        else if (mySlipOptionBody.Length > 2 && mySlipOptionBody.Substring(2, 1) == "\n")
                                        {
                                            mySlipOptionBody = mySlipOptionBody.Substring(3);
                                        }

                                        // A single space replaces whatever indentation the
                                        // right-alignment left, so the 44-column alignment is gone
                                        // whenever a box was found.
                                        mySlipOptionBody = " " + mySlipOptionBody.TrimStart();

                                    }

                                    // The new header is the trimmed original line plus " / " and
                                    // the short starch term, e.g. "... / MED STARCH - BOX".
                                    myShirtSlipItem = mySlipItems[0] + " / " + myStarchWord;
                                    // Pads to the first-built header length minus 2: one from the
                                    // - 1 taken earlier and one here. With an n-character group
                                    // code the header was n + 45 long, so the new one pads to n +
                                    // 43. A longer header is left unpadded.
                                    myShirtSlipItem = myShirtSlipItem.PadRight(mySlipItemLength_LastLine - 1);
                                    myShirtSlipItem = myShirtSlipItem + "\n";

                                    mySlipOptionBody = mySlipOptionBody.TrimEnd();
                                    // Only remaining option text that is not empty gets price
                                    // blanking and a line of its own under the header.
                                    if (mySlipOptionBody != "")
                                    {
                                        // First "A:" in the remaining text. It is -1 when no
                                        // alteration price was written, and -1 fails the test
                                        // below.
                                        int mySlipAlPosition = mySlipOptionBody.IndexOf("A:");
                                        // Only when "A:" is past column 15. A dollar price is
                                        // blanked out with spaces of the same length, which keeps
                                        // the column layout. A dot at +6 means a 9-character price
                                        // such as "A: $12.50"; a dot at +7 means a 10-character
                                        // one such as "A: $123.50". "A: LATER" has no dot and
                                        // stays.
                                        if (mySlipAlPosition > 15)
                                        {
                                            if (mySlipOptionBody.Substring(mySlipAlPosition + 6, 1) == ".")
                                            {
                                                // Nine spaces replace the 9 characters from "A:" to
                                                // the last digit, so the text length stays the same.
                                                mySlipOptionBody = mySlipOptionBody.Substring(0, mySlipAlPosition) + "         " + mySlipOptionBody.Substring(mySlipAlPosition + 9);
                                            }
                                            // This check runs on the text the first check may have
                                            // changed. After a 9-character blanking, the +7
                                            // position holds a space, so it does not fire a second
                                            // time.
                                            if (mySlipOptionBody.Substring(mySlipAlPosition + 7, 1) == ".")
                                            {
                                                mySlipOptionBody = mySlipOptionBody.Substring(0, mySlipAlPosition) + "          " + mySlipOptionBody.Substring(mySlipAlPosition + 10);
                                            }
                                        }

                                        // Four spaces indent the remaining options under the
                                        // rewritten header.
                                        myShirtSlipItem = myShirtSlipItem + "    " + mySlipOptionBody;
                                    }
                                }
                                else
                                {
                                    // Without starch, the options go under the header exactly as
                                    // built.
                                    myShirtSlipItem = myShirtSlipItem + mySlipOptionBody;
                                }
                                // This TrimEnd also covers the path without starch, where the
                                // option text was appended untrimmed.
                                mySlipOptionBody = mySlipOptionBody.TrimEnd();
                                // A newline is added only when some option text remains. An item
                                // with no options is just its header line.
                                if (mySlipOptionBody != "")
                                {
                                    myShirtSlipItem = myShirtSlipItem + "\n";
                                }
                            }

                            // Items that do not qualify add nothing, so the result is empty when
                            // no shirt item is found.
                            myShirtBody = myShirtBody + myShirtSlipItem;

                        }

                    }

                }

            }
            catch (Exception ex)
            {
                // Any error is logged and shown. The text built up to that point is still
                // returned, so the ticket can come out partial.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                // The message box is modal, so this method waits until it is closed. The same text
                // has already been written to the log file.
                System.Windows.MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }

            // Returns everything built before any exception. This is an empty string when
            // slipItems holds no matching item.
            return myShirtBody;
        }

        /// <summary>
        /// Same layout as the shirt body, but it takes laundry items marked as boxed, either by
        /// their description or by an option. The box count goes into the header.
        /// </summary>
        private string getShirtBoxBodyString()
        {
            // Same locals as the shirt builder. The counters and amounts stay local and are not
            // returned.
            string myShirtBody = "";
            int myNumOfDry = 0;
            int myNumOfLaundry = 0;
            int myNumOfPremium = 0;
            int myNumOfAlter = 0;
            int myNumOfOther = 0;
            int myNumOfShirt = 0;

            decimal myDryAmt = 0;
            decimal myLDAmt = 0;
            decimal myPrAmt = 0;
            decimal myAlAmt = 0;
            decimal myOtAmt = 0;
            decimal myShirtAmt = 0;

            // Cleared for this build. Only this method's own box checks can set it back to true.
            Page_boBox = false;

            try
            {
                foreach (SlipItem mySlipItem in slipItems)
                {
                    // Quantity of the first option mentioning BOX, in any case. It stays 0 when
                    // none is found.
                    int myBoxAmount = 0;
                    // Same "L" filter as the shirt builder, but the description does not need to
                    // mention a shirt.
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        // The null check is part of the loop condition, so a null option list
                        // skips the search and leaves myBoxAmount at 0.
                        for (int i = 0; mySlipItem.listSlipItemOptions != null && i < mySlipItem.listSlipItemOptions.Count; i++)
                        {
                            // The description is upper-cased before the test, so "Box", "box" and
                            // "BOX" all match. Only the first matching option's quantity is kept.
                            if (mySlipItem.listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                            {
                                myBoxAmount = mySlipItem.listSlipItemOptions[i].Quantity;
                                break;
                            }
                        }

                        // An item is boxed if its own description says BOX or any option has a box
                        // quantity. A box option with quantity 0 does not count by itself.
                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX") || myBoxAmount != 0)
                        {
                            // The header is built the same way as in the shirt builder: group
                            // code, 2-column quantity, two spaces, description padded to 33, 8
                            // spaces and "\n".
                            string myShirtSlipItem = "";
                            int lineNumber_internal = 1;
                            myShirtSlipItem = getCurrentGroupCode(mySlipItem.GroupID);
                            myShirtSlipItem = myShirtSlipItem + mySlipItem.Quantity.ToString().PadLeft(2);
                            myShirtSlipItem = myShirtSlipItem + "  ";
                            myShirtSlipItem = myShirtSlipItem + mySlipItem.ItemDescription.PadRight(33);
                            myShirtSlipItem = myShirtSlipItem + "        " + "\n";

                            // The totals follow the same switch as the shirt builder. For "L" and
                            // "AL", a description with both SHIRT and BOX sets Page_boBox here
                            // too.
                            switch (mySlipItem.ItemCode)
                            {
                                case "D":
                                    myNumOfDry = myNumOfDry + (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    myDryAmt = myDryAmt + mySlipItem.DCAmount;

                                    break;
                                case "L":
                                    myNumOfLaundry = myNumOfLaundry + (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    myLDAmt = myLDAmt + mySlipItem.LDAmount;

                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        myNumOfShirt = myNumOfShirt + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                        myShirtAmt = myShirtAmt + mySlipItem.ShirtAmount;
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }

                                    break;
                                case "A":
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                case "P":
                                    myNumOfPremium = myNumOfPremium + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myPrAmt = myPrAmt + mySlipItem.POAmount;
                                    break;
                                case "O":
                                    myNumOfOther = myNumOfOther + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myOtAmt = myOtAmt + mySlipItem.OTAmount;
                                    break;
                                case "AD":
                                    myNumOfDry = myNumOfDry + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myDryAmt = myDryAmt + mySlipItem.DCAmount;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                case "AL":
                                    myNumOfLaundry = myNumOfLaundry + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        myNumOfShirt = myNumOfShirt + (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                        myShirtAmt = myShirtAmt + mySlipItem.ShirtAmount;
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                    myLDAmt = myLDAmt + mySlipItem.LDAmount;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                case "AP":
                                    myNumOfPremium = myNumOfPremium + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myPrAmt = myPrAmt + mySlipItem.POAmount;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                case "AO":
                                    myNumOfOther = myNumOfOther + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myNumOfAlter = myNumOfAlter + (mySlipItem.UnitPieces * mySlipItem.Quantity); ;
                                    myOtAmt = myOtAmt + mySlipItem.OTAmount;
                                    myAlAmt = myAlAmt + mySlipItem.ALAmount;
                                    break;
                                default:
                                    break;
                            }

                            // From here the option layout matches the shirt builder, including
                            // wrapping by 33-column bands and the price at column 48.
                            if (mySlipItem.listSlipItemOptions != null)
                            {
                                int myico = 0;
                                string mySlipOptionBody = "";
                                foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    // Comments are appended to the shared option objects here as
                                    // well. If the shirt builder already ran over the same
                                    // slipItems, the description gains the comment a second time.
                                    if (mySlipItemOption.Comment != "")
                                    {
                                        mySlipItemOption.Description = mySlipItemOption.Description + mySlipItemOption.Comment;
                                    }

                                    string lastLine = mySlipOptionBody.Split('\n').LastOrDefault();
                                    int lastLineLength = (lastLine.Length / 33);
                                    // Example: a 60-character last line plus ", 1Crease" (9
                                    // characters) gives 69. Since 69/33 = 2 is greater than 60/33
                                    // = 1, the option wraps.
                                    int lastLineLength_new = ((lastLine + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33);
                                    if (myico == 0)
                                    {
                                        // The first option opens the text. For a code starting
                                        // with "A" that has exactly one option, the price or LATER
                                        // is added right away.
                                        mySlipOptionBody =   "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0, 1) == "A")
                                        {
                                            if (mySlipItemOption.isFuturePrice)
                                            {
                                                mySlipOptionBody = mySlipOptionBody.PadRight(38) + "A: LATER".PadLeft(10);
                                                // Status 2 is set together with each LATER, as in
                                                // the shirt builder.
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                mySlipOptionBody = mySlipOptionBody.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else if (lastLineLength_new > lastLineLength)
                                    {
                                        // On the first wrap of an item whose code contains 'A',
                                        // the first line is closed with the price or LATER and a
                                        // newline.
                                        if (lineNumber_internal == 1 && mySlipItem.ItemCode.Contains('A'))
                                        {
                                            if (mySlipItemOption.isFuturePrice)
                                            {
                                                if (mySlipItem.listSlipItemOptions.Where(itemOption => itemOption.isFuturePrice).Count() > 0)
                                                {
                                                    mySlipOptionBody = mySlipOptionBody.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    mySlipOptionBody = mySlipOptionBody.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                }
                                            }
                                            else
                                            {
                                                if (mySlipItem.listSlipItemOptions.Where(itemOption => itemOption.isFuturePrice).Count() > 0)
                                                {
                                                    mySlipOptionBody = mySlipOptionBody.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    mySlipOptionBody = mySlipOptionBody.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise only a line break is written before the
                                            // wrapping option.
                                            mySlipOptionBody = mySlipOptionBody + Environment.NewLine;
                                        }
                                        mySlipOptionBody = mySlipOptionBody + "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        lineNumber_internal++;
                                    }
                                    else if (lineNumber_internal == 1 && (mySlipItem.listSlipItemOptions.Count - 1) == myico)
                                    {
                                        // When nothing has wrapped, the last option joins line
                                        // one, and codes containing 'A' then get the price at
                                        // column 48.
                                        mySlipOptionBody = mySlipOptionBody + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        if (mySlipItem.ItemCode.Contains('A'))
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(itemOption => itemOption.isFuturePrice).Count() > 0)
                                            {
                                                mySlipOptionBody = mySlipOptionBody.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                mySlipOptionBody = mySlipOptionBody.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        mySlipOptionBody = mySlipOptionBody + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    }

                                    myico++;
                                }

                                // Starch handling follows the shirt builder. The differences are
                                // the box count in the header and an extra price width in the
                                // blanking step.
                                if (mySlipOptionBody.Contains("Starch") || mySlipOptionBody.Contains("STARCH"))
                                {
                                    string[] mySlipItems = myShirtSlipItem.Split('\n');
                                    int mySlipItemLength_LastLine = mySlipItems[0].Length - 1;
                                    mySlipItems[0] = mySlipItems[0].TrimEnd();
                                    mySlipItems[1] = mySlipItems[1];
                                    string[] arraySlipOptions = mySlipOptionBody.Split(',');

                                    string myStarchWord = "";

                                    int starchTenPosition = mySlipOptionBody.ToUpper().IndexOf("STARCH");

                                    int starchTermStartPosition = 0;
                                    int starchTermNumberFoundPosition = 0;
                                    int starchTermSearchPosition = starchTenPosition;
                                    if (Regex.IsMatch(mySlipOptionBody.ToUpper().Substring(0, starchTenPosition), "EXT(RA)? HEAVY $"))
                                    {
                                        starchTermSearchPosition = starchTenPosition - "HEAVY ".Length;
                                    }
                                    // Example: in "     1 No Starch" STARCH is at 10. The walk
                                    // starts at 8, finds spaces at 6 and then 4, and takes " 1 No
                                    // Starch", which becomes "NO STARCH".
                                    for (int i = starchTermSearchPosition - 2; i > (starchTermSearchPosition - 12); i--)
                                    {
                                        if (mySlipOptionBody[i] == ' ')
                                        {
                                            starchTermStartPosition = i;
                                            starchTermNumberFoundPosition = starchTermNumberFoundPosition + 1;
                                            if (starchTermNumberFoundPosition == 2)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    // The phrase runs from the start space through the end of
                                    // STARCH, so it includes the quantity digits.
                                    myStarchWord = mySlipOptionBody.Substring(starchTermStartPosition, starchTenPosition - starchTermStartPosition + 6);

                                    mySlipOptionBody = mySlipOptionBody.Substring(0, starchTermStartPosition) + mySlipOptionBody.Substring(starchTenPosition + 6);
                                    mySlipOptionBody = mySlipOptionBody.TrimStart();
                                    mySlipOptionBody = mySlipOptionBody.TrimEnd();
                                    // Right-aligns the remaining options in 44 columns. The box
                                    // step below may replace this alignment with a single space.
                                    mySlipOptionBody = mySlipOptionBody.PadLeft(44);

                                    myStarchWord = Regex.Replace(myStarchWord, "[0-9]", "");
                                    myStarchWord = myStarchWord.TrimStart();

                                    // The first word before a space picks the short form. Example:
                                    // "Heavy Starch" gives "Heavy", so the term becomes "HVY
                                    // STARCH".
                                    string myStarchWordtmp = myStarchWord.Split(' ')[0];

                                    switch (myStarchWordtmp)
                                    {
                                        case "No":
                                            myStarchWord = "NO STARCH";
                                            break;
                                        case "Light":
                                            myStarchWord = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            myStarchWord = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            myStarchWord = "HVY STARCH";
                                            break;
                                        case "Extra":
                                        case "Ext":
                                            myStarchWord = "EXT HVY STARCH";
                                            break;
                                        default:
                                            break;
                                    }

                                    // This test looks at the option text left after the starch
                                    // cut. A box named only in the item description is therefore
                                    // not added to the header.
                                    if (mySlipOptionBody.Contains("Box") || mySlipOptionBody.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        // The box count goes right before the word. Example: "MED
                                        // STARCH - 2BOX".
                                        myStarchWord = myStarchWord + " - " + myBoxAmount.ToString() + "BOX";
                                        // Finding and removing the box word works as in the shirt
                                        // builder: "Box" is preferred over "BOX", and the word is
                                        // cut with the two characters before it.
                                        int mySlipOptionBoxPosition = 0;
                                        if (mySlipOptionBody.Contains("Box"))
                                        {
                                            mySlipOptionBoxPosition = mySlipOptionBody.IndexOf("Box");
                                        }
                                        else if (mySlipOptionBody.Contains("BOX"))
                                        {
                                            mySlipOptionBoxPosition = mySlipOptionBody.IndexOf("BOX");
                                        }

                                        if (mySlipOptionBoxPosition > 2)
                                        {
                                            mySlipOptionBody = mySlipOptionBody.Substring(0, mySlipOptionBoxPosition - 2) + mySlipOptionBody.Substring(mySlipOptionBoxPosition + 3);
                                        }
                                        else
                                        {
                                            if (mySlipOptionBody.Length >= 4 && mySlipOptionBoxPosition == 1)
                                            {
                                                mySlipOptionBody = mySlipOptionBody.Substring(4);
                                            }
                                        }
                                        // Strips one line break found at index 0, 1 or 2,
                                        // whichever matches first, together with any characters
                                        // before it.
                                        if (mySlipOptionBody.Length > 0 && mySlipOptionBody.Substring(0, 1) == "\n")
                                        {
                                            mySlipOptionBody = mySlipOptionBody.Substring(1);
                                        }
                                        else if (mySlipOptionBody.Length > 1 && mySlipOptionBody.Substring(1, 1) == "\n")
                                        {
                                            mySlipOptionBody = mySlipOptionBody.Substring(2);
                                        }
                                        else if (mySlipOptionBody.Length > 2 && mySlipOptionBody.Substring(2, 1) == "\n")
                                        {
                                            mySlipOptionBody = mySlipOptionBody.Substring(3);
                                        }

                                        mySlipOptionBody = " " + mySlipOptionBody.TrimStart();

                                    }

                                    myShirtSlipItem = mySlipItems[0] + " / " + myStarchWord;
                                    // Padded to the first-built header length minus 2, as in the
                                    // shirt builder.
                                    myShirtSlipItem = myShirtSlipItem.PadRight(mySlipItemLength_LastLine - 1);
                                    myShirtSlipItem = myShirtSlipItem + "\n";

                                    mySlipOptionBody = mySlipOptionBody.TrimEnd();
                                    if (mySlipOptionBody != "")
                                    {
                                        int mySlipAlPosition = mySlipOptionBody.IndexOf("A:");
                                        // Unlike the shirt builder, this also checks for a dot at
                                        // +5. That marks an 8-character price such as "A: $2.50"
                                        // (dot at index 5 counted from "A"), which is blanked with
                                        // 8 spaces.
                                        if (mySlipAlPosition > 15)
                                        {
                                            if (mySlipOptionBody.Substring(mySlipAlPosition + 5, 1) == ".")
                                            {
                                                mySlipOptionBody = mySlipOptionBody.Substring(0, mySlipAlPosition) + "        " + mySlipOptionBody.Substring(mySlipAlPosition + 8);
                                            }
                                            if (mySlipOptionBody.Substring(mySlipAlPosition + 6, 1) == ".")
                                            {
                                                mySlipOptionBody = mySlipOptionBody.Substring(0, mySlipAlPosition) + "         " + mySlipOptionBody.Substring(mySlipAlPosition + 9);
                                            }
                                            if (mySlipOptionBody.Substring(mySlipAlPosition + 7, 1) == ".")
                                            {
                                                mySlipOptionBody = mySlipOptionBody.Substring(0, mySlipAlPosition) + "          " + mySlipOptionBody.Substring(mySlipAlPosition + 10);
                                            }
                                        }
                                        // The remaining options go under the rewritten header with
                                        // a 4-space indent.
                                        myShirtSlipItem = myShirtSlipItem + "    " + mySlipOptionBody;
                                    }
                                }
                                else
                                {
                                    myShirtSlipItem = myShirtSlipItem + mySlipOptionBody;
                                }
                                mySlipOptionBody = mySlipOptionBody.TrimEnd();
                                if (mySlipOptionBody != "")
                                {
                                    myShirtSlipItem = myShirtSlipItem + "\n";
                                }
                            }

                            // Appends this boxed item's text. Items that are not boxed add
                            // nothing.
                            myShirtBody = myShirtBody + myShirtSlipItem;

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // The log and message text name getShirtBodyString here too, so an error from this
                // builder reads the same as one from the shirt builder.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }

            // Returns the text built so far, which is empty when no boxed laundry item was found.
            return myShirtBody;
        }

        /// <summary>
        /// Laundry body: every item whose code contains "L". Output order per item is: the header
        /// with starch and box terms, then alteration lines, then the other options, each indented
        /// 5 spaces.
        /// </summary>
        private string getLaundryBodyString()
        {
            // Result text for every laundry item. Unlike the other two builders, this one keeps no
            // piece or amount totals.
            string myShirtBody = "";

            // Cleared here and never set in this method, so Page_boBox is false after a laundry
            // build.
            Page_boBox = false;

            try
            {
                foreach (SlipItem mySlipItem in slipItems)
                {
                    // Every item whose code contains "L" passes, with no shirt or box filter.
                    if (mySlipItem.ItemCode.Contains("L") && mySlipItem.ItemCode.Contains("L"))
                    {

                        string myShirtSlipItem = "";
                        myShirtSlipItem = getCurrentGroupCode(mySlipItem.GroupID);
                        myShirtSlipItem = myShirtSlipItem + mySlipItem.Quantity.ToString().PadLeft(2);
                        myShirtSlipItem = myShirtSlipItem + "  ";
                        myShirtSlipItem = myShirtSlipItem + mySlipItem.ItemDescription.PadRight(33);
                        // Only 3 trailing spaces here. Whenever the option list is not null,
                        // TrimEnd removes them anyway.
                        myShirtSlipItem = myShirtSlipItem + "   " + "\n";
                        // The append to the result sits inside this block, so an item with a null
                        // option list adds nothing, not even its header.
                        if (mySlipItem.listSlipItemOptions != null)
                        {
                            string mySlipOptionBody = "";
                            foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                            {
                                // Starch and box options are matched in any case. Their text goes
                                // through convertStarchTerms and is upper-cased when it joins the
                                // header.
                                if (mySlipItemOption.Description.ToUpper().Contains("STARCH") || mySlipItemOption.Description.ToUpper().Contains("BOX"))
                                {
                                    // Starch and box options are joined with ", " and shortened by
                                    // convertStarchTerms. Their quantity is not printed.
                                    mySlipOptionBody = mySlipOptionBody + ", " + convertStarchTerms(mySlipItemOption.Description);
                                }
                            }
                            // Removes the leading comma left by the first join.
                            if (mySlipOptionBody.Length > 2 && mySlipOptionBody.Substring(0, 1) == ",")
                            {
                                // Only the comma is removed here. The space after it is removed by
                                // TrimStart when the header is built.
                                mySlipOptionBody = mySlipOptionBody.Substring(1);
                            }

                            // More than 3 characters means at least one term was found. The terms
                            // are added to the header in upper case after " / ".
                            if (mySlipOptionBody.Length > 3)
                            {
                                // Example: the options "Light Starch" and "Box" give ", LGT
                                // Starch, Box", then " LGT Starch, Box", and the header ends in "
                                // / LGT STARCH, BOX".
                                myShirtSlipItem = myShirtSlipItem.TrimEnd() + " / " + mySlipOptionBody.TrimStart().ToUpper() + "\n";
                            }
                            else
                            {
                                // With no terms, the header is only trimmed and ended with "\n".
                                // An empty option list takes this path.
                                myShirtSlipItem = myShirtSlipItem.TrimEnd() + "\n";
                            }

                            //Find Alterant information
                            string mySlipOptionBody_Alterations = "";
                            foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                            {
                                // This test uses the flag, not the text, so an alteration option
                                // whose description mentions starch or box appears both in the
                                // header and here.
                                if (mySlipItemOption.IsAlteration == true)
                                {
                                    // One line per alteration option, showing its quantity,
                                    // description and comment. Each is split out and indented
                                    // below.
                                    mySlipOptionBody_Alterations = mySlipOptionBody_Alterations + "\n" + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description + mySlipItemOption.Comment;
                                }
                            }

                            // Strips the leading "\n" and re-indents every line by 5 spaces. The
                            // result always ends with a newline.
                            if (mySlipOptionBody_Alterations.Length > 2)
                            {
                                // Each collected alteration adds at least 3 characters ("\n", a
                                // quantity digit and a space), so this block runs whenever one
                                // exists and the first character is always the "\n" removed here.
                                if (mySlipOptionBody_Alterations.Substring(0, 1) == "\n")
                                {
                                    mySlipOptionBody_Alterations = mySlipOptionBody_Alterations.Substring(1);
                                }
                                string[] mySliptItems_Alterations = mySlipOptionBody_Alterations.Split('\n');
                                for (int i = 0; i < mySliptItems_Alterations.Count(); i++)
                                {
                                    // Example: "1 Hem\n2 Taper" splits into "1 Hem" and "2 Taper"
                                    // and is rejoined as "     1 Hem\n     2 Taper\n".
                                    mySliptItems_Alterations[i] = "     " + mySliptItems_Alterations[i].TrimStart();
                                }

                                mySlipOptionBody_Alterations = "";
                                for (int i = 0; i < mySliptItems_Alterations.Count(); i++)
                                {
                                    if (i == 0)
                                    {
                                        mySlipOptionBody_Alterations = mySliptItems_Alterations[i];
                                    }
                                    else
                                    {
                                        mySlipOptionBody_Alterations = mySlipOptionBody_Alterations + "\n" + mySliptItems_Alterations[i];
                                    }
                                }
                                mySlipOptionBody_Alterations = mySlipOptionBody_Alterations + "\n";
                            }
                            
                            //Find regular information
                            string mySlipOptionBody_Normal = "";
                            foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                            {
                                // Everything that is not starch, box or an alteration is treated
                                // as a regular option. Regular options wrap with the same
                                // 33-column band rule used above.
                                if (!mySlipItemOption.Description.ToUpper().Contains("STARCH") && !mySlipItemOption.Description.ToUpper().Contains("BOX") && !mySlipItemOption.IsAlteration)
                                {
                                    // Same band test as in the other builders. The first regular
                                    // option is measured against an empty last line, so it is
                                    // compared from band 0.
                                    string lastLine = mySlipOptionBody_Normal.Split('\n').LastOrDefault();
                                    int lastLineLength = (lastLine.Length / 33);
                                    int lastLineLength_new = ((lastLine + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33);
                                    if (lastLineLength_new > lastLineLength)
                                    {
                                        // A wrapping option starts a new line with no indent. The
                                        // indent is added to every line after this loop.
                                        mySlipOptionBody_Normal = mySlipOptionBody_Normal + "\n" + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    }
                                    else
                                    {
                                        // Example: for a first option "1 Hanger", ", 1Hanger" is 9
                                        // characters and 9/33 = 0, so it joins as ", 1 Hanger".
                                        // The leading comma is removed below.
                                        mySlipOptionBody_Normal = mySlipOptionBody_Normal + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    }
                                }
                            }

                            if (mySlipOptionBody_Normal.Length > 2)
                            {
                                // Only a leading comma is removed here. If the first option alone
                                // crosses 33 characters, the text starts with "\n" instead. The
                                // split then gives an empty first line, which is indented like the
                                // rest.
                                if (mySlipOptionBody_Normal.Substring(0, 1) == ",")
                                {
                                    mySlipOptionBody_Normal = mySlipOptionBody_Normal.Substring(1);
                                }

                                string[] mySliptItems_Normal = mySlipOptionBody_Normal.Split('\n');
                                for (int i = 0; i < mySliptItems_Normal.Count(); i++)
                                {
                                    // TrimStart drops the space left after the removed comma, so
                                    // each line begins with exactly 5 spaces and then the
                                    // quantity.
                                    mySliptItems_Normal[i] = "     " + mySliptItems_Normal[i].TrimStart();
                                }

                                mySlipOptionBody_Normal = "";
                                for (int i = 0; i < mySliptItems_Normal.Count(); i++)
                                {
                                    if (i == 0)
                                    {
                                        mySlipOptionBody_Normal = mySliptItems_Normal[i];
                                    }
                                    else
                                    {
                                        mySlipOptionBody_Normal = mySlipOptionBody_Normal + "\n" + mySliptItems_Normal[i];
                                    }
                                }
                                mySlipOptionBody_Normal = mySlipOptionBody_Normal + "\n";
                            }

                            // The order is fixed: header, then alterations, then regular options.
                            myShirtBody = myShirtBody + myShirtSlipItem + mySlipOptionBody_Alterations + mySlipOptionBody_Normal;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }

            // Returns all collected laundry text, which is empty when no item qualifies or when
            // every item has a null option list.
            return myShirtBody;
        }

        /// <summary>
        /// Shortens starch terms by plain ordinal replacement, applied in the order written. "No"
        /// is also replaced inside longer words. On an exception, the input is returned unchanged.
        /// </summary>
        private string convertStarchTerms(string parDescription)
        {
            string ret = parDescription;
            try
            {
                // Example: "Medium Starch" becomes "MED Starch", and the caller upper-cases it to
                // "MED STARCH".
                parDescription = parDescription.Replace("No", "NO");
                parDescription = parDescription.Replace("Light", "LGT");
                parDescription = parDescription.Replace("LIGHT", "LGT");
                parDescription = parDescription.Replace("Medium", "MED");
                parDescription = parDescription.Replace("MEDIUM", "MED");
                parDescription = parDescription.Replace("Heavy", "HVY");
                parDescription = parDescription.Replace("HEAVY", "HVY");
                parDescription = parDescription.Replace("Extra Heavy", "EXT HVY");
                parDescription = parDescription.Replace("EXTRA HEAVY", "HVY");

                ret = parDescription;
            }
            catch (Exception ex)
            {
                // Only a message box is shown here. Unlike the builders, nothing is written to the
                // log file.
                System.Windows.MessageBox.Show(ex.ToString());
            }
            return ret;
        }
    }
}
