/*
 * Builds the item body text of a reprinted ticket from slipItemsForReprint, one block per item.
 * Each block is an item line with group code, quantity and description, followed by its option
 * text; when an option names a starch, that choice is lifted onto the item line. While formatting,
 * each method tallies pieces and amounts per category, writes them onto slip (replacing earlier
 * values) and may set slip.InvoiceStatusCode to 2. getBodyString_0617 prints every item with its
 * price. The two shirt variants print only items whose code contains L, leave the price column
 * blank, and differ in how they handle option pieces and Box.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;

// Start Using
using System.Linq;

using static MainModule.Common.GlobalModules;
using System.Globalization;
using System.Text.RegularExpressions;
using MainModule.Model;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace MainModule.Royal.More
{
    public partial class HistoryR : UserControl
    {
        /// <summary>
        /// Returns the body text for all reprint items. As side effects it stores per-category
        /// totals on slip and adds to Page_intLaundryPcs and Page_intShirtPcs without clearing them
        /// first. slipItemsForReprint and slip are read from fields. Any exception during the loop,
        /// including one from a null list, lands in the catch. It logs and shows the message and
        /// returns the text of the items finished so far; the slip totals are not written in that
        /// case.
        /// </summary>
        private string getBodyString_0617()
        {
            string finalString = "";
            // Running totals stay local until the loop finishes, so slip sees them only if every
            // item formats without an exception.
            int DCPcs = 0, LDPcs = 0, ALPcs = 0, POPcs = 0, OTPcs = 0, ShirtPcs = 0;
            decimal DCAmt = 0, LDAmt = 0, POAmt = 0, ALAmt = 0, OTAmt = 0, ShirtAmt = 0;

            // For checking Box
            Page_boBox = false;
            try
            {
                foreach (Model.SlipItem myItem in slipItemsForReprint)
                {
                    // Item line layout: group code, quantity right-aligned in 2, two spaces,
                    // description left-aligned in 33, then price right-aligned in 10. Example:
                    // Quantity 3, description Shirt and SubtotalButAL 12.5 give " 3", two spaces,
                    // "Shirt" padded to 33, then "    $12.50". PadRight never truncates, so a
                    // description longer than 33 shifts the price to the right.
                    string tempString = "";
                    // addFlag stays 1 until the option text first wraps; while it is 1, the A
                    // price tag has not yet been placed by the wrap branch.
                    int addFlag = 1;
                    tempString += getCurrentGroupCode(myItem.GroupID);
                    // A quantity of 100 or more exceeds the 2-wide column and pushes the rest of
                    // the line right.
                    tempString += myItem.Quantity.ToString().PadLeft(2);            // Quantity
                    tempString += "  ";
                    tempString += myItem.ItemDescription.PadRight(33);            // Main Description
                    // The price column shows SubtotalButAL, not the per-category amounts summed
                    // below; for A codes the A subtotal appears separately in the option text as
                    // an "A:" tag.
                    tempString += ("$" + myItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);  // Price and Add
                    // Ending the item line with \n makes option text appended later start on the
                    // next line.
                    tempString += "\n";

                    // Each piece count is UnitPieces * Quantity, e.g. 2 unit pieces times quantity
                    // 3 adds 6. Combined codes starting with A add the same pieces to both their
                    // base category and AL, and add both amounts. A code not listed here adds
                    // nothing to any total.
                    switch (myItem.ItemCode)
                    {
                        case "D":
                            DCPcs += myItem.UnitPieces * myItem.Quantity;
                            DCAmt += myItem.DCAmount;
                            break;

                        case "L":
                            LDPcs += myItem.UnitPieces * myItem.Quantity;
                            LDAmt += myItem.LDAmount;

                            // For Shirt
                            Page_intLaundryPcs += myItem.UnitPieces * myItem.Quantity;
                            // The shirt match is a case-sensitive substring test on the
                            // description. Shirt pieces are also counted in LDPcs, so ShirtPcs is
                            // part of the laundry count rather than a separate category.
                            if (myItem.ItemDescription.Contains("Shirt"))
                            {
                                ShirtPcs += myItem.UnitPieces * myItem.Quantity;
                                ShirtAmt += myItem.ShirtAmount;

                                Page_intShirtPcs += myItem.UnitPieces * myItem.Quantity;
                            }
                            break;

                        case "A":
                            ALPcs += myItem.UnitPieces * myItem.Quantity;
                            ALAmt += myItem.ALAmount;
                            break;

                        case "P":
                            POPcs += myItem.UnitPieces * myItem.Quantity;
                            POAmt += myItem.POAmount;
                            break;

                        case "O":
                            OTPcs += myItem.UnitPieces * myItem.Quantity;
                            OTAmt += myItem.OTAmount;
                            break;

                        // With A
                        case "AD":
                            DCPcs += myItem.UnitPieces * myItem.Quantity;
                            ALPcs += myItem.UnitPieces * myItem.Quantity;

                            DCAmt += myItem.DCAmount;
                            ALAmt += myItem.ALAmount;
                            break;

                        // Same laundry and shirt counting as code L, plus the AL pieces and
                        // amount.
                        case "AL":
                            LDPcs += myItem.UnitPieces * myItem.Quantity;
                            ALPcs += myItem.UnitPieces * myItem.Quantity;

                            // For Shirt
                            Page_intLaundryPcs += myItem.UnitPieces * myItem.Quantity;
                            if (myItem.ItemDescription.Contains("Shirt"))
                            {
                                ShirtPcs += myItem.UnitPieces * myItem.Quantity;
                                ShirtAmt += myItem.ShirtAmount;

                                Page_intShirtPcs += myItem.UnitPieces * myItem.Quantity;
                            }
                            

                            LDAmt += myItem.LDAmount;
                            ALAmt += myItem.ALAmount;
                            break;

                        case "AP":
                            POPcs += myItem.UnitPieces * myItem.Quantity;
                            ALPcs += myItem.UnitPieces * myItem.Quantity;

                            POAmt += myItem.POAmount;
                            ALAmt += myItem.ALAmount;
                            break;

                        case "AO":
                            OTPcs += myItem.UnitPieces * myItem.Quantity;
                            ALPcs += myItem.UnitPieces * myItem.Quantity;

                            OTAmt += myItem.OTAmount;
                            ALAmt += myItem.ALAmount;
                            break;
                    }

                    // A null option list skips all option text. An empty list leaves the option
                    // string empty, so nothing is added after the item line.
                    if (myItem.listSlipItemOptions != null)
                    {
                        // i tracks the option's position; after the option loop it is reused as
                        // the counter of the starch join loop.
                        int i = 0;
                        string myOptionString_0213 = "";

                        foreach (Model.SlipItemOption mySlipItemOption in myItem.listSlipItemOptions)
                        {
                            // For comment... add comment to description
                            if (mySlipItemOption.Comment != "")
                            {
                                // The comment is appended to the option object itself, so the
                                // longer Description stays on the items in slipItemsForReprint
                                // after this method returns.
                                mySlipItemOption.Description += mySlipItemOption.Comment;
                            }

                            string TestString = myOptionString_0213.Split('\n').LastOrDefault();
                            // Splitting an empty string yields one empty piece, so TestString is
                            // never null and temp starts at 0.
                            int temp = TestString.Length / 33;
                            // Wrap test: counts how many 33-character widths the last line spans
                            // before and after adding this option. Example: last line "     2
                            // Light Starch" (19 chars) plus option 1 Box makes 25 chars; 25/33 = 0
                            // equals 19/33 = 0, so there is no wrap. A 30-char line plus 6 gives
                            // 36/33 = 1 > 0, so the option starts a new line. The test joins
                            // quantity and description without the space that is written later.
                            int temp2 = (TestString + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;
                            // The first option opens the option text with a five-space indent.
                            if (i == 0)
                            {
                                myOptionString_0213 = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;

                                // For Futureprice
                                if (myItem.listSlipItemOptions.Count == 1 && myItem.ItemCode.Substring(0, 1) == "A")
                                {
                                    // With exactly one option on a code starting with A, the A tag
                                    // goes on this first line, because no later option exists to
                                    // place it. The line is padded to 38 and the tag right-aligned
                                    // in 10, so it ends at column 48.
                                    if (mySlipItemOption.isFuturePrice == true)
                                    {
                                        myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10);
                                        // Set to 2 whenever a LATER tag is printed; nothing in
                                        // this method sets it back.
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        // SubtotalAL is formatted with the invariant culture, so
                                        // the decimal point is always a dot. For example, 4 prints
                                        // as "A: $4.00", padded to "  A: $4.00".
                                        myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else if (temp2 > temp)
                            {
                                // On the first wrap of an A-coded item, the A tag is attached to
                                // the end of the line being closed before the break. After addFlag
                                // rises past 1, later wraps only break the line.
                                if (addFlag == 1 && myItem.ItemCode.Contains('A'))
                                {
                                    // For Futureprice
                                    if (mySlipItemOption.isFuturePrice == true)
                                    {
                                        // The current option is itself future-priced here, so this
                                        // count is at least one and the LATER tag is printed.
                                        if (myItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                        }
                                    }
                                    else
                                    {
                                        // Otherwise the tag depends on the whole option list: a
                                        // single future-priced option anywhere on the item is
                                        // enough to print LATER instead of the amount.
                                        if (myItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine; ;
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                        }
                                    }
                                }
                                else
                                {
                                    // Breaks here use Environment.NewLine while item lines use \n.
                                    // The wrap test splits on \n, so only the text after the last
                                    // break is measured.
                                    myOptionString_0213 += Environment.NewLine;
                                }

                                // The wrapped option starts its own line with the same five-space
                                // indent as the first option.
                                myOptionString_0213 += "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                addFlag++;
                            }
                            else if (addFlag == 1 && (myItem.listSlipItemOptions.Count - 1) == i)
                            {
                                // Reached only for the last option when no wrap has happened, so
                                // all option text is one line and the A tag is appended to it.
                                // Example: options 1 Light Starch and 1 Box on an AL item with
                                // SubtotalAL 4 give "     1 Light Starch, 1 Box" (26 chars),
                                // padded to 38, then "  A: $4.00".
                                myOptionString_0213 += ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                if (myItem.ItemCode.Contains('A'))
                                {
                                    // For Futureprice
                                    if (myItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                    {
                                        myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                    {
                                        myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                }
                            }
                            else
                            {
                                // Other options join the current line after a comma; these commas
                                // are what the starch split below depends on.
                                myOptionString_0213 += ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                            }

                            i++;
                        }

                        // When any option text mentions Starch, the first comma-separated piece is
                        // moved onto the item line as a short starch label, whichever option held
                        // the word. The remaining pieces stay as option text.
                        if (myOptionString_0213.Contains("Starch"))
                        {
                            // Splitting the item line on $ separates the padded description part
                            // from the amount and its trailing \n. sizeOfDescription keeps the
                            // original width so the price can return to the same column.
                            string[] tempArray1 = tempString.Split('$');
                            int sizeOfDescription = tempArray1[0].Length;

                            tempArray1[0] = tempArray1[0].TrimEnd();
                            tempArray1[1] = tempArray1[1];

                            // Pieces after the first are joined without their commas. For example,
                            // "     1 Light Starch, 1 Box, 1 Hanger" leaves myStarch as "     1
                            // Light Starch" and option text as " 1 Box 1 Hanger".
                            string[] tempArray2 = myOptionString_0213.Split(',');
                            string myStarch = "";
                            if (tempArray2.Length >= 2)
                            {
                                myStarch = tempArray2[0];
                                myOptionString_0213 = "";
                                for (i = 1; i < tempArray2.Length; i++)
                                {
                                    myOptionString_0213 += tempArray2[i];
                                }
                            }
                            else
                            {
                                // A single piece means the starch option was the whole option
                                // text, so nothing remains for the option line.
                                myStarch = tempArray2[0];
                                myOptionString_0213 = "";
                            }

                            // Remove numeric from myStarch... "1 Shirt" --> "Shirt"
                            myStarch = Regex.Replace(myStarch, "[0-9]", "");
                            // Remove all leading whitespaces
                            myStarch = myStarch.TrimStart();

                            // Convert myStarch
                            switch (myStarch.Split(' ')[0])
                            {
                                // The regex above removes every digit, not only the leading count.
                                // Only the first word left after trimming is matched, and
                                // case-sensitively. Any other word leaves myStarch as that
                                // digit-free, trimmed text. Example: "     1 Light Starch" becomes
                                // "Light Starch", whose first word Light maps to LGT STARCH.
                                case "No":
                                    myStarch = "NO STARCH";
                                    break;

                                case "Light":
                                    myStarch = "LGT STARCH";
                                    break;

                                case "Medium":
                                    myStarch = "MED STARCH";
                                    break;

                                case "Heavy":
                                    myStarch = "HVY STARCH";
                                    break;

                                case "Extra":
                                    myStarch = "EXT HVY STARCH";
                                    break;

                                default:
                                    break;
                            }

                            // Add Box when using box option
                            if (myOptionString_0213.Contains("Box") || myOptionString_0213.Contains("BOX"))
                            {
                                // Box moves from the option text into the label, e.g. "LGT STARCH
                                // - BOX". The search tries "Box" first and then "BOX".
                                myStarch += " - BOX";

                                // Remove "Box" from Option String
                                int index = 0;
                                if (myOptionString_0213.Contains("Box"))
                                {
                                    index = myOptionString_0213.IndexOf("Box");
                                }
                                else if (myOptionString_0213.Contains("BOX"))
                                {
                                    index = myOptionString_0213.IndexOf("BOX");
                                }

                                // Cuts the two characters before Box together with Box itself.
                                // With Box at index 2 or less nothing is cut, but the label still
                                // gets " - BOX". Example: " 1 Box 1 Hanger" has Box at 3, so
                                // Substring(0, 1) plus Substring(6) gives "  1 Hanger".
                                if (index > 2)
                                {
                                    myOptionString_0213 = myOptionString_0213.Substring(0, index - 2) + myOptionString_0213.Substring(index + 3);
                                }

                                // Cutting Box can leave a line break within the first three
                                // characters. Text up to and including a \n found there is
                                // dropped; a leading \r\n matches the second test, so two
                                // characters go.
                                if (myOptionString_0213.Length > 0 && myOptionString_0213.Substring(0, 1) == "\n")
                                {
                                    myOptionString_0213 = myOptionString_0213.Substring(1);
                                }
                                else if (myOptionString_0213.Length > 1 && myOptionString_0213.Substring(1, 1) == "\n")
                                {
                                    myOptionString_0213 = myOptionString_0213.Substring(2);
                                }
                                else if (myOptionString_0213.Length > 2 && myOptionString_0213.Substring(2, 1) == "\n")
                                {
                                    myOptionString_0213 = myOptionString_0213.Substring(3);
                                }

                                // Leaves exactly one leading space before the remaining option
                                // text.
                                myOptionString_0213 = " " + myOptionString_0213.TrimStart();
                            }

                            // The rebuilt item line is the trimmed description, " / " and the
                            // label, padded back to the saved width before the $ and amount. The
                            // price keeps its column unless the label makes the line longer than
                            // that width.
                            tempString = tempArray1[0] + " / " + myStarch;
                            tempString = tempString.PadRight(sizeOfDescription);    // PadRight as length of Description
                            tempString += "$" + tempArray1[1];
                            if (myOptionString_0213 != "")
                            {
                                // tempArray1[1] already ends with \n, so the remaining options go
                                // on the next line. With the example, four spaces plus the kept
                                // space print "     1 Hanger".
                                tempString += "    " + myOptionString_0213;
                            }
                        }
                        else
                        {
                            // Without starch, the option text follows the item line's \n
                            // unchanged, indented by its own five spaces.
                            tempString += myOptionString_0213;
                        }

                        // A closing break is added only when option text exists, because the item
                        // line already ends with its own \n.
                        if (myOptionString_0213 != "")
                        {
                            tempString += "\n";
                        }
                    }

                    // An item's text is added only once it is complete, so an exception partway
                    // through an item leaves that item out of the result.
                    finalString += tempString;
                }

                // These assignments replace slip's earlier totals rather than adding to them.
                slip.DCPcs = DCPcs;
                slip.LDPcs = LDPcs;
                slip.ALPcs = ALPcs;
                slip.POPcs = POPcs;
                slip.OTPcs = OTPcs;
                slip.ShirtPcs = ShirtPcs;

                slip.DCAmt = DCAmt;
                slip.LDAmt = LDAmt;
                slip.POAmt = POAmt;
                slip.ALAmt = ALAmt;
                slip.OTAmt = OTAmt;
                slip.ShirtAmt = ShirtAmt;
            }
            catch (Exception ex)
            {
                // Errors are logged and then shown in a message box that blocks until dismissed.
                // Afterwards the text built so far is returned.
                writeMessageToFile("History : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("History : getBodyString() " + ex.Message.ToString());
            }

            return finalString;
        }

        /// <summary>
        /// Laundry-only variant: only items whose ItemCode contains L are printed, with blanks in
        /// place of the price, and the starch split uses the newline instead of $. It leaves
        /// Page_intLaundryPcs and Page_intShirtPcs untouched. It still overwrites the slip totals
        /// and may set slip.InvoiceStatusCode to 2.
        /// </summary>
        private string getShirtBodyString_0617()
        {
            string finalString = "";
            int DCPcs = 0, LDPcs = 0, ALPcs = 0, POPcs = 0, OTPcs = 0, ShirtPcs = 0;
            decimal DCAmt = 0, LDAmt = 0, POAmt = 0, ALAmt = 0, OTAmt = 0, ShirtAmt = 0;

            // For checking Box
            Page_boBox = false;
            try
            {
                foreach (Model.SlipItem myItem in slipItemsForReprint)
                {
                    // Items that fail this test are skipped entirely: they add no text and no
                    // totals.
                    if (myItem.ItemCode.Contains("L"))
                    {
                        string tempString = "";
                        int addFlag = 1;
                        tempString += getCurrentGroupCode(myItem.GroupID);
                        tempString += myItem.Quantity.ToString().PadLeft(2);            // Quantity
                        tempString += "  ";
                        tempString += myItem.ItemDescription.PadRight(33);            // Main Description
                        // Eleven spaces and \n end the item line where the price would be.
                        tempString += "           \n"; 

                        // Because of the filter above, only the L and AL cases can match among the
                        // listed codes. The DC, PO and OT totals this method writes to slip are
                        // therefore always zero.
                        switch (myItem.ItemCode)
                        {
                            case "D":
                                DCPcs += myItem.UnitPieces * myItem.Quantity;
                                DCAmt += myItem.DCAmount;
                                break;

                            case "L":
                                LDPcs += myItem.UnitPieces * myItem.Quantity;
                                LDAmt += myItem.LDAmount;
                                // Shirt pieces here go only to the local totals; the Page_
                                // counters are not touched.
                                if (myItem.ItemDescription.Contains("Shirt"))
                                {
                                    ShirtPcs += myItem.UnitPieces * myItem.Quantity;
                                    ShirtAmt += myItem.ShirtAmount;
                                }

                                break;

                            case "A":
                                ALPcs += myItem.UnitPieces * myItem.Quantity;
                                ALAmt += myItem.ALAmount;
                                break;

                            case "P":
                                POPcs += myItem.UnitPieces * myItem.Quantity;
                                POAmt += myItem.POAmount;
                                break;

                            case "O":
                                OTPcs += myItem.UnitPieces * myItem.Quantity;
                                OTAmt += myItem.OTAmount;
                                break;

                            // With A
                            case "AD":
                                DCPcs += myItem.UnitPieces * myItem.Quantity;
                                ALPcs += myItem.UnitPieces * myItem.Quantity;

                                DCAmt += myItem.DCAmount;
                                ALAmt += myItem.ALAmount;
                                break;

                            case "AL":
                                LDPcs += myItem.UnitPieces * myItem.Quantity;
                                ALPcs += myItem.UnitPieces * myItem.Quantity;
                                if (myItem.ItemDescription.Contains("Shirt"))
                                {
                                    ShirtPcs += myItem.UnitPieces * myItem.Quantity;
                                    ShirtAmt += myItem.ShirtAmount;
                                }

                                LDAmt += myItem.LDAmount;
                                ALAmt += myItem.ALAmount;
                                break;

                            case "AP":
                                POPcs += myItem.UnitPieces * myItem.Quantity;
                                ALPcs += myItem.UnitPieces * myItem.Quantity;

                                POAmt += myItem.POAmount;
                                ALAmt += myItem.ALAmount;
                                break;

                            case "AO":
                                OTPcs += myItem.UnitPieces * myItem.Quantity;
                                ALPcs += myItem.UnitPieces * myItem.Quantity;

                                OTAmt += myItem.OTAmount;
                                ALAmt += myItem.ALAmount;
                                break;
                        }

                        // The option text is built exactly as in getBodyString_0617, with the same
                        // 33-character wrap test and the same placement of the A tag.
                        if (myItem.listSlipItemOptions != null)
                        {
                            int i = 0;
                            string myOptionString_0213 = "";

                            foreach (Model.SlipItemOption mySlipItemOption in myItem.listSlipItemOptions)
                            {
                                // For comment... add comment to description
                                if (mySlipItemOption.Comment != "")
                                {
                                    // As in getBodyString_0617, the comment is appended to the
                                    // option object itself, so the change persists on
                                    // slipItemsForReprint.
                                    mySlipItemOption.Description += mySlipItemOption.Comment;
                                }

                                string TestString = myOptionString_0213.Split('\n').LastOrDefault();
                                int temp = TestString.Length / 33;
                                int temp2 = (TestString + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;
                                if (i == 0)
                                {
                                    myOptionString_0213 = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;

                                    // For Futureprice
                                    if (myItem.listSlipItemOptions.Count == 1 && myItem.ItemCode.Substring(0, 1) == "A")
                                    {
                                        if (mySlipItemOption.isFuturePrice == true)
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10);
                                            // A LATER tag sets slip.InvoiceStatusCode to 2 here as
                                            // well.
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else if (temp2 > temp)
                                {
                                    if (addFlag == 1 && myItem.ItemCode.Contains('A'))
                                    {
                                        // For Futureprice
                                        if (mySlipItemOption.isFuturePrice == true)
                                        {
                                            if (myItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                                myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                        else
                                        {
                                            if (myItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                                myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine; ;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        myOptionString_0213 += Environment.NewLine;
                                    }

                                    myOptionString_0213 += "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    addFlag++;
                                }
                                else if (addFlag == 1 && (myItem.listSlipItemOptions.Count - 1) == i)
                                {
                                    myOptionString_0213 += ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    if (myItem.ItemCode.Contains('A'))
                                    {
                                        // For Futureprice
                                        if (myItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else
                                {
                                    myOptionString_0213 += ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                }

                                i++;
                            }

                            if (myOptionString_0213.Contains("Starch"))
                            {
                                // The item line has no $ here, so it is split on \n. tempArray1[0]
                                // holds the padded description plus eleven spaces, and
                                // tempArray1[1] is the empty text after the trailing \n.
                                string[] tempArray1 = tempString.Split('\n');
                                // One less than the full width, so the rebuilt line ends a column
                                // earlier than the original item line.
                                int sizeOfDescription = tempArray1[0].Length - 1;

                                tempArray1[0] = tempArray1[0].TrimEnd();
                                tempArray1[1] = tempArray1[1];

                                // Same split as getBodyString_0617: the first comma piece becomes
                                // the starch label and the rest is joined without commas.
                                string[] tempArray2 = myOptionString_0213.Split(',');
                                string myStarch = "";
                                if (tempArray2.Length >= 2)
                                {
                                    myStarch = tempArray2[0];
                                    myOptionString_0213 = "";
                                    for (i = 1; i < tempArray2.Length; i++)
                                    {
                                        myOptionString_0213 += tempArray2[i];
                                    }
                                }
                                else
                                {
                                    myStarch = tempArray2[0];
                                    myOptionString_0213 = "";
                                }

                                // Remove numeric from myStarch... "1 Shirt" --> "Shirt"
                                myStarch = Regex.Replace(myStarch, "[0-9]", "");
                                // Remove all leading whitespaces
                                myStarch = myStarch.TrimStart();

                                // Convert myStarch
                                switch (myStarch.Split(' ')[0])
                                {
                                    // Same starch label mapping as getBodyString_0617, matched on
                                    // the first word only.
                                    case "No":
                                        myStarch = "NO STARCH";
                                        break;

                                    case "Light":
                                        myStarch = "LGT STARCH";
                                        break;

                                    case "Medium":
                                        myStarch = "MED STARCH";
                                        break;

                                    case "Heavy":
                                        myStarch = "HVY STARCH";
                                        break;

                                    case "Extra":
                                        myStarch = "EXT HVY STARCH";
                                        break;

                                    default:
                                        break;
                                }

                                // Add Box when using box option
                                if (myOptionString_0213.Contains("Box") || myOptionString_0213.Contains("BOX"))
                                {
                                    // Box handling matches getBodyString_0617, including the cut
                                    // of the two characters before Box and the trimming of a
                                    // nearby line break.
                                    myStarch += " - BOX";

                                    // Remove "Box" from Option String
                                    int index = 0;
                                    if (myOptionString_0213.Contains("Box"))
                                    {
                                        index = myOptionString_0213.IndexOf("Box");
                                    }
                                    else if (myOptionString_0213.Contains("BOX"))
                                    {
                                        index = myOptionString_0213.IndexOf("BOX");
                                    }

                                    if (index > 2)
                                    {
                                        myOptionString_0213 = myOptionString_0213.Substring(0, index - 2) + myOptionString_0213.Substring(index + 3);
                                    }

                                    if (myOptionString_0213.Length > 0 && myOptionString_0213.Substring(0, 1) == "\n")
                                    {
                                        myOptionString_0213 = myOptionString_0213.Substring(1);
                                    }
                                    else if (myOptionString_0213.Length > 1 && myOptionString_0213.Substring(1, 1) == "\n")
                                    {
                                        myOptionString_0213 = myOptionString_0213.Substring(2);
                                    }
                                    else if (myOptionString_0213.Length > 2 && myOptionString_0213.Substring(2, 1) == "\n")
                                    {
                                        myOptionString_0213 = myOptionString_0213.Substring(3);
                                    }

                                    myOptionString_0213 = " " + myOptionString_0213.TrimStart();
                                }

                                // Because tempArray1[1] is empty, the rebuilt line has no \n of
                                // its own. Remaining option text follows on the same line after
                                // four spaces, and the closing \n below is added only when that
                                // text is non-empty.
                                tempString = tempArray1[0] + " / " + myStarch;
                                tempString = tempString.PadRight(sizeOfDescription);    // PadRight as length of Description
                                tempString += tempArray1[1];
                                if (myOptionString_0213 != "")
                                {
                                    tempString += "    " + myOptionString_0213;
                                }
                            }
                            else
                            {
                                // Without starch, the options follow the item line's \n, as in
                                // getBodyString_0617.
                                tempString += myOptionString_0213;
                            }

                            if (myOptionString_0213 != "")
                            {
                                tempString += "\n";
                            }
                        }

                        // Only items that passed the filter and finished formatting reach this
                        // line.
                        finalString += tempString;
                    }
                }

                // Written even when no item passed the filter, in which case every total is zero.
                slip.DCPcs = DCPcs;
                slip.LDPcs = LDPcs;
                slip.ALPcs = ALPcs;
                slip.POPcs = POPcs;
                slip.OTPcs = OTPcs;
                slip.ShirtPcs = ShirtPcs;

                slip.DCAmt = DCAmt;
                slip.LDAmt = LDAmt;
                slip.POAmt = POAmt;
                slip.ALAmt = ALAmt;
                slip.OTAmt = OTAmt;
                slip.ShirtAmt = ShirtAmt;
            }
            catch (Exception ex)
            {
                // Same error handling as getBodyString_0617, under a Drop-Off prefix: the message
                // is logged, shown, and the partial text returned.
                writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return finalString;
        }

        /// <summary>
        /// A further laundry-only variant with the same item filter and layout as
        /// getShirtBodyString_0617. It does not reset Page_boBox and keeps at most one option piece
        /// after the starch label. It looks for Box but not BOX, and in one wrap branch it places
        /// no break after the A tag.
        /// </summary>
        private string getShirtBodyString_BasicSample()
        {
            string finalString = "";
            int DCPcs = 0, LDPcs = 0, ALPcs = 0, POPcs = 0, OTPcs = 0, ShirtPcs = 0;
            decimal DCAmt = 0, LDAmt = 0, POAmt = 0, ALAmt = 0, OTAmt = 0, ShirtAmt = 0;

            try
            {
                foreach (Model.SlipItem myItem in slipItemsForReprint)
                {
                    // Same L filter; the totals switch below can again match only L and AL among
                    // its listed codes.
                    if (myItem.ItemCode.Contains("L"))
                    {
                        string tempString = "";
                        int addFlag = 1;
                        tempString += getCurrentGroupCode(myItem.GroupID);
                        tempString += myItem.Quantity.ToString().PadLeft(2);            // Quantity
                        tempString += "  ";
                        tempString += myItem.ItemDescription.PadRight(33);            // Main Description
                        tempString += "           \n";

                        switch (myItem.ItemCode)
                        {
                            case "D":
                                DCPcs += myItem.UnitPieces * myItem.Quantity;
                                DCAmt += myItem.DCAmount;
                                break;

                            case "L":
                                LDPcs += myItem.UnitPieces * myItem.Quantity;
                                LDAmt += myItem.LDAmount;
                                if (myItem.ItemDescription.Contains("Shirt"))
                                {
                                    ShirtPcs += myItem.UnitPieces * myItem.Quantity;
                                    ShirtAmt += myItem.ShirtAmount;
                                }

                                break;

                            case "A":
                                ALPcs += myItem.UnitPieces * myItem.Quantity;
                                ALAmt += myItem.ALAmount;
                                break;

                            case "P":
                                POPcs += myItem.UnitPieces * myItem.Quantity;
                                POAmt += myItem.POAmount;
                                break;

                            case "O":
                                OTPcs += myItem.UnitPieces * myItem.Quantity;
                                OTAmt += myItem.OTAmount;
                                break;

                            // With A
                            case "AD":
                                DCPcs += myItem.UnitPieces * myItem.Quantity;
                                ALPcs += myItem.UnitPieces * myItem.Quantity;

                                DCAmt += myItem.DCAmount;
                                ALAmt += myItem.ALAmount;
                                break;

                            case "AL":
                                LDPcs += myItem.UnitPieces * myItem.Quantity;
                                ALPcs += myItem.UnitPieces * myItem.Quantity;
                                if (myItem.ItemDescription.Contains("Shirt"))
                                {
                                    ShirtPcs += myItem.UnitPieces * myItem.Quantity;
                                    ShirtAmt += myItem.ShirtAmount;
                                }

                                LDAmt += myItem.LDAmount;
                                ALAmt += myItem.ALAmount;
                                break;

                            case "AP":
                                POPcs += myItem.UnitPieces * myItem.Quantity;
                                ALPcs += myItem.UnitPieces * myItem.Quantity;

                                POAmt += myItem.POAmount;
                                ALAmt += myItem.ALAmount;
                                break;

                            case "AO":
                                OTPcs += myItem.UnitPieces * myItem.Quantity;
                                ALPcs += myItem.UnitPieces * myItem.Quantity;

                                OTAmt += myItem.OTAmount;
                                ALAmt += myItem.ALAmount;
                                break;
                        }

                        if (myItem.listSlipItemOptions != null)
                        {
                            int i = 0;
                            string myOptionString_0213 = "";

                            foreach (Model.SlipItemOption mySlipItemOption in myItem.listSlipItemOptions)
                            {
                                // For comment... add comment to description
                                if (mySlipItemOption.Comment != "")
                                {
                                    mySlipItemOption.Description += mySlipItemOption.Comment;
                                }

                                string TestString = myOptionString_0213.Split('\n').LastOrDefault();
                                int temp = TestString.Length / 33;
                                int temp2 = (TestString + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;
                                if (i == 0)
                                {
                                    myOptionString_0213 = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;

                                    // For Futureprice
                                    if (myItem.listSlipItemOptions.Count == 1 && myItem.ItemCode.Substring(0, 1) == "A")
                                    {
                                        if (mySlipItemOption.isFuturePrice == true)
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else if (temp2 > temp)
                                {
                                    if (addFlag == 1 && myItem.ItemCode.Contains('A'))
                                    {
                                        // For Futureprice
                                        if (mySlipItemOption.isFuturePrice == true)
                                        {
                                            // In this branch no line break follows the LATER or
                                            // amount tag, so the next option's text is written
                                            // right after the tag on the same line. The
                                            // non-future-priced branch below does add
                                            // Environment.NewLine.
                                            if (myItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                                myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                        else
                                        {
                                            if (myItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                            {
                                                myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine; ;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        myOptionString_0213 += Environment.NewLine;
                                    }

                                    myOptionString_0213 += "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    addFlag++;
                                }
                                else if (addFlag == 1 && (myItem.listSlipItemOptions.Count - 1) == i)
                                {
                                    myOptionString_0213 += ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    if (myItem.ItemCode.Contains('A'))
                                    {
                                        // For Futureprice
                                        if (myItem.listSlipItemOptions.Where(option => option.isFuturePrice == true).Count() > 0)
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            myOptionString_0213 = myOptionString_0213.PadRight(38) + ("A: $" + myItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else
                                {
                                    myOptionString_0213 += ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                }

                                i++;
                            }

                            if (myOptionString_0213.Contains("Starch"))
                            {
                                string[] tempArray1 = tempString.Split('\n');
                                int sizeOfDescription = tempArray1[0].Length - 1;

                                tempArray1[0] = tempArray1[0].TrimEnd();
                                tempArray1[1] = tempArray1[1];

                                string[] tempArray2 = myOptionString_0213.Split(',');
                                string myStarch = "";
                                // Only exactly two comma pieces keep the second as option text.
                                // With three or more, everything after the starch piece is
                                // dropped; with one, nothing remains.
                                if (tempArray2.Length == 2)
                                {
                                    myStarch = tempArray2[0];
                                    // The kept piece still begins with the space that followed the
                                    // comma.
                                    myOptionString_0213 = tempArray2[1];
                                }
                                else
                                {
                                    myStarch = tempArray2[0];
                                    myOptionString_0213 = "";
                                }

                                // Remove numeric from myStarch... "1 Shirt" --> "Shirt"
                                myStarch = Regex.Replace(myStarch, "[0-9]", "");
                                // Remove all leading whitespaces
                                myStarch = myStarch.TrimStart();

                                // Convert myStarch
                                switch (myStarch.Split(' ')[0])
                                {
                                    // Same first-word starch label mapping as getBodyString_0617.
                                    case "No":
                                        myStarch = "NO STARCH";
                                        break;

                                    case "Light":
                                        myStarch = "LGT STARCH";
                                        break;

                                    case "Medium":
                                        myStarch = "MED STARCH";
                                        break;

                                    case "Heavy":
                                        myStarch = "HVY STARCH";
                                        break;

                                    case "Extra":
                                        myStarch = "EXT HVY STARCH";
                                        break;

                                    default:
                                        break;
                                }

                                // Add Box when using box option
                                if (myOptionString_0213.Contains("Box"))
                                {
                                    // Only "Box" in exactly this case is matched here.
                                    myStarch += " - BOX";

                                    // Remove "Box" from Option String
                                    int index = myOptionString_0213.IndexOf("Box");
                                    // Cuts the two characters before Box and Box itself, so
                                    // Substring requires index to be at least 2. Example: " 1 Box"
                                    // has Box at 3, leaving " ", which still counts as non-empty
                                    // option text below.
                                    myOptionString_0213 = myOptionString_0213.Substring(0, index - 2) + myOptionString_0213.Substring(index + 3);
                                }

                                // Rebuilt as in getShirtBodyString_0617: trimmed description and
                                // label, padded to one less than the original width, with no \n of
                                // its own.
                                tempString = tempArray1[0] + " / " + myStarch;
                                tempString = tempString.PadRight(sizeOfDescription);    // PadRight as length of Description
                                tempString += tempArray1[1];
                                if (myOptionString_0213 != "")
                                {
                                    tempString += "    " + myOptionString_0213;
                                }
                            }
                            else
                            {
                                tempString += myOptionString_0213;
                            }

                            // A closing break is added only for non-empty remaining option text.
                            if (myOptionString_0213 != "")
                            {
                                tempString += "\n";
                            }
                        }

                        // Items are appended whole, in list order.
                        finalString += tempString;
                    }

                }

                // These assignments overwrite the slip totals, as the other two methods do.
                slip.DCPcs = DCPcs;
                slip.LDPcs = LDPcs;
                slip.ALPcs = ALPcs;
                slip.POPcs = POPcs;
                slip.OTPcs = OTPcs;
                slip.ShirtPcs = ShirtPcs;

                slip.DCAmt = DCAmt;
                slip.LDAmt = LDAmt;
                slip.POAmt = POAmt;
                slip.ALAmt = ALAmt;
                slip.OTAmt = OTAmt;
                slip.ShirtAmt = ShirtAmt;
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, then the partial text is returned.
                writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return finalString;
        }

        private void readInvoiceInfoFromDB()
        {
            
        }
    }
}
